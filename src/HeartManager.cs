/// <summary>
/// Singleton that tracks hearts, which TryPlay spends one at a time, as a count plus the timestamp
/// that regeneration is measured from. Every read and TryPlay first runs Update. Update adds hearts
/// granted through Facebook requests, then one heart per HEART_ADD_TIME seconds elapsed, up to
/// HEART_MAX_COUNT. GameData supplies saved values through LoadSaveFile and stores CurrentCount and
/// LastUpdateTime when it saves.
/// </summary>
public class HeartManager
{
    public HeartManager()
    {
    }

    private static HeartManager m_instance = null;
    public static HeartManager Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new HeartManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// This class is not a MonoBehaviour, so Update runs only when called. Facebook-requested
    /// hearts are added before the cap check and can push the count above HEART_MAX_COUNT.
    /// </summary>
    private void Update()
    {
        int requestcount = FlyingBoyFacebook.Instance.RequestCloth;
        if(requestcount > 0)
        {
            FlyingBoyFacebook.Instance.ResetRequestCloth();

            m_lastCount += requestcount;

            GameData.Instance.Save();  
        }

        if(m_lastCount >= ConfigData.HEART_MAX_COUNT)
        {
            return;
        }

	    int current = CurrentTime;
	    if(current - m_lastUpdateTime >= ConfigData.HEART_ADD_TIME)
	    {
		    // Adds whole intervals only and moves the timestamp by exactly those intervals,
		    // keeping the remainder: if HEART_ADD_TIME were 600 and 1500 seconds had passed, 2
		    // hearts are added and the timestamp moves 1200, leaving 300 toward the next.
		    m_lastCount = UnityEngine.Mathf.Min(m_lastCount + (current - m_lastUpdateTime) / ConfigData.HEART_ADD_TIME, ConfigData.HEART_MAX_COUNT);
		    m_lastUpdateTime += (current - m_lastUpdateTime) / ConfigData.HEART_ADD_TIME * ConfigData.HEART_ADD_TIME;
	    }
    }

    /// <summary>
    /// Regeneration clock; saved hearttime values come from this same property, so comparisons stay
    /// consistent.
    /// </summary>
    private int CurrentTime
    {
        get
        {
            System.TimeZone curTZ = System.TimeZone.CurrentTimeZone;
            System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToUniversalTime();
            var nowGMT = curTZ.ToUniversalTime(System.DateTime.Now);

            System.TimeSpan span = nowGMT - time;
            return System.Convert.ToInt32(span.TotalSeconds);
        }
    }

    public void LoadSaveFile(int heartCount, int lastUpdateTime)
    {
        // A lastUpdateTime of 0 means there is no saved heart data: the count starts full and the
        // clock starts now, and heartCount is ignored.
        m_lastCount = (lastUpdateTime == 0)? ConfigData.HEART_MAX_COUNT : heartCount;
        m_lastUpdateTime = (lastUpdateTime == 0) ? CurrentTime : lastUpdateTime;

        Update();
    }

    public void PurchaseCloth(int value)
    {
        m_lastCount += value;
    }

    public bool TryPlay()
    {
        Update();
        if(m_lastCount <= 0)
        {
            return false;
        }

	    // While full, Update does not advance the clock, so it is restarted here; otherwise the
	    // stale time would refill the spent heart at once.
	    if(m_lastCount == ConfigData.HEART_MAX_COUNT)
	    {
		    m_lastUpdateTime = CurrentTime;
	    }

        --m_lastCount;

        return true;
    }

    public void ReviewReward()
    {
        // Refills and saves only when below the maximum, leaving a count above the cap alone.
        if(m_lastCount < ConfigData.HEART_MAX_COUNT)
        {
            m_lastCount = ConfigData.HEART_MAX_COUNT;

            GameData.Instance.Save();
        }
    }

    public int LeftTime
    {
        get
        {
            Update();
            // Seconds until the next heart, taken from the elapsed time modulo HEART_ADD_TIME.
            return ConfigData.HEART_ADD_TIME - ((CurrentTime - m_lastUpdateTime) % ConfigData.HEART_ADD_TIME);
        }
    }

    public int CurrentCount
    {
        get
        {
            Update();
            return m_lastCount;
        }
    }

    public int LastUpdateTime
    {
        get
        {
            Update();

            return m_lastUpdateTime;
        }
    }

    public bool IsFull
    {
        get { return CurrentCount >= ConfigData.HEART_MAX_COUNT; }
    }

    private int m_lastUpdateTime;

    private int m_lastCount;
}
