// Stands in for Soomla Store's MarketItem: a market product and its price.
namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
