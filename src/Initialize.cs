/// <summary>
/// Boot object: caps the frame rate at 50, keeps the screen awake, then asks for the main menu
/// scene from Update.
/// </summary>
public class Initialize : UnityEngine.MonoBehaviour
{
    private void Awake()
    {
        UnityEngine.Application.targetFrameRate = 50;
        UnityEngine.Screen.sleepTimeout = -1;
    }

	void Update ()
    {
        SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
	}
}
