/*
 * Runs game startup as four coroutines, each setting `sequence` to the next stage: INIT_SETUP,
 * INIT_SDK, INIT_INTRO, then INIT_NET. The first waits for the splash, settles the language, loads
 * the CSV tables and builds pooled view objects and dialogs. The second shifts view positions by
 * the root scale offset and wires dialog callbacks. The third starts the ad and social SDKs with a
 * short bounded wait, and the fourth plays the intro scroll and turns on updates. Work is broken
 * up with `yield return null` so each chunk runs in its own frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	private IEnumerator GameInitStart()
	{
		Debug.Log("GameInitStart");
		yield return null;
		// Polls once per frame at end of frame until the splash reports it is done; the reference
		// is then nulled so nothing later reaches the destroyed object.
		while (!manageSplash.finished)
		{
			yield return new WaitForEndOfFrame();
		}
		Destroy(manageSplash.gameObject);
		manageSplash = null;
		GameLoad();
		yield return null;
		manageIntro.SetCanSkip(true);
		manageIntro.gameObject.SetActive(true);
		if (Define.USE_INTRO_BGM)
		{
			manageSound.PlayGame(Consts.GameMode.ENDLESS, 0f);
		}
		yield return null;
		// The localization table is loaded asynchronously, parsed, and its TextAsset unloaded
		// again once LoadCSV has read it.
		ResourceRequest rr = Resources.LoadAsync<TextAsset>("Localization");
		yield return rr;
		Localization.LoadCSV(rr.asset as TextAsset, false);
		Resources.UnloadAsset(rr.asset);
		Localization.localizationHasBeenSet = true;
		string language = EasyStorage.LoadLanguage();
		// A stored language always wins. Only when none is stored (null or empty) is the system
		// language mapped to a code: for example Chinese and ChineseTraditional both give ZH_TW,
		// and any unlisted language falls back to EN_US. That choice is reported to KPI.
		if (string.IsNullOrEmpty(language))
		{
			switch (Application.systemLanguage)
			{
			case SystemLanguage.English:
				Localization.language = Define.EN_US;
				break;
			case SystemLanguage.French:
				Localization.language = Define.FR;
				break;
			case SystemLanguage.Russian:
				Localization.language = Define.RU;
				break;
			case SystemLanguage.German:
				Localization.language = Define.DE;
				break;
			case SystemLanguage.Portuguese:
				Localization.language = Define.PT;
				break;
			case SystemLanguage.Japanese:
				Localization.language = Define.JA;
				break;
			case SystemLanguage.Korean:
				Localization.language = Define.KO;
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseTraditional:
				Localization.language = Define.ZH_TW;
				break;
			case SystemLanguage.ChineseSimplified:
				Localization.language = Define.ZH_CN;
				break;
			case SystemLanguage.Spanish:
				Localization.language = Define.ES;
				break;
			case SystemLanguage.Thai:
				Localization.language = Define.TH;
				break;
			default:
				Localization.language = Define.EN_US;
				break;
			}
			KPI.Setting(KPI.GameSettingEvent.LanguageSystem, Localization.language);
		}
		else
		{
			Localization.language = language;
		}
		yield return null;
		// Saved in both branches, so the next launch takes the stored-language path.
		EasyStorage.SaveLanguage(Localization.language);
		yield return null;
		labelIntro.text = Utility.LocalizeText("INTRO-SHORT");
		labelIntro.alpha = 0f;
		labelIntro.gameObject.SetActive(true);
		animIntro.tweenINAlpha.ResetToBeginning();
		StartCoroutine(animIntro.FADEIN());
		Screen.sleepTimeout = 60;
		usesLastpage = false;
		GameObject automataObject = Automata.Instantiate(ViewObject(Consts.ViewCategory.AUTOMATA));
		automata = automataObject.GetComponentInChildren<Automata>();
		yield return null;
		int gemMax = 8;
		gems = new int[gemMax];
		for (int i = 0; i < gems.Length; i++)
		{
			gems[i] = 0;
		}
		shopview.ResizeScrollPanel(rootScale);
		// Incidences are placed by their lv column, so lv 3 lands at index 2. Convert.ToInt32
		// turns a missing lv (null) into 0, giving -1, and that row is skipped and its slot stays
		// null. An lv above the row count throws.
		using (CSVLoader incidenceloader = new CSVLoader("CSV/incidence"))
		{
			List<Dictionary<string, object>> incidencelist = incidenceloader.convert();
			incidences = new Incidence[incidencelist.Count];
			foreach (Dictionary<string, object> dictionary in incidencelist)
			{
				object value;
				dictionary.TryGetValue("lv", out value);
				int v = Convert.ToInt32(value) - 1;
				if (v >= 0)
				{
					incidences[v] = new Incidence(dictionary);
				}
			}
			yield return null;
			// Unlike incidences, rockfixes are packed in the order of kept rows, not placed by lv.
			// The array is not cut, so skipped rows leave nulls at the end. This loader sits
			// outside a using block and is disposed by hand.
			CSVLoader rockfixloader = new CSVLoader("CSV/rockfix");
			List<Dictionary<string, object>> rockfixlist = rockfixloader.convert();
			rockfixes = new RockFix[rockfixlist.Count];
			int count = 0;
			foreach (Dictionary<string, object> dictionary in rockfixlist)
			{
				object value;
				dictionary.TryGetValue("lv", out value);
				int v = Convert.ToInt32(value) - 1;
				if (v >= 0)
				{
					rockfixes[count] = new RockFix(dictionary);
					count++;
				}
			}
			rockfixloader.Dispose();
		}
		yield return null;
		using (CSVLoader unlockloader = new CSVLoader("CSV/unlock"))
		{
			List<Dictionary<string, object>> unlocklist = unlockloader.convert();
			// Packed like rockfixes: kept rows fill from index 0 and any skipped rows leave
			// trailing nulls.
			unlocks = new Unlock[unlocklist.Count];
			int count = 0;
			foreach (Dictionary<string, object> dictionary in unlocklist)
			{
				object value;
				dictionary.TryGetValue("lv", out value);
				int v = Convert.ToInt32(value) - 1;
				if (v >= 0)
				{
					unlocks[count] = new Unlock(dictionary);
					count++;
				}
			}
		}
		yield return null;
		using (CSVLoader characterloader = new CSVLoader("CSV/character"))
		{
			List<Dictionary<string, object>> characterlist = characterloader.convert();
			// Characters are packed in file order, not placed by id. A row with a negative id is
			// dropped, and the array is cut to the rows kept.
			characters = new Character[characterlist.Count];
			int count = 0;
			foreach (Dictionary<string, object> dictionary in characterlist)
			{
				object value;
				dictionary.TryGetValue("id", out value);
				int v = Convert.ToInt32(value);
				if (v >= 0)
				{
					characters[count] = new Character(dictionary);
					count++;
				}
			}
			Array.Resize(ref characters, count);
		}
		yield return null;
		onetimeItems = OnetimeItem.LoadTable();
		// One OTItemData view is built per one-time item, so onetimeItemDatas[i] pairs with
		// onetimeItems[i].
		int max = onetimeItems.Length;
		onetimeItemDatas = new OTItemData[max];
		for (int i = 0; i < max; i++)
		{
			GameObject otiObject = OTItemData.Instantiate(ViewObject(Consts.ViewCategory.ONETIMEITEM));
			onetimeItemDatas[i] = otiObject.GetComponentInChildren<OTItemData>();
		}
		yield return null;
		using (CSVLoader gateloader = new CSVLoader("CSV/gate"))
		{
			List<Dictionary<string, object>> gatelist = gateloader.convert();
			// Gates are packed by kept row and keyed on id, not lv; a negative id drops the row
			// and leaves a trailing null.
			gates = new Gate[gatelist.Count];
			int count = 0;
			foreach (Dictionary<string, object> dictionary in gatelist)
			{
				object value;
				dictionary.TryGetValue("id", out value);
				int v = Convert.ToInt32(value);
				if (v >= 0)
				{
					gates[count] = new Gate(dictionary);
					count++;
				}
			}
		}
		yield return null;
		// Every tap area sends its events to this manager, except the introduction area, which
		// goes to manageIntro.
		tapLeft.SetEventConfig(this);
		tapRight.SetEventConfig(this);
		tapBurst.SetEventConfig(this);
		tapGameInfoTop.SetEventConfig(this);
		tapGameInfoBottom.SetEventConfig(this);
		tapTutorial.SetEventConfig(this);
		tapIntroduction.SetEventConfig(manageIntro);
		tapStage.SetEventConfig(this);
		tapPlay.SetEventConfig(this);
		tapSelect.SetEventConfig(this);
		tapstack = new List<TapInfo>(32);
		yield return null;
		// Records the starting local position of the first 115 game views; gameViews must hold at
		// least that many. GameInitSetUp later overwrites these with shifted positions.
		max = 115;
		gamePositions = new Vector3[max];
		for (int i = 0; i < max; i++)
		{
			gamePositions[i] = gameViews[i].transform.localPosition;
		}
		yield return null;
		// Each button category gets a draw depth; for example GAME gets 102, the three shop status
		// categories get 5, and unlisted categories keep 1. The array is sized by BUTTON_COUNTS[i]
		// but filled up to ButtonSize(i), so the second must not exceed the first.
		max = (int)Consts.ButtonCategory.MAX;
		buttons = new Button[max][];
		buttonPositions = new Vector3[max];
		for (int i = 0; i < max; i++)
		{
			Consts.ButtonCategory category = (Consts.ButtonCategory)i;
			int depth = 1;
			switch (category)
			{
			case Consts.ButtonCategory.GAME:
				depth = 102;
				break;
			case Consts.ButtonCategory.SHOP:
				depth = 10;
				break;
			case Consts.ButtonCategory.SHOP_STATUS_POWER:
			case Consts.ButtonCategory.SHOP_STATUS_BATTERY:
			case Consts.ButtonCategory.SHOP_STATUS_ALCHEMY:
				depth = 5;
				break;
			case Consts.ButtonCategory.PRESENT:
				depth = 16;
				break;
			}
			buttons[i] = new Button[Define.BUTTON_COUNTS[i]];
			for (int j = 0; j < ButtonSize(i); j++)
			{
				GameObject buttonObject = Button.Instantiate(this, btnViews[i], depth);
				Button button = buttonObject.GetComponentInChildren<Button>();
				button.category = category;
				buttons[i][j] = button;
				buttonPositions[i] = btnViews[i].transform.localPosition;
				// This tests the category index i, not j, so in categories 0, 30 and so on it
				// yields after every single button, and in other categories it never yields.
				if (i % 30 == 0)
				{
					yield return null;
				}
			}
		}
		yield return null;
		max = (int)Consts.NumCategory.MAX;
		// Each number category holds one Num per digit, sized by NUM_MAX_DIGIT_MAIN. Depth
		// defaults to 110; for example JEWEL draws at 300 and the battery counts at 0. The
		// category's position is taken once, after its digits are built.
		nums = new Num[max][];
		numsPositions = new Vector3[max];
		for (int i = 0; i < max; i++)
		{
			Consts.NumCategory category = (Consts.NumCategory)i;
			nums[i] = new Num[Define.NUM_MAX_DIGIT_MAIN[i]];
			for (int digit = 0; digit < Define.NUM_MAX_DIGIT_MAIN[i]; digit++)
			{
				int depth = 110;
				switch (category)
				{
				case Consts.NumCategory.BATTERY_COUNT:
				case Consts.NumCategory.BATTERY_MAXCOUNT:
					depth = 0;
					break;
				case Consts.NumCategory.STATUS_POWER_MAIN:
				case Consts.NumCategory.STATUS_BATTERY_MAIN:
				case Consts.NumCategory.STATUS_ALCHEMY_MAIN:
					depth = 8;
					break;
				case Consts.NumCategory.JEWEL:
					depth = 300;
					break;
				case Consts.NumCategory.INFO_MISSIONLEVEL:
					depth = 120;
					break;
				case Consts.NumCategory.STATUS_POWER:
				case Consts.NumCategory.STATUS_BATTERY:
				case Consts.NumCategory.STATUS_ALCHEMY:
					depth = 21;
					break;
				case Consts.NumCategory.MISSION_INFO_NUMBER:
					depth = 40;
					break;
				case Consts.NumCategory.GEM_A:
				case Consts.NumCategory.GEM_B:
				case Consts.NumCategory.GEM_C:
				case Consts.NumCategory.GEM_D:
				case Consts.NumCategory.GEM_E:
				case Consts.NumCategory.GEM_F:
				case Consts.NumCategory.GEM_G:
				case Consts.NumCategory.GEM_H:
					depth = 101;
					break;
				case Consts.NumCategory.PUKPRICE_POWER:
				case Consts.NumCategory.PUKPRICE_BATTERY:
				case Consts.NumCategory.PUKPRICE_ALCHEMY:
					depth = 13;
					break;
				}
				GameObject numObject = Num.Instantiate(numsViews[i], depth);
				nums[i][digit] = numObject.GetComponentInChildren<Num>();
			}
			numsPositions[i] = numsViews[i].transform.localPosition;
			// Yields after categories 0, 10, 20 and so on, spreading digit creation over frames.
			if (i % 10 == 0)
			{
				yield return null;
			}
		}
		yield return null;
		nextMovePositionY = 0f;
		// The background count, like the rock collision and rock grids below, is extended by
		// ROCK_MAX_Y_OFFSET extra rows.
		max = Define.BG_MAX + Define.ROCK_MAX_Y_OFFSET;
		backgrounds = new BackGround[max];
		for (int i = 0; i < max; i++)
		{
			GameObject bgObject = BackGround.Instantiate(ViewObject(Consts.ViewCategory.GROUND));
			backgrounds[i] = bgObject.GetComponentInChildren<BackGround>();
		}
		yield return null;
		collisionWalls = new Wall[Define.WALLCOL_MAX_X, Define.WALLCOL_MAX_Y];
		for (int x = 0; x < Define.WALLCOL_MAX_X; x++)
		{
			for (int y = 0; y < Define.WALLCOL_MAX_Y; y++)
			{
				GameObject wallObject = Wall.Instantiate(ViewObject(Consts.ViewCategory.COLLIDER_WALL));
				collisionWalls[x, y] = wallObject.GetComponentInChildren<Wall>();
			}
		}
		yield return null;
		collisionRocks = new Wall[Define.ROCKCOL_MAX_X, Define.ROCKCOL_MAX_Y + Define.ROCK_MAX_Y_OFFSET];
		for (int x = 0; x < Define.ROCKCOL_MAX_X; x++)
		{
			for (int y = 0; y < Define.ROCKCOL_MAX_Y + Define.ROCK_MAX_Y_OFFSET; y++)
			{
				GameObject wallObject = Wall.Instantiate(ViewObject(Consts.ViewCategory.COLLIDER_ROCK));
				collisionRocks[x, y] = wallObject.GetComponentInChildren<Wall>();
			}
		}
		yield return null;
		tutorial.Init();
		yield return null;
		rocks = new Rock[Define.ROCK_MAX_X, Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET];
		for (int x = 0; x < Define.ROCK_MAX_X; x++)
		{
			for (int y = 0; y < Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET; y++)
			{
				GameObject rockObject = Rock.Instantiate(ViewObject(Consts.ViewCategory.ROCK), 4);
				rocks[x, y] = rockObject.GetComponentInChildren<Rock>();
			}
		}
		yield return null;
		max = (int)Consts.CutlineType.MAX;
		cutlines = new Cutline[max];
		for (int i = 0; i < max; i++)
		{
			// One cutline per CutlineType, so the enum value doubles as the array index.
			GameObject cutlineObject = Cutline.Instantiate(ViewObject(Consts.ViewCategory.CUTLINE_BASE), (Consts.CutlineType)i);
			cutlines[i] = cutlineObject.GetComponentInChildren<Cutline>();
		}
		yield return null;
		using (CSVLoader hintloader = new CSVLoader("CSV/hint"))
		{
			List<Dictionary<string, object>> hintlist = hintloader.convert();
			// Hints and shops, unlike gates, are placed directly at their id. A negative id is
			// skipped and leaves a null slot, an id at or above the row count throws, and a
			// duplicate id overwrites the earlier row.
			hints = new Hint[hintlist.Count];
			foreach (Dictionary<string, object> dictionary in hintlist)
			{
				object value;
				dictionary.TryGetValue("id", out value);
				int v = Convert.ToInt32(value);
				if (v >= 0)
				{
					hints[v] = new Hint(dictionary);
				}
			}
		}
		yield return null;
		using (CSVLoader shoploader = new CSVLoader("CSV/shop"))
		{
			List<Dictionary<string, object>> shoplist = shoploader.convert();
			shops = new Shop[shoplist.Count];
			foreach (Dictionary<string, object> dictionary in shoplist)
			{
				object value;
				dictionary.TryGetValue("id", out value);
				int v = Convert.ToInt32(value);
				if (v >= 0)
				{
					shops[v] = new Shop(dictionary);
				}
			}
		}
		yield return null;
		// The dialog prefabs come from Resources and are parented to the main view with
		// worldPositionStays false, so they keep their prefab-local layout.
		GameObject unlockDialogObject = Instantiate(Resources.Load("NewUnlockDialog")) as GameObject;
		unlockDialogObject.transform.SetParent(rootMainView.transform, false);
		newUnlockDialog = unlockDialogObject.GetComponent<NewUnlockDialog>();
		newUnlockDialog.gameManager = this;
		yield return null;
		unlockcharacters = new List<int>();
		nextunlockcharacters = new List<int[]>();
		GameObject cdialogObject = Instantiate(Resources.Load("CharacterDialog")) as GameObject;
		cdialogObject.transform.SetParent(rootMainView.transform, false);
		characterDialog = cdialogObject.GetComponent<CharacterDialog>();
		characterDialog.OnOpen = CharacterDialogOpen;
		characterDialog.OnClose = CharacterDialogClose;
		characterDialog.OnSelect = CharacterDialogSelect;
		characterDialog.gameManager = this;
		yield return null;
		randoffset = 1;
		characterSelect.OnSelect = CharacterButtonSelect;
		// Holds one level per PowerUpType, all starting at zero.
		statusLVs = new int[(int)Consts.PowerUpType.MAX];
		for (int i = 0; i < statusLVs.Length; i++)
		{
			statusLVs[i] = 0;
		}
		yield return null;
		// Clears equipment before UpdateEquipment, so that the display starts from the empty
		// state.
		equipment = Consts.EquipmentType.EMPTY;
		UpdateEquipment();
		yield return null;
		Resources.UnloadUnusedAssets();
		if (Define.DEBUG_GEMMAX)
		{
			storage.SaveGem(Consts.RockType.RUBY, Define.NGEM_MAX);
			storage.SaveGem(Consts.RockType.EMERALD, Define.NGEM_MAX);
			storage.SaveGem(Consts.RockType.SAPPHIRE, Define.NGEM_MAX);
			storage.SaveLocalOrichalcum(Define.PGEM_MAX);
			storage.MasterSave();
		}
		// If both debug gem flags are set, the reset runs after the max, and each block saves
		// through MasterSave.
		if (Define.DEBUG_GEMRESET)
		{
			storage.SaveGem(Consts.RockType.RUBY, -Define.NGEM_MAX);
			storage.SaveGem(Consts.RockType.EMERALD, -Define.NGEM_MAX);
			storage.SaveGem(Consts.RockType.SAPPHIRE, -Define.NGEM_MAX);
			storage.ResetLocalOrichalcum();
			storage.MasterSave();
		}
		if (Define.DEBUG_FORCE_FIRSTGAMEOVER)
		{
			storage.SaveFirstGameOver(0);
		}
		yield return null;
		PopupViewActive(false);
		yield return null;
		// The stage advances before the final half-second wait, which still runs before this
		// coroutine ends.
		sequence = Consts.GameSequence.INIT_SETUP;
		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator GameInitSetUp()
	{
		Debug.Log("GameInitSetUp");
		yield return null;
		// Clears the three tutorial sequences and the title tutorial flag before ShopInit and
		// GameInit run.
		firstSequence = Consts.TutorialSequence.EMPTY;
		shopSequence = Consts.TutorialSequence.EMPTY;
		endlessSequence = Consts.TutorialSequence.EMPTY;
		showTitleTutorial = false;
		toggleEveryPlay.enabled = true;
		ShopInit();
		GameInit();
		manageSound.ResumeBGM();
		yield return null;
		// Shifts each view vertically by half the root scale offset. For example, with an offset
		// of 100 the half is 50: OFFSET_FIXED moves +100, MESSAGE_M -25, BASE -50 and TITLELOGO
		// +50, while unlisted categories stay put. The loop index is cast straight to
		// ViewCategory, so the first 115 enum values must match the views.
		float offset = rootScale.offset / 2f;
		for (int i = 0; i < 115; i++)
		{
			Vector3 position = ViewTransform(i).localPosition;
			Consts.ViewCategory vc = (Consts.ViewCategory)i;
			switch (vc)
			{
			case Consts.ViewCategory.OFFSET_FIXED:
			case Consts.ViewCategory.TUTORIAL_PICTURE:
				position.y += offset * 2f;
				break;
			case Consts.ViewCategory.MESSAGE_M:
				position.y += -offset * 0.5f;
				break;
			case Consts.ViewCategory.BASE:
			case Consts.ViewCategory.FIXED_INFO_BOTTOM:
			case Consts.ViewCategory.LETTER_M:
			case Consts.ViewCategory.TUTORIAL_M:
				position.y += -offset;
				break;
			case Consts.ViewCategory.TITLELOGO:
			case Consts.ViewCategory.UPGRADE_M:
			case Consts.ViewCategory.OFFSET_FIXED_2:
			case Consts.ViewCategory.FIXED_INFO_TOP:
			case Consts.ViewCategory.SHOPSTATUS:
			case Consts.ViewCategory.CHARACTER_STATUS:
			case Consts.ViewCategory.TUTORIAL_MIDDLE:
			case Consts.ViewCategory.DIALOG_PARENT:
			case Consts.ViewCategory.PUK_DIALOG:
				position.y += offset;
				break;
			}
			// Rock views are also raised by twice ROCK_MERGIN_HEI times ROCK_MAX_Y_OFFSET, which
			// makes room for the extra rock rows built in GameInitStart.
			float y_ofs = Define.ROCK_MERGIN_HEI * Define.ROCK_MAX_Y_OFFSET;
			if (vc == Consts.ViewCategory.ROCK)
			{
				position.y += y_ofs * 2f;
			}
			// Written to both the transform and gamePositions. The shift adds to the current
			// position, so running this again would shift the views a second time.
			ViewTransform(i).localPosition = position;
			gamePositions[i] = position;
		}
		yield return null;
		battery.gameObject.SetActive(true);
		ViewObject(Consts.ViewCategory.CLOUD_NORMAL).SetActive(true);
		ViewObject(Consts.ViewCategory.CLOUD_ENDLESS).SetActive(true);
		yield return null;
		// The collision root copies the main view's scale, so colliders line up with the scaled
		// visuals.
		gameCollision.transform.localScale = rootMainView.transform.localScale;
		yield return null;
		yield return new WaitForEndOfFrame();
		// Sets a first-show value only when none is saved: 1 if no missions are stored, 2 if some
		// are. A nonzero value is left alone.
		if (storage.LoadShowFirst() == 0)
		{
			if (storage.LoadMissionSize() == 0)
			{
				storage.SaveShowFirst(1);
			}
			else
			{
				storage.SaveShowFirst(2);
			}
		}
		endlessbonusDialog.OnOpen = EndlessBonusOpen;
		endlessbonusDialog.OnClose = EndlessBonusClose;
		versionupbonusDialog.OnOpen = VersionUpBonusOpen;
		versionupbonusDialog.OnClose = VersionUpBonusClose;
		newrecordDialog.OnOpen = NewRecordDialogOpen;
		newrecordDialog.OnClose = NewRecordDialogClose;
		shopDialog.OnOpen = ShopDialogOpen;
		shopDialog.OnClose = ShopDialogClose;
		shopDialog.OnProcess = ShopDialogProcess;
		xellDialog.OnOpen = StatusHelpDialogOpen;
		xellDialog.OnClose = StatusHelpDialogClose;
		goldrateDialog.OnOpen = GoldRateDialogOpen;
		goldrateDialog.OnClose = GoldRateDialogClose;
		presentWindow.OnOpen = PresentWindowOpen;
		presentWindow.OnClose = PresentWindowClose;
		presentWindow.OnReturn = PresentWindowReturn;
		presentWindow.OnMovieAd = PresentWindowMovieAd;
		presentWindow.OnAdd = PresentWindowAdd;
		sequence = Consts.GameSequence.INIT_SDK;
	}

	private IEnumerator GameInitSDK()
	{
		Debug.Log("GameInitSDK");
		yield return null;
		manageMovieAds.InitSDK(gameObject);
		manageMovieAds.OnSuccess = MovieManagerSuccess;
		manageMovieAds.OnFailure = MovieManagerFailure;
		manageMovieAds.OnShowPopupLoading = MovieManagerShow;
		manageMovieAds.OnHidePopupLoading = MovieManagerHide;
		yield return null;
		// FB.Init gets no callbacks. The loop polls every 0.1 s and ends as soon as Tapjoy is
		// connected or FB is initialized, or after about one second of real time, whichever comes
		// first. Either SDK may still be unready when the stage advances.
		FB.Init(null, null, null);
		float start_time = Time.realtimeSinceStartup;
		while (!Tapjoy.IsConnected && !FB.IsInitialized && Time.realtimeSinceStartup - start_time < 1f)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Debug.Log("Soomla initialized.");
		Debug.Log("Tapjoy initialized. connected: " + Tapjoy.IsConnected);
		Debug.Log("FB initialized. initialized: " + FB.IsInitialized);
		GameCenter.Activate();
		sequence = Consts.GameSequence.INIT_INTRO;
	}

	private IEnumerator GameInitIntro()
	{
		Debug.Log("GameInitIntro");
		yield return null;
		Resources.UnloadUnusedAssets();
		// The debug slow mode turns vsync off and caps the frame rate at 15; otherwise vsync 1
		// with a 60 fps target.
		if (Define.DEBUG_SLOW_MODE)
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 15;
		}
		else
		{
			QualitySettings.vSyncCount = 1;
			Application.targetFrameRate = 60;
		}
		manageIntro.StartScroll();
		// Waits frame by frame for the intro scroll to finish. The BGM is then stopped only if it
		// was started for the intro in GameInitStart.
		while (!manageIntro.finished)
		{
			yield return new WaitForEndOfFrame();
		}
		if (Define.USE_INTRO_BGM)
		{
			manageSound.StopBGM();
		}
		yield return new WaitForSeconds(0.3f);
		Destroy(manageIntro.gameObject);
		manageIntro = null;
		// Recorded only after the intro has fully played and been destroyed.
		storage.SaveIntroduction(true);
		// Updates are enabled only now, after the intro is gone, and the background fade is
		// started from level 1 before the title music and base views.
		isEnableUpdate = true;
		bgFade.Init(1);
		manageSound.PlayTitle();
		ViewObject(Consts.ViewCategory.BASE).SetActive(true);
		ViewObject(Consts.ViewCategory.TAPAREA).SetActive(true);
		yield return StartCoroutine(bgFade.FlashIn());
		// A loading popup is shown before the stage moves on to network setup.
		ShowPopupLoading(0f);
		sequence = Consts.GameSequence.INIT_NET;
	}
}
