/*
 * Runs the item and upgrade menu. A selection state, m_currentSelect, picks which description text
 * and upgrade panel are shown. Every button click goes through MyClickFunction, which compares the
 * sender with each button. Item toggles and upgrades call into GameData, then refresh the buttons,
 * the total cost or the upgrade panel. Each frame, Update redraws the level labels and compares
 * cached jump and time levels with GameData, so a level change from any source plays the level-up
 * sound and animation. Awake must cache the levels before the first Update; otherwise the -1
 * sentinels would trigger a level-up effect on the first frame.
 */
using UnityEngine;

public class MainmenuItem : MonoBehaviour {
	
	/// <summary>
	/// Selectable entries. INIT means nothing is chosen yet, and only JUMPLEVEL and TIMELEVEL turn
	/// on the upgrade panel in UpdateDescription.
	/// </summary>
	private enum ESELECT {
		INIT,JUMPLEVEL,TIMELEVEL,NOGREEN,BOOSTER,TENSEC
	}
	
	public GameObject btnJumpLevel;
	public GameObject btnTimeLevel;
	
	public UILabel textJumpLevel;
	public UILabel textTimeLevel;
	
	/// <summary>
	/// Paired buttons: [0] is active while the item is off and tries to enable it; [1] is active
	/// while it is on and turns it off. UpdateItemButtons keeps exactly one of the pair active; the
	/// booster and ten-second arrays below follow the same layout.
	/// </summary>
	public GameObject[] btnNoGreen;
	public UILabel textCoinNoGreen;
	
	public GameObject[] btnBooster;
	public UILabel textCoinBooster;
	
	public GameObject[] btnTensec;
	public UILabel textCoinTensec;
	
	public UILabel textDescription;
	
	public GameObject levelUpObject;
	public GameObject noMaxLevelObject;
	public UILabel textCoinLevelUp;
	
	public GameObject chargeObject;
	/// <summary>
	/// Progress pips inside chargeObject, lit by UpdateJumpLevelCharge from the fractional part of
	/// RealJumpLevel.
	/// </summary>
	public GameObject[] spriteCharges;
	public UILabel textUpgradeLevel;
	public GameObject btnUpgrade;
	public GameObject spriteUpgradeDisable;
	public Animation animationLevelUp;
	
	public UILabel textTotalCost;
	
	public GameObject tutorialItems;
	
	/// <summary>
	/// Starts as INIT, the first enum value, and is only written at the end of UpdateDescription.
	/// </summary>
	private ESELECT m_currentSelect;
	
	private const string initDescription = "Use item for better record!";
	private const string jumpLevelDescription = "Upgrade jump height.\n+10%";
	private const string timeLevelDescription = "Increase play time.\n+1sec.";
	private const string noGreenDescription = "Remove green sticky block \nand candy.";
	private const string boostDescription = "Start with booster once.";
	private const string tensecDescription = "Increase play time once.\n+10sec.";
	
	/// <summary>
	/// At -1, the first frame that has jump selected always counts as a change. It is only
	/// refreshed while jump is selected.
	/// </summary>
	private float m_fRealJumpLevel = -1f;
	private int m_iJumpLevel = -1;
	private int m_iTimeLevel = -1;
	
	void Awake () {
		InitBtnCallback();
		InitItemButtons();
		m_iJumpLevel = GameData.Instance.JumpLevel;
		m_iTimeLevel = GameData.Instance.TimeLevel;
		UpdateDescription(ESELECT.INIT);
	}
	
	void Update () {
		// Redraws the labels before checking for level changes, so a new level appears on the same
		// frame its effect plays.
		UpdateLevelText();
		UpdateLevelDescription();
	}
	
	void InitBtnCallback () {
		UIEventListener.Get(btnJumpLevel).onClick += MyClickFunction;
		UIEventListener.Get(btnTimeLevel).onClick += MyClickFunction;
		UIEventListener.Get(btnNoGreen[0]).onClick += MyClickFunction;
		UIEventListener.Get(btnNoGreen[1]).onClick += MyClickFunction;
		UIEventListener.Get(btnBooster[0]).onClick += MyClickFunction;
		UIEventListener.Get(btnBooster[1]).onClick += MyClickFunction;
		UIEventListener.Get(btnTensec[0]).onClick += MyClickFunction;
		UIEventListener.Get(btnTensec[1]).onClick += MyClickFunction;
		UIEventListener.Get(btnUpgrade).onClick += MyClickFunction;
	}
	
	void InitItemButtons () {
		UpdateItemButtons();
		textCoinNoGreen.text = GameData.Instance.CoinNoGreenEffector.ToString();
		textCoinBooster.text = GameData.Instance.CoinBoostEffector.ToString();
		textCoinTensec.text = GameData.Instance.CoinTimeEffector.ToString();
	}
	
