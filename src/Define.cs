// 定数定義
public static class Define
{
	// バージョン
	public const int CURRENT_VERSION = 1;
	public const string CURRENT_VERSION_LABEL = "1.0.0";
	public const int STORAGE_VRESION = 1;
	public const string DIR_PLATFORM = "android";
	public const string APP_STORE_ID = "com.example.app";

	// 言語（Localization.csvの見出しと同じ）
	public const string EN_US = "English";
	public const string JA = "Japanese";
	public const string ZH_CN = "ChineseSimplified";
	public const string ZH_TW = "ChineseTraditional";
	public const string KO = "Korean";
	public const string FR = "French";
	public const string DE = "German";
	public const string ES = "Spanish";
	public const string PT = "Portuguese";
	public const string RU = "Russian";
	public const string TH = "Thai";

	// URL（{0}は言語）
	public const string URL_FAQ = "https://support.example/{0}/faq";
	public const string URL_KAKIN = "https://support.example/{0}/billing";
	public const string URL_KIYAKU = "https://support.example/{0}/terms";
	public const string URL_PRIVACY = "https://support.example/{0}/privacy";
	public const string URL_SIKIN = "https://support.example/{0}/funds";
	public const string URL_TOKUTEI = "https://support.example/{0}/commerce";

	/// <summary>
	/// Built on each call by appending DIR_PLATFORM, so the footer follows that constant. It begins
	/// with a space, so it can go straight after other share text.
	/// </summary>
	public static string SHARE_FOOTER() {
		return " #mining https://game.example/" + DIR_PLATFORM;
	}

	// デバッグ
	public const bool DEBUG = false;
	public const bool DEBUG_ALLCHARA = false;
	public const bool DEBUG_BADGE_RESET = false;
	public const bool DEBUG_BADGE_RESET_2 = false;
	public const bool DEBUG_BADGE_RESET_3 = false;
	public const bool DEBUG_BADGE_RESET_4 = false;
	public const bool DEBUG_CHARACTER_RESET = false;
	public const bool DEBUG_DUMMY_OFFLINE = false;
	public const bool DEBUG_FIRSTGAMEOVER_RESET = false;
	public const bool DEBUG_FORCE_EXCHANGE = false;
	public const bool DEBUG_FORCE_FIRSTGAMEOVER = false;
	public const bool DEBUG_FORCE_REVIEW = false;
	public const bool DEBUG_GEMMAX = false;
	public const bool DEBUG_GEMRESET = false;
	public const bool DEBUG_ITEM_RESET = false;
	public const bool DEBUG_MISSION_RESET = false;
	public const bool DEBUG_POWERUP_RESET = false;
	public const bool DEBUG_RESERVATION_FAST = false;
	public const bool DEBUG_SKIP_NET = false;
	public const bool DEBUG_STORAGE_RESET = false;
	public const bool DEBUG_TAPJOY = false;
	public const int DEBUG_VERSIONTEST = -1;
	// DebugSceneで切り替える
	public static bool DEBUG_EASYMISSION = false;
	public static bool DEBUG_SLOW_MODE = false;
	public static bool DEBUG_MOVIEAD_TAPJOY = false;
	public static bool DEBUG_MOVIEAD_ADFURIKUN = false;
	public static bool DEBUG_MOVIEAD_ADCOLONY = false;

	// 機能
	public const bool USE_ADFURIKUN_MOVIE_REWARD = false;
	public const bool USE_ADMOB = true;
	public const bool USE_ALLSAVE = false;
	public const bool USE_FIXICON = false;
	public const bool USE_INTRO_BGM = true;
	public const bool USE_SCENE_SPLASH = true;
	public const bool USE_SHORT_INTRO = false;

	// 盤面
	public const int BG_MAX = 8;
	/// <summary>
	/// GameManager uses column 0 as the left side and column ROCK_MAX_X - 1 as the right. Rocks sit
	/// at ROCK_MERGIN_WID * (x * 2 - 1), which gives -20 and +20.
	/// </summary>
	public const int ROCK_MAX_X = 2;
	public const int ROCK_MAX_Y = 8;
	/// <summary>
	/// The rock grid is ROCK_MAX_Y + ROCK_MAX_Y_OFFSET = 10 rows tall. Its first ROCK_MAX_Y_OFFSET
	/// rows start mined each time the field is rebuilt.
	/// </summary>
	public const int ROCK_MAX_Y_OFFSET = 2;
	/// <summary>
	/// UpdateWall places a collider only for x below ROCKCOL_MAX_X and y below ROCKCOL_MAX_Y +
	/// ROCK_MAX_Y_OFFSET. With these equal to the rock bounds, every rock gets one.
	/// </summary>
	public const int ROCKCOL_MAX_X = 2;
	public const int ROCKCOL_MAX_Y = 8;
	public const int WALLCOL_MAX_X = 2;
	public const int WALLCOL_MAX_Y = 8;
	public const float ROCK_MERGIN_WID = 20f;
	/// <summary>
	/// One rock row is 2 * ROCK_MERGIN_HEI = 40 units tall. ScrollRock moves the scroll target by
	/// this much per row, and each background tile is placed 40 units below the one before.
	/// </summary>
	public const float ROCK_MERGIN_HEI = 20f;
	public const float AUTOMATA_1ST_POSITION_X = 0f;
	public const float AUTOMATA_1ST_POSITION_Y = 40f;
	public const int DIRECTION_RIGHT = 1;
	public const float TAPSTACK_ENABLE_TIME = 0.5f;

