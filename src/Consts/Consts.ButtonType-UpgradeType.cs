/*
 * Declares the integer enumerations that the rest of the program uses to name buttons, game and
 * tutorial states, shop and item categories, rock and gem kinds, mission targets and display
 * styles. Most enums reserve EMPTY = -1 and count up from 0, with an optional MAX one past the
 * last real member. Others use explicit values spaced by hundreds or thousands, so each category
 * occupies its own numeric range. Inserting a member into an implicitly numbered run shifts the
 * value of every member after it.
 */
namespace Consts
{
	// コンポーネント用：ボタンタイプ
	public enum ButtonType
	{
		/// <summary>
		/// -1 lies outside the 0-based run, so the empty value cannot equal a real button.
		/// </summary>
		EMPTY = -1,
		/// <summary>
		/// The members after this one are numbered implicitly: PAGE_NOTNEXT is 1, PAGE_PREV is 2,
		/// and so on down to PUK_ALCHEMY_LV5_BUY, which is 160.
		/// </summary>
		PAGE_NEXT = 0,
		PAGE_NOTNEXT,
		PAGE_PREV,
		SHARE_TW,
		SHARE_FB,
		SHARE_EP,
		SHARE_TW_NOT,
		SHARE_FB_NOT,
		SHARE_EP_NOT,
		ACHIEVEMENT,
		DIALOG_OK_L,
		DIALOG_OK,
		DIALOG_CANCEL,
		CANCEL_SQUARE,
		CANCEL_CIRCLE,
		TITLE_GAMEPLAY,
		TITLE_OPTION,
		TITLE_SHARE,
		TITLE_SHARE_L,
		TITLE_GAMECENTER_G, /* GameCenter Game */
		TITLE_GAMECENTER_A, /* GameCenter Achievement */
		TITLE_LEADERBOARD,
		TITLE_LEADERBOARD_NOT,
		TITLE_ACHIEVEMENT,
		TITLE_ACHIEVEMENT_NOT,
		MODECHANGE_WORK,
		MODECHANGE_ENDLESS,
		MODECHANGE_CHALLENGE,
		MODECHANGE_ENDLESS_NOT,
		MODECHANGE_CHALLENGE_NOT,
		SHOP_IN,
		CHARACHANGE_IN,
		OBOK_ICON,
		CHARACHANGE_OK,
		CHARACHANGE_CANCEL,
		GOLDRATE_GET,
		PURCHASE,
		PURCHASE_OFF,
		PURCHASE_SCTRANSACTION,
		PURCHASE_SETTLEMENT,
		MISSION_PLAY,
		MISSION_CANCEL,
		MISSION_LEADERBOARD,
		MISSION_ENDLESS_LVDOWN,
		MISSION_ENDLESS_LVUP,
		MISSION_WORK_SELECT,
		MISSION_PAGE_LIGHT,
		MISSION_GATE,
		XELL_INFORMATION,
		CHARA_OK,
		CHARA_CANCEL,
		CHARA_NOT,
		CHARA_SELECT,
		GAME_PAUSE,			/* play中 */
		GAME_PLAY,			/* pause中 */
		GAME_TITLE,			/* タイトル中 */
		GAME_NOTTITLE,		/* タイトルしない */
		GAME_RETRY,			/* リトライ中 */
		GAME_NOTRETRY,		/* リトライしない */
		GAME_OPTION,
		GAME_NEXTLV,		/* 次のLVへ */
		GAME_NOTNEXTLV,		/* 次のLVしない */
		GAME_CONTINUE,		/* リチャージへ */
		GAME_PRESENT,		/* 追加報酬へ */
		GAME_PRESENT_WAIT,	/* 追加報酬へ（表示非同期） */
		CONTINUE_USEORICHALCUM,
		CONTINUE_NOTUSEORICHALCUM,
		CONTINUE_USEMOVIE,
		CONTINUE_NOTUSEMOVIE,
		CONTINUE_USEMOVIE_WAIT,
		CONTINUE_CANCEL,
		ENDLESSBONUS_GET,
		PRESENT_GET,
		PRESENT_CLOSE,
		DIALOG_CLOSE,
		SHOP_EXIT,
		SHOP_TAB_STATUS,
		SHOP_TAB_EQUIP,
		SHOP_TAB_TRADE,
		SHOP_CELL_PURCHASE,
		SHOP_CELL_BUY,
		SHOP_CELL_NOTBUY,
		SHOP_CELL_EQUIP,
		SHOP_CELL_SELECT,
		SHOP_CELL_TRADE,
		SHOP_CELL_PULLDOWN,
		SHOP_TRADEMAG,
		SHOP_DIALOG_OK,
		SHOP_DIALOG_BUY,
		SHOP_DIALOG_EQUIPMENT,
		SHOP_DIALOG_SELECT,
		SHOP_DIALOG_NOTOK,
		SHOP_HELP_POWER,
		SHOP_HELP_BATTERY,
		SHOP_HELP_ALCHEMY,
		SWITCH_BGM,
		SWITCH_SE,
		SWITCH_TUTORIAL,
		SWITCH_EVERYPLAY,
		SWITCH_PUSH,
		LANGUAGE_EN_US,
		LANGUAGE_JA,
		LANGUAGE_ZH_TW,
		LANGUAGE_ZH_CN,
		LANGUAGE_ES,
		LANGUAGE_FR,
		LANGUAGE_RU,
		LANGUAGE_DE,
		LANGUAGE_KO,
		LANGUAGE_PT,
		LANGUAGE_TH,
		LINK_TERMS,
		LINK_FAQ,
		LINK_SCTRANSACTION,
		LINK_SETTLEMENT,
		LINK_PURCHASING,
		/// <summary>
		/// The PUK block covers three stats times five levels in three variants (plain, _NG, _BUY),
		/// which gives 45 members with values 116 through 160.
		/// </summary>
		PUK_POWER_LV1,
		PUK_POWER_LV2,
		PUK_POWER_LV3,
		PUK_POWER_LV4,
		PUK_POWER_LV5,
		PUK_BATTERY_LV1,
		PUK_BATTERY_LV2,
		PUK_BATTERY_LV3,
		PUK_BATTERY_LV4,
		PUK_BATTERY_LV5,
		PUK_ALCHEMY_LV1,
		PUK_ALCHEMY_LV2,
		PUK_ALCHEMY_LV3,
		PUK_ALCHEMY_LV4,
		PUK_ALCHEMY_LV5,
		PUK_POWER_LV1_NG,
		PUK_POWER_LV2_NG,
		PUK_POWER_LV3_NG,
		PUK_POWER_LV4_NG,
		PUK_POWER_LV5_NG,
		PUK_BATTERY_LV1_NG,
		PUK_BATTERY_LV2_NG,
		PUK_BATTERY_LV3_NG,
		PUK_BATTERY_LV4_NG,
		PUK_BATTERY_LV5_NG,
		PUK_ALCHEMY_LV1_NG,
		PUK_ALCHEMY_LV2_NG,
		PUK_ALCHEMY_LV3_NG,
		PUK_ALCHEMY_LV4_NG,
		PUK_ALCHEMY_LV5_NG,
		PUK_POWER_LV1_BUY,
		PUK_POWER_LV2_BUY,
		PUK_POWER_LV3_BUY,
		PUK_POWER_LV4_BUY,
		PUK_POWER_LV5_BUY,
		PUK_BATTERY_LV1_BUY,
		PUK_BATTERY_LV2_BUY,
		PUK_BATTERY_LV3_BUY,
		PUK_BATTERY_LV4_BUY,
		PUK_BATTERY_LV5_BUY,
		PUK_ALCHEMY_LV1_BUY,
		PUK_ALCHEMY_LV2_BUY,
		PUK_ALCHEMY_LV3_BUY,
		PUK_ALCHEMY_LV4_BUY,
		PUK_ALCHEMY_LV5_BUY,
		/// <summary>
		/// Set by hand to 161, which is the last member (160) plus one and also the number of real
		/// buttons. A button added above this line takes the value 161 unless MAX is raised with
		/// it.
		/// </summary>
		MAX = 161,
	}

