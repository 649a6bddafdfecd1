/*
 * Shared game data: the current game state, the running score and the best height. Awake registers
 * the live object, sets MENU and clears score and height. Before that, Instance returns the
 * component on the loaded CommonData prefab asset without instantiating it.
 */
using UnityEngine;

public class CommonData : MonoBehaviour
{
	public enum GameState
	{
		MENU = 0,
		GAME,
		GAMEOVER,
	}


	private static CommonData s_instance = null;
	public static CommonData Instance
	{
		get
		{
			if( s_instance == null )
			{
				GameObject obj = (GameObject)Resources.Load( "Common/CommonData" );
				s_instance = obj.GetComponent< CommonData >();
			}
			return s_instance;
		}
	}

	private void Awake()
	{

		s_instance = this;

		m_gameState = GameState.MENU;

		Reset();
	}

	public void Reset()
	{
		m_score = 0;
		m_height = 0f;
	}


	public void AddScore()
	{
		m_score += OneBombScore;
	}


	private int m_score = 0;

	//スコアをリセットしたいタイミングではReset()を呼ぶ
	//ゲームオーバーの条件に足らなかったらリセットしない
	//そのままランキングに利用する
	//スコアは合計値で渡す
	public int Score
	{
		get
		{
			return m_score;
		}
	}

	//xxm
	//合計値
	//千の位以下は小数
	private float m_height = 0f;
	public float Height
	{
		get
		{
			return m_height;
		}
		set
		{
			// Height only ever rises; setting 12 and then 8 keeps 12, so only Reset lowers it.
			m_height = ( value > m_height ) ? value : m_height;
		}
	}

	public int OneBombScore = 10;

	private GameState m_gameState;
	public GameState CurrentState
	{
		get
		{
			return m_gameState;
		}
		set
		{
			m_gameState = value;
		}
	}
}
