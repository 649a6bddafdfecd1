/*
 * Drives the player character: an outside caller passes the game time to UpdateTime, which builds
 * a character clock, moves the character along a jump arc with sideways input from
 * MainCharacterController, raycasts the frame's step for blocks and items, moves the camera
 * upward, picks an animation clip and reports height gained. StartGame must run first; until then,
 * and again after the character falls below the view, UpdateTime does nothing. Speed mode makes
 * the character clock run faster, double-jump mode scales the power of new jumps, and landing on a
 * block restarts the arc from the hit height.
 */
using UnityEngine;

public class MainCharacter : TransformMonoBehaviour
{
	private const int ANIMATION_DEFAULT = 0;
	private const int ANIMATION_BLUE = 1;
	private const int ANIMATION_RED = 2;
	private const int ANIMATION_MAX = 3;

	public Camera gameCamera;
	/// <summary>
	/// Viewport height above which UpdateCamera moves the camera; the camera only moves upward,
	/// never down.
	/// </summary>
	private float cameraMaxViewport = 0.5f;
	
	private Vector3 resetPosition = new Vector3(0, 0, -1);

	/// <summary>
	/// Horizontal world limits that UpdateJump clamps the character's x to.
	/// </summary>
	private float moveLeft = -130f;
	private float moveRight = 130f;

	public ItemsManager itemManager;

	public tk2dAnimatedSprite animationCharacter;

	public GameObject boostEffect;

	private MainCharacterController m_controller;

	private bool m_isStart;

	private bool m_isGameOver;

	private bool m_isUp;

	private bool m_isRight;

	private bool m_isBoostJump;

	/// <summary>
	/// Base power read once in Awake; every jump multiplies it by the block's power factor.
	/// </summary>
	private float m_fDefaultJumpPower;
	
	/// <summary>
	/// 캐릭터 활동 시간. (점프 시작시간를 기준으로, 점프모드에 따라 다르게 계산함)
	/// </summary>
	private float m_fCharacterTime;

	/// <summary>
	/// 점프파워
	/// </summary>
	private float m_fJumpPower;

	/// <summary>
	/// 점프 시작 시간,.
	/// </summary>
	private float m_fJumpStartTime;

	/// <summary>
	/// 점프를 시작한 높이.
	/// </summary>
	private float m_fJumpStartHeight;

	/// <summary>
	/// 스피드 모드 여부.
	/// </summary>
	private bool m_isSpeedMode;

	/// <summary>
	/// 스피드 모드를 시작한 시간.
	/// </summary>
	private float m_fSpeedModeStartTime;

	/// <summary>
	/// 스피드 모드의 시간.
	/// </summary>
	private float m_fAllSpeedModeTime;

	/// <summary>
	/// 더블 점프 모드.
	/// </summary>
	private bool m_isDoubleJumpMode;

	/// <summary>
	/// 올라간 맥스 높이.
	/// </summary>
	private float m_fMaxHeight;

	private Transform m_cameraTransform;

	private Vector3 m_defaultCameraPosition;

	/// <summary>
	/// Clip ids for each color set, indexed by the ANIMATION_ constants and filled in Awake.
	/// </summary>
	private SAnimationIndex[] m_animationIndex;
	private int m_iCurAnimation;
	