	/// <summary>
	/// The tiles show the bare number, while the upgrade panel shows "Lv.N" and the cost of the
	/// selected track. For example, JumpLevel 3 gives "3" and "Lv.3". For INIT and the item
	/// selections the upgrade labels are left as they were.
	/// </summary>
	void UpdateLevelText () {
		string textJump = string.Format("Lv.{0}",GameData.Instance.JumpLevel);
		string textTime = string.Format("Lv.{0}",GameData.Instance.TimeLevel);
		textJumpLevel.text = GameData.Instance.JumpLevel.ToString();
		textTimeLevel.text = GameData.Instance.TimeLevel.ToString();
		if(m_currentSelect == ESELECT.JUMPLEVEL) {
			textUpgradeLevel.text = textJump;
			textCoinLevelUp.text = GameData.Instance.CoinJumpLevelUpgrade.ToString();
		}
		else if(m_currentSelect == ESELECT.TIMELEVEL) {
			textUpgradeLevel.text = textTime;
			textCoinLevelUp.text = GameData.Instance.CoinTimeLevelUpgrade.ToString();
		}
	}
	
	void UpdateLevelDescription () {
		// Pips are redrawn only when RealJumpLevel changed while jump is selected. Selecting jump
		// also redraws them directly through UpdateDescription.
		if(m_currentSelect == ESELECT.JUMPLEVEL && m_fRealJumpLevel != GameData.Instance.RealJumpLevel) {
			UpdateJumpLevelCharge();
			m_fRealJumpLevel = GameData.Instance.RealJumpLevel;
		}
		
		if(m_iJumpLevel != GameData.Instance.JumpLevel ) {
			Debug.Log(m_iJumpLevel.ToString() + "," + GameData.Instance.JumpLevel.ToString() );
			m_iJumpLevel = GameData.Instance.JumpLevel;
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.LEVELUP);
			// Stop before Play restarts the clip from its beginning, even if an earlier level-up
			// is still animating.
			animationLevelUp.Stop();
			animationLevelUp.Play();
		}
		if(m_iTimeLevel != GameData.Instance.TimeLevel ) {
			m_iTimeLevel = GameData.Instance.TimeLevel;
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.LEVELUP);
			animationLevelUp.Stop();
			animationLevelUp.Play();
		}
	}
	
	void UpdateJumpLevelCharge () {
		// For example, with 4 sprites and RealJumpLevel 2.5, fPerLevel is 0.5. The thresholds are
		// 0.25, 0.5, 0.75 and 1.0, so the first two sprites are active.
		float fPerLevel = GameData.Instance.RealJumpLevel % 1f;
		for(int i=0; i<spriteCharges.Length ; ++i) {
			float fStandard = (float)(i+1)/spriteCharges.Length;
			spriteCharges[i].SetActiveRecursively(fPerLevel >= fStandard);
		}
	}
	
	void UpdateItemButtons () {
		btnNoGreen[0].SetActiveRecursively(!GameData.Instance.IsNoGreenEffector);
		btnNoGreen[1].SetActiveRecursively(GameData.Instance.IsNoGreenEffector);
		
		btnBooster[0].SetActiveRecursively(!GameData.Instance.IsBoostEffector);
		btnBooster[1].SetActiveRecursively(GameData.Instance.IsBoostEffector);
		
		btnTensec[0].SetActiveRecursively(!GameData.Instance.IsTimeEffector);
		btnTensec[1].SetActiveRecursively(GameData.Instance.IsTimeEffector);
		
		// Sums the coin cost of enabled items only. For example, with no-green at 100 and
		// ten-second at 50 both on and booster off, the total is 150.
		int iTotalCost = 0;
		iTotalCost += GameData.Instance.IsNoGreenEffector ? GameData.Instance.CoinNoGreenEffector:0;
		iTotalCost += GameData.Instance.IsBoostEffector ? GameData.Instance.CoinBoostEffector:0;
		iTotalCost += GameData.Instance.IsTimeEffector ? GameData.Instance.CoinTimeEffector:0;
		
		textTotalCost.text = iTotalCost.ToString();
	}
	
	/// <summary>
	/// The first switch sets up the upgrade panel and the second sets the description. At max
	/// level, noMaxLevelObject is hidden and spriteUpgradeDisable is shown. Time never shows pips.
	/// INIT and the item selections fall to default and hide the panel.
	/// </summary>
	void UpdateDescription (ESELECT e) {
		switch(e) {
		case ESELECT.JUMPLEVEL:
			levelUpObject.SetActiveRecursively(true);
			noMaxLevelObject.SetActiveRecursively(!GameData.Instance.IsJumpLevelMax);
			chargeObject.SetActiveRecursively(!GameData.Instance.IsJumpLevelMax);
			spriteUpgradeDisable.SetActiveRecursively(GameData.Instance.IsJumpLevelMax);
			UpdateJumpLevelCharge();
			break;
		case ESELECT.TIMELEVEL:
			levelUpObject.SetActiveRecursively(true);
			noMaxLevelObject.SetActiveRecursively(!GameData.Instance.IsTimeLevelMax);
			chargeObject.SetActiveRecursively(false);
			spriteUpgradeDisable.SetActiveRecursively(GameData.Instance.IsTimeLevelMax);
			break;
		default:
			levelUpObject.SetActiveRecursively(false);
			chargeObject.SetActiveRecursively(false);
			break;
		}
		
		switch(e) {
		case ESELECT.INIT:
			textDescription.text = initDescription;
			break;
		case ESELECT.NOGREEN:
			textDescription.text = noGreenDescription;
			break;
		case ESELECT.BOOSTER:
			textDescription.text = boostDescription;
			break;
		case ESELECT.TENSEC:
			textDescription.text = tensecDescription;
			break;
		case ESELECT.TIMELEVEL:
			textDescription.text = timeLevelDescription;
			break;
		case ESELECT.JUMPLEVEL:
			textDescription.text = jumpLevelDescription;
			break;
		}
		m_currentSelect = e;
	}
	
	/// <summary>
	/// Called after an upgrade attempt so the panel reflects a level that may just have reached
	/// max. Any selection other than TIMELEVEL takes the jump path.
	/// </summary>
	void UpdateUpgradeButton () {
		bool bUpgradeLevelMax = (m_currentSelect == ESELECT.JUMPLEVEL) ? GameData.Instance.IsJumpLevelMax : GameData.Instance.IsTimeLevelMax;
		noMaxLevelObject.SetActiveRecursively(!bUpgradeLevelMax);
		if(m_currentSelect == ESELECT.TIMELEVEL) {
			chargeObject.SetActiveRecursively(false);
		}
		else {
			chargeObject.SetActiveRecursively(!bUpgradeLevelMax);
			UpdateJumpLevelCharge();
		}
		spriteUpgradeDisable.SetActiveRecursively(bUpgradeLevelMax);
	}
	
	/// <summary>
	/// Exactly one branch matches the clicked object. After any click, even a failed or unmatched
	/// one, the tutorial overlay is closed.
	/// </summary>
	void MyClickFunction (GameObject go) {
		if(go == btnJumpLevel) {
			UpdateDescription(ESELECT.JUMPLEVEL);
		}
		else if(go == btnTimeLevel) {
			UpdateDescription(ESELECT.TIMELEVEL);
		}
		else if(go == btnNoGreen[0]) {
			// When the Try call returns false, the not-enough-coin popup opens, and the selection
			// and buttons stay unchanged.
			if(GameData.Instance.TryNoGreenEffector()) {
				UpdateDescription(ESELECT.NOGREEN);
				UpdateItemButtons();
			}
			else {
				PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCoin);
			}
		}
		else if(go == btnNoGreen[1]) {
			// Turning an item off always switches the selection to that item and refreshes both
			// buttons and the total cost.
			GameData.Instance.OffNoGreenEffector();
			UpdateDescription(ESELECT.NOGREEN);
			UpdateItemButtons();
		}
		else if(go == btnBooster[0]) {
			if(GameData.Instance.TryBoostEffector()) {
				UpdateDescription(ESELECT.BOOSTER);
				UpdateItemButtons();
			}
			else {
				PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCoin);
			}
		}
		else if(go == btnBooster[1]) {
			GameData.Instance.OffBoostEffector();
			UpdateDescription(ESELECT.BOOSTER);
			UpdateItemButtons();
		}
		else if(go == btnTensec[0]) {
			if(GameData.Instance.TryTimeEffector()) {
				UpdateDescription(ESELECT.TENSEC);
				UpdateItemButtons();
			}
			else {
				PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCoin);
			}
		}
		else if(go == btnTensec[1]) {
			GameData.Instance.OffTimeEffector();
			UpdateDescription(ESELECT.TENSEC);
			UpdateItemButtons();
		}
		else if(go == btnUpgrade) {
			// The upgrade follows the current selection. With INIT or an item selected, no upgrade
			// is tried, but the panel still refreshes. The level-up sound and animation come from
			// Update noticing the new level, not from this branch.
			if(m_currentSelect == ESELECT.JUMPLEVEL) {
				if(!GameData.Instance.TryJumpLevelUp()) {
					PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCoin);
				}
			}
			else if(m_currentSelect == ESELECT.TIMELEVEL) {
				if(!GameData.Instance.TryTimeLevelUp()) {
					PopupManager.Instance.OpenPopup(PopupManager.EMessage.NotEnoughCoin);
				}
			}
			UpdateUpgradeButton();
		}
		
		tutorialItems.SetActiveRecursively(false);
	}
}
