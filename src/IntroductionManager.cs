/*
 * Runs the boot introduction once. After the root scale finishes, it shows a LOADING label with
 * cycling dots until StartScroll is called. Then, unless the short intro is enabled, it shows the
 * localized intro text for its tween plus two seconds. finished turns true at the end, or earlier
 * when skipping is allowed and a release arrives on tap area 7777.
 */
using UnityEngine;
using System.Collections;

public class IntroductionManager : MonoBehaviour, IEventConfig {
    public UIRootScale        rootScale;
    public Anim               introductionAnim;
    public GameObject         bootLoading;
    public UILabel            skipLabel;
    public UILabel            introLabel;
    public Anim               animLabelIntro;
    bool started  = false;
    bool finish   = false;
    bool skip     = false;
    bool isScroll = false;
	
    public void Start() {
        isScroll = false;
        bootLoading.SetActive(false);
        skipLabel.gameObject.SetActive( false );
    }

	public void Update () {
        // Update only starts the coroutine on its first call.
        if ( started ) { // 二回目以降のupdateは通らない
            return;
        }
        started = true;
        StartCoroutine ( Introduction () );
    }

    public bool finished {
        get{ return finish; }
    }

    /// <summary>
    /// A release ends the intro only after SetCanSkip(true) and only for tap area 7777.
    /// </summary>
    public void OnRelease( int taparea ) {
        if ( !skip ) {
            return;
        }
        if ( taparea == 7777 ) {
            finish = true;
        }
    }

    public void SetCanSkip( bool flg ) {
        skip = flg;
    }

    public void StartScroll() {
        isScroll = true;
    }

    IEnumerator Introduction() {
        while ( !rootScale.finished ) { // ルートスケールの完了を待つ
            yield return new WaitForEndOfFrame();
        }
        bootLoading.SetActive( true );
        StartCoroutine( UpdateLoadingLabel() ); // ローディング表記をアップデート
        while( !isScroll ) { // ユーザがスクロールさせるまで待つ
            yield return null;
        }
        bootLoading.SetActive(false);
        yield return new WaitForSeconds(0.1f );
        if ( Define.USE_SHORT_INTRO ) {
        }
        else {
            introLabel.text = Utility.LocalizeText("INTRO-DEMO");
            // The skip label shows only if skipping was already enabled when the text appears.
            skipLabel.gameObject.SetActive( skip );
            StartCoroutine( animLabelIntro.IN() );
            // The wait covers the label's IN tween, followed by two seconds of reading time.
            yield return new WaitForSeconds( animLabelIntro.tweenINPosition.duration );
            yield return new WaitForSeconds( 2.0f );
        }
        finish = true;
    }

    IEnumerator UpdateLoadingLabel() {
        yield return null;
        TextMesh loadingText = bootLoading.GetComponentInChildren<TextMesh>();
        string[] add_labels = { "", ".", "..", "..." };
        string base_label = "LOADING";
        
        int i = 0;
        // The label cycles LOADING, LOADING., LOADING.., LOADING... once per second until the
        // loading object is hidden.
        while( loadingText.gameObject.activeInHierarchy ) { // LOADING TEXTが非表示になるまでループ
            loadingText.text = base_label + add_labels[ i%add_labels.Length ];
            i++;
            yield return new WaitForSeconds( 1.0f );
        }
        yield break;
    }
}
