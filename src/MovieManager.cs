/*
 * Chooses and plays rewarded videos from several providers, weighted by ratios read from storage.
 * InitSDK creates the provider managers. InitData builds the MovieReward list and a per-provider
 * state array (-1 unusable, 0 not ready, 1 ready). Prepare readies eligible providers in the
 * background, and Choice picks one at random in proportion to its ratio. PreparePlay chooses and
 * prepares a provider behind a loading popup and a 30-second timeout, then Play shows it. Results
 * reach the caller only through OnSuccess, OnFailure(code) and the popup callbacks, and playing
 * consumes a provider's ready state.
 */
using System.Collections;
using UnityEngine;

public class MovieManager : MonoBehaviour {
	/// <summary>
	/// Text trace that is appended to at each prepare, choice, play and timeout step.
	/// </summary>
	private string gui_message = "\n<ResultType>\n";

	// プレイ可能にするかの指定
	public static readonly bool USE_TAPJOY = true;
	public static readonly bool CHECK_ONGUI = false;
	/// <summary>
	/// InitData reads USE_TAPJOY, USE_ADFURIKUN and USE_ADCOLONY in MovieRewardType order, so a
	/// false flag marks that provider -1 there; the prepare and play paths check them again.
	/// </summary>
	public static readonly bool USE_ADFURIKUN = false;
	public static readonly bool USE_ADCOLONY = true;
	// 再生ボタンが押されてから実際に動画を再生するまでの待ち時間
	private static readonly float WAIT_SECONDS = 0.5f;

	// tapjoy の再生・表示をコントロールする
	private TapjoyManager manageTapjoy;
	// AdColony の再生・表示をコントロールする
	private AdColonyManager manageAdColony;
	
	private GameObject tapjoy;

	// 表示中フラグ
	private bool showsAdContinue = false;
	private bool usesAdContinue = false;
	// ロード中フラグ
	private bool reloadingAdContinue = false;
	// ロード中タイマー
	private Coroutine reloadingAdContinueRoutine;

#region 分岐コールバック
	public delegate void CallBack();
	public delegate void CallBackU(int code);
	
	/// <summary>
	/// Callers set these. Each one is null-checked before use, so any of them may be left unset.
	/// </summary>
	public MovieManager.CallBack OnSuccess { get; set; }
	public MovieManager.CallBackU OnFailure { get; set; }
	public MovieManager.CallBack OnShowPopupLoading { get; set; }
	public MovieManager.CallBack OnHidePopupLoading { get; set; }
#endregion

	/// <summary>
	/// Built by InitData. Positions must line up with MovieRewardType values, because the state
	/// array is indexed both by position here and by (int)type in IsPrepare and SetPrepare.
	/// </summary>
	private MobileAdsManager.MovieReward[] movieRewards;
	/// <summary>
	/// Provider picked by the last Choice, or null when nothing qualified; Play and PreparePlay
	/// report Failure(90001) when it is null.
	/// </summary>
	private MobileAdsManager.MovieReward usingReward;
	private MobileAdsManager.MovieRewardType showsAdRewardType;
	private System.Collections.Generic.List<MobileAdsManager.MovieReward> usableRewards;

	/// <summary>
	/// Reset to Empty by Prepare and set by Choice; returned by GetRewardProcess.
	/// </summary>
	private Consts.RewardProcess rewardProcess;
	
	// 動画準備情報
	private int[] movierewardPrepares;
	/// <summary>
	/// Set by Choice. usableChoice means some provider has a positive ratio and availability;
	/// usablePrepare means a non-play choice also found one in state 1.
	/// </summary>
	private bool usableChoice;
	private bool usablePrepare;

	// 広ふりくん用
	private int checkAdCloseAdfurikun = 0;
	private bool isReloadAdfurikun = false;

	//----------------------
	// -- system functions --
	//----------------------
	public void Awake(){
		Debug.Log("++++++++++ MovieManager | Awake");

		// The scene must contain an object named TapjoyUnity: Find returns null otherwise, and
		// SetActive would then throw. It stays inactive until InitSDK.
		tapjoy = GameObject.Find("TapjoyUnity");
		tapjoy.SetActive(false);
	}

