/*
 * A MonoBehaviour that runs one popup: a page counter, stage-info icons whose tap opens a shared
 * detail dialog, a power-up shop detail view, and a mission progress gauge with a countdown. Most
 * public setters only store values and clear a flag, and the next Update turns each cleared flag
 * into one coroutine run or one dialog refresh. The digit rows in nums are built once in Start and
 * then shared by the power-up count and the gauge countdown. The showContinue flag orders the
 * gauge work: once the fill animation starts, gauge setup and further animation are skipped until
 * ResetShowContinue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one NGUI popup: page navigation, stage-info icons, the detail dialog for a tapped icon,
/// power-up shop details and the mission gauge. Work requested by the Set* methods is picked up on
/// the next Update through the modeUpdated, gaugeUpdated and gaugeAnimStarted flags.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public UISprite sprite;
	public UISprite[] subsprites;
	public UILabel[] explains;
	public GameObject[] numViews;

	public UIGrid grid;
	public Gauge gauge;

	public SoundManager manageSound;

	public UILabel pagenum;

	private int _page = 0;
	private int _lastpage = 0;

	private Num[][] nums;
	private bool updateGrid;
	private XellDialog dialog;

	public void Start()
	{
		this.nums = null;
		this._canshow = true;
		// With no number views there is nothing for UpdatePowerUpDialog to draw, so it is marked
		// done from the start.
		if ( this.numViews == null ) {
			this.isUpdated = true;
		}
		else {
			this.nums = new Num[ this.numViews.Length ][];
			// Each view gets GEM_DIGIT + 1 Num objects; UpdatePowerUpDialog writes a
			// GEM_DIGIT-digit count into them and may put a gem icon on slot 0.
			int digit = Define.GEM_DIGIT + 1;
			int numDepth = 10;
			if ( this.sprite != null ) {
				// Digits sit one depth above the background sprite so they draw over it; without a
				// sprite they use depth 10.
				numDepth = this.sprite.depth + 1;
			}
			for ( int i = 0; i < this.numViews.Length; ++i ) {
				this.nums[ i ] = new Num[ digit ];
				for ( int j = 0; j < digit; ++j ) {
					var numObj = Num.Instantiate( this.numViews[ i ], numDepth );
					this.nums[ i ][ j ] = numObj.GetComponentInChildren< Num >();
				}
			}
		}
		// The first SetPage runs Init once with max -1 and fills the labels for the current
		// category.
		this.SetPage( 0 );
		if ( this.progress != null ) {
			this.progress.SetActive( false );
		}
		if ( this.progressBlink != null ) {
			this.progressBlink.fillAmount = 0;
			this.progressBlink.gameObject.SetActive( false );
		}
	}

	public void Update()
	{
		// The reposition waits for a later frame because Unity destroys objects only at the end of
		// the frame, so icons removed in SetSubSprite are gone by then.
		if ( this.updateGrid ) {
			this.updateGrid = false;
			this.grid.Reposition();
		}
		if ( this.grid != null ) {
			// Only the first selected StageInfo in the grid is handled each frame, because of the
			// break below.
			foreach ( Transform child in this.grid.gameObject.transform ) {
				var info = child.gameObject.GetComponentInChildren< StageInfo >();
				if ( info.isSelected ) {
					Debug.Log( "aaa" );
					// The dialog is loaded from Resources once and reused; its close callback
					// plays the paper-out sound.
					if ( this.dialog == null ) {
						var dialogObj = Instantiate( Resources.Load( "XellDialog" ) ) as GameObject;
						dialogObj.transform.SetParent( this.gameObject.transform, false );
						this.dialog = dialogObj.GetComponent< XellDialog >();
						this.dialog.OnClose = new XellDialog.CallBack( this.OnClose );
						this.dialog.gameManager = this.gameManager;
					}
					// The paper-in sound plays even when the dialog is not allowed to open.
					if ( this.manageSound != null ) {
						this.manageSound.PlayPaperIN();
					}
					bool canShowDialog = false;
					if ( this.gameManager != null && this.gameManager.GetGameSequence() == Consts.GameSequence.STAGEINFOWAIT ) {
						canShowDialog = true;
					}
					if ( canShowDialog ) {
						this.dialog.SetXell( info.infotype );
						this.dialog.Show( true );
					}
					break;
				}
			}
		}
		// These flags mean "work pending" when false; each is set back to true before its
		// coroutine starts, so one request starts one coroutine.
		if ( !this.modeUpdated ) {
			this.modeUpdated = true;
			StartCoroutine( this.CoSetMode() );
		}
		if ( !this.gaugeUpdated ) {
			this.gaugeUpdated = true;
			StartCoroutine( this.CoSetGauge() );
		}
		// A gaugeMax of -1 means SetGauge has not supplied a maximum, so animation requests wait
		// until it does.
		if ( !this.gaugeAnimStarted && this.gaugeMax != -1.0f ) {
			this.gaugeAnimStarted = true;
			StartCoroutine( this.CoPlayGaugeAnim() );
		}
		// Called every frame, but it returns at once unless UpdatePopup has cleared isUpdated for
		// a power-up dialog.
		this.UpdatePowerUpDialog();
	}

	private void OnClose()
	{
		if ( this.manageSound != null ) {
			this.manageSound.PlayPaperOUT();
		}
	}

	/// <summary>
	/// Offset of btype from PUK_POWER_LV1; type and rank split it into groups of five. For example,
	/// an offset of 7 gives type 1 and rank 2.
	/// </summary>
	public int number
	{
		get {
			return (btype != Consts.ButtonType.EMPTY) ? (int)btype - (int)Consts.ButtonType.PUK_POWER_LV1 : -1;
		}
	}
	public int type
	{
		get {
			return (btype != Consts.ButtonType.EMPTY) ? Mathf.FloorToInt((float)(number / 5)) : -1;
		}
	}
	public int rank
	{
		get {
			return (btype != Consts.ButtonType.EMPTY) ? (number % 5) : -1;
		}
	}
	/// <summary>
	/// -99 marks that Init has not run yet.
	/// </summary>
	private int _pagemax = -99;
	public int Page { get { return _page; } }
	public int PageMax { get { return _pagemax; } }
	public int LastPage { get { return _lastpage; } }

	public Consts.PopupCategory category = Consts.PopupCategory.EMPTY;
	private Consts.ButtonType _btype = Consts.ButtonType.EMPTY;
	public Consts.ButtonType btype {
		get {
			return this._btype;
		}
		set {
			this._btype = value;
		}
	}

	private Shop _shop = null;
	public Shop shop {
		get {
			return this._shop;
		}
		set {
			this._shop = value;
		}
	}

	private Consts.ClerkType _ctype = Consts.ClerkType.EMPTY;
	public Consts.ClerkType ctype { get { return this._ctype; } }

	private bool _canshow = false;
	/// <summary>
	/// Setting the flag redraws the popup at once.
	/// </summary>
	public bool CanShow { get { return this._canshow; } set { this._canshow = value; UpdatePopup(); } }

	public int depth { get { return (sprite == null) ? 0 : sprite.depth; } }

	public UIPanel panel;
	public int paneldepth { get { return (panel == null) ? 0 : panel.depth; } }
	private string explain = string.Empty;
	public void SetExplain( string str ) { this.explain = str; }

	private string explain2 = string.Empty;
	public void SetExplain2( string str ) { this.explain2 = str; }

	private string flavor = string.Empty;
	public void SetFlavor( string str ) { this.flavor = str; }

	private string level = string.Empty;
	public void SetLevel( string str ) { this.level = str; }

	private Consts.UnlockType utype = Consts.UnlockType.EMPTY;
	public void SetUnlock( Consts.UnlockType type ) { this.utype = type; }

	/// <summary>
	/// Runs once per UpdatePopup request. It maps the power-up group to a clerk type, then fills
	/// the banner, the four labels and the gem count from the shop.
	/// </summary>
	public void UpdatePowerUpDialog()
	{
		if ( isUpdated ) {
			return;
		}
		isUpdated = true;
		if ( number == -1 ) {
			return;
		}
		if ( this.shop.type == Consts.ShopType.EMPTY ) {
			return;
		}

		// For a group outside POWER, BATTERY and ALCHEMY, ctype keeps its previous value.
		var ptype = ( Consts.PowerUpType )type;


		switch ( ptype ) {
		case Consts.PowerUpType.POWER:
			this._ctype = Consts.ClerkType.POWER;
			break;
		case Consts.PowerUpType.BATTERY:
			this._ctype = Consts.ClerkType.BATTERY;
			break;
		case Consts.PowerUpType.ALCHEMY:
			this._ctype = Consts.ClerkType.ALCHEMY;
			break;
		}

		// ボタンのバナー
		this.sprite.spriteName = "PUK-OK-" + ptype.ToString() + string.Format( "{0:D2}", rank );
		// 説明文
		this.explains[0].text = this.shop.explainPUK;
		// rank is zero-padded to two digits, so POWER with rank 2 gives the banner
		// "PUK-OK-POWER02".
		this.explains[1].text = this.shop.name;
		this.explains[2].text = Utility.LocalizeText( Define.CLERK_EXPLAINS[ ( int )this.ctype ] );
		this.explains[3].text = this.shop.explain;
		// 所持数
		var gcs = new GemCount[ 2 ];
		// Only the first entry is filled from the shop item, and the loop below runs once per
		// number view.
		gcs[ 0 ] = this.shop.item.gemcount1;
		for ( int i = 0; i < this.numViews.Length; ++i ) {
			var rtype = gcs[ i ].rtype;
			var count = gcs[ i ].count;
			Utility.UpdateNumsDigitS( ref this.nums[ i ], count, Define.GEM_DIGIT, 3, Consts.NumColor.WHITE );
			if ( count > 0 ) {
				this.nums[ i ][ 0 ].SetIconGem( rtype );
			}
			// After the digits change, the row is laid out again against its view.
			Utility.UpdateNumsPosition( ref this.nums[ i ], ref this.numViews[ i ], false, 0, -2 );
		}
	}
	/// <summary>
	/// Direction 0 restores a page: an explicit last page wins, then a stored _lastpage, otherwise
	/// page 0. Directions -1 and +1 step one page, and any other value leaves the page as it is.
	/// UpdatePopup clamps the result.
	/// </summary>
	public void SetPage( int direction, int max, int last )
	{
		this.Init( max );
		if ( this.pagenum != null ) {
			if ( direction == 0 ) {
				if ( last != 0 ) {
					this._page = last;
					this._lastpage = 0;
				}
				else if ( this._lastpage != 0 ) {
					this._page = this._lastpage;
					this._lastpage = 0;
				}
				else {
					this._page = 0;
				}
			}
			else if ( direction == -1 ) {
				this._page--;
			}
			else if ( direction == +1 ) {
				this._page++;
			}
		}
		this.UpdatePopup();
	}
	public void SetPage( int direction, int max )
	{
		this.SetPage( direction, max, 0 );
	}
	public void SetPage( int direction )
	{
		this.SetPage( direction, -1, 0 );
	}
	/// <summary>
	/// UpdatePopup resets _lastpage to 0, so this must be called after the last refresh and before
	/// SetPage(0) reads it. With PageMax 3, a value of 2 grows to 3 and is clamped back to 2.
	/// </summary>
	public void SetNextLastPage()
	{
		++this._lastpage;
		if ( this._lastpage >= this.PageMax ) {
			this._lastpage = this.PageMax - 1;
		}
	}
	public bool HasPrev()
	{
		return ( this.Page > 0 && this.Page != -1 );
	}
	public bool HasNext()
	{
		// With PageMax 3, page 1 has a next page and page 2 does not. A PageMax of -1 means paging
		// is off.
		return ( this.Page < this.PageMax - 1 && this.PageMax != -1 );
	}
	public bool HasPage()
	{
		// This is false when paging is off (page and max are both -1) or when PageMax is 0.
		return ( this.Page >= 0 && this.Page < this.PageMax );
	}

	private Consts.GameMode gamemode = Consts.GameMode.EMPTY;
	public void SetGameMode( Consts.GameMode mode ) { this.gamemode = mode; }

	// ゲームモード用サムネ画像（１ページ以下）
	private static readonly string[] GAMEMODE_NAMES = { string.Empty, "-ENDLESS", string.Empty };
	// ゲームモード用サムネ画像（２ページ目以上）
	private static readonly string[] STAGEINFO_NAMES = { "bgSTAGEINFO", "bgSTAGEINFO-LEVEL", "bgSTAGEINFO-MAIN", "bgSTAGEINFO-SUB" };
	// ゲームダイアログのランク背景
	private static readonly string[] RATEBG_NAMES = { "bgMISSION-BG-BLANK", "bgMISSION-BG-GOLD", "bgMISSION-BG-SILVER", "bgMISSION-BG-COPPER" };
	// ゲームダイアログのランク
	private static readonly string[] RATE_NAMES = { "GAMEINFO-RATE-00-BLANK", "GAMEINFO-RATE-01-GOLD", "GAMEINFO-RATE-02-SILVER", "GAMEINFO-RATE-03-COPPER", "GAMEINFO-RATE-NEWRECORD-00" };

	/// <summary>
	/// In subsprites, slot 0 is the rank mark, slot 16 the level text, slots 13 to 15 the
	/// background parts, and slots from 3 up the fixed icons. rate indexes RATE_NAMES, and
	/// CHALLENGE always uses the last entry.
	/// </summary>
	public void SetSubSprite( MissionStageData data, int rate )
	{
		if ( this.subsprites == null || this.grid == null ) {
			return;
		}

		switch ( this.gamemode ) {
		case Consts.GameMode.NORMAL:
			// ランク
			this.subsprites[ 0 ].spriteName = RATE_NAMES[ rate ];
			this.subsprites[ 0 ].gameObject.SetActive( true );
			// ゲージ
			this.gauge.gameObject.SetActive( false );
			this.explains[ 0 ].gameObject.SetActive( true );
			this.subsprites[ 16 ].gameObject.SetActive( false );
			break;
		case Consts.GameMode.ENDLESS:
			// ランク
			this.subsprites[ 0 ].gameObject.SetActive( false );
			// ゲージ
			this.gauge.gameObject.SetActive( true );
			// The endless gauge has seven steps, and the stage id is both the fill and the
			// level-text number.
			this.gauge.SetGaugeMax( 7 );
			this.gauge.Current( data.id );
			this.explains[ 0 ].gameObject.SetActive( false );
			this.subsprites[ 16 ].gameObject.SetActive( true );
			this.subsprites[ 16 ].spriteName = string.Format( "TEXT-ENDLESS-LV{0}", data.id );
			break;
		case Consts.GameMode.CHALLENGE:
			// ランク
			this.subsprites[ 0 ].gameObject.SetActive( true );
			this.subsprites[ 0 ].spriteName = RATE_NAMES[ RATE_NAMES.Length - 1 ];
			// ゲージ
			this.gauge.gameObject.SetActive( false );
			this.explains[ 0 ].gameObject.SetActive( false );
			this.subsprites[ 16 ].gameObject.SetActive( true );
			this.subsprites[ 16 ].spriteName = string.Empty;
			break;
		}

		bool existOption = false;

		// アイコン表示
		bool[] dataOptions =	{	data.useBOOT
			,data.useSLEEP
			,data.useGEM
			,data.useFASTCHARGER
			,data.useHARD
			,data.useUNBREAK
			,data.useDEATH
			,data.useDROP
			,data.useINK
			,data.useBURST
			,data.useMIRACLE
			,data.useALCHEMIST
			,data.useTREASURE
			,data.useANTIGRAV
			,data.useREVERSE
			,data.useGYRATE
			,data.usePANIC
		};

		// 指定位置のアイコンを表示or非表示
		if ( Define.USE_FIXICON ) {
			int offset = 3;
			for ( int i = 0; i < dataOptions.Length; ++i ) {
				bool flag = dataOptions[ i ];
				this.subsprites[ offset + i ].gameObject.SetActive( flag );
				if ( !existOption ) {
					if ( flag ) {
						existOption = true;
					}
				}
			}
		}
		else {
			// アイコンを生成して並べる
			foreach ( Transform child in this.grid.gameObject.transform ) {
				Destroy( child.gameObject );
			}

			// オプションのプレファブ生成
			bool[] dataChallenges =	{	data.useRUBY
				,data.useEMERALD
				,data.useSAPPHIRE
				,data.useORICHALCUM
			};
			for ( int i = 0; i < dataOptions.Length; ++i ) {
				bool flag = dataOptions[ i ];
				if ( flag ) {
					existOption = true;
					var iconObj = StageInfo.Instantiate( this.grid.gameObject, ( Consts.InfoType )i, dataChallenges );
					var info = iconObj.GetComponentInChildren< StageInfo > ();
					this.grid.AddChild( info.gameObject.transform );
				}
			}
		}
		// The grid is repositioned only when at least one option icon is on.
		this.updateGrid = existOption;

		this.GetStageInfoBG();
	}

	public void SetUpdateGrid()
	{
		this.updateGrid = true;
	}

	private GameManager gameManager;
	public void SetGameManager( GameManager gameManager )
	{
		this.gameManager = gameManager;
	}

	// ステージ情報ポップアップの背景を決定する関数
	private string GetStageInfoBG()
	{
		var spritename = string.Empty;
		if ( this.sprite != null ) {
			var gamemodeIndex = 0;
			if ( ( int )this.gamemode > -1 && GAMEMODE_NAMES.Length > ( int )this.gamemode ) {
				gamemodeIndex = ( int )this.gamemode;
			}

			string gamemodeText = GAMEMODE_NAMES[ gamemodeIndex ];

			spritename = STAGEINFO_NAMES[ 0 ] + gamemodeText;
			this.sprite.spriteName = STAGEINFO_NAMES[ 0 ] + gamemodeText;
			this.subsprites[ 13 ].spriteName = STAGEINFO_NAMES[ 1 ] + gamemodeText;
			this.subsprites[ 14 ].spriteName = STAGEINFO_NAMES[ 2 ] + gamemodeText;
			this.subsprites[ 15 ].spriteName = STAGEINFO_NAMES[ 3 ] + gamemodeText;
		}
		return spritename;
	}

	/// <summary>
	/// Only the first call has any effect. With a page label, the max starts at 0 and the page is
	/// reset except for STAGE. Without one, -1 turns paging off. STAGE then takes max in either
	/// case.
	/// </summary>
	private void Init( int max )
	{
		if ( this._pagemax != -99 ) {
			return;
		}

		if ( this.pagenum != null ) {
			if ( this.category != Consts.PopupCategory.STAGE ) {
				this._page = 0;
			}
			this._pagemax = 0;
			this.pagenum.text = string.Empty;
		}
		else {
			// マニュアルなどではこれでページ機能を封印する
			this._page = -1;
			this._pagemax = -1;
		}
		switch ( this.category ) {
		case Consts.PopupCategory.HOWTO:
			break;
		case Consts.PopupCategory.OPTION:
			break;
		case Consts.PopupCategory.CREDIT:
			break;
		case Consts.PopupCategory.MISSION:
			break;
		case Consts.PopupCategory.STAGE:
			this._pagemax = max;
			break;
		}
	}

	private bool isUpdated = false;

	/// <summary>
	/// The page is clamped into range first. With PageMax 3 and page 5, the page becomes 2 and the
	/// label reads "-  3/ 3 -", since each number is padded to width 2.
	/// </summary>
	private void UpdatePopup()
	{
		if ( this.pagenum != null ) {
			if ( this.Page < 0 ) {
				this._page = 0;
			}
			if ( this.PageMax > 0 && this.Page >= this.PageMax ) {
				this._page = this.PageMax - 1;
			}

			this.pagenum.text = string.Format( "- {0,2}/{1,2} -", this.Page + 1, this.PageMax );
		}

		// Any stored return page is dropped on every refresh.
		this._lastpage = 0;

		var spritename = string.Empty;
		var explain = string.Empty;
		var explain2 = string.Empty;
		var flavor = string.Empty;
		var level = string.Empty;
		var powerup = false;

		switch ( this.category ) {
		case Consts.PopupCategory.HOWTO:
			break;
		case Consts.PopupCategory.OPTION:
			break;
		case Consts.PopupCategory.CREDIT:
			break;
		case Consts.PopupCategory.MISSION:
			break;
		case Consts.PopupCategory.EXITDIALOG:
			explain = Utility.LocalizeText( "DIALOG-EXIT" );
			break;
		case Consts.PopupCategory.PUKDIALOG:
			powerup = true;
			break;
		case Consts.PopupCategory.INFORMATION:
			explain = this.explain;
			break;
		case Consts.PopupCategory.PURCHASE:
			explain = Utility.LocalizeText( "PURCHASE-TITLE" );
			break;
		case Consts.PopupCategory.RECHARGE:
			explain = this.explain;
			explain2 = this.explain2;
			break;
		case Consts.PopupCategory.STAGE:
			break;
		case Consts.PopupCategory.STAGEINFO:
			spritename = this.GetStageInfoBG();
			explain = this.explain;
			explain2 = this.explain;
			flavor = this.flavor;
			level = this.level;
			break;
		}
		// A power-up popup leaves its sprite and labels to UpdatePowerUpDialog, and that method
		// runs only when the digit rows exist.
		if ( powerup ) {
			if (nums != null) isUpdated = false;
		}
		else {
			// Every other category overwrites the sprite and up to four labels, so a text it does
			// not set is cleared to empty.
			if ( this.sprite != null ) {
				this.sprite.spriteName = spritename;
			}
			if ( this.explains != null ) {
				if ( this.explains.Length >= 1 ) {
					this.explains[ 0 ].text = explain;
				}
				if ( this.explains.Length >= 2 ) {
					this.explains[ 1 ].text = explain2;
				}
				if ( this.explains.Length >= 3 ) {
					this.explains[ 2 ].text = flavor;
				}
				if ( this.explains.Length >= 4 ) {
					this.explains[ 3 ].text = level;
				}
			}
		}
	}

	/// <summary>
	/// This reopens gauge setup and animation, which both exit while showContinue is true.
	/// </summary>
	public void ResetShowContinue()
	{
		this.showContinue = false;
	}

	private bool showContinue = false;

	private bool modeUpdated = true;
	private bool isNormal = false;
	public void SetMode( bool isNormal )
	{
		this.isNormal = isNormal;
		this.modeUpdated = false;
	}
	/// <summary>
	/// Normal mode shows the progress bar and hides every sub-sprite. After the animation has run,
	/// the counter shows gaugeMax minus gaugeCurrent (10 and 4 give 6); before that it shows 0.
	/// </summary>
	private IEnumerator CoSetMode()
	{
		if ( this.progress == null ) {
			yield break;
		}

		Debug.Log( "isNormal = " + this.isNormal.ToString() );

		this.progress.SetActive( this.isNormal );
		foreach ( var sprite in this.subsprites ) {
			sprite.gameObject.SetActive( !this.isNormal );
		}

		var use = 0;
		if ( isNormal && Utility.IsActiveNums( nums[ use ] ) ) {
			var rest = ( this.showContinue ) ? ( int )this.gaugeMax - ( int )this.gaugeCurrent : 0;
			Utility.UpdateNumsDigitM( ref nums[ use ], rest, Define.NUM_MAX_DIGIT_REST, -1, Consts.NumColor.WHITE );
			Utility.UpdateNumsPosition( ref nums[ use ], ref numViews[ use ], true, 0, -1 );
			if ( this.showContinue ) {
				this.SetBlink();
			}
		}
	}

	public GameObject progress;
	public UISprite progressBlink;
	public Gauge gaugeMission;
	public UILabel labelMission;
	private bool gaugeUpdated = true;
	private float gaugeMax = -1.0f;
	private float gaugeCurrent = 0;
	private Consts.MissionType mtype;
	/// <summary>
	/// The popup needs both the progress object and the blink sprite; without either, the gauge
	/// values are not stored. The blink is hidden until SetBlink decides again.
	/// </summary>
	public void SetGauge( Consts.MissionType type, float max, float current )
	{
		if ( this.progress == null ) {
			return;
		}
		if ( this.progressBlink == null ) {
			return;
		}
		this.mtype = type;
		this.gaugeMax = max;
		this.gaugeCurrent = current;
		this.progressBlink.fillAmount = 0;
		this.progressBlink.gameObject.SetActive( false );
		this.gaugeUpdated = false;
	}
	/// <summary>
	/// The mission gauge is reset to an empty fill with its mission colour and a label localized
	/// from "MISSION-INFO-" plus the mission type.
	/// </summary>
	private IEnumerator CoSetGauge()
	{
		if ( showContinue ) {
			yield break;
		}
		if ( this.gaugeMission == null ) {
			yield break;
		}
		if ( this.labelMission == null ) {
			yield break;
		}

		this.gaugeMission.SetGaugeMax( this.gaugeMax );
		this.gaugeMission.SetMissionColor( this.mtype );
		this.gaugeMission.Current( 0 );
		this.labelMission.text = Utility.LocalizeText( "MISSION-INFO-" + this.mtype.ToString() );
		yield return null;
	}
	private bool gaugeAnimStarted = true;
	/// <summary>
	/// The animation starts only after SetGauge has given a maximum other than -1.
	/// </summary>
	public void PlayGaugeAnim()
	{
		this.gaugeAnimStarted = false;
	}
	/// <summary>
	/// The gauge fills in ten equal steps, one every 0.1 seconds, while the counter counts down.
	/// With max 20 and current 10, each step adds 1 and the counter shows 19, 18 and on down to 10.
	/// If current is 0, the first step ends the loop.
	/// </summary>
	private IEnumerator CoPlayGaugeAnim()
	{
		if ( showContinue ) {
			yield break;
		}
		if ( this.gaugeMission == null ) {
			yield break;
		}
		// Set before the loop so that a second request, or a late CoSetGauge, cannot reset the
		// gauge mid-fill.
		showContinue = true;
		var use = 0;
		var filling = true;
		var current = 0.0f;
		var step = gaugeCurrent / 10.0f;
		while ( filling ) {
			current += step;
			if ( current >= this.gaugeCurrent ) {
				current = this.gaugeCurrent;
				filling = false;
			}
			this.gaugeMission.Current( current );
			// The gauge lighting turns on once the fill reaches half.
			if ( this.gaugeMission.amount >= 0.5f ) {
				this.gaugeMission.SetLighting();
			}
			var num = (int)this.gaugeMax - (int)current;
			if ( Utility.IsActiveNums( nums[ use ] ) ) {
				Utility.UpdateNumsDigitM( ref nums[ use ], num, Define.NUM_MAX_DIGIT_REST, -1, Consts.NumColor.WHITE );
				Utility.UpdateNumsPosition( ref nums[ use ], ref numViews[ use ], true, 0, -1 );
			}
			yield return new WaitForSeconds( 0.1f );
		}

		this.SetBlink();
	}
	/// <summary>
	/// The gauge snaps to gaugeCurrent. At 80% fill or more, the blink overlay matches that fill,
	/// starts transparent and restarts its alpha tween.
	/// </summary>
	private void SetBlink()
	{
		if ( this.gaugeMission == null ) {
			return;
		}
		if ( this.progressBlink == null ) {
			return;
		}

		this.gaugeMission.Current( this.gaugeCurrent );
		if ( this.gaugeMission.amount >= 0.8f ) {
			this.progressBlink.alpha = 0;
			this.progressBlink.fillAmount = this.gaugeMission.amount;
			this.progressBlink.GetComponent< TweenAlpha >().ResetToBeginning();
			this.progressBlink.gameObject.SetActive( true );
		}

	}
}
