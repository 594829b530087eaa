using Soomla;

namespace Soomla.Store.Asset {
/// <summary>
/// Soomla catalogue: four single-use coin packs bought through the market, with no currencies,
/// categories or currency packs.
/// </summary>
public class AssetStore : IStoreAssets {

	// Use these I'AP Ids in your Market
	public const string COINS_PACK1_PRODUCT_ID	    = "coins_pack1";
	public const string COINS_PACK2_PRODUCT_ID 	    = "coins_pack2";
	public const string COINS_PACK3_PRODUCT_ID	    = "coins_pack3";
	public const string COINS_PACK4_PRODUCT_ID	    = "coins_pack4";

	/// <summary>
	/// The item id and the market product id share one constant, so each pack maps to exactly one
	/// market product.
	/// </summary>
	public static VirtualGood COINS_PACK1 = new SingleUseVG (
		"Coins pack 1",                                       // name
		"500 coins",                                          // description
		COINS_PACK1_PRODUCT_ID,                               // item id
		new PurchaseWithMarket (COINS_PACK1_PRODUCT_ID, 0.99) // the way this virtual good is purchased
	);

	public static VirtualGood COINS_PACK2 = new SingleUseVG (
		"Coins pack 2",                                       // name
		"1000 coins",                                         // description
		COINS_PACK2_PRODUCT_ID,                               // item id
		new PurchaseWithMarket (COINS_PACK2_PRODUCT_ID, 1.99) // the way this virtual good is purchased
	);

	public static VirtualGood COINS_PACK3 = new SingleUseVG (
		"Coins pack 3",                                       // name
		"3000 coins",                                         // description
		COINS_PACK3_PRODUCT_ID,                               // item id
		new PurchaseWithMarket (COINS_PACK3_PRODUCT_ID, 2.99) // the way this virtual good is purchased
	);

	public static VirtualGood COINS_PACK4 = new SingleUseVG (
		"Coins pack 4",                                       // name
		"10000 coins",                                        // description
		COINS_PACK4_PRODUCT_ID,                               // item id
		new PurchaseWithMarket (COINS_PACK4_PRODUCT_ID, 4.99) // the way this virtual good is purchased
	);

	public const string CURRENCY_ITEM_ID = "Coins";
	
	/// <summary>
	/// Catalogue version reported to Soomla; raise it when the goods change.
	/// </summary>
	public int GetVersion() {
		return 0;
	}
	
	/// <summary>
	/// Empty arrays rather than null for the asset types this catalogue does not use.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() {
		// Only goods returned here are registered, so a new pack must be listed here and in the
		// market.
		return new VirtualGood[] {COINS_PACK1, COINS_PACK2, COINS_PACK3, COINS_PACK4};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
}

}