	/// <summary>
	/// Disables only the managers that InitSDK created; before InitSDK both are null and nothing
	/// happens.
	/// </summary>
	public void OnDisable(){
		if (manageTapjoy != null) {
			manageTapjoy.Disable();
		}
		if (manageAdColony != null) {
			manageAdColony.Disable();
		}
	}

	public void OnGUI() {
	}

	//---------------------
	// -- class function --
	//---------------------
	public void InitSDK(GameObject gameManagerObject) {
		// Relies on Awake having found the TapjoyUnity object, which is reactivated here after the
		// Tapjoy manager is enabled.
		Debug.Log("++++++++++ MovieManager | InitSDK");

		// init manageTapjoy
		manageTapjoy = new TapjoyManager();
		manageTapjoy.Enable();
		tapjoy.SetActive(true);

		// init manageAdColony
		manageAdColony = new AdColonyManager();
		manageAdColony.Enable();
		manageAdColony.SetGameManager(gameManagerObject);
	}
	
	/// <summary>
	/// Must run before Prepare, Choice or HasMovieReward, all of which read the arrays built here.
	/// The ratio lambdas call the storage methods each time they are evaluated, so later storage
	/// changes alter the weights without rerunning this.
	/// </summary>
	public void InitData(Storage storage, StorageItem storageI) {
		Debug.Log("++++++++++ MovieManager | InitData");

		// 動画報酬初期化
		if (storageI.LoadHasNewAdratio()) {
			movieRewards = new MobileAdsManager.MovieReward[]{
				new MobileAdsManager.MovieReward(MobileAdsManager.MovieRewardType.Tapjoy, (self) => storageI.LoadNewAdRatioValue(AdRatioResponse.KEY_TAPJOY), (self) => self.GetRatio(self) > 0),
				new MobileAdsManager.MovieReward(MobileAdsManager.MovieRewardType.Adfurikun, (self) => storageI.LoadNewAdRatioValue(AdRatioResponse.KEY_ADFURIKUN), (self) => self.GetRatio(self) > 0),
				new MobileAdsManager.MovieReward(MobileAdsManager.MovieRewardType.AdColony, (self) => storageI.LoadNewAdRatioValue(AdRatioResponse.KEY_ADCOLONY), (self) => self.GetRatio(self) > 0),
			};
		} else {
			movieRewards = new MobileAdsManager.MovieReward[]{
				new MobileAdsManager.MovieReward(MobileAdsManager.MovieRewardType.Tapjoy, (self) => storage.LoadAdRatioTapjoy(), (self) => self.GetRatio(self) > 0),
				new MobileAdsManager.MovieReward(MobileAdsManager.MovieRewardType.Adfurikun, (self) => storage.LoadAdRatioAdfurikun(), (self) => self.GetRatio(self) > 0),
			};
		}

		// Indexed by position, so entry i of movieRewards uses flag i; with the two-entry list the
		// AdColony flag is never read.
		bool[] useMovieRewards = new bool[]{USE_TAPJOY, USE_ADFURIKUN, USE_ADCOLONY};

		// Example: ratios Tapjoy 3, Adfurikun 2 and AdColony 0 with the flags above give {0, -1,
		// -1}, since Adfurikun's flag is false and AdColony's ratio is zero.
		movierewardPrepares = new int[movieRewards.Length];
		for (int i = 0; i < movierewardPrepares.Length; i++) {
			int enable = -1;
			var movieReward = movieRewards[i];
			if (movieReward.GetRatio(movieReward) > 0 && movieReward.GetAvailability(movieReward) && useMovieRewards[i]) {
				enable = 0;
			}
			movierewardPrepares[i] = enable;
		}
	}
	
