/// <summary>
/// Lazily created singleton that holds the player's saved progress: coins, fractional jump and time
/// levels, the weekly high score, the save version and the invite time, plus the per-run effector
/// flags. Load runs from the constructor and again from LoginSuccess. It decrypts a JSON file whose
/// name is a hash of the Facebook id or the device id, and passes heart and daily mission state to
/// HeartManager and DailyMissionManager. Purchases, upgrades, rewards and EndGame change the fields
/// and call Save, which writes the same keys back and bumps SaveVersion. Gameplay values such as
/// LimitTime and jump height come from the levels, effectors and ConfigData constants.
/// </summary>
public class GameData
{
    private const int COIN_FIRSTTIME = 1000;
    /// <summary>
    /// Reward curve constants for GetGameCoin: scores are clamped to 12000 and mapped to a base of
    /// 20 plus up to 120 scaled by a sine.
    /// </summary>
    private const int COIN_SCORECOINMAX = 120;
    private const int COIN_SCORECOINMIN = 20;
    private const int COIN_SCOREMAX = 12000;
    /// <summary>
    /// Flat prices for the three one-run effectors; the Off methods refund the same amounts.
    /// </summary>
    private const int COIN_NOGREENEFFECTOR = 400;
    private const int COIN_BOOSTEFFECTOR = 500;
    private const int COIN_TIMEEFFECTOR = 600;
    /// <summary>
    /// Per-level base price; the real cost multiplies it by the next whole level, as in
    /// CoinJumpLevelUpgrade.
    /// </summary>
    private const int COIN_JUMPLEVELUPGRADE = 450;
    private const int COIN_TIMELEVELUPGRADE = 180;

    private GameData()
    {
        // The instance is published before Load runs because Load reaches HeartManager, whose
        // Update can call GameData.Instance.Save(). Without this, the getter would still see null
        // and build a second GameData.
        m_instance = this;

        // Seeds the last end time with now, so the session's first EndGame does not reset the
        // weekly score unless a week boundary has passed.
        m_iLastMaingameEndTime = CurrentUTCTime;

        Load();
    }

    private static GameData m_instance = null;

    public static GameData Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new GameData();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Puts the state in a dictionary, encodes it with MiniJSON, encrypts it and overwrites the
    /// save file; the keys here must match the ones Load reads.
    /// </summary>
    public void Save()
    {
        System.Collections.Generic.Dictionary<string, object> savedata = new System.Collections.Generic.Dictionary<string, object>();

	    savedata.Add("coin", GetCoin());
        // The float levels are stored, not the truncated JumpLevel and TimeLevel, so fractional
        // upgrades survive a reload.
        savedata.Add("jump", RealJumpLevel);
        savedata.Add("time", RealTimeLevel);
        // Both heart getters run HeartManager's regeneration first, so the saved count and
        // timestamp include hearts earned up to now.
        savedata.Add("heart", HeartManager.Instance.CurrentCount);
        savedata.Add("hearttime", HeartManager.Instance.LastUpdateTime);
	    savedata.Add("savetime", CurrentUTCTime);
        savedata.Add("score", HighScore);
        // The file carries the version this save will become; SaveVersion itself is advanced only
        // after the write.
        savedata.Add("saveversion", NextSaveVersion);
        savedata.Add("inviterequesttime", m_iLastInviteRequestTime);

        // Daily mission fields are written only with a valid Facebook session, matching the same
        // guard in Load.
        if(FlyingBoyFacebook.Instance.IsSessionValid())
        {
            savedata.Add("dailymissionindex", DailyMissionManager.Instance.MissionTypeIndex);
            savedata.Add("dailymissionstarttime", DailyMissionManager.Instance.MissionStartTime);
            savedata.Add("dailymissioncurrentcount", DailyMissionManager.Instance.CurrentMissionCount);
            savedata.Add("dailymissiongoalcount", DailyMissionManager.Instance.GoalCount);
        }

        string savestring = MiniJSON.Json.Serialize(savedata);

        byte[] encoded = ConvertUtility.EncryptTextToMemory(savestring);

        string savepath = GetFilePath();
        
        // FileMode.Create truncates an existing file, so the previous save is fully replaced.
        System.IO.FileStream fileStream = new System.IO.FileStream(savepath, System.IO.FileMode.Create);
        if(fileStream != null)
        {
            fileStream.Write(encoded, 0, encoded.Length);
            fileStream.Close();
        }

        // Each Save raises SaveVersion by one, for example from 4 to 5, which equals the
        // saveversion value just written.
        SaveVersion = NextSaveVersion;
    }

