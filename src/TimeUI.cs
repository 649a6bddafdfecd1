using UnityEngine;

/// <summary>
/// Remaining seconds of the round.
/// </summary>
public class TimeUI : MonoBehaviour
{
	public UILabel textTime;

	public void SetTime(int seconds)
	{
		textTime.text = seconds.ToString();
	}
}