	//--------------------------
	// -- preparation control --
	//--------------------------
	// アプリ起動時に動画準備
	public IEnumerator Prepare() {
		Debug.Log("++++++++++ MovieManager | Prepare");

		gui_message += "Prepare\n";

		// Runs as a coroutine and yields a frame after each provider it starts. Only providers in
		// state 0 are prepared, and nothing is tried offline. AdColony gets -1 from IsPrepare when
		// the list has two entries, so it is skipped.
		rewardProcess = Consts.RewardProcess.Empty;
		if (Utility.IsNetworkConnected()) {
			// Tapjoy
			if (IsPrepare(MobileAdsManager.MovieRewardType.Tapjoy) == 0 && USE_TAPJOY) {
				PrepareTapjoy();
				yield return null;
			}

			// 広ふりくん
			if (IsPrepare(MobileAdsManager.MovieRewardType.Adfurikun) == 0 && USE_ADFURIKUN) {
				PrepareAdfurikun();
				yield return null;
			}

			// AdColony
			if (IsPrepare(MobileAdsManager.MovieRewardType.AdColony) == 0 && USE_ADCOLONY) {
				PrepareAdColony();
				yield return null;
			}
		}
		
		yield return null;
	}
	
	
	// 再生可能な広告プロバイダを決める
	//   T: Tapjoy
	//   A: AdColony
	//   F: 広ふりくん
	public void PreparePlay(Consts.RewardProcess process) {
		gui_message += "<--- PreparePlay \n";

		// With usePlay true, Choice takes every provider with a positive ratio and availability,
		// whatever its prepare state, because the chosen one is prepared right here.
		Choice(process, true);
		if (usingReward != null) {
			if (Utility.IsNetworkConnected()) {
				showsAdRewardType = usingReward.type;
				switch (usingReward.type) {
				case MobileAdsManager.MovieRewardType.Tapjoy:
					// The Tapjoy and AdColony paths show the loading popup and call Play when
					// preparation finishes; the Adfurikun path only records state 0.
					PrepareTapjoy(true);
					break;
				case MobileAdsManager.MovieRewardType.Adfurikun:
					PrepareAdfurikun(true);
					break;
				case MobileAdsManager.MovieRewardType.AdColony:
					PrepareAdColony(true);
					break;
				}
			}
			else {
				Failure(90003);
			}
		}
		else {
			Failure(90001);
		}

		// 中断用ルーチン
		reloadingAdContinueRoutine = StartCoroutine(CoRewardReloadWaitTimer());
	}

	// 再生する広告プロバイダを決める
	//   T: Tapjoy
	//   A: AdColony
	//   F: 広ふりくん
	public void Choice(Consts.RewardProcess process, bool usePlay = false) {
		Debug.Log("++++++++++ MovieManager | Choice " + process.ToString());

		// usableRewards keeps providers with a positive ratio and availability; a non-play choice
		// also requires state 1. usingReward then gets a weighted random pick from that list.
		rewardProcess = process;
		usableRewards = new System.Collections.Generic.List<MobileAdsManager.MovieReward>();
		var index = 0;
		usableChoice = false;
		usablePrepare = false;
		foreach (var movieReward in movieRewards) {
			if (movieReward.GetRatio(movieReward) > 0 && movieReward.GetAvailability(movieReward)) {
				usableChoice = true;
				// index follows the position in movieRewards, which is also the position in
				// movierewardPrepares.
				if (usePlay || movierewardPrepares[index] == 1) {
					Debug.Log("           MovieManager | type: " + movieReward.type + " | ratio: " + movieReward.GetRatio(movieReward));
					usableRewards.Add(movieReward);
					if (!usePlay) {
						usablePrepare = true;
					}
				}
			}
			index++;
		}

		// 読み込めたプロバイダからランダムで選択
		usingReward = null;
		// The do/while(false) lets the break skip the draw: a non-play choice with nothing
		// prepared leaves usingReward null.
		do {
			if (!usePlay && !usablePrepare) break;

			var rewardSum = MobileAdsManager.MovieReward.RatioSum(usableRewards);
			// Example: ratios Tapjoy 3 and AdColony 5 sum to 8, and the integer Range gives 0..7.
			// Values 0-2 stop at Tapjoy (sum 3) and 3-7 at AdColony (sum 8), so the odds follow
			// the ratios.
			var randNum = UnityEngine.Random.Range(0, rewardSum);
			var sum = 0;
			foreach (var reward in usableRewards) {
				sum += reward.GetRatio(reward);
				if (randNum < sum) {
					usingReward = reward;
					break;
				}
			}
			// 予期せぬ挙動の場合、最初の動画報酬で代用
			if (usableRewards.Count >= 1 && usingReward == null) {
				usingReward = usableRewards[0];
			}

			if (usingReward != null) {
				gui_message += "<--- Choice " + usingReward.type + "\n";
			}
		} while (false);
		if (usingReward != null) {
			Debug.Log("           MovieManager | use = " + usingReward.type);
		}
	}


