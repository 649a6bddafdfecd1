/*
 * Counts games played in two ways: a total since the component was created, and a count that
 * returns to zero whenever the app resumes from pause. PlayGame adds one to both, and the first
 * Instance access creates the component from a prefab.
 */
using UnityEngine;

public class PlayCountManager : MonoBehaviour
{
	private	int		m_iPlayCount;
	private	int		m_iCurrentEnablePlayCount;

	// Use this for initialization
	void Awake()
	{
		m_instance = this;
		DontDestroyOnLoad(this);

		m_iPlayCount = 0;
		m_iCurrentEnablePlayCount = 0;
	}

	void OnApplicationPause(bool isPause)
	{
		// A value of false means the app is resuming, so only the per-session count is cleared and
		// the total keeps growing.
		if(isPause==false)
		{
			m_iCurrentEnablePlayCount = 0;
		}
	}

	public	void	PlayGame()
	{
		++m_iPlayCount;
		++m_iCurrentEnablePlayCount;
	}

	public	int	PlayCount
	{
		get
		{
			return m_iPlayCount;
		}
	}

	public	int	CurrentEnablePlayCount
	{
		get
		{
			return m_iCurrentEnablePlayCount;
		}
	}


	private static PlayCountManager m_instance = null;
	public  static PlayCountManager Instance
	{
		get
		{	
			if(m_instance==null)
			{
				GameObject			createdObject	= GameObject.Instantiate(Resources.Load("PlayCountManager")) as GameObject;
				m_instance							= createdObject.GetComponent<PlayCountManager>();
			}

			return m_instance;
		}
	}
}
