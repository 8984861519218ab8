/*
 * Runs the shop, the orichalcum store and the one-time items through the shared `sequence` state.
 * Most entry points first hold `sequence` at GAMESTOP, or find it there, and end by moving it to a
 * wait state such as SHOPWAIT, PURCHASEWAIT or STAGEINFOWAIT. Shop cells get a ShopCell button
 * once, and presses go to ShopCellRelease, which fills shopDialog and sets SHOPDIALOGPROCESS.
 * BuyConfirm then pays for the item held in dialogShop. Power-ups are paid with local gems, while
 * equipment and trades spend orichalcum through the game server. If orichalcum runs short,
 * ShowOrichalcumBuyPrompt can lead into PurchaseIn, where store purchases go through Soomla and
 * are then verified with the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;

///////////////////////////////////
// ショップ・オリハルコンストア・ワンタイムアイテム
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	// 宝石交換のレート (SHOP_TRADEMAG を押す毎に次へ、最後の次は最初)
	private static readonly int[] TRADE_MAGS = { 1, 10, 100 };
	/// <summary>
	/// MoveShop and PurchaseIn both call ShopCellInit, and this flag makes sure each cell gets only
	/// one ShopCell component.
	/// </summary>
	private bool shopCellsBuilt			= false;	// セルにボタンを付けた

	//---------------------------------------------
	// ショップ
	//---------------------------------------------
	// true: タイトル (かステージ情報) からショップへ、false: タイトルへ戻る
	private IEnumerator MoveShop(bool move)
	{
		// The cells are built, and the trade rate and power-up buttons refreshed, before the view
		// is animated in.
		if (move) {
			ShopCellInit();
			ViewObject(Consts.ViewCategory.SHOP).SetActive(true);
			manageSound.PlayShop();
			UpdatePUKButtons();
			UpdateTradeMag();
			SetShopMenu(0);
			// This must come after SetShopMenu(0), because that call writes the tab's clerk text
			// into the same label.
			shopLabelMessage.text = Utility.LocalizeText(Define.CLERK_EXPLAINS[(int)Consts.ClerkType.WELCOME]);
			yield return StartCoroutine(manageAnim.shop.IN());
			// Shop buttons and cells only react in SHOPWAIT, so input is ignored until the
			// entrance animation finishes.
			sequence = Consts.GameSequence.SHOPWAIT;
		} else {
			// The view is deactivated only after the exit animation, so the animation stays
			// visible.
			yield return StartCoroutine(manageAnim.shop.OUT());
			ViewObject(Consts.ViewCategory.SHOP).SetActive(false);
			SetShopMenu(0);
			manageSound.PlayTitle();
			sequence = Consts.GameSequence.TITLE;
		}
	}

	// タブ: 0 パワーアップ、1 装備、2 宝石交換、3 オリハルコン購入
	private IEnumerator ShopMenu(int menu)
	{
		// GAMESTOP blocks other input while the tab changes.
		sequence = Consts.GameSequence.GAMESTOP;
		// The orichalcum tab does not switch views. It records SHOPWAIT as oldsequence, so closing
		// the store popup returns to the shop.
		if (menu == 3) {
			oldsequence = Consts.GameSequence.SHOPWAIT;
			sequence = Consts.GameSequence.PURCHASEIN;
			yield break;
		}
		manageSound.PlaySelect();
		SetShopMenu(menu);
		// Waits one frame before accepting input again.
		yield return null;
		sequence = Consts.GameSequence.SHOPWAIT;
	}

	private void SetShopMenu(int menu)
	{
		// Each tab's views are active only while that tab is selected. The trade tab also shows
		// the rate display.
		ViewObject(Consts.ViewCategory.MENU_POWERUP).SetActive(menu == 0);
		ViewObject(Consts.ViewCategory.MENU_EQUIP).SetActive(menu == 1);
		ViewObject(Consts.ViewCategory.SCROLL_EQUIPMENT).SetActive(menu == 1);
		ViewObject(Consts.ViewCategory.MENU_TRADE).SetActive(menu == 2);
		ViewObject(Consts.ViewCategory.SCROLL_GEMTRADE).SetActive(menu == 2);
		ViewObject(Consts.ViewCategory.SHOPTRADEMAG).SetActive(menu == 2);
		// The clerk text index is STATUS + menu, so the clerk messages must follow STATUS in tab
		// order. For example, menu 2 uses STATUS+2.
		shopLabelMessage.text = Utility.LocalizeText(Define.CLERK_EXPLAINS[(int)Consts.ClerkType.STATUS + menu]);
		// Tab 0 has no scroll view, so tab 1 resets shopScrollViews[0] and tab 2 resets
		// shopScrollViews[1].
		if (menu > 0) {
			shopScrollViews[menu - 1].ResetPosition();
		}
	}

	// 交換レートを次へ
	private IEnumerator ChangeTradeMag()
	{
		// If tradeMag is not in the table, IndexOf gives -1, and (−1+1)%3 = 0 resets the rate to
		// 1. For example, 10 is at index 1 and moves to 100, and 100 is at index 2, giving 3%3 =
		// 0, which wraps to 1.
		int i = System.Array.IndexOf(TRADE_MAGS, tradeMag);
		tradeMag = TRADE_MAGS[(i + 1) % TRADE_MAGS.Length];
		UpdateTradeMag();
		manageSound.PlaySelect();
		yield return null;
		sequence = Consts.GameSequence.SHOPWAIT;
	}

	private void UpdateTradeMag()
	{
		SetNums(Consts.NumCategory.TRADEMAG, tradeMag);
		foreach (Cell cell in cellLists[(int)Consts.CellType.GEMTRADE]) {
			// Each trade cell receives one less than the rate, that is 0, 9 or 99.
			cell.changeMagnification(tradeMag - 1);
		}
	}

	// 買う物・装備のダイアログを出す (閉じると ShopDialogClose がショップへ戻す)
	private IEnumerator ShowShopDialog()
	{
		shopDialog.Show(true);
		// After the short delay, the state moves on only if it is still GAMESTOP, so a state set
		// meanwhile (for example by ShopDialogClose) is not overwritten.
		yield return new WaitForSeconds(0.2f);
		if (sequence == Consts.GameSequence.GAMESTOP) {
			sequence = Consts.GameSequence.PUKDIALOGWAIT;
		}
	}

	// ダイアログの BUY: パワーアップは宝石で、装備と宝石交換はゲームサーバーのオリハルコンで払う
	private IEnumerator BuyConfirm()
	{
		// dialogShop was stored by ShopDialogProcess when BUY was pressed.
		Shop shop = dialogShop;
		bool success = false;
		if (shop.type == Consts.ShopType.STATUS) {
			success = BuyPowerUp(shop);
		} else if (shop.type == Consts.ShopType.EQUIP || shop.type == Consts.ShopType.TRADE) {
			bool trade = shop.type == Consts.ShopType.TRADE;
			int mag = trade ? tradeMag : 1;
			// Maps the enchant to a gem by its offset from RUBY in each enum, so both enums must
			// list the gems in the same order. The value is only used for trades.
			Consts.RockType tradeGem = (Consts.RockType)((int)shop.item.enchant1.etype - (int)Consts.EnchantType.RUBY + (int)Consts.RockType.RUBY);
			// The local orichalcum balance is checked against the price at this rate before any
			// server call.
			if (storage.LoadGem(Consts.RockType.ORICHALCUM) < shop.paygem(mag)) {
				// 足りない: ダイアログを閉じてから購入を勧める
				shopDialog.Show(false);
				// The dialog is given time to close before the purchase prompt opens. The yield
				// break below skips the closing call at the end.
				yield return new WaitForSeconds(0.3f);
				if (trade) KPI.PurchasePromptTrade(tradeGem, mag); else KPI.PurchasePromptEquipment(shop.nameEn);
				ShowOrichalcumBuyPrompt();
				yield break;
			}
			// Starts as a server error, so the purchase counts as failed unless the callback
			// reports success.
			Network.UseOrichalcumResult result = Network.UseOrichalcumResult.ErrorServer;
			Coroutine loading = ShowPopupLoading();
			yield return net.UseOrichalcum(new Network.VirtualCurrencyItem[] { Network.StringToItem(shop.server).Value }, mag, r => result = r);
			HidePopupLoading(loading);
			success = result == Network.UseOrichalcumResult.Success;
			if (success && trade) {
				// SaveGem is given the amount gained here, while BuyPowerUp passes a negative
				// count. The traded gems are credited locally and then saved with MasterSave.
				storage.SaveGem(tradeGem, shop.getgem(mag));
				storage.MasterSave();
				storage.SaveTotalGemTrade(storage.LoadTotalGemTrade() + shop.getgem(mag));
				storage.SaveTotalGemTradeCount(storage.LoadTotalGemTradeCount() + 1);
				DrawUpMessageGem(shop.getgem(mag), tradeGem);
				KPI.ShopTrade(Consts.RockType.ORICHALCUM, tradeGem, mag);
				KPI.OrichalcumTrade(tradeGem, mag);
				KPI.UsedOrichalcum(tradeGem, shop.paygem(mag));
			} else if (success) {
				storage.SaveHasEquipment(shop.etype);
				storage.SaveTotalEquipBuy(storage.LoadTotalEquipBuy() + 1);
				KPI.ShopEquipment(shop.nameEn);
				KPI.OrichalcumEquipment(shop.nameEn);
				KPI.UsedOrichalcum(KPI.UsedOrichalcumType.Equip, shop.nameEn, shop.paygem(1));
			}
		}
		if (success) {
			manageSound.PlayRegi();
			shopLabelMessage.text = Utility.LocalizeText(Define.CLERK_EXPLAINS[(int)Consts.ClerkType.THANKYOU]);
		} else {
			manageSound.PlayNot();
		}
		// Closes the dialog and passes on whether the purchase succeeded.
		shopDialog.Show(false, success, false);
	}

	// 次のレベルだけ、宝石が足りれば買える。レベルは1始まりで保存は0始まり
	private bool BuyPowerUp(Shop shop)
	{
		// Only the item whose pukrank equals the stored rank can be bought, so no rank can be
		// skipped or bought twice. CanBuy then checks the gem cost.
		if (shop.pukrank != storage.LoadPowerUpKitRank(shop.puktype) || !CanBuy(shop)) {
			return false;
		}
		// The gems are deducted before the new rank is saved.
		storage.SaveGem(shop.item.gemcount1.rtype, -shop.item.gemcount1.count);
		storage.SavePowerUpKit(shop.puktype, shop.pukrank);
		KPI.ShopStatus(shop.puktype, shop.pukrank);
		return true;
	}

	// ステータス欄の開け閉め (status 0: タイトル、1: ショップに戻る)
	private IEnumerator ShowStatus(int status, int statusType)
	{
		// The panel state is flipped and saved. Panel and arrow jump straight to the animation's
		// end values.
		showsStatusMode = !showsStatusMode;
		storage.SaveShowStatus(showsStatusMode);
		manageSound.PlaySelect();
		ViewTransform(Consts.ViewCategory.SHOP_STATUS).localPosition = showsStatusMode ? manageAnim.showstatus.IN_TO() : manageAnim.showstatus.IN_FROM();
		ViewTransform(Consts.ViewCategory.SHOP_STATUS_ARROW).localEulerAngles = showsStatusMode ? manageAnim.statusarrow.ROTATEIN_TO() : manageAnim.statusarrow.ROTATEIN_FROM();
		yield return null;
		// Input resumes on the screen that opened the panel.
		sequence = (status == 0) ? Consts.GameSequence.TITLE : Consts.GameSequence.SHOPWAIT;
	}

	// ステータスの説明 (SetStatus 済み)。閉じると StatusHelpDialogClose が oldsequence へ戻す
	private IEnumerator ShowStatusHelpDialog()
	{
		// The sequence is left as it is. StatusHelpDialogClose restores oldsequence once it finds
		// GAMESTOP.
		xellDialog.Show(true);
		yield break;
	}

	//---------------------------------------------
	// ショップのセル (装備・宝石交換・オリハルコンのパック)
	//---------------------------------------------
	private void ShopCellInit()
	{
		if (shopCellsBuilt) {
			return;
		}
		shopCellsBuilt = true;
		// Every cell of every list gets a button, including the trade and store pack cells. The
		// list and cell indexes are kept so presses can find their shopdata.
		for (int i = 0; i < cellLists.Length; i++) {
			for (int j = 0; j < cellLists[i].Length; j++) {
				cellLists[i][j].gameObject.AddComponent<ShopCell>().Init(this, i, j);
			}
		}
	}

	// 未開放は NOTBUY、持っていない装備は BUY、持っていれば装備中 EQUIP か SELECT
	private Consts.ButtonType ShopCellType(int list, Shop shop)
	{
		// Trade and store cells have fixed types. Only equipment cells depend on unlock level,
		// ownership and what is equipped.
		if (list == (int)Consts.CellType.GEMTRADE) {
			return Consts.ButtonType.SHOP_CELL_TRADE;
		}
		if (list == (int)Consts.CellType.PURCHASE) {
			return Consts.ButtonType.SHOP_CELL_PURCHASE;
		}
		if (!IsUnlock(shop.lv)) {
			return Consts.ButtonType.SHOP_CELL_NOTBUY;
		}
		if (!storage.LoadHasEquipment(shop.etype)) {
			return Consts.ButtonType.SHOP_CELL_BUY;
		}
		return (equipment == shop.etype) ? Consts.ButtonType.SHOP_CELL_EQUIP : Consts.ButtonType.SHOP_CELL_SELECT;
	}

	private void ShopCellRelease(int list, int no, Consts.ButtonType type)
	{
		Shop shop = cellLists[list][no].shopdata;
		// Store cells are handled first because they are pressed inside the store popup, where the
		// state is PURCHASEWAIT and not SHOPWAIT.
		if (type == Consts.ButtonType.SHOP_CELL_PURCHASE) {
			if (sequence == Consts.GameSequence.PURCHASEWAIT) {
				// GAMESTOP stops repeated presses until CoBuyInAppPurchase restores PURCHASEWAIT.
				sequence = Consts.GameSequence.GAMESTOP;
				// Looks up the Soomla pack whose item id equals shop.server. If one is found, its
				// market product id is bought. Otherwise shop.server itself is passed.
				VirtualCurrencyPack pack = StoreInfo.CurrencyPacks.Find(p => p.ItemId == shop.server);
				BuyInAppPurchase(pack == null ? shop.server : ((PurchaseWithMarket)pack.PurchaseType).MarketItem.ProductId);
			}
			return;
		}
		if (sequence != Consts.GameSequence.SHOPWAIT) {
			return;
		}
		// The pressed cell is remembered for the steps that follow.
		cellCategory = list;
		cellNo = no;
		// Unless the switch below changes it, the dialog opens in BUY mode, which also covers
		// trade cells.
		int mode = (int)Consts.XellScale.BUY;
		switch (type) {
		case Consts.ButtonType.SHOP_CELL_NOTBUY:
			// A locked cell only shows its unlock level and opens no shop dialog.
			ShowCloseDialog(string.Format(Utility.LocalizeText("UNLOCK-CONDITION-LEVELCLEAR"), shop.lv), 0);
			return;
		case Consts.ButtonType.SHOP_CELL_EQUIP:
			mode = (int)Consts.XellScale.EQUIPMENT;
			break;
		case Consts.ButtonType.SHOP_CELL_SELECT:
			mode = (int)Consts.XellScale.SELECT;
			break;
		}
		shopDialog.Set(shop, mode);
		if (shop.type == Consts.ShopType.TRADE) {
			// The trade text is rebuilt for the current rate.
			shopDialog.labelShop.text = shop.explainTrade(tradeMag);
		}
		// This only prepares the dialog. Showing it is left to the SHOPDIALOGPROCESS state.
		sequence = Consts.GameSequence.SHOPDIALOGPROCESS;
	}

	// セルのボタン: 種類は毎フレームセルの状態に合わせ、押されたら GameManager へ
	private class ShopCell : MonoBehaviour, IButtonConfig
	{
		private GameManager owner;
		private int list;
		private int no;
		private Button button;

		public void Init(GameManager gm, int listIndex, int cellIndex)
		{
			owner = gm;
			list = listIndex;
			no = cellIndex;
			button = Button.Instantiate(this, gameObject, 10).GetComponent<Button>();
			button.category = Consts.ButtonCategory.SHOP_CELL;
			// The button type is set at once, so it is correct before the first frame.
			Update();
		}

		void Update()
		{
			// The type is recomputed every frame, so buying, equipping or unlocking shows on the
			// cell without an explicit refresh.
			button.type = owner.ShopCellType(list, owner.cellLists[list][no].shopdata);
		}

		public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
		{
			owner.ShopCellRelease(list, no, type);
		}
	}

	//---------------------------------------------
	// オリハルコンストア
	//---------------------------------------------
	// ゲームサーバーのパック一覧を取り、ストアの価格でパックを並べる
	private IEnumerator PurchaseIn()
	{
		// The cells are built here too, because the store can open from the purchase prompt
		// without going through MoveShop.
		ShopCellInit();
		Coroutine loading = ShowPopupLoading();
		Network.StoreInfoResult result = Network.StoreInfoResult.Error;
		yield return net.StoreInfo((r, info) => { result = r; storeInfoOrichalcum = info; });
		HidePopupLoading(loading);
		// If the pack list cannot be fetched, the game returns to the opening screen without
		// showing the popup.
		if (result != Network.StoreInfoResult.Success) {
			sequence = oldsequence;
			yield break;
		}
		// Prices are refreshed only while refreshedPrice is false.
		if (!refreshedPrice) {
			RefreshPurchasePrice();
		}
		ViewObject(Consts.ViewCategory.SCROLL_PURCHASE).SetActive(true);
		shopScrollViews[(int)Consts.CellType.PURCHASE].ResetPosition();
		// ShowPopup moves the state to PURCHASEWAIT if it is still GAMESTOP.
		yield return StartCoroutine(ShowPopup(Consts.PopupCategory.PURCHASE, true));
	}

	// 閉じて開いた画面 (oldsequence) へ
	private IEnumerator PurchaseOut()
	{
		// When the popup closes, ShowPopup restores oldsequence if the state is still GAMESTOP.
		yield return StartCoroutine(ShowPopup(Consts.PopupCategory.PURCHASE, false));
		ViewObject(Consts.ViewCategory.SCROLL_PURCHASE).SetActive(false);
	}

	// ストアで買い、払えたらゲームサーバーで確かめてオリハルコンを足す
	private IEnumerator CoBuyInAppPurchase(string itemID)
	{
		Coroutine loading = ShowPopupLoading();
		// The flag is set before BuyMarketItem is called, and the loop below polls it each frame
		// until it is no longer PURCHASING.
		purchaseSequence = PurchaseSequence.PURCHASING;
		SoomlaStore.BuyMarketItem(itemID, string.Empty);
		while (purchaseSequence == PurchaseSequence.PURCHASING) {
			yield return null;
		}
		if (purchaseSequence == PurchaseSequence.SUCCESS) {
			Network.VerifyResult result = Network.VerifyResult.ErrorNetwork;
			// Only a successful verification shows a message here. Other verification results
			// close the loading popup silently.
			yield return net.Verify(false, r => result = r);
			if (result == Network.VerifyResult.SuccessVerify) {
				manageSound.PlayRegi();
				ShowInformationDialog(string.Empty, Utility.LocalizeText("PURCHASE-SUCCESS"));
			}
		} else if (purchaseSequence == PurchaseSequence.CANCEL) {
			ShowInformationDialog(string.Empty, Utility.LocalizeText("PURCHASE-CANCEL"));
		} else {
			ShowErrorDialog(string.Empty, Utility.LocalizeText("PURCHASE-ERROR"));
		}
		// The purchase state is reset to INIT for the next purchase.
		purchaseSequence = PurchaseSequence.INIT;
		HidePopupLoading(loading);
		// ShopCellRelease set GAMESTOP, so store input comes back only if nothing else has changed
		// the state.
		if (sequence == Consts.GameSequence.GAMESTOP) {
			sequence = Consts.GameSequence.PURCHASEWAIT;
		}
	}

	// オリハルコンが足りない: はいでストアへ (閉じれば今の画面に戻る)
	private void ShowOrichalcumBuyPrompt()
	{
		messageDialog.SetType(MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL);
		messageDialog.SetText(Utility.LocalizeText("DIALOG-USEORICHALCUMERR"), Utility.LocalizeText("PURCHASE-TITLE"));
		messageDialog.OnYesClicked = delegate() {
			KPI.PurchasePromptDialog(true);
			manageSound.PlayOK();
			// Saves the current screen so that closing the store returns to it. For example, from
			// StageInfoBuyOnetimeItem this is STAGEINFOWAIT.
			oldsequence = sequence;
			sequence = Consts.GameSequence.PURCHASEIN;
		};
		messageDialog.OnNoClicked = delegate() {
			KPI.PurchasePromptDialog(false);
			manageSound.PlayCancel();
		};
		manageSound.PlayPaused();
		messageDialog.Show(true);
	}

	//---------------------------------------------
	// ワンタイムアイテム (ステージ情報で選び、MISSION_PLAY で買う)
	//---------------------------------------------
	// ステージ情報を開く時に呼ぶ: このミッションで使えるものだけ出し、選択を外す
	private void OnetimeItemInit()
	{
		MissionStageData m = getMission();
		int size = storage.LoadMissionSize();
		bool open = IsUnlock(Consts.UnlockType.ONETIMEITEM);
		for (int i = 0; i < onetimeItems.Length; i++) {
			OnetimeItem item = onetimeItems[i];
			GameObject itemObject = onetimeItemDatas[i].gameObject;
			// The switch and sprite components are added only the first time each item object is
			// set up.
			if (itemObject.GetComponent<OnetimeSwitch>() == null) {
				OnetimeSwitch sw = itemObject.AddComponent<OnetimeSwitch>();
				sw.owner = this;
				sw.index = i;
				// UpdateOnetimeItems reads this UISprite to show the item's on or off image.
				itemObject.AddComponent<UISprite>();
			}
			// Every selection is cleared each time stage info opens.
			item.SetSelected(false);
			// Normal mode compares the mission size with the item's opening mission. Endless mode
			// compares endlessLV with the item's opening level.
			bool levelReached = IsGameModeNormal() ? size >= item.GetOpenNormalMission() : endlessLV >= item.GetOpenEndlessLevel();
			// An item is visible only when the feature is unlocked, the level is reached, the item
			// is unlocked and the mission allows it.
			itemObject.SetActive(open && levelReached && item.IsUnlock(size) && m.useOneItem((int)item.GetOnetimeName()));
		}
		untouchOnetimeItems.SetActive(false);
		// -1 leaves the title and explanation empty.
		UpdateOnetimeItems(-1);
	}

	private void ToggleOnetimeItem(int i)
	{
		// Taps are ignored outside stage info, and also while untouchOnetimeItems is active.
		if (sequence != Consts.GameSequence.STAGEINFOWAIT || untouchOnetimeItems.activeSelf) {
			return;
		}
		onetimeItems[i].SetSelected(!onetimeItems[i].IsSelected());
		manageSound.PlaySelect();
		UpdateOnetimeItems(i);
	}

	// 選んだものの合計価格と、触ったアイテムの名前・説明
	private void UpdateOnetimeItems(int shown)
	{
		// The total is rebuilt from scratch on every call.
		onetimePrice = 0;
		for (int i = 0; i < onetimeItems.Length; i++) {
			bool on = onetimeItems[i].IsSelected();
			if (on) {
				onetimePrice += onetimeItems[i].GetConsumeOrichalcumNum();
			}
			// For an item named X, the sprite is "ONETIME-X-ON" when selected and "ONETIME-X"
			// otherwise.
			onetimeItemDatas[i].GetComponent<UISprite>().spriteName = "ONETIME-" + onetimeItems[i].GetOnetimeName() + (on ? "-ON" : string.Empty);
		}
		labeOnetimePrice.text = onetimePrice.ToString();
		labeOnetimeTitle.text = (shown < 0) ? string.Empty : onetimeItems[shown].GetName();
		labeOnetimeExplain.text = (shown < 0) ? string.Empty : onetimeItems[shown].GetExplain();
	}

	// 選んだものをゲームサーバーのオリハルコンで払って開始。足りなければ購入を勧める
	private IEnumerator StageInfoBuyOnetimeItem()
	{
		List<Network.VirtualCurrencyItem> items = new List<Network.VirtualCurrencyItem>();
		foreach (OnetimeItem item in onetimeItems) {
			if (item.IsSelected()) {
				items.Add(item.GetVirtualCurrencyItem());
			}
		}
		// Starts as a deficit, so when the local balance is short, the server is never called and
		// the purchase prompt opens.
		Network.UseOrichalcumResult result = Network.UseOrichalcumResult.ErrorDificit;
		if (storage.LoadGem(Consts.RockType.ORICHALCUM) >= Network.CalcVirtualCurrency(items)) {
			Coroutine loading = ShowPopupLoading();
			yield return net.UseOrichalcum(items, 1, r => result = r);
			HidePopupLoading(loading);
		}
		// Analytics are sent once for each selected item after payment succeeds.
		if (result == Network.UseOrichalcumResult.Success) {
			foreach (OnetimeItem item in onetimeItems) {
				if (item.IsSelected()) {
					KPI.OrichalcumOneTimeItem(item.GetNameEn());
					KPI.UsedOrichalcum(KPI.UsedOrichalcumType.OnetimeItem, item.GetNameEn(), item.GetConsumeOrichalcumNum());
					KPI.UseOneTimeItem(gamemode, item.GetNameEn(), GameLevel());
				}
			}
			manageSound.PlayRegi();
			sequence = Consts.GameSequence.STAGEINFOOK;
			yield break;
		}
		// Item taps are accepted again and stage info waits for input.
		untouchOnetimeItems.SetActive(false);
		sequence = Consts.GameSequence.STAGEINFOWAIT;
		// Only a shortfall opens the purchase prompt. Other errors just return to stage info.
		if (result == Network.UseOrichalcumResult.ErrorDificit) {
			KPI.PurchasePromptOneTimeItem(gamemode, GameLevel());
			ShowOrichalcumBuyPrompt();
		}
	}

	// ワンタイムアイテムの枠 (NGUI のボタン): クリックで選ぶ・外す
	private class OnetimeSwitch : MonoBehaviour
	{
		public GameManager owner;
		public int index;

		/// <summary>
		/// NGUI calls this when the item frame is clicked, and the item's index is passed on to
		/// ToggleOnetimeItem.
		/// </summary>
		public void OnClick()
		{
			owner.ToggleOnetimeItem(index);
		}
	}
}