    /// <summary>
    /// Restores state for the current account, or sets first-run defaults when no file exists. Keys
    /// missing from the file leave the matching field unchanged, so on the first load those fields
    /// stay 0.
    /// </summary>
    private void Load()
    {
        string filepath = GetFilePath();

        if(System.IO.File.Exists(filepath))
        {
            byte[] read = System.IO.File.ReadAllBytes(filepath);

            string decoded = ConvertUtility.DecryptTextFromMemory(read);

            System.Collections.IDictionary loaddata = MiniJSON.Json.Deserialize(decoded) as System.Collections.IDictionary;

            if(loaddata.Contains("coin"))
            {
	            m_iCoin = System.Convert.ToInt32(loaddata["coin"]);
            }

            if(loaddata.Contains("jump"))
            {
                m_fJumpLevel = System.Convert.ToSingle(loaddata["jump"]);
            }

            if(loaddata.Contains("time"))
            {
                m_fTimeLevel = System.Convert.ToSingle(loaddata["time"]);
            }

            if(loaddata.Contains("heart") && loaddata.Contains("hearttime"))
            {
                // Heart count and timestamp are restored only as a pair; if either is missing, (0,
                // 0) makes HeartManager start full with its clock set to now.
                HeartManager.Instance.LoadSaveFile( System.Convert.ToInt32( loaddata["heart"] ), System.Convert.ToInt32( loaddata["hearttime"] ));
            }
            else
            {
                HeartManager.Instance.LoadSaveFile(0, 0);
            }

    	    // Save time and score are read first and applied together below, because the score
    	    // only counts for the week it was saved in.
    	    int savetime = 0;
	        if(loaddata.Contains("savetime"))
	        {
		        savetime = System.Convert.ToInt32(loaddata["savetime"]);
	        }
	    
		    int highscore = 0;
	        if(loaddata.Contains("score"))
	        {
		        highscore = System.Convert.ToInt32(loaddata["score"]);
	        }

            if(loaddata.Contains("saveversion"))
            {
                SaveVersion = System.Convert.ToInt32(loaddata["saveversion"]);
            }
            else
            {
                SaveVersion = 0;
            }

            // The saved high score is kept only if it was saved within the current tournament
            // week; otherwise the week starts at 0.
            if(IsCurrentTournamentTime(savetime))
            {
	            HighScore = highscore;
            }
            else
            {
                ResetTournament();
            }

            if(loaddata.Contains("inviterequesttime"))
            {
                m_iLastInviteRequestTime = System.Convert.ToInt32(loaddata["inviterequesttime"]);
            }
            
            // Mission progress is restored only with a valid session, and any missing key is
            // passed as 0.
            if(FlyingBoyFacebook.Instance.IsSessionValid())
            {
                int missionindex = 0;
                if(loaddata.Contains("dailymissionindex"))
                {
                    missionindex = System.Convert.ToInt32(loaddata["dailymissionindex"]);
                }

                int missionstarttime = 0;
                if(loaddata.Contains("dailymissionstarttime"))
                {
                    missionstarttime = System.Convert.ToInt32(loaddata["dailymissionstarttime"]);
                }

                int missioncurrentcount = 0;
                if(loaddata.Contains("dailymissioncurrentcount"))
                {
                    missioncurrentcount = System.Convert.ToInt32(loaddata["dailymissioncurrentcount"]);
                }

                int missiongoalcount = 0;
                if(loaddata.Contains("dailymissiongoalcount"))
                {
                    missiongoalcount = System.Convert.ToInt32(loaddata["dailymissiongoalcount"]);
                }

                DailyMissionManager.Instance.SetDailyMission(missionindex, missionstarttime, missioncurrentcount, missiongoalcount);
            }
        }
        else
        {
            // With no save file the player gets 1000 starting coins, level 0 and full hearts.
            SaveVersion = 0;

	        m_iCoin = COIN_FIRSTTIME;
            m_fJumpLevel = 0;
            m_fTimeLevel = 0;
            HighScore = 0;

            HeartManager.Instance.LoadSaveFile(0, 0);
        }
    }