	void Awake()
	{
		m_cameraTransform = gameCamera.transform;
		m_defaultCameraPosition = m_cameraTransform.position;
		m_fDefaultJumpPower = GameData.Instance.DefaultRealJumpPower;

		m_animationIndex = new SAnimationIndex[ANIMATION_MAX];
		m_animationIndex[ANIMATION_DEFAULT].iUpAnimation = animationCharacter.GetClipIdByName("UpCharacter");
		m_animationIndex[ANIMATION_DEFAULT].iUpRightAnimation = animationCharacter.GetClipIdByName("UpRightCharacter");
		m_animationIndex[ANIMATION_DEFAULT].iDownAnimation = animationCharacter.GetClipIdByName("DownCharacter");
		m_animationIndex[ANIMATION_DEFAULT].iDownRightAnimation = animationCharacter.GetClipIdByName("DownRightCharacter");
		
		m_animationIndex[ANIMATION_BLUE].iUpAnimation = animationCharacter.GetClipIdByName("BlueUpCharacter");
		m_animationIndex[ANIMATION_BLUE].iUpRightAnimation = animationCharacter.GetClipIdByName("BlueUpRightCharacter");
		m_animationIndex[ANIMATION_BLUE].iDownAnimation = animationCharacter.GetClipIdByName("BlueDownCharacter");
		m_animationIndex[ANIMATION_BLUE].iDownRightAnimation = animationCharacter.GetClipIdByName("BlueDownRightCharacter");
		
		m_animationIndex[ANIMATION_RED].iUpAnimation = animationCharacter.GetClipIdByName("RedUpCharacter");
		m_animationIndex[ANIMATION_RED].iUpRightAnimation = animationCharacter.GetClipIdByName("RedUpRightCharacter");
		m_animationIndex[ANIMATION_RED].iDownAnimation = animationCharacter.GetClipIdByName("RedDownCharacter");
		m_animationIndex[ANIMATION_RED].iDownRightAnimation = animationCharacter.GetClipIdByName("RedDownRightCharacter");

		// Starting at the default up clip means UpdateVisual won't call Play if that is its first
		// choice.
		m_iCurAnimation = m_animationIndex[ANIMATION_DEFAULT].iUpAnimation;

		m_controller = GetComponent<MainCharacterController>();

		// The effect stays hidden until StartGame decides whether this run is boosted.
		boostEffect.SetActiveRecursively(false);
	}

	public void UpdateTime(float fGameTime)
	{
		if(!m_isStart)
		{
			return;
		}

		m_fCharacterTime = fGameTime;

		// During speed mode the clock runs 1.5 times as fast: with speed mode started at 10 and no
		// earlier bonus, game time 14 gives 14 + 4 * 0.5 = 16. m_fAllSpeedModeTime keeps the bonus
		// from finished speed modes, so the clock doesn't jump back when one ends.
		if(m_isSpeedMode)
		{
			m_fCharacterTime = fGameTime + (fGameTime - m_fSpeedModeStartTime) * 0.5f + m_fAllSpeedModeTime;
		}
		else
		{
			m_fCharacterTime = fGameTime + m_fAllSpeedModeTime;
		}

		// The jump moves the character before the camera reads its viewport position; a game over
		// set by UpdateCamera still lets UpdateVisual and UpdateMaxHeight run this frame.
		UpdateJump();
		UpdateCamera();
		UpdateVisual();
		UpdateMaxHeight();
	}

	public void StartGame()
	{
		if(m_isStart)
		{
			return;
		}

		m_isStart = true;

		// With the clock at 0, the first Jump records a start time of 0, so until the next bounce
		// the arc's duration is the character time computed in UpdateTime.
		m_fCharacterTime = 0.0f;

		Reset();
		
		m_isBoostJump = GameData.Instance.IsBoostEffector;

		// The boost effect lasts only until the first clip change while falling (see
		// UpdateVisual).
		boostEffect.SetActiveRecursively(m_isBoostJump);
		
		if(m_isBoostJump)
		{
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.BOOST);
		}

