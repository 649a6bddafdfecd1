/*
 * Runs one play session, from the ready countdown through timed play, pause and end-of-game result
 * panels, back to the main menu. Start enters READY, and FixedUpdate moves to PLAY once the
 * countdown end time passes. It then advances game time, expires item effects, drives day/night
 * and weather, and enters END when time runs out or the character reports game over. ChangeState
 * runs the entry work for each state, and button clicks feed into it. After END, the OK buttons
 * chain result, rank-change and winners panels, and each can fall back to the main menu.
 */
using UnityEngine;

public class Maingame : MonoBehaviour
{
    public MainCharacter mainCharacter;
    public BlocksManager blocksManager;
    public ReadyGo readyGo;
    public DaynightManager daynightManager;
    public WeatherManager weatherManager;

    public GameObject btnPause;
    public GameObject btnResume;
    public GameObject btnExit;
    public GameObject btnResultShare;
    public GameObject btnResultOk;
    public GameObject btnChangeRankShare;
    public GameObject btnChangeRankOk;
    public GameObject btnWinnersShare;
    public GameObject btnWinnersOk;

    public GameObject panelTiltTutorial;
    public GameObject panelTouchTutorial;
    public ResultPanel panelResult;
    public PanelPause panelPause;
    public PanelChangeRank panelChangeRank;
    public PanelWinners panelWinners;
    public AngelLineEffector angelLineEffector;

    private enum EState
    {
        READY,
        PLAY,
        PAUSE,
        STOP,
        END
    }

    /// <summary>
    /// Current phase. ChangeState writes it only after the entry handler has run, so handlers still
    /// see the previous phase.
    /// </summary>
    private EState m_state;

    private bool m_isMissionClear;

    private bool m_isChangeRank;

    private bool m_isAngelLineEffectorEnd;

    /// <summary>
    /// Real-time stamp treated as the start of play. Game time is always now minus this value, so
    /// moving it forward hides paused time.
    /// </summary>
    private float m_fPlayTime;
    private float m_fPauseTime;
    private float m_fGameTime;
    private float m_fLimitTime;
    private float m_fReadyEndTime;
    private float m_fBlockTimeEndTime;
    private float m_fSpeedCharacterEndTime;
    private float m_fDoubleJumpEndTime;

    private void Awake()
    {
        // Fixed-step work runs in FixedUpdate, while this caps the render frame rate at 50.
        Application.targetFrameRate = 50;
        m_fLimitTime = GameData.Instance.LimitTime;
        m_state = EState.STOP;

        UIEventListener.Get(btnPause).onClick += MyClickFunction;
        UIEventListener.Get(btnResume).onClick += MyClickFunction;
        UIEventListener.Get(btnExit).onClick += MyClickFunction;
        UIEventListener.Get(btnResultShare).onClick += MyClickFunction;
        UIEventListener.Get(btnResultOk).onClick += MyClickFunction;
        UIEventListener.Get(btnChangeRankShare).onClick += MyClickFunction;
        UIEventListener.Get(btnChangeRankOk).onClick += MyClickFunction;
        UIEventListener.Get(btnWinnersShare).onClick += MyClickFunction;
        UIEventListener.Get(btnWinnersOk).onClick += MyClickFunction;
        panelTiltTutorial.SetActiveRecursively(SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TILT);
        panelTouchTutorial.SetActiveRecursively(SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TOUCH);
        m_isMissionClear = DailyMissionManager.Instance.IsClear;
    }

    private void Start()
    {
        ChangeState(EState.READY);
    }

    private void FixedUpdate()
    {
        if (m_state == EState.PLAY)
        {
            // Game time is recomputed from the clock, not accumulated, so pauses handled in
            // ResumeGame never count toward it.
            m_fGameTime = TimeHelper.GetTimeSecf() - m_fPlayTime;
            mainCharacter.UpdateTime(m_fGameTime);

            // Remaining seconds. AddTime raises m_fLimitTime, which pushes this above zero again.
            float time = m_fLimitTime - m_fGameTime;

            UpdateItemMode();
            UpdateDayNight();
            UpdateWeather();

            if (time <= 0.0f ||
                mainCharacter.IsGameOver)
            {
                ChangeState(EState.END);
            }

            // The flag makes EndEffector fire only once, on the first tick the score passes the
            // threshold.
            if (m_isAngelLineEffectorEnd == false &&
                Score > ConfigData.ANGELLINE_END_SCORE)
            {
                m_isAngelLineEffectorEnd = true;
                angelLineEffector.EndEffector();
            }
        }
        else if (m_state == EState.READY)
        {
            if (TimeHelper.GetTimeSecf() >= m_fReadyEndTime)
            {
                ChangeState(EState.PLAY);
            }
        }
    }

