/*
 * Popup announcing a gold-rate change with a plus-signed amount and a single close button. Set
 * chooses the headline sprite and explanation text by type and stores the count. Update draws the
 * digits once they become active, then places the button. Closing waits 0.2 seconds, passes the
 * stored count to OnClose, and then deactivates the dialog and the fade.
 */
using UnityEngine;
using System.Collections;

public class GoldRateDialog : MonoBehaviour, IButtonConfig {
	public delegate void CallBack();
	public delegate void CallBackI( int count );
	public CallBack OnOpen { get; set; }
	public CallBackI OnClose  { get;  set; }

	public GameObject dialog;
	public Anim animDialog;
	public GameObject fade;
	public Anim animShadow;
	public UISprite spriteText;
	public UILabel labelExplain;
	public GameObject numView;
	public GameObject buttonView;
	public GameManager gameManager;
	
	private int buttonUpdte;
	
	private int numUpdate;

	private Consts.ButtonType[] types = new Consts.ButtonType[]{
		Consts.ButtonType.GOLDRATE_GET,
	};

	private int[][] pos = new int[][]{
		new int[]{ 0, 0 },
	};

	private Button[] buttons;
	private Num[] nums;
	private int count;

	/// <summary>
	/// Per-instance copy of the digit count; Start and Update size and fill nums from it.
	/// </summary>
	private int GEM_DIGIT = Define.GEM_DIGIT;

	public void Start()
	{
		int depth = 10;

		{
			// setup button
			buttons = new Button[types.Length];
			
			for( int i = 0; i < buttons.Length; i ++ ){
				buttons[i] = Button.Instantiate (this, buttonView, depth).GetComponentInChildren<Button>();
				buttons[i].category = Consts.ButtonCategory.GOLDRATE;
				buttons[i].type = types[i];
			}
			buttonUpdte = 1;
		}

		{
			// num create
			nums = new Num[ GEM_DIGIT ];

			for( int i = 0; i < GEM_DIGIT; i ++ ){
				nums[i] = Num.Instantiate( numView, depth ).GetComponentInChildren<Num>();
			}
			numUpdate = 1;
		}
	}
	
	public void Update ( )
	{
		{
			// button update
			if( buttonUpdte == 1 ){
				buttonUpdte = 2;
				
				for( int i = 0; i < buttons.Length; i ++ ){
					buttons[ i ].positionX = pos[ i ][ 0 ];
					buttons[ i ].positionY = pos[ i ][ 1 ];
					buttons[ i ].touch = true;
				}
			}
		}

		{
			// Unlike the button step, this retries on every frame until the digit sprites are
			// active, and only then clears the flag.
			if( numUpdate == 1 ){
				if( Utility.IsActiveNums( nums ) ){
					numView.SetActive (true);
					Utility.UpdateNumsDigitL( ref nums, count, GEM_DIGIT, -1, Consts.NumColor.WHITE ); 
					// The first sprite is replaced with the plus icon. UpdateNumsDigitL receives
					// -1 here, while EndlessBonus passes 1 at the same position.
					nums[0].SetIcon( Consts.NumType.L_PLUS );
					Utility.UpdateNumsPosition( ref nums, ref numView, true, 0,-1 );
					numUpdate = 2;
				}
			}
		}
	}
	
	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		lock( this ){
			
			switch( category ){
			case Consts.ButtonCategory.GOLDRATE://--------
				{
					switch( type ){
						case Consts.ButtonType.GOLDRATE_GET:{
							// 閉じる
							Show( false );
						}break;
					}
				}break;
			}
		}
	}

	public void Set( int type, int level, int count )
	{
		// Type 0 is the version-up notice and type 1 the congratulation; any other type leaves the
		// previous sprite and text in place.
		if (type == 0) {
			spriteText.spriteName = "TEXT-GOLDRATE-VERSIONUP";
			labelExplain.text = Utility.LocalizeText("GOLDRATE-VERSIONUP");
			labelExplain.fontSize = 32;
		}
		if (type == 1) {
			spriteText.spriteName = "TEXT-GOLDRATE-CONGRATULATIONS";
			if (level != -1) {
				// The level is shown 1-based, so level 2 reads as 3; -1 selects the variant text
				// without a level.
				labelExplain.text = string.Format (Utility.LocalizeText ("GOLDRATE-CONGRATULATIONS"), level + 1);
			} else {
				labelExplain.text = string.Format (Utility.LocalizeText ("GOLDRATE-CONGRATULATIONS-R"));
			}
			labelExplain.fontSize = 32;
		}

		this.count = count;
		// Both update states are reset so the button is placed again and the new count is drawn on
		// the next frames.
		buttonUpdte = 1;
		numUpdate = 1;
	}

	public void Show(bool b)
	{
		StartCoroutine(ShowAnim(b));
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
		Show(false);
	}
	
	private IEnumerator ShowAnim(bool b)
	{
		if (b)
		{
			dialog.SetActive(true);
			fade.SetActive(true);

			StartCoroutine(animDialog.SCALEIN());
			StartCoroutine(animShadow.FADEIN());

			gameManager.AddPopupDialog(this);

			if (OnOpen != null) OnOpen();
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			if (dialog.activeSelf) StartCoroutine(animDialog.SCALEOUT());
			if (fade.activeSelf) StartCoroutine(animShadow.FADEOUT());

			gameManager.RemovePopupDialog(this);

			yield return new WaitForSeconds(0.2f);

			// The callback receives the count given to the last Set. It runs after the fade-out
			// wait but before the objects are deactivated.
			if (OnClose != null) OnClose( count );
			dialog.SetActive(false);
			fade.SetActive(false);
		}
	}
}
