/*
 * Drives a single modal popup. A public message id is turned into text, a button layout and an
 * optional background image. The stored callback runs when the player presses a confirming button,
 * the shop button switches to the shop scene, and every button closes the popup. Instance stays
 * null until Awake has run on the scene object, and the public methods call Awake themselves if it
 * has not.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	/// <summary>
	/// The enum order sets the numeric values used by callers, starting at 0.
	/// </summary>
	public enum EMessage
	{
		// 코인이 부족합니다
		NotEnoughCoin = 0,

		// 의상이 부족합니다
		NotEnoughCloth,

		// 구입 되었습니다
		PurchaseSuccessed,

		// 구매 실패
		PurchaseFailed,

		// 현재 구입중입니다
		Purchasing,

		//like & Rate it
		ReviewRequest,

		//Login For Facebook
		LoginRequest,

		//invite friend
		InviteFriendRequest,

		ExitGame
	}

	/// <summary>
	/// Each layout shows a fixed subset of the six buttons. Ok uses only the centred button, and
	/// the other layouts pair a left action with cancel or shop.
	/// </summary>
	private	enum EPopupType
	{
		Ok = 0,
		OkCancel,
		OkShop,
		LoginCancel,
		InviteCancel
	}

	
	public GameObject	rootPopup;

	public UILabel		textMsg;

	public GameObject	btnOkCenter;		// btn
	public GameObject	btnOk;				// btn
	public GameObject	btnCancel;			// btn
	public GameObject	btnShop;			// btn
	public GameObject	btnLogin;			// btn
	public GameObject	btnInvite;			// btn

	public GameObject	spriteNotEnoughCloth;
	public GameObject	spriteFail;
	
	/// <summary>
	/// Guards Awake so the click handlers are attached only once, even when Awake is called both by
	/// the public methods and by Unity.
	/// </summary>
	private	bool				m_isAwake = false;
	private	bool				m_isOpen = false;
	public delegate void 		PopupOkCallback();

	/// <summary>
	/// Only one callback is held at a time. Opening another popup replaces it, and any button press
	/// clears it.
	/// </summary>
	private	PopupOkCallback		m_okCallback;





	private static PopupManager m_instance = null;
	public  static PopupManager Instance
	{
		get
		{	
			return m_instance;
		}
	}
	
	void Awake()
	{
		// Without this check, a second call would add MyClickFunction again, and one click would
		// run the callback several times.
		if(m_isAwake==true)
		{
			return;
		}

		
		m_instance = this;

		UIEventListener.Get(btnOkCenter).onClick  	+=	MyClickFunction;
		UIEventListener.Get(btnOk).onClick   		+=	MyClickFunction;
		UIEventListener.Get(btnCancel).onClick   	+=	MyClickFunction;
		UIEventListener.Get(btnShop).onClick  		+=	MyClickFunction;
		UIEventListener.Get(btnLogin).onClick		+=	MyClickFunction;
		UIEventListener.Get(btnInvite).onClick		+=	MyClickFunction;
		
		m_isAwake = true;
	}	

	public	bool	IsOpenPopup()
	{
		if(m_isAwake==false)
		{
			Awake();
		}

		return m_isOpen;
	}
	
	public	void	OpenPopup(EMessage e, PopupOkCallback okCallback = null)
	{
		if(m_isAwake==false)
		{
			Awake();
		}

		// These defaults hold if a message id matches no case: an OK/Cancel popup with empty text
		// and no background.
		EPopupType	popupType	=	EPopupType.OkCancel;
		string		messageText	=	string.Empty;
		GameObject	bgSprite	= 	null;

		// Stored before the layout is built and kept until a button is clicked. Passing null gives
		// a popup whose confirming buttons only close it.
		m_okCallback = okCallback;
		
		switch(e)
		{
		case EMessage.NotEnoughCoin:
			messageText			=	"Not enough Coin.";
			popupType			=	EPopupType.OkShop;
			break;
		case EMessage.NotEnoughCloth:
			messageText			=	"Run out of clothes \nfor playing.";
			popupType			=	EPopupType.OkShop;
			bgSprite			=	spriteNotEnoughCloth;
			break;

		case EMessage.PurchaseSuccessed:
			messageText			=	"Purchased \nsuccessfully.";
			popupType			=	EPopupType.Ok;
			break;

		case EMessage.PurchaseFailed:
			messageText			=	"Not Purchased.";
			popupType			=	EPopupType.Ok;
			bgSprite			=	spriteFail;
			break;

		case EMessage.Purchasing:
			messageText			=	"Previous payment \nis in progress.\nPlease wait.";
			popupType			=	EPopupType.Ok;
			break;

		case EMessage.ReviewRequest:
			messageText			=	"Having Fun?\nLike and Rate it \nplease.";
			popupType			=	EPopupType.OkCancel;
			break;
			
		case EMessage.LoginRequest:
			messageText			=	"Please login \nFacebook.";
			popupType			=	EPopupType.LoginCancel;
			break;

		case EMessage.InviteFriendRequest:
			messageText			=	"If you invite frineds.\nYou'll get \n300 coins.";
			popupType			=	EPopupType.InviteCancel;
			break;
			
		case EMessage.ExitGame:
			messageText			=	"Are you sure \nyou want to quit?";
			popupType			=	EPopupType.OkCancel;
			break;
		}

		OpenPopup(popupType, messageText, bgSprite);
	}

	private	void	OpenPopup(EPopupType type, string text, GameObject bgSprite)
	{
		rootPopup.SetActiveRecursively(true);

		// Both background images are hidden before one is optionally shown, so a previous popup's
		// image never stays visible.
		HideAllBgSprite();
		if(bgSprite!=null)
			bgSprite.SetActiveRecursively(true);
		
		// Every branch sets all six buttons, so no state carries over between popups of different
		// layouts.
		switch(type)
		{
		case EPopupType.Ok:
			btnOkCenter.SetActiveRecursively(true);
			btnOk.SetActiveRecursively(false);			
			btnCancel.SetActiveRecursively(false);
			btnShop.SetActiveRecursively(false);
			btnLogin.SetActiveRecursively(false);
			btnInvite.SetActiveRecursively(false);
			break;
			
		case EPopupType.OkShop:
			btnOkCenter.SetActiveRecursively(false);
			btnOk.SetActiveRecursively(true);			
			btnCancel.SetActiveRecursively(false);
			btnShop.SetActiveRecursively(true);
			btnLogin.SetActiveRecursively(false);
			btnInvite.SetActiveRecursively(false);
			break;

		case EPopupType.OkCancel:
			btnOkCenter.SetActiveRecursively(false);
			btnOk.SetActiveRecursively(true);
			btnCancel.SetActiveRecursively(true);			
			btnShop.SetActiveRecursively(false);
			btnLogin.SetActiveRecursively(false);
			btnInvite.SetActiveRecursively(false);
			break;

		case EPopupType.LoginCancel:
			btnOkCenter.SetActiveRecursively(false);
			btnOk.SetActiveRecursively(false);
			btnCancel.SetActiveRecursively(true);			
			btnShop.SetActiveRecursively(false);
			btnLogin.SetActiveRecursively(true);
			btnInvite.SetActiveRecursively(false);
			break;
			
		case EPopupType.InviteCancel:
			btnOkCenter.SetActiveRecursively(false);
			btnOk.SetActiveRecursively(false);
			btnCancel.SetActiveRecursively(true);			
			btnShop.SetActiveRecursively(false);
			btnLogin.SetActiveRecursively(false);
			btnInvite.SetActiveRecursively(true);
			break;
		}

		textMsg.text = text;

		m_isOpen = true;
	}
	
	void	ClosePopup()
	{
		rootPopup.SetActiveRecursively(false);	
		m_isOpen = false;
	}
	
	
	void MyClickFunction(GameObject go) 
	{
		// Login and Invite count as confirming buttons, so the same callback serves "OK", "log in"
		// and "invite".
		if( go == btnOk || go == btnOkCenter || go == btnLogin || go == btnInvite  )
		{
			if(m_okCallback!=null)
				m_okCallback();
		}
		else if( go == btnShop )
		{
			SceneManager.Instance.ChangeScene(SceneManager.ESCENE.SHOP);
		}
		
		// This runs for every button, including Cancel and Shop, so a callback can never fire on a
		// later popup.
		m_okCallback = null;
		ClosePopup();
	}

	void	HideAllBgSprite()
	{
		spriteNotEnoughCloth.SetActiveRecursively(false);
		spriteFail.SetActiveRecursively(false);
	}
}