    /// <summary>
    /// Save files live under Unity's persistentDataPath, one per name produced by GetFileName.
    /// </summary>
    private string GetFilePath()
    {
        string filename = GetFileName();
        string path = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, filename);

        return path;
    }

    private string GetFileName()
    {
        // Uses the Facebook id, or the device id when it is empty, so an account and an anonymous
        // device get separate files; LoginSuccess reloads because this name changes after login.
        string name = FlyingBoyFacebook.Instance.GetMyFacebookId();
        if(name == string.Empty)
        {
            name = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }

        // The suffix is part of the hashed text, so changing it points every player at a different
        // file name.
        name += "v2";

        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(name);
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // MD5 yields 16 bytes, which Base64 turns into a 24-character name.
        byte[] hash = md5.ComputeHash(bytes);

        string base64 = System.Convert.ToBase64String(hash);

        // '/' is a path separator and cannot appear in a file name, so it is swapped for '-'.
        base64 = base64.Replace('/', '-');
        base64 = base64.Replace(' ', '_');

        return System.IO.Path.GetFileName(base64);
    }

    /// <summary>
    /// Deducts only when the balance covers the whole price: 450 coins against a 500 price returns
    /// false and leaves 450. Callers grant the purchase only on true.
    /// </summary>
    private bool TryUseCoin(int coin)
    {
        if(m_iCoin < coin)
        {
            return false;
        }

        m_iCoin -= coin;

        return true;
    }

    /// <summary>
    /// No cap and no save here; callers that need the change persisted call Save themselves.
    /// </summary>
    private void AddCoin(int coin)
    {
        m_iCoin += coin;
    }

    /// <summary>
    /// Clears only the weekly high score; coins and levels are untouched.
    /// </summary>
    private void ResetTournament()
    {
	    m_iHighScore = 0;
    }

    /// <summary>
    /// Clears the effectors without refunding them, so the coins spent on them are consumed.
    /// </summary>
    private void ResetEffector()
    {
        IsNoGreenEffector = false;
        IsBoostEffector = false;
        IsTimeEffector = false;
    }

    /// <summary>
    /// Applies account data from the server using the save file's keys, then saves locally. Unlike
    /// Load, a score from an earlier week leaves the current HighScore as it is, and the invite
    /// time and daily missions are not touched.
    /// </summary>
    public void SetServerData(System.Collections.Hashtable json)
    {
        if(json.Contains("coin"))
        {
            m_iCoin = System.Convert.ToInt32(json["coin"]);
        }

        if(json.Contains("jump"))
        {
            m_fJumpLevel = System.Convert.ToSingle(json["jump"]);
        }

        if(json.Contains("time"))
        {
            m_fTimeLevel = System.Convert.ToSingle(json["time"]);
        }

        if(json.Contains("heart") && json.Contains("hearttime"))
        {
            HeartManager.Instance.LoadSaveFile( System.Convert.ToInt32( json["heart"] ), System.Convert.ToInt32( json["hearttime"] ));
        }
        else
        {
            HeartManager.Instance.LoadSaveFile(0, 0);
        }
    
	    int savetime = 0;
        if(json.Contains("savetime"))
        {
	        savetime = System.Convert.ToInt32(json["savetime"]);
        }
    
	    int highscore = 0;
        if(json.Contains("score"))
        {
	        highscore = System.Convert.ToInt32(json["score"]);
        }

        if(json.Contains("saveversion"))
        {
            SaveVersion = System.Convert.ToInt32(json["saveversion"]);
        }
        else
        {
            SaveVersion = 0;
        }

        if(IsCurrentTournamentTime(savetime))
        {
            HighScore = highscore;
        }

        // Save writes SaveVersion + 1, so the local file ends up one version past the server's
        // value.
        Save();
    }

    /// <summary>
    /// Reloading after login switches to the Facebook-id save file, since GetFileName now returns a
    /// different name.
    /// </summary>
    public void LoginSuccess()
    {
        Load();

        ParseApi.Instance.SetFacebookId(FlyingBoyFacebook.Instance.GetMyFacebookId());
    }

    /// <summary>
    /// Hearts are bought through HeartManager, then saved locally and pushed to the server.
    /// </summary>
    public void PurchaseCloth(int value)
    {
        HeartManager.Instance.PurchaseCloth(value);
        Save();

        ParseApi.Instance.UpdateServerData();
    }

    public void PurchaseCoin(int value)
    {
        AddCoin(value);
        Save();

        ParseApi.Instance.UpdateServerData();
    }

    /// <summary>
    /// Setting a run's score also updates the record: only a strictly higher score raises HighScore
    /// and sets LastMaingameNewRecord, so a tie reports false.
    /// </summary>
    public int LastMaingameScore
    {
        get
        {
            return m_iLastMaingameScore;
        }
        set
        {
            m_iLastMaingameScore = value;

            if(HighScore < m_iLastMaingameScore)
            {
                HighScore = m_iLastMaingameScore;
                m_isLastMaingameNewRecord = true;
            }
            else
            {
                m_isLastMaingameNewRecord = false;
            }
        }
    }

    public bool LastMaingameNewRecord
    {
        get
        {
            return m_isLastMaingameNewRecord;
        }
    }

    public int HighScore
    {
        get { return m_iHighScore; }
        set { m_iHighScore = value; }
    }
    public int SaveVersion
    {
        get { return m_iSaveVersion; }
        set { m_iSaveVersion = value; }
    }
    public int NextSaveVersion
    {
        get { return m_iSaveVersion + 1; }
    }
    /// <summary>
    /// Seconds until the current week ends. Weeks are 604800-second blocks counted from the Unix
    /// epoch: at time 1,000,000 the week began at 604800, 395200 seconds have passed and 209600
    /// remain.
    /// </summary>
    public int TournamentLeftTime
    {
	    get
	    {
            return 604800 - (CurrentUTCTime % 604800);
        }
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC; the int cast drops the fraction.
    /// </summary>
    public int CurrentUTCTime
    {
	    get
	    {
            System.DateTime utc = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            System.DateTime gmt = System.DateTime.Now.ToUniversalTime();

            System.TimeSpan diff = gmt - utc;

            return (int)diff.TotalSeconds;
        }
    }

    /// <summary>
    /// Whole level used for prices and jump power; the float behind it can hold fractional
    /// upgrades.
    /// </summary>
    public int JumpLevel
    {
        get { return (int)m_fJumpLevel; }
    }
    public float RealJumpLevel
    {
        get { return m_fJumpLevel; }
    }
    /// <summary>
    /// Exact float equality works once an upgrade has capped the level, because Mathf.Min sets it
    /// to exactly JUMPLEVEL_MAX.
    /// </summary>
    public bool IsJumpLevelMax
    {
        get { return m_fJumpLevel == ConfigData.JUMPLEVEL_MAX; }
    }
    public int TimeLevel
    {
        get { return (int)m_fTimeLevel; }
    }
    public float RealTimeLevel
    {
        get { return m_fTimeLevel; }
    }
    public bool IsTimeLevelMax
    {
        get { return m_fTimeLevel == ConfigData.TIMELEVEL_MAX; }
    }

    /// <summary>
    /// Run length: base time, plus the time effector bonus when it is active, plus a bonus for each
    /// whole time level.
    /// </summary>
    public float LimitTime
    {
        get { return ConfigData.DEFAULT_GAMETIME + (IsTimeEffector ? ConfigData.EFFECTOR_TIME_PLUS : 0) + (TimeLevel * ConfigData.TIMELEVEL_ONE_TIME); }
    }
    /// <summary>
    /// The boost effector replaces the default first-jump power rather than adding to it.
    /// </summary>
    public float FirstJumpPower
    {
        get { return IsBoostEffector ? ConfigData.EFFECTOR_BOOST_JUMPPOWER : ConfigData.JUMPPOWER_DEFAULT; }
    }

    public float DefaultRealJumpPower
    {
        get { return ConfigData.JUMPPOWER_REAL_DEFAULT + (JumpLevel * ConfigData.JUMPLEVEL_ONE_POWER); }
    }
    /// <summary>
    /// Apex height h = v²/(2g) for launch speed v. Physics.gravity.y is negative, so it is negated
    /// to keep h positive; v = 10 and g = 9.81 give about 5.1.
    /// </summary>
    public float DefaultJumpMaxHeight
    {
        get { return (DefaultRealJumpPower * DefaultRealJumpPower) / (-UnityEngine.Physics.gravity.y * 2); }
    }

    public float NoLevelDefaultJumpMaxHeight
    {
        get { return (ConfigData.JUMPPOWER_REAL_DEFAULT * ConfigData.JUMPPOWER_REAL_DEFAULT) / (-UnityEngine.Physics.gravity.y * 2); }
    }

    /// <summary>
    /// Sets all three effectors directly, with no coin cost or refund.
    /// </summary>
    public void SetGameEffector(bool isBoostEffector, bool isTimeEffector, bool isNoGreenEffector)
    {
        IsBoostEffector = isBoostEffector;
        IsTimeEffector = isTimeEffector;
        IsNoGreenEffector = isNoGreenEffector;
    }

    public bool IsBoostEffector
    {
        get; private set;
    }

    public bool IsTimeEffector
    {
        get; private set;
    }

    //초록색 무시 효과
    public bool IsNoGreenEffector
    {
        get; private set;
    }

    public int CoinBoostEffector
    {
        get { return COIN_BOOSTEFFECTOR; }
    }
    public int CoinTimeEffector
    {
        get { return COIN_TIMEEFFECTOR; }        
    }
    public int CoinNoGreenEffector
    {
	    get { return COIN_NOGREENEFFECTOR; }
    }

    /// <summary>
    /// Price of the next jump level is (whole level + 1) x 450, so level 2.5 costs 3 x 450 = 1350.
    /// </summary>
    public int CoinJumpLevelUpgrade
    {
        get { return (JumpLevel + 1) * COIN_JUMPLEVELUPGRADE; }
    }

    /// <summary>
    /// Same rule at 180 per level, so level 0 costs 180.
    /// </summary>
    public int CoinTimeLevelUpgrade
    {
        get { return (TimeLevel + 1) * COIN_TIMELEVELUPGRADE; }
    }

    /// <summary>
    /// True when utcTime falls after the start of the current week, which is now minus the seconds
    /// already elapsed this week. The comparison is strict, so a time exactly on the boundary
    /// counts as last week.
    /// </summary>
    public bool IsCurrentTournamentTime(int utcTime)
    {
	    int starttime = CurrentUTCTime - (604800 - TournamentLeftTime);

	    return utcTime > starttime;
    }

    /// <summary>
    /// Fails at the cap or when coins are short. The cap is checked before charging, so nothing is
    /// taken at max, and the new level is clamped to JUMPLEVEL_MAX.
    /// </summary>
    public bool TryJumpLevelUp()
    {
        if(m_fJumpLevel >= ConfigData.JUMPLEVEL_MAX)
        {
            return false;
        }

        if(TryUseCoin(CoinJumpLevelUpgrade) == false)
        {
            return false;
        }

        m_fJumpLevel = UnityEngine.Mathf.Min(m_fJumpLevel + ConfigData.JUMPLEVEL_ONE_UP, ConfigData.JUMPLEVEL_MAX);

        Save();

        return true;
    }
    /// <summary>
    /// Same flow for the time level, with its own cap and step.
    /// </summary>
    public bool TryTimeLevelUp()
    {
        if(m_fTimeLevel >= ConfigData.TIMELEVEL_MAX)
        {
            return false;
        }

        if(TryUseCoin(CoinTimeLevelUpgrade) == false)
        {
            return false;
        }

        m_fTimeLevel = UnityEngine.Mathf.Min(m_fTimeLevel + ConfigData.TIMELEVEL_ONE_UP, ConfigData.TIMELEVEL_MAX);
        
        Save();

        return true;
    }

    /// <summary>
    /// Charges the price now but does not save; StartGame's Save persists the deduction.
    /// </summary>
    public bool TryBoostEffector()
    {
        if(TryUseCoin(COIN_BOOSTEFFECTOR) == false)
        {
            return false;
        }

        IsBoostEffector = true;

        return true;
    }

    /// <summary>
    /// Refunds only while the effector is active, so repeated calls add the coins back once.
    /// </summary>
    public void OffBoostEffector()
    {
        if(IsBoostEffector)
        {
            IsBoostEffector = false;

            AddCoin(COIN_BOOSTEFFECTOR);
        }
    }

    public bool TryTimeEffector()
    {
        if(TryUseCoin(COIN_TIMEEFFECTOR) == false)
        {
            return false;
        }

        IsTimeEffector = true;

        return true;
    }

    public void OffTimeEffector()
    {
        if(IsTimeEffector)
        {
            IsTimeEffector = false;

            AddCoin(COIN_TIMEEFFECTOR);
        }
    }

    public bool TryNoGreenEffector()
    {
        if(TryUseCoin(COIN_NOGREENEFFECTOR) == false )
        {
            return false;
        }

        IsNoGreenEffector = true;

        return true;
    }

    public void OffNoGreenEffector()
    {
        if(IsNoGreenEffector)
        {
            IsNoGreenEffector = false;

            AddCoin(COIN_NOGREENEFFECTOR);
        }
    }

    /// <summary>
    /// Saving at run start persists coins spent on effectors chosen before the run.
    /// </summary>
    public void StartGame()
    {
        Save();
    }

    /// <summary>
    /// Abandoning a run drops the effectors with no refund and no save.
    /// </summary>
    public void TerminateGame()
    {
        ResetEffector();
    }

    public void EndGame(int score)
    {
	    // Checked against the previous end time before the new score is recorded, so the first run
	    // of a new week competes against 0.
	    if(IsCurrentTournamentTime(m_iLastMaingameEndTime) == false)
	    {
		    ResetTournament();
	    }

        int gameCoin = GetGameCoin(score);
        AddCoin(gameCoin);
        // The same coin amount is also reported to the daily mission tracker.
        DailyMissionManager.Instance.AddCoin(gameCoin);
        LastMaingameScore = score;

	    m_iLastMaingameEndTime = CurrentUTCTime;

        ResetEffector();
        Save();
    }

    private int m_iLastInviteRequestTime;
    private int m_iLastMaingameScore;
    private int m_iHighScore;
    private int m_iLastMaingameEndTime;

    /// <summary>
    /// Score is clamped to 12000 and passed through sin in radians, so the ratio runs from 0 to
    /// about 0.84. A score of 6000 gives sin(0.5) ≈ 0.479, (int)57.5 = 57, plus 20 = 77, and 12000
    /// or more gives 100 + 20 = 120. A score of 0 pays nothing.
    /// </summary>
    public int GetGameCoin(int score)
    {
	    if(score == 0)
	    {
		    return 0;
	    }

        score = UnityEngine.Mathf.Min(COIN_SCOREMAX, score);
        float ratio = UnityEngine.Mathf.Sin((float)score / COIN_SCOREMAX);

        int gameCoin = (int)(COIN_SCORECOINMAX * ratio) + COIN_SCORECOINMIN;

	    return gameCoin;
    }

    public int GetCoin()
    {
        return m_iCoin;
    }

    private int m_iCoin;

    private int m_iSaveVersion;

    /// <summary>
    /// Requires a valid Facebook session and more than INVITE_REQUEST_DURATION_TIME seconds since
    /// ResetInviteFriendRequestTime.
    /// </summary>
    public bool IsAvailableInviteRequest
    {
        get
        {
            if(FlyingBoyFacebook.Instance.IsSessionValid() == false)
                return false;

            return CurrentUTCTime > m_iLastInviteRequestTime + ConfigData.INVITE_REQUEST_DURATION_TIME;
        }
    }

    public void InviteFriendReward()
    {
        AddCoin(ConfigData.INVITE_REQUEST_REWARD_COIN);
        Save();
    }

    /// <summary>
    /// Updates memory only; the next Save writes the time to the file.
    /// </summary>
    public void ResetInviteFriendRequestTime()
    {
        m_iLastInviteRequestTime = CurrentUTCTime;
    }

    public void DailyMissionReward()
    {
        AddCoin(ConfigData.DAILY_MISSION_REWARD_COIN);
        Save();
    }

    /// <summary>
    /// Levels are floats so upgrade steps can be fractional; the whole-number properties truncate
    /// them.
    /// </summary>
    private float m_fJumpLevel;
    private float m_fTimeLevel;

    private bool m_isLastMaingameNewRecord;
}
