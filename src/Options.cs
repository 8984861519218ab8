using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Options : MonoBehaviour {
	/// <summary>
	/// Index i here is the language of langSelect[i], so both arrays must be kept in the same
	/// order. OnLangToggle and UpdateLangToggle index this array by langSelect position, so
	/// langSelect may hold at most 11 toggles.
	/// </summary>
	public readonly string[] LanguageType = new string[] {
		Define.EN_US,
		Define.JA,
		Define.ZH_CN,
		Define.ZH_TW,
		Define.ES,
		Define.FR,
		Define.RU,
		Define.DE,
		Define.KO,
		Define.PT,
		Define.TH,
	};

    public delegate void CallBack();
	public CallBack OnClose { get; set; }

	public UIToggle toggleBGM;
	public UIToggle toggleSE;
	public UIToggle toggleTutorial;
	public UIToggle toggleEverPlay;

	public GameObject pushSetting;

	public UIToggle[] langSelect;

	/// <summary>
	/// currentLang is the language in effect at Init; selectedLang holds the pending choice until
	/// the dialog is answered.
	/// </summary>
	private string currentLang;
	private string selectedLang;

	public UILabel labelCopyright;

	private Storage storage;
	private SoundManager soundManager;
	private MessageDialog messageDialog;

	/// <summary>
	/// Marks the toggle of the active language when the component starts.
	/// </summary>
	public void Start() {
		UpdateLangToggle();
		pushSetting.SetActive(true);
	}
	/// <summary>
	/// Enables click sounds in the first Update after Init has set _setuped.
	/// </summary>
	public void Update() {
		if(setuped) {
			if(!cansound) {
				cansound = true;
			}
		}
	}

	private TextAsset copyright_c;
	private TextAsset copyright_g;
	private bool _setuped;
	public bool setuped {
		get {
			return _setuped;
		}
	}
	/// <summary>
	/// centerChild, pages and labelPage are used here, so they must be assigned in the scene before
	/// Init runs.
	/// </summary>
	public void Init(Storage s, SoundManager soundM, MessageDialog dialog) {
		_setuped = false;
		currentLang = Localization.language;
		
		centerChild.onCenter = OnCenter;
		current = 0;
		max = pages.Length;
		UpdatePageNum();

		storage = s;
		soundManager = soundM;
		messageDialog = dialog;

		// Cleared before updateToggleOption so the toggle assignments below play no click.
		cansound = false;
		updateToggleOption();
		copyright_c = Resources.Load("Texts/copyright") as TextAsset;
		string copyrightText = copyright_c.text;
		bool addGoogleCopyright = true;
		if(Define.DEBUG_FORCE_EXCHANGE){
			addGoogleCopyright = false;
		}
		if(addGoogleCopyright){
			copyright_g = Resources.Load("Texts/copyright-google") as TextAsset;
			copyrightText += "\n \n";
			copyrightText += copyright_g.text;
		}
		labelCopyright.text = copyrightText;
		
		debugButtonCount = 0;
		_setuped = true;
	}

	/// <summary>
	/// Saves cansound, turns it off while the stored values are assigned, then restores it, so this
	/// can be called at any time without clicks. If cansound was already false, it stays false.
	/// </summary>
	public void updateToggleOption() {
		bool restoreSound = false;
		if(cansound) {
			restoreSound = true;
			cansound = false;
		}
		
		toggleBGM.value = storage.LoadSound(Consts.SoundType.BGM);
		toggleSE.value = storage.LoadSound(Consts.SoundType.SE);
		toggleTutorial.value = storage.LoadTutorial();
		toggleEverPlay.value = storage.LoadEverPlay();
		
		if(restoreSound) {
			cansound = true;
		}
	}

	private bool _cansound;
	public bool cansound {
		get {
			return _cansound;
		}
		set {
			_cansound = value;
		}
	}
	/// <summary>
	/// UIToggle.current is the NGUI toggle whose change is being dispatched, so this must be wired
	/// as that toggle's change callback. The same holds for the handlers below.
	/// </summary>
	public void OnBGM() {
		if(cansound) {
			soundManager.PlaySwithing();
		}
		storage.SaveSound(Consts.SoundType.BGM, UIToggle.current.value);
		soundManager.SetSoundBGM(UIToggle.current.value);
	}
	public void OnSE() {
		if(cansound) {
			soundManager.PlaySwithing();
		}
		storage.SaveSound(Consts.SoundType.SE, UIToggle.current.value);
		soundManager.SetSoundSE(UIToggle.current.value);
	}
	public void OnTutorial() {
		if(cansound) {
			soundManager.PlaySwithing();
		}
		storage.SaveTutorial(UIToggle.current.value);
	}
	public void OnEverPlay() {
		if(cansound) {
			soundManager.PlaySwithing();
		}
		storage.SaveEverPlay (UIToggle.current.value);
	}

	public void OnPushNotify() {
		if(cansound){
			soundManager.PlaySwithing();
		}
		storage.SavePushNotify(UIToggle.current.value);
	}

	/// <summary>
	/// In a toggle group the toggle being switched off fires too. Its false value is ignored so
	/// only the newly chosen toggle proceeds.
	/// </summary>
	public void OnLangToggle() {
		Debug.Log("OnLangToggle");
		if(!UIToggle.current.value) {
			return;
		}
		for(int i = 0;i<langSelect.Length;i++){
			if(UIToggle.current == langSelect[i]) {
				// Choosing the language already in effect does nothing. For example, with
				// currentLang Define.EN_US, picking index 1 sets selectedLang to Define.JA and
				// opens the dialog.
				if(LanguageType[i] != currentLang) {
					selectedLang = LanguageType[i];

					if(cansound) {
						soundManager.PlaySelect();
					}
					ShowLanguageChangeDialog();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Turns on the toggle whose language equals Localization.language; if none matches, no toggle
	/// changes.
	/// </summary>
	public void UpdateLangToggle() {
		for(int i = 0;i<langSelect.Length;i++){
			if(Localization.language == LanguageType[i]){
				langSelect[i].value = true;
				break;
			}
		}
	}

	/// <summary>
	/// Each call replaces the dialog's Yes and No callbacks, so only the latest choice is acted on.
	/// </summary>
	private void ShowLanguageChangeDialog() {
		string title = Utility.LocalizeText("OPTION-DIALOG-CONFIRM-TITLE");
		string text = Utility.LocalizeText("OPTION-DIALOG-LANGUAGE-CONFIRM");
		messageDialog.SetType(MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL);
		messageDialog.SetText(text, title);
		messageDialog.OnYesClicked = ()=>{
			EasyStorage.SaveLanguage(selectedLang);
			StartCoroutine(ReloadScene());
		};
		// Puts the selection back on the active language, since the tapped toggle is still on.
		messageDialog.OnNoClicked = ()=>{
			UpdateLangToggle();
		};
		messageDialog.Show(true);
	}

	/// <summary>
	/// Waits 0.2 seconds of scaled time, then loads the Main2 scene.
	/// </summary>
	private IEnumerator ReloadScene() {
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("Main2");
	}

	/// <summary>
	/// Uses Android JNI to open the system app-details page for Platform.bundleID(). Any exception,
	/// such as on a platform without these Java classes, is logged and swallowed.
	/// </summary>
	public void ShowAppSetting() {
		try {
			AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity"); 
			AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS");
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "package:" + Platform.bundleID());
			intent.Call<AndroidJavaObject>("setData", uriObject); 
			currentActivity.Call("startActivity", intent);
			intent.Dispose();
		} catch(Exception e) {
			Debug.Log("ShowAppSetting:" + e.ToString());
		}
	}

	/// <summary>
	/// Each link handler passes the localized URL-LANGUAGE text as {0} into a URL template from
	/// Define.
	/// </summary>
	public void OnKiyaku() {
		if(cansound){
			soundManager.PlayCancel();
		}
		Application.OpenURL(string.Format(Define.URL_KIYAKU, Utility.LocalizeText("URL-LANGUAGE")));
	}
	public void OnFAQ() {
		if(cansound){
			soundManager.PlayCancel();
		}
		Application.OpenURL(string.Format(Define.URL_FAQ, Utility.LocalizeText("URL-LANGUAGE")));
	}
	public void OnTokutei() {
		if(cansound){
			soundManager.PlayCancel();
		}
		Application.OpenURL(string.Format(Define.URL_TOKUTEI, Utility.LocalizeText("URL-LANGUAGE")));
	}
	public void OnSikin() {
		if(cansound){
			soundManager.PlayCancel();
		}
		Application.OpenURL(string.Format(Define.URL_SIKIN, Utility.LocalizeText("URL-LANGUAGE")));
	}
	public void OnPrivacy() {
		if(cansound){
			soundManager.PlayCancel();
		}
		Application.OpenURL(string.Format(Define.URL_PRIVACY, Utility.LocalizeText("URL-LANGUAGE")));
	}

	private int debugButtonCount;
	/// <summary>
	/// The 11th press and every later one load the Debug scene; only Init resets the count.
	/// </summary>
	public void OnDebug() {
		debugButtonCount++;
		if(debugButtonCount > 10) {
			Application.LoadLevel("Debug");
		}
	}

	public void OnCenter(GameObject obj) {}

	public Transform[] pages;
	public UICenterOnChild centerChild;
	private int current;
	private int max;

	public UILabel labelPage;

	/// <summary>
	/// current is a zero-based index into pages, and max is pages.Length as set in Init.
	/// </summary>
	public bool IsFirstPage() {
		return (current == 0);
	}
	public bool IsLastPage() {
		return (current == max - 1);
	}
	
	/// <summary>
	/// Clamps instead of wrapping. With max 3 and current 2, Move(1) gives 3, which clamps to 2;
	/// from 1, Move(-5) gives -4, which clamps to 0.
	/// </summary>
	public void Move(int i){
		current = current + i;
		if(current <= -1) {
			current = 0;
		}
		if(current >= max) {
			current = max - 1;
		}

		centerChild.CenterOn(pages[current].transform);
		UpdatePageNum();
	}
	
	/// <summary>
	/// Pads both numbers to width 2: current 0 and max 3 give "-  1/ 3 -".
	/// </summary>
	void UpdatePageNum() {
		labelPage.text = string.Format("- {0,2}/{1,2} -", current + 1, max);
	}

	//kiyaku
	public GameObject linkKiyaku;
	public GameObject linkFaq;
	public GameObject linkTokutei;
	public GameObject linkSikin;
	public GameObject linkPrivacy;
}
