/*
 * Keeps the mining field and the in-play display of GameManager: rock grid, battery, scroll
 * position and stage-select page. RefreshRock builds a new grid. ScrollRock shifts it up a row and
 * appends a row made by NewRockRow and NewRock, and UpdateWall eases the views toward
 * nextMovePositionY each frame while syncing sprites and colliders. getMission resolves the
 * current MissionStageData from the mode and also stores it in currentMission, so readers call it
 * afresh. Status values combine PUK_BASE, bought power-up ranks, equipment enchantments and
 * character bonuses, and feed the shop buttons and battery.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;

///////////////////////////////////
// 岩盤・モード・ステージとプレイ中表示の更新
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	// 岩盤の1マス
	private struct RockCell
	{
		public Consts.RockCategory category;	// MINED: 掘った後
		public Consts.RockType type;			// DEATH: NORMAL は即死、UNBREAK は壊れない
		/// <summary>
		/// NewRock never sets it below 1, and an UNBREAK rock gets int.MaxValue.
		/// </summary>
		public int life;						// 壊すのに要る基本パワー (PUK_BASE) での採掘数
		public int dug;							// これまでに削ったパワー
		public bool treasure;
	}

	/// <summary>
	/// Each depth LV spans 100 / 15 rows. NewRockRow computes 1 + rockCounter * 15 / 100 with
	/// integer division, so rows 0–6 are LV1, rows 7–13 are LV2, and row 14 starts LV3.
	/// </summary>
	private const int DEPTH_ROW			= 15;	// 岩1段の深さ (0.1m)
	private const int DEPTH_LV			= 100;	// 深度LV1つ分の深さ (0.1m)
	/// <summary>
	/// UpdateWall moves fieldScrollY at most this much per second toward nextMovePositionY.
	/// </summary>
	private const float SCROLL_SPEED	= 400f;	// 岩盤のスクロール速さ (毎秒)
	/// <summary>
	/// GetBurst divides this by 1 plus the BURST enchantment with integer division. For example, an
	/// enchantment of 1 gives 10 seconds and 3 gives 5.
	/// </summary>
	private const int BURST_TIME		= 20;	// バーストメーターの充電秒数
	/// <summary>
	/// Both arrays are indexed by (int)gamemode, so each entry's position must equal its GameMode
	/// value.
	/// </summary>
	private static readonly string[] GAMEMODE_SPRITES = { "TITLE-MODE-WORK", "TITLE-MODE-ENDLESS", "TITLE-MODE-CHALLENGE" };
	private static readonly string[] GAMEMODE_KEYS = { "GAMEMODE-WORK", "GAMEMODE-ENDLESS", "GAMEMODE-CHALLENGE" };
	// [x, y]: x は 0 左 / 1 右、y は上から。最初の ROCK_MAX_Y_OFFSET 段は掘った後の縦穴
	private RockCell[,] rockCells	= null;
	private int batteryCount		= 0;	// 残り電力: 採掘1回で1減る
	private int batteryMax			= 0;
	/// <summary>
	/// The rock view is drawn offset by the remaining distance nextMovePositionY - fieldScrollY,
	/// and the ground by fieldScrollY itself.
	/// </summary>
	private float fieldScrollY		= 0f;	// 岩盤の今のスクロール量 (nextMovePositionY へ追う)
	private int stagePage			= 0;	// ステージ選択で中央にあるマップ

	//---------------------------------------------
	// モード
	//---------------------------------------------
	private bool IsGameModeNormal()
	{
		return gamemode == Consts.GameMode.NORMAL;
	}

	private bool IsGameModeEndless()
	{
		return gamemode == Consts.GameMode.ENDLESS;
	}

	private bool IsGameModeChallenge()
	{
		return gamemode == Consts.GameMode.CHALLENGE;
	}

	// KPIのレベル: 作業はミッション番号 (KPIが1足す)、他はミッションのID (エンドレスLV / チャレンジ1)
	private int GameLevel()
	{
		// The getMission call also refreshes currentMission.
		return IsGameModeNormal() ? missionNo : getMission().id;
	}

	// 画面のレベル: 作業はステージ番号
	private int StageNumber()
	{
		// In normal mode, missionNo 0 shows as stage 1; other modes show GameLevel unchanged.
		return GameLevel() + (IsGameModeNormal() ? 1 : 0);
	}

	// 今のミッション (作業は missionNo のステージ)
	private MissionStageData getMission()
	{
		// A placeholder is kept when missions is null or no stage matches.
		MissionStageData m = new MissionStageData(0);
		if (IsGameModeEndless()) {
			m.SetEndless(endlessLV);
		} else if (IsGameModeChallenge()) {
			m.SetChallenge();
		} else if (missions != null) {
			foreach (MissionStageData[] map in missions) {
				foreach (MissionStageData data in map) {
					// Stage numbers start at 1 while missionNo starts at 0; if stages repeat, the
					// last match wins.
					if (data.stage == missionNo + 1) {
						m = data;
					}
				}
			}
		}
		// Every call overwrites currentMission, even when only a value was wanted.
		currentMission = m;
		return m;
	}

	// 機能・アイテムの解放: クリアしたステージ数が lv 以上
	private bool IsUnlock(int lv)
	{
		// LoadMissionSize is the count of cleared stages, so lv 0 is open from the start.
		return storage.LoadMissionSize() >= lv;
	}

	private bool IsUnlock(Consts.UnlockType type)
	{
		return IsUnlock(Define.UNLOCK_LV[(int)type]);
	}

	// 解放済みのエンドレスLV (最低1)
	private int EndlessMaxLV()
	{
		// Counts thresholds already reached, since the table rises. For example, 13 cleared stages
		// pass 10 and 12, giving LV2. Fewer than 10 gives 0, which is raised to 1.
		int lv = 0;
		int size = storage.LoadMissionSize();
		for (int i = 0; i < Define.ENDLESS_UNLOCK_MISSIONCOUNT.Length; i++) {
			if (Define.ENDLESS_UNLOCK_MISSIONCOUNT[i] <= size) {
				lv = i + 1;
			}
		}
		return Math.Max(lv, 1);
	}

	// 保存された選択LVを解放範囲に収めて使う
	private void SetEndlessLV()
	{
		// A saved LV above the unlocked maximum is lowered to it. getMission then rebuilds
		// currentMission for the new LV.
		endlessLV = Mathf.Clamp(storage.LoadEndlessLV(), 1, EndlessMaxLV());
		getMission();
	}

	/// <summary>
	/// Button 2 shows only above LV1 and button 3 only below maxLV, so neither shows when maxLV is
	/// 1.
	/// </summary>
	private void SetLVButtonActive(int lv, int maxLV)
	{
		lv = Mathf.Clamp(lv, 1, maxLV);
		ButtonObject(Consts.ButtonCategory.MISSION_INFORMATION, 2).SetActive(lv > 1);
		ButtonObject(Consts.ButtonCategory.MISSION_INFORMATION, 3).SetActive(lv < maxLV);
	}

	private void UpdateGameModeName()
	{
		titleLabelGameMode.text = Utility.LocalizeText(GAMEMODE_KEYS[(int)gamemode]);
	}

	private void UpdateGameMode()
	{
		titleGameMode.spriteName = GAMEMODE_SPRITES[(int)gamemode];
		infoGameMode.spriteName = GAMEMODE_SPRITES[(int)gamemode];
		PopupObject(Consts.PopupCategory.STAGEINFO).SetGameMode(gamemode);
	}

	// マップ map の星の数: ステージ毎に金3・銀2・銅1
	private int GetStarCount(int map)
	{
		// An out-of-range map or missing missions gives 0 stars.
		int star = 0;
		if (missions != null && map >= 0 && map < missions.Length) {
			foreach (MissionStageData data in missions[map]) {
				int rate = storageM.LoadRate(data.stage - 1);
				// A rate of 1 gives 3 stars, 2 gives 2 and 3 gives 1; 0 means not cleared and
				// gives none.
				star += (rate > 0) ? 4 - rate : 0;
			}
		}
		return star;
	}

	//---------------------------------------------
	// 装備・パワーアップ・ショップのセル
	//---------------------------------------------
	private void UpdateEquipment()
	{
		// The placeholder Shop(0) stays when nothing matches. Among several matching shops the
		// last wins.
		currentEquipment = new Shop(0);
		if (shops != null && !Utility.IsEquipEmpty(equipment)) {
			foreach (Shop shop in shops) {
				if (shop != null && shop.type == Consts.ShopType.EQUIP && shop.etype == equipment) {
					currentEquipment = shop;
				}
			}
		}
		titleLabelEquip.text = currentEquipment.name;
		SetLabel(Consts.LabelCategory.STATUS_EQUIPMENT, currentEquipment.name);
		SetLabel(Consts.LabelCategory.PAUSE_EQUIPMENT, currentEquipment.name);
		// 死の岩に耐える回数は装備から
		if (automata != null) {
			// Each DEATH enchantment point adds one tolerated death rock, and Persistence adds one
			// more.
			automata.SetTough(EquipValue(Consts.EnchantType.DEATH) + (UsesOnetime(Consts.OnetimeName.Persistence) ? 1 : 0));
		}
	}

	// この作業のために選んで支払ったワンタイムアイテム
	private bool UsesOnetime(Consts.OnetimeName name)
	{
		// The item must be selected, and the current mission must allow that item.
		return onetimeItems != null && onetimeItems[(int)name].IsSelected() && getMission().useOneItem((int)name);
	}

	// 装備中の機材の、その種類のエンチャント値の合計
	private int EquipValue(Consts.EnchantType type)
	{
		// Sums matching values across all four enchant slots. For example, POWER 2 in slot 1 and
		// POWER 3 in slot 4 give 5.
		ShopItem item = currentEquipment.item;
		int v = 0;
		foreach (Enchant e in new Enchant[] { item.enchant1, item.enchant2, item.enchant3, item.enchant4 }) {
			if (e.etype == type) {
				v += e.value;
			}
		}
		return v;
	}

	// 持っていない装備を選んでいたら外す
	private void EquipmentCellCheck()
	{
		// The cleared choice is saved before the cells are relocked. UpdateEquipment runs last, so
		// the labels show the cleared equipment.
		if (!Utility.IsEquipEmpty(equipment) && !storage.LoadHasEquipment(equipment)) {
			equipment = Consts.EquipmentType.EMPTY;
			storage.SaveUseEquipment(equipment);
		}
		foreach (Cell cell in cellLists[(int)Consts.CellType.EQUIPMENT]) {
			cell.SetUnlock(IsUnlock(cell.shopdata.lv), true);
		}
		UpdateEquipment();
	}

	// ステータス値: 基本値 + 買ったパワーアップ + キャラクター
	private int StatusValue(int i)
	{
		// EnchantType.POWER + i needs the POWER, BATTERY and ALCHEMY enchant types in the same
		// order as PowerUpType.
		int v = Define.PUK_BASE[i] + EquipValue(Consts.EnchantType.POWER + i);
		int lv = storage.LoadPowerUpKitRank((Consts.PowerUpType)i);
		if (lv > 0) {
			// shops holds five rank items per status. BATTERY (i = 1) at rank 3 reads shops[7].
			// Only the highest bought rank's value is added, not the sum of all ranks.
			v += shops[i * 5 + Math.Min(lv, 5) - 1].item.enchant1.value;
		}
		if (automata != null && automata.character != null) {
			Character c = automata.character;
			v += (i == (int)Consts.PowerUpType.POWER) ? c.power : (i == (int)Consts.PowerUpType.BATTERY) ? c.battery : c.alchemy;
		}
		return v;
	}

	private bool CanBuy(Shop shop)
	{
		// Only the first gem cost is compared with the saved stock.
		return storage.LoadGem(shop.item.gemcount1.rtype) >= shop.item.gemcount1.count;
	}

	// パワーアップの段: 買った段は通常、次の段は買えれば _BUY、足りなければ _NG
	private void UpdatePUKButtons()
	{
		// These offsets from PUK_POWER_LV1 are applied to every status's buttons, so each status
		// needs the same plain/_NG/_BUY layout.
		int ng = (int)Consts.ButtonType.PUK_POWER_LV1_NG - (int)Consts.ButtonType.PUK_POWER_LV1;
		int buy = (int)Consts.ButtonType.PUK_POWER_LV1_BUY - (int)Consts.ButtonType.PUK_POWER_LV1;
		for (int i = 0; i < (int)Consts.PowerUpType.MAX; i++) {
			int lv = storage.LoadPowerUpKitRank((Consts.PowerUpType)i);
			statusLVs[i] = lv;
			// lv < 5 is checked first, so shops[i * 5 + lv] never reaches the next status's block
			// once all five ranks are bought.
			bool canbuy = lv < 5 && CanBuy(shops[i * 5 + lv]);
			for (int j = 0; j < 5; j++) {
				int t = (int)Consts.ButtonType.PUK_POWER_LV1 + i * 5 + j;
				if (j == lv) {
					// Only the next rank to buy gets a variant. For example, at rank 2 slot 2
					// becomes _BUY or _NG, while the slots below and above keep their plain type.
					t += canbuy ? buy : ng;
				}
				buttons[(int)Consts.ButtonCategory.SHOP_STATUS_POWER + i][j].type = (Consts.ButtonType)t;
			}
			if (i < pukLevels.Length) {
				pukLevels[i].spriteName = LEVEL_SPRITE_NAMES[Math.Min(lv, 5)];
			}
			if (i < pukBlinks.Length) {
				pukBlinks[i].SetActive(canbuy);
			}
			// -1 is passed once all five ranks are owned, the same value UpdateBattery passes when
			// a mission uses no battery.
			SetNums(Consts.NumCategory.PUKPRICE_POWER + i, lv < 5 ? shops[i * 5 + lv].item.gemcount1.count : -1);
			int v = StatusValue(i);
			SetNums(Consts.NumCategory.STATUS_POWER + i, v);
			SetNums(Consts.NumCategory.STATUS_POWER_MAIN + i, v);
			SetLabel(Consts.LabelCategory.STATUS_POWER + i, v);
			SetLabel(Consts.LabelCategory.PAUSE_POWER + i, v);
			SetLabel(Consts.LabelCategory.SHOP_POWER + i, v);
		}
	}

	// 購入セルに価格を入れる (セルと商品は同じ並び)
	private void UpdateCellPurchasePrice(List<MarketItem> items)
	{
		Cell[] cells = cellLists[(int)Consts.CellType.PURCHASE];
		// Walks only as far as the shorter of cells and items.
		for (int i = 0; i < cells.Length && i < items.Count; i++) {
			cells[i].GetComponent<UILabel>().text = cells[i].shopdata.name + " " + items[i].MarketPriceAndCurrency;
		}
	}

	// ショップでは装備中のセルの名前を黄色にする
	private void UpdateCellSelect()
	{
		// Runs only while waiting in the shop and after the cells exist.
		if (cellLists == null || sequence != Consts.GameSequence.SHOPWAIT) {
			return;
		}
		foreach (Cell cell in cellLists[(int)Consts.CellType.EQUIPMENT]) {
			bool on = !Utility.IsEquipEmpty(equipment) && cell.shopdata.etype == equipment;
			cell.GetComponent<UILabel>().color = on ? Utility.RGBColor(255f, 255f, 0f) : Color.white;
		}
	}

	//---------------------------------------------
	// ステージ選択
	//---------------------------------------------
	// 次に遊ぶステージのマップを中央にする
	private void StageInit()
	{
		// Defaults to the last page. The downward walk lets the lowest map holding the next stage
		// win, and maps without a page are ignored. When every stage is cleared, the last page
		// stays.
		int next = storage.LoadMissionSize() + 1;
		stagePage = stagecellLists.Length - 1;
		for (int i = missions.Length - 1; i >= 0; i--) {
			foreach (MissionStageData data in missions[i]) {
				if (data.stage == next && i < stagecellLists.Length) {
					stagePage = i;
				}
			}
		}
		// The next UpdateStageSelect centres the view on stagePage once.
		checkCenterOn = true;
		UpdateGateNum();
		UpdatePageButton();
	}

	private void UpdatePageButton()
	{
		int max = (stagecellLists == null) ? 0 : stagecellLists.Length;
		ButtonObject(Consts.ButtonCategory.MISSION_SELECT, 1).SetActive(stagePage > 0);
		ButtonObject(Consts.ButtonCategory.MISSION_SELECT, 2).SetActive(stagePage < max - 1);
		if (pagelights != null) {
			for (int i = 0; i < pagelights.Length; i++) {
				pagelights[i].GetComponent<UISprite>().spriteName = (i == stagePage) ? "pagelight-on" : "pagelight";
			}
		}
	}

	// 中央のマップを追う
	private void UpdateStageSelect()
	{
		if (stagecellLists == null || !ViewObject(Consts.ViewCategory.STAGE).activeInHierarchy) {
			return;
		}
		// Centring happens only once per request. After that, stagePage follows whichever page the
		// view settles on.
		if (checkCenterOn) {
			checkCenterOn = false;
			stageCenterOnChilden.CenterOn(stagecellLists[stagePage].transform);
		}
		GameObject center = stageCenterOnChilden.centeredObject;
		for (int i = 0; i < stagecellLists.Length; i++) {
			if (center != null && stagecellLists[i].gameObject == center && i != stagePage) {
				stagePage = i;
				UpdatePageButton();
			}
		}
	}

	//---------------------------------------------
	// 岩盤
	//---------------------------------------------
	private void RefreshRock()
	{
		// Counters are reset along with the grid, so NewRockRow numbers the first generated row 0.
		int h = Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET;
		rockCells = new RockCell[Define.ROCK_MAX_X, h];
		rockCounter = 0;
		scoreCounter = 0;
		mineCounter = 0;
		breakCounter = 0;
		mineTapAreaNow = 0;
		for (int y = 0; y < h; y++) {
			// The top rows start mined and empty, forming the shaft already dug.
			if (y < Define.ROCK_MAX_Y_OFFSET) {
				for (int x = 0; x < Define.ROCK_MAX_X; x++) {
					rockCells[x, y].category = Consts.RockCategory.MINED;
					rockCells[x, y].type = Consts.RockType.EMPTY;
				}
			} else {
				NewRockRow(y);
			}
		}
		// Both values start at zero, so the first frame has no scroll lag.
		fieldScrollY = nextMovePositionY = 0f;
	}

	// 段 y に新しい岩を並べる (rockCounter 段目)
	private void NewRockRow(int y)
	{
		// Uses rockCounter before it is incremented, so the row's LV comes from its count among
		// rows generated.
		int lv = 1 + rockCounter * DEPTH_ROW / DEPTH_LV;
		for (int x = 0; x < Define.ROCK_MAX_X; x++) {
			rockCells[x, y] = NewRock(x, lv);
			// パンドラ: 死の岩は半分がルビーに変わる
			if (rockCells[x, y].category == Consts.RockCategory.DEATH && UsesOnetime(Consts.OnetimeName.Pandra) && Utility.Random0ToN(2) == 0) {
				// A converted rock is a one-hit ruby, whatever the death rock was.
				rockCells[x, y] = new RockCell { category = Consts.RockCategory.JEWEL, type = Consts.RockType.RUBY, life = 1 };
			}
		}
		// 両側とも死の岩では避けようがないので、右を普通の岩にする
		if (rockCells[0, y].category == Consts.RockCategory.DEATH && rockCells[Define.ROCK_MAX_X - 1, y].category == Consts.RockCategory.DEATH) {
			// Only the first and last columns are compared, and the right one becomes a plain
			// one-hit rock.
			rockCells[Define.ROCK_MAX_X - 1, y] = new RockCell { category = Consts.RockCategory.PLAIN, type = Consts.RockType.NORMAL, life = 1 };
		}
		// Incremented after the row is built, so it counts the rows generated since RefreshRock.
		rockCounter++;
	}

	// 固定岩 (作業ステージ毎の RockFix) か、深度LVの Incidence で選んだ岩
	private RockCell NewRock(int x, int lv)
	{
		// This plain, unmarked, one-hit rock is returned whenever nothing below overrides it.
		RockCell r = new RockCell();
		r.category = Consts.RockCategory.PLAIN;
		r.type = Consts.RockType.NORMAL;
		r.life = 1;
		MissionStageData m = getMission();
		if (IsGameModeNormal() && rockfixes != null) {
			foreach (RockFix f in rockfixes) {
				// lv はステージ、y は最初の段、count 段続き、repeat なら y 段毎
				if (f == null || f.lv != m.stage || f.x % Define.ROCK_MAX_X != x || rockCounter < f.y) {
					// A fix applies only to its stage, its column (x taken modulo the column
					// count) and rows from f.y on.
					continue;
				}
				// n is the number of rows since the fix began.
				int n = rockCounter - f.y;
				if (f.isREPEAT && f.y > 0) {
					// With repeat, the pattern restarts every f.y rows. For example, f.y 5 and
					// count 2 fix rows 5, 6, 10, 11, 15, 16. The first matching fix wins, and a
					// count of 0 acts as 1.
					n %= f.y;
				}
				if (n < Math.Max(f.count, 1)) {
					r.category = f.category;
					r.type = f.type;
					r.life = Math.Max(f.hardlv, 1);
					r.treasure = f.isTREASURE;
					return r;
				}
			}
		}
		// lv is clamped to the table, so depths past the last Incidence reuse it. A null or empty
		// table leaves every non-fixed rock plain.
		Incidence inc = (incidences == null || incidences.Length == 0) ? null : incidences[Mathf.Clamp(lv, 1, incidences.Length) - 1];
		if (inc == null) {
			return r;
		}
		int roll = Utility.Random0ToN(100);
		int sum = 0;
		List<Consts.RockType> types = new List<Consts.RockType>();
		// Thresholds are running sums, and a disabled category's rate is never added because &&
		// stops first. For example, with DEATH 10, UNIQUE off, OTHER 0 and JEWEL 20, rolls below
		// 10 give death, 10 to 29 give jewel, and the rest are plain.
		if (m.spawnXellDEATH && roll < (sum += inc.get(Consts.RockCategory.DEATH))) {
			r.category = Consts.RockCategory.DEATH;
			if (m.spawnDEATH) types.Add(Consts.RockType.NORMAL);
			if (m.spawnUNBREAK) types.Add(Consts.RockType.UNBREAK);
		} else if (m.spawnXellUNIQUE && !UsesOnetime(Consts.OnetimeName.Filtering) && roll < (sum += inc.get(Consts.RockCategory.UNIQUE))) {
			// Filtering removes the UNIQUE and OTHER bands, so their rates also add nothing.
			r.category = Consts.RockCategory.UNIQUE;
			if (m.spawnBURST) types.Add(Consts.RockType.SPECIAL);
			if (m.spawnMIRACLE) types.Add(Consts.RockType.MIRACLE);
			if (m.spawnALCHEMIST) types.Add(Consts.RockType.ALCHEMIST);
		} else if (m.spawnXellOTHER && !UsesOnetime(Consts.OnetimeName.Filtering) && roll < (sum += inc.get(Consts.RockCategory.OTHER))) {
			r.category = Consts.RockCategory.OTHER;
			if (m.spawnDROP) types.Add(Consts.RockType.DROP);
			if (m.spawnINK) types.Add(Consts.RockType.INK);
			if (m.spawnANTIGRAV) types.Add(Consts.RockType.ANTIGRAV);
			if (m.spawnREVERSE) types.Add(Consts.RockType.REVERSE);
			if (m.spawnGYRATE) types.Add(Consts.RockType.GYRATE);
			if (m.spawnPANIC) types.Add(Consts.RockType.PANIC);
		} else if (m.spawnXellJEWEL && roll < (sum += inc.get(Consts.RockCategory.JEWEL))) {
			r.category = Consts.RockCategory.JEWEL;
			int gem = m.spawnGEM ? inc.get(Consts.RockType.GEM) : 0;
			int fc = m.spawnFASTCHARGER ? inc.get(Consts.RockType.FASTCHARGER) : 0;
			// FASTCHARGER is picked with weight fc against gem weight; Math.Max keeps the bound at
			// least 1.
			if (Utility.Random0ToN(Math.Max(gem + fc, 1)) < fc) {
				types.Add(Consts.RockType.FASTCHARGER);
			} else {
				if (m.spawnRUBY) types.Add(Consts.RockType.RUBY);
				if (m.spawnEMERALD) types.Add(Consts.RockType.EMERALD);
				if (m.spawnSAPPHIRE) types.Add(Consts.RockType.SAPPHIRE);
				if (m.spawnORICHALCUM) types.Add(Consts.RockType.ORICHALCUM);
				if (types.Count == 0) {
					types.AddRange(new Consts.RockType[] { Consts.RockType.RUBY, Consts.RockType.EMERALD, Consts.RockType.SAPPHIRE });
				}
				// 宝石の種類は Incidence の重みで
				int all = 0;
				// When no gem type is enabled, the ruby, emerald and sapphire fallback is weighted
				// the same way.
				foreach (Consts.RockType t in types) all += inc.get(t);
				int g = Utility.Random0ToN(Math.Max(all, 1));
				foreach (Consts.RockType t in types) {
					// If no weight catches g, as when all weights are zero, the loop ends without
					// returning. The uniform pick below then chooses among types.
					if (g >= 0 && g < inc.get(t)) {
						r.type = t;
						return r;
					}
					g -= inc.get(t);
				}
			}
		} else {
			if (Utility.Random0ToN(100) < inc.get(Consts.RockType.ORE)) {
				r.type = Consts.RockType.ORE;
			}
			// 硬い岩は採掘数 hardlvmin..hardlvmax
			if (m.spawnHARD) {
				// The upper bound is raised to lvmin when lvmax is lower, and life is never below
				// 1.
				r.life = Math.Max(Utility.RandomRange(m.lvmin, Math.Max(m.lvmin, m.lvmax)), 1);
			}
			return r;
		}
		if (types.Count == 0) {
			r.category = Consts.RockCategory.PLAIN;
		} else {
			// An UNBREAK rock gets int.MaxValue life; the other types keep the life of 1 set
			// above.
			r.type = types[Utility.Random0ToN(types.Count)];
			if (r.type == Consts.RockType.UNBREAK) {
				r.life = int.MaxValue;
			}
		}
		return r;
	}

	/// <summary>
	/// Normal death rocks use their own sprite. Any other rock with more than one life, except
	/// UNBREAK, shows as hard. The rest use "ROCK-" plus the type, for example "ROCK-RUBY".
	/// </summary>
	private static string RockSprite(RockCell c)
	{
		if (c.category == Consts.RockCategory.DEATH && c.type == Consts.RockType.NORMAL) {
			return "ROCK-DEATH";
		}
		return (c.life > 1 && c.type != Consts.RockType.UNBREAK) ? "ROCK-HARD" : "ROCK-" + c.type;
	}

	// 1段掘り進む: 岩盤を1段詰めて一番下に新しい段を足し、深度とスクロール先を進める
	private void ScrollRock()
	{
		int h = Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET;
		// Row 0 falls off the top, and every row moves up one.
		for (int y = 1; y < h; y++) {
			for (int x = 0; x < Define.ROCK_MAX_X; x++) {
				rockCells[x, y - 1] = rockCells[x, y];
			}
		}
		NewRockRow(h - 1);
		// Each row adds 15 tenths, that is 1.5 m.
		depthMeter += DEPTH_ROW;
		// The grid is already shifted, so UpdateWall closes this 40-unit gap by scrolling the
		// view.
		nextMovePositionY += Define.ROCK_MERGIN_HEI * 2f;
	}

	// 背景 index 段目 (岩1段に1枚、深度LV毎に色が変わり、LVの境目は移り変わりの壁)
	private void AddBackGround(int index)
	{
		// Uses the same row-to-LV rule as NewRockRow.
		int lv = index * DEPTH_ROW / DEPTH_LV;
		// The last tile of an LV uses the transition sprite 14, and other tiles use index % 14.
		// For example, index 5 stays in LV0 and gets 5, while index 6 is last in LV0 because 7 *
		// 15 / 100 = 1, so it gets 14.
		int wall = ((index + 1) * DEPTH_ROW / DEPTH_LV != lv) ? 14 : index % 14;
		// Tiles are reused in a ring, so index i overwrites the tile used for i -
		// backgrounds.Length.
		BackGround bg = backgrounds[index % backgrounds.Length];
		bg.transform.localPosition = new Vector3(0f, -Define.ROCK_MERGIN_HEI * 2f * index, 0f);
		// Four colour sets repeat every four LVs, each with 15 sprites, 0 to 14.
		bg.GetComponent<UISprite>().spriteName = "BG-" + (Consts.BGType)(lv % 4 * 15 + wall);
		// bgCounter becomes the next index to place.
		bgCounter = index + 1;
	}

	// 岩盤の表示を状態に合わせ、スクロールを進める
	private void UpdateWall()
	{
		if (rockCells == null) {
			return;
		}
		float step = SCROLL_SPEED * Time.deltaTime;
		// Moves at most one step per frame and snaps when closer than that. At 60 frames a step is
		// about 6.7 units, so a 40-unit row takes six frames.
		fieldScrollY = (nextMovePositionY - fieldScrollY > step) ? fieldScrollY + step : nextMovePositionY;
		// 岩は掘った分だけ先に詰めてあるので、スクロールの残りだけ下にずらす
		float lag = nextMovePositionY - fieldScrollY;
		Vector3 p = gamePositions[(int)Consts.ViewCategory.ROCK];
		// The rocks are drawn lag units lower, so a freshly shifted grid first appears in its old
		// place and then rises as lag shrinks.
		ViewTransform(Consts.ViewCategory.ROCK).localPosition = new Vector3(p.x, p.y - lag, p.z);
		p = gamePositions[(int)Consts.ViewCategory.COLLIDER_ROCK];
		ViewTransform(Consts.ViewCategory.COLLIDER_ROCK).localPosition = new Vector3(p.x, p.y - lag, p.z);
		p = gamePositions[(int)Consts.ViewCategory.GROUND];
		ViewTransform(Consts.ViewCategory.GROUND).localPosition = new Vector3(p.x, p.y + fieldScrollY, p.z);
		// 上に抜けた背景を下に回す
		float bgh = Define.ROCK_MERGIN_HEI * 2f;
		// Keeps placing tiles until enough exist below the scrolled area, and stops while
		// bgStopper is set.
		while (!bgStopper && fieldScrollY >= bgh * (bgCounter - backgrounds.Length + 1)) {
			AddBackGround(bgCounter);
		}
		for (int x = 0; x < Define.ROCK_MAX_X; x++) {
			for (int y = 0; y < Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET; y++) {
				RockCell c = rockCells[x, y];
				// Mined cells are hidden, along with their colliders.
				bool show = c.category != Consts.RockCategory.MINED;
				// Gives -20 and +20 across, and 40 units per row downward.
				Vector3 pos = new Vector3(Define.ROCK_MERGIN_WID * (x * 2 - 1), -Define.ROCK_MERGIN_HEI * 2f * y, 0f);
				rocks[x, y].transform.localPosition = pos;
				rocks[x, y].GetComponent<UISprite>().spriteName = RockSprite(c);
				// Visibility is changed only when it differs from the current state.
				if (rocks[x, y].gameObject.activeSelf != show) {
					rocks[x, y].gameObject.SetActive(show);
				}
				// Colliders exist only within the ROCKCOL bounds.
				if (x < Define.ROCKCOL_MAX_X && y < Define.ROCKCOL_MAX_Y + Define.ROCK_MAX_Y_OFFSET) {
					collisionRocks[x, y].position = pos;
					if (collisionRocks[x, y].gameObject.activeSelf != show) {
						collisionRocks[x, y].gameObject.SetActive(show);
					}
				}
			}
		}
	}

	//---------------------------------------------
	// 深度・スコア・電力・バースト
	//---------------------------------------------
	private void DepthInit()
	{
		depthMeter = 0;
		depthLV = 1;
	}

	// 深度 (m の整数部と小数1桁)
	private int GetDepthINT()
	{
		// For example, depthMeter 137 gives 13 here and 7 below, shown as "13.7m".
		return depthMeter / 10;
	}

	private int GetDepthDEC()
	{
		return depthMeter % 10;
	}

	// 今回のスコア
	private long GetFinalScore()
	{
		// Clamped so the score fits SCORE_DIGIT digits.
		return Math.Min(scoreCounter, Define.SCORE_MAX);
	}

	// 累計スコア (リザルトで今回分が足される)
	private long GetTotalScore()
	{
		return storage.LoadTotalScore();
	}

	// 電力は BATTERY のステータス値。電力を使わないミッションでは減らない
	private void BatteryInit()
	{
		// やりくり: 予備のバッテリーで倍
		batteryMax = StatusValue((int)Consts.PowerUpType.BATTERY) * (UsesOnetime(Consts.OnetimeName.Makingdo) ? 2 : 1);
		// Play starts at full charge. Makingdo doubles the maximum, so a battery status of 12
		// gives 24.
		batteryCount = batteryMax;
		canUseBattery = true;
	}

	private void UpdateBattery()
	{
		bool usesBattery = getMission().battery;
		// -1 is passed for both counts when the mission does not use the battery.
		SetNums(Consts.NumCategory.BATTERY_COUNT, usesBattery ? batteryCount : -1);
		SetNums(Consts.NumCategory.BATTERY_MAXCOUNT, usesBattery ? batteryMax : -1);
	}

	// バーストメーターが再び満ちるまでの秒数
	private int GetBurst()
	{
		// Integer division, so the result can fall to 0 once the enchantment reaches BURST_TIME.
		return BURST_TIME / (1 + EquipValue(Consts.EnchantType.BURST));
	}

	//---------------------------------------------
	// プレイ中の表示
	//---------------------------------------------
	private void SetNums(Consts.NumCategory category, long value)
	{
		int i = (int)category;
		// Digit caps come from NUM_MAX_DIGIT_MAIN at the same index, so the table must follow
		// NumCategory order.
		Utility.UpdateNumsDigitS(ref nums[i], value, Define.NUM_MAX_DIGIT_MAIN[i], -1, Consts.NumColor.WHITE);
		Utility.UpdateNumsPosition(ref nums[i], ref numsViews[i], false, 0);
	}

	// ミッションの進み具合 (ミッションの種類の数え方で)
	private long GetMissionValue()
	{
		MissionStageData m = getMission();
		switch (m.type) {
		case Consts.MissionType.BREAKCOUNT:	return breakCounter;
		// Counts LVs gained, so the start at LV1 counts as 0.
		case Consts.MissionType.DEPTHLV:	return depthLV - 1;
		case Consts.MissionType.BURST:		return burstCount;
		case Consts.MissionType.DOLLAR:		return GetFinalScore();
		case Consts.MissionType.METER:		return GetDepthINT();
		case Consts.MissionType.ALLGEM:
		case Consts.MissionType.GEM:
			int n = 0;
			// Both gem mission types count every gem picked up this play.
			foreach (int g in gems) n += g;
			return n;
		}
		// The single-gem mission types form a range, and Utility.GemNum maps each to its slot in
		// gems.
		if (m.type >= Consts.MissionType.RUBY && m.type <= Consts.MissionType.ORICHALCUM) {
			return gems[Utility.GemNum(m.type)];
		}
		return 0;
	}

	private void UpdateMission()
	{
		MissionStageData m = getMission();
		long v = GetMissionValue();
		long rest = 0;
		long per = 0;
		string text = string.Empty;
		// Outside normal mode, or with no target, the gauge is left alone and the rest, percent
		// and text stay empty.
		if (IsGameModeNormal() && m.maxvalue > 0) {
			// The maximum is reset only when it changes.
			if (gaugeMission.max != m.maxvalue) {
				gaugeMission.SetGaugeMax(m.maxvalue);
			}
			gaugeMission.SetMissionColor(m.type);
			gaugeMission.Current(Math.Min(v, m.maxvalue));
			rest = Math.Max(m.maxvalue - v, 0);
			// Integer percent capped at 100. For example, 30 of 120 gives 25.
			per = Math.Min(v * 100 / m.maxvalue, 100);
			text = Utility.LocalizeText("MISSION-INFO-" + m.type);
		}
		SetLabel(Consts.LabelCategory.GAME_MISSIONTYPE, text);
		SetNums(Consts.NumCategory.MISSION_PERCENT, per);
		gaugeScoreRate.Current(GetFinalScore());
		SetNums(Consts.NumCategory.MISSION_NUMBER, StageNumber());
		SetNums(Consts.NumCategory.INFO_MISSIONLEVEL, StageNumber());
		SetNums(Consts.NumCategory.MISSION_REST, rest);
	}

	// 深度が深度LVの境を越えたらLVアップ
	private void UpdateLV()
	{
		// For example, depthMeter 215 gives LV3. The alert runs only when the LV rises, never when
		// it falls.
		int lv = 1 + depthMeter / DEPTH_LV;
		if (lv > depthLV) {
			depthLV = lv;
			StartCoroutine(ShowAlert(Consts.ViewCategory.LVUP));
		}
		SetNums(Consts.NumCategory.LEVEL, depthLV);
	}

	// LVUP や BURSTMAX の知らせを出して、1秒後に消す
	private IEnumerator ShowAlert(Consts.ViewCategory view)
	{
		ViewObject(view).SetActive(true);
		yield return StartCoroutine(manageAnim.AlertAnim(view, true));
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(manageAnim.AlertAnim(view, false));
		ViewObject(view).SetActive(false);
	}

	// 深くなるほど霧が濃くなる (深度LV10で最大)
	private void UpdateFogAlpha()
	{
		UISprite fog = bgFog.GetComponent<UISprite>();
		if (fog != null) {
			// Reaches full opacity at 1000 tenths, that is 100 m. For example, 250 gives 0.25.
			fog.alpha = Mathf.Clamp01(depthMeter / (DEPTH_LV * 10f));
		}
	}

	// 今のモードの最高記録
	private long LoadHighScore()
	{
		// Normal mode reads the record of the current stage, while the other modes read a single
		// saved record each.
		return IsGameModeNormal() ? storageM.LoadScoreN(missionNo) : IsGameModeEndless() ? storage.LoadScoreENDLESS() : storage.LoadScoreCHALLENGE();
	}

	private void UpdateNums()
	{
		// The gem labels show the saved stock, not this play's pickups.
		SetLabel(Consts.LabelCategory.GEM_RUBY, storage.LoadGem(Consts.RockType.RUBY), true);
		SetLabel(Consts.LabelCategory.GEM_EMERALD, storage.LoadGem(Consts.RockType.EMERALD), true);
		SetLabel(Consts.LabelCategory.GEM_SAPPHIRE, storage.LoadGem(Consts.RockType.SAPPHIRE), true);
		SetLabel(Consts.LabelCategory.GEM_PURCHASE, storage.LoadGem(Consts.RockType.ORICHALCUM), true);
		SetLabel(Consts.LabelCategory.GAME_COUNTER, breakCounter, true);
		SetLabel(Consts.LabelCategory.GAME_METER, string.Format("{0}.{1}m", GetDepthINT(), GetDepthDEC()));
		int all = 0;
		for (int i = 0; i < gems.Length; i++) {
			// Relies on the per-gem NumCategory entries following GEM_A in the same order as gems.
			SetNums(Consts.NumCategory.GEM_A + i, gems[i]);
			all += gems[i];
		}
		SetNums(Consts.NumCategory.JEWEL, all);
		SetNums(Consts.NumCategory.DOLLAR, GetFinalScore());
		SetNums(Consts.NumCategory.DEPTH_INT, GetDepthINT());
		SetNums(Consts.NumCategory.DEPTH_DEC, GetDepthDEC());
		long high = LoadHighScore();
		SetNums(Consts.NumCategory.GAME_HIGHSCORE, high);
		SetNums(Consts.NumCategory.INFO_HIGHSCORE, high);
	}
}
