using UnityEngine;

/// <summary>
/// Round result: score, this week's best, coins earned and the new-record mark.
/// </summary>
public class ResultPanel : MonoBehaviour
{
	public UILabel textResultScore;
	public UILabel textResultBest;
	public UILabel textResultCoin;
	public GameObject spriteNewRecord;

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
		textResultScore.text = string.Format("{0}m", score);
		textResultBest.text = string.Format("{0}m", GameData.Instance.HighScore);
		textResultCoin.text = GameData.Instance.GetGameCoin(score).ToString();

		bool isNewRecord = GameData.Instance.LastMaingameNewRecord;
		spriteNewRecord.SetActiveRecursively(isNewRecord);
		AudioManager.Instance.PlayEffect(isNewRecord ? AudioManager.EEffect.NEWRECORD : AudioManager.EEffect.RESULTESTART);

		if(!m_isMissionClear && DailyMissionManager.Instance.IsClear)
		{
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.RESULT_MISSION_CLEARED);
		}
	}
}