		Jump(0, GameData.Instance.FirstJumpPower);
	}

	public void StartSpeedMode(float fGameTime)
	{
		if(m_isSpeedMode)
		{
			return;
		}

		// Calls made while already in speed mode are ignored, so the first start time is kept.
		m_fSpeedModeStartTime = fGameTime;
		m_isSpeedMode = true;
	}

	public void StopSpeedMode(float fGameTime)
	{
		// Banks the extra half of the elapsed speed-mode time; from 10 to 14 this adds 2, so the
		// character clock keeps the value it had just before stopping.
		m_fAllSpeedModeTime += (fGameTime - m_fSpeedModeStartTime) * 0.5f;
		m_isSpeedMode = false;
	}

	public void StartDoubleJumpMode()
	{
		m_isDoubleJumpMode = true;
	}

	public void StopDoubleJumpMode()
	{
		m_isDoubleJumpMode = false;
	}

	private void Reset()
	{
		// Every mode and timer is cleared, so a new run doesn't inherit the previous run's speed
		// bonus or height record.
		m_cameraTransform.position = m_defaultCameraPosition;
		transform.position = resetPosition;
		m_fMaxHeight = 0;

		m_isGameOver = false;
		m_isSpeedMode = false;
		m_isDoubleJumpMode = false;
		m_fJumpPower = m_fDefaultJumpPower;
		m_fSpeedModeStartTime = 0;
		m_fAllSpeedModeTime = 0;
	}

	private void Jump(float fJumpStartHeight, float power)
	{
		Vector3 tempPosition = transform.position;
		// Snaps y to the contact height so the new arc starts exactly there.
		tempPosition.y = fJumpStartHeight;
		transform.position = tempPosition;

		// Double-jump mode multiplies by ConfigData.JUMPPOWER_ITEM, otherwise by 1; it only
		// affects jumps started while it is on. E.g. default 10 and block factor 2 give an initial
		// upward speed of 20.
		m_fJumpPower = m_fDefaultJumpPower * power * (m_isDoubleJumpMode ? ConfigData.JUMPPOWER_ITEM : 1.0f);
		m_fJumpStartTime = m_fCharacterTime;
		m_fJumpStartHeight = fJumpStartHeight;
		m_isUp = true;
	}

	private void UpdateJump()
	{
		// Height above the jump start from h = v·t + ½·g·t², with Physics.gravity.y negative:
		// power 20, gravity -9.81 and t = 1 give 20 - 4.905 = 15.095; the arc peaks at t = 20 /
		// 9.81 ≈ 2.04.
		float fDurationHeight = m_fJumpPower * JumpDurationTime + 0.5f * Physics.gravity.y * JumpDurationTime * JumpDurationTime;

		Vector3 oldPosition = transform.position;
		Vector3 tempPosition = transform.position;

		float fMove = m_controller.GetMove();
		tempPosition.x += fMove;
		tempPosition.x = Mathf.Clamp(tempPosition.x, moveLeft, moveRight);
		// Compares last frame's y with this frame's target height before y is overwritten, so the
		// character counts as rising until the arc starts to descend.
		m_isUp = tempPosition.y <= m_fJumpStartHeight + fDurationHeight;

		// Facing only changes for moves beyond ±0.5, so small input keeps the last facing; when
		// not facing right the plain clip is used.
		if(fMove > 0.5f)
		{
			m_isRight = true;
		}
		else if(fMove < -0.5f)
		{
			m_isRight = false;
		}

		tempPosition.y = m_fJumpStartHeight + fDurationHeight;
		transform.position = tempPosition;

		RaycastHit hit;

		// The ray runs from the old position along the frame's motion, and only as far as this
		// frame's step.
		if(Physics.Raycast(oldPosition, tempPosition-oldPosition, out hit, Vector3.Distance(oldPosition, tempPosition)))
		{
			// Physics.Raycast reports only the nearest hit, so at most one block or item is
			// handled per frame.
			ColliderEnter(hit.point, hit.collider);
		}
	}

	private void UpdateCamera()
	{
		// Viewport units: 0 is the bottom edge of the view and 1 the top.
		Vector3 viewPos = gameCamera.WorldToViewportPoint(transform.position);
	
		if(viewPos.y > cameraMaxViewport)
		{
			viewPos.x = 0.5f;
			viewPos.z = 0;
			// The camera is set to the point ViewportToWorldPoint returns for the character's
			// viewport height at depth 0, with x pinned to 0.
			Vector3 cameraPos = gameCamera.ViewportToWorldPoint(viewPos);
			cameraPos.x = 0;
			
			m_cameraTransform.position = cameraPos;
		}

		// Falling more than a fifth of the view height below the bottom edge ends the run;
		// clearing m_isStart makes later UpdateTime calls return at once and lets StartGame run
		// again.
		if(viewPos.y < -0.2f)
		{
			m_isStart = false;
			m_isGameOver = true;
		}
	}

	private void UpdateVisual()
	{
		int iAnimationIndex = ANIMATION_DEFAULT;

		// When both modes are on, speed mode's red set wins over double jump's blue set.
		if(m_isSpeedMode)
		{
			iAnimationIndex = ANIMATION_RED;
		}
		else if(m_isDoubleJumpMode)
		{
			iAnimationIndex = ANIMATION_BLUE;
		}

		int iNewAnimation = m_isUp ? (m_isRight ? m_animationIndex[iAnimationIndex].iUpRightAnimation : m_animationIndex[iAnimationIndex].iUpAnimation)
								: (m_isRight ? m_animationIndex[iAnimationIndex].iDownRightAnimation : m_animationIndex[iAnimationIndex].iDownAnimation);

		if(iNewAnimation != m_iCurAnimation)
		{
			animationCharacter.Play(iNewAnimation);
			m_iCurAnimation = iNewAnimation;

			// The boost effect is removed at the first clip change that happens while falling.
			if(!m_isUp && m_isBoostJump)
			{
				m_isBoostJump = false;
				boostEffect.SetActiveRecursively(false);
			}
		}
	}

	private void UpdateMaxHeight()
	{
		// Only new highs count: a record of 120 rising to 150 reports 3 to daily missions, and
		// falling reports nothing.
		float maxHeight = Mathf.Max(m_fMaxHeight, transform.position.y);
		
		if(m_fMaxHeight < maxHeight)
		{
			DailyMissionManager.Instance.AddHeight((maxHeight - m_fMaxHeight) / 10f);
		}

		m_fMaxHeight = maxHeight;
	}

	private void ColliderEnter(Vector3 hitPoint, Collider colliderInfo)
	{
		// Any collider not tagged Block is tried as an item.
		if(colliderInfo.tag == "Block")
		{
			BlockColliderEnter(hitPoint, colliderInfo);
		}
		else
		{
			ItemColliderEnter(hitPoint, colliderInfo);
		}
	}

	private void BlockColliderEnter(Vector3 hitPoint, Collider colliderInfo)
	{
		// Blocks are passed through while rising; a bounce happens only on the way down.
		if(m_isUp)
		{
			return;
		}

		BlockObject blockObject = colliderInfo.GetComponent<BlockObject>();

		if(blockObject == null)
		{
			return;
		}

		// NORMAL_1 and PENETRATE count toward daily missions; other kinds still bounce but are not
		// counted.
		if(blockObject.BlockIndex == (int)BlockObject.EBlockList.NORMAL_1)
		{
			DailyMissionManager.Instance.AddDefaultBlock();
		}
		else if(blockObject.BlockIndex == (int)BlockObject.EBlockList.PENETRATE)
		{
			DailyMissionManager.Instance.AddHighBlock();
		}

		// The new arc starts from the hit point's height, with a power factor chosen by block
		// kind.
		Jump(hitPoint.y, ConfigData.GetJumpPower(blockObject.BlockIndex));
		AudioManager.Instance.PlayEffect(GetJumpAudio(blockObject.BlockIndex));
		blockObject.PlayJumpAnimation();
	}

	private void ItemColliderEnter(Vector3 hitPoint, Collider colliderInfo)
	{
		ItemObject itemObject = colliderInfo.GetComponent<ItemObject>();

		if(itemObject == null)
		{
			return;
		}
		
		AudioManager.Instance.PlayEffect(AudioManager.EEffect.ITEMEAT);
		itemManager.PlayItem(itemObject);
	}

	private AudioManager.EEffect GetJumpAudio(int blockIndex)
	{
		AudioManager.EEffect jumpAudio = AudioManager.EEffect.JUMP_DEFAULT;

		// Only PENETRATE gets the rainbow sound.
		switch(blockIndex)
		{
		// Any other index also falls back to the default jump sound.
		case (int)BlockObject.EBlockList.NORMAL_1:
		case (int)BlockObject.EBlockList.KEEP:
		case (int)BlockObject.EBlockList.NORMAL_2:
		case (int)BlockObject.EBlockList.VANISH:
		case (int)BlockObject.EBlockList.DESTROY_OTHER:
			jumpAudio = AudioManager.EEffect.JUMP_DEFAULT;
			break;

		case (int)BlockObject.EBlockList.PENETRATE:
			jumpAudio = AudioManager.EEffect.JUMP_RAINBOW;
			break;
		}

		return jumpAudio;
	}

	private struct SAnimationIndex
	{
		public int iUpAnimation;
		public int iUpRightAnimation;
		public int iDownAnimation;
		public int iDownRightAnimation;
	}
	
	/// <summary>
	/// Measured on the character clock, so it includes the speed-mode bonus and arcs play faster in
	/// speed mode.
	/// </summary>
	private float JumpDurationTime { get { return m_fCharacterTime - m_fJumpStartTime; } }

	public bool IsGameOver { get { return m_isGameOver; } }
	public bool IsSpeedMode { get { return m_isSpeedMode; } }
	public bool IsDoubleJumpMode { get { return m_isDoubleJumpMode; } }

	public float MaxHeight { get { return m_fMaxHeight; } }
}