	// キャラクター
	public const int AUTOMATA_UNLOCK_CLOSE = 0;
	/// <summary>
	/// GameCenter.UnlockCheck treats every state other than AUTOMATA_UNLOCK_CLOSE as unlocked, so
	/// both OPEN and NEW count.
	/// </summary>
	public const int AUTOMATA_UNLOCK_OPEN = 1;
	public const int AUTOMATA_UNLOCK_NEW = 2;
	public const int NEXT_CHARACTER = 5;
	// Consts.AutomataStatus順（MAXの枠は使われない）
	public static readonly AnimationStatus[] CHARA_ANIMATIONS = {
		new AnimationStatus("-WAIT", 2, false),
		new AnimationStatus("-STANDBY", 2, false),
		new AnimationStatus("-HOLD", 1, false),
		new AnimationStatus("-MINE", 4, true),
		new AnimationStatus("-DOWN", 3, true),
		new AnimationStatus("-ATTACK", 4, true),
		new AnimationStatus("-WAIT", 2, false),
		new AnimationStatus("-SELECT", 2, false),
		new AnimationStatus("-LAND", 1, true),
	};

	// 桁数・上限
	public const int GEM_DIGIT = 5;
	/// <summary>
	/// Both gem caps, 99999, are the largest values that fit in GEM_DIGIT (five) digits.
	/// </summary>
	public const int NGEM_MAX = 99999;
	public const int PGEM_MAX = 99999;
	public const int SCORE_DIGIT = 10;
	/// <summary>
	/// Ten nines is the largest SCORE_DIGIT-digit value, and GameManager.GetFinalScore clamps the
	/// play's score to it. It is above int.MaxValue, so it needs a long.
	/// </summary>
	public const long SCORE_MAX = 9999999999L;
	/// <summary>
	/// Depth is counted in tenths of a metre, shown as an integer part of up to five digits and a
	/// decimal part of one. For example, 137 tenths shows as 13 and 7.
	/// </summary>
	public const int DEPTH_INT_DIGIT = 5;
	public const int DEPTH_DEC_DIGIT = 1;
	public const int NUM_MAX_DIGIT_REST = 3;
	public const int NUM_MAX_DIGIT_STAGE = 3;
	public const int PROGRESS_MAX = 8;
	// Consts.NumCategory順
	public static readonly int[] NUM_MAX_DIGIT_MAIN = {
		7, 12, 3, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT, GEM_DIGIT,	// JEWEL..GEM_H
		3, 3, 3, 3, 3, 3, 3, 9,				// MISSION_NUMBER..MISSION_INFO_NUMBER
		DEPTH_INT_DIGIT, DEPTH_DEC_DIGIT, 3, NUM_MAX_DIGIT_REST, 3,
		SCORE_DIGIT, SCORE_DIGIT, 3, 3, 3, SCORE_DIGIT, SCORE_DIGIT,	// INFO_RESULTSCORE..GAME_HIGHSCORE
		5, 5, 5,							// PUKPRICE
	};
	// Consts.ButtonCategory 0..21順
	public static readonly int[] BUTTON_COUNTS = {
		1, 3, 3, 3, 4, 3, 5, 11, 5, 3, 5,	// PURCHASE..MISSION_INFORMATION
		1, 5, 7, 3, 4, 1, 3, 5, 5, 5, 2,	// GAME..SHOP_DIALOG
	};

	// ステージ
	public const int STAGE_COUNT = 10;
	// Consts.UnlockType順：解放されるクリアステージ数
	public static readonly int[] UNLOCK_LV = {
		0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200,	// MAP_1..MAP_MAX
		1, 3, 5, 2, 10, 20, 2, 10, 1, 1, 4, 6,	// GEMCOUNT..ONETIMEITEM
	};
	// エンドレスLV1..5（LVnはn番目の値のステージ数で解放）、ボーナス率はLV添字
	public static readonly int[] ENDLESS_UNLOCK_MISSIONCOUNT = { 10, 12, 14, 16, 18 };
	/// <summary>
	/// There are six entries while endless LVs run 1 to 5, so an LV from 0 through 5 used directly
	/// as an index stays in range.
	/// </summary>
	public static readonly float[] ENDLESSBONUS_OFFSET = { 0.1f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };

	// ショップ
	public static readonly int[] PUK_BASE = { 10, 10, 10 };
	// Consts.ClerkType順
	public static readonly string[] CLERK_EXPLAINS = {
		"CLERK-WELCOME", "CLERK-THANKYOU", "CLERK-STATUS", "CLERK-EQUIP", "CLERK-TRADE",
		"CLERK-PURCHASE", "CLERK-POWER", "CLERK-BATTERY", "CLERK-ALCHEMY",
	};
	// 石番号（RockType-3）順、1000は課金石
	public static readonly string[] GEM_NAMES = GemNames();
	/// <summary>
	/// Fills slots 0 to 7 with "GEM-NAME-" plus the key at the same position, so slot 3 reads key
	/// "4" and slot 7 reads key "3". Slot 1000 shares key "3" with slot 7. Slots 8 to 999 stay
	/// null, so an index there yields null.
	/// </summary>
	static string[] GemNames() {
		// The array is sized 1001 so that index 1000 is valid.
		string[] names = new string[1001];
		string[] keys = { "0", "1", "2", "4", "5", "6", "7", "3" };
		for (int i = 0; i < keys.Length; i++) {
			names[i] = "GEM-NAME-" + keys[i];
		}
		names[1000] = "GEM-NAME-3";
		return names;
	}

	// ボーナス・評価
	public const int VERSION_UPGRADE_BONUS_N = 100;
	public const int VERSION_UPGRADE_BONUS_P = 5;
	public const int REVIEW_INTERVAL_WORK = 10;
	public const int REVIEW_INTERVAL_ENDLESS = 5;
}
