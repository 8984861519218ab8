/*
 * High-score popup that offers sharing to two social services plus a close button. Start creates
 * one button for each entry of types, and the next Update places the buttons from pos and enables
 * touch. Presses come back through OnRelease. Opening and closing run the same scale and fade
 * animations as the other dialogs. OnOpen fires at the start of opening, and OnClose fires 0.2
 * seconds into closing.
 */
using UnityEngine;
using System.Collections;

public class NewRecordDialog : MonoBehaviour, IButtonConfig {
	// コールバック用
	public delegate void CallBack();
	public CallBack OnOpen { get; set; }
	public CallBack OnClose { get; set; }

	public GameObject dialog;
	public Anim animDialog;
	public GameObject fade;
	public Anim animShadow;

	public UILabel labelText;
	/// <summary>
	/// Set-up stage: 0 before Start, 1 once the buttons exist, 2 after the first Update has
	/// positioned them.
	/// </summary>
	private int buttonUpdte = 0;
	private Button[] buttons;

	public GameObject buttonView;

	/// <summary>
	/// types and pos are parallel arrays: entry i gives button i its role and its x, y offset, so
	/// SHARE_TW goes to (-51, 0).
	/// </summary>
	private Consts.ButtonType[] types = {Consts.ButtonType.SHARE_TW, Consts.ButtonType.SHARE_FB, Consts.ButtonType.DIALOG_CLOSE};
	private int[][] pos = {new int[]{-51, 0}, new int[]{-31,  0}, new int[]{42, 0}};
	public GameManager gameManager;
	public void Awake()
	{
	}
	// Use this for initialization
	public void Start () {
		//UI設定
		labelText.text = Utility.LocalizeText("HIGHSCORE-TEXT");

		//ボタンの生成
		int depth = 10;
		buttons = new Button[types.Length];
		for (int i = 0; i < buttons.Length; i++) {
			// Each button is created under buttonView with depth 10, and this dialog is passed in.
			GameObject buttonObj = Button.Instantiate(this,
			                                          buttonView,
			                                          depth);
			buttons[i] = buttonObj.GetComponentInChildren<Button>();
			buttons[i].category = Consts.ButtonCategory.NEWRECORD;
			buttons[i].type = types[i];
		}
		buttonUpdte = 1;
	}
	
	public void Update () {

		if (buttonUpdte == 1)
		{
			//画面サイズが確定するまで待機
			buttonUpdte = 2;
			// Positions and touch are applied one frame after Start, and only once, because the
			// stage has already moved to 2.
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].positionX = pos[i][0];
				buttons[i].positionY = pos[i][1];
				buttons[i].touch = true;
			}
		}
	}

	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		lock(this) {
			// Presses from any other category are ignored.
			switch(category) {
			case Consts.ButtonCategory.NEWRECORD:
				switch(type) {
					case Consts.ButtonType.SHARE_TW:
						SendSNS(SocialConnector.ServiceType.Twitter);
						break;
					case Consts.ButtonType.SHARE_FB:
						SendSNS(SocialConnector.ServiceType.Facebook);
						break;
					case Consts.ButtonType.DIALOG_CLOSE:
						Show(false);
						break;
				}
				break;
			default:
				break;
			}	
		}
	}

	public void Show( bool b, bool isSelected )
	{
		StartCoroutine( ShowAnim( b, isSelected ) );
	}
	public void Show( bool b ){
		Show (b, false);
	}

	public bool IsShow()
	{
		return dialog.activeSelf;
	}
	
	public void OnBackKey()
	{
		OnCloseHandler();
	}
	public void OnCloseHandler()
	{
		Show( false);
	}
	
	// 実際の表示処理
	private IEnumerator ShowAnim( bool b, bool isSelected )
	{
		if( b ) {
			dialog.SetActive( true );
			fade.SetActive( true );
			StartCoroutine(animDialog.SCALEIN());
			StartCoroutine(animShadow.FADEIN());
			// Registration and OnOpen happen immediately, before the 0.2-second wait.
			gameManager.AddPopupDialog(this);
			if( OnOpen != null ) OnOpen();
			yield return new WaitForSeconds(0.2f);
		} else {
			if( dialog.activeSelf ) StartCoroutine(animDialog.SCALEOUT());
			if( fade.activeSelf ) StartCoroutine(animShadow.FADEOUT());
			// The dialog is unregistered immediately; OnClose runs after the 0.2-second wait, just
			// before the dialog and fade are switched off.
			gameManager.RemovePopupDialog(this);
			yield return new WaitForSeconds(0.2f);
			if( OnClose != null ) OnClose();
			dialog.SetActive( false );
			fade.SetActive( false );
		}
	}

	private void SendSNS(SocialConnector.ServiceType type)
	{
		switch (type) {
		case SocialConnector.ServiceType.Twitter:
			// Twitter maps to 1 and Facebook to 2 as the first argument of ShareProcess.
			StartCoroutine(gameManager.ShareProcess(1, false));
			break;
		case SocialConnector.ServiceType.Facebook:
			StartCoroutine(gameManager.ShareProcess(2, false));
			break;
		default:
			break;
		}
	}
}