	// OBJ用：セルタイプ
	public enum CellType
	{
		EMPTY = -1,
		EQUIPMENT = 0,
		GEMTRADE,
		PURCHASE,
		/// <summary>
		/// One past PURCHASE (2), so it equals the cell-type count.
		/// </summary>
		MAX = 3
	}

	// OBJ用：店員
	public enum ClerkType
	{
		EMPTY = -1,
		WELCOME = 0,
		THANKYOU,
		STATUS,
		EQUIP,
		TRADE,
		PURCHASE,
		POWER,
		BATTERY,
		/// <summary>
		/// ALCHEMY is 8, and this enum has no MAX member.
		/// </summary>
		ALCHEMY
	}

	// OBJ用：区切り線
	public enum CutlineType
	{
		EMPTY = -1,
		SPAN_5 = 0,
		SPAN_10,
		SPAN_RECORD,
		MAX = 3
	}

	// BALANCE用：データタイプ
	public enum DataType
	{
		/// <summary>
		/// The three values are explicit and consecutive (10000 to 10002), far above the small
		/// ranges used by the other enums.
		/// </summary>
		S = 10000,
		I = 10001,
		F = 10002,
	}

	// OBJ用：エンチャントタイプ
	public enum EnchantType
	{
		EMPTY = -1,
		/// <summary>
		/// Each hundred is a separate group: stats run 100 to 102, RUBY through RAREGEM run 200 to
		/// 209, DEATH through INK run 300 to 309, and SCORE is 400.
		/// </summary>
		POWER = 100,
		BATTERY,
		ALCHEMY,
		RUBY = 200,
		EMERALD,
		SAPPHIRE,
		DIAMOND,
		TOPAZ,
		GARNET,
		ALEXANDRITE,
		ORICHALCUM,
		NORMALGEM,
		RAREGEM,
		DEATH = 300,
		DROP,
		ANTIGRAV,
		REVERSE,
		TREASURE,
		BURST,
		PANIC,
		MIRACLE,
		ALCHEMIST,
		INK,
		SCORE = 400,
		/// <summary>
		/// Becomes 401, one past SCORE. Because of the gaps it is an upper bound, not a member
		/// count.
		/// </summary>
		MAX
	}

