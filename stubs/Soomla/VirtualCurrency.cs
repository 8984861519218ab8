// Stands in for Soomla Store's VirtualCurrency.
namespace Soomla.Store
{
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}
}