	//---------------
	// -- execution --
	//---------------
	public void Play () {
		Debug.Log("++++++++++ MovieManager | Play");

		// Both flags are cleared, so only the ShowLoading inside the chosen play coroutine sets
		// them again; the timeout timer checks reloadingAdContinue.
		showsAdContinue = false;
		reloadingAdContinue = false;
		if (usingReward != null) {
			showsAdRewardType = usingReward.type;
			switch (usingReward.type) {
			case MobileAdsManager.MovieRewardType.Tapjoy:
				PlayTapjoy();
				break;
			case MobileAdsManager.MovieRewardType.Adfurikun:
				PlayAdfurikun();
				break;
			case MobileAdsManager.MovieRewardType.AdColony:
				PlayAdColony();
				break;
			}
		}
		else {
			Failure(90001);
		}
	}

	public Consts.RewardProcess GetRewardProcess() {
		return rewardProcess;
	}

	public bool UsableChoice() {
		return usableChoice;
	}

	public bool UsablePrepare() {
		return usablePrepare;
	}

	///////////////////////////////////////////////////////////////////////
	public bool HasMovieReward() {
		// True only when some provider is in state 1; states 0 and -1 do not count.
		var enableExists = false;
		foreach (var prepare in movierewardPrepares) {
			if (prepare == 1) {
				enableExists = true;
				break;
			}
		}
		return enableExists;
	}
	
	
	//--------------------------
	// for Tapjoy
	private void PrepareTapjoy(bool usePlay = false) {
		// With the flag off, a play-driven prepare still ends the loading state so the timer
		// cannot time out, and the provider is set to state 0.
		if (!USE_TAPJOY) {
			if (usePlay) {
				CloseReloadAdContinue();
			}
			SetPrepare(MobileAdsManager.MovieRewardType.Tapjoy, false);
			return;
		}
		StartCoroutine(CoPrepareTapjoy(usePlay));
	}
	
	private IEnumerator CoPrepareTapjoy(bool usePlay) {
		if (usePlay) {
			ShowLoading();
			// Lets a frame pass between showing the popup and calling the SDK.
			yield return null;
		}
		
		// The first callback records the prepare result; for a play request it then either fails
		// with 10001 or calls Play. The second callback maps true to Success and false to
		// Failure(10002).
		manageTapjoy.ShowDirects (
			(bool succeeded)=>{
				gui_message += " Tapjoy Prepare " + succeeded + "\n";
				SetPrepare(MobileAdsManager.MovieRewardType.Tapjoy, succeeded);

				// ロード用オブジェクトを止めて報酬表示に移行
				if (usePlay) {
					CloseReloadAdContinue();
				}
				
				// Only a prepare made for a play reports a failure; the background Prepare pass
				// just records it.
				if (!succeeded && usePlay) {
					Failure(10001);
				}
				else {
					if (usePlay) {
						// Play reads usingReward, which PreparePlay's Choice has already set to
						// this provider.
						Play();
					}
				}
			},
			(bool succeeded)=>{
				if (succeeded) {
					// 再生完了
					Success();
				}
				else {
					// 中断
					Failure(10002);
				}
			}
		);
		
		yield return null;
	}
	