	// OBJ用：機材タイプ
	public enum EquipmentType
	{
		/// <summary>
		/// Unlike most enums here, EMPTY is 0, so EQUIP_n has the value n and MAX (31) is one past
		/// EQUIP_30.
		/// </summary>
		EMPTY = 0,
		EQUIP_01 = 1,
		EQUIP_02,
		EQUIP_03,
		EQUIP_04,
		EQUIP_05,
		EQUIP_06,
		EQUIP_07,
		EQUIP_08,
		EQUIP_09,
		EQUIP_10,
		EQUIP_11,
		EQUIP_12,
		EQUIP_13,
		EQUIP_14,
		EQUIP_15,
		EQUIP_16,
		EQUIP_17,
		EQUIP_18,
		EQUIP_19,
		EQUIP_20,
		EQUIP_21,
		EQUIP_22,
		EQUIP_23,
		EQUIP_24,
		EQUIP_25,
		EQUIP_26,
		EQUIP_27,
		EQUIP_28,
		EQUIP_29,
		EQUIP_30,
		MAX = 31
	}

	// OBJ用：相場LV
	public enum EquivalenceLV
	{
		EMPTY = -1,
		/// <summary>
		/// The values are ordinal steps, not amounts: DOLLAR_1 is 0, DOLLAR_1T is 6, DOLLAR_1M is
		/// 13 and DOLLAR_1B is 19.
		/// </summary>
		DOLLAR_1 = 0,
		DOLLAR_5,
		DOLLAR_10,
		DOLLAR_50,
		DOLLAR_100,
		DOLLAR_500,
		DOLLAR_1T,
		DOLLAR_5T,
		DOLLAR_10T,
		DOLLAR_50T,
		DOLLAR_100T,
		DOLLAR_250T,
		DOLLAR_500T,
		DOLLAR_1M,
		DOLLAR_5M,
		DOLLAR_10M,
		DOLLAR_50M,
		DOLLAR_100M,
		DOLLAR_500M,
		DOLLAR_1B
	}

