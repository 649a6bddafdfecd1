using UnityEngine;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour 
{
	public enum EType
	{
		Cloth,
		Coin
	}

	public class SProduct
	{
		public string name;
		public string pay;
		public EType type;
		public int count;
		public float bonuspercent;
		public string id;

		public SProduct(string _name,
						string _pay,
						EType _type,
						int _count,
						float _bonuspercent,
						string _id)
		{
			name = _name;
			pay = _pay;
			type = _type;
			count = _count;
			bonuspercent = _bonuspercent;
			id = _id;
		}
	}

	public delegate void PurchaseCallback(bool isSuccess, SProduct product);
		
	private static bool		m_isAwake = false;
	private	PurchaseCallback	m_purchaseCallback;
	private	bool				m_isbillingSupported;
	private	bool				m_isPurchasing;
	private string				m_currentPurchaseProductId = string.Empty;
	private static PurchaseManager m_instance;
	public static PurchaseManager Instance
	{
		get
		{
			if(m_instance==null)
			{
				GameObject		createdObject	= GameObject.Instantiate(Resources.Load("PurchaseManager")) as GameObject;
				m_instance						= createdObject.GetComponent<PurchaseManager>();

				m_instance.Awake();
			}
			
			return m_instance;
		}
	}

	List<SProduct> m_listProduct	=	new List<SProduct>();

	void Awake()
	{
		if(m_isAwake==true)
			return;

		DontDestroyOnLoad(this);
				
		m_instance = this;		
				
		InitProductList();
#if UNITY_IPHONE
		InitAppleIAP();
#else
		InitGoogleIAP();
#endif

		m_isAwake = true;
    }

	void OnDestroy()
	{
		GoogleIAB.unbindService();
	}
	
	void InitGoogleIAP()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}
	
	
	void InitAppleIAP()
	{
	
	}

	void InitProductList()
	{
		m_listProduct.Clear();

		m_listProduct.Add(new SProduct("Cloth 10", "US$0.99", EType.Cloth, 10, 0, "com.cucumber.flyingboy.heart10" ));
		m_listProduct.Add(new SProduct("Cloth 20", "US$1.99", EType.Cloth, 20, 0, "com.cucumber.flyingboy.heart20" ));
		m_listProduct.Add(new SProduct("Cloth 55 (+10%)", "US$4.99", EType.Cloth, 55, 10, "com.cucumber.flyingboy.heart50" ));
		m_listProduct.Add(new SProduct("Cloth 120 (+20%)", "US$9.99", EType.Cloth, 120, 20, "com.cucumber.flyingboy.heart100" ));
	
		m_listProduct.Add(new SProduct("2000 Coin", "US$1.99", EType.Coin, 2000, 0, "com.cucumber.flyingboy.coin2000" ));
		m_listProduct.Add(new SProduct("5000 Coin", "US$4.99", EType.Coin, 5000, 0, "com.cucumber.flyingboy.1.2.0.coin5000" ));
		m_listProduct.Add(new SProduct("10500 Coin (+5%)", "US$9.99", EType.Coin, 10500, 5, "com.cucumber.flyingboy.coin10000" ));
		m_listProduct.Add(new SProduct("22000 Coin (+10%)", "US$19.99", EType.Coin, 22000, 10, "com.cucumber.flyingboy.coin20000" ));

	}

	void QueryInventory()
	{
		string[] productIDs	= new string[m_listProduct.Count];

		int iIndex = 0;
		foreach(SProduct product in m_listProduct)
		{
			productIDs[iIndex] = product.id;

			++iIndex;
		}

		GoogleIAB.queryInventory(productIDs);
	}

	public	bool	IsPurchasing
	{
		get
		{
			return m_isPurchasing;
		}
	}

	public	bool	IsbillingSupported
	{
		get
		{
			return m_isbillingSupported;
		}
	}
	
	public	List<SProduct>	GetProductList()
	{
		return m_listProduct;
	}


	public	string	GetProductId(EType type, int count)
	{
		foreach(SProduct product in m_listProduct)
		{
			if(product.type == type && product.count == count)
			{
				return product.id;
			}
		}

		return null;
	}
	
	public	SProduct	GetProduct(string id)
	{
		foreach(SProduct product in m_listProduct)
		{
			if(product.id == id )
			{
				return product;
			}
		}

		return null;
	}


	public	bool	Purchase(string id, PurchaseCallback purchaseCallback)
	{
		if(m_isbillingSupported==false)
		{
			Debug.Log("Billing not Supported.");
			return false;
		}

		if(m_isPurchasing==true)
		{
			Debug.Log("Already Purchasing.");
			return false;
		}

		m_isPurchasing = true;
		m_currentPurchaseProductId = id;
		m_purchaseCallback=purchaseCallback;
			
		GoogleIAB.purchaseProduct(id);
		return true;
	}

	void purchaseSucceeded(string id)
	{
		SProduct product = GetProduct(id);
		if(product!=null)
		{
			switch(product.type)
			{
			case EType.Cloth:
				GameData.Instance.PurchaseCloth( product.count );
				break;
			case EType.Coin:
				GameData.Instance.PurchaseCoin( product.count );
				break;
			}
		}
		
		if(m_purchaseCallback!=null)
			m_purchaseCallback(true, product);
		
		m_isPurchasing = false;
	}

	void purchaseFailed()
	{
		if(m_purchaseCallback!=null)
			m_purchaseCallback(false, null);
		
		m_isPurchasing = false;
	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent()" );
		QueryInventory();
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error);	
		InitGoogleIAP();
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		if(purchases.Count>0)
		{
			string[] productIDs	= new string[purchases.Count];
			
			int iIndex = 0;
			foreach(GooglePurchase purchase in purchases)
			{
				productIDs[iIndex] = purchase.productId;
				++iIndex;
			}
			
			GoogleIAB.consumeProducts(productIDs);
		}

		m_isbillingSupported = true;

	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error);
		QueryInventory();
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		GoogleIAB.consumeProduct(purchase.productId);

		purchaseSucceeded(purchase.productId);		
	}
	
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
		purchaseFailed();
	}
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
