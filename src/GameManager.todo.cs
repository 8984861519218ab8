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
	private bool CheckMission() { throw new System.NotImplementedException(); }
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
	private void NextTutorial(int area) { throw new System.NotImplementedException(); }
	private IEnumerator ProcessRecharge(bool a, bool b) { throw new System.NotImplementedException(); }
	private IEnumerator PurchaseIn() { throw new System.NotImplementedException(); }
	private IEnumerator PurchaseOut() { throw new System.NotImplementedException(); }
	private IEnumerator SetRecharge() { throw new System.NotImplementedException(); }
	private IEnumerator ShopMenu(int menu) { throw new System.NotImplementedException(); }
	private void ShowOrichalcumBuyPrompt() { throw new System.NotImplementedException(); }
	private IEnumerator ShowPresent() { throw new System.NotImplementedException(); }
	private IEnumerator ShowRecharge() { throw new System.NotImplementedException(); }
	private IEnumerator ShowShopDialog() { throw new System.NotImplementedException(); }
	private IEnumerator ShowStatus(int status, int statusType) { throw new System.NotImplementedException(); }
	private IEnumerator ShowStatusHelpDialog() { throw new System.NotImplementedException(); }
	private void ShowWorkExitDialog(bool flag) { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoBuyOnetimeItem() { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoOut() { throw new System.NotImplementedException(); }
	private IEnumerator StageInfoProgress(int n) { throw new System.NotImplementedException(); }
	private IEnumerator StageStart() { throw new System.NotImplementedException(); }
	private IEnumerator UpdateEndlessLV(int delta) { throw new System.NotImplementedException(); }
}
