// Stands in for Soomla Store's StoreEvents: the handlers SoomlaStore reports to.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public delegate void Action();

		/// <summary>
		/// Each of these starts null in this stub, unlike Soomla, where each starts as an empty
		/// delegate.
		/// </summary>
		public static Action OnSoomlaStoreInitialized;
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<int> OnUnexpectedStoreError;
	}
}
