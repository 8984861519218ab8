/*
 * Opens character selection, then waits on the character-change popup coroutine, so callers resume
 * only after it ends.
 */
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
	}
}
