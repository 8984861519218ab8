/*
 * Builds the shop catalogue for the Soomla store as an IStoreAssets implementation: one localized
 * virtual currency and five real-money packs of it, with no goods and no categories.
 * GetCurrencyPacks picks one of two sets of five market product IDs, depending on whether GenURL
 * reports the develop host. It then builds the packs in a fixed order, so pack N always uses
 * productids[N-1]. Every pack credits ORICHALCUM_ID, so the currency returned by GetCurrencies and
 * the packs stay tied through that one constant.
 */
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// SOOMLA/unity_store/Documentation/Initialization.md
/// </summary>
public class GemAssets : IStoreAssets
{
	/// <summary>
	/// 変更禁止
	/// </summary>
	private const string ORICHALCUM_ID = "gem_orichalcum";

	// マーケット用 IDs
	private const string PRODUCT_MK_ORICHALCUM_PACK1 = "jp.ne.talratro.games.wsn.item.pack1";
	private const string PRODUCT_MK_ORICHALCUM_PACK2 = "jp.ne.talratro.games.wsn.item.pack2";
	private const string PRODUCT_MK_ORICHALCUM_PACK3 = "jp.ne.talratro.games.wsn.item.pack3";
	private const string PRODUCT_MK_ORICHALCUM_PACK4 = "jp.ne.talratro.games.wsn.item.pack4";
	private const string PRODUCT_MK_ORICHALCUM_PACK5 = "jp.ne.talratro.games.wsn.item.pack5";

	// 開発サーバー用 IDs
	private const string PRODUCT_GH_ORICHALCUM_PACK1 = "jp.co.solmenix.game.wisno.item.pack1";
	private const string PRODUCT_GH_ORICHALCUM_PACK2 = "jp.co.solmenix.game.wisno.item.pack2";
	private const string PRODUCT_GH_ORICHALCUM_PACK3 = "jp.co.solmenix.game.wisno.item.pack3";
	private const string PRODUCT_GH_ORICHALCUM_PACK4 = "jp.co.solmenix.game.wisno.item.pack4";
	private const string PRODUCT_GH_ORICHALCUM_PACK5 = "jp.co.solmenix.game.wisno.item.pack5";

	private const string PRODUCT_TEST_PURCHASED = "android.test.purchased";
	private const string PRODUCT_TEST_RETURNED = "android.test.refunded";
	private const string PRODUCT_TEST_CANCELED = "android.test.canceled";

	public GemAssets()
	{

	}

	public int GetVersion()
	{
		return 1;
	}

	public VirtualCurrency[] GetCurrencies()
	{
		// The name and description are looked up through Utility.LocalizeText each time this runs.
		// The item ID is the shared constant that every pack below credits.
		VirtualCurrency orichalcum = new VirtualCurrency(
									  Utility.LocalizeText("GEM-NAME-3"),
									  Utility.LocalizeText("GEM-DESC-3"),
									  ORICHALCUM_ID
				);

		return new VirtualCurrency[] { orichalcum };
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{

		string[] productids;
		// Only the Develop host type gets the development IDs. Every other host type falls through
		// to the market IDs.
		if (GenURL.GetHostType() == GenURL.HostType.Develop)
		{
			productids = new string[] {
				PRODUCT_GH_ORICHALCUM_PACK1,
				PRODUCT_GH_ORICHALCUM_PACK2,
				PRODUCT_GH_ORICHALCUM_PACK3,
				PRODUCT_GH_ORICHALCUM_PACK4,
				PRODUCT_GH_ORICHALCUM_PACK5
			};
		}
		else
		{
			productids = new string[] {
				PRODUCT_MK_ORICHALCUM_PACK1,
				PRODUCT_MK_ORICHALCUM_PACK2,
				PRODUCT_MK_ORICHALCUM_PACK3,
				PRODUCT_MK_ORICHALCUM_PACK4,
				PRODUCT_MK_ORICHALCUM_PACK5
			};
		}

		// The list capacity comes from productids.Length, which is 5. The five Add calls index
		// productids[0] to productids[4] directly, so both ID sets must keep at least five
		// entries.
		List<VirtualCurrencyPack> pack_list = new List<VirtualCurrencyPack>(productids.Length);
		// The arguments are: display name, description, pack item ID, amount of currency credited,
		// the currency it credits, and the market purchase with product ID and price. For example,
		// pack 1 credits 100 for 0.99 and pack 5 credits 2500 for 19.99.
		pack_list.Add(new VirtualCurrencyPack(
					"Pack 1", "description", "orichalcum_pack1", 100, ORICHALCUM_ID,
					new PurchaseWithMarket(productids[0], 0.99))
					);

		pack_list.Add(new VirtualCurrencyPack(
					"Pack 2", "description", "orichalcum_pack2", 310, ORICHALCUM_ID,
					new PurchaseWithMarket(productids[1], 2.99))
					);

		pack_list.Add(new VirtualCurrencyPack(
					"Pack 3", "description", "orichalcum_pack3", 550, ORICHALCUM_ID,
					new PurchaseWithMarket(productids[2], 4.99))
					);

		pack_list.Add(new VirtualCurrencyPack(
					"Pack 4", "description", "orichalcum_pack4", 1200, ORICHALCUM_ID,
					new PurchaseWithMarket(productids[3], 9.99))
					);

		pack_list.Add(new VirtualCurrencyPack(
					"Pack 5", "description", "orichalcum_pack5", 2500, ORICHALCUM_ID,
					new PurchaseWithMarket(productids[4], 19.99))
					);

		return pack_list.ToArray();
	}

	/// <summary>
	/// Returns an empty array, so the store gets no virtual goods. GetCategories does the same for
	/// categories.
	/// </summary>
	public VirtualGood[] GetGoods()
	{
		VirtualGood[] vg = new VirtualGood[]
		{

		};

		return vg;
	}

	public VirtualCategory[] GetCategories()
	{
		VirtualCategory[] vc = new VirtualCategory[]
		{

		};

		return vc;
	}

}