	private void PlayTapjoy() {
		if (!USE_TAPJOY) {
			Failure(10004);
			return;
		}
		StartCoroutine(CoPlayTapjoy());
	}
	
	private IEnumerator CoPlayTapjoy() {
		gui_message += "Tapjoy Play\n";

		ShowLoading();
		// Keeps the popup up for WAIT_SECONDS before checking readiness.
		yield return new WaitForSeconds(WAIT_SECONDS);

		// Passing true consumes the ready state: a 1 becomes 0, so one preparation cannot be
		// played twice.
		if (IsPrepare(MobileAdsManager.MovieRewardType.Tapjoy, true) == 1) {
			manageTapjoy.Play();
			HidePopupLoading();
		}
		else {
			// 報酬の準備が整っていなかった場合
			Failure(10003);
		}

		yield return null;
	}
	
	//--------------------------
	// for 広ふりくん
	private void PrepareAdfurikun(bool usePlay = false) {
		// Records state 0 whatever usePlay is; with usePlay it neither ends the loading state nor
		// calls Play.
		SetPrepare(MobileAdsManager.MovieRewardType.Adfurikun, false);
	}
	
	private IEnumerator CoPrepareAdfurikun(bool usePlay) {
		yield return null;
	}

	private void PlayAdfurikun() {
		// Every Adfurikun play ends at once with Failure(20004).
		Failure(20004);
	}
	
	private IEnumerator CoPlayAdfurikun() {
		yield return null;
	}

	// 中止した時に呼ばれる
	public void CallbackAdfurikun(System.Collections.ArrayList vars) {
		// Every call reports Failure(20006), whatever vars holds.
		Failure(20006);
	}
	
	//--------------------------
	// for AdColony
	//--------------------------
	private void PrepareAdColony(bool usePlay = false) {
		// Mirrors PrepareTapjoy's handling when the flag is off.
		if (!USE_ADCOLONY) {
			if (usePlay) {
				CloseReloadAdContinue();
			}
			SetPrepare(MobileAdsManager.MovieRewardType.AdColony, false);
			return;
		}
		StartCoroutine(CoPrepareAdColony(usePlay));
	}
	
	private IEnumerator CoPrepareAdColony(bool usePlay) {
		if (usePlay) {
			ShowLoading();
			yield return null;
		}
		
		// Readiness is read once from the manager rather than through a callback, so the result is
		// recorded in the same frame.
		bool succeeded = manageAdColony.IsPrepare ();
		
		SetPrepare(MobileAdsManager.MovieRewardType.AdColony, succeeded);
		gui_message += " AdColony Prepare " + succeeded + "\n";

		yield return null;

		// ロード用オブジェクトを止めて報酬表示に移行
		if (usePlay) {
			// Unlike the Tapjoy path, Play runs even when succeeded is false; CoPlayAdColony then
			// finds state 0 and reports Failure(30002).
			CloseReloadAdContinue();
			Play();
			yield return null;
		}
	}
	
	private void PlayAdColony() {
		if (!USE_ADCOLONY) {
			Failure(30004);
			return;
		}
		StartCoroutine(CoPlayAdColony());
	}
	
	private IEnumerator CoPlayAdColony() {
		gui_message += "AdColony Play\n";
		ShowLoading();
		yield return new WaitForSeconds(WAIT_SECONDS);

		// As with Tapjoy, passing true resets the ready state to 0 on read.
		if (IsPrepare(MobileAdsManager.MovieRewardType.AdColony, true) == 1) {
			manageAdColony.Play();
			HidePopupLoading();
		}
		else {
			// 報酬の準備が整っていなかった場合
			Failure(30002);
		}

		yield return null;
	}
	
