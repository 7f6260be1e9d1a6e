/// <summary>
/// Holds a product's sku and its price, with the price kept as a string.
/// </summary>
public class StoreProduct {

	public string sku;
	public string price;

	public StoreProduct(string sku, string price)
	{
		this.sku = sku;
		this.price = price;
	}
}
