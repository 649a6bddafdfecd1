using UnityEngine;

/// <summary>
/// One daily mission at a time, for Facebook players: a random kind and goal that runs for a day
/// from its start and pays DAILY_MISSION_REWARD_COIN once when the goal is reached.
/// </summary>
public class DailyMissionManager
{
    private enum EMission
    {
        COIN,
        SPECIAL_CLOCK_ITEM,
        HIGH_ITEM,
        SPEED_ITEM,
        JUMP_ITEM,
        HEIGHT,
        DEFAULT_BLOCK,
        HIGH_BLOCK,
        PLAY_COUNT,
        MAX
    }

    private const int MISSION_TIME = 86400;

    // Per kind: goal minimum, maximum and step, and the description.
    private static readonly int[] GOAL_MIN = { 200, 1, 2, 2, 2, 100, 30, 5, 3 };
    private static readonly int[] GOAL_MAX = { 600, 3, 5, 5, 5, 300, 100, 20, 10 };
    private static readonly int[] GOAL_STEP = { 50, 1, 1, 1, 1, 50, 10, 5, 1 };
    private static readonly string[] DESCRIPTION = {
        "Earn {0} coins",
        "Take {0} special clocks",
        "Take {0} high jump items",
        "Take {0} speed items",
        "Take {0} double jump items",
        "Fly {0}m in total",
        "Bounce on {0} normal blocks",
        "Bounce on {0} rainbow blocks",
        "Play {0} games",
    };

    // Kept free of other singletons: GameData's constructor reaches this one through Load.
    private DailyMissionManager()
    {
    }

    private static DailyMissionManager m_instance = null;

    public static DailyMissionManager Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new DailyMissionManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// -1 means no mission.
    /// </summary>
    private int m_iMissionIndex = -1;
    private int m_iStartTime;
    private int m_iCurrentCount;
    private int m_iGoalCount;
    private float m_fHeight;

    public bool IsCreateMission
    {
        get; set;
    }

    private bool IsMission
    {
        get { return m_iMissionIndex >= 0; }
    }

    private bool IsMissionTime
    {
        get { return IsMission && GameData.Instance.CurrentUTCTime < m_iStartTime + MISSION_TIME; }
    }

    public bool IsClear
    {
        get { return IsMission && m_iCurrentCount >= m_iGoalCount; }
    }

    /// <summary>
    /// A running, uncleared mission with a Facebook session; only then do Add calls count.
    /// </summary>
    public bool IsEnableMission
    {
        get { return FlyingBoyFacebook.Instance.IsSessionValid() && IsMissionTime && IsClear == false; }
    }

    public int MissionTypeIndex
    {
        get { return m_iMissionIndex; }
    }

    public int MissionStartTime
    {
        get { return m_iStartTime; }
    }

    public int CurrentMissionCount
    {
        get { return m_iCurrentCount; }
    }

    public int GoalCount
    {
        get { return m_iGoalCount; }
    }

    public int MissionLeftTime
    {
        get { return IsMission ? Mathf.Max(m_iStartTime + MISSION_TIME - GameData.Instance.CurrentUTCTime, 0) : 0; }
    }

    public string TextDescription
    {
        get { return IsMission ? string.Format(DESCRIPTION[m_iMissionIndex], m_iGoalCount) : string.Empty; }
    }

    public Texture TextureMission
    {
        get { return IsMission ? Resources.Load("DailyMission/" + (EMission)m_iMissionIndex) as Texture : null; }
    }

    /// <summary>
    /// From the save; an unknown kind or a goal of 0 means no mission.
    /// </summary>
    public void SetDailyMission(int index, int startTime, int currentCount, int goalCount)
    {
        bool isValid = index >= 0 && index < (int)EMission.MAX && goalCount > 0;
        m_iMissionIndex = isValid ? index : -1;
        m_iStartTime = startTime;
        m_iCurrentCount = isValid ? Mathf.Min(currentCount, goalCount) : 0;
        m_iGoalCount = isValid ? goalCount : 0;
        m_fHeight = m_iCurrentCount;
    }

    /// <summary>
    /// Starts a new mission when none runs or the current one's day is over.
    /// </summary>
    public void UpdateDailyMission()
    {
        // GameData first, so a mission it loads from the save is in place before the check.
        int now = GameData.Instance.CurrentUTCTime;
        if(FlyingBoyFacebook.Instance.IsSessionValid() == false || IsMissionTime)
        {
            return;
        }

        int index = Random.Range(0, (int)EMission.MAX);
        int steps = (GOAL_MAX[index] - GOAL_MIN[index]) / GOAL_STEP[index];
        SetDailyMission(index, now, 0, GOAL_MIN[index] + Random.Range(0, steps + 1) * GOAL_STEP[index]);
        IsCreateMission = true;

        GameData.Instance.Save();
    }

    public void AddCoin(int coin)
    {
        Add(EMission.COIN, coin);
    }

    public void AddSpecialClockItem()
    {
        Add(EMission.SPECIAL_CLOCK_ITEM, 1);
    }

    public void AddHighItem()
    {
        Add(EMission.HIGH_ITEM, 1);
    }

    public void AddSpeedItem()
    {
        Add(EMission.SPEED_ITEM, 1);
    }

    public void AddJumpItem()
    {
        Add(EMission.JUMP_ITEM, 1);
    }

    public void AddDefaultBlock()
    {
        Add(EMission.DEFAULT_BLOCK, 1);
    }

    public void AddHighBlock()
    {
        Add(EMission.HIGH_BLOCK, 1);
    }

    public void AddPlayCount()
    {
        Add(EMission.PLAY_COUNT, 1);
    }

    /// <summary>
    /// Metres arrive in fractions; the count is the whole metres flown.
    /// </summary>
    public void AddHeight(float height)
    {
        if(m_iMissionIndex == (int)EMission.HEIGHT && IsEnableMission)
        {
            m_fHeight += height;
            Add(EMission.HEIGHT, Mathf.FloorToInt(m_fHeight) - m_iCurrentCount);
        }
    }

    private void Add(EMission mission, int count)
    {
        if(m_iMissionIndex != (int)mission || count <= 0 || IsEnableMission == false)
        {
            return;
        }

        m_iCurrentCount = Mathf.Min(m_iCurrentCount + count, m_iGoalCount);

        if(IsClear)
        {
            GameData.Instance.DailyMissionReward();
        }
    }
}
