/*
 * Builds an on-screen debug panel that reads and rewrites the game's save data. Start creates
 * three storage objects, loads them, and parses the stage, character and unlock CSV tables into
 * arrays. OnGUI then draws every control on a fixed 640x960 canvas scaled to the real screen. Each
 * button writes straight to storage or flips static Define flags. The work-clear and
 * character-unlock helpers read the missions and characters arrays that Start fills. Pressing
 * Return Game or Escape loads the main scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DebugScene : MonoBehaviour 
{
	/// <summary>
	/// Virtual canvas size in GUI units; OnGUI scales this to the real screen and lays out every
	/// rectangle against it.
	/// </summary>
	private const int WIDTH = 640;
	private const int HEIGHT = 960;
	/// <summary>
	/// Seconds of real time after Start during which only the title is drawn and no buttons are
	/// shown.
	/// </summary>
	private const float START_WAIT = 1f;

	public SoundManager soundManager = null;

	private Storage storage = null;
	private StorageMission storageM = null;
	private StorageItem storageI = null;

	/// <summary>
	/// Jagged table: the outer index is the CSV "id" column, and the inner array holds that id's
	/// rows in file order.
	/// </summary>
	private MissionStageData[][] missions = null;
	private MissionStageData currentMission = default(MissionStageData);
	private Character[] characters = null;
	private Unlock[] unlocks = null;

	/// <summary>
	/// missionNow is the 1-based level shown by the slider; missionMax counts every mission row
	/// kept across all pages.
	/// </summary>
	private int missionNow = 1;
	private int missionMax = 1;

	/// <summary>
	/// Read against Time.realtimeSinceStartup, so the START_WAIT delay ignores Time.timeScale.
	/// </summary>
	private float startTime;

	void Awake()
	{
		// Replaces any value assigned in the inspector with the SoundManager on this same
		// GameObject.
		soundManager = GetComponent<SoundManager>();
	}

	void Start() 
	{
		storage = new Storage();
		storage.MasterLoad();

		storageM = new StorageMission();
		storageM.MasterLoad();

		storageI = new StorageItem();
		storageI.MasterLoad();

		// The first pass keeps only rows whose version is at or below the unlocked mission
		// version. For those rows it counts entries per id and sets page to the highest id plus
		// one. Example: ids 0,0,1 give counts [2,1] and page 2. counts grows by one entry per new
		// id, so ids are expected to ascend from 0 without gaps.
		using (CSVLoader missionLoader = new CSVLoader("CSV/stage")) {
			List<Dictionary<string, System.Object>> missionLoad = missionLoader.convert();
			
			int page = 0;
			List<int> counts = new List<int>();
			foreach (Dictionary<string, System.Object> param in missionLoad) {
				System.Object tmp_value;
				param.TryGetValue("version", out tmp_value);
				int version = Convert.ToInt32(tmp_value);
				if (version <= storage.LoadUnlockMission()) {
					param.TryGetValue("id", out tmp_value);
					int id = Convert.ToInt32(tmp_value);
					if (page < id + 1) {
						page = id + 1;
					}
					if (counts.Count <= id) {
						counts.Add(1);
					}
					else {
						counts[id]++;
					}
				}
			}

			Debug.Log("page = " + counts.Count);
			missions = new MissionStageData[page][];
			for (int i = 0; i < page; i++) {
				missions[i] = new MissionStageData[counts[i]];
			}

			currentMission = new MissionStageData(0);
			
			// The second pass fills the slots sized above. nowCount restarts whenever the id
			// changes, so each id's rows must be contiguous, or later rows overwrite earlier
			// slots.
			int nowID = -99;
			int nowCount = 0;
			missionMax = 0;
			foreach (Dictionary<string, System.Object> param in missionLoad) {
				System.Object tmp_value;
				param.TryGetValue("version", out tmp_value);
				int version = Convert.ToInt32(tmp_value);
				if (version <= storage.LoadUnlockMission()) {
					tmp_value = -99;
					param.TryGetValue("id", out tmp_value);
					int id = Convert.ToInt32(tmp_value);
					if (nowID != id) {
						nowID = id;
						nowCount = 0;
					}
					missions[nowID][nowCount] = new MissionStageData(param);
					missionMax++;
					nowCount++;
				}
			}
		}

		using (CSVLoader characterLoader = new CSVLoader("CSV/character")) {
			List<Dictionary<string, System.Object>> characterLoad = characterLoader.convert();
			
			// The array is sized to every row, but rows with a negative or missing id are skipped,
			// and the array is cut to the rows kept.
			characters = new Character[characterLoad.Count];
			int chara = 0;
			foreach (Dictionary<string, System.Object> param in characterLoad) {
				System.Object tmp_id;
				if (!param.TryGetValue("id", out tmp_id)) tmp_id = -99;
				int id = Convert.ToInt32(tmp_id);
				if (id >= 0) {
					characters[chara] = new Character(param);
					chara++;
				}
			}
			Array.Resize(ref characters, chara);
		}
		
		using (CSVLoader unlockLoader = new CSVLoader("CSV/unlock")) {
			List<Dictionary<string, System.Object>> unlockLoad = unlockLoader.convert();
			
			// "lv" is 1-based, and rows whose lv is below 1 are skipped. The array keeps its full
			// length, so any skipped rows leave null entries at the end.
			unlocks = new Unlock[unlockLoad.Count];
			int unlock = 0;
			foreach (Dictionary<string, System.Object> param in unlockLoad) {
				System.Object tmp_id = -99;
				param.TryGetValue("lv", out tmp_id);
				int id = Convert.ToInt32(tmp_id) - 1;
				if (id >= 0) {
					unlocks[unlock] = new Unlock(param);
					unlock++;
				}
			}
		}
		
		// Starts the endless-mode game audio as background sound for the debug scene.
		soundManager.PlayGame(Consts.GameMode.ENDLESS, 0f);
		
		startTime = Time.realtimeSinceStartup;
	}

	private GUIStyle Style(int size)
	{
		return Style (size, Color.white);
	}
	
	/// <summary>
	/// Creates a new GUIStyle on every call, and OnGUI calls this on every GUI event.
	/// </summary>
	private GUIStyle Style(int size, Color color)
	{
		GUIStyle guiStyle = new GUIStyle ();
		guiStyle.fontSize = size;
		guiStyle.normal.textColor = color;
		return guiStyle;
	}
	
	/// <summary>
	/// IMGUI runs this several times per frame, once per layout or input event. x and y act as a
	/// cursor that is moved down the canvas section by section.
	/// </summary>
	void OnGUI()
	{
		// 座標スケール計算
		float scaleW = Screen.width / (float)WIDTH;
		// Example: a 1080x1920 screen gives scaleW 1.6875 and scaleH 2.0. The two axes are scaled
		// separately, so other aspect ratios stretch the layout.
		float scaleH = Screen.height / (float)HEIGHT;
				
		// 座標変換行列を作成
		GUI.matrix = Matrix4x4.Scale(new Vector3(scaleW, scaleH, 1f));
		
		int x = 40;
		int y = 20;
		int width = WIDTH;
		int height = 40;
		GUI.Label(new Rect(x, y, width, height), "デバッグシーンへようこそ！！", Style (40));

		if (Time.realtimeSinceStartup - startTime < START_WAIT) {
			return;
		}

		x = 0;
		y += height + 20;
		// 4 / 2 is integer division, so each half-width button column is 318 units wide, and the
		// second column starts at x = 322.
		width = WIDTH / 2 - 4 / 2;
		height = 40;
		// Wipes every store, including the user ID and access keys.
		if (GUI.Button(new Rect(x + 20, y, width - 40, height), "Clear Save Data")) {
			soundManager.PlayCancel();

			storage.Reset();
			storage.ResetTemp();
			storageM.Reset();
			storageI.Reset();
			EasyStorage.Reset();
		}

		x = width + 4;
		width = WIDTH / 2 - 4 / 2;
		height = 40;
		if (GUI.Button(new Rect(x + 20, y, width - 40, height), "Clear Save Data（IDそのまま）")) {
			soundManager.PlayCancel();

			// The three identity values are read before the reset wipes them. They are then
			// written back and persisted with MasterSave, so only game progress is cleared.
			string id = storage.LoadUserID();
			string accessCode = storage.LoadAccessCode();
			string secretKey = storage.LoadSecretKey();

			storage.Reset();
			storage.ResetTemp();
			storageM.Reset();
			storageI.Reset();
			EasyStorage.Reset();
			Debug.Log(id);
			storage.SaveUserID(id);
			storage.SaveAccessCode(accessCode);
			storage.SaveSecretKey(secretKey);
			storage.MasterSave();
		}
		
		x = 0;
		y += height + 10;
		width = WIDTH;
		height = 110;
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Gem");
		GUI.Label (new Rect(x + 40, y + 20, width, height), "RUBY: " + storage.LoadGem(Consts.RockType.RUBY)
		                   + ", EMERALD: " + storage.LoadGem(Consts.RockType.EMERALD)
		                   + ", SAPPHIRE: " + storage.LoadGem(Consts.RockType.SAPPHIRE)
		                   + "\nORICHALCUM: " + storage.LoadGem(Consts.RockType.ORICHALCUM)
		                   + ", LOCAL ORICHALCUM: " + storage.LoadLocalOrichalcum());

		// Plays a sound, then calls MaxGem, which writes the gem values and saves.
		if (GUI.Button(new Rect(x + 40, y + 60, width - 80, 40), "Max Jem")) {
			soundManager.PlayRegi(0f);

			MaxGem();
		}

		x = 0;
		y += height + 10;
		width = WIDTH;
		height = 90;
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Debug Mode");
		GUI.Label (new Rect(x + 40, y + 20, width, height), "Easy Mode: " + (Define.DEBUG_EASYMISSION ? "ON" : "OFF"));
		width = 270;
		// Each toggle flips a static flag in Define. The flag lives in memory only and is not
		// written to storage here.
		if (GUI.Button(new Rect(x + 40, y + 40, width, 40), "Easy Mode " + (Define.DEBUG_EASYMISSION ? "ON → OFF" : "OFF → ON"))) {
			Define.DEBUG_EASYMISSION = !Define.DEBUG_EASYMISSION;
			if (Define.DEBUG_EASYMISSION) {
				soundManager.PlayOK();
			} else {
				soundManager.PlayNot();
			}
		}
		GUI.Label (new Rect(x + 40 + width + 20, y + 20, width, height), "Slow Mode: " + (Define.DEBUG_SLOW_MODE ? "ON" : "OFF"));
		if (GUI.Button(new Rect(x + 40 + width + 20, y + 40, width, 40), "Slow Mode " + (Define.DEBUG_SLOW_MODE ? "ON → OFF" : "OFF → ON"))) {
			Define.DEBUG_SLOW_MODE = !Define.DEBUG_SLOW_MODE;
			if (Define.DEBUG_SLOW_MODE) {
				soundManager.PlayOK();
			} else {
				soundManager.PlayNot();
			}
		}

		x = 0;
		y += height + 10;
		width = WIDTH;
		height = 120;
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Work");
		GUI.Label (new Rect(x + 50, y + 20, width, height), "Now Work Level: " + missionNow + ", Star: " + GetWorkStar(missionNow) + ", Score: " + GetWorkScore(missionNow));
		// The slider returns a float that the cast truncates. Its range runs from 1 to missionMax.
		missionNow = (int)GUI.HorizontalSlider (new Rect(x + 40, y + 50, width - 80, 20), missionNow, 1, missionMax);
		x += 40;
		y += 70;
		width = 173;
		height = 40;
		// After a clear, the slider moves to the next level and wraps back to 1 once it reaches
		// missionMax.
		if (GUI.Button(new Rect(x, y, width, height), "Clear Work ★☆☆")) {
			soundManager.PlayClear();
			ClearWork(missionNow, 1);
			missionNow++;
			if (missionNow >= missionMax) {
				missionNow = 1;
			}
		}
		x += width + 20;
		if (GUI.Button (new Rect (x, y, width, height), "Clear Work ★★☆")) {
			soundManager.PlayClear();
			ClearWork(missionNow, 2);
			missionNow++;
			if (missionNow >= missionMax) {
				missionNow = 1;
			}
		}
		x += width + 20;
		if (GUI.Button(new Rect(x, y, width, height), "Clear Work ★★★")) {
			soundManager.PlayClear();
			ClearWork(missionNow, 3);
			missionNow++;
			if (missionNow >= missionMax) {
				missionNow = 1;
			}
		}
		
		x = 0;
		x = 0;
		y += height + 10 + 10;
		width = WIDTH;
		height = 80;
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Character");
		if (GUI.Button(new Rect(x + 40, y + 30, width - 80, 40), "Unlock All Character")) {
			soundManager.PlayMiracle();
			UnlockAllCharacter();
		}

		x = 0;
		y += height + 10;
		width = WIDTH;
		height = 80;
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Language Settings - " + EasyStorage.LoadLanguage());
		
		// (640 - 40 - 50) / 11 = 50 units per button. With a 55-unit stride, the eleventh button
		// spans x = 570 to 620.
		int lw = (width - 40 - 50) / 11;
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 0, y + 30, lw, 40), "JA")) {
			Localization.language = Define.JA;
			// Each language button sets the live language and saves the same value, so the choice
			// takes effect now and survives restart.
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 1, y + 30, lw, 40), "EN")) {
			Localization.language = Define.EN_US;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 2, y + 30, lw, 40), "ES")) {
			Localization.language = Define.ES;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 3, y + 30, lw, 40), "CN")) {
			Localization.language = Define.ZH_CN;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 4, y + 30, lw, 40), "TW")) {
			Localization.language = Define.ZH_TW;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 5, y + 30, lw, 40), "FR")) {
			Localization.language = Define.FR;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 6, y + 30, lw, 40), "RU")) {
			Localization.language = Define.RU;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 7, y + 30, lw, 40), "DE")) {
			Localization.language = Define.DE;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 8, y + 30, lw, 40), "KO")) {
			Localization.language = Define.KO;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 9, y + 30, lw, 40), "PT")) {
			Localization.language = Define.PT;
			EasyStorage.SaveLanguage(Localization.language);
		}
		if (GUI.Button (new Rect(x + 20 + (lw + 5) * 10, y + 30, lw, 40), "TH")) {
			Localization.language = Define.TH;
			EasyStorage.SaveLanguage(Localization.language);
		}

		x = 0;
		y += height + 10;
		width = WIDTH;
		height = 80;
		// The label shows the first flag found set, checked in the order the three flags are
		// written here.
		string movieAd = Define.DEBUG_MOVIEAD_TAPJOY ? "Tapjoy" : (Define.DEBUG_MOVIEAD_ADFURIKUN ? "Adfurikun" : (Define.DEBUG_MOVIEAD_ADCOLONY ? "AdColony" : "---"));
		GUI.Box (new Rect(x + 20, y, width - 40, height), "MovieAds " + movieAd);

		x += 40;
		y += 30;
		width = 173;
		height = 40;

		// Switching any provider flips it and clears the other two, so at most one of the three
		// flags is ever on.
		if (GUI.Button (new Rect (x, y, width, height), "Tapjoy " + (Define.DEBUG_MOVIEAD_TAPJOY ? "ON → OFF" : "OFF → ON"))) {
			Define.DEBUG_MOVIEAD_TAPJOY = !Define.DEBUG_MOVIEAD_TAPJOY;
			
			Define.DEBUG_MOVIEAD_ADFURIKUN = false;
			Define.DEBUG_MOVIEAD_ADCOLONY = false;
			
			if (Define.DEBUG_MOVIEAD_TAPJOY) {
				soundManager.PlayOK();
			}
			else {
				soundManager.PlayNot();
			}
		}
		x += width + 20;

		if (GUI.Button (new Rect (x, y, width, height), "Adfurikun " + (Define.DEBUG_MOVIEAD_ADFURIKUN ? "ON → OFF" : "OFF → ON"))) {
			Define.DEBUG_MOVIEAD_ADFURIKUN = !Define.DEBUG_MOVIEAD_ADFURIKUN;
			
			Define.DEBUG_MOVIEAD_TAPJOY = false;
			Define.DEBUG_MOVIEAD_ADCOLONY = false;

			if (Define.DEBUG_MOVIEAD_ADFURIKUN) {
				soundManager.PlayOK();
			}
			else {
				soundManager.PlayNot();
			}
		}
		x += width + 20;

		if (GUI.Button (new Rect (x, y, width, height), "AdColony " + (Define.DEBUG_MOVIEAD_ADCOLONY ? "ON → OFF" : "OFF → ON"))) {
			Define.DEBUG_MOVIEAD_ADCOLONY = !Define.DEBUG_MOVIEAD_ADCOLONY;
			
			Define.DEBUG_MOVIEAD_TAPJOY = false;
			Define.DEBUG_MOVIEAD_ADFURIKUN = false;

			if (Define.DEBUG_MOVIEAD_ADCOLONY) {
				soundManager.PlayOK();
			}
			else {
				soundManager.PlayNot();
			}
		}
		
		x = 0;
		y += height + 10 + 10;
		width = WIDTH;
		height = 80;
		
		// Time left until the next present, split for an HH:MM:SS label. Whole days are folded
		// into the hours, and hours are capped at 99. Example: 1 day 2 h 3 m 4 s shows "26:03:04".
		// A time already past gives negative components, which all clamp to 00:00:00.
		DateTime present =  storageI.LoadDateTime();
		DateTime now = DateTime.UtcNow;
		TimeSpan left = present - now;
		int ssecond = 0;
		
		int sday = left.Days;
		if (sday < 0) sday = 0;
		int shour = left.Hours + sday * 24;
		if (shour < 0) shour = 0;
		if (shour > 99) shour = 99;
		int sminute = left.Minutes;
		if (sminute < 0) sminute = 0;
		ssecond = left.Seconds;
		if (ssecond < 0) ssecond = 0;
		
		string presentLabel = String.Format("{0:D2}:{1:D2}:{2:D2}", shour, sminute, ssecond);
		GUI.Box (new Rect(x + 20, y, width - 40, height), "Present: Next " + present.ToString() + " | Time " + presentLabel);
		
		y += 30;
		width = 320;
		height = 40;
		
		if (GUI.Button (new Rect(x + 30, y, width - 40, height), "強制ゼロ秒")) {
			// Sets the next present time to now, so the countdown reads zero.
			storageI.SaveDateTime(now);
		}
		x = 320;
		if (GUI.Button (new Rect(x + 10, y, width - 40, height), "プレゼント待機1分前")) {
			TimeSpan oneMinute = new TimeSpan(0, 0, 1, 0);
			
			// Sets the next present time one minute from now.
			storageI.SaveDateTime(now + oneMinute);
		}

		bool returnGame = false;
		width = 600;
		height = 60;
		x = 20;
		// Pins the return button 20 units above the canvas bottom: 960 - 60 - 20 = 880.
		y = HEIGHT - height - 20;
		if (GUI.Button(new Rect(x, y, width, height), "Return Game")) {
			returnGame = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			returnGame = true;
		}

		if (returnGame) {
			Application.LoadLevel("Main2");
		}
	}

	/// <summary>
	/// For each ordinary gem, computes NGEM_MAX minus the stored count and passes it to SaveGem.
	/// Orichalcum uses PGEM_MAX, and its difference is also passed to SaveLocalOrichalcum. A single
	/// MasterSave at the end persists everything.
	/// </summary>
	void MaxGem()
	{
		int value = Define.NGEM_MAX - storage.LoadGem(Consts.RockType.RUBY);
		storage.SaveGem (Consts.RockType.RUBY, value);

		value = Define.NGEM_MAX - storage.LoadGem(Consts.RockType.EMERALD);
		storage.SaveGem (Consts.RockType.EMERALD, value);

		value = Define.NGEM_MAX - storage.LoadGem(Consts.RockType.SAPPHIRE);
		storage.SaveGem (Consts.RockType.SAPPHIRE, value);

		value = Define.PGEM_MAX - storage.LoadGem(Consts.RockType.ORICHALCUM);
		storage.SaveGem (Consts.RockType.ORICHALCUM, value);
		storage.SaveLocalOrichalcum(value);

		storage.MasterSave();
	}
	
	/// <summary>
	/// For each loaded character, in array order, saves its list slot as newly unlocked. It then
	/// writes the character's condition value into the matching total or flag. GEM_ONCE,
	/// GEM_ONCE_E1, GEM_BANK and unlisted targets write nothing extra. STATUS sets all three
	/// power-up kits to 4, and the STATUS_* cases set one kit each. LEVELCLEAR runs ClearWork with
	/// three stars, so it relies on the missions table from Start.
	/// </summary>
	void UnlockAllCharacter()
	{
		int index = 0;
		foreach(Character chara in characters) {
			storage.SaveUnlockCharaList (index, Define.AUTOMATA_UNLOCK_NEW);

			int value = chara.value;
			switch (chara.target) {
			case Consts.TargetType.GEM_ONCE:
			case Consts.TargetType.GEM_ONCE_E1:
			case Consts.TargetType.GEM_BANK:
				break;
					
			case Consts.TargetType.GEM:
				storage.SaveTotalGemNum (value);
				break;
			case Consts.TargetType.WORK:
				storage.SaveTotalWorkPlay (value);
				break;
			case Consts.TargetType.ENDLESS:
				storage.SaveTotalEndlessPlay (value);
				break;
			case Consts.TargetType.METER:
				storage.SaveTotalDepthMeter (value);
				break;
			case Consts.TargetType.XELL:
				storage.SaveTotalCell (value);
				break;
			case Consts.TargetType.BURST:
				storage.SaveTotalBurst (value);
				break;
			case Consts.TargetType.SCORE:
				storage.SaveTotalScore (value);
				break;
			case Consts.TargetType.BUY:
				storage.SaveTotalEquipBuy (value);	
				break;
			case Consts.TargetType.TRADE:
				storage.SaveTotalGemTrade(value);
				break;
			case Consts.TargetType.STATUS:
				storage.SavePowerUpKit(Consts.PowerUpType.POWER, 4);
				storage.SavePowerUpKit(Consts.PowerUpType.BATTERY, 4);
				storage.SavePowerUpKit(Consts.PowerUpType.ALCHEMY, 4);
				break;
			case Consts.TargetType.STATUS_P:
				storage.SavePowerUpKit(Consts.PowerUpType.POWER, 4);
				break;
			case Consts.TargetType.STATUS_B:
				storage.SavePowerUpKit(Consts.PowerUpType.BATTERY, 4);
				break;
			case Consts.TargetType.STATUS_A:
				storage.SavePowerUpKit(Consts.PowerUpType.ALCHEMY, 4);
				break;
					
			case Consts.TargetType.LEVELCLEAR:
				ClearWork (value, 3);
				break;
			case Consts.TargetType.UNLOCK_CHARA:
				storage.SaveUnlockCharacter (value);
				break;
			case Consts.TargetType.RESULTSHARE:
				storage.SaveCheckShare(value);
				break;
			case Consts.TargetType.SENDSCORE:
				storage.SaveCheckLeaderboard (value);
				break;
			case Consts.TargetType.TRADE_TOTAL:
				storage.SaveTotalGemTradeCount (value);
				break;
			default:
				break;
			}

			index++;
		}

		storage.MasterSave();
	}

	/// <summary>
	/// The stored rate indexes the star strings: 0 gives no stars, 1 three, 2 two, 3 one. Any rate
	/// of 4 or above returns "ERROR".
	/// </summary>
	private string GetWorkStar(int level)
	{
		string[] stars = {"☆☆☆", "★★★", "★★☆", "★☆☆"};
		int mID = level - 1;
		int rate = storageM.LoadRate(mID);
		if (rate < 4) {
			return stars[rate];
		}
		return "ERROR";
	}

	private string GetWorkScore(int level)
	{
		// Levels on screen are 1-based, while mission storage is indexed from 0.
		int mID = level - 1;
		return storageM.LoadScoreN(mID).ToString();
	}
	
	/// <summary>
	/// Marks every level from 1 to level as cleared. For each one it looks up the stage and picks
	/// the copper, silver or gold threshold by star; any star other than 2 or 3 uses copper. It
	/// saves a score 5 above that threshold at the 0-based index. It then sets tutorial and
	/// mode-shown flags for each feature whose UNLOCK_LV the level reaches.
	/// </summary>
	private void ClearWork(int level, int star)
	{
		Debug.Log("ClearWork(" + level + ", " + star + ")");

		for (int i = 0; i < level; i++) {
			MissionStageData mission = GetMission (i + 1);
			long score = mission.rateCOPPER;
			if (star == 2) {
				score = mission.rateSILVER;
			}
			if (star == 3) {
				score = mission.rateGOLD;
			}
			score += 5;
			long scoremax = mission.rateMAX;
			
			storageM.SaveScoreN(i, score, scoremax);
			storage.SaveMission(i, true, false);
		}

		storage.SaveClearStage(level);

		if (level >= Define.UNLOCK_LV[(int)Consts.UnlockType.FIRST]) {
			Debug.Log("-SKIP FIRST T");
			storage.SaveShowFirst(2);
		}
		if (level >= Define.UNLOCK_LV[(int)Consts.UnlockType.ONETIMEITEM]) {
			Debug.Log("-SKIP ONETIMEITEM T");
			storageI.SaveTutorial(2);
		}
		
		if (level >= Define.UNLOCK_LV[(int)Consts.UnlockType.ENDLESS]) {
			Debug.Log("-SKIP ENDLESS T");
			storage.SaveShowEndless(3);
			storage.SaveShowModeChange(2);
		}
		
		// endlessLv ends as one past the last index whose mission count is at or below level.
		// Example: counts {5,10,20} with level 12 give 2, or 0 if none qualify.
		int endlessLv = 0;
		for (int i = 0; i < Define.ENDLESS_UNLOCK_MISSIONCOUNT.Length; i++) {
			if (Define.ENDLESS_UNLOCK_MISSIONCOUNT[i] <= level) {
				endlessLv = i + 1;
			}
		}
		storage.SaveEndlessLV(endlessLv);
	}

	/// <summary>
	/// Searches every page for a row whose stage equals level. break leaves only the inner loop, so
	/// a match in a later page replaces an earlier one. When nothing matches, it returns
	/// MissionStageData(0).
	/// </summary>
	private MissionStageData GetMission(int level)
	{
		MissionStageData mission = new MissionStageData (0);

		for (int i = 0; i < missions.Length; i++) {
			for (int j = 0; j < missions[i].Length; j++) {
				if (missions[i][j].stage == level) {
					mission = missions[i][j];
					break;
				}
			}
		}

		return mission;
	}
}
