/*
 * Options screen that edits sound, tutorial and other flags, switches the display language and
 * opens external pages. Init supplies the storage, sound manager and shared MessageDialog and
 * loads the saved flags into the toggles. Start then slides the window in, shows page one, labels
 * the language radio buttons and selects the current language. Toggle handlers read
 * UIToggle.current and save the value to storage; for sound they also apply it at once. Picking a
 * different language asks for confirmation through the MessageDialog. On yes it sets the language
 * and reloads the scene; on no, the radio buttons return to the current language.
 */
using UnityEngine;
using System.Collections;

public class OptionWindow : MonoBehaviour
{
	//一時停止後にポーズメニュー一覧に帰る際に呼び出すコールバック用
	public delegate void CallBack();
	/// <summary>
	/// Fired by OnClosePage as soon as the slide-out starts, not when it ends.
	/// </summary>
	public CallBack OnClose { get; set; }

	public UIToggle toggleBGM;
	public UIToggle toggleSE;
	public UIToggle toggleTutorial;
	public UIToggle toggleEverPlay;
	public GameObject pushSetting;
	public TweenPosition tweenIN;
	public TweenPosition tweenOut;

	//言語ラジオボタン配列
	public UIToggle[] langSelect;
	
	/// <summary>
	/// Index i matches langSelect[i] and LangNames[i], so all three have to keep the same order;
	/// index 0, for example, is Define.JA, labelled from OPTION-LANGUAGE-JA.
	/// </summary>
	public readonly string[] LanguageType = new string[] {Define.JA, Define.EN_US, Define.ZH_CN, Define.ZH_TW, Define.ES, Define.FR, Define.RU, Define.DE, Define.KO, Define.PT, Define.TH};

	private Storage storage;
	private SoundManager soundManager;
	private MessageDialog messageDialog;

	// 表示言語の変更を確認する用
	private string currentLang;
	/// <summary>
	/// The language picked in the radio group, held until the confirmation dialog is answered.
	/// currentLang is the language at the time the window opened.
	/// </summary>
	private string selectedLang;

	// コンテンツファイル
	private TextAsset copyright;

	/// <summary>
	/// Sized for eleven languages. SetupLangButton reads LangNames[i] for each langSelect entry, so
	/// there can be at most eleven radio buttons.
	/// </summary>
	public string[] LangNames = new string[11];

	void Start()
	{
		// ShowAnim(true) records currentLang before updateLangToggle selects a button, so any
		// change event that selection raises matches currentLang and opens no dialog.
		ShowAnim(true);
		ShowPage(0, false);

		SetupLangButton();
		updateLangToggle();
		pushSetting.SetActive(true);
	}
	
