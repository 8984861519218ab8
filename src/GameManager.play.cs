/*
 * Runs a play from stage choice to result as a chain of coroutines, each ending by setting
 * `sequence` so that the main loop starts the next one. Stage selection picks a mission and builds
 * the stage info. `StageStart` and `GameStart` reset the play state and start `PlayClock`, which
 * drains the battery over time. Each tap runs `GameProcess`, which digs through `Dig` and
 * `BreakRock` on the row at `DIG_Y` and then scrolls the rock grid. `GameClear`, `MissionBonus`
 * and `GameResult` save the outcome. `ResumePlay` restarts play after a continue, and `GameEnd`
 * leads to retry, the next stage, the shop or the title. Counters such as `countRUBY` and the
 * `prev…` and `continueCurrent…` snapshots are shared between play and result so that a continued
 * play saves only its new progress.
 */
using UnityEngine;
using System;
using System.Collections;

///////////////////////////////////
// 作業モードのプレイ: ステージ選択・ステージ情報・採掘・クリアと失敗・リザルト・ポーズ
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	private const int DIG_Y			= Define.ROCK_MAX_Y_OFFSET;	// 掘る段 (その上は掘った後の縦穴)
	private const int BURST_ROWS	= 10;	// バーストで砕く段数
	private const int PANIC_DIGS	= 5;	// パニックで左右が入れ替わる採掘数
	private const float BATTERY_SPAN	= 3f;	// 電力1の持つ秒数
	private const int PINCH_BATTERY	= 3;	// 残りこの電力で BGM を速める
	private const int TIME_BONUS	= 100;	// ミッションボーナス: 残り電力1のスコア
	private Button stageButton		= null;	// ステージ選択: 中央のマップのステージを選ぶ

	// ステージ選択ボタンの押し先
	private class StageSelect : IButtonConfig
	{
		public GameManager owner;
		public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
		{
			owner.SelectStage();
		}
	}

	//---------------------------------------------
	// ステージ選択・ステージ情報
	//---------------------------------------------
	// タイトルのプレイ: 作業はステージ選択、他はステージ情報へ
	private IEnumerator GamePlay()
	{
		sequence = Consts.GameSequence.GAMESTOP;
		manageSound.PlaySelect();
		ShowBanner(false);
		yield return null;
		if (IsGameModeNormal()) {
			StageInit();
			UpdateStageButton();
			sequence = Consts.GameSequence.STAGEIN;
		} else {
			SetStageInfo();
			sequence = Consts.GameSequence.STAGEINFOIN;
		}
	}

	private void MovePage(bool next)
	{
		// The page is clamped to the range of `stagecellLists`. At the first or last page, a move
		// past the edge does nothing, with no sound and no redraw.
		int page = Mathf.Clamp(stagePage + (next ? 1 : -1), 0, stagecellLists.Length - 1);
		if (page == stagePage) {
			return;
		}
		stagePage = page;
		checkCenterOn = true;
		manageSound.PlaySelect();
		UpdatePageButton();
		UpdateStageButton();
	}

	// マップ map のゲート: 届いていて (前のマップまでクリア) 前のマップの星が足りるか、一度開いた
	private bool IsMapOpen(int map)
	{
		// Map 0 and indexes outside `gates` always count as open. A saved unlock keeps a map open
		// even if the star rule would now fail. Otherwise the map's first stage must be unlocked,
		// and the previous map's stars must reach the gate's value.
		return map <= 0 || map >= gates.Length || storage.LoadUnlockGate(map) || (IsUnlock(map * Define.STAGE_COUNT) && GetStarCount(map - 1) >= gates[map].value);
	}

	private void UpdateStageButton()
	{
		// The button is created once, on first use. Later calls only switch its type between
		// select and gate, according to whether the current page's map is open.
		if (stageButton == null) {
			StageSelect config = new StageSelect();
			config.owner = this;
			stageButton = Button.Instantiate(config, ViewObject(Consts.ViewCategory.STAGE), 20).GetComponent<Button>();
			stageButton.category = Consts.ButtonCategory.MISSION_WORK;
		}
		stageButton.type = IsMapOpen(stagePage) ? Consts.ButtonType.MISSION_WORK_SELECT : Consts.ButtonType.MISSION_GATE;
	}

	// 中央のマップの次に遊ぶステージ (未クリア、なければ金でないもの、なければ最初) を選ぶ。閉じたゲートは足りない星 (届いていなければクリアの案内) を出す
	private void SelectStage()
	{
		// Taps outside `STAGEWAIT` are ignored, so repeated taps during a transition cannot start
		// a second selection.
		if (sequence != Consts.GameSequence.STAGEWAIT) {
			return;
		}
		int map = stagePage;
		if (!IsMapOpen(map)) {
			// -1 is passed when the map's first stage is already unlocked, and 0 when it is not.
			ShowGateDialog(map, IsUnlock(map * Define.STAGE_COUNT) ? -1 : 0);
			UpdateStageButton();
			return;
		}
		// The unlock is saved the first time an open map is entered, so afterwards `IsMapOpen`
		// does not depend on the star count.
		if (map > 0 && !storage.LoadUnlockGate(map)) {
			storage.SaveUnlockGate(map);
		}
		MissionStageData pick = missions[map][0];
		// Both loops run from last to first, so the last assignment, which is the one that stays,
		// is the earliest matching stage. A rate of 1 is gold in `GameResult`, so the first loop
		// finds the earliest stage not yet gold. The second loop overrides it with the earliest
		// stage not yet achieved. Example: rates [1, 2, 0] and achieved [true, true, false] give
		// index 1 after the first loop and index 2 at the end.
		for (int i = missions[map].Length - 1; i >= 0; i--) {
			MissionStageData data = missions[map][i];
			if (storageM.LoadRate(data.stage - 1) != 1) {
				pick = data;
			}
		}
		for (int i = missions[map].Length - 1; i >= 0; i--) {
			if (!storage.LoadMissionIsAchieved(missions[map][i].stage - 1)) {
				pick = missions[map][i];
			}
		}
		// `stage` is one-based and `missionNo` is zero-based.
		missionNo = pick.stage - 1;
		manageSound.PlayOK();
		SetStageInfo();
		sequence = Consts.GameSequence.STAGEINFOIN;
	}

	// 次のステージ (マップが開いている時)。なければ -1
	private int NextMission()
	{
		for (int map = 0; map < missions.Length; map++) {
			foreach (MissionStageData data in missions[map]) {
				// `missionNo + 2` is the one-based stage number of the following mission. It is
				// returned as a zero-based index only if its map is open, and -1 is returned
				// otherwise.
				if (data.stage == missionNo + 2 && IsMapOpen(map)) {
					return missionNo + 1;
				}
			}
		}
		return -1;
	}

	// ステージ情報: ミッション (種類と目標)・星・アイコン
	private void SetStageInfo()
	{
		MissionStageData m = getMission();
		PopupManager p = PopupObject(Consts.PopupCategory.STAGEINFO);
		p.SetGameManager(this);
		p.SetGameMode(gamemode);
		p.SetExplain(IsGameModeNormal() ? m.explain : string.Empty);
		p.SetFlavor(m.flavor);
		p.SetLevel(StageNumber().ToString());
		// Outside normal mode the icon is drawn with rate 0, because saved rates belong to work
		// missions.
		p.SetSubSprite(m, IsGameModeNormal() ? storageM.LoadRate(missionNo) : 0);
		p.CanShow = true;
		SetNums(Consts.NumCategory.MISSION_INFO_NUMBER, StageNumber());
		SetNums(Consts.NumCategory.INFO_RATESCORE, m.rateGOLD);
		OnetimeItemInit();
		ButtonObject(Consts.ButtonCategory.MISSION_INFORMATION, 2).SetActive(false);
		ButtonObject(Consts.ButtonCategory.MISSION_INFORMATION, 3).SetActive(false);
		if (IsGameModeEndless()) {
			SetLVButtonActive(endlessLV, EndlessMaxLV());
		}
	}

	// 0: キャンセル (ステージ選択かタイトルへ) / 1: OK (プレイ開始へ)
	private IEnumerator StageInfoProgress(int n)
	{
		sequence = Consts.GameSequence.GAMESTOP;
		if (n == 0) {
			manageSound.PlayCancel();
			yield return StartCoroutine(ShowPopup(Consts.PopupCategory.STAGEINFO, false));
			// The closed popup may have led back to the title, and the banner is shown only in
			// that case.
			if (sequence == Consts.GameSequence.TITLE) {
				ShowBanner(true);
			}
			yield break;
		}
		manageSound.PlayOK();
		yield return StartCoroutine(StageInfoOut());
		sequence = Consts.GameSequence.STAGEINFOSTART;
	}

	// ステージ情報とステージ選択を閉じる (状態は呼び手が決める)
	private IEnumerator StageInfoOut()
	{
		manageSound.PlayPaperOUT();
		yield return StartCoroutine(manageAnim.PopupAnim(Consts.PopupCategory.STAGEINFO, false));
		ViewObject(Consts.ViewCategory.STAGEINFO).SetActive(false);
		// The stage-select view is open only when play started from the map, so it is closed only
		// if active.
		if (ViewObject(Consts.ViewCategory.STAGE).activeSelf) {
			yield return StartCoroutine(manageAnim.PopupAnim(Consts.PopupCategory.STAGE, false));
			ViewObject(Consts.ViewCategory.STAGE).SetActive(false);
		}
	}

	// 盤面を作り直し、タイトルを下げてプレイの画面にする
	private IEnumerator StageStart()
	{
		// The board is rebuilt before the play views are shown, so the first frame already shows
		// the new stage.
		GameInit();
		ViewObject(Consts.ViewCategory.TITLE).SetActive(false);
		ViewObject(Consts.ViewCategory.TOUCH).SetActive(false);
		ViewObject(Consts.ViewCategory.FIXED_INFO_TOP).SetActive(true);
		ViewObject(Consts.ViewCategory.FIXED_INFO_BOTTOM).SetActive(true);
		ViewObject(Consts.ViewCategory.FRAMEL).SetActive(true);
		ViewObject(Consts.ViewCategory.FRAMER).SetActive(true);
		tapLeft.gameObject.SetActive(true);
		tapRight.gameObject.SetActive(true);
		ShowBanner(false);
		yield return new WaitForSeconds(0.2f);
		sequence = Consts.GameSequence.GAMESTART;
	}

	//---------------------------------------------
	// プレイ
	//---------------------------------------------
	private IEnumerator GameStart()
	{
		MissionStageData m = getMission();
		isStarted = true;
		startsMission = true;
		canUseBattery = true;
		usesSpecialRock = false;
		switchesAntiGrav = false;
		switchesReverse = false;
		countdownPanic = 0;
		bonusCounter = 1;
		delayTime = 0f;
		// Every per-play flag is reset here, because retry and next stage reach `GameStart`
		// without a fresh scene.
		burst.Reset(0);
		// オラクル: はじめからバーストできる
		preparesBurst = UsesOnetime(Consts.OnetimeName.Oracle);
		// Only non-normal modes and already achieved missions load a high score. Otherwise
		// `oldHighScore` keeps its earlier value, and `GameResult` treats only a non-negative
		// value as a record to beat.
		if (!IsGameModeNormal() || storage.LoadMissionIsAchieved(missionNo)) {
			oldHighScore = LoadHighScore();
		}
		manageSound.PlayStart(gamemode);
		bgAlert.GameStart();
		everyplayRecorder.RecordEnable = storage.LoadEverPlay();
		everyplayRecorder.StartRecording();
		KPI.GameMode(gamemode, KPI.GameModeSubEvent.Play, GameLevel());
		yield return new WaitForSeconds(0.5f);
		// タイトルのチュートリアルの最後の吹き出しが閉じるまで待つ
		while (showTitleTutorial) {
			yield return null;
		}
		// The clock starts only after the title tutorial closes, so no battery drains while that
		// bubble is up.
		StartCoroutine(PlayClock());
		// 初めてのチュートリアルステージ (設定でスキップしていなければ)
		if (IsGameModeNormal() && m.tutorial && !storage.LoadTutorial() && !storage.LoadMissionIsAchieved(missionNo)) {
			StartCoroutine(PlayTutorial());
		} else {
			sequence = Consts.GameSequence.WAIT;
		}
	}

	// 電力は時間で減る (BATTERY_SPAN 秒で1。待ち・採掘中。ポーズ・チュートリアル・バースト中は止まる)。切れたら終わり
	private IEnumerator PlayClock()
	{
		// The loop ends as soon as `startsMission` is false. `ResumePlay` starts a new one after a
		// continue.
		while (startsMission) {
			bool usesBattery = getMission().battery;
			Consts.GameSequence s = sequence;
			if (usesBattery && batteryCount > 0 && !showsTutorial && !usesSpecialRock
				&& (s == Consts.GameSequence.WAIT || s == Consts.GameSequence.PROCESS || s == Consts.GameSequence.GAMESTOP)) {
				delayTime += Time.deltaTime;
				// The extra time is carried over instead of being reset. For example, a total of
				// 3.02 s takes one battery and keeps 0.02 s toward the next.
				if (delayTime >= BATTERY_SPAN) {
					delayTime -= BATTERY_SPAN;
					batteryCount--;
					// The speed-up happens once per play, when the battery first reaches 3 or
					// less. `GameClear` restores the pitch.
					if (!usePinchBGM && batteryCount <= PINCH_BATTERY) {
						usePinchBGM = true;
						manageSound.PitchBGM(true);
					}
				}
			}
			canUseBattery = !usesBattery || batteryCount > 0;
			// An empty battery ends play only in `WAIT`, so a dig still in `PROCESS` finishes
			// first. `GameProcess` makes the same battery check when it ends.
			if (!canUseBattery && s == Consts.GameSequence.WAIT) {
				startsMission = false;
				sequence = Consts.GameSequence.GAMECLEAR;
			}
			yield return null;
		}
	}

	// ステージのチュートリアル: ページの指す側を掘るか、配達エリアのタップで進む。最後のページの次で終わる
	private IEnumerator PlayTutorial()
	{
		showsTutorial = true;
		ViewObject(Consts.ViewCategory.TUTORIAL).SetActive(true);
		tutorial.SetExplain(missionNo, 1);
		sequence = Consts.GameSequence.TUTORIALWAIT;
		int last = -1;
		while (showsTutorial) {
			// The page shown when the tutorial first reports finished is remembered. The loop
			// leaves as soon as the player turns past that page.
			if (last < 0 && tutorial.finished) {
				last = tutorial.currentpage;
			}
			if (last >= 0 && tutorial.currentpage > last) {
				break;
			}
			yield return null;
		}
		EndPlayTutorial();
	}

	private void EndPlayTutorial()
	{
		// Guarded so that `GameEnd` can call this again safely after the tutorial has already
		// ended.
		if (!showsTutorial) {
			return;
		}
		showsTutorial = false;
		tutorial.CheckFinish();
		ViewObject(Consts.ViewCategory.TUTORIAL).SetActive(false);
		// The sequence is moved to `WAIT` only if the tutorial still owned it. Another state set
		// meanwhile, such as pause or game over, is kept.
		if (sequence == Consts.GameSequence.TUTORIALWAIT) {
			sequence = Consts.GameSequence.WAIT;
		}
	}

	// タイトルのチュートリアル: 指した所 (プレイ・ステージ選択・開始) を押した事にして次へ
	private void NextTutorial(int area)
	{
		// A tap counts only on the area the tutorial points at, and only in the sequence paired
		// with that area code. Any other tap leaves the tutorial on its current page.
		if (tutorial.CanTouchArea() != area) {
			return;
		}
		if (area == 5555 && sequence == Consts.GameSequence.TITLE) {
			StartCoroutine(GamePlay());
		} else if (area == 1111 && sequence == Consts.GameSequence.STAGEWAIT) {
			SelectStage();
		} else if (area == 3333 && sequence == Consts.GameSequence.STAGEINFOWAIT) {
			untouchOnetimeItems.SetActive(true);
			sequence = Consts.GameSequence.STAGEINFOOK;
		} else {
			return;
		}
		tutorial.Next();
	}

	// 採掘1回: タップした側の岩を掘る (バースト中は下の段をまとめて砕く)
	private IEnumerator GameProcess()
	{
		int area = mineTapAreaNow;
		// プレイ外 (タイトル・ショップの配達エリアのタップ) はその画面に戻す
		Consts.GameSequence back = !startsMission ? (ViewObject(Consts.ViewCategory.SHOP).activeSelf ? Consts.GameSequence.SHOPWAIT : Consts.GameSequence.TITLE)
			: showsTutorial ? Consts.GameSequence.TUTORIALWAIT : Consts.GameSequence.WAIT;
		if (usesSpecialRock) {
			yield return StartCoroutine(BurstProcess());
		} else if (area > 1 || !startsMission || (showsTutorial && tutorial.CanTouchArea() != area)) {
			// 採掘エリア以外、チュートリアルが止めている時は掘らない
			automata.status = Consts.AutomataStatus.WAIT;
			sequence = back;
			yield break;
		} else {
			// Area 0 digs the right column (x = 1) and area 1 digs the left column (x = 0). The
			// automaton then stands at +`ROCK_MERGIN_WID` or -`ROCK_MERGIN_WID`, from x * 2 - 1.
			int x = (area == 0) ? 1 : 0;
			mineCounter++;
			// Panic counts down one step for each dig. The remaining count goes to `SetDirection`
			// along with the gravity and reverse switches.
			if (countdownPanic > 0) {
				countdownPanic--;
			}
			automata.SetDirection(x == 1 ? Define.DIRECTION_RIGHT : -Define.DIRECTION_RIGHT, countdownPanic, switchesAntiGrav, switchesReverse);
			automata.positionX = Define.ROCK_MERGIN_WID * (x * 2 - 1);
			automata.status = Consts.AutomataStatus.HOLD;
			// The hold pose lasts one frame before the mining pose, so the dig is seen as two
			// steps.
			yield return null;
			automata.status = Consts.AutomataStatus.MINE;
			Dig(x);
			yield return new WaitForSeconds(0.1f);
			automata.status = Consts.AutomataStatus.WAIT;
			if (showsTutorial) {
				tutorial.Next();
			}
		}
		UpdateLV();
		// Three things end the play: death, the mission target in normal mode, or an empty battery
		// on battery stages. Each leads to `GAMECLEAR`.
		if (isDeathState || (IsGameModeNormal() && CheckMission()) || (getMission().battery && batteryCount <= 0)) {
			startsMission = false;
			sequence = Consts.GameSequence.GAMECLEAR;
		} else {
			sequence = showsTutorial ? Consts.GameSequence.TUTORIALWAIT : back;
		}
	}

	// 掘る段の x 側: 死の岩は即死 (タフネスがあれば砕く)、壊れない岩は弾かれ、硬い岩は削れる
	private void Dig(int x)
	{
		RockCell c = rockCells[x, DIG_Y];
		// With toughness, a death rock falls through and is dug like an ordinary rock.
		if (c.category == Consts.RockCategory.DEATH && c.type == Consts.RockType.NORMAL && !automata.CheckTough()) {
			isDeathState = true;
			manageSound.PlayDeath();
			return;
		}
		if (c.type == Consts.RockType.UNBREAK) {
			// Failed hits reset `bonusCounter`, so the rising jewel-sound chain restarts at 1.
			bonusCounter = 1;
			manageSound.PlayUnbreak();
			return;
		}
		c.dug += StatusValue((int)Consts.PowerUpType.POWER);
		rockCells[x, DIG_Y].dug = c.dug;
		// Damage builds up over hits until it reaches `life` times the power base. With power
		// equal to that base, a rock of life 3 takes three taps.
		if (c.dug < c.life * Define.PUK_BASE[(int)Consts.PowerUpType.POWER]) {
			bonusCounter = 1;
			manageSound.PlayTough();
			return;
		}
		// The dug row always scrolls once, and a drop rock adds its extra rows.
		int rows = 1 + BreakRock(x);
		for (int i = 0; i < rows; i++) {
			ScrollRock();
		}
	}

	// バースト: 下の段を左右とも砕いて進む (死の岩・壊れない岩もただ消える)
	private IEnumerator BurstProcess()
	{
		for (int i = 0; i < BURST_ROWS; i++) {
			// Each burst row scrolls at least once. Death and unbreakable rocks are not broken, so
			// they give no score or effects, but the scroll still carries them away.
			int rows = 1;
			for (int x = 0; x < Define.ROCK_MAX_X; x++) {
				RockCell c = rockCells[x, DIG_Y];
				if (c.category != Consts.RockCategory.MINED && c.category != Consts.RockCategory.DEATH && c.type != Consts.RockType.UNBREAK) {
					rows += BreakRock(x);
				}
			}
			manageSound.PlayBurst(i, BURST_ROWS);
			for (int j = 0; j < rows; j++) {
				ScrollRock();
			}
			UpdateLV();
			yield return new WaitForSeconds(0.1f);
		}
		// The fade-out is started without waiting, so play goes on while it runs.
		StartCoroutine(manageAnim.burstmode.FADEOUT());
		StartCoroutine(manageAnim.burstmode.OUT());
		usesSpecialRock = false;
	}

	// 岩を砕いた: スコア・宝石・岩の効果。戻り値は落下で余分に進む段数
	private int BreakRock(int x)
	{
		RockCell c = rockCells[x, DIG_Y];
		// The cell is marked mined before any effects run. Effects such as miracle and gyrate
		// rewrite only rows below `DIG_Y`, so the dug cell stays mined.
		rockCells[x, DIG_Y].category = Consts.RockCategory.MINED;
		Consts.RockType t = c.type;
		if (t == Consts.RockType.RANDOM) {
			t = Consts.RockType.RUBY + Utility.Random0ToN(3);
		}
		breakCounter++;
		manageSound.PlayJewel(bonusCounter++, true, t, c.life);
		long score = 10 * depthLV;
		int drop = 0;
		if (Utility.IsRockTypeGem(t)) {
			// 錬成力は PUK_BASE で宝石1個: 端数は次に砕いた岩へ持ち越す
			int alchemy = StatusValue((int)Consts.PowerUpType.ALCHEMY), unit = Define.PUK_BASE[(int)Consts.PowerUpType.ALCHEMY];
			// Every broken rock counts in `breakCounter`, so the fraction carries across all
			// rocks. With alchemy 150 and unit 100, gem rocks broken as the 1st, 2nd, 3rd and 4th
			// rock give 1, 2, 1 and 2 gems. A treasure rock triples its gems.
			AddGem(t, (breakCounter * alchemy / unit - (breakCounter - 1) * alchemy / unit) * (c.treasure ? 3 : 1));
		} else if (c.treasure) {
			for (Consts.RockType g = Consts.RockType.RUBY; g <= Consts.RockType.SAPPHIRE; g++) {
				AddGem(g, 1);
			}
		}
		if (c.treasure) {
			manageSound.PlayTreasure();
		}
		switch (t) {
		case Consts.RockType.ORE:
			score *= 5;
			break;
		case Consts.RockType.FASTCHARGER:
			// Adds 1 plus a random amount within the mission's charger range, capped at
			// `batteryMax`.
			batteryCount = Math.Min(batteryMax, batteryCount + 1 + Utility.RandomRange(getMission().chargerlvmin, getMission().chargerlvmax));
			manageSound.PlayBattery();
			break;
		case Consts.RockType.SPECIAL:
			// 誘爆の岩: バーストの準備 (メーターが満ちていれば使える)
			if (!usesSpecialRock && !preparesBurst) {
				preparesBurst = true;
				StartCoroutine(ShowAlert(Consts.ViewCategory.BURSTMAX));
			}
			manageSound.PlaySpecial();
			break;
		case Consts.RockType.MIRACLE:
		case Consts.RockType.ALCHEMIST:
			// 下の3段が宝石 (ミラクル) か金鉱 (アルケミスト) に変わる
			for (int y = DIG_Y + 1; y <= DIG_Y + 3; y++) {
				for (int i = 0; i < Define.ROCK_MAX_X; i++) {
					RockCell r = new RockCell();
					r.category = (t == Consts.RockType.MIRACLE) ? Consts.RockCategory.JEWEL : Consts.RockCategory.PLAIN;
					r.type = (t == Consts.RockType.MIRACLE) ? Consts.RockType.RUBY + Utility.Random0ToN(3) : Consts.RockType.ORE;
					r.life = 1;
					rockCells[i, y] = r;
				}
			}
			manageSound.PlayMiracle();
			break;
		case Consts.RockType.DROP:
			drop = 2;
			manageSound.PlayDrop();
			break;
		case Consts.RockType.ANTIGRAV:
			switchesAntiGrav = !switchesAntiGrav;
			manageSound.PlayAntiGrav();
			break;
		case Consts.RockType.REVERSE:
			switchesReverse = !switchesReverse;
			manageSound.PlayReverse();
			break;
		case Consts.RockType.GYRATE:
			// 下の段の左右が入れ替わる
			for (int y = DIG_Y + 1; y < Define.ROCK_MAX_Y + Define.ROCK_MAX_Y_OFFSET; y++) {
				RockCell r = rockCells[0, y];
				rockCells[0, y] = rockCells[1, y];
				rockCells[1, y] = r;
			}
			manageSound.PlayGyrate();
			break;
		case Consts.RockType.PANIC:
			countdownPanic = PANIC_DIGS;
			manageSound.PlayPanic();
			break;
		}
		// Integer math applies the score enchant as a percentage. For example, an ore rock at
		// depth LV 3 gives 10 × 3 × 5 = 150, and a 20% enchant raises that to 180.
		scoreCounter += score * (100 + EquipValue(Consts.EnchantType.SCORE)) / 100;
		return drop;
	}

	private void AddGem(Consts.RockType type, int n)
	{
		// 宝石の機材は倍率、スノーマンはさらに倍
		n *= Math.Max(1, EquipValue(Consts.EnchantType.RUBY + Utility.GemNum(type))) * (UsesOnetime(Consts.OnetimeName.Snowman) ? 2 : 1);
		// The gem array and the per-type counter both grow. `GameResult` saves only the difference
		// between the counters and the `prev…` snapshot.
		gems[Utility.GemNum(type)] += n;
		switch (type) {
		case Consts.RockType.RUBY:		countRUBY += n; break;
		case Consts.RockType.EMERALD:	countEMERALD += n; break;
		case Consts.RockType.SAPPHIRE:	countSAPPHIRE += n; break;
		case Consts.RockType.ORICHALCUM:	countORICHALCUM += n; break;
		}
		DrawUpMessageGem(n, type);
	}

	// 「+N 宝石」: 少し浮かんで消える
	private void DrawUpMessageGem(int num, Consts.RockType type)
	{
		if (num <= 0) {
			return;
		}
		GameObject o = new GameObject("UpMessageGem");
		o.transform.SetParent(ViewTransform(Consts.ViewCategory.MESSAGE_M), false);
		o.AddComponent<UILabel>().text = string.Format("+{0} {1}", num, Utility.GetGemName(type));
		StartCoroutine(RiseAndDestroy(o));
	}

	private IEnumerator RiseAndDestroy(GameObject o)
	{
		// The label rises 40 units over about one second. The loop stops early if the object was
		// destroyed elsewhere.
		for (float t = 0f; t < 1f && o != null; t += Time.deltaTime) {
			o.transform.localPosition = new Vector3(0f, t * 40f, 0f);
			yield return null;
		}
		Destroy(o);
	}

	// 今回のプレイでミッションの目標に届いた
	private bool CheckMission()
	{
		MissionStageData m = getMission();
		// Always false outside normal mode or when the target is not positive. So endless and
		// challenge plays end only by death or battery.
		return IsGameModeNormal() && m.maxvalue > 0 && GetMissionValue() >= m.maxvalue;
	}

	//---------------------------------------------
	// ポーズ
	//---------------------------------------------
	private IEnumerator GamePause(bool pause)
	{
		ScoreBoard board = scoreboards[(int)Consts.ScoreBoardType.PAUSE];
		if (pause) {
			MissionStageData m = getMission();
			automata.SetPause(true);
			manageSound.PlayPaused();
			manageSound.PauseBGM();
			ViewObject(Consts.ViewCategory.PAUSEMENU).SetActive(true);
			// The board gets score 0 and no rate, clear or record flags, because the play is not
			// over yet.
			board.SetBoard(Consts.ScoreBoardType.PAUSE, IsGameModeNormal(), IsGameModeEndless() ? endlessLV : 0, automata.atlas, automata.GetSpriteName(Consts.AutomataStatus.WAIT), 0, false, false, m.explain, string.Empty);
			SetScoreBoardNum((int)Consts.ScoreBoardType.PAUSE);
			yield return StartCoroutine(manageAnim.pausemenu.IN());
			sequence = Consts.GameSequence.PAUSEMENU;
		} else {
			manageSound.PlayReturned();
			yield return StartCoroutine(manageAnim.pausemenu.OUT());
			ViewObject(Consts.ViewCategory.PAUSEMENU).SetActive(false);
			automata.SetPause(false);
			manageSound.ResumeBGM();
			sequence = Consts.GameSequence.WAIT;
		}
	}

	// 作業を途中でやめる時だけ確かめる (ポーズから。リザルトからは確かめない)
	private bool CanShowWorkExitDialog(bool fromPause)
	{
		return fromPause && IsGameModeNormal() && startsMission;
	}

	// はいでタイトル (true) かリトライ (false) へ。いいえでポーズのまま
	private void ShowWorkExitDialog(bool toTitle)
	{
		messageDialog.SetType(MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL);
		messageDialog.SetText(Utility.LocalizeText("DIALOG-WORK-EXIT"), string.Empty);
		messageDialog.OnYesClicked = delegate() {
			manageSound.PlayOK();
			// Yes takes effect only if the pause menu is still open, so a dialog left open after
			// resuming cannot end the play.
			if (sequence == Consts.GameSequence.PAUSEMENU) {
				sequence = toTitle ? Consts.GameSequence.GAMEMISSIONEXIT : Consts.GameSequence.GAMERETRY;
			}
		};
		messageDialog.OnNoClicked = delegate() {
			manageSound.PlayCancel();
		};
		manageSound.PlayPaperIN();
		messageDialog.Show(true);
	}

	// 作業を途中でやめた: 見つけた宝石は持ち帰らずタイトルへ
	private IEnumerator GameFinish(bool show)
	{
		startsMission = false;
		KPI.GameMode(gamemode, KPI.GameModeSubEvent.Title, GameLevel());
		if (show) {
			yield return StartCoroutine(manageAnim.missionexit.IN());
			yield return StartCoroutine(manageAnim.missionexit.OUT());
		}
		sequence = Consts.GameSequence.GAMEEND;
	}

	//---------------------------------------------
	// 終わり・リザルト
	//---------------------------------------------
	// プレイの終わり: 達成・故障・電力切れを知らせる
	private IEnumerator GameClear()
	{
		startsMission = false;
		bool clear = CheckMission();
		// Death takes precedence, then mission clear, then a short circuit. The sprite name below
		// becomes, for example, "MESSAGE-DIED".
		Consts.MessType type = isDeathState ? Consts.MessType.DIED : clear ? Consts.MessType.MISSION : Consts.MessType.SHORTED;
		if (usePinchBGM) {
			usePinchBGM = false;
			manageSound.PitchBGM(false);
		}
		manageSound.StopBGM();
		manageSound.PlayResult(clear);
		if (!clear) {
			automata.status = Consts.AutomataStatus.DOWN;
			KPI.Death(gamemode, isDeathState ? KPI.DeathSubEvent.Died : KPI.DeathSubEvent.Shorted, GameLevel());
		}
		KPI.GameMode(gamemode, clear ? KPI.GameModeSubEvent.Clear : KPI.GameModeSubEvent.Die, GameLevel());
		bgAlert.GameEnd();
		everyplayRecorder.StopRecording();
		UISprite sprite = message.GetComponent<UISprite>();
		// A `UISprite` is added on first use if the message object lacks one.
		if (sprite == null) {
			sprite = message.gameObject.AddComponent<UISprite>();
		}
		sprite.spriteName = "MESSAGE-" + type;
		message.gameObject.SetActive(true);
		ViewObject(Consts.ViewCategory.MESSAGE).SetActive(true);
		ViewObject(Consts.ViewCategory.GOALANIM).SetActive(clear);
		yield return StartCoroutine(manageAnim.message.IN());
		yield return new WaitForSeconds(1.5f);
		message.gameObject.SetActive(false);
		ViewObject(Consts.ViewCategory.MESSAGE).SetActive(false);
		ViewObject(Consts.ViewCategory.GOALANIM).SetActive(false);
		// Only a cleared battery stage goes on to the bonus. Every other ending goes straight to
		// the result.
		sequence = (clear && getMission().battery) ? Consts.GameSequence.MISSIONBONUS : Consts.GameSequence.GAMERESULT;
	}

	// 達成ボーナス: 残った電力をスコアにする
	private IEnumerator MissionBonus()
	{
		// Each remaining battery unit is turned into `TIME_BONUS` points, 0.1 s apart. For
		// example, 7 units add 700 points over 0.7 s.
		while (batteryCount > 0) {
			batteryCount--;
			scoreCounter += TIME_BONUS;
			manageSound.PlayJewel(1, true, Consts.RockType.ORE, 1);
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		sequence = Consts.GameSequence.GAMERESULT;
	}

	// リザルト: 宝石と記録を保存し、スコアと星を出す
	private IEnumerator GameResult()
	{
		MissionStageData m = getMission();
		bool clear = CheckMission();
		long score = GetFinalScore();
		int rate = 0;
		if (IsGameModeNormal()) {
			if (clear) {
				// Lower rate numbers are better. With gold at 5000 and silver at 3000, a score of
				// 4000 gives 2. Uncleared plays keep rate 0, and their mission and score are not
				// saved.
				rate = (score >= m.rateGOLD) ? 1 : (score >= m.rateSILVER) ? 2 : 3;
				storage.SaveMission(missionNo, true, false);
				storageM.SaveScoreN(missionNo, score, m.rateMAX);
			}
			// Only the first result of a play counts as a play, so results reached after a
			// continue do not count it again.
			if (rechargeNum == 0) {
				storage.SaveTotalWorkPlay(storage.LoadTotalWorkPlay() + 1);
			}
		} else {
			if (IsGameModeEndless()) {
				if (GameCenter.IsSignIn()) {
					// The score goes to the leaderboard only when signed in. The local bests are
					// updated in either case.
					Social.ReportScore(score, GPGSIds.leaderboard_endless_mode_score, null);
				}
				if (GetDepthINT() > storage.LoadDepthENDLESS()) {
					storage.SaveDepthENDLESS(GetDepthINT());
				}
				if (score > storage.LoadScoreENDLESS()) {
					storage.SaveScoreENDLESS(score);
				}
				storageM.SaveScoreE(GameLevel(), score, GetDepthINT());
			} else if (IsGameModeChallenge()) {
				storageM.SaveScoreC(GameLevel(), score, GetDepthINT());
				if (score > storage.LoadScoreCHALLENGE()) {
					storage.SaveScoreCHALLENGE(score);
				}
			}
			if (rechargeNum == 0) {
				storage.SaveTotalEndlessPlay(storage.LoadTotalEndlessPlay() + 1);
			}
		}
		// 見つけた宝石は持ち帰る (コンティニュー前の分は保存済み)
		storage.SaveGem(Consts.RockType.RUBY, countRUBY - prevRUBY);
		storage.SaveGem(Consts.RockType.EMERALD, countEMERALD - prevEMERALD);
		storage.SaveGem(Consts.RockType.SAPPHIRE, countSAPPHIRE - prevSAPPHIRE);
		storage.SaveGem(Consts.RockType.ORICHALCUM, countORICHALCUM - prevORICHALCUM);
		storage.SaveLocalOrichalcum(countORICHALCUM - prevORICHALCUM);
		storage.SaveTotalCell(storage.LoadTotalCell() + breakCounter - continueCurrentTotalXell);
		storage.SaveTotalDepthMeter(storage.LoadTotalDepthMeter() + GetDepthINT() - continueCurrentTotalDepth);
		storage.SaveTotalGemNum(storage.LoadTotalGemNum() + GetTotalGem());
		storage.SaveTotalBurst(storage.LoadTotalBurst() + burstCount - continueCurrentTotalBurst);
		storage.SaveTotalScore(storage.LoadTotalScore() + score - continueCurrentTotalScore);
		storage.MasterSave();
		// 持ち帰った宝石は一時保管から消す (中断で保管した分を次の起動で足さない)
		storage.ResetTemp();
		CheckCharacterUnlock(true);
		// エンドレスは見つけた宝石に応じたボーナス (ダイアログを閉じると保存)
		if (IsGameModeEndless()) {
			endlessbonus = CalcEndlessBonus();
			if (endlessbonus > 0) {
				endlessbonusDialog.SetNum(endlessbonus);
				endlessbonusDialog.Show(true);
			}
		}
		// 最高記録を超えたら、ボーナスを閉じてから新記録ダイアログ
		bool newRecord = oldHighScore >= 0 && score > oldHighScore;
		if (!IsGameModeNormal() && newRecord) {
			// The record dialog waits until the bonus dialog closes, so the two never overlap.
			while (endlessbonusDialog.IsShow()) {
				yield return null;
			}
			newrecordDialog.Show(true);
		}
		// 結果の表示
		string hint = string.Empty;
		// The last hint in list order whose level is at or below the stage number wins.
		foreach (Hint h in hints) {
			if (h != null && h.lv <= StageNumber()) {
				hint = h.text;
			}
		}
		ScoreBoard board = scoreboards[(int)Consts.ScoreBoardType.RESULT];
		board.SetBoard(Consts.ScoreBoardType.RESULT, IsGameModeNormal(), IsGameModeEndless() ? endlessLV : 0, automata.atlas, automata.GetSpriteName(Consts.AutomataStatus.WAIT),
			rate, clear, newRecord, m.explain, hint);
		SetScoreBoardNum((int)Consts.ScoreBoardType.RESULT);
		// The gauge is drawn only for missions with a positive target. `checkScoreBoard` is set
		// only in that case.
		if (m.maxvalue > 0) {
			board.SetGauge(m.type, m.maxvalue, Math.Min(GetMissionValue(), m.maxvalue));
			checkScoreBoard = true;
		}
		// Clears offer the next stage when `NextMission` finds an open one. Deaths cannot
		// continue. Battery failures offer a continue.
		ButtonObject(Consts.ButtonCategory.RESULT, 2).type = clear ? (NextMission() >= 0 ? Consts.ButtonType.GAME_NEXTLV : Consts.ButtonType.GAME_NOTNEXTLV)
			: isDeathState ? Consts.ButtonType.GAME_NOTNEXTLV : Consts.ButtonType.GAME_CONTINUE;
		ButtonObject(Consts.ButtonCategory.RESULT, 5).type = everyplayRecorder.RecordEnable && everyplayRecorder.RecordAvailable ? Consts.ButtonType.SHARE_EP : Consts.ButtonType.SHARE_EP_NOT;
		ViewObject(Consts.ViewCategory.RESULT).SetActive(true);
		yield return StartCoroutine(manageAnim.result.IN());
		ShowBanner(true);
		// 作業をいくつかクリアする毎にストアの評価を頼む
		if (clear && !storage.LoadStoreReviewEnd()) {
			// The count rises once per clear. When it reaches `REVIEW_INTERVAL_WORK`, it goes back
			// to 0 and the review dialog is shown.
			int n = storage.LoadStoreReviewCount() + 1;
			if (n >= Define.REVIEW_INTERVAL_WORK) {
				n = 0;
				ShowStoreReviewDialog();
			}
			storage.SaveStoreReviewCount(n);
		}
		sequence = Consts.GameSequence.GAMERESULTWAIT;
	}

	// コンティニュー (SetRecharge から): 保存済みの分を覚え、電力を満たしてプレイに戻る
	private IEnumerator ResumePlay()
	{
		// Snapshots the totals already saved by `GameResult`, so that the next result saves only
		// what this continued play adds.
		prevRUBY = countRUBY;
		prevEMERALD = countEMERALD;
		prevSAPPHIRE = countSAPPHIRE;
		prevORICHALCUM = countORICHALCUM;
		continueCurrentTotalXell = breakCounter;
		continueCurrentTotalDepth = GetDepthINT();
		continueCurrentTotalBurst = burstCount;
		continueCurrentTotalScore = GetFinalScore();
		yield return StartCoroutine(manageAnim.result.OUT());
		ViewObject(Consts.ViewCategory.RESULT).SetActive(false);
		ShowBanner(false);
		endlessbonus = 0;
		BatteryInit();
		delayTime = 0f;
		isDeathState = false;
		automata.status = Consts.AutomataStatus.WAIT;
		// Queued taps are cleared so that taps made on the result screen are not replayed as digs.
		tapstack.Clear();
		startsMission = true;
		manageSound.StopJingle();
		manageSound.PlayGame(gamemode, 0f);
		bgAlert.GameStart();
		// A new clock is needed because the previous `PlayClock` loop stopped when `startsMission`
		// became false.
		StartCoroutine(PlayClock());
		sequence = Consts.GameSequence.WAIT;
	}

	// リザルト・ポーズから: リトライ、次のステージ、ショップ、タイトル
	private IEnumerator GameEnd(bool isRetry, bool showShop, bool showNext)
	{
		isStarted = false;
		startsMission = false;
		// ワンタイムアイテムはその作業かぎり
		foreach (OnetimeItem item in onetimeItems) {
			item.SetSelected(false);
		}
		EndPlayTutorial();
		automata.SetPause(false);
		manageSound.StopJingle();
		everyplayRecorder.StopRecording();
		if (ViewObject(Consts.ViewCategory.RESULT).activeSelf) {
			yield return StartCoroutine(manageAnim.result.OUT());
		}
		if (ViewObject(Consts.ViewCategory.PAUSEMENU).activeSelf) {
			yield return StartCoroutine(manageAnim.pausemenu.OUT());
		}
		// Retry skips `GameInit` and goes straight back to `STAGEINFOSTART` with the same mission
		// and modes.
		if (isRetry) {
			sequence = Consts.GameSequence.STAGEINFOSTART;
			yield break;
		}
		// The next mission is read from the current `missionNo` before `GameInit` runs. A shop
		// request takes precedence over going to the next stage.
		int next = showNext ? NextMission() : -1;
		GameInit();
		manageSound.PlayTitle();
		ShowBanner(true);
		if (showShop) {
			sequence = Consts.GameSequence.SHOPIN;
		} else if (next >= 0) {
			missionNo = next;
			SetStageInfo();
			sequence = Consts.GameSequence.STAGEINFOIN;
		} else {
			sequence = Consts.GameSequence.TITLE;
		}
	}
}
