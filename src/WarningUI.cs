using UnityEngine;

/// <summary>
/// Low-time warning: its animation and the warning sound.
/// </summary>
public class WarningUI : MonoBehaviour
{
	public void PlayWarning()
	{
		// Restarts from the beginning on each remaining second.
		animation.Stop();
		animation.Play();
		AudioManager.Instance.PlayEffect(AudioManager.EEffect.WARNING);
	}

	public void StopWarning()
	{
		animation.Stop();
	}
}