	// OBJ用：Explain
	public enum ExplainType
	{
		EMPTY = -1,
		CLERK_WELCOME = 0,
		CLERK_THANKYOU,
		CLERK_NOTICE,
		CLERK_PURCHASE,
		CLERK_ANNOUNCE,
		CLERK_ADVICE1,
		CLERK_ADVICE2,
		ITEM_AUTOMATA_A,
		ITEM_AUTOMATA_B,
		ITEM_AUTOMATA_C,
		ITEM_AUTOMATA_D,
		ITEM_AUTOMATA_E,
		ITEM_EQUIP_A,
		ITEM_EQUIP_B,
		ITEM_EQUIP_C,
		ITEM_EQUIP_D,
		ITEM_EQUIP_E,
		ITEM_BACKORDERED_D,
		ITEM_BACKORDERED_E,
		UPGRADE_ECOLOGICAL,
		UPGRADE_CAPACITY,
		UPGRADE_GENERATION,
		UPGRADE_ALCHEMY,
	}

	// 値を打消すために必要なフラグ
	public enum ExtraType
	{
		EMPTY = -1,

		// 加算系
		PLUS = 1000,
		MINUS = 1001,
		EXTRA = 1002,

		// 乗算系
		MULTIPLY = 2000,
		FIX = 2001,
		ENCOUNTER = 2002,
		TOUGH = 2003,
		DURABLE = 2004,
		NULLIFY = 2005,
		SEETHROUGH = 2006,
		DELETE = 2007,	// 出現除外に使用

		// タップジョイフラグ
		TJ_OFW = 9000,
		TJ_MOV = 9001,
		/// <summary>
		/// One past TJ_MOV (9001).
		/// </summary>
		MAX = 9002
	}

	//ゲームモード
	public enum GameMode
	{
		EMPTY = -1,
		NORMAL = 0,
		ENDLESS,
		CHALLENGE,
	}

	// ゲームフロー
	public enum GameSequence
	{
		/// <summary>
		/// Values up to EASTEREGG are written out explicitly, which fixes their numbers even if a
		/// member is inserted above them.
		/// </summary>
		INIT_START = 0,
		INIT_SETUP = 1,
		INIT_SDK = 2,
		INIT_INTRO = 3,
		INIT_NET = 4,
		INIT_DATA = 5,
		INIT_END = 6,
		TITLE = 7,
		WAIT = 8,
		PROCESS = 9,
		GAMESTART = 10,
		GAMEPAUSEIN = 11,
		GAMEPAUSEOUT = 12,
		GAMECLEAR = 13,
		GAMERESULT = 14,
		GAMERETRY = 15,
		GAMENEXT = 16,
		GAMEEND = 17,
		GAMEENDSHOPIN = 18,
		TUTORIALWAIT = 19,
		SHAREPROCESS = 20,
		SHAREPROCESSTW = 21,
		SHAREPROCESSFB = 22,
		SHAREPROCESSEP = 23,
		SHOPIN = 24,
		SHOPOUT = 25,
		SHOPWAIT = 26,
		SHOPMENU_POWERUP = 27,
		SHOPMENU_EQUIPMENT = 28,
		SHOPMENU_GEMTRADE = 29,
		SHOPMENU_PURCHASE = 30,
		SHOPMENU_PROCESS = 31,
		SHOPDIALOGPROCESS = 32,
		SHOPBUY = 33,
		SHOPSELECT1 = 34,
		SHOPSELECT2 = 35,
		SHOPEQUIPMENT = 36,
		SHOPTAB01 = 37,
		SHOPTAB02 = 38,
		UPGRADEIN = 39,
		UPGRADEOUT = 40,
		UPGRADEECO = 41,
		UPGRADECAP = 42,
		UPGRADEGEN = 43,
		UPGRADEALC = 44,
		UPGRADEWAIT = 45,
		HOWTOIN = 46,
		HOWTOOUT = 47,
		HOWTOWAIT = 48,
		STAGEIN = 49,
		STAGEOUT = 50,
		STAGEWAIT = 51,
		MISSIONIN = 52,
		MISSIONOUT = 53,
		MISSIONBONUS = 54,
		MISSIONWAIT = 55,
		OPTIONIN = 56,
		OPTIONOUT = 57,
		OPTIONWAIT = 58,
		EXITDIALOGIN = 59,
		EXITDIALOGOUT = 60,
		EXITDIALOGCANCEL = 61,
		EXITDIALOGOK = 62,
		EXITDIALOGWAIT = 63,
		INFORMATIONIN = 64,
		INFORMATIONOUT = 65,
		INFORMATIONOK = 66,
		INFORMATIONWAIT = 67,
		RECHARGEPROCESS = 68,
		RECHARGEIN = 69,
		RECHARGEOUT = 70,
		RECHARGEOK = 71,
		RECHARGECANCEL = 72,
		RECHARGEWAIT = 73,
		RECHARGEWORK = 74,
		RECHARGEOK_MOVIE = 75,
		PRESENTPROCESS = 76,
		PRESENTIN = 77,
		PRESENTOUT = 78,
		PRESENTWAIT = 79,
		STAGEINFOIN = 80,
		STAGEINFOOUT = 81,
		STAGEINFOSTART = 82,
		STAGEINFOWAIT = 83,
		STAGEINFOCANCEL = 84,
		STAGEINFOOK = 85,
		STAGEINFOSHOPIN = 86,
		STAGEINFOBUYONETIMEITEM = 87,		// サブフローに移行したため使用されることはない
		PUKDIALOGPROCESS = 88,
		PUKDIALOGIN = 89,
		PUKDIALOGOUT = 90,
		PUKDIALOGCANCEL = 91,
		PUKDIALOGOK = 92,
		PUKDIALOGWAIT = 93,
		CHANGETRADEMAG = 94,
		EASTEREGG = 95,
		/// <summary>
		/// Implicit numbering resumes here, so GAMERESULTWAIT is 96, PAUSEMENU is 100, GAMESTOPEND
		/// is 111, SHOWTAPJOY is 112 and APP_END is 121.
		/// </summary>
		GAMERESULTWAIT,
		LEADERBOARD,
		ACHIEVEMENT,
		GAMEPAUSEWAIT,
		PAUSEMENU,
		GAMEMISSIONEXIT,
		GAMESHOWSTATUS_TITLE,
		GAMESHOWSTATUS_SHOP,
		CHANGEGAMEMODE,
		CHANGEGAMEMODE_WORK,
		CHANGEGAMEMODE_ENDLESS,
		CHANGEGAMEMODE_CHALLENGE,
		GAMESTARTWAIT,
		GAMESTOP,		//特定ゲームモード用更新停止
		GAMESTOPMINED,	//特定ゲームモード用更新停止(発掘メッセージ表示中)
		GAMESTOPEND,	//特定ゲームモード用更新停止(終了)

