using UnityEngine;

public class TimeHelper
{
	/// <summary>
	/// Seconds since the application started.
	/// </summary>
	public static float GetTimeSecf()
	{
		return Time.realtimeSinceStartup;
	}
}
