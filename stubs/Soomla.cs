// Stand-in for the Soomla store (in-app billing): keeps the catalogue and answers every market purchase
// unpaid (started, then cancelled); only a test's own call to StoreInventory.CompletePurchaseForTest pays.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message) { Debug.Log("SOOMLA " + tag + ": " + message); }
		public static void LogError(string tag, string message) { Debug.LogError("SOOMLA " + tag + ": " + message); }
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string ItemId;
		/// <summary>
		/// Only ItemId is kept and the name and description are dropped, whereas Soomla's
		/// VirtualItem also stores them as Name and Description.
		/// </summary>
		protected VirtualItem(string name, string description, string itemId) { ItemId = itemId; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCategory
	{
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
		// The catalogue price; no market is asked.
		public string MarketPriceAndCurrency { get { return "$" + Price.ToString("0.00", CultureInfo.InvariantCulture); } }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class EquippableVG : VirtualGood
	{
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public static class StoreEvents
	{
		/// <summary>
		/// Only six of these events are ever raised in this stub: OnSoomlaStoreInitialized,
		/// OnIabServiceStarted, OnMarketPurchaseStarted, OnMarketPurchaseCancelled,
		/// OnMarketPurchase and OnItemPurchased. Refunds, equips, upgrades, balance changes,
		/// billing support and restores never fire, unlike in Soomla.
		/// </summary>
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketRefund;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<EquippableVG> OnGoodEquipped;
		public static event Action<EquippableVG> OnGoodUnEquipped;
		public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static event Action OnBillingSupported;
		public static event Action OnBillingNotSupported;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<int> OnUnexpectedStoreError;
		public static event Action OnIabServiceStarted;
		public static event Action OnIabServiceStopped;

		internal static void StoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void IabServiceStarted() { if (OnIabServiceStarted != null) OnIabServiceStarted(); }
		internal static void MarketPurchaseStarted(PurchasableVirtualItem pvi) { if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(pvi); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem pvi) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(pvi); }
		internal static void MarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
		{
			if (OnMarketPurchase != null) OnMarketPurchase(pvi, payload, extra);
		}
		internal static void ItemPurchased(PurchasableVirtualItem pvi, string payload) { if (OnItemPurchased != null) OnItemPurchased(pvi, payload); }
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, PurchasableVirtualItem> byItemId = new Dictionary<string, PurchasableVirtualItem>();
		static readonly Dictionary<string, PurchasableVirtualItem> byProductId = new Dictionary<string, PurchasableVirtualItem>();

		/// <summary>
		/// Only goods and currency packs are indexed, and no balances are kept, whereas Soomla's
		/// StoreInfo holds the whole catalogue.
		/// </summary>
		internal static void SetStoreAssets(IStoreAssets assets)
		{
			byItemId.Clear();
			byProductId.Clear();
			List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>(assets.GetGoods());
			items.AddRange(assets.GetCurrencyPacks());
			foreach (PurchasableVirtualItem pvi in items) {
				byItemId[pvi.ItemId] = pvi;
				PurchaseWithMarket pwm = pvi.PurchaseType as PurchaseWithMarket;
				if (pwm != null) byProductId[pwm.MarketItem.ProductId] = pvi;
			}
		}

		internal static PurchasableVirtualItem GetItemByItemId(string itemId)
		{
			PurchasableVirtualItem pvi;
			// An unknown or null id gives null here, where Soomla's StoreInfo lookups throw
			// VirtualItemNotFoundException.
			return itemId != null && byItemId.TryGetValue(itemId, out pvi) ? pvi : null;
		}

		// null for a product the catalogue does not sell.
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem pvi;
			return productId != null && byProductId.TryGetValue(productId, out pvi) ? pvi : null;
		}
	}

	public static class SoomlaStore
	{
		static bool iabStarted;

		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			StoreEvents.StoreInitialized();
			return true;
		}

		public static void StartIabServiceInBg()
		{
			// The first call raises OnIabServiceStarted at once and later calls do nothing; no
			// billing service is started.
			if (iabStarted) return;
			iabStarted = true;
			StoreEvents.IabServiceStarted();
		}
	}

	public static class StoreInventory
	{
		// A market purchase starts and is cancelled: nothing is ever paid here.
		public static void BuyItem(string itemId, string payload = "")
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId);
			// The payload is ignored, and an unknown id only logs an error, where Soomla's BuyItem
			// throws VirtualItemNotFoundException.
			if (pvi == null || !(pvi.PurchaseType is PurchaseWithMarket)) {
				SoomlaUtils.LogError("StoreInventory", "no market item with id " + itemId);
				return;
			}
			StoreEvents.MarketPurchaseStarted(pvi);
			StoreEvents.MarketPurchaseCancelled(pvi);
		}

		// For tests only: completes a market purchase as a paid one would, raising OnMarketPurchase and
		// then OnItemPurchased (the item is given). Nothing in the game or the host calls it.
		public static void CompletePurchaseForTest(string itemId, string payload = "")
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId);
			if (pvi == null) {
				SoomlaUtils.LogError("StoreInventory", "no item with id " + itemId);
				return;
			}
			StoreEvents.MarketPurchase(pvi, payload, new Dictionary<string, string>());
			StoreEvents.ItemPurchased(pvi, payload);
		}
	}
}