	// 中止した時に呼ばれる
	public void CallbackAdColony(System.Collections.ArrayList vars) {
		if (!USE_ADCOLONY) {
			Failure(30005);
			return;
		}
		// vars[0] holds an int result type. vars[1] is a string for Message results and a bool for
		// the others, so each cast must match that layout.
		AdColonyManager.ResultType resultType = (AdColonyManager.ResultType)(int)vars[0];
		bool succeeded = false;
		if (resultType == AdColonyManager.ResultType.Message) {
			gui_message += "AdColony " + (string)vars[1] + "\n";
		}
		else {
			succeeded = (bool)vars [1];
		}
		// Availability results are ignored here. Started only ends the loading state; Finished
		// ends it, then reports Success or Failure(30001).
		switch (resultType) {
			case AdColonyManager.ResultType.Availability:
				break;

			case AdColonyManager.ResultType.Started:
				// 再生開始
				CloseReloadAdContinue();
				break;

			case AdColonyManager.ResultType.Finished:
				// 報酬終了
				CloseReloadAdContinue();
				if (succeeded) {
					// 終了
					Success();
				}
				else {
					// 中断
					Failure(30001);
				}
				break;
		}
	}
	
	//--------------------------
	// ロード中処理
	private IEnumerator CoRewardReloadWaitTimer() {
		// Fires only if no path has cleared reloadingAdContinue in the meantime;
		// CloseReloadAdContinue stops the routine earlier, and Play clears the flag.
		yield return new WaitForSeconds (30.0f);
		if (reloadingAdContinue) {
			gui_message += "--- TimeOut ---\n";
			HidePopupLoading();
			Failure(90002);
			reloadingAdContinueRoutine = null;
		}
	}

	/// <summary>
	/// Common exit from the loading state: clears the flag, stops any stored timeout routine and
	/// hides the popup. It may run several times in a row, as Success and Failure call it again
	/// after other paths.
	/// </summary>
	private void CloseReloadAdContinue() {
		reloadingAdContinue = false;
		if (reloadingAdContinueRoutine != null) {
			StopCoroutine(reloadingAdContinueRoutine);
			reloadingAdContinueRoutine = null;
		}
		HidePopupLoading();
	}

	private void ShowLoading () {
		// The flag set below is the one CoRewardReloadWaitTimer checks after 30 seconds.
		ShowPopupLoading();
		// ロード中フラグを立てる
		reloadingAdContinue = true;

		showsAdContinue = true;
	}

	//--------------------------
	// 汎用処理群
	//--------------------------
	private int IsPrepare(MobileAdsManager.MovieRewardType type, bool useFlgReset = false) {
		// Returns -1 for a type beyond the array, such as AdColony when InitData built two
		// entries. With useFlgReset, a state of 0 or 1 becomes 0 after it is read, while -1 is
		// left alone.
		int ret = -1;
		var typeInt = (int)type;
		if (typeInt < movierewardPrepares.Length) {
			ret = movierewardPrepares[typeInt];
			if (ret != -1) {
				if (useFlgReset) {
					movierewardPrepares[typeInt] = 0;
				}
			}
		}
		return ret;
	}

	private void SetPrepare(MobileAdsManager.MovieRewardType type, bool isSuccess) {
		// Writes 1 or 0 even over a -1 entry; types beyond the array are ignored.
		var typeInt = (int)type;
		if (typeInt < movierewardPrepares.Length) {
			movierewardPrepares[typeInt] = (isSuccess ? 1 : 0);
		}
	}

	// << Callback >>
	private void Success () {
		// Both outcome paths end the loading state before notifying the caller, so the popup is
		// already hidden when OnSuccess or OnFailure runs.
		CloseReloadAdContinue();
		
		if (OnSuccess != null) {
			OnSuccess();
		}
	}

	private void Failure (int code) {
		CloseReloadAdContinue();
		
		if (OnFailure != null) {
			OnFailure(code);
		}
	}

	private void ShowPopupLoading () {
		// These wrappers null-check so the popup callbacks stay optional.
		if (OnShowPopupLoading != null) {
			OnShowPopupLoading();
		}
	}

	private void HidePopupLoading () {
		if (OnHidePopupLoading != null) {
			OnHidePopupLoading();
		}
	}
}
