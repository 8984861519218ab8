using UnityEngine;

/// <summary>
/// 魔物番号99号を解放した時に表示するレアキャラダイアログです。
/// </summary>
public class NewUnlockDialog : MonoBehaviour 
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	public GameObject dialog;
	public GameObject charPos;
	
	public TweenScale tweenIN;
	public TweenScale tweenOUT;

	private Automata automata;
	private UISprite characterSprite;
	
	private TweenAlpha tweenFade;

	public delegate void CallBack();

	public CallBack OnClose { get; set;}

	// 表示中
	private bool isShow;

	public GameManager gameManager;

	/// <summary>
	/// The character view is built in Awake so SetCharaType works before Start.
	/// </summary>
	void Awake()
	{
		this.automata = Automata.Instantiate( charPos ).GetComponent<Automata>();
		this.characterSprite = automata.sprite;
	}
	void Start () 
	{
		// 半透明フィルタを生成
		GameObject o = (GameObject)Instantiate( Resources.Load( "FadePanel" ) );
		o.transform.SetParent( transform, false );

		// Tweenの取得
		tweenFade = o.GetComponent<TweenAlpha>();
	}
	
	void Update () {
	
	}

	/// <summary>
	/// キャラクターのタイプからキャラを設定する
	/// </summary>
	/// <param name="character">Character.</param>
	public void SetCharaType( Character character )
	{
		// A null character leaves the previous title and message unchanged.
		if (character != null)
		{
			this.automata.character = character;
			this.titleLabel.text = character.title;
			this.messageLabel.text = Utility.LocalizeText("UNLOCK-99-MESSAGE");
		}
	}

	public void Show( bool b )
	{
		if( b ) {
			dialog.SetActive(true);
			// The same in-tween is played in reverse to close, so the close handler is dropped first.
			tweenIN.onFinished.Clear();
			tweenIN.PlayForward();	// こっち流用
			tweenFade.PlayForward();
			isShow = true;
			if (gameManager != null) gameManager.AddPopupDialog(this);
		} else {
			if( dialog.activeSelf ) {
				tweenIN.PlayReverse();		// こっち流用
				tweenFade.PlayReverse();
				// The hide and OnClose are hooked to tweenIN.onFinished, the closing motion,
				// replacing any earlier handler.
				EventDelegate.Set( tweenIN.onFinished, () => {
					dialog.SetActive( false );
					if( OnClose != null ) OnClose();
				});
				// isShow drops at once while dialog stays active until the tween ends, so IsShow
				// can be false while the dialog is still on screen.
				isShow = false;
				if (gameManager != null) gameManager.RemovePopupDialog(this);
			}
		}
	}

	public bool IsShow()
	{
		return isShow;
	}

	public void OnBackKey()
	{
		OnOKHandler();
	}

	public void OnOKHandler()
	{
		Show( false );
	}
}