    private void ReadyGame()
    {
        daynightManager.Reset();
        blocksManager.Reset();
        readyGo.StartReadyGo(ConfigData.READYGO_TIME);
        GameData.Instance.StartGame();
        PlayCountManager.Instance.PlayGame();
        // The countdown end is stored in real time, because game time is not running yet;
        // FixedUpdate compares against it to enter PLAY.
        m_fReadyEndTime = TimeHelper.GetTimeSecf() + ConfigData.READYGO_TIME;
        AudioManager.Instance.PlayBG(AudioManager.EBGA.MAINGAME);
    }

    private void PlayGame()
    {
        m_fGameTime = 0.0f;
        m_fPlayTime = TimeHelper.GetTimeSecf();
        // The limit is reloaded here, so any AddTime made before play starts is discarded.
        m_fLimitTime = GameData.Instance.LimitTime;
        mainCharacter.StartGame();
        DailyMissionManager.Instance.AddPlayCount();
    }

    private void PauseGame()
    {
        m_fPauseTime = TimeHelper.GetTimeSecf();
        weatherManager.PauseWeather();
        panelPause.StartPanel();
    }

    private void ResumeGame()
    {
        // ChangeState calls this before updating m_state, so a genuine resume still sees PAUSE
        // here.
        if (m_state != EState.PAUSE)
        {
            return;
        }

        // Pause length is added to the play start stamp. Example: play at 100, pause at 130,
        // resume at 140 gives a stamp of 110, so at 141 game time reads 31.
        float time = TimeHelper.GetTimeSecf() - m_fPauseTime;
        weatherManager.ResumeWeather();
        m_fPlayTime += time;
        panelPause.EndPanel();
    }

    private void TerminateGame()
    {
        // Quitting from the pause menu clears the last score and skips the EndGame scoring path.
        GameData.Instance.LastMaingameScore = 0;
        GameData.Instance.TerminateGame();
        SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
        AudioManager.Instance.StopBG();
        weatherManager.EndGame();
    }

    private void EndGame()
    {
        // 랭킹 체크
        int beforeRank = FlyingBoyFacebook.Instance.GetRank(FlyingBoyFacebook.Instance.GetMyFacebookId());

        GameData.Instance.EndGame(Score);
        FlyingBoyFacebook.Instance.UploadFacebookScore(Score);
        FlyingBoyGameCenter.Instance.ReportScore(GameData.Instance.LastMaingameScore);
        
        // 랭킹 다시 체크
        int afterRank = FlyingBoyFacebook.Instance.GetRank(FlyingBoyFacebook.Instance.GetMyFacebookId());
        m_isChangeRank = beforeRank != afterRank;
        panelResult.StartResult();
        
        weatherManager.EndGame();
        ParseApi.Instance.UpdateServerData();
    }

