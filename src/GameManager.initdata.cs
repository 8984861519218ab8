/*
 * Runs the game's startup as three coroutine stages, each ending by setting sequence to the next
 * stage: GameInitNet sets sequence to INIT_DATA, or to APP_END if network initialization fails;
 * GameInitData sets it to INIT_END; GameInitEnd sets it to TITLE. GameInitNet sets up the network
 * layer and runs its server calls one after another, then handles sign-in. GameInitData builds the
 * mission table from the stage CSV, the map cells, page lights and shop cells, and stores each
 * array in its field only once it is complete. The frequent yield return null spreads this work
 * over frames.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig {

	/// <summary>
	/// Each net call is awaited in turn, so a later call starts only after the previous one has
	/// finished.
	/// </summary>
	private IEnumerator GameInitNet(){
		Debug.Log("GameInitNet");
		yield return null;
		// With the debug switch on, all network setup, the server calls and sign-in are skipped.
		if (Define.DEBUG_SKIP_NET) {
			sequence = Consts.GameSequence.INIT_DATA;
			yield break;
		}

		// ネットデータ初期化
		genURL = new GenURL();
		genURL.Init(storage);
		net.Init (genURL, storage, storageI, messageDialog, infoWebview, manageSound);

		// 動作サーバが切り替わっている場合はDebug表示を出す
		switch (GenURL.GetHostType()) {
		case GenURL.HostType.Release:
			debugLabelServer.gameObject.SetActive (false);
			break;
		case GenURL.HostType.Staging:
			debugLabelServer.gameObject.SetActive (true);
			debugLabelServer.text = "STG";
			break;
		case GenURL.HostType.Develop:
			debugLabelServer.gameObject.SetActive (true);
			debugLabelServer.text = "DEV";
			break;
		}


		// The callback clears this flag only on Error, so every other result lets startup
		// continue.
		bool result_init = true;
		yield return net.Initialize(delegate(Network.InitializeResult result) {
			if(result == Network.InitializeResult.Error) {
				result_init = false;
			}
		});
		if (result_init == false) {
			sequence = Consts.GameSequence.APP_END;
			yield break;
		}

		yield return net.CheckVersion ();
		yield return net.Information();
		yield return net.UpdateAdRatio();
		yield return net.Present(delegate(int present_num) {
			if (present_num > 0) {
				manageSound.PlayRegi(0.0f);
			}
		});
		yield return net.UpdateUnlock();
		yield return net.UpdateShare();
		yield return net.UpdateExtra();
		// The default is Success, and only SuccessVerify shows the dialog. The wait loop keeps
		// sign-in and later stages from starting while the dialog is still open.
		Network.VerifyResult vresult = Network.VerifyResult.Success;
		yield return net.Verify(true, delegate(Network.VerifyResult result) {
			vresult = result;
		});
		if (vresult == Network.VerifyResult.SuccessVerify) {
			manageSound.PlayRegi(0.5f);
			ShowInformationDialog("", Utility.LocalizeText("PURCHASE-SUCCESS") );
			while (messageDialog.IsVisible()) {
				yield return null;
			}
		}

		// A stored zero means the first-launch sign-in has not been attempted. Saving 1 makes
		// later launches follow the saved sign-in setting instead. Sign-in is not awaited;
		// UnlockCheck starts from its callback.
		if (EasyStorage.LoadFirstGpgSignInCheck() == 0){
			Debug.Log("初回自動サインイン");
			GameCenter.GameSignIn(genURL, delegate() {
				StartCoroutine(GameCenter.UnlockCheck(characters, storage, this));
			});
			EasyStorage.SaveFirstGpgSignInCheck(1);
		} else {
			if (EasyStorage.LoadGPGSignIn() != 0){
				Debug.Log("自動サインイン");
				GameCenter.GameSignIn(genURL, delegate() {
					StartCoroutine(GameCenter.UnlockCheck(characters, storage, this));
				});
			}
		}
		
		sequence = Consts.GameSequence.INIT_DATA;
	}

	private IEnumerator GameInitData(){
		Debug.Log("GameInitData");
		yield return null;
		SetUserId();
		yield return null;
		SetUpPurchaseStore();

		// MovieAds初期化
		yield return null;
		manageMovieAds.InitData(storage, storageI);
		yield return null;
		StartCoroutine(manageMovieAds.Prepare());

		yield return null;
		Resources.UnloadUnusedAssets();

		// キャラクター初期化
		int max = 0;
		characterSelect.Setup (characters, automata, storage, rootScale);

		yield return null;
		// ステージ初期化
		using (CSVLoader loader = new CSVLoader ("CSV/stage")) {
			List<Dictionary<string, object>> missionList = loader.convert ();

			// The first pass counts, for each map id, the rows whose version is at most the
			// unlocked mission value, so the arrays can be sized before they are filled.
			int maxMAP = 0;
			List<int> pages = new List<int> ();
			foreach (Dictionary<string,object> data in missionList) {
				object obj;
				data.TryGetValue ("version", out obj);
				int version = Convert.ToInt32 (obj);
				if (version <= storage.LoadUnlockMission ()) {
					data.TryGetValue ("id", out obj);
					int id = Convert.ToInt32 (obj);
					if (maxMAP < id + 1) {
						maxMAP = id + 1;
					}
					// The list grows by one entry per new id, so the count lands on the right id
					// only when ids start at 0 and rise in steps of one.
					if (pages.Count <= id) {
						pages.Add (1);
					} else {
						pages [id]++;
					}
				}
			}
			Debug.Log ("page = " + pages.Count);
			yield return null;
			missions = new MissionStageData[maxMAP][];
			for (int i = 0; i < maxMAP; i++) {
				missions [i] = new MissionStageData[pages [i]];
			}
			currentMission = new MissionStageData (0);
			// -99 matches no id, so the first kept row always resets n to 0 for its map.
			int currentMap = -99;
			int n = 0;
			foreach (Dictionary<string,object> data in missionList) {
				object obj;
				data.TryGetValue ("version", out obj);
				int version = Convert.ToInt32 (obj);
				if (version <= storage.LoadUnlockMission ()) {
					data.TryGetValue ("id", out obj);
					int id = Convert.ToInt32 (obj);
					if (currentMap != id) {
						currentMap = id;
						n = 0;
					}
					missions [currentMap] [n] = new MissionStageData (data);
					missionMax++;
					// n advances for kept rows only, so a skipped row uses up no slot in its map.
					n++;
				}
				// Yields a frame whenever n is a multiple of a tenth of the row count, spreading
				// the fill over several frames.
				if (n % (missionList.Count / 10) == 0) {
					yield return null;
				}
			}
			yield return null;
			// マップの数に応じて広げる
			max = pages.Count;

			int hash = storage.LoadUnlockGate ();
			// For example, a mission size of 25 with a STAGE_COUNT of 10 gives 2, so maps 1 and 2
			// get stage true and map 3 gets false.
			int mission = storage.LoadMissionSize () / Define.STAGE_COUNT;
			Debug.Log ("mission = " + mission);

			StageCell[] tempStagecellLists = new StageCell[max];
			pagelights = new PageLight[max];
			for (int i = 0; i < max; ++i) {
				int star = 0;
				int need = 0;
				bool stage = false;
				// Map 0 keeps zero stars, zero need and stage false. Each later map reads the star
				// count of the map before it and its own gate value.
				if (i > 0) {
					star = GetStarCount (i - 1);
					need = gates [i].value;
					stage = (i <= mission ? true : false);
				}
				GameObject stagecellObject = StageCell.Instantiate (ViewObject (Consts.ViewCategory.STAGESCROLLVIEW), hash, Consts.StageBGType.MAP, i, max, star, need, stage);
				StageCell stagecell = stagecellObject.GetComponentInChildren<StageCell> ();
				// Waits until the cell reports it is initialized before storing it and creating
				// the page light.
				while (stagecell.Initialized == false) {
					yield return null;
				}
				tempStagecellLists [i] = stagecell;

				// ページライトセットアップ
				GameObject lightObject = PageLight.Instantiate (PageLightView, i);
				pagelights [i] = lightObject.GetComponentInChildren<PageLight> ();
				yield return null;
			}
			// stagecellLists is assigned only after every map cell exists, so UpdatePageButton
			// sees the full array.
			stagecellLists = tempStagecellLists;

			UpdatePageButton ();
		}

		finishStageLoad = true;

		yield return null;
		// ショップ初期化
		int[] counts = new int[4];
		foreach (Shop shop in shops) {
			int index = -1;
			switch (shop.type) {
			case Consts.ShopType.STATUS:
				index = 0;
				break;
			case Consts.ShopType.EQUIP:
				index = 1;
				break;
			case Consts.ShopType.TRADE:
				index = 2;
				break;
			case Consts.ShopType.PURCHASE:
				index = 3;
				break;
			}
			// Shop types outside these four are not counted and get no cell.
			if (index != -1) {
				counts [index]++;
			}
		}

		yield return null;
		Consts.ViewCategory[] categories = new Consts.ViewCategory[] { Consts.ViewCategory.SCROLL_EQUIPMENT, Consts.ViewCategory.SCROLL_GEMTRADE, Consts.ViewCategory.SCROLL_PURCHASE };
		max = (int)Consts.CellType.MAX;
		Cell[][] tempCellLists = new Cell[max][];
		for (int i = 0; i < max; i++) {
			// List i is sized from slot i + 1, so the lists hold EQUIP, TRADE and PURCHASE shops
			// in the order of categories. This needs CellType.MAX to be at most 3.
			tempCellLists [i] = new Cell[counts [i + 1]];
			Consts.ViewCategory category = categories [i];
			for (int j = 0; j < tempCellLists [i].Length; j++) {
				int shopIndex = 0;
				// Sums the counts up to slot i to find where this list's shops start in the shops
				// array. For example, with counts 2, 5, 3 and i = 1, j = 0, shopIndex = 2 + 5 + 0 = 7.
				// This relies on shops being ordered by type in the same order as the slots.
				for (int k = i; k >= 0; k--) {
					shopIndex += counts [k];
				}
				shopIndex += j;
				GameObject cellObject = Cell.Instantiate (ViewObject (category), (Consts.CellType)i, j, shops [shopIndex], IsUnlock (shops [shopIndex].lv));

				Cell cell = cellObject.GetComponentInChildren<Cell> ();
				// A cell stays visible only if its shop version is within the unlocked item value.
				cell.gameObject.SetActive (shops [shopIndex].version <= storage.LoadUnlockItem ());
				// Only the first list, the equipment cells, gets its unlock state set here.
				if (i == 0) {
					cell.SetUnlock (IsUnlock (cell.shopdata.lv), true);
				}
				tempCellLists [i] [j] = cell;
			}
			// Each scroll view is hidden once its cells are built.
			ViewObject (category).SetActive (false);
			yield return null;
		}
		cellLists = tempCellLists;

		// The purchase scroll view is turned back on before StageInit and the purchase refresh and
		// restore.
		ViewObject (Consts.ViewCategory.SCROLL_PURCHASE).SetActive (true);
		yield return null;
		StageInit ();

		yield return null;
		EquipmentCellCheck ();
		yield return null;
		TouchPulldownCheck();
		yield return null;

		// pendingTransactionからアイテムを独自にリストアする必要があるか、不正がないかの調査
		RefreshPurchasePrice ();
		RestoreTransactions ();

		yield return null;
		// These views are switched on so they are active while ShopInit runs. Afterwards they are
		// hidden again, except MENU_POWERUP, which stays on.
		ViewObject (Consts.ViewCategory.SHOP).SetActive (true);
		ViewObject (Consts.ViewCategory.MENU_POWERUP).SetActive (true);
		yield return null;
		ViewObject (Consts.ViewCategory.MENU_EQUIP).SetActive (true);
		ViewObject (Consts.ViewCategory.SCROLL_EQUIPMENT).SetActive (true);
		yield return null;
		ViewObject (Consts.ViewCategory.MENU_TRADE).SetActive (true);
		ViewObject (Consts.ViewCategory.SCROLL_GEMTRADE).SetActive (true);
		yield return null;
		ShopInit ();
		yield return null;
		ViewObject (Consts.ViewCategory.SHOP).SetActive (false);
		ViewObject (Consts.ViewCategory.MENU_POWERUP).SetActive (true);
		yield return null;
		ViewObject (Consts.ViewCategory.MENU_EQUIP).SetActive (false);
		ViewObject (Consts.ViewCategory.SCROLL_EQUIPMENT).SetActive (false);
		yield return null;
		ViewObject (Consts.ViewCategory.MENU_TRADE).SetActive (false);
		ViewObject (Consts.ViewCategory.SCROLL_GEMTRADE).SetActive (false);
		yield return null;
		ViewObject (Consts.ViewCategory.STAGE).SetActive (false);
		yield return null;
		// 細かい積み重ね反応させる
		ViewObject (Consts.ViewCategory.STAGEINFO).SetActive (true);
		yield return null;
		toggleEveryPlay.value = storage.LoadEverPlay ();
		ViewObject (Consts.ViewCategory.STAGEINFO).SetActive (false);
		yield return null;

		// 最初は全部入荷
		if (Define.USE_ALLSAVE) {
			for (int i = 0; i < missionMax; i++) {
				storage.SaveMission (i, true, false);
				storageM.SaveScoreN (i, 0, 0);
			}
			storage.MasterSave ();
			storageM.MasterSave ();
		}
		yield return null;
		// アプリ移行
		if (appMigration != null) {
			appMigration.Init (infoWebview);
		}
		// The sequence advances before the loop below, which only writes the stored ad ratios to
		// the log.
		sequence = Consts.GameSequence.INIT_END;

		// 広告確認用
		for (int ii = 0; ii < AdRatioResponse.AD_NAMES.Length; ++ii) {
			string keyName = AdRatioResponse.AD_NAMES[ii];
			Debug.Log ("*** Loading| " + keyName +
			          string.Format(" - ver: {0} / after: {1} / before: {2}",
			                        storageI.LoadNewAdRatioVersion(keyName),
			                        storageI.LoadNewAdRatioAfter(keyName),
			                        storageI.LoadNewAdRatioBefore(keyName)));
		}

	}

	/// <summary>
	/// Reports the saved sound, tutorial, movie-share and language settings to KPI, then moves on
	/// to the title stage.
	/// </summary>
	private IEnumerator GameInitEnd(){
		Debug.Log ("GameInitEnd");
		yield return null;

		// KPIボタンの設定値を送る
		KPI.Boot();
		KPI.Setting(KPI.GameSettingEvent.BGM,storage.LoadSound(Consts.SoundType.BGM));
		KPI.Setting(KPI.GameSettingEvent.SE,storage.LoadSound(Consts.SoundType.SE));
		KPI.Setting(KPI.GameSettingEvent.ShowTutorial,storage.LoadTutorial());
		KPI.Setting(KPI.GameSettingEvent.PlayMovieShare,storage.LoadEverPlay());
		KPI.Setting(KPI.GameSettingEvent.Language,Localization.language);

		yield return null;
		// While CheckShowFirst(1) is false, the banner is shown and, after the loading popup is
		// hidden, the character unlock check runs.
		if (CheckShowFirst (1) == false) {
			ShowBanner (true);
		}

		HidePopupLoading(null);

		yield return null;
		if (CheckShowFirst (1) == false) {
			CheckCharacterUnlock (false);
		}

		yield return null;
		sequence = Consts.GameSequence.TITLE;
	}

}
