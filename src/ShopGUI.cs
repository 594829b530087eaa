/*
 * Runs the shop screen: buying coin packs through the Soomla store and listing twelve magic items
 * priced in coins. show fills market prices for coins_pack1 to coins_pack4 when the store is
 * initialized, then hides items that are locked or already owned up to the limit and disables
 * those the player can't afford. Item buys go through a confirmation notification; completed coin
 * pack purchases arrive in onMarketPurchase, which credits coins and closes the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGUI : Gui
{
	public Text title_text;
	public Text magic_items_text;
	public Text[] inapp_prices;
	public Text[] item_prices;
	public GameObject[] itemsGO;
	public NotificationGUI Notification_GUI;

	/// <summary>
	/// Coin price per item index, matching itemsGO, item_prices and the first twelve icon sprites;
	/// Awake writes these into item_prices.
	/// </summary>
	public int[] prices = new int[12]{50,50,150,150,100,150,150,200,300,300,200,150};

	/// <summary>
	/// Coins credited per pack index; buyCoinTreasure(2) for coins_pack3 adds 3000.
	/// </summary>
	int [] inapp_coins = new int[4]{500,1000,3000,10000};

	public void show()
	{
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Button,0,false,0.4f);

		Analytics.GetInstance().SendScreen("Shop");
		base.show ();
		title_text.text = Language.Get ("shop");
		magic_items_text.text = Language.Get ("magic_items").ToUpper();

		if (Soomla.Store.SoomlaStore.Initialized) {
			Soomla.Store.SoomlaStore.StartIabServiceInBg ();
			Soomla.Store.PurchasableVirtualItem pvi;
			Soomla.Store.MarketItem mi;
			pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId ("coins_pack1");
			mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			inapp_prices [0].text = mi.MarketPriceAndCurrency;

			pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId ("coins_pack2");
			mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			inapp_prices [1].text = mi.MarketPriceAndCurrency;

			pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId ("coins_pack3");
			mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			inapp_prices [2].text = mi.MarketPriceAndCurrency;

			pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId ("coins_pack4");
			mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			inapp_prices [3].text = mi.MarketPriceAndCurrency;
		}

		for (int i = 0; i < prices.Length; i++) {

			// An item is hidden when item_state_<index> is "0" or when the player owns at least
			// MAX_NUMBER_UNIQUE_OBJECT of the object named by its icon sprite.
			if (AppPlayerPrefs.getValue ("item_state_" + i, AppPlayerPrefs.PARAM_TYPE.INT) == "0" || MainActivity.getInstance ().getNumObject (MainActivity.getInstance ().icons.icon_sprites [i].name) >= Params.MAX_NUMBER_UNIQUE_OBJECT) {
				itemsGO [i].SetActive (false);
			} else {
				itemsGO [i].SetActive (true);

				// With 120 coins an item priced 150 gets a non-interactable button and red price,
				// while one priced 100 stays buyable; the button is two levels above the price
				// text.
				if (MainActivity.getInstance ().getNumObject ("Coin")<prices [i]) {
					item_prices [i].transform.parent.parent.GetComponent<Button> ().interactable = false;
					item_prices [i].color = new Color32 (255, 0, 0, 255);
				} else {
					item_prices [i].transform.parent.parent.GetComponent<Button> ().interactable = true;
					item_prices [i].color = new Color32 (0, 117, 128, 255);
				}
			}

		}
	}

	public void hide()
	{
		base.hide ();

		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Close,0,false,0.4f);
	}

	void Awake()
	{
		// Calls base.hide rather than hide, so no close sound plays when the scene loads.
		base.hide ();

		for (int i = 0; i < prices.Length; i++) {
			item_prices [i].text = prices [i] + "";

		}
	}

	public void showBuyItem (int id_item)
	{
		Notification_GUI.ShowNotify ("buy_confirm", NotificationGUI.type.BUY, true, MainActivity.getInstance ().icons.icon_sprites [id_item].name,prices[id_item]);

	}

	void OnEnable()
	{
		// Handlers are added here and removed in OnDisable, so purchase events are handled only
		// while this component is enabled.
		Soomla.Store.StoreEvents.OnItemPurchased += onMarketPurchase;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
	}

	void OnDisable()
	{
		Soomla.Store.StoreEvents.OnItemPurchased -= onMarketPurchase;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
	}

	/// <summary>
	/// Called by the coin pack buttons with the pack index 0 to 3; starts the market purchase of
	/// coins_pack1 to coins_pack4.
	/// </summary>
	public void buyInapp(int id_inapp)
	{
		Soomla.Store.StoreInventory.BuyItem ("coins_pack" + (id_inapp + 1));
	}

	void buyCoinTreasure(int id_inapp)
	{
		MainActivity.getInstance ().addNumObject ("Coin", inapp_coins[id_inapp], true);
		Notification_GUI.Navigation_GUI.UpdateCoin ();
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.drop_gold,0,false,0.5f);
	}

	public void onMarketPurchaseCancelled(Soomla.Store.PurchasableVirtualItem pvi) {
		hide ();
	}
		
		public void onMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string payload) {

		Analytics.GetInstance().SendEvent("Buy inapp", pvi.ItemId);
		if(pvi.ItemId=="coins_pack1")
		{
			buyCoinTreasure (0);
		}else 
			if(pvi.ItemId=="coins_pack2")
		{
			buyCoinTreasure (1);
		}else 
			if(pvi.ItemId=="coins_pack3")
		{
			buyCoinTreasure (2);
		}else 
			if(pvi.ItemId=="coins_pack4")
		{
			buyCoinTreasure (3);
		}
		// Any other item id credits nothing, but the shop still closes.
		hide ();
		}
}