		SHOWTAPJOY,
		PRECEDE_TAP,

		PURCHASEIN,
		PURCHASEOUT,
		PURCHASEWAIT,
		CHARACHANGEIN,
		CHARACHANGEOUT,
		CHARACHANGEWAIT,

		INTERSTITIAL_PRE_GAMESTART,

		APP_END,
		/// <summary>
		/// Unlike the other enums, EMPTY is the last member and gets 122, not -1. Code that tests
		/// for "no sequence" must compare by name rather than against -1.
		/// </summary>
		EMPTY
	}

	// OBJ用：石タイプ（鉱石タイプは除く）
	public enum GemType
	{
		EMPTY = -1,
		/// <summary>
		/// The gems run from 0 (RUBY) to 7 (ORICHALCUM). PURCHASE then jumps to 1000, and MAX is
		/// 1001.
		/// </summary>
		RUBY = 0,
		EMERALD,
		SAPPHIRE,
		DIAMOND,
		TOPAZ,
		GARNET,
		ALEXANDRITE,
		ORICHALCUM,
		PURCHASE = 1000,
		MAX = 1001
	}

	// UI用：Info（説明情報）タイプ
	public enum InfoType
	{
		EMPTY = -1,
		BOOT = 0,
		SLEEP,
		GEM,
		BATTERY,
		HARD,
		UNBREAK,
		DEATH,
		DROP,
		INK,
		BURST,
		MIRACLE,
		ALCHEMIST,
		TREASURE,
		ANTIGRAV,
		REVERSE,
		GYRATE,
		PANIC,
		ONETIME00,
		ONETIME01,
		ONETIME02,
		ONETIME03,
		ONETIME04,
		ONETIME05,
	}

	// OBJ用：アイテムタイプ（アクセサリ）
	public enum ItemNameAccessory
	{
		EMPTY = -1,
		NUMBER_01 = 0,
		NUMBER_02,
		NUMBER_03,
		NUMBER_04,
		NUMBER_05,
		MAX = 5
	}

	// OBJ用：アイテムタイプ（自律行動機器）
	public enum ItemNameAutomata
	{
		EMPTY = -1,
		NUMBER_01 = 0,
		NUMBER_02,
		NUMBER_03,
		NUMBER_04,
		NUMBER_05,
		MAX = 5
	}

