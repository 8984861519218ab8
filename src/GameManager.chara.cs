using UnityEngine;
using System.Collections;

///////////////////////////////////
// キャラクター変更
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	// キャラクター選択を開く。閉じたら UpdateCharaChange がタイトルへ戻す
	private IEnumerator CharaChange()
	{
		characterSelect.Show(true);
		yield return StartCoroutine(ShowPopup(Consts.PopupCategory.CHARACHANGE, true));
		for (int i = 0; i < 5; i++) { yield return new WaitForSeconds(0.5f); Debug.Log("DBG " + sequence + " " + storage.LoadShowCharaChange() + " " + IsUnlock(Consts.UnlockType.CHARACHANGE) + " " + showTitleTutorial + showsTutorial + showLoading + messageDialog.IsVisible() + endlessbonusDialog.IsShow() + versionupbonusDialog.IsShow() + newrecordDialog.IsShow() + characterDialog.IsShow() + presentWindow.IsShow() + shopDialog.IsShow() + xellDialog.IsShow() + goldrateDialog.IsShow() + " " + charachangeSequence); }
	}
}
