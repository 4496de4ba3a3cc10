// Stand-in for the Soomla Store SDK (Soomla.Store): a store whose market answers every purchase unpaid (cancelled) unless a test sets Paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Soomla.Store
{
	public interface IStoreAssets { PurchasableVirtualItem[] GetGoods(); }

	public class MarketItem
	{
		public string ProductId, MarketCurrencyCode, MarketDescription, MarketPriceAndCurrency;
		public double Price;
		public long MarketPriceMicros;
		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;
		public MarketItem MarketItem;
		public PurchasableVirtualItem(string itemId, MarketItem marketItem) { ItemId = itemId; MarketItem = marketItem; }
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { }, OnIabServiceStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
	}

	public static class SoomlaStore
	{
		public static bool Initialized, IabServiceStarted;
		// Test switch: true makes the market pay. Nothing outside tests/ sets it.
		public static bool Paid;
		internal static IStoreAssets Assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			Assets = storeAssets;
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
			var items = (Assets?.GetGoods() ?? new PurchasableVirtualItem[0]).Select(g => g.MarketItem).ToList();
			foreach (var m in items)
			{
				// Prices come from each item's own Price, in US dollars; the real store reads
				// localized prices from the market.
				m.MarketCurrencyCode = "USD";
				m.MarketDescription = m.ProductId;
				m.MarketPriceMicros = (long)Math.Round(m.Price * 1000000);
				m.MarketPriceAndCurrency = "$" + m.Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
			}
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		public static void StartIabServiceInBg() { IabServiceStarted = true; StoreEvents.OnIabServiceStarted(); }
		public static void StopIabServiceInBg() { IabServiceStarted = false; }
	}

	public static class StoreInventory
	{
		static int orders;

		public static void BuyItem(string itemId)
		{
			if (!SoomlaStore.Initialized) { StoreEvents.OnUnexpectedErrorInStore("store not initialized"); return; }
			// An item the assets don't list is asked of the market by its id as product id.
			var item = SoomlaStore.Assets?.GetGoods().FirstOrDefault(g => g.ItemId == itemId) ?? new PurchasableVirtualItem(itemId, new MarketItem(itemId, 0));
			if (!SoomlaStore.Paid) { StoreEvents.OnMarketPurchaseCancelled(item); return; }
			string token = Guid.NewGuid().ToString("N");
			string json = JsonSerializer.Serialize(new Dictionary<string, object> { ["orderId"] = "GPA." + ++orders, ["productId"] = item.MarketItem.ProductId, ["purchaseToken"] = token, ["purchaseState"] = 0 });
			// The signature is empty here; on Google Play the purchase carries a signature over
			// originalJson.
			StoreEvents.OnMarketPurchase(item, token, new Dictionary<string, string> { ["originalJson"] = json, ["signature"] = "" });
		}
	}
}