	void Update()
	{
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="s">ストレージの参照</param>
	/// <param name="soundM">サウンドマネージャの参照</param>
	public void Init (Storage s, SoundManager soundM, MessageDialog dialog)
	{
		this.storage = s;
		this.soundManager = soundM;
		this.messageDialog = dialog;
		// Reads storage at once, so Init needs a non-null Storage.
		updateToggleOption();

		copyright = Resources.Load( "Texts/copyright" ) as TextAsset;
		Debug.Log( "Copyright:" + copyright.text );
	}

	/// <summary>
	/// 言語ボタンのセットアップ
	/// </summary>
	private void SetupLangButton()
	{
        LangNames[0] = Utility.LocalizeText("OPTION-LANGUAGE-JA");
        LangNames[1] = Utility.LocalizeText("OPTION-LANGUAGE-ENUS");
        LangNames[2] = Utility.LocalizeText("OPTION-LANGUAGE-ZHCN");
        LangNames[3] = Utility.LocalizeText("OPTION-LANGUAGE-ZHTW");
        LangNames[4] = Utility.LocalizeText("OPTION-LANGUAGE-ES");
        LangNames[5] = Utility.LocalizeText("OPTION-LANGUAGE-FR");
        LangNames[6] = Utility.LocalizeText("OPTION-LANGUAGE-RU");
        LangNames[7] = Utility.LocalizeText("OPTION-LANGUAGE-DE");
        LangNames[8] = Utility.LocalizeText("OPTION-LANGUAGE-KO");
        LangNames[9] = Utility.LocalizeText("OPTION-LANGUAGE-PT");
        LangNames[10] = Utility.LocalizeText("OPTION-LANGUAGE-TH");

		// OnLangToggle is added to each radio button's onChange list rather than replacing it, so
		// every call of this method adds one more handler.
		for (int i = 0; i < langSelect.Length; i++) {
			EventDelegate ed = new EventDelegate();
			ed.target = this;
			ed.methodName = "OnLangToggle";
			langSelect[i].onChange.Add( ed );
			langSelect[i].GetComponentInChildren<UILabel>().text = LangNames[i];
		}
	}

	
	/// <summary>
	/// オプション設定に合わせてチェックマークを設定する
	/// </summary>
	private void updateToggleOption()
	{
		
		toggleBGM.value = storage.LoadSound( Consts.SoundType.BGM );
		toggleSE.value = storage.LoadSound( Consts.SoundType.SE );
		toggleTutorial.value = storage.LoadTutorial();
		toggleEverPlay.value = storage.LoadEverPlay();
	}

	/// <summary>
	/// オプション表示を行う
	/// </summary>
	/// <param name="b">表示時は true、消去時は false</param>
	public void ShowAnim( bool b )
	{
		if( b ) {
			// 表示ON
			gameObject.SetActive( true );
			// Enabling and resetting before PlayForward replays the slide from its start each time
			// the window opens.
			tweenIN.enabled = true;
			tweenIN.ResetToBeginning();
			tweenIN.PlayForward();

			currentLang = Localization.language;
		} else {
			// 表示OFF
			tweenOut.enabled = true;
			tweenOut.ResetToBeginning();
			tweenOut.PlayForward();
			// EventDelegate.Set replaces any earlier onFinished handler, and the window is
			// deactivated only once the slide-out ends.
			EventDelegate.Set( tweenOut.onFinished, () => {
				gameObject.SetActive( false );
			});
		}
	}

	/// <summary>
	/// 指定したページを表示
	/// </summary>
	/// <param name="page"></param>
	/// <param name="animFlag">アニメーションで移行か</param>
	public void ShowPage( int page, bool animFlag )
	{
		// For page 0 with animation, both pages stay active while page1Tween plays backward and
		// page2Tween plays forward. Without animation, page 2 is switched off and page2Tween still
		// plays forward. A page other than 0 or 1 changes nothing.
		switch( page ) {
		case 0:	// 1ページ
			if( animFlag ) {
				page1.SetActive(true);
				page2.SetActive(true);
				page1Tween.enabled = true;
				page1Tween.PlayReverse();
				page2Tween.enabled = true;
				page2Tween.PlayForward();
			} else {
				page2Tween.enabled = true;
				page2Tween.PlayForward();
				page1.SetActive(true);
				page2.SetActive(false);
			}
			pageLabel.text = "－  1/ 2 －";
			break;
		case 1:	// 2ページ
			if( animFlag ) {
				page1.SetActive(true);
				page2.SetActive( true );
				page2Tween.enabled = true;
				page2Tween.PlayReverse();
				page1Tween.enabled = true;
				page1Tween.PlayForward();
			} else {
				// Without animation the pages just swap, and no tween is started.
				page1.SetActive(false);
				page2.SetActive(true);
			}
			pageLabel.text = "－  2/ 2 －";
			break;
		}
	}

    public GameObject page1;
	public TweenPosition page1Tween;			// Hack!! 本当はここにためるものじゃないけど..。
    public GameObject page2;
	public TweenPosition page2Tween;
	public UIButton prevButton;
	public UIButton nextButton;
	public UILabel pageLabel;
	public void Cancel()
	{
		OnClosePage();
	}
	public void OnPrevPage()
	{
		ShowPage( 0, true );
	}
	public void OnNextPage()
	{
		ShowPage( 1, true );
	}

	//オプションページを非表示にする
	public void OnClosePage()
	{
		this.ShowAnim(false);
		if (OnClose != null)
		{
			OnClose();
		}
	}

	/// <summary>
	/// 	ｏｎＢＧＭサウンド
	/// BGMサウンド設定の切り替え
	/// </summary>
	public void OnBGM()
	{
		// BGMサウンド切り替え
		storage.SaveSound( Consts.SoundType.BGM, UIToggle.current.value );
		// UIToggle.current is set only while NGUI dispatches a toggle event, so these handlers
		// work only as onChange targets of their toggles.
		soundManager.SetSoundBGM( UIToggle.current.value );
	}
	
	/// <summary>
	/// 	ｏｎＳＥサウンド
	/// SEサウンド設定の切り替え
	/// </summary>
	public void OnSE()
	{
		// SEサウンド切り替え
		storage.SaveSound( Consts.SoundType.SE, UIToggle.current.value );
		soundManager.SetSoundSE( UIToggle.current.value );
	}

	public void OnTutorial()
	{
		storage.SaveTutorial( UIToggle.current.value );
	}
	public void OnEverPlay()
	{
		storage.SaveEverPlay(UIToggle.current.value);
	}
	public void OnPushNotify()
	{
		// The push setting is only saved; nothing here applies it.
		storage.SavePushNotify(UIToggle.current.value);
	}

	/// <summary>
	/// 言語ボタンで何か押したら
	/// </summary>
	public void OnLangToggle()
	{
		// A radio group raises onChange for the button turned off as well, so only the button
		// turned on is handled.
		if( UIToggle.current.value == false ) return;
		// 言語が変わった時
		for( int i=0; i<langSelect.Length; i++ ) {
			// Nothing happens when the chosen language is the one active when the window opened,
			// for example when the current language is tapped again.
			if( UIToggle.current == langSelect[i] &&
			    LanguageType[i] != currentLang ) {
				selectedLang = LanguageType[i];
				ShowLanguageChangeDialog();
			}
		}
    }

	// 言語に合わせてラジオボタン更新
	public void updateLangToggle()
	{
		for( int i=0; i<langSelect.Length; i++ ) {
			// The first match is set and the loop stops; if the current language is not in
			// LanguageType, no button changes.
			if( Localization.language == LanguageType[i] ) {
				langSelect[i].value = true;
				return;
			}
		}
	}
	
	/// <summary>
	/// 言語設定変更時にダイアログを表示します。
	/// </summary>
	void ShowLanguageChangeDialog()
	{
		string title = Utility.LocalizeText( "OPTION-DIALOG-CONFIRM-TITLE" );
		string msg = Utility.LocalizeText( "OPTION-DIALOG-LANGUAGE-CONFIRM" );

		messageDialog.SetType( MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL );
		messageDialog.SetText( msg, title );
		// On yes the language changes at once and the scene reloads after 0.2 seconds.
		// MessageDialog runs this delegate before its own 0.2-second close.
		messageDialog.OnYesClicked = () => {
			Localization.language = selectedLang;
			StartCoroutine( ReloadScene() );
		};
		// Turning the current language's toggle back on makes the radio group drop the rejected
		// choice.
		messageDialog.OnNoClicked = () => {
			// 選択を戻す
			updateLangToggle();
		};
		messageDialog.Show( true );
	}

	/// <summary>
	/// シーンを再読み込み
	/// </summary>
	IEnumerator ReloadScene()
	{
		yield return new WaitForSeconds( 0.2f );
		// Loads the scene by name, so Main2 must be in the build settings.
		Application.LoadLevel( "Main2" );
	}

	public void ShowAppSetting()
	{
		// Any failure, such as running outside Android where the Java bridge is unavailable, is
		// only logged.
		try {
			// Builds an Android intent for this app's details screen in system settings, addressed
			// as package: plus the bundle ID, and starts it from the current Unity activity.
			AndroidJavaObject currentActivityObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer" ).GetStatic<AndroidJavaObject> ("currentActivity" );
			AndroidJavaObject intentObject;
			intentObject = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS");
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "package:" + Platform.bundleID());
			// setData returns the Intent, which is why the generic Call is used.
			intentObject.Call<AndroidJavaObject>("setData", uriObject);
			currentActivityObject.Call("startActivity", intentObject);
			intentObject.Dispose();
        }
		catch (System.Exception ex)
        {
			//パッケージ名の記入により、ApplicationもPackageもOKと思われるが、ひとまずApplication版。
			Debug.Log( "ShowAppSetting:" + ex.ToString() );
		}
	}
	
