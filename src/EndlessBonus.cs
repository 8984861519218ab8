/*
 * Popup that shows a bonus amount and closes through a single button or the back key. Start
 * creates the button and one digit row per numViews entry. Update places the button once and
 * redraws the digits when SetNum has flagged new values. Show registers or unregisters the dialog
 * with GameManager's popup list, runs the scale and fade animations, and raises OnOpen or OnClose.
 */
using UnityEngine;
using System.Collections;

public class EndlessBonus : MonoBehaviour, IButtonConfig {
	public delegate void CallBack();
	public CallBack OnOpen { get; set; }
	public CallBack OnClose  { get;  set; }

	public GameObject dialog;
	public Anim animDialog;
	public GameObject fade;
	public Anim animShadow;
	public GameObject[] numViews;
	public GameObject buttonView;
	
	public GameManager gameManager;
	
	private bool update;
	
	private int buttonUpdte;
	
	private int numUpdate;

	/// <summary>
	/// Button offsets as X and Y pairs, indexed by button in the same order as types.
	/// </summary>
	private int[][] pos = new int[][]{
		new int[]{ 0, 0 },
	};

	private Consts.ButtonType[] types = new Consts.ButtonType[]{
		Consts.ButtonType.ENDLESSBONUS_GET,
	};

	private Button[] buttons;
	private Num[][] nums;
	private int[] numcounts;

	/// <summary>
	/// Digit count per numViews row; Start indexes this array with every numViews entry, so
	/// numViews may have at most three entries.
	/// </summary>
	private static readonly int[] DIGITS = new int[]{
		Define.GEM_DIGIT,
		Define.GEM_DIGIT,
		Define.GEM_DIGIT,
	};
	
	private int depth = 6;
	
	public void Start()
	{
		int number = 0;

		{
			number = types.Length;
			// setup button
			buttons = new Button[number];
			
			for( int i = 0; i < number; i ++ ){
				buttons[i] = Button.Instantiate (this, buttonView, depth).GetComponentInChildren<Button>();
				buttons[i].category = Consts.ButtonCategory.ENDLESS_BONUS;
				buttons[i].type = types[i];
			}
			// Update consumes state 1 once, places the button and enables touch.
			buttonUpdte = 1;
		}

		{
			number = numViews.Length;
			// num create
			nums = new Num[ number ][];
			
			for( int i = 0; i < nums.Length; i ++ ){
				nums[i] = new Num[ DIGITS[ i ] ];
				
				for( int j = 0; j < DIGITS[ i ]; j ++ ){
					nums[i][j] = Num.Instantiate( numViews[ i ], depth ).GetComponentInChildren<Num>();
				}
			}
			// Start always requests a number redraw. It draws only if SetNum has already supplied
			// values, and Update clears the request either way.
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
			if( numUpdate == 1 ){
				numUpdate = 2;

				if( numcounts != null ){
					for (int i = 0; i < numViews.Length; i++) {
						// Rows whose digit sprites are not active are skipped until a later SetNum
						// requests another redraw.
						if( Utility.IsActiveNums( nums[ i ] ) ){
							Utility.UpdateNumsDigitL( ref nums[ i ], numcounts[ i ], DIGITS[ i ], 1, Consts.NumColor.WHITE );
							Utility.UpdateNumsPosition( ref nums[ i ], ref numViews[ i ], false, 0,-1 );
						}
					}
				}
			}
		}
	}
	
	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		lock( this ){
			
			switch( category ){
			case Consts.ButtonCategory.ENDLESS_BONUS://--------
				{
					switch( type ){
						case Consts.ButtonType.ENDLESSBONUS_GET:{
							// 閉じる
							Show( false );
						}break;
					}
				}break;
			}
		}
	}
	
	public void SetNum( int bonus )
	{
		
		if( numcounts == null )
		{
			 // Allocated on the first call, with one slot per numViews row.
			 numcounts = new int[ numViews.Length ];
		}
		
		for( int i = 0; i < numcounts.Length; i++ )
		{
			// Every row shows the same bonus value.
			numcounts[ i ] = bonus ;
		}
		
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
		OnRelease(Consts.ButtonCategory.ENDLESS_BONUS, Consts.ButtonType.ENDLESSBONUS_GET);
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
			// Only parts that are still visible are animated out.
			if (dialog.activeSelf) StartCoroutine(animDialog.SCALEOUT());
			if (fade.activeSelf) StartCoroutine(animShadow.FADEOUT());

			gameManager.RemovePopupDialog(this);

			// OnClose is raised before the 0.2-second wait, so the objects are still active when
			// it runs.
			if (OnClose != null) OnClose();
			yield return new WaitForSeconds(0.2f);
			
			dialog.SetActive(false);
			fade.SetActive(false);
		}
	}
}