	// OBJ用：アイテムタイプ（親）
	public enum ItemType
	{
		EMPTY = -1,
		AUTOMATA = 0,
		ACCESSORY,
		MAX = 2
	}

	// UI用：ラベルのカテゴリータイプ
	public enum LabelCategory
	{
		EMPTY = -1,
		GEM_RUBY = 0,
		GEM_EMERALD,
		GEM_SAPPHIRE,
		GEM_PURCHASE,
		GAME_COUNTER,
		GAME_METER,
		GAME_MISSIONTYPE,
		STATUS_POWER,
		STATUS_BATTERY,
		STATUS_ALCHEMY,
		STATUS_EQUIPMENT,
		PAUSE_POWER,
		PAUSE_BATTERY,
		PAUSE_ALCHEMY,
		PAUSE_EQUIPMENT,
		SHOP_POWER,
		SHOP_BATTERY,
		SHOP_ALCHEMY,
	}

	// UI用：メッセージタイプ
	public enum MessType
	{
		/// <summary>
		/// There is no EMPTY member, so the default value 0 is SHORTED.
		/// </summary>
		SHORTED = 0,// 電力切れ
		DIED,		// 壊れました
		MISSION,	// ミッション達成
		BONUSTIME,	// ボーナスタイム
	}

	// ミッションタイプ
	public enum MissionType
	{
		EMPTY = -1,
		BREAKCOUNT = 0,
		DEPTHLV,
		BURST,
		DOLLAR,
		ALLGEM,
		METER,
		GEM,
		/// <summary>
		/// The gem entries keep the order used by GemType, offset by 7: RUBY is 7 and ORICHALCUM is
		/// 14.
		/// </summary>
		RUBY,
		EMERALD,
		SAPPHIRE,
		DIAMOND,
		TOPAZ,
		GARNET,
		ALEXANDRITE,
		ORICHALCUM,
		/// <summary>
		/// Becomes 15, one past ORICHALCUM.
		/// </summary>
		GEMMAX
	}

	// OBJ用：ナンバータイプ（数字）
	public enum NumCategory
	{
		EMPTY = -1,
		JEWEL = 0,
		DOLLAR,
		LEVEL,
		GEM_A,
		GEM_B,
		GEM_C,
		GEM_D,
		GEM_E,
		GEM_F,
		GEM_G,
		GEM_H,
		MISSION_NUMBER,
		MISSION_PERCENT,
		BATTERY_COUNT,
		BATTERY_MAXCOUNT,
		STATUS_POWER,
		STATUS_BATTERY,
		STATUS_ALCHEMY,
		MISSION_INFO_NUMBER,
		DEPTH_INT,
		DEPTH_DEC,
		TRADEMAG,
		MISSION_REST,
		INFO_MISSIONLEVEL,
		INFO_RESULTSCORE,
		INFO_RATESCORE,
		STATUS_POWER_MAIN,
		STATUS_BATTERY_MAIN,
		STATUS_ALCHEMY_MAIN,
		INFO_HIGHSCORE,
		GAME_HIGHSCORE,
		PUKPRICE_POWER,
		PUKPRICE_BATTERY,
		PUKPRICE_ALCHEMY,
		/// <summary>
		/// Becomes 34, one past PUKPRICE_ALCHEMY (33).
		/// </summary>
		MAX
	}

	// OBJ用：ナンバータイプカラー
	public enum NumColor
	{
		/// <summary>
		/// EMPTY is 99 here, and -1 is the real color LIGHTGRAY, so this enum does not follow the
		/// -1-means-empty pattern.
		/// </summary>
		EMPTY = 99,
		LIGHTGRAY = -1,
		WHITE = 0,
		GRAY,
		RED,
		ORANGE,
		YELLOW,
		GREEN,
		BLUE,
		PURPLE,
		SILVER,
		GOLD,
		BRIGHTYELLOW,
		LIME,
		DARKRED,
	}