	/// <summary>
	/// ポップアップ規約
	/// </summary>
	public void OnKiyaku()
	{
        // Each link formats a Define URL template, using the localized URL-LANGUAGE value as {0}.
        Application.OpenURL(string.Format(Define.URL_KIYAKU, Utility.LocalizeText("URL-LANGUAGE")));
	}

	/// <summary>
	/// ポップアップFAQ
	/// </summary>
	public void OnFAQ()
	{
        Application.OpenURL(string.Format(Define.URL_FAQ, Utility.LocalizeText("URL-LANGUAGE")));
	}
	
	/// <summary>
	/// ポップアップ特定商取引法に基づく表記
	/// </summary>
	public void OnTokutei()
	{
        Application.OpenURL(string.Format(Define.URL_TOKUTEI, Utility.LocalizeText("URL-LANGUAGE")));
	}

	/// <summary>
	/// ポップアップ資金決済法に関する表示
	/// </summary>
	public void OnSikin()
	{
        Application.OpenURL(string.Format(Define.URL_SIKIN, Utility.LocalizeText("URL-LANGUAGE")));
	}
	
	/// <summary>
	/// ポップアップ課金処理に関する注意事項
	/// </summary>
	public void OnKakinNotice()
	{
        Application.OpenURL(string.Format(Define.URL_KAKIN, Utility.LocalizeText("URL-LANGUAGE")));
	}
	
	/// <summary>
	/// ポップアッププライバシーポリシー
	/// </summary>
	public void OnPrivacy()
	{
        Application.OpenURL(string.Format(Define.URL_PRIVACY, Utility.LocalizeText("URL-LANGUAGE")));
	}
}
