using UnityEngine;

/// <summary>
/// The "ready, go" sign: shown for the given seconds, then hidden.
/// </summary>
public class ReadyGo : MonoBehaviour
{
	private bool m_isPlay;
	private float m_fEndTime;

	public void StartReadyGo(float time)
	{
		m_fEndTime = TimeHelper.GetTimeSecf() + time;
		m_isPlay = true;

		gameObject.SetActiveRecursively(true);
		if(animation != null)
		{
			animation.Play();
		}
	}

	private void Update()
	{
		if(m_isPlay && TimeHelper.GetTimeSecf() >= m_fEndTime)
		{
			m_isPlay = false;
			gameObject.SetActiveRecursively(false);
		}
	}
}
