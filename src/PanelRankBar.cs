/*
 * Vertical rank bar during play. Friends' nonzero best scores become pins between the bottom and
 * top transforms, scaled so that the larger of the current score and the best friend score sits at
 * the top. The player's marker moves every frame. m_scores is sorted in ascending order and
 * m_iCurrentUpScoreIndex walks through it. The next score to beat is shown by a RankBarOneObject
 * taken from a queue while its pin animates out. When the player passes it, that object leaves and
 * the next target comes in. With no friends, the local high score is the only entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelRankBar : MonoBehaviour {
	public Transform topTransform;
	public Transform bottomTransform;
	
	public RankBarMyObject rankBarMyObject;
	public RankBarOneObject[] rankBarObjects;
	
	public Maingame maingame;
	
	private float m_fStartHeight;
	private float m_fEndHeight;
	private int m_iMaxScore;
	private int m_iFriendMaxScore;
	
	/// <summary>
	/// One rival entry: id, best score and the pin assigned to it.
	/// </summary>
	private struct ScoreOne {
		public string id;
		public int score;
		public RankBarPinObject pinObject;
	}
	
	private List<ScoreOne> m_scores = new List<ScoreOne>();
	/// <summary>
	/// Peek is the object showing the current target. When the target is passed, the object is
	/// dequeued, sent out and re-enqueued, so the next target uses the following object.
	/// </summary>
	private Queue<RankBarOneObject> m_qRankBarOneObjects = new Queue<RankBarOneObject>();
	
	/// <summary>
	/// -1 means no target has started yet, and m_scores.Count means every entry has been passed.
	/// </summary>
	private int m_iCurrentUpScoreIndex;
	
	void Awake () {
		m_fStartHeight = bottomTransform.position.y;
		m_fEndHeight = topTransform.position.y;
		
		List<FlyingBoyFacebook.FriendOne> friendList = FlyingBoyFacebook.Instance.GetFriendList();
		RankBarPinObject[] pins = GetComponentsInChildren<RankBarPinObject>();
		
		m_scores.Clear();
		m_iCurrentUpScoreIndex = -1;
		m_iFriendMaxScore = 0;
		foreach(RankBarOneObject item in rankBarObjects) {
			m_qRankBarOneObjects.Enqueue(item);
		}
		
		if(friendList.Count > 0) {
			int index = 0;
			foreach(FlyingBoyFacebook.FriendOne item in friendList) {
				// Stops when the pins run out. Zero scores are skipped and use no pin; for
				// example, with 3 pins, the first three nonzero friends get pins 0 to 2.
				if(pins.Length <= index) {
					break;
				}
				if(item.score == 0) {
					continue;
				}
				
				ScoreOne temp = new ScoreOne();
				temp.id = item.id;
				temp.score = item.score;
				temp.pinObject = pins[index];
				
				m_scores.Add(temp);
				m_iFriendMaxScore = Mathf.Max(m_iFriendMaxScore,item.score);
				
				index++;
			}
			
			// Sorted ascending, so index 0 is the lowest score and the first target.
			m_scores.Sort(SortByScore);
			
			foreach(var item in m_scores) {
				Debug.Log(item.score.ToString());
			}
		}
		else {
			ScoreOne temp = new ScoreOne();
			temp.id = string.Empty;
			temp.score = GameData.Instance.HighScore;
			// This branch requires at least one pin child.
			temp.pinObject = pins[0];
			m_scores.Add(temp);
			
			m_iFriendMaxScore = temp.score;
		}
		
		UpdateMaxScore();
		
		if(m_iMaxScore > 0) {
			// Pins get depths -1, -2 and so on in ascending score order.
			int iDepth = -1;
			foreach(ScoreOne item in m_scores) {
				// Without a session, every entry is treated as the player's own.
				bool isMe = FlyingBoyFacebook.Instance.IsSessionValid()?FlyingBoyFacebook.Instance.IsMe(item.id):true;
				item.pinObject.StartIn(GetHeight(item.score),item.score,iDepth,isMe);
				iDepth--;
			}
		}
	}
	
	void Update () {
		UpdateMaxScore();
		UpdateMyScore();
		
		UpdateUpScore();
	}
	
	void UpdateMaxScore () {
		m_iMaxScore = Mathf.Max(maingame.Score,m_iFriendMaxScore);
	}
	
	void UpdateMyScore () {
		rankBarMyObject.SetPosition(GetHeight(maingame.Score));
	}
	
	/// <summary>
	/// The first call moves the index to 0 and shows the lowest score. For scores [100, 250],
	/// reaching 101 sends the 100 target out and brings 250 in. Reaching 251 moves the index to 2,
	/// and later calls return early.
	/// </summary>
	void UpdateUpScore () {
		
		if(m_iCurrentUpScoreIndex >= m_scores.Count) {
			return;
		}
		
		if(m_iCurrentUpScoreIndex == -1) {
			m_iCurrentUpScoreIndex++;
			if(m_iCurrentUpScoreIndex < m_scores.Count && m_scores[m_iCurrentUpScoreIndex].score > 0) {
				RankBarOneObject r = m_qRankBarOneObjects.Peek();
				r.StartIn(m_scores[m_iCurrentUpScoreIndex].id,m_scores[m_iCurrentUpScoreIndex].score,GetHeight(m_scores[m_iCurrentUpScoreIndex].score));
				m_scores[m_iCurrentUpScoreIndex].pinObject.StartOut();
			}
			if(m_iCurrentUpScoreIndex >= m_scores.Count) {
				return;
			}
		}
		
		int iMyScore = maingame.Score;
		
		if(m_scores[m_iCurrentUpScoreIndex].score < iMyScore) {
			// A zero target was never brought in, so only nonzero targets are sent out.
			if(m_scores[m_iCurrentUpScoreIndex].score > 0) {
				RankBarOneObject r = m_qRankBarOneObjects.Dequeue();
				r.StartOut();
				m_qRankBarOneObjects.Enqueue(r);
			}
			m_iCurrentUpScoreIndex++;
			if(m_iCurrentUpScoreIndex < m_scores.Count) {
				RankBarOneObject r = m_qRankBarOneObjects.Peek();
				r.StartIn(m_scores[m_iCurrentUpScoreIndex].id,m_scores[m_iCurrentUpScoreIndex].score,GetHeight(m_scores[m_iCurrentUpScoreIndex].score));
				m_scores[m_iCurrentUpScoreIndex].pinObject.StartOut();
			}
		}
	}
	
	/// <summary>
	/// Linear mapping. For example, with start 0, end 10, max 200 and score 50, the height is 2.5.
	/// A max of 0 returns the top height.
	/// </summary>
	float GetHeight (int score) {
		if(m_iMaxScore == 0) {
			return m_fEndHeight;
		}
		return ((float)score/m_iMaxScore) * (m_fEndHeight - m_fStartHeight) + m_fStartHeight;
	}
	
	int SortByScore (ScoreOne a, ScoreOne b) {
		return a.score.CompareTo(b.score);
	}
}
