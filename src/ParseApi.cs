/*
 * Keeps one persistent component that links the player's Facebook id to a user record on a Parse
 * backend and syncs game progress with it. SetFacebookId starts Login; a failed login runs SignUp,
 * whose success starts Login again. After login, the version numbers decide whether local data is
 * pushed or server data is pulled. UpdateServerData pushes local data only once login has
 * finished.
 */
using UnityEngine;
using System.Collections;

public class ParseApi : MonoBehaviour
{
	private static ParseApi m_instance = null;
	public static ParseApi Instance
	{
		get
		{	
			// The component is looked up on an object named "ParseApi" already in the scene, and
			// the prefab is loaded from Resources only if that object is absent.
			if(m_instance==null)
			{
				GameObject	objectPrefab	= GameObject.Find("ParseApi");
				if(objectPrefab==null)
					objectPrefab =  GameObject.Instantiate(Resources.Load("ParseApi")) as GameObject;

				m_instance = objectPrefab.GetComponent<ParseApi>();
			}

			return m_instance;
		}
	}

	bool				m_isLogin = false;
	bool				m_isUpdating = false;
	ParseInstance		m_parseInstance;
	string				m_facebookId = string.Empty;
	
	
	void Awake()
	{
		Object.DontDestroyOnLoad(this);		
		m_instance	=	this;
	}

	public	void	SetFacebookId( string id )
	{
		m_facebookId = id;
		StartCoroutine( Login() );
	}

	public	void	UpdateServerData()
	{
		if(m_isLogin)
		{
			StartCoroutine( UpdateParse() );		
		}
	}
	
	private IEnumerator Login()
	{
		m_parseInstance = ParseClass.Authenticate(m_facebookId, m_facebookId);
		while(!m_parseInstance.isDone) 
		{
			yield return null;
		}


		// Any error is taken as "no account", so the sign-up path runs and this attempt ends
		// without setting m_isLogin.
		if(m_parseInstance.error != null)
		{
			//Login Failed, Need SignUp.
			Debug.Log("login failed");
			StartCoroutine(SignUp());
			
			yield break;		
		}


		if(m_parseInstance.json.Contains("saveversion") )
		{
			int saveVersion = System.Convert.ToInt32(m_parseInstance.json["saveversion"]);

			Debug.Log("server data version : " + saveVersion);
		
			// If the server copy is older than the local save, local data is uploaded. Otherwise
			// the server data replaces local data. A record without "saveversion" changes neither
			// side.
			if(saveVersion < GameData.Instance.SaveVersion)
			{
				StartCoroutine( UpdateParse() );
			}
			else
			{
				GameData.Instance.SetServerData(m_parseInstance.json);
			}
		}
			
		
		m_isLogin	=	true;
		
		Debug.Log("Login Successed.");
	}
	
	
	private IEnumerator SignUp()
	{
		Debug.Log("SignUp");
		
		ParseInstance _parseInstance = ParseClass.users.New();

		_parseInstance.Set("username", m_facebookId);
		_parseInstance.Set("password", m_facebookId);

		DefaultSet(_parseInstance);
		
		_parseInstance.Create();
		while(!_parseInstance.isDone) 
		{
			yield return null;
		}
		
		if(_parseInstance.error != null)
		{
			Debug.Log("SignUp Failed.");
			yield break;
		}
		
		Debug.Log("SignUp Successed.");
		StartCoroutine( Login() );
	}

	private IEnumerator UpdateParse()
	{
		// Keeps a second push from reusing m_parseInstance while one is still pending.
		if(m_isUpdating)
			yield break;

		m_isUpdating = true;

		// This reuses the instance returned by Login, so it needs a finished login first. Every
		// field is overwritten with the current local values before the update is sent.
		DefaultSet(m_parseInstance);
		m_parseInstance.Update();
		while(!m_parseInstance.isDone) 
		{
			yield return null;
		}		
		
		if(m_parseInstance.error != null)
		{
			Debug.Log("UpdateParse Failed.");
			m_isUpdating = false;
			yield break;
		}
		
		Debug.Log("UpdateSuccess.");		

		m_isUpdating = false;
	}
	
	/// <summary>
	/// Writes the same set of fields for a new account and for each later update, so both carry the
	/// same keys.
	/// </summary>
	private void DefaultSet(ParseInstance instance)
	{
		instance.Set("coin", GameData.Instance.GetCoin());
		instance.Set("jump", GameData.Instance.RealJumpLevel);
		instance.Set("time", GameData.Instance.RealTimeLevel);
		instance.Set("heart", HeartManager.Instance.CurrentCount);
		instance.Set("hearttime", HeartManager.Instance.LastUpdateTime);
		instance.Set("savetime", GameData.Instance.CurrentUTCTime);
		instance.Set("score", GameData.Instance.HighScore);
		instance.Set("saveversion", GameData.Instance.SaveVersion);
	}
	
}
