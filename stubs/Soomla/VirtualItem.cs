// Stands in for Soomla Store's VirtualItem: the base of every store item.
namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}
}