	// OBJ用：数値タイプ
	public enum NumType
	{
		SMALL = 0,
		MIDDLE,
		LARGE,
		XSMALL,
		MLARGE,
		JEWELICON,
		HYPHEN,
		XS_HYPHEN,
		PLUS,
		SLASH,
		RATE,
		S_PLUS,
		S_MINUS,
		S_TIMES,
		DOLLAR,
		LV,
		PERCENT,
		L_RUBY,
		L_EMERALD,
		L_SAPPHIRE,
		L_ORICHALCUM,
		L_PLUS,
		GEM,
		RUBY,
		EMERALD,
		SAPPHIRE,
		DIAMOND,
		TOPAZ,
		GARNET,
		ALEXANDRITE,
		ORICHALCUM,
		XS_GEM,
		XS_RUBY,
		XS_EMERALD,
		XS_SAPPHIRE,
		/// <summary>
		/// Becomes 35, one past XS_SAPPHIRE (34).
		/// </summary>
		MAX
	}

	// 専用アイテム
	public enum OnetimeName
	{
		EMPTY = -1,
		/// <summary>
		/// Makingdo follows EMPTY and gets 0, so the six items run 0 to 5 and MAX is 6.
		/// </summary>
		Makingdo,
		Persistence,
		Filtering,
		Oracle,
		Pandra,
		Snowman,
		MAX,
	}

	// OBJ用：ポップアップ
	public enum PopupCategory
	{
		EMPTY = -1,
		HOWTO = 0,
		CREDIT,
		MISSION,
		EXITDIALOG,
		PUKDIALOG,
		OPTION,
		INFORMATION,
		STAGE,
		STAGEINFO,
		RECHARGE,
		LOADING,
		PURCHASE,
		CHARACHANGE,
		/// <summary>
		/// Becomes 13, one past CHARACHANGE (12).
		/// </summary>
		MAX
	}

	//ストアタイプ
	public enum PowerUpType {
		EMPTY = -1,
		POWER = 0,
		BATTERY,
		ALCHEMY,
		/// <summary>
		/// Becomes 3, the number of stats.
		/// </summary>
		MAX
	}

	// プレゼント初期化
	public enum PresentProcess
	{
		EMPTY = -1,
		/// <summary>
		/// Implicitly 0 because it follows EMPTY = -1. TRY is 1, SUCCESS is 2 and PREPARATION is 3.
		/// </summary>
		SHOW,
		TRY,
		SUCCESS,
		PREPARATION
	}


	// 報酬リスト
	public enum RewardProcess
	{
		/// <summary>
		/// Here the empty value is 0, not -1, so a default-initialized field reads as Empty.
		/// </summary>
		Empty = 0,
		Continue = 1,
		Present = 2
	}

	// ロックタイプ用：石カテゴリ				//数値は無敵モードで使用
	public enum RockCategory
	{
		EMPTY = -99,
		/// <summary>
		/// MINED is -1, so a negative value means either empty (-99) or already mined.
		/// </summary>
		MINED = -1,
		PLAIN = 0,
		JEWEL = 1,
		DEATH = 2,
		UNIQUE = 3,
		OTHER = 4,
		GOAL = 5,
		MAX = 6
	}


	// ロックタイプ：石タイプ
	public enum RockType
	{
		EMPTY = -99,

		NORMAL = 0,
		ORE = 1,

		/// <summary>
		/// GEM and GEMMAX bracket the gem kinds (RUBY 3 to ORICHALCUM 10), and HELPITEM and
		/// HELPITEMMAX bracket the helper items (13 and 14), so membership can be tested as a range
		/// between the markers.
		/// </summary>
		GEM = 2,
		RUBY = 3,
		EMERALD = 4,
		SAPPHIRE = 5,
		DIAMOND = 6,
		TOPAZ = 7,
		GARNET = 8,
		ALEXANDRITE = 9,
		ORICHALCUM = 10,
		GEMMAX = 11,

		HELPITEM = 12,
		FASTCHARGER = 13,
		MEGABATTERY = 14,
		HELPITEMMAX = 15,

		WATER = 16,
		UNBREAK = 17,

		SPECIAL = 18,
		GEMSPECIAL = 19,
		MIRACLE = 20,
		ALCHEMIST = 21,
		DROP = 22,
		REVERSE = 23,
		ANTIGRAV = 24,
		GYRATE = 25,
		PANIC = 26,

		INK = 27,
		PETROLEUM = 28,
		RANDOM = 29,

		/// <summary>
		/// PURCHASE is 1003 here, while GemType.PURCHASE is 1000, so the two enums cannot be cast
		/// into each other for this member.
		/// </summary>
		PURCHASE = 1003,
		MAX = 1004
	}

