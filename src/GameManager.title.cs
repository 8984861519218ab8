/*
 * Handles popups, message dialogs, unlock tutorials, per-frame checks on the title and result
 * screens, and callbacks from dialogs and movie ads. ShowPopup finds the popup's view through
 * POPUP_VIEWS, plays its animation and sets the next wait state, but only if `sequence` is still
 * GAMESTOP. Several callbacks below use the same check, so a state set meanwhile is not
 * overwritten. Each tutorial kind is a small state machine advanced by StepTutorial, and
 * showTitleTutorial lets only one tutorial show at a time. Progress is kept in storage flags that
 * UpdateBadge and the tutorial completion actions move forward.
 */
using UnityEngine;
using System.Collections;

///////////////////////////////////
// タイトルまで: ダイアログ・ポップアップ・チュートリアル・タイトルの更新・コールバック
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	// Consts.PopupCategory順: ポップアップを載せるビュー (-1 はポップアップ自身)
	private static readonly int[] POPUP_VIEWS = {
		(int)Consts.ViewCategory.HOWTO, -1, (int)Consts.ViewCategory.MISSION, (int)Consts.ViewCategory.EXITDIALOG,
		(int)Consts.ViewCategory.PUK_DIALOG, (int)Consts.ViewCategory.OPTION, -1, (int)Consts.ViewCategory.STAGE,
		(int)Consts.ViewCategory.STAGEINFO, -1, -1, -1, (int)Consts.ViewCategory.CHARACHANGE,
	};
	private Shop dialogShop				= null;		// ショップダイアログで買うもの (BuyConfirm が使う)
	/// <summary>
	/// UpdateCharaChange uses this to tell a selection that has not opened yet from one that has
	/// just closed.
	/// </summary>
	private bool charaSelectOpened		= false;	// キャラクター選択が開いた

	// タップ位置のアイコン (-1 で全部消す)
	private void ShowTapIcon(int area)
	{
		// The last area is cached, so repeated calls with the same value skip the loop. -1 matches
		// no index, so every icon is hidden.
		if (area == OldShowIconID) {
			return;
		}
		OldShowIconID = area;
		for (int i = 0; i < tapIcons.Length; i++) {
			tapIcons[i].SetActive(i == area);
		}
	}

	// ポップアップの出し入れ。Update から来て GAMESTOP のままなら、次の状態へ進める
	private IEnumerator ShowPopup(Consts.PopupCategory category, bool show)
	{
		int viewIndex = POPUP_VIEWS[(int)category];
		GameObject view = (viewIndex < 0) ? PopupObject(category).gameObject : ViewObject(viewIndex);
		// The loading popup plays no paper sound.
		bool loading = category == Consts.PopupCategory.LOADING;
		if (show) {
			// The view is activated before the opening animation and deactivated only after the
			// closing one.
			view.SetActive(true);
		}
		if (!loading) {
			if (show) manageSound.PlayPaperIN(); else manageSound.PlayPaperOUT();
		}
		yield return StartCoroutine(manageAnim.PopupAnim(category, show));
		if (!show) {
			view.SetActive(false);
		}
		// Categories not listed below leave the state unchanged.
		Consts.GameSequence next = sequence;
		switch (category) {
		case Consts.PopupCategory.HOWTO:	next = show ? Consts.GameSequence.HOWTOWAIT : Consts.GameSequence.TITLE; break;
		case Consts.PopupCategory.MISSION:	next = show ? Consts.GameSequence.MISSIONWAIT : Consts.GameSequence.TITLE; break;
		case Consts.PopupCategory.OPTION:	next = show ? Consts.GameSequence.OPTIONWAIT : oldsequence; break;
		case Consts.PopupCategory.PURCHASE:	next = show ? Consts.GameSequence.PURCHASEWAIT : oldsequence; break;
		case Consts.PopupCategory.PUKDIALOG:	next = show ? Consts.GameSequence.PUKDIALOGWAIT : Consts.GameSequence.SHOPWAIT; break;
		case Consts.PopupCategory.RECHARGE:	next = show ? Consts.GameSequence.RECHARGEWAIT : Consts.GameSequence.GAMERESULTWAIT; break;
		case Consts.PopupCategory.STAGE:	next = show ? Consts.GameSequence.STAGEWAIT : Consts.GameSequence.TITLE; break;
		case Consts.PopupCategory.STAGEINFO:
			// Closing stage info returns to the stage list if it is open, and to the title
			// otherwise.
			next = show ? Consts.GameSequence.STAGEINFOWAIT : ViewObject(Consts.ViewCategory.STAGE).activeSelf ? Consts.GameSequence.STAGEWAIT : Consts.GameSequence.TITLE;
			break;
		case Consts.PopupCategory.CHARACHANGE:	next = show ? Consts.GameSequence.CHARACHANGEWAIT : Consts.GameSequence.TITLE; break;
		}
		if (sequence == Consts.GameSequence.GAMESTOP) {
			sequence = next;
		}
	}

	//---------------------------------------------
	// ダイアログ
	//---------------------------------------------
	private void ShowInformationDialog(string title, string text)
	{
		ShowOKDialog(title, text, MessageDialog.MessageDialogColor.NORMAL);
		manageSound.PlayPaperIN();
	}

	private void ShowErrorDialog(string title, string text)
	{
		ShowOKDialog(title, text, MessageDialog.MessageDialogColor.ALERT);
		manageSound.PlayPaused();
	}

	// OKだけのダイアログ。OKの処理は一度きり (後で足される処理と重ならない)
	private void ShowOKDialog(string title, string text, MessageDialog.MessageDialogColor color)
	{
		messageDialog.SetType(MessageDialog.MessageDialogType.OK_ONLY, color);
		messageDialog.SetText(text, title);
		// The handler clears itself, so it runs only once, even if the dialog is reused.
		messageDialog.OnOKClicked = delegate() {
			messageDialog.OnOKClicked = null;
			manageSound.PlayOK();
		};
		messageDialog.Show(true);
	}

	// 終了確認: はいでアプリ終了、いいえ(戻るキー)でタイトルへ
	private void ShowExitDialog()
	{
		messageDialog.SetType(MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL);
		messageDialog.SetText(Utility.LocalizeText("DIALOG-EXIT"), string.Empty);
		messageDialog.OnYesClicked = delegate() {
			manageSound.PlayOK();
			sequence = Consts.GameSequence.APP_END;
		};
		messageDialog.OnNoClicked = delegate() {
			manageSound.PlayCancel();
			sequence = Consts.GameSequence.EXITDIALOGOUT;
		};
		manageSound.PlayPaperIN();
		messageDialog.Show(true);
	}

	private IEnumerator CloseExitDialog()
	{
		// Waits until the dialog is fully hidden before returning to the title.
		while (messageDialog.IsVisible()) {
			yield return null;
		}
		sequence = Consts.GameSequence.TITLE;
	}

	// まだ遊べないモード・機能: 開くクリア数を知らせる
	private void ShowModeChangeDialog(Consts.UnlockType type)
	{
		// The dialog title is the message of the unlock with the same level. The last match wins,
		// and the title stays empty if there is none.
		int lv = Define.UNLOCK_LV[(int)type];
		string title = string.Empty;
		foreach (Unlock unlock in unlocks) {
			if (unlock != null && unlock.lv == lv) {
				title = unlock.message;
			}
		}
		ShowCloseDialog(string.Format(Utility.LocalizeText("UNLOCK-CONDITION-LEVELCLEAR"), lv), title, 0);
	}

	// 装備強化のプルダウンを一度も触っていなければ、吹き出しで促す
	private void TouchPulldownCheck()
	{
		shopFukidashi.SetActive(!storageI.LoadTouchPulldown());
	}

	//---------------------------------------------
	// チュートリアル (タイトル・ショップ・ステージ情報・キャラ変更で出るもの)
	//---------------------------------------------
	// seq が WAIT (表示中) で limit の手前か
	private static bool TutorialRunning(Consts.TutorialSequence seq, Consts.TutorialSequence limit)
	{
		// Returns true for any value from START up to, but not including, limit. This depends on
		// the order of the enum.
		return seq >= Consts.TutorialSequence.START && seq < limit;
	}

	// はじめのチュートリアルが n の状態 (1: 出す)
	private bool CheckShowFirst(int n)
	{
		// This overload reads the saved flag: 1 means the tutorial is due, and it becomes 2 when
		// finished. The overload below checks the in-memory state.
		return storage.LoadShowFirst() == n;
	}

	private bool CheckShowFirst(Consts.TutorialSequence seq)
	{
		return TutorialRunning(firstSequence, seq);
	}

	private bool CheckShowShop(Consts.TutorialSequence seq)
	{
		return TutorialRunning(shopSequence, seq);
	}

	private bool CheckShowModeChange(Consts.TutorialSequence seq)
	{
		return TutorialRunning(modechangeSequence, seq);
	}

	private bool CheckShowOnetime(Consts.TutorialSequence seq)
	{
		return TutorialRunning(onetimeitemSequence, seq);
	}

	private bool CheckShowCharaChange(Consts.TutorialSequence seq)
	{
		return TutorialRunning(charachangeSequence, seq);
	}

	// エンドレスの案内: WORK は解放後まだ作業モード (1)、ENDLESS は切り替えて案内待ち (2)
	private bool CheckShowEndless(Consts.Mode mode)
	{
		int n = storage.LoadShowEndless();
		// The flag goes 0 (locked), 1 (unlocked, still in normal mode), 2 (switched to endless)
		// and 3 (guide done). UpdateBadge and the tutorial's completion action move it forward.
		return (mode == Consts.Mode.WORK) ? n == 1 && IsGameModeNormal() : n == 2 && IsGameModeEndless();
	}

	// チュートリアル表示中はボタンを受け付けない
	private bool CheckTutorialSequence()
	{
		return showTitleTutorial || sequence == Consts.GameSequence.TUTORIALWAIT;
	}

	// 解放で出るチュートリアルを始め、最後のページの次のタップで終える
	private void UpdateUnlockTutorial()
	{
		// Each condition matters only for starting a tutorial. Because StepTutorial will not start
		// one while another is shown, calls earlier in this list win when several are due in the
		// same frame.
		Consts.GameSequence s = sequence;
		firstSequence = StepTutorial(firstSequence, s == Consts.GameSequence.TITLE && CheckShowFirst(1),
			-90001, Consts.TutorialMode.FIRST, () => storage.SaveShowFirst(2));
		// The shop flag is -1 before the shop unlocks, 2 once it is due (set by UpdateBadge), and
		// 3 when done.
		shopSequence = StepTutorial(shopSequence, s == Consts.GameSequence.SHOPWAIT && storageI.LoadTutorialShop() == 2,
			-10001, Consts.TutorialMode.SHOP, () => storageI.SaveTutorialShop(3));
		modechangeSequence = StepTutorial(modechangeSequence, s == Consts.GameSequence.TITLE && CheckShowEndless(Consts.Mode.WORK) && storage.LoadShowModeChange() < 2,
			-25001, Consts.TutorialMode.MODECHANGE, () => storage.SaveShowModeChange(2));
		endlessSequence = StepTutorial(endlessSequence, s == Consts.GameSequence.TITLE && CheckShowEndless(Consts.Mode.ENDLESS),
			-20001, Consts.TutorialMode.ENDLESS, () => storage.SaveShowEndless(3));
		onetimeitemSequence = StepTutorial(onetimeitemSequence, s == Consts.GameSequence.STAGEINFOWAIT && IsUnlock(Consts.UnlockType.ONETIMEITEM) && storageI.LoadTutorial() != 2,
			-30001, Consts.TutorialMode.ONETIME, () => storageI.SaveTutorial(2));
		charachangeSequence = StepTutorial(charachangeSequence, s == Consts.GameSequence.CHARACHANGEWAIT && IsUnlock(Consts.UnlockType.CHARACHANGE) && storage.LoadShowCharaChange() < 2,
			-40001, Consts.TutorialMode.CHARACHANGE, () => storage.SaveShowCharaChange(2));
		if (showTitleTutorial) {
			// ボタンを押させるページでは、そのボタンの上のタップを有効にする
			foreach (Tap t in new Tap[] { tapStage, tapSelect, tapPlay }) {
				bool on = tutorial.CanTouchArea() == t.area;
				if (t.gameObject.activeSelf != on) t.gameObject.SetActive(on);
			}
		}
	}

	private Consts.TutorialSequence StepTutorial(Consts.TutorialSequence seq, bool due, int stage, Consts.TutorialMode mode, System.Action done)
	{
		// Any state other than WAIT is the start branch.
		if (seq != Consts.TutorialSequence.WAIT) {
			// 一度に一つ、ダイアログやローディングが出ていない時に始める
			if (!due || showTitleTutorial || showsTutorial || showLoading || !CanShowDialog()) {
				return seq;
			}
			showTitleTutorial = true;
			// -1 means the last page has not been reached yet.
			tutorialpage = -1;
			ViewObject(Consts.ViewCategory.TUTORIAL).SetActive(true);
			tutorial.SetExplain(stage, 1);
			KPI.Tutorial(mode, 0);
			return Consts.TutorialSequence.WAIT;
		}
		// When the tutorial reports it is finished, the current page is recorded. For example,
		// finishing at page 4 records 4, and the tutorial ends once currentpage becomes 5.
		if (tutorialpage < 0 && tutorial.finished) {
			tutorialpage = tutorial.currentpage;
		}
		if (tutorialpage < 0 || tutorial.currentpage <= tutorialpage) {
			return seq;
		}
		tutorial.CheckFinish();
		ViewObject(Consts.ViewCategory.TUTORIAL).SetActive(false);
		tapStage.gameObject.SetActive(false);
		tapSelect.gameObject.SetActive(false);
		tapPlay.gameObject.SetActive(false);
		showTitleTutorial = false;
		tutorialpage = -1;
		// The completion action saves the flag that keeps the due condition false from now on. The
		// returned EMPTY state alone would not prevent a restart.
		done();
		KPI.Tutorial(mode, 1);
		return Consts.TutorialSequence.EMPTY;
	}

	// 解放された機能の案内を待ちにし、モード変更を促す点滅を出す
	private void UpdateBadge()
	{
		if (sequence == Consts.GameSequence.TITLE) {
			// Flags move forward only on the title screen. The endless flag goes from 0 to 1 when
			// endless unlocks, and from 1 to 2 once endless mode is chosen.
			if (storageI.LoadTutorialShop() == -1 && IsUnlock(Consts.UnlockType.SHOP)) {
				storageI.SaveTutorialShop(2);
			}
			int endless = storage.LoadShowEndless();
			if (endless == 0 && IsUnlock(Consts.UnlockType.ENDLESS)) {
				storage.SaveShowEndless(1);
			} else if (endless == 1 && IsGameModeEndless()) {
				storage.SaveShowEndless(2);
			}
		}
		// The mode-change button blinks while the endless guide is waiting for the player to
		// switch modes.
		bool blink = sequence == Consts.GameSequence.TITLE && CheckShowEndless(Consts.Mode.WORK);
		if (modechangeBlink.activeSelf != blink) {
			modechangeBlink.SetActive(blink);
		}
	}

	// プレイ中、背景ランプを電力の残りで緑から赤へ
	private void UpdateBGAlert()
	{
		if (isStarted && batteryMax > 0 && getMission().battery) {
			// batteryMax > 0 avoids dividing by zero. For example, 30 of 120 gives 25.
			bgAlert.SetColorByCurrent(batteryCount * 100f / batteryMax);
		}
	}

	// キャラクター選択が閉じたらタイトルへ戻す
	private void UpdateCharaChange()
	{
		if (sequence != Consts.GameSequence.CHARACHANGEWAIT) {
			return;
		}
		// While the selection is open, the flag is set. The popup is closed only on the first
		// check after it becomes inactive again.
		if (characterSelect.IsActive) {
			charaSelectOpened = true;
			return;
		}
		if (!charaSelectOpened) {
			return;
		}
		charaSelectOpened = false;
		// If a character was chosen rather than cancelled, the equip sound plays and the power-up
		// buttons are refreshed.
		if (!characterSelect.IsCancel) {
			manageSound.PlayEquipON();
			UpdatePUKButtons();
		}
		ShowBanner(true);
		// GAMESTOP lets ShowPopup move the state to TITLE when the close animation ends.
		sequence = Consts.GameSequence.GAMESTOP;
		StartCoroutine(ShowPopup(Consts.PopupCategory.CHARACHANGE, false));
	}

	// リザルトのプレゼント: 受け取れて動画もある時だけ押せる。待ち時間を出す
	private void UpdatePresentWindow()
	{
		if (sequence != Consts.GameSequence.GAMERESULTWAIT) {
			return;
		}
		bool can = managePresent.CanGetPresent();
		// The present can be taken when it is available and the player is either offline or a
		// reward movie is ready.
		bool ready = can && (!Utility.IsNetworkConnected() || manageMovieAds.HasMovieReward());
		ButtonObject(Consts.ButtonCategory.RESULT, 6).type = ready ? Consts.ButtonType.GAME_PRESENT : Consts.ButtonType.GAME_PRESENT_WAIT;
		// The waiting time is shown only while no present can be taken.
		labelNextTime.text = can ? string.Empty : managePresent.SpanToString();
	}

	//---------------------------------------------
	// コールバック (GameInitSetUp・GameInitSDK で登録)
	//---------------------------------------------
	private void ShopDialogOpen()
	{
		manageSound.PlayPaperIN();
	}

	// 閉じたらショップへ。買った・装備した時は表示を更新
	private void ShopDialogClose(bool success, bool status)
	{
		if (success) {
			UpdatePUKButtons();
			EquipmentCellCheck();
		} else {
			manageSound.PlayPaperOUT();
		}
		// The shop is restored only from the states used while the dialog is up.
		if (sequence == Consts.GameSequence.GAMESTOP || sequence == Consts.GameSequence.PUKDIALOGWAIT) {
			sequence = Consts.GameSequence.SHOPWAIT;
		}
	}

	// BUY は購入確認へ、EQUIPMENT (装備中) は外し、SELECT (持っている) は装備する
	private void ShopDialogProcess(Shop shop, Consts.ButtonType type)
	{
		// Stored for BuyConfirm, which runs in the SHOPMENU_PROCESS state.
		dialogShop = shop;
		switch (type) {
		case Consts.ButtonType.SHOP_DIALOG_BUY:
			sequence = Consts.GameSequence.SHOPMENU_PROCESS;
			return;
		case Consts.ButtonType.SHOP_DIALOG_EQUIPMENT:
			// Pressing the equipped item removes it, which leaves nothing equipped.
			equipment = Consts.EquipmentType.EMPTY;
			manageSound.PlayEquipOFF();
			break;
		case Consts.ButtonType.SHOP_DIALOG_SELECT:
			equipment = shop.etype;
			manageSound.PlayEquipON();
			break;
		// Any other button closes the dialog without changing anything.
		default:
			shopDialog.Show(false);
			return;
		}
		// The choice is saved and the display updated before the dialog closes as a success.
		storage.SaveUseEquipment(equipment);
		UpdateEquipment();
		shopDialog.Show(false, true, false);
	}

	private void StatusHelpDialogOpen()
	{
		manageSound.PlayPaperIN();
	}

	// XellDialog は閉じる時に二度呼ぶので、戻すのは一度だけ
	private void StatusHelpDialogClose()
	{
		if (sequence == Consts.GameSequence.GAMESTOP) {
			manageSound.PlayPaperOUT();
			sequence = oldsequence;
		}
	}

	private void PresentWindowOpen()
	{
		manageSound.PlayPaperIN();
	}

	private void PresentWindowClose()
	{
		manageSound.PlayPaperOUT();
	}

	// 閉じ終わったらリザルトへ
	private void PresentWindowReturn()
	{
		// The result screen is restored only from GAMESTOP or PRESENTWAIT.
		if (sequence == Consts.GameSequence.GAMESTOP || sequence == Consts.GameSequence.PRESENTWAIT) {
			sequence = Consts.GameSequence.GAMERESULTWAIT;
		}
	}

	// 受け取りボタン: 動画広告を流す (結果は MovieManagerSuccess / Failure)
	private void PresentWindowMovieAd()
	{
		manageSound.PlayOK();
		manageMovieAds.PreparePlay(Consts.RewardProcess.Present);
	}

	// 動画を見終えていれば宝石を足して保存し、次のプレゼントを予約
	private void PresentWindowAdd(bool isSuccess)
	{
		if (!isSuccess) {
			return;
		}
		// Gem amounts are read in the order ruby, emerald, sapphire, orichalcum, matching types.
		// Index 3 is also recorded as local orichalcum.
		int[] presentGems = managePresent.GetGems();
		Consts.RockType[] types = { Consts.RockType.RUBY, Consts.RockType.EMERALD, Consts.RockType.SAPPHIRE, Consts.RockType.ORICHALCUM };
		for (int i = 0; i < types.Length; i++) {
			if (presentGems[i] > 0) {
				DrawUpMessageGem(presentGems[i], types[i]);
				storage.SaveGem(types[i], presentGems[i]);
			}
		}
		storage.SaveLocalOrichalcum(presentGems[3]);
		storage.MasterSave();
		// Schedules the next present once this one has been saved.
		managePresent.Reservation();
		manageSound.PlaySpecial();
	}

	// 動画を見終えた: プレゼントは中身を作り、コンティニューは続きへ
	private void MovieManagerSuccess()
	{
		// Clears loadsAdContinue whichever kind of reward the movie was for.
		loadsAdContinue = false;
		Consts.RewardProcess process = manageMovieAds.GetRewardProcess();
		// 見た動画の枠を次のために準備し直す
		StartCoroutine(manageMovieAds.Prepare());
		switch (process) {
		case Consts.RewardProcess.Present:
			presentWindow.FinishMovie(true, storage.LoadMissionSize());
			break;
		case Consts.RewardProcess.Continue:
			// The movie count goes up and the recharge continues in RECHARGEWORK.
			rechargeMovieCount++;
			sequence = Consts.GameSequence.RECHARGEWORK;
			break;
		}
	}

	// 動画が出せなかった (準備だけの失敗は何もしない)
	private void MovieManagerFailure(int code)
	{
		Debug.Log("MovieManagerFailure " + code);
		loadsAdContinue = false;
		// For any other reward kind, the method returns here and no error dialog is shown.
		switch (manageMovieAds.GetRewardProcess()) {
		case Consts.RewardProcess.Present:
			presentWindow.FinishMovie(false);
			break;
		case Consts.RewardProcess.Continue:
			// Watching an ad to continue is turned off and the recharge choice comes back.
			usesAdContinue = false;
			sequence = Consts.GameSequence.RECHARGEWAIT;
			break;
		default:
			return;
		}
		ShowErrorDialog(string.Empty, Utility.LocalizeText("DIALOG-NETERR"));
	}

	private void MovieManagerShow()
	{
		ShowPopupLoading();
	}

	private void MovieManagerHide()
	{
		HidePopupLoading();
	}
}
