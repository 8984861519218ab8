using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;

// Methods not written yet: each issue moves what it writes out of this file.
public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	private IEnumerator BuyConfirm() { throw new System.NotImplementedException(); }
	private bool CanShowWorkExitDialog(bool flag) { throw new System.NotImplementedException(); }
	private IEnumerator ChangeGameMode(int mode) { throw new System.NotImplementedException(); }
	private IEnumerator ChangeTradeMag() { throw new System.NotImplementedException(); }
	private IEnumerator CharaChange() { throw new System.NotImplementedException(); }
	private bool CheckMission() { throw new System.NotImplementedException(); }
	private bool CheckShowCharaChange(Consts.TutorialSequence seq) { throw new System.NotImplementedException(); }
	private bool CheckShowEndless(Consts.Mode mode) { throw new System.NotImplementedException(); }
	private bool CheckShowFirst(Consts.TutorialSequence seq) { throw new System.NotImplementedException(); }
	private bool CheckShowFirst(int n) { throw new System.NotImplementedException(); }
	private bool CheckShowModeChange(Consts.TutorialSequence seq) { throw new System.NotImplementedException(); }
	private bool CheckShowOnetime(Consts.TutorialSequence seq) { throw new System.NotImplementedException(); }
	private bool CheckShowShop(Consts.TutorialSequence seq) { throw new System.NotImplementedException(); }
	private bool CheckTutorialSequence() { throw new System.NotImplementedException(); }
	private IEnumerator CloseExitDialog() { throw new System.NotImplementedException(); }
	private IEnumerator CoBuyInAppPurchase(string itemID) { throw new System.NotImplementedException(); }
	private void DrawUpMessageGem(int num, Consts.RockType type) { throw new System.NotImplementedException(); }
	private IEnumerator GameClear() { throw new System.NotImplementedException(); }
	private IEnumerator GameEnd(bool isRetry, bool showShop, bool showNext) { throw new System.NotImplementedException(); }
	private IEnumerator GameFinish(bool show) { throw new System.NotImplementedException(); }
	private IEnumerator GamePause(bool pause) { throw new System.NotImplementedException(); }
	private IEnumerator GamePlay() { throw new System.NotImplementedException(); }
	private IEnumerator GameProcess() { throw new System.NotImplementedException(); }
	private IEnumerator GameResult() { throw new System.NotImplementedException(); }
	private IEnumerator GameStart() { throw new System.NotImplementedException(); }
	private IEnumerator MissionBonus() { throw new System.NotImplementedException(); }
	private void MovePage(bool next) { throw new System.NotImplementedException(); }
	private IEnumerator MoveShop(bool move) { throw new System.NotImplementedException(); }
	private void MovieManagerFailure(int code) { throw new System.NotImplementedException(); }
	private void MovieManagerHide() { throw new System.NotImplementedException(); }
	private void MovieManagerShow() { throw new System.NotImplementedException(); }
	private void MovieManagerSuccess() { throw new System.NotImplementedException(); }
	private void NextTutorial(int area) { throw new System.NotImplementedException(); }
	private void PresentWindowAdd(bool flg) { throw new System.NotImplementedException(); }
	private void PresentWindowClose() { throw new System.NotImplementedException(); }
	private void PresentWindowMovieAd() { throw new System.NotImplementedException(); }
	private void PresentWindowOpen() { throw new System.NotImplementedException(); }
	private void PresentWindowReturn() { throw new System.NotImplementedException(); }
	private IEnumerator ProcessRecharge(bool a, bool b) { throw new System.NotImplementedException(); }
	private IEnumerator PurchaseIn() { throw new System.NotImplementedException(); }
	private IEnumerator PurchaseOut() { throw new System.NotImplementedException(); }
	private IEnumerator SetRecharge() { throw new System.NotImplementedException(); }
	private void ShopDialogClose(bool success, bool status) { throw new System.NotImplementedException(); }
	private void ShopDialogOpen() { throw new System.NotImplementedException(); }
	private void ShopDialogProcess(Shop shop, Consts.ButtonType type) { throw new System.NotImplementedException(); }
	private IEnumerator ShopMenu(int menu) { throw new System.NotImplementedException(); }
	private void ShowErrorDialog(string title, string text) { throw new System.NotImplementedException(); }
	private void ShowExitDialog() { throw new System.NotImplementedException(); }
	private void ShowInformationDialog(string title, string text) { throw new System.NotImplementedException(); }
	private void ShowModeChangeDialog(Consts.UnlockType type) { throw new System.NotImplementedException(); }
	private void ShowOrichalcumBuyPrompt() { throw new System.NotImplementedException(); }
	private IEnumerator ShowPopup(Consts.PopupCategory category, bool show) { throw new System.NotImplementedException(); }
	private IEnumerator ShowPresent() { throw new System.NotImplementedException(); }
	private IEnumerator ShowRecharge() { throw new System.NotImplementedException(); }
	private IEnumerator ShowShopDialog() { throw new System.NotImplementedException(); }
	private IEnumerator ShowStatus(int status, int statusType) { throw new System.NotImplementedException(); }
	private IEnumerator ShowStatusHelpDialog() { throw new System.NotImplementedException(); }
	private void ShowTapIcon(int area) { throw new System.NotImplementedException(); }
	private void ShowWorkExitDialog(bool flag) { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoBuyOnetimeItem() { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoOut() { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoProgress(int n) { throw new System.NotImplementedException(); }
	private IEnumerator StageStart() { throw new System.NotImplementedException(); }
	private void StatusHelpDialogClose() { throw new System.NotImplementedException(); }
	private void StatusHelpDialogOpen() { throw new System.NotImplementedException(); }
	private void TouchPulldownCheck() { throw new System.NotImplementedException(); }
	private void UpdateBadge() { throw new System.NotImplementedException(); }
	private void UpdateBGAlert() { throw new System.NotImplementedException(); }
	private void UpdateCharaChange() { throw new System.NotImplementedException(); }
	private IEnumerator UpdateEndlessLV(int delta) { throw new System.NotImplementedException(); }
	private void UpdatePresentWindow() { throw new System.NotImplementedException(); }
	private void UpdateUnlockTutorial() { throw new System.NotImplementedException(); }
}
