// Stand-in for the Google Play billing plug-in's calls: billing is supported, the inventory is empty,
// and a purchase is not paid unless a test has set testPaysPurchases. Answers come at once as events.
using System.Collections.Generic;

public static class GoogleIAB
{
	// Test hook: only a test's own call may set it; then purchases are paid.
	public static bool testPaysPurchases;

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) infos.Add(new GoogleSkuInfo(sku));
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku)
	{
		if (testPaysPurchases)
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku));
		else
			GoogleIABManager.RaisePurchaseFailed("unpaid");
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase(sku));
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus) consumeProduct(sku);
	}

	public static void unbindService()
	{
	}
}
