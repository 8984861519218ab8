// Stands in for Soomla Store's PurchaseType: how an item is paid for.
namespace Soomla.Store
{
	public abstract class PurchaseType
	{
	}
}
