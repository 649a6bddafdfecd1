/*
 * Drives the main menu scene. Awake wires the buttons and sets the initial layout, and Start opens
 * the login-request and new-mission popups. Update polls the Facebook session, coins, hearts and
 * request count each frame, redrawing the widgets that depend on them only when a cached value
 * changes. Starting a game spends a heart, plays an animation, and loads the game scene half a
 * second later. While that start is pending, m_fStartGameTime is nonzero, and this blocks a second
 * start and the reload on resume.
 */
using UnityEngine;

public class Mainmenu : MonoBehaviour
{
    public GameObject btnStart;
    public GameObject btnTilt;
    public GameObject btnTouch;
    public GameObject btnLogin;
    public GameObject btnInvite;
    public GameObject btnMail;
    public GameObject btnMission;
    public GameObject spriteMissionCleared;
    public GameObject spriteAddButtons;
    public GameObject spriteAddButtonsAndroid;
    public GameObject btnGameCenter;
    public GameObject btnSetting;
    public GameObject btnFacebook;
    public GameObject btnAddButtonsPopupOpen;
    public GameObject btnAddButtonsPopupClose;
    public GameObject btnShop;
    public GameObject groupMenuButton;
    public GameObject groupItemButton;

    public UILabel textCoin;
    public GameObject btnCoinShop;


    public GameObject[] heartFull;
    public GameObject[] heartEmpty;
    public UILabel textHeartTime;

    public GameObject tutorialControlType;

    public GameObject requestNumberObject;
    public UILabel textRequestNumber;

    public GameObject playGameAnimationObject;

    public DailyMissionPopup dailyMissionPopup;

    public GameObject addButtonsPopup;

    private bool m_isSessionValid;

    /// <summary>
    /// Scheduled real time for loading the game scene. A value of zero means no start is pending.
    /// </summary>
    private float m_fStartGameTime;

    /// <summary>
    /// The cached values begin at -1, which never matches real data, so the first Update redraws
    /// hearts and the request badge.
    /// </summary>
    private int m_lastHeartCount = -1;
    private int m_lastHeartLeftTime = -1;

    private int m_lastRequestMessageCount = -1;

    private void Awake()
    {
        UIEventListener.Get(btnStart).onClick += MyClickFunction;
        UIEventListener.Get(btnTilt).onClick += MyClickFunction;
        UIEventListener.Get(btnTouch).onClick += MyClickFunction;
        UIEventListener.Get(btnLogin).onClick += MyClickFunction;
        UIEventListener.Get(btnInvite).onClick += MyClickFunction;
        UIEventListener.Get(btnMail).onClick += MyClickFunction;
        UIEventListener.Get(btnMission).onClick += MyClickFunction;
        UIEventListener.Get(btnGameCenter).onClick += MyClickFunction;
        UIEventListener.Get(btnSetting).onClick += MyClickFunction;
        UIEventListener.Get(btnFacebook).onClick += MyClickFunction;
        UIEventListener.Get(btnAddButtonsPopupOpen).onClick += MyClickFunction;
        UIEventListener.Get(btnAddButtonsPopupClose).onClick += MyClickFunction;
        UIEventListener.Get(btnCoinShop).onClick += MyClickFunction;
        UIEventListener.Get(btnShop).onClick += MyClickFunction;
        
        UpdateControlTypeButton();
        
        UpdateRequestMessage();

        m_isSessionValid = FlyingBoyFacebook.Instance.IsSessionValid();
        // The login and invite buttons are shown as mutually exclusive, based on the session.
        btnLogin.SetActiveRecursively(!m_isSessionValid);
        btnInvite.SetActiveRecursively(m_isSessionValid);
        // The item button group starts off-screen; OnTweenFinished swaps it with the menu group.
        groupItemButton.transform.position = ConfigData.HIDE_POSITION;

        AudioManager.Instance.PlayBG(AudioManager.EBGA.MAINMENU);
        if (m_isSessionValid)
        {
            FlyingBoyFacebook.Instance.UpdateFacebookRequests();
        }

        btnGameCenter.SetActiveRecursively(false);
        playGameAnimationObject.SetActiveRecursively(false);
        m_fStartGameTime = 0.0f;

        tutorialControlType.SetActiveRecursively(SettingData.Instance.IsShowControlTypeTutorial);

        DailyMissionManager.Instance.UpdateDailyMission();
        btnMission.SetActiveRecursively(m_isSessionValid);
        // The cleared sprite is only updated while logged in; otherwise it keeps whatever state it
        // already had.
        if (m_isSessionValid)
        {
            spriteMissionCleared.SetActiveRecursively(DailyMissionManager.Instance.IsClear);
        }
    }

