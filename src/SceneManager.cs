using UnityEngine;

public class SceneManager
{
	public enum ESCENE
	{
		MAINMENU,
		MAINGAME,
		REQUEST,
		SETTING,
		SHOP,
	}

	private static SceneManager m_instance = null;
	public static SceneManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new SceneManager();
			}
			return m_instance;
		}
	}

	private ESCENE m_prevScene;

	/// <summary>
	/// The scene that was loaded when the last ChangeScene was asked for.
	/// </summary>
	public ESCENE PrevScene
	{
		get { return m_prevScene; }
	}

	public void ChangeScene( ESCENE scene )
	{
		System.Enum.TryParse( Application.loadedLevelName, out m_prevScene );
		Application.LoadLevel( scene.ToString() );
	}
}
