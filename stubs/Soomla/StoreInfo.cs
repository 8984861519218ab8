// Stands in for Soomla Store's StoreInfo: the currency packs of the assets the store was initialized with.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
	}
}