    private void Start()
    {
        // The login request is offered only to a logged-out player who still has a positive enable
        // play count.
        if (FlyingBoyFacebook.Instance.IsSessionValid() == false &&
            PlayCountManager.Instance.CurrentEnablePlayCount > 0)
        {
            PopupManager.Instance.OpenPopup(PopupManager.EMessage.LoginRequest, LoginRequestCallback);
        }

        if (DailyMissionManager.Instance.IsCreateMission)
        {
            dailyMissionPopup.OpenPopup();
            // The flag is cleared after opening, so the new-mission popup appears only once per
            // created mission.
            DailyMissionManager.Instance.IsCreateMission = false;
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        // While a game start is pending, pause events are ignored, so the scheduled load of the
        // game scene is not replaced.
        if (m_fStartGameTime != 0.0f)
        {
            return;
        }

        // On return to the foreground, the menu scene is reloaded, and Awake then refreshes all
        // state.
        if (isPause == false)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
        }
    }

    private void Update()
    {
        bool isSessionValid = FlyingBoyFacebook.Instance.IsSessionValid();
        // Session changes are detected by comparing against the cached flag, so buttons are
        // toggled only on a login or logout transition.
        if (isSessionValid != m_isSessionValid)
        {
            btnLogin.SetActiveRecursively(!isSessionValid);
            btnInvite.SetActiveRecursively(isSessionValid);
            btnMission.SetActiveRecursively(isSessionValid);
            DailyMissionManager.Instance.UpdateDailyMission();
            if (isSessionValid)
            {
                spriteMissionCleared.SetActiveRecursively(DailyMissionManager.Instance.IsClear);
            }
            m_isSessionValid = isSessionValid;
        }

        textCoin.text = GameData.Instance.GetCoin().ToString();

        UpdateHeart();
        UpdateRequestMessage();

        if (m_fStartGameTime != 0.0f &&
            TimeHelper.GetTimeSecf() > m_fStartGameTime)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINGAME);
        }

        UpdateBackButton();
    }

    private void UpdateBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape) &&
            PopupManager.Instance.IsOpenPopup() == false)
        {
            PopupManager.Instance.OpenPopup(PopupManager.EMessage.ExitGame, ExitGame);
        }
    }

    private void UpdateHeart()
    {
        int currCount = HeartManager.Instance.CurrentCount;
        int currTime = HeartManager.Instance.LeftTime;

        if (m_lastHeartCount != currCount)
        {
            m_lastHeartCount = currCount;
            // The label below depends on the count too, so it is rebuilt as well.
            m_lastHeartLeftTime = -1;
            // Each array must hold at least HEART_MAX_COUNT entries. Slots below the count show
            // full, and the rest show empty.
            for (int i = 0; i < ConfigData.HEART_MAX_COUNT; ++i)
            {
                heartFull[i].SetActiveRecursively(i < currCount);
                heartEmpty[i].SetActiveRecursively(i >= currCount);
            }
        }

        if (currTime != m_lastHeartLeftTime)
        {
            m_lastHeartLeftTime = currTime;
            // Hearts above the cap show the surplus, e.g. count 7 with a cap of 5 shows "+2".
            // Exactly the cap shows no timer. Below the cap shows minutes and seconds, e.g. 125
            // shows "02:05".
            if (currCount > ConfigData.HEART_MAX_COUNT)
            {
                textHeartTime.text = string.Format("+{0}", currCount - ConfigData.HEART_MAX_COUNT);
            }
            else if (currCount == ConfigData.HEART_MAX_COUNT)
            {
                textHeartTime.text = "--:--";
            }
            else
            {
                textHeartTime.text = string.Format("{0:00}:{1:00}", currTime / 60, currTime % 60);
            }
        }
    }

    private void UpdateRequestMessage()
    {
        int requestMessageCount = FlyingBoyFacebook.Instance.RequestMessageCount;
        if (m_lastRequestMessageCount != requestMessageCount)
        {
            // The badge is shown only for a positive count, and its label is set only then.
            if (requestMessageCount > 0)
            {
                requestNumberObject.SetActiveRecursively(true);
                textRequestNumber.text = requestMessageCount.ToString();
            }
            else
            {
                requestNumberObject.SetActiveRecursively(false);
            }

            m_lastRequestMessageCount = requestMessageCount;
        }
    }

    private void PlayGame()
    {
        // Blocks repeated taps while a start is already scheduled.
        if (m_fStartGameTime > 0.0f)
        {
            return;
        }
        
        // TryPlay decides whether a heart can be spent. On failure, a popup is shown and nothing
        // is scheduled.
        if (HeartManager.Instance.TryPlay())
        {
            // The scene switch is delayed half a second so the start animation and sound can play;
            // Update performs the switch.
            m_fStartGameTime = TimeHelper.GetTimeSecf() + 0.5f;
            playGameAnimationObject.SetActiveRecursively(true);
            AudioManager.Instance.PlayEffect(AudioManager.EEffect.PLAY);
            AudioManager.Instance.StopBG();
            SettingData.Instance.SaveFile();
        }
        else
        {
            PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCloth, null);
        }
    }

    private void TryLogin()
    {
        FlyingBoyFacebook.Instance.Login();
    }

    private void InviteFriend()
    {
        FlyingBoyFacebook.Instance.InviteFriend();
    }

    private void ChangeControlType(ConfigData.EControlType type)
    {
        SettingData.Instance.CurrentControlMode = type;
        tutorialControlType.SetActiveRecursively(SettingData.Instance.IsShowControlTypeTutorial);
        // The visible button follows the stored mode. Modes other than TILT and TOUCH leave both
        // buttons as they were.
        UpdateControlTypeButton();
    }

    private void UpdateControlTypeButton()
    {
        switch (SettingData.Instance.CurrentControlMode)
        {
            case ConfigData.EControlType.TILT:
                {
                    btnTilt.SetActiveRecursively(true);
                    btnTouch.SetActiveRecursively(false);
                    break;
                }
            case ConfigData.EControlType.TOUCH:
                {
                    btnTilt.SetActiveRecursively(false);
                    btnTouch.SetActiveRecursively(true);
                    break;
                }
        }
    }

    private void MyClickFunction(GameObject go)
    {
        if (go == btnStart)
        {
            PlayGame();
        }
        else if (go == btnTilt)
        {
            // Each control button shows the current mode, so tapping it switches to the other
            // mode; the tapped button is then hidden and its counterpart shown.
            ChangeControlType(ConfigData.EControlType.TOUCH);
        }
        else if (go == btnTouch)
        {
            ChangeControlType(ConfigData.EControlType.TILT);
        }
        else if (go == btnLogin)
        {
            TryLogin();
        }
        else if (go == btnInvite)
        {
            InviteFriend();
        }
        else if (go == btnMail)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.REQUEST);
        }
        else if( go == btnMission )
        {
            // The mission popup opens only while today's mission is not cleared.
            if (DailyMissionManager.Instance.IsClear == false)
            {
                dailyMissionPopup.OpenPopup();
            }
        }
        else if (go == btnSetting)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.SETTING);
        }
        else if (go == btnShop || go == btnCoinShop)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.SHOP);
        }
        else if (go == btnGameCenter)
        {
            FlyingBoyGameCenter.Instance.OpenLeaderboard();
        }
        else if (go == btnFacebook)
        {
            FlyingBoyFacebook.Instance.OpenFacebookPage();
        }
        else if (go == btnAddButtonsPopupOpen)
        {
            addButtonsPopup.SetActiveRecursively(true);
            // Opening hides its own button, the hint sprite and the GameCenter button; closing
            // brings back only the open button.
            btnAddButtonsPopupOpen.SetActiveRecursively(false);
            spriteAddButtons.SetActiveRecursively(false);
            btnGameCenter.SetActiveRecursively(false);
        }
        else if (go == btnAddButtonsPopupClose)
        {
            addButtonsPopup.SetActiveRecursively(false);
            btnAddButtonsPopupOpen.SetActiveRecursively(true);
        }
    }

    private void OnTweenFinished(UITweener tween)
    {
        // A forward tween finish brings the item group into place and hides the menu group
        // off-screen. Any other direction does the reverse.
        if (tween.direction == AnimationOrTween.Direction.Forward)
        {
            groupItemButton.transform.localPosition = Vector3.zero;
            groupMenuButton.transform.position = ConfigData.HIDE_POSITION;
        }
        else
        {
            groupItemButton.transform.position = ConfigData.HIDE_POSITION;
            groupMenuButton.transform.localPosition = Vector3.zero;
        }
    }

    private void ExitGame()
    {
        Application.Quit();
    }

    private void LoginRequestCallback()
    {
        TryLogin();
    }
}
