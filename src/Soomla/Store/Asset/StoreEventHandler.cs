using System.Collections.Generic;

namespace Soomla.Store.Asset
{
	public class StoreEventHandler
	{
		/// <summary>
		/// Subscribes to static store events and never removes the handlers. Each new instance adds
		/// another full set of handlers, so every event would then be handled once per instance.
		/// </summary>
		public StoreEventHandler ()
		{
			// register for future events
            StoreEvents.OnMarketPurchase 		+= onMarketPurchase;		// Thành công
            StoreEvents.OnMarketRefund 			+= onMarketRefund;			// Tiền refunded
            StoreEvents.OnItemPurchased 		+= onItemPurchased;			// Giao dịch thành công
            StoreEvents.OnGoodEquipped 			+= onGoodEquipped;			// Trang bị thành công
            StoreEvents.OnGoodUnEquipped 		+= onGoodUnequipped;		// Hủy trang bị thành công
            StoreEvents.OnGoodUpgrade 			+= onGoodUpgrade;			// Nâng cấp cho hàng thành công (cho phép bạn thiết lập một hệ thống phân cấp cho hàng hóa hiện tại)
            StoreEvents.OnBillingSupported 		+= onBillingSupported;		// Return khi IAB được hỗ trợ
			StoreEvents.OnBillingNotSupported 	+= onBillingNotSupported;	// Return khi IAB Billing là không được hỗ trợ

			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted; // Spend Marketplace currency on an item
			StoreEvents.OnItemPurchaseStarted 	+= onItemPurchaseStarted;	// Spend virtual currency on an item

			StoreEvents.OnCurrencyBalanceChanged 	+= onCurrencyBalanceChanged; // Change in balance of any virtual currency balance
            StoreEvents.OnGoodBalanceChanged 		+= onGoodBalanceChanged;		// Được sử dụng để cho người nghe biết khi có sự thay đổi cân bằng VirtualGood

            StoreEvents.OnMarketPurchaseCancelled 	+= onMarketPurchaseCancelled; 	// Người dùng hủy mua

			StoreEvents.OnRestoreTransactionsStarted	+= onRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished	+= onRestoreTransactionsFinished;

            // other events
            StoreEvents.OnSoomlaStoreInitialized 	+= onSoomlaStoreInitialized; 	// store is completely initialized
            StoreEvents.OnUnexpectedStoreError 		+= onUnexpectedStoreError; 		// fires when the store background service encounters an error
            StoreEvents.OnIabServiceStarted 		+= onIabServiceStarted; 		// IAB service started

			StoreEvents.OnIabServiceStopped			+= onIabServiceStopped; 		// IAB service stopped

		}
		
		/// <summary>
		/// Only logs the error code. No retry or user message follows.
		/// </summary>
		public void onUnexpectedStoreError (int errorCode) {
			SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
		}
		
		/// <summary>
		/// The purchase start, success and cancel handlers only write debug logs under one tag, so
		/// a purchase can be followed in the log.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
        {
            SoomlaUtils.LogDebug("compra", "Compra exitosa, termina la espera.");

        }

		/// <summary>
		/// Handlers with empty bodies subscribe but take no action for their event.
		/// </summary>
		public void onMarketRefund(PurchasableVirtualItem pvi) {

		}

		public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {

		}

		public void onGoodEquipped(EquippableVG good) {

		}

		public void onGoodUnequipped(EquippableVG good) {

		}
		
		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {

		}

		public void onBillingSupported() {

		}

		public void onBillingNotSupported() {

		}
		
		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
            SoomlaUtils.LogDebug("compra", "Empieza la compra, ahora a esperar.");
		}
		
		public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {

		}

		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
            SoomlaUtils.LogDebug("compra", "Compra cancelada, termina la espera.");

        }

		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {

		}

		public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {

		}

		public void onRestoreTransactionsStarted() {

		}

		public void onRestoreTransactionsFinished(bool success) {

		}

		public void onSoomlaStoreInitialized() {
		}
		
		public void onIabServiceStarted() {
		}

		public void onIabServiceStopped() {

		}
	}
}
