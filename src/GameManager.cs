using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Soomla;
using Soomla.Store;

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
	// オブジェクト(MonoBehaviour)
	public GameObject rootMainView	= null;
	public UIRootScale rootScale	= null;
	public MovieManager manageMovieAds	= null;
	public MobileAdsManager mobileAdsManager = null;
	public SplashManager manageSplash	= null;
	public IntroductionManager manageIntro	= null;
	public SoundManager manageSound		= null;
	public AnimManager manageAnim		= null;
	public PopupManager[] managePopups	= null;
	public UIScrollView stageScrollView			= null;
	public UICenterOnChild stageCenterOnChilden = null;
	public UIPanel stagePanel					= null;
	public EveryplayRecorder everyplayRecorder	= null;
	public FBManager manageFacebook	= null;
	public Present managePresent	= null;
	public GameObject popuplistView				= null;	// CHARACTER FOLDER
	public UIPopupList[] popuplists				= null;	// CHARACTER
	public Tap tapLeft			= null;
	public Tap tapRight			= null;
	public Tap tapBurst			= null;
	public Tap tapGameInfoTop	= null;
	public Tap tapGameInfoBottom= null;
	public Tap tapTutorial		= null;
	public Tap tapIntroduction	= null;
	public Tap tapStage			= null;
	public Tap tapPlay			= null;
	public Tap tapSelect		= null;
	// パレント(オブジェクト・グループ)
	public GameObject[] gameViews	= null;
	public GameObject[] btnViews	= null;
	public GameObject[] numsViews	= null;
	public UILabel[] gameLabels		= null;
	public GameObject bgCover	= null;
	public BGAlert bgAlert		= null;
	public GameObject[] bgSkys	= null;
	public Fade bgFade			= null;
	public Fog bgFog			= null;
	public GameObject shadowView		= null;
	public FadeShadow[] bgFadeShadow	= null;
	public GameObject untouchView		= null;
	public UISprite titleGameMode	= null;
	public UILabel titleLabelEquip	= null;
	public UILabel titleLabelID		= null;
	public UILabel titleLabelVER	= null;
	public UILabel titleLabelGameMode		= null;
	public GameObject[] focusFrames			= null;
	public GameObject obokLinkButton		= null;
	public GameObject modechangeBlink		= null;
	public GameObject gameCollision			= null;
	public UISprite infoGameMode			= null;
	public Battery battery					= null;
	public Tutorial tutorial				= null;
	public Announce announce				= null;
	public UISprite coverGemCount			= null;
	public GameInformation gameinfo			= null;
	public Gauge gaugeMission				= null;
	public Gauge gaugeScoreRate				= null;
	public SpecialMeter burst				= null;
	public Message message					= null;
	public UISprite infoMissionType			= null;
	public GameObject[] tapIcons			= null;
	public UILabel labeOnetimeTitle			= null;
	public UILabel labeOnetimeExplain		= null;
	public UILabel labeOnetimePrice			= null;
	public UISprite spriteOnetimeTrial		= null;
	public Options manageOptions			= null;
	public GameObject untouchOnetimeItems	= null;
	public TapGuide tapguideL				= null;
	public TapGuide tapguideR		= null;
	public GameObject PageLightView	= null;
	public UIToggle toggleEveryPlay	= null;
	public ScoreBoard[] scoreboards	= null;
	public GameObject confettiView	= null;
	public GameObject buttonBlink	= null;
	public UIScrollView[] shopScrollViews	= null;
	public UILabel shopLabelMessage			= null;
	public GameObject shopFukidashi			= null;
	public ShopView shopview	= null;
	public GameObject[] pukBlinks		= null;
	public GameObject[] pukHelps		= null;
	public UISprite[] pukLevels			= null;
	public readonly static string[] LEVEL_SPRITE_NAMES	= new string[]	{
		"SHOP-PUK-LV0LV1"	,
		"SHOP-PUK-LV1LV2"	,
		"SHOP-PUK-LV2LV3"	,
		"SHOP-PUK-LV3LV4"	,
		"SHOP-PUK-LV4LV5"	,
		"SHOP-PUK-LVMAX"	,
	};
	public MessageDialog messageDialog	= null;
	public InfoWebView infoWebview	= null;
	public EndlessBonus endlessbonusDialog	= null;
	public VersionUpBonus versionupbonusDialog	= null;
	public NewRecordDialog newrecordDialog		= null;
	public ShopDialog shopDialog	= null;	//買い物
	public XellDialog xellDialog	= null;
	public GoldRateDialog goldrateDialog		= null;
	public PresentWindow presentWindow	= null;
	public UILabel labelNextTime		= null;
	public AppMigration appMigration	= null;
	public GameObject untouchAppMigration	= null;
	public Network net			= null;
	public GenURL genURL		= null;
	public CharacterSelect characterSelect		= null;	// CHARACTER SELECT
	private static bool billingSuported		= false;
	public UILabel debugLabelView				= null;
	public UILabel debugLabelServer				= null;
	public GameObject debugButton				= null;
	public Anim animIntro						= null;
	public UILabel labelIntro					= null;
	/*-----------------------------*/
	private bool loadsAdContinue		= false;	// 広告のローディング
	private bool usesAdContinue			= false;	// 広告のローディング
	private bool usesRecharge			= false;	// リチャージを使用
	private int rechargeCount			= 0;		// リチャージカウンター
	private int rechargeNum				= 0;		// リチャージ使用回数
	private int rechargeCheck			= 0;		// リチャージチェック
	private int rechargeMovieCount		= 0;		// リチャージムービー使用回数
	private Consts.GameSequence sequence	= default(Consts.GameSequence);
	private Consts.GameSequence oldsequence	= default(Consts.GameSequence);
	private Consts.GameMode gamemode		= default(Consts.GameMode);
	private GemAssets gemAssets		= null;
	private Storage storage			= null;
	private StorageMission storageM	= null;
	private StorageItem storageI	= null;
	private Automata automata	= null;
	private int[] gems					= null;
	private Incidence[] incidences		= null;
	private RockFix[] rockfixes			= null;
	private Unlock[] unlocks			= null;
	private int statusType				= -1;
	private Character[] characters		= null;
	private Gate[] gates				= null;
	private OnetimeItem[] onetimeItems	= null;
	private OTItemData[] onetimeItemDatas	= null;
	private int onetimePrice			= 0;
	private bool isEnableUpdate			= false;
	private bool usesLastpage			= false;
	private bool showsTutorial			= false;
	private bool showAnnounce			= false;
	private bool usedAnnounce			= false;
	private MissionStageData[][] missions	= null;
	private MissionStageData currentMission	= default(MissionStageData);
	private int missionMax			= 0;
	private int missionNo			= 0;
	private long oldHighScore		= 0;
	private long oldHighDepth		= 0;
	private int endlessLV			= 1;
	private int bonusCounter		= 1;
	private int[] skipCounterL		= new int[2];
	private int[] skipCounterR		= new int[2];
	private StageCell[] stagecellLists	= null;
	/*-----------------------------*/
	private List<TapInfo> tapstack		= null;
	private Consts.AutomataStatus[] statuslist = new Consts.AutomataStatus [] {
		Consts.AutomataStatus.STANDBY,
		Consts.AutomataStatus.HOLD,
		Consts.AutomataStatus.MINE,
		Consts.AutomataStatus.WAIT,
	};
	private float[] incidence_offset = new float[] {
		1.00f, 1.00f, 0.99f, 0.99f, 0.98f, 0.98f, 0.97f, 0.97f,
		0.96f, 0.96f, 0.95f, 0.95f, 0.94f, 0.94f, 0.90f,
	};
	/*-----------------------------*/
	private Button[][] buttons	= null;
	private Num[][] nums		= null;
	private BackGround[] backgrounds		= null;
	private Wall[,] collisionWalls	= null;
	private Wall[,] collisionRocks	= null;
	private Vector3[] gamePositions		= null;
	private Vector3[] buttonPositions	= null;
	private Vector3[] numsPositions		= null;
	private int bgCounter				= 0;
	private bool bgStopper				= false;
	private float nextMovePositionY		= 0.0f;
	private bool isStageInfoOuted		= false;
	private bool startsMission			= false;
	private bool showsStatusMode		= false;
	private bool isUnlockEquipment		= false;
	private List<int>   unlockcharacters	= null;
	private List<int[]> nextunlockcharacters= null;
	private int randoffset					= 0;
	private Rock[,] rocks				= null;
	private int rockCounter				= 0;
	private bool addsSpecialRock		= false;
	private bool addsRotationRock		= false;
	private long scoreCounter			= 0;
	private int mineCounter				= 0;
	private int breakCounter			= 0;
	private int mineTapAreaOld			= -1;
	private int mineTapAreaNow			= 0;
	private int sameCounter				= 0;
	private int pushCounter				= 0;
	private bool tapsLeft				= false;
	private bool tapsRight				= false;
	private bool isStarted				= false;
	private bool isDeathState			= false;
	private bool usesSpecialRock		= false;
	private bool usesBonusTime			= false;
	private bool usePinchBGM			= false;
	private float pinchTime				= 0.0f;
	private bool preparesBurst			= false;
	private int burstCount				= 0;
	private int burstLV					= 0;
	private int depthMeter				= 0;
	private int depthLV					= 1;
	private bool canUseBattery			= false;
	private float delayTime				= 0.0f;
	private bool switchesAntiGrav		= false;
	private bool switchesReverse		= false;
	private int countdownPanic			= 0;
	private OptionWindow	optionDialog	= null;
	private NewUnlockDialog newUnlockDialog		= null;
	private CharacterDialog characterDialog		= null;
	private Consts.TutorialSequence firstSequence	= default(Consts.TutorialSequence);
	private Consts.TutorialSequence shopSequence	= default(Consts.TutorialSequence);
	private Consts.TutorialSequence endlessSequence	= default(Consts.TutorialSequence);
	private Consts.TutorialSequence modechangeSequence		= default(Consts.TutorialSequence);
	private Consts.TutorialSequence onetimeitemSequence		= default(Consts.TutorialSequence);
	private Consts.TutorialSequence charachangeSequence		= default(Consts.TutorialSequence);
	private bool showTitleTutorial		= false;
	private bool showNextMission		= false;
	private int tutorialpage			= -1;
	private Cutline[] cutlines			= null;
	private PageLight[] pagelights		= null;
	private bool checkCenterOn			= false;
	private bool finishStageLoad		= false;
	private bool showsPauseMenu			= false;
	private Hint[] hints				= null;
	private int endlessbonus			= 0;
	private int countRUBY				= 0;
	private int countEMERALD			= 0;
	private int countSAPPHIRE			= 0;
	private int countORICHALCUM			= 0;
	private int prevRUBY				= 0;
	private int prevEMERALD				= 0;
	private int prevSAPPHIRE			= 0;
	private int prevORICHALCUM			= 0;
	private int continueCurrentTotalBurst	= 0;
	private int continueCurrentTotalGem		= 0;
	private int continueCurrentTotalXell	= 0;
	private long continueCurrentTotalScore	= 0;
	private int continueCurrentTotalDepth	= 0;
	private BreakEffect confetti			= null;
	private BreakEffect confettiF			= null;
	private bool isShared					= false;
	private bool checkScoreBoard			= false;
	private Shop[]   shops					= null;
	private Cell[][] cellLists				= null;
	private int cellCategory				= 0;
	private int cellNo						= 0;
	private bool usePulldown				= false;
	private int[] statusLVs					= null;
	private Consts.EquipmentType equipment	= default(Consts.EquipmentType);
	private Shop currentEquipment			= null;
	private int OldShowIconID				= -9999;
	private int tradeMag					= 1;
	private bool showLoading    = false;
	private PackageListResponse storeInfoOrichalcum		= null;
	private float prevInputHorizontal = 0;
	private float prevInputVertical   = 0;
	private bool useDebug_start980m			= false;
	private bool refreshedPrice				= false;
	private PurchaseSequence purchaseSequence	= default(PurchaseSequence);
	private int countUpdateNums					= 0;
	private bool goldrateFlg					= false;
	private int adInterstitialShowCount			= 0;
	private int adInterstitialLastShowTime		= 0;
	private bool adInterstitialIsInitialized	= false;
	private Coroutine adInterstitialLoading		= null;
	private List<MonoBehaviour> popupDialogStack	= new List<MonoBehaviour>();
	/*-----------------------------*/
	public Consts.GameSequence GetGameSequence()
	{
		return sequence;
	}

	void Awake()
	{
		if (Define.DEBUG) {
			Debug.Log ("*** Awake");
		}
		bgCover.SetActive (true);

		#if UNITY_ANDROID
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 15;
		#elif UNITY_IOS
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 30;
		#else
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 15;
		#endif

		ShowTapIcon (-1);
		ViewObject (Consts.ViewCategory.BASE).SetActive (false);
		ViewObject (Consts.ViewCategory.TAPAREA).SetActive (false);
		ViewObject (Consts.ViewCategory.STAGE).SetActive (true);
		manageSplash.gameObject.SetActive (true);
		manageIntro.gameObject.SetActive (false);
		shadowView.SetActive (true);
		untouchView.SetActive (false);
	}

	void Start()
	{
		if (Define.DEBUG) {
			Debug.Log ("*** Start");
		}
		Resources.UnloadUnusedAssets ();
		sequence	= Consts.GameSequence.INIT_START;
		gamemode	= Consts.GameMode.NORMAL;
		isEnableUpdate	= false;
	}

	void Update ()
	{
		float inputHorizontal = UnityEngine.Input.GetAxisRaw("Horizontal");
		float inputVertical   = UnityEngine.Input.GetAxisRaw("Vertical");
		if (prevInputHorizontal > -0.2f && inputHorizontal <= -0.2f) { OnRelease(1);  }
		if (prevInputHorizontal <  0.2f && inputHorizontal >=  0.2f) { OnRelease(0);  }
		if (prevInputVertical   > -0.2f && inputVertical   <  -0.2f) { OnRelease((int)Consts.MineTapPoint.TAP_AREA_NOTOUCHPANEL); }
		prevInputHorizontal = inputHorizontal;
		prevInputVertical   = inputVertical;

		if (tapstack != null && tapstack.Count > 0) {
			if (sequence == Consts.GameSequence.WAIT || sequence == Consts.GameSequence.TUTORIALWAIT || sequence == Consts.GameSequence.SHOPWAIT || sequence == Consts.GameSequence.TITLE || showTitleTutorial) {
				TapInfo t = tapstack [0];
				int area = t.area;
				tapstack.RemoveAt (0);
				if (sequence == Consts.GameSequence.TITLE || (sequence != Consts.GameSequence.TUTORIALWAIT && showTitleTutorial)) {
					if (area == 5555 || area == 3333 || area == 1111) {
						NextTutorial (area);
						area = -1;
					} else if (area == (int)Consts.MineTapPoint.TAP_AREA_DELIVER) {
					} else {
						area = -1;
					}
				} else {
					if (switchesReverse) {
						if (area == 0) {
							area = 1;
						} else if (area == 1) {
							area = 0;
						}
					}
					if (countdownPanic > 0) {
						if (area == 0) {
							area = 1;
						} else if (area == 1) {
							area = 0;
						}
					}
				}
				if (area >= 0) {
					SetProcess (area);
				}
			}
			float systemTime = Time.realtimeSinceStartup;
			tapstack.RemoveAll (t => systemTime - t.time > Define.TAPSTACK_ENABLE_TIME);
		}

		string s		= "";
		int btn			= 0;
		Consts.ButtonType type	= default(Consts.ButtonType);
		switch (sequence) {
		case Consts.GameSequence.INIT_START:						// 起動
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitStart ());
			break;
		case Consts.GameSequence.INIT_SETUP:						// セットアップ
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitSetUp ());
			break;
		case Consts.GameSequence.INIT_SDK:							// SDK初期化
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitSDK ());
			break;
		case Consts.GameSequence.INIT_INTRO:						// Introduction
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitIntro ());
			break;
		case Consts.GameSequence.INIT_NET:							// Network
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitNet ());
			break;
		case Consts.GameSequence.INIT_DATA:							// DATA
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitData ());
			break;
		case Consts.GameSequence.INIT_END:							// 終了
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameInitEnd ());
			break;
		case Consts.GameSequence.PROCESS:							// 常駐処理
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameProcess ());
			break;
		case Consts.GameSequence.INTERSTITIAL_PRE_GAMESTART:        // ゲーム開始前のインタースティシャル広告表示
			sequence = Consts.GameSequence.GAMESTOP;
            break;
        case Consts.GameSequence.GAMESTART:							// スタート
			sequence = Consts.GameSequence.GAMESTARTWAIT;
			StartCoroutine (GameStart ());
			break;
		case Consts.GameSequence.GAMEPAUSEIN:						// ポーズ
			sequence = Consts.GameSequence.GAMEPAUSEWAIT;
			StartCoroutine (GamePause (true));
			break;
		case Consts.GameSequence.GAMEPAUSEOUT:						// ポーズ終了
			sequence = Consts.GameSequence.GAMEPAUSEWAIT;
			StartCoroutine (GamePause (false));
			break;
		case Consts.GameSequence.GAMECLEAR:						// クリアー
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameClear ());
			break;
		case Consts.GameSequence.GAMERESULT:						// リザルト
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameResult ());
			break;
		case Consts.GameSequence.GAMERETRY:						// リトライ
			sequence = Consts.GameSequence.GAMESTOPEND;
			StartCoroutine (GameEnd (isRetry: true, showShop: false, showNext: false));
			break;
		case Consts.GameSequence.GAMENEXT:							// ネクスト
			sequence = Consts.GameSequence.GAMESTOPEND;
			StartCoroutine (GameEnd (isRetry: false, showShop: false, showNext: true));
			break;
		case Consts.GameSequence.GAMEEND:							// 終了
			sequence = Consts.GameSequence.GAMESTOPEND;
			StartCoroutine (GameEnd (isRetry: false, showShop: false, showNext: false));
			break;
        case Consts.GameSequence.GAMEENDSHOPIN:						// 終了
			sequence = Consts.GameSequence.GAMESTOPEND;
			StartCoroutine (GameEnd (isRetry: false, showShop: true, showNext: false));
			break;
		case Consts.GameSequence.CHANGEGAMEMODE_WORK:				// ゲームモード切替(作業）
		case Consts.GameSequence.CHANGEGAMEMODE_ENDLESS:			// ゲームモード切替(エンドレス）
		case Consts.GameSequence.CHANGEGAMEMODE_CHALLENGE:			// ゲームモード切替(チャレンジ）
			StartCoroutine (ChangeGameMode ((int)sequence - (int)Consts.GameSequence.CHANGEGAMEMODE_WORK));
			break;
		case Consts.GameSequence.SHAREPROCESS:						// シェア処理
		case Consts.GameSequence.SHAREPROCESSTW:					// シェア処理TWITTER
		case Consts.GameSequence.SHAREPROCESSFB:					// シェア処理FACEBOOK
		case Consts.GameSequence.SHAREPROCESSEP:					// シェア処理EVERYPLAY
			StartCoroutine (ShareProcess ((int)sequence - (int)Consts.GameSequence.SHAREPROCESS, capture: true));
			break;
		case Consts.GameSequence.LEADERBOARD:						// ランキング表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowLeaderBoard ());
			break;
		case Consts.GameSequence.ACHIEVEMENT:						// アチーブメント
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowAchievement ());
			break;
		case Consts.GameSequence.HOWTOIN:							// HOWTOを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.HOWTO, true));
			break;
		case Consts.GameSequence.HOWTOOUT:							// HOWTOを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.HOWTO, false));
			break;
		case Consts.GameSequence.MISSIONIN:						// MISSIONを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.MISSION, true));
			break;
		case Consts.GameSequence.MISSIONOUT:						// MISSIONを非表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.MISSION, false));
			break;
		case Consts.GameSequence.MISSIONBONUS:						// MISSIONBONUS
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (MissionBonus ());
			break;
		case Consts.GameSequence.OPTIONIN:							// OPTIONを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.OPTION, true));
			break;
		case Consts.GameSequence.OPTIONOUT:						// OPTIONを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.OPTION, false));
			break;
		case Consts.GameSequence.EXITDIALOGIN:						// 終了ダイアログを表示
			sequence = Consts.GameSequence.GAMESTOP;
			ShowExitDialog ();
			break;
		case Consts.GameSequence.EXITDIALOGOUT:					// 終了ダイアログを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.EXITDIALOGWAIT;
			StartCoroutine (CloseExitDialog ());
			break;
		case Consts.GameSequence.RECHARGEPROCESS:					// リチャージ
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowRecharge ());
			break;
		case Consts.GameSequence.PRESENTPROCESS:					// プレゼント
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPresent ());
			break;
		case Consts.GameSequence.RECHARGEIN:						// リチャージを表示
			sequence = Consts.GameSequence.GAMESTOP;
			bool rechargemoviecountFlg = false;
			Debug.Log(" ************************************************************** rechargeMovieCount = " + rechargeMovieCount);
			if (!Define.DEBUG_TAPJOY && rechargeMovieCount < 1) {
				rechargemoviecountFlg = true;
			}
			bool rechargemovieFlg = true;
			if (Utility.IsNetworkConnected() && manageMovieAds.HasMovieReward() == false) {
				rechargemovieFlg = false;
				KPI.Continue(
					gamemode,
					KPI.ContinueSubEvent.MovieAdPreparation,
					GameLevel()
					);
			}
			ButtonObject (Consts.ButtonCategory.CONTINUE, 1).type = (rechargemovieFlg == true ? Consts.ButtonType.CONTINUE_USEMOVIE : Consts.ButtonType.CONTINUE_USEMOVIE_WAIT);
			ButtonObject (Consts.ButtonCategory.CONTINUE, 1).SetActive (rechargemoviecountFlg);
			StartCoroutine (ShowPopup (Consts.PopupCategory.RECHARGE, true));
			break;
		case Consts.GameSequence.RECHARGEOUT:						// リチャージを非表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.RECHARGE, false));
			break;
		case Consts.GameSequence.RECHARGEOK:						// リチャージOK
			StartCoroutine (ProcessRecharge (true, false));
			break;
		case Consts.GameSequence.RECHARGEOK_MOVIE:					// リチャージ 動画広告視聴 OK
			StartCoroutine (ProcessRecharge (true, true));
			break;
		case Consts.GameSequence.RECHARGECANCEL:					// リチャージキャンセル
			StartCoroutine (ProcessRecharge (false, false));
			break;
		case Consts.GameSequence.RECHARGEWORK:						// リチャージ処理
			StartCoroutine (SetRecharge ());
			break;
		case Consts.GameSequence.STAGEINFOIN:						// STAGEINFOを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.STAGEINFO, true));
			break;
		case Consts.GameSequence.STAGEINFOOUT:						// STAGEINFOを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.STAGEINFO, false));
			break;
		case Consts.GameSequence.STAGEINFOSTART:					// STAGEINFOからゲーム開始
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (StageStart ());
			break;
		case Consts.GameSequence.STAGEINFOCANCEL:					// STAGEINFOのキャンセル
		case Consts.GameSequence.STAGEINFOOK:						// STAGEINFOのOK
			StartCoroutine (StageInfoProgress ((int)sequence - (int)Consts.GameSequence.STAGEINFOCANCEL));
			break;
		case Consts.GameSequence.STAGEINFOSHOPIN:					// STAGEINFOからSHOPを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (StageInfoOut ());
			StartCoroutine (MoveShop (move: true));
			break;
		case Consts.GameSequence.STAGEINFOBUYONETIMEITEM:			// ワンタイムアイテムを1回だけ購入して続行する
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (StageInfoBuyOnetimeItem ());
			break;
		case Consts.GameSequence.STAGEIN:							// STAGEを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.STAGE, true));
			break;
		case Consts.GameSequence.STAGEOUT:							// STAGEを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowPopup (Consts.PopupCategory.STAGE, false));
			break;
		case Consts.GameSequence.SHOPIN:							// SHOPを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (MoveShop (move: true));
			break;
		case Consts.GameSequence.SHOPOUT:							// SHOPを上にスクロールさせて非表示にする
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (MoveShop (move: false));
			break;
		case Consts.GameSequence.CHARACHANGEIN:
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (CharaChange ());						// キャラクターチェンジ表示
			break;
		case Consts.GameSequence.SHOPMENU_POWERUP:					// SHOPアイテム表示
		case Consts.GameSequence.SHOPMENU_EQUIPMENT:				// SHOPアイテム表示
		case Consts.GameSequence.SHOPMENU_GEMTRADE:				// SHOPアイテム表示
		case Consts.GameSequence.SHOPMENU_PURCHASE:				// SHOPアイテム表示
			StartCoroutine (ShopMenu ((int)sequence - (int)Consts.GameSequence.SHOPMENU_POWERUP));
			break;
		case Consts.GameSequence.SHOPMENU_PROCESS:					// SHOPアイテム表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (BuyConfirm ());
			break;
		case Consts.GameSequence.SHOPDIALOGPROCESS:				// 購入完了ダイアログ表示 または ガチャの演出表示
		case Consts.GameSequence.PUKDIALOGPROCESS:
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowShopDialog ());
			break;
		case Consts.GameSequence.CHANGETRADEMAG:					// 交換レートチェンジ計算
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ChangeTradeMag ());
			break;
		case Consts.GameSequence.GAMEMISSIONEXIT:					// ミッション終了
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (GameFinish (show: true));
			break;
		case Consts.GameSequence.GAMESHOWSTATUS_TITLE:				// STATUSを見る
		case Consts.GameSequence.GAMESHOWSTATUS_SHOP:				// STATUSを見る
			int status = (int)sequence - (int)Consts.GameSequence.GAMESHOWSTATUS_TITLE;
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (ShowStatus (status, statusType));
			break;
		case Consts.GameSequence.GAMERESULTWAIT:					// STATUSCLOSEを押した直後の待ち状態(RESULT)
		case Consts.GameSequence.GAMEPAUSEWAIT:					// STATUSCLOSEを押した直後の待ち状態(PAUSE)
		case Consts.GameSequence.GAMESTOP:							// 何もしない
			break;
		case Consts.GameSequence.PURCHASEIN:						// PURCHASEを表示
			sequence = Consts.GameSequence.GAMESTOP;
			StartCoroutine (PurchaseIn());
			break;
		case Consts.GameSequence.PURCHASEWAIT:						// PURCHASE表示中
			break;
		case Consts.GameSequence.PURCHASEOUT:						// PURCHASEを上にスクロールさせて非表示にする
			sequence	= Consts.GameSequence.GAMESTOP;
			StartCoroutine (PurchaseOut());
			break;
		case Consts.GameSequence.APP_END:
			sequence = Consts.GameSequence.EMPTY;
			Application.Quit();
			break;
		}

		if (isEnableUpdate == false) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
			return;
		}

		UpdateVersionUpBonus();
		UpdateWall();
		UpdateCellSelect();
		UpdateLV();
		UpdateMission();
		UpdateFogAlpha ();
		UpdateNums ();
		UpdateBadge ();
		UpdateBattery ();
		UpdateBGAlert ();
		UpdateStageSelect ();
		UpdateUnlockTutorial ();
		UpdateCharaChange ();
		UpdateCheckGoldRate();
		UpdateUnlockCharacter ();
		UpdateScreen ();
		UpdateScoreBoard ();
		UpdatePresentWindow ();

		// ゲームオーバー状態をオートマタ(DOWN)状態にする
		if (isDeathState == true && automata.status != Consts.AutomataStatus.DOWN) {
			automata.status = Consts.AutomataStatus.DOWN;
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Define.DEBUG) {
				Debug.Log ("BackKey, seq=" + sequence + ", count=" + popupDialogStack.Count);
			}
			if (showLoading) {                  // ローディング中

				if (Define.DEBUG) {
					Debug.Log ("Show Loading");
				}

			} else if (showTitleTutorial) {             // タイトルでのチュートリアル表示中

				if (Define.DEBUG) {
					Debug.Log ("Show Title Tutorial");
				}

			} else if (IsPopupDialogNotEmpty()) {       // ダイアログ表示中

				CancelPopupDialog();

            } else if (CheckShowFirst (1) == true) {    // はじめの注意を表示中

            } else {
				switch (sequence) {
				case Consts.GameSequence.TITLE:
					sequence	= Consts.GameSequence.EXITDIALOGIN;
					break;
				case Consts.GameSequence.WAIT:
				{	// ゲーム
					// 一時停止ボタンを押した事にする
					OnRelease (Consts.ButtonCategory.GAME, Consts.ButtonType.GAME_PAUSE);
				}
					break;
				case Consts.GameSequence.SHOPWAIT:
				{	// ショップ
					// 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.SHOP, Consts.ButtonType.SHOP_EXIT);
				}
					break;
				case Consts.GameSequence.OPTIONWAIT:
				{	// オプション
					// 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.OPTION_PAGE, Consts.ButtonType.CANCEL_SQUARE);
				}
					break;
				case Consts.GameSequence.CHARACHANGEWAIT:
				{
					// キャラクター変更
					characterSelect.Cancel();
				}
					break;
				case Consts.GameSequence.PAUSEMENU:
				{	// 一時停止中
					// 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.PAUSE, Consts.ButtonType.GAME_PLAY);
				}
					break;
				case Consts.GameSequence.STAGEWAIT:
				{	// ステージ選択
					// 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.MISSION_SELECT, Consts.ButtonType.MISSION_CANCEL);
				}
					break;
				case Consts.GameSequence.STAGEINFOWAIT:
				{	// ステージミッション
					// 戻るボタンを押した事にする
					if (messageDialog.IsVisible() == false ) {
						OnRelease (Consts.ButtonCategory.MISSION_INFORMATION, Consts.ButtonType.CANCEL_SQUARE);
					}
				}
					break;
				case Consts.GameSequence.GAMERESULTWAIT:
				{	// リザルト
					// TITLEへ戻るボタンを押した事にする
					btn	= (int)Consts.ButtonCategory.RESULT;
					type	= Consts.ButtonType.GAME_TITLE;
					if (ButtonObject (btn, 0).type == type) {
						OnRelease (Consts.ButtonCategory.RESULT, type);
					}
				}
					break;
				case Consts.GameSequence.RECHARGEWAIT:
				{	// リチャージ
					// コンテニューキャンセルを押した事にする
					OnRelease (Consts.ButtonCategory.CONTINUE, Consts.ButtonType.CONTINUE_CANCEL);
				}
					break;
				case Consts.GameSequence.PUKDIALOGWAIT:
				{	// ガチャダイアログ
					// 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.SHOP_DIALOG, Consts.ButtonType.CANCEL_SQUARE);
				}
					break;
				case Consts.GameSequence.PURCHASEWAIT:
				{	// PURCHASE
					// PURCHASE DIALOG 戻るボタンを押した事にする
					OnRelease (Consts.ButtonCategory.PURCHASE_INFORMATION, Consts.ButtonType.CANCEL_SQUARE);
				}
					break;
				}
			}
		}
		/*-------------------------*/
		s	= string.Format ("MAIN-CONTROLLER[{0}]", sequence.ToString ());
		if (gameObject.name != s) {
			gameObject.name = s;
		}
		if (debugLabelView.text != gameObject.name) {
			debugLabelView.text	= gameObject.name;
		}
	}

	void OnEnable()
	{
		this.AttachStoreEvents();
	}

	void OnDisable()
	{
		this.DetachStoreEvents();
	}

	void OnDestroy ()
	{
		managePresent.Notification (true);
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			if (Define.DEBUG) {
				Debug.Log ("OnApplicationPause(" + pauseStatus + "): sequence=" + sequence);
			}
			if (sequence == Consts.GameSequence.WAIT) {
				sequence	= Consts.GameSequence.GAMEPAUSEIN;
			}
			if (startsMission && IsGameModeEndless ()) {
				// The temporary save holds only this play's gems not saved yet, whatever the number of pauses.
				storage.ResetTemp ();
				storage.SaveGemTemp (Consts.RockType.RUBY, countRUBY - prevRUBY);
				storage.SaveGemTemp (Consts.RockType.EMERALD, countEMERALD - prevEMERALD);
				storage.SaveGemTemp (Consts.RockType.SAPPHIRE, countSAPPHIRE - prevSAPPHIRE);
				storage.SaveGemTemp (Consts.RockType.ORICHALCUM, countORICHALCUM - prevORICHALCUM);
				storage.MasterSaveTemp ();
			}
		} else {
			Screen.orientation = ScreenOrientation.Portrait;
			StartCoroutine (GameCenter.OnResume ());
		}
		managePresent.Notification (pauseStatus);
	}
}
