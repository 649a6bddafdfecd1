using UnityEngine;

public class Logo : MonoBehaviour
{
	private const float LOGO_TIME = 1.0f;

	private float m_fEndTime;

	// Use this for initialization
	void Start()
	{
		// Deadline is fixed once at start, so the logo stays up for LOGO_TIME seconds of
		// TimeHelper time, then switches scene.
		m_fEndTime = TimeHelper.GetTimeSecf() + LOGO_TIME;
	}
	
	// Update is called once per frame
	void Update()
	{
		float fTime = TimeHelper.GetTimeSecf();
		
		if(fTime >= m_fEndTime)
		{
			EndScene();
		}
	}

	private void EndScene()
	{
		SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
	}
}
