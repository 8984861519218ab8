/*
 * Shared modal message box that shows one of four button sets and calls the caller's delegate for
 * whichever button closes it. A caller configures it with SetType, SetText and, for three buttons,
 * SetThreeButtonLabel and SetCancelButton, assigns the On...Clicked delegates, then calls
 * Show(true). Every button handler runs its delegate, if set, and then starts the close animation.
 * The device back key goes to whichever handler counts as cancel for the current type. Delegates
 * stay assigned after closing, so a later caller that leaves one unset gets the previous caller's.
 */
using UnityEngine;
using System.Collections;

public class MessageDialog : MonoBehaviour
{

	// メッセージダイアログの表示タイプ
	public enum MessageDialogType
	{
		YES_NO,			 // はい、いいえ ボタン
		CLOSE_BUTTON,	 // 閉じるボタン
		OK_ONLY,		 // OKボタン のみ
		THREE_BUTTON,	 // 3択のボタン
	}
	public enum MessageDialogColor
	{
		NORMAL,
		ALERT,
	}

	public enum ThreeButton
	{
		NOTHING,
		A,
		B,
		C,
	}
	/// <summary>
	/// Read only by OnBackKey to pick the cancel action.
	/// </summary>
	private MessageDialogType dialogType;
	private MessageDialogColor dialogColor;
	/// <summary>
	/// Says which of A, B or C the back key presses; NOTHING makes the back key do nothing.
	/// </summary>
	private ThreeButton threeButtonForCancel;

	// コールバック用
	public delegate void CallBack();
	public CallBack OnYesClicked { get; set; }
	public CallBack OnNoClicked { get; set; }
	public CallBack OnCloseClicked { get; set; }
	public CallBack OnOKClicked { get; set; }
	public CallBack OnButtonAClicked { get; set; }
	public CallBack OnButtonBClicked { get; set; }
	public CallBack OnButtonCClicked { get; set; }

	public GameObject dialog;
	public GameObject fade;
	public GameObject closeButton;
	public GameObject yesNo;
	public GameObject okOnly;
	public GameObject threeButton;

	public UISprite bgSprite;
	public UISprite bgSprite2;
	public UISprite bgColor;

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel okLabel;
	public UILabel[] threeButtonLabels;

	public TweenScale tweenINScale;
	public TweenScale tweenOUTScale;
	public Anim animDialog;
	public Anim animShadow;

	public GameManager gameManager;

	void Start()
	{
		yesLabel.text = Utility.LocalizeText( "BUTTON-OK" );
		noLabel.text = Utility.LocalizeText( "BUTTON-CANCEL" );
		okLabel.text = Utility.LocalizeText( "BUTTON-INFORMATION-OK" );

		// 生成時は表示しない
		Show(false);
	}
	void Update()
	{
	}
	// 詳細設定
	public void SetType( MessageDialogType type, MessageDialogColor color )
	{
		// ボタンの表示設定
		closeButton.SetActive(false);
		// Every button set is switched off first, so only the one matching type is on after the
		// switch.
		yesNo.SetActive(false);
		okOnly.SetActive(false);
		threeButton.SetActive(false);

		dialogType = type;
		dialogColor = color;

		switch( type ) {
		case MessageDialogType.CLOSE_BUTTON:
			closeButton.SetActive(true);
			break;
		case MessageDialogType.YES_NO:
			yesNo.SetActive(true);
			break;
		case MessageDialogType.OK_ONLY:
			okOnly.SetActive(true);
			break;
		case MessageDialogType.THREE_BUTTON:
			threeButton.SetActive(true);
			// The cancel choice is reset here, so SetCancelButton has to be called after SetType
			// to take effect.
			threeButtonForCancel = ThreeButton.NOTHING;
			break;
		}

		// The close-button style uses the second background with no tint; the other three types
		// use the tinted background.
		if( type == MessageDialogType.CLOSE_BUTTON ) {
			bgSprite2.gameObject.SetActive( true );
			bgSprite.gameObject.SetActive( false );
			bgColor.gameObject.SetActive( false );
			
		} else {
			bgSprite.gameObject.SetActive( true );
			bgColor.gameObject.SetActive( true );
			bgSprite2.gameObject.SetActive( false );

			float r,g,b;
			// These starting values apply only to a color outside the two cases, since the switch
			// overwrites them; ALERT, for example, gives (220, 96, 96).
			r = g = b = 255.0f;
			switch( color ) {
			case MessageDialogColor.NORMAL:
				r = 96.0f; g = 160.0f; b = 196.0f;
				break;
			case MessageDialogColor.ALERT:
				r = 220.0f; g = 96.0f; b = 96.0f;
				break;
			}
			bgColor.color = Utility.RGBColor( r,g,b );
		}
	}

