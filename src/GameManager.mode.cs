/*
 * Coroutines that each drive one step of the state machine in `sequence`: switching the title
 * mode, stepping the endless level, and the result-screen continue and present flows. Most of them
 * set `GAMESTOP` first so that no other step starts while they wait on animations or the network.
 * Each then leaves a new sequence value for the caller's loop to act on. The continue flow runs in
 * order: `ShowRecharge` prices the continue, `ProcessRecharge` pays for it, and `SetRecharge`
 * counts the use and hands over to `ResumePlay`.
 */
using UnityEngine;
using System;
using System.Collections;

///////////////////////////////////
// モード切替・エンドレスLV・コンティニュー・プレゼント
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	private const int RECHARGE_PRICE	= 10;	// コンティニュー1回目のオリハルコン (回数毎に上がる)

	// タイトルのモード切替: 選んだモードを保存してタイトルを作り直す
	private IEnumerator ChangeGameMode(int mode)
	{
		// Input is blocked by `GAMESTOP` while the fade runs, and the title state returns only at
		// the end.
		sequence = Consts.GameSequence.GAMESTOP;
		Consts.GameMode next = (Consts.GameMode)mode;
		// Picking the mode already in use skips the save and the rebuild, and only waits one frame
		// before returning to the title.
		if (next != gamemode) {
			manageSound.PlaySwithing();
			storage.SaveSelectMode(next);
			yield return StartCoroutine(manageAnim.modechange.FADEOUT());
			GameInit();
			yield return StartCoroutine(manageAnim.modechange.FADEIN());
		}
		yield return null;
		sequence = Consts.GameSequence.TITLE;
	}

	// ステージ情報のエンドレスLV +1 / -1 (解放済みの範囲で)
	private IEnumerator UpdateEndlessLV(int delta)
	{
		int max = EndlessMaxLV();
		// The level stays within 1 and the unlocked maximum. For example, at level 1 a delta of -1
		// clamps back to 1. Nothing is saved then, and only the arrow buttons are refreshed and
		// the refusal sound played.
		int lv = Mathf.Clamp(endlessLV + delta, 1, max);
		if (lv != endlessLV) {
			storage.SaveEndlessLV(lv);
			SetEndlessLV();
			SetStageInfo();
			manageSound.PlaySelect();
		} else {
			SetLVButtonActive(endlessLV, max);
			manageSound.PlayNot();
		}
		yield return null;
	}

	// リザルトのコンティニュー: 値段 (使った回数毎に上がる) とミッションの残りをポップアップに入れて出す
	private IEnumerator ShowRecharge()
	{
		// The price grows by `RECHARGE_PRICE` for each earlier continue in this play: 10 for the
		// first, 20 for the second and 30 for the third. `rechargeNum` is raised in `SetRecharge`.
		rechargeCount = RECHARGE_PRICE * (rechargeNum + 1);
		PopupManager popup = PopupObject(Consts.PopupCategory.RECHARGE);
		string gem = Utility.GetGemName(Consts.RockType.ORICHALCUM);
		popup.SetExplain(string.Format("{0:#,0} {1}", rechargeCount, gem));
		// Shows the owned orichalcum against the price, so the player can see whether the payment
		// is covered.
		popup.SetExplain2(string.Format("{0:#,0} / {1:#,0}", storage.LoadGem(Consts.RockType.ORICHALCUM), rechargeCount));
		bool normal = IsGameModeNormal();
		popup.SetMode(normal);
		if (normal) {
			MissionStageData m = getMission();
			popup.SetGauge(m.type, m.maxvalue, Math.Min(GetMissionValue(), m.maxvalue));
			popup.PlayGaugeAnim();
		}
		popup.CanShow = true;
		yield return null;
		sequence = Consts.GameSequence.RECHARGEIN;
	}

	// continues: 続ける (usesMovie: 動画で / でなければオリハルコンで)、!continues: リザルトへ戻る
	private IEnumerator ProcessRecharge(bool continues, bool usesMovie)
	{
		sequence = Consts.GameSequence.GAMESTOP;
		if (!continues) {
			usesAdContinue = false;
			yield return StartCoroutine(ShowPopup(Consts.PopupCategory.RECHARGE, false));
			yield break;
		}
		if (usesMovie) {
			// 結果は MovieManagerSuccess (RECHARGEWORK) / Failure (RECHARGEWAIT)
			KPI.Continue(gamemode, KPI.ContinueSubEvent.MovieAD, GameLevel());
			loadsAdContinue = true;
			manageMovieAds.PreparePlay(Consts.RewardProcess.Continue);
			yield break;
		}
		KPI.Continue(gamemode, KPI.ContinueSubEvent.Orichalcum, GameLevel());
		Coroutine loading = ShowPopupLoading();
		// Failure is assumed up front, so if the callback never sets a result, the payment counts
		// as failed and the popup waits for another choice.
		Network.UseOrichalcumResult result = Network.UseOrichalcumResult.ErrorNetwork;
		yield return net.UseOrichalcum(new Network.VirtualCurrencyItem[] { Network.VirtualCurrencyItem.Continue }, rechargeCount, r => result = r);
		yield return HidePopupLoading(loading);
		if (result != Network.UseOrichalcumResult.Success) {
			sequence = Consts.GameSequence.RECHARGEWAIT;
			yield break;
		}
		manageSound.PlayRegi();
		KPI.ContinueSuccess(gamemode, KPI.ContinueSubEvent.Orichalcum, GameLevel());
		KPI.OrichalcumContinue(gamemode, rechargeCount);
		KPI.UsedOrichalcum(KPI.UsedOrichalcumType.Continue, "Continue", rechargeCount);
		sequence = Consts.GameSequence.RECHARGEWORK;
	}

	// 払い終えた: ポップアップを閉じてプレイに戻る (ResumePlay)
	private IEnumerator SetRecharge()
	{
		sequence = Consts.GameSequence.GAMESTOP;
		if (usesAdContinue) {
			KPI.ContinueSuccess(gamemode, KPI.ContinueSubEvent.MovieAD, GameLevel());
		}
		usesAdContinue = false;
		usesRecharge = true;
		// Counting the use here, after payment succeeded, makes the next `ShowRecharge` charge the
		// higher price.
		rechargeNum++;
		yield return StartCoroutine(manageAnim.PopupAnim(Consts.PopupCategory.RECHARGE, false));
		PopupObject(Consts.PopupCategory.RECHARGE).gameObject.SetActive(false);
		yield return StartCoroutine(ResumePlay());
	}

	// リザルトのプレゼント: 受け取れる時だけウィンドウを出す (閉じると PresentWindowReturn)
	private IEnumerator ShowPresent()
	{
		if (!managePresent.CanGetPresent()) {
			manageSound.PlayNot();
			sequence = Consts.GameSequence.GAMERESULTWAIT;
			yield break;
		}
		presentWindow.Show(true);
		yield return new WaitForSeconds(0.2f);
		// If something changed the sequence during the 0.2 s wait, that value is kept rather than
		// being replaced by `PRESENTWAIT`.
		if (sequence == Consts.GameSequence.GAMESTOP) {
			sequence = Consts.GameSequence.PRESENTWAIT;
		}
	}
}