	// OBJ用：ScoreBoard
	public enum ScoreBoardType
	{
		EMPTY = -1,
		RESULT = 0,
		PAUSE
	}
	
	// ストアタイプ
	public enum ShopType
	{
		EMPTY = -1,
		/// <summary>
		/// GEM is 1, and the other shop kinds are spaced by thousands.
		/// </summary>
		GEM = 1,
		STATUS = 1000,
		EQUIP = 2000,
		TRADE = 3000,
		PURCHASE = 4000,
		ONETIME = 5000,
	}

	// UI用：背景タイプ
	public enum StageBGType
	{
		EMPTY = -1,
		HEADER = 0,
		CELL,
		FOOTER,
		MAP,
		MAX
	}

	// ミッションゲージマスク
	public enum TargetType
	{
		EMPTY = -1,
		/// <summary>
		/// Each hundred is one target family: for example GEM_BANK is 504 in the 500s gem family,
		/// and LEVELCLEAR is 901.
		/// </summary>
		WORK = 101,
		ENDLESS = 201,
		ENDLESS_METER = 202,
		ENDLESS_SCORE = 203,
		METER = 301,
		METER_ONCE = 302,				// 未使用
		METER_ONCE_E1 = 303,			// 未使用
		XELL = 401,
		XELL_ONCE = 402,				// 未使用
		XELL_ONCE_E1 = 403,				// 未使用
		GEM = 501,
		GEM_ONCE = 502,					// 未使用
		GEM_ONCE_E1 = 503,				// 未使用
		GEM_BANK = 504,
		BURST = 601,
		BURST_ONCE = 602,				// 未使用
		SCORE = 701,					// 未使用
		SCORE_ONCE = 702,				// 未使用
		SCORE_JUST = 703,
		BUY = 801,
		TRADE = 802,
		STATUS = 803,
		STATUS_P = 804,
		STATUS_B = 805,
		STATUS_A = 806,
		TRADE_TOTAL = 807,
		LEVELCLEAR = 901,				// MSTミッションタイプ集合.ステージ番号
		UNLOCK_CHARA = 1001,
		RESULTSHARE = 1101,				// MSTミッションタイプ集合.ステージ番号
		SENDSCORE = 1201,
	}

	// チュートリアルモード
	public enum TutorialMode
	{
		EMPTY = -1,
		FIRST = 0,
		WORK,
		SHOP,
		CHARACHANGE,
		ONETIME,
		ENDLESS,
		MODECHANGE,
		CHALLENGE
	}

	// チュートリアルシーケンス
	public enum TutorialSequence
	{
		EMPTY = -1,
		INIT = 0,
		START,
		NEXT,
		WAIT,
		NEXTSTEP,
		FINISH,
		DIALOG_2
	}

	// OBJ用：解放タイプ
	public enum UnlockType
	{
		EMPTY = -1,
		/// <summary>
		/// MAP_1 is 0 and MAP_20 is 19, so MAP_MAX is 20 and the non-map unlocks start at GEMCOUNT,
		/// which is 21.
		/// </summary>
		MAP_1,
		MAP_2,
		MAP_3,
		MAP_4,
		MAP_5,
		MAP_6,
		MAP_7,
		MAP_8,
		MAP_9,
		MAP_10,
		MAP_11,
		MAP_12,
		MAP_13,
		MAP_14,
		MAP_15,
		MAP_16,
		MAP_17,
		MAP_18,
		MAP_19,
		MAP_20,
		MAP_MAX,
		GEMCOUNT,
		BURST,
		BONUSTIME,
		SHOP,
		ENDLESS,
		CHALLENGE,
		SHOP_F,
		ENDLESS_F,
		FIRST,
		FIRST_F,
		CHARACHANGE,
		ONETIMEITEM
	}

	//アップグレードタイプ
	public enum UpgradeType {
		EMPTY = -1,
		/// <summary>
		/// The four upgrades are numbered 0 to 3, and MAX is 4.
		/// </summary>
		UPG_ECOLOGICAL = 0,//消費電力
		UPG_CAPACITY, //バッテリー容量
		UPG_GENERATION, //発電力
		UPG_ALCHEMY,//錬成力
		MAX
	}
}
