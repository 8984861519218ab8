// Stands in for Soomla Store's PurchasableVirtualItem: an item with a way to buy it.
namespace Soomla.Store
{
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}
}
