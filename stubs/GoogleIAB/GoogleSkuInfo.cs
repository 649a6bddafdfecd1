// Stand-in for the Google Play billing plug-in's product details.
public class GoogleSkuInfo
{
	public string productId;

	public GoogleSkuInfo(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId;
	}
}