	public void SetText( string text, string title )
	{
		messageLabel.text = text;
		titleLabel.text = title;
	}

	public void SetThreeButtonLabel( string labelA, string labelB, string labelC )
	{
		// Expects at least three labels, in A, B, C order.
		threeButtonLabels[0].text = labelA;
		threeButtonLabels[1].text = labelB;
		threeButtonLabels[2].text = labelC;
	}

	public void SetCancelButton( ThreeButton cancelButton )
	{
		threeButtonForCancel = cancelButton;
	}

	// 表示非表示
	public void Show(bool b)
	{
		// Returns at once; the dialog's state changes over the next 0.2 seconds.
		StartCoroutine( ShowAnim( b ) );
	}

	// 実際の表示処理
	private IEnumerator ShowAnim( bool b )
	{
		if( b ) {
			// Opening does not check whether the dialog is already open, so each call replays the
			// scale-in and calls AddPopupDialog again after 0.2 seconds.
			dialog.SetActive( true );
			fade.SetActive( true );
			StartCoroutine( animDialog.SCALEIN() );
			StartCoroutine( animShadow.FADEIN() );
			yield return new WaitForSeconds( 0.2f );
			gameManager.AddPopupDialog(this);
		} else {
			// The out animations start only for parts that are still active, but the wait, the
			// deactivation and RemovePopupDialog run even when the dialog was already hidden.
			if( dialog.activeSelf ) StartCoroutine( animDialog.SCALEOUT() );
			if( fade.activeSelf ) StartCoroutine( animShadow.FADEOUT() );
			yield return new WaitForSeconds( 0.2f );
			dialog.SetActive( false );
			fade.SetActive( false );
			gameManager.RemovePopupDialog(this);
		}
	}

	// 開いてたら true を返す
	public bool IsVisible()
	{
		return dialog.activeSelf;
	}

	// 端末の戻るボタン入力受け取り
	public void OnBackKey()
	{
		switch( dialogType ) {
		case MessageDialogType.CLOSE_BUTTON:
			OnCloseHandler();
			break;
		case MessageDialogType.YES_NO:
			OnNoHandler();
			break;
		case MessageDialogType.OK_ONLY:
			OnOKHandler();
			break;
		case MessageDialogType.THREE_BUTTON:
			// With NOTHING selected no case matches, so the back key leaves a three-button dialog
			// open.
			switch( threeButtonForCancel ) {
				case ThreeButton.A:
					OnButtonAHandler();
					break;
				case ThreeButton.B:
					OnButtonBHandler();
					break;
				case ThreeButton.C:
					OnButtonCHandler();
					break;
			}
			break;
		}
	}

	//ボタン入力判定
	public void OnYesHandler()
	{
		// The delegate runs before Show(false), while IsVisible still reports true; the dialog
		// goes inactive 0.2 seconds later.
		if( OnYesClicked != null ) OnYesClicked();
		Show(false);
	}
	public void OnNoHandler()
	{
		if( OnNoClicked != null ) OnNoClicked();
		Show(false);
	}
	public void OnCloseHandler()
	{
		if( OnCloseClicked != null ) OnCloseClicked();
		Show(false);
	}
	public void OnOKHandler()
	{
		if( OnOKClicked != null ) OnOKClicked();
		Show(false);
	}
	public void OnButtonAHandler()
	{
		if( OnButtonAClicked != null ) OnButtonAClicked();
		Show(false);
	}
	public void OnButtonBHandler()
	{
		if( OnButtonBClicked != null ) OnButtonBClicked();
		Show(false);
	}
	public void OnButtonCHandler()
	{
		if( OnButtonCClicked != null ) OnButtonCClicked();
		Show(false);
	}
}
