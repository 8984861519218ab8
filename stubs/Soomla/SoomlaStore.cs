// Stands in for Soomla Store's SoomlaStore: a market that takes no money, so every purchase ends cancelled unless a test pays for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }
		static bool payNext;

		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks());
			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
			if (StoreEvents.OnBillingSupported != null) StoreEvents.OnBillingSupported();
			return true;
		}

		// Reports each market pack with its declared price as the market's price text.
		public static void RefreshMarketItemsDetails()
		{
			List<MarketItem> items = new List<MarketItem>();
			foreach (VirtualCurrencyPack pack in StoreInfo.CurrencyPacks) {
				PurchaseWithMarket pwm = pack.PurchaseType as PurchaseWithMarket;
				if (pwm == null) continue;
				pwm.MarketItem.MarketPriceAndCurrency = "$" + pwm.MarketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
				items.Add(pwm.MarketItem);
			}
			if (StoreEvents.OnMarketItemsRefreshFinished != null) StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		// Nothing was ever paid, so there is nothing to restore.
		public static void RestoreTransactions()
		{
			if (StoreEvents.OnRestoreTransactionsStarted != null) StoreEvents.OnRestoreTransactionsStarted();
			if (StoreEvents.OnRestoreTransactionsFinished != null) StoreEvents.OnRestoreTransactionsFinished(true);
		}

		// Buys the pack with this product id (or item id); it ends cancelled unless PayNextPurchase was called.
		public static void BuyMarketItem(string productId, string payload)
		{
			VirtualCurrencyPack pack = StoreInfo.CurrencyPacks.Find(p => p.ItemId == productId ||
				p.PurchaseType is PurchaseWithMarket && ((PurchaseWithMarket)p.PurchaseType).MarketItem.ProductId == productId);
			if (pack == null) {
				Debug.Log("Store: no item " + productId);
				if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(0);
				return;
			}
			if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(pack);
			bool paid = payNext;
			payNext = false;
			Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " cancelled"));
			if (!paid) {
				if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(pack);
				return;
			}
			string json = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "orderId", Guid.NewGuid().ToString("N") },
				{ "productId", ((PurchaseWithMarket)pack.PurchaseType).MarketItem.ProductId },
				{ "developerPayload", payload } });
			Dictionary<string, string> extra = new Dictionary<string, string> { { "signature", "" }, { "originalJson", json } };
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(pack, payload, extra);
		}

		// For tests only: the next purchase is paid and completes.
		public static void PayNextPurchase()
		{
			payNext = true;
		}
	}
}
