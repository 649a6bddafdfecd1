using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// Per-device store-review flow: an "in progress" marker in the temp cache means the store page was
/// opened; a "done" marker in persistent data blocks both the request and a second reward.
/// </summary>
public class GameReviewManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs before the prompt so a reward pending from an earlier session turns into the done
        // marker first, keeping the popup from showing again.
        UpdateReviewReward();

        if (SceneManager.Instance.PrevScene == SceneManager.ESCENE.MAINGAME)
        {
            if(HeartManager.Instance.CurrentCount == 0)
            {
                if(!File.Exists(ReviewedFilePath()))
                {
                    PopupManager.Instance.OpenPopup(PopupManager.EMessage.ReviewRequest, () =>
                        {
                            StartGameReview();
                        });
                }
            }
        }
	}

    /// <summary>
    /// Returning from the store page resumes the app, which is when the pending reward is paid.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            UpdateReviewReward();
        }
    }
	
    public void StartGameReview()
    {
        if (File.Exists(ReviewedFilePath()))
        {
            return;
        }
        else
        { 
            // Marker is written before leaving the app, so the reward is granted even if the store
            // is only opened.
            FileStream fs = File.Create(ReviewingFilePath());
            fs.Close();

            OpenReview();
        }
    }

    void OpenReview()
    {
        Application.OpenURL("market://details?id=" + "com.example.skyhopper");
    }

    /// <summary>
    /// 리뷰 진행 중 파일이 있으면 리뷰 보상을 지급하고 리뷰 완료 파일을 만든다.
    /// </summary>
    void UpdateReviewReward()
    {
        // Deleting the marker before granting means a repeat call finds nothing, so the reward is
        // paid at most once.
        if (File.Exists(ReviewingFilePath()))
        {
            File.Delete(ReviewingFilePath());

            HeartManager.Instance.ReviewReward();

            FileStream fs = File.Create(ReviewedFilePath());
            fs.Close();
        }
    }

    /// <summary>
    /// 디바이스 마다 유니크한 리뷰 완료 파일 경로를 리턴한다.
    /// </summary>
    private string ReviewedFilePath()
    {
        // get unique device id.
        var deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
        // encode device id as ascii string: 
        var asciiDeviceIdentifier = Encoding.ASCII.GetBytes(deviceIdentifier);
        // encode device id ascii as string in base64 format, to look nice... : 
        string base64DeviceIdentifier = System.Convert.ToBase64String(asciiDeviceIdentifier);
        // create combined file path, by getting path to persistent data directory : 
        return Path.Combine(Application.persistentDataPath, Path.GetFileName( base64DeviceIdentifier ));
    }

    /// <summary>
    /// 디바이스 마다 유니크한 리뷰 진행 중 파일 경로를 리턴한다.
    /// </summary>
    private string ReviewingFilePath()
    {
        // Prefix and suffix keep this name distinct from the done marker's name.
        string name = "review" + SystemInfo.deviceUniqueIdentifier + "ing";

        // encode name as ascii string: 
        var asciiDeviceIdentifier = Encoding.ASCII.GetBytes(name);
        // encode name ascii as string in base64 format, to look nice... : 
        string base64DeviceIdentifier = System.Convert.ToBase64String(asciiDeviceIdentifier);
        // create combined file path, by getting path to temporary cache directory : 
        return Path.Combine(Application.temporaryCachePath, Path.GetFileName(base64DeviceIdentifier));
    }
}
