using UnityEngine;

/// <summary>
/// Round result: score, this week's best, coins earned and the new-record mark.
/// </summary>
public class ResultPanel : MonoBehaviour
{
	public UILabel textScore;
	public UILabel textHighScore;
	public UILabel textCoin;
	public GameObject newRecord;

	private bool m_isStart;
	private bool m_isMissionClear;

	private void Awake()
	{
		// The panel starts active so this runs at scene load: the mission state before the round.
		m_isMissionClear = DailyMissionManager.Instance.IsClear;

		if(!m_isStart)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	public void StartResult()
	{
		m_isStart = true;
		gameObject.SetActiveRecursively(true);

		int score = GameData.Instance.LastMaingameScore;
		textScore.text = string.Format("{0}m", score);
		textHighScore.text = string.Format("{0}m", GameData.Instance.HighScore);
		textCoin.text = GameData.Instance.GetGameCoin(score).ToString();

		bool isNewRecord = GameData.Instance.LastMaingameNewRecord;
		newRecord.SetActiveRecursively(isNewRecord);
		AudioManager.Instance.PlayEffect(isNewRecord ? AudioManager.EEffect.NEWRECORD : AudioManager.EEffect.RESULTESTART);

		if(!m_isMissionClear && DailyMissionManager.Instance.IsClear)
		{
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.RESULT_MISSION_CLEARED);
		}
	}
}