    private void ResultEnd()
    {
        // The result panel is hidden first so the rank panel is not drawn over it.
        if (m_isChangeRank == true)
        {
            panelResult.gameObject.SetActiveRecursively(false);
            StartPanelChangeRank();
        }
        else
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
        }
    }

    private void StartPanelChangeRank()
    {
        var list = FlyingBoyFacebook.Instance.GetFriendList();
        string id  = FlyingBoyFacebook.Instance.GetMyFacebookId();
        bool success = false;
        // Finds the player's own entry and pairs it with the entry right after it. If the player
        // is not found, or is the last entry, there is no pair and the menu loads instead.
        for (int i = 0, size = list.Count; i < size; i++)
        {
            if (list[i].id == id && (i + 1) < size)
            {
                panelChangeRank.StartPanel(list[i].name, list[i].score, list[i].id,
                    list[i + 1].name, list[i + 1].score, list[i + 1].id);
                success = true;
                break;
            }
        }

        if (success == false)
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
        }
    }

    private void ChangeRankEnd()
    {
        panelChangeRank.StopPanel();
        // Only a rank of three or better leads on to the winners panel; any other rank returns to
        // the menu.
        if (FlyingBoyFacebook.Instance.GetRank("me") <= 3)
        {
            panelChangeRank.gameObject.SetActiveRecursively(false);
            StartPanelWinners();
        }
        else
        {
            SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
        }
    }

    private void StartPanelWinners()
    {
        var list = FlyingBoyFacebook.Instance.GetFriendList();

        // The winners panel needs three entries, so with fewer friends it closes straight away and
        // the menu loads.
        if (list.Count < 3)
        {
            WinnersEnd();
            return;
        }

        PanelWinners.RankOne[] rankOne = new PanelWinners.RankOne[3];
        // Copies the first three friend list entries in list order.
        for (int i = 0; i < 3; i++)
        {
            rankOne[i].name = list[i].name;
            rankOne[i].score = list[i].score;
            rankOne[i].id = list[i].id;
        }
        panelWinners.StartPanel(rankOne);
    }

    private void WinnersEnd()
    {
        panelWinners.StopPanel();
        SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
    }

    /// <summary>
    /// Each item effect ends on the first tick where game time passes its stored end time. Because
    /// game time excludes pauses, effects do not run out while paused.
    /// </summary>
    private void UpdateItemMode()
    {
        if (blocksManager.IsFixedBlockMode &&
            m_fGameTime > m_fBlockTimeEndTime )
        {
            blocksManager.StopFixedBlockMode();
        }

        if (mainCharacter.IsSpeedMode &&
            m_fGameTime > m_fSpeedCharacterEndTime)
        {
            mainCharacter.StopSpeedMode(m_fGameTime);
        }

        if (mainCharacter.IsDoubleJumpMode &&
            m_fGameTime > m_fDoubleJumpEndTime)
        {
            mainCharacter.StopDoubleJumpMode();
        }
    }

    private void UpdateDayNight()
    {
        // Once past the start time, StartNight is called again on every tick with the current
        // time.
        if (m_fGameTime > ConfigData.DAYNIGHT_START_TIME)
        {
            daynightManager.StartNight(m_fGameTime, ConfigData.DAYNIGHT_CHANGE_TIME);
        }
        daynightManager.UpdateTime(m_fGameTime);
    }

    private void UpdateWeather()
    {
        weatherManager.UpdateTime(m_fGameTime);
    }

    private void ChangeState(EState state)
    {
        // STOP has no entry work, and END runs EndGame on every entry.
        switch (state)
        {
            case EState.READY:
                {
                    ReadyGame();
                    break;
                }
            case EState.STOP:
                {
                    break;
                }
            case EState.PLAY:
                {
                    if (m_state == EState.PAUSE)
                    {
                        ResumeGame();
                    }
                    else
                    {
                        PlayGame();
                    }
                    break;
                }
            case EState.PAUSE:
                {
                    PauseGame();
                    break;
                }
            case EState.END:
                {
                    EndGame();
                    break;
                }
        }

        m_state = state;
    }

    public void AddTime(float time)
    {
        // Extends the limit, so RemainTime grows by the same amount during play.
        m_fLimitTime += time;
    }

    public void BlockTimeMode(int blockIndex)
    {
        // Using an item again resets its end time to now plus the full duration; durations do not
        // stack.
        m_fBlockTimeEndTime = m_fGameTime + ConfigData.BLOCK_ITEM_TIME;
        blocksManager.StartFixedBlockMode(blockIndex);
    }

    public void SpeedCharacterMode()
    {
        m_fSpeedCharacterEndTime = m_fGameTime + ConfigData.SPEED_ITEM_TIME;
        mainCharacter.StartSpeedMode(m_fGameTime);
    }

    public void DoubleJumpMode()
    {
        m_fDoubleJumpEndTime = m_fGameTime + ConfigData.JUMP_ITEM_TIME;
        mainCharacter.StartDoubleJumpMode();
    }

    public void StartWeather()
    {
        weatherManager.StartWeather();
    }

    public int RemainTime
    {
        get
        {
            // Clamped at zero and truncated. Example: limit 60, game time 47.3 gives 12.7, shown
            // as 12.
            return (int) Mathf.Max(m_fLimitTime - m_fGameTime, 0.0f);
        }
    }

    public int Score
    {
        get
        {
            // The cast binds to MaxHeight before the division, so this is integer division.
            // Example: height 257.9 becomes 257, then 25 points.
            return (int) mainCharacter.MaxHeight / 10 /* 10M 당 1점씩! */;
        }
    }

    public bool IsEndGame
    {
        get
        {
            return m_state == EState.END;
        }
    }

    public bool IsPauseGame
    {
        get
        {
            return m_state == EState.PAUSE;
        }
    }

    private void MyClickFunction(GameObject go)
    {
        if (go == btnPause)
        {
            // Pause is accepted only during play, so it does nothing in the countdown or after the
            // end.
            if (m_state == EState.PLAY)
            {
                ChangeState(EState.PAUSE);
            }
        }
        else if (go == btnResume)
        {
            ChangeState(EState.PLAY);
        }
        else if (go == btnExit)
        {
            TerminateGame();
        }
        else if (go == btnResultShare)
        {
            FlyingBoyFacebook.Instance.ShareScore(GameData.Instance.LastMaingameScore);
        }
        else if (go == btnResultOk)
        {
            ResultEnd();
        }
        else if (go == btnChangeRankShare)
        {
            FlyingBoyFacebook.Instance.ShareChangeRank();
        }
        else if (go == btnChangeRankOk)
        {
            ChangeRankEnd();
        }
        else if (go == btnWinnersShare)
        {
            FlyingBoyFacebook.Instance.ShareWinner();
        }
        else if (go == btnWinnersOk)
        {
            WinnersEnd();
        }
    }

}
