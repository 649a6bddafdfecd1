/*
 * Runs when the app is paused, but only with a valid Facebook session and push notifications
 * enabled. It works out three future times from GameData and HeartManager (tournament end, one day
 * before it, and full energy) and logs them.
 */
using UnityEngine;

public class PushManager : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void OnApplicationPause(bool isPause)
	{
		if(isPause==true)
		{
			if(	FlyingBoyFacebook.Instance.IsSessionValid() &&
			 	SettingData.Instance.IsPushNotification )
			{
				RegisterTournamentEndPushNotification();
				RegisterTournamentEndBeforeOneDayPushNotification();
				RegisterEnergyFullPushNotification();
			}
		}
	}

	void RegisterTournamentEndPushNotification()
	{
		Debug.Log("Tournament End Push Time : " + System.DateTime.Now.AddSeconds(GameData.Instance.TournamentLeftTime) );
	}

	void RegisterTournamentEndBeforeOneDayPushNotification()
	{
		// The one-day warning applies only when more than 86400 seconds remain. Otherwise its time
		// would already be past.
		if( GameData.Instance.TournamentLeftTime > 24*60*60 )
		{
			Debug.Log("Tournament End Before One Day Push Time : " + System.DateTime.Now.AddSeconds(GameData.Instance.TournamentLeftTime - 24*60*60) );
		}
	}

	void RegisterEnergyFullPushNotification()
	{
		if(HeartManager.Instance.CurrentCount < ConfigData.HEART_MAX_COUNT)
		{
			// The "+1" counts the heart still filling, whose remaining seconds come from LeftTime.
			// Example: with max 5, current 2, add time 600 and LeftTime 120, the result is
			// (5-3)*600+120 = 1320 seconds.
			int leftTime = ( ConfigData.HEART_MAX_COUNT-(HeartManager.Instance.CurrentCount+1))* ConfigData.HEART_ADD_TIME + HeartManager.Instance.LeftTime;
			Debug.Log("Energy Full Push Time : " + System.DateTime.Now.AddSeconds(leftTime) );
		}
	}
}
