using UnityEngine;

/// <summary>
/// Game-wide constants. Heights are world units (score = height / 10), times are seconds.
/// </summary>
public class ConfigData
{
	public enum EControlType
	{
		TILT,
		TOUCH,
	}

	// Same place as GPDEFINES.HIDE_POSITION: far along negative z, out of every view.
	public static Vector3 HIDE_POSITION = new Vector3( 0f, 0f, -10000f );

	public const int HEART_MAX_COUNT = 5;
	public const int HEART_ADD_TIME = 600;

	public const int INVITE_REQUEST_DURATION_TIME = 86400;
	public const int INVITE_REQUEST_REWARD_COIN = 300;
	public const int DAILY_MISSION_REWARD_COIN = 500;

	public const float DEFAULT_GAMETIME = 60f;
	public const float EFFECTOR_TIME_PLUS = 10f;
	public const float TIMELEVEL_ONE_TIME = 1f;
	public const float TIMELEVEL_ONE_UP = 1f;
	public const float TIMELEVEL_MAX = 10f;

	// Jump levels go up in quarter steps, one charge sprite each; a whole level adds 10% height.
	public const float JUMPLEVEL_ONE_UP = 0.25f;
	public const float JUMPLEVEL_MAX = 5f;
	public const float JUMPLEVEL_ONE_POWER = 0.7f;

	// A default bounce rises v*v/(2g) = 14*14/19.62 = 10 units, twice the block spacing.
	public const float JUMPPOWER_REAL_DEFAULT = 14f;
	public const float JUMPPOWER_DEFAULT = 1f;
	public const float EFFECTOR_BOOST_JUMPPOWER = 4f;
	public const float JUMPPOWER_ITEM = 1.3f;

	public const float READYGO_TIME = 2f;
	public const int ANGELLINE_END_SCORE = 3;

	public const float BLOCK_ITEM_TIME = 5f;
	public const float SPEED_ITEM_TIME = 5f;
	public const float JUMP_ITEM_TIME = 5f;
	public const float CLOCK_ITEM_TIME = 3f;
	public const float SPECIAL_CLOCK_ITEM_TIME = 5f;

	public const float ITEM_CHANCE_SPECIAL_CLOCK = 0.05f;
	public const float ITEM_CHANCE_CLOCK = 0.2f;
	public const float ITEM_DURATION_HEIGHT = 20f;
	public const float ITEM_RAIN_DURATION_HEIGHT = 150f;

	public const float DAYNIGHT_START_TIME = 30f;
	public const float DAYNIGHT_CHANGE_TIME = 10f;

	/// <summary>
	/// Bounce power of each BlockObject.EBlockList kind: the green sticky block bounces low, the
	/// rainbow block high.
	/// </summary>
	public static float GetJumpPower( int blockIndex )
	{
		switch( blockIndex )
		{
			case (int)BlockObject.EBlockList.KEEP:
				return 0.8f;
			case (int)BlockObject.EBlockList.PENETRATE:
				return 1.6f;
			default:
				return 1f;
		}
	}
}
