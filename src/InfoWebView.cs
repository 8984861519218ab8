/*
 * Shows an announcement dialog that hosts a native web view over part of the screen, in one of two
 * layouts chosen by Type. Callers set URL and Type, then call Show(true). Show picks the plate
 * sprite, size and close-button position, and the ShowAnim coroutine then opens the dialog, waits
 * 0.2 seconds for the scale-in, builds the web view and registers with gameManager. Closing hides
 * the web view at once, unregisters, and deactivates the dialog after the 0.2-second scale-out.
 */
using UnityEngine;
using System.Collections;

public class InfoWebView : MonoBehaviour
{
	public enum ContentType
	{
		Normal,
		Migration
	}

	public GameObject dialog;
	public GameObject fade;
	public GameObject closeButton;

	public UILabel titleLabel;
	public UISprite background;
	public TweenScale tweenINScale;
	public TweenScale tweenOUTScale;
	public Anim animDialog;
	public Anim animShadow;

	public GameObject closeInfo;
	public GameObject closeObok;

	//WebViewのサイズ確定用マーカー
	public GameObject[] webViewPositionMarker;
	/// <summary>
	/// Created anew by each ShowWebView and only made invisible by HideWebView, so the last one
	/// stays alive, hidden, until the next opening destroys it.
	/// </summary>
	private WebViewObject webViewObject;

	// コールバック用
	public delegate void OnCloseCallback();
	public OnCloseCallback onClose;

	// URL open
	public string URL { get; set; }
	/// <summary>
	/// Defaults to Normal. It has to be set before Show(true), since the layout in Show and the
	/// marker pair and link handling in ShowWebView all read it.
	/// </summary>
	public ContentType Type { get; set; }

	public GameManager gameManager;

	// 表示中か？
	public bool IsShow()
	{
		return dialog.activeSelf;
	}

	void Start()
	{
		titleLabel.text = "お知らせ";
		Show(false);
	}
	void Update()
	{
	}

	// 表示非表示
	public void Show(bool b)
	{
		// Layout is applied only when opening; closing keeps the last layout.
		if( b ){
			//自分でwidthとheightを指定するとき、dialogBgの配置をずらす処理が必要
			if(Type == ContentType.Normal){
				closeInfo.SetActive(true);
				closeObok.SetActive(false);
				titleLabel.enabled = true;
				background.spriteName = "GAMEINFO-PLATE2";
				background.width = 132;
				background.height = 160;

				// The close button sits at half the plate's width and height: 66 = 132 / 2 and 80
				// = 160 / 2.
				closeButton.GetComponent<UISprite>().transform.localPosition = new Vector3(66f, 80f, 0f);
			}else
			{
				closeInfo.SetActive(false);
				closeObok.SetActive(true);
				titleLabel.enabled = false;
				background.spriteName = "GAMEINFO-PLATE1";
				background.width = 140;
				background.height = 140;

				closeButton.GetComponent<UISprite>().transform.localPosition = new Vector3(70f, 70f, 0f);
			}
		}

		StartCoroutine( ShowAnim( b ) );
	}

	// 実際の表示処理
	private IEnumerator ShowAnim( bool b )
	{
		if( b ) {
			// 表示ON
			if( dialog.activeSelf == false ) {
				dialog.SetActive( true );
				fade.SetActive( true );
				StartCoroutine( animDialog.SCALEIN() );
				StartCoroutine( animShadow.FADEIN() );

				// アニメーションが一定程度進んでからアクティブにする
				yield return new WaitForSeconds( 0.2f );
				ShowWebView();
				gameManager.AddPopupDialog(this);
			}
		} else {
			if( dialog.activeSelf == true ) {
				// The native web view is not part of the scaled dialog, so it is hidden first
				// rather than left on screen during the scale-out.
				HideWebView();

				if( dialog.activeSelf ) StartCoroutine( animDialog.SCALEOUT() );
				if( fade.activeSelf ) StartCoroutine( animShadow.FADEOUT() );

				gameManager.RemovePopupDialog(this);

				yield return new WaitForSeconds(0.2f);

				dialog.SetActive( false );
				fade.SetActive( false );
			}
		}
	}

	void ShowWebView()
	{
		Vector3 from;
		Vector3 to;
		if (Type == ContentType.Normal) {
			// Normal uses markers 0 and 1, Migration uses 2 and 3. Each marker is turned into
			// screen pixels counted from the bottom-left.
			from = UICamera.currentCamera.WorldToScreenPoint(webViewPositionMarker[0].transform.position);
			to = UICamera.currentCamera.WorldToScreenPoint(webViewPositionMarker[1].transform.position);
			titleLabel.enabled = true;
		}
		else {
			from = UICamera.currentCamera.WorldToScreenPoint(webViewPositionMarker[2].transform.position);
			to = UICamera.currentCamera.WorldToScreenPoint(webViewPositionMarker[3].transform.position);
			titleLabel.enabled = false;
		}
		//既に生成されていたら、削除する
		if (webViewObject != null) {
			Destroy (webViewObject.gameObject);
			webViewObject = null;
		}
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		// The message callback ignores every message from the page.
		webViewObject.Init( (msg) => {
			return;
		} );
		webViewObject.LoadURL( URL );
		webViewObject.SetVisibility (true);
		// Margins are left, top, right and bottom in pixels, and top is flipped because screen y
		// counts from the bottom. On a 1080x1920 screen with from (100, 1500) and to (980, 300),
		// this gives left 100, top 420, right 100 and bottom 300.
		webViewObject.SetMargins((int)from.x, (int)(Screen.height - from.y), (int)(Screen.width - to.x), (int)to.y);

		if( Type == ContentType.Normal ) {
			// Normal content keeps http links inside the web view, while Migration content passes
			// them to another app.
			webViewObject.SetHttpLinkPassToAnotherApp (false);
		}
		else  {
			webViewObject.SetHttpLinkPassToAnotherApp (true);
		}
	}
	void HideWebView()
	{
		// There is nothing to hide if no web view has been built yet, for example when Start hides
		// the dialog.
		if (webViewObject != null) {
			webViewObject.SetVisibility (false);
		}
	}

	// ダイアログ閉じるボタン入力通知ハンドラ
	public void OnCloseHandler()
	{
		Show(false);
	}

	// 端末の戻るボタン入力通知ハンドラ
	public void OnBackKey()
	{
		OnCloseHandler();
	}
}
