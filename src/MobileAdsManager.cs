/*
 * Wraps one Google Mobile Ads banner and one interstitial for a Unity scene. Start picks the unit
 * ids by host type, builds both ads, wires their SDK events to private handlers, hides the banner
 * and requests its first load. Callers then show or hide the banner, request interstitial loads,
 * and show a loaded interstitial with an optional callback. The SDK close event later runs that
 * callback with true, and each interstitial SDK event is forwarded to a matching public event. The
 * nested MovieReward type holds weighted provider entries whose ratios MovieManager sums for its
 * random pick.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class MobileAdsManager : MonoBehaviour {
	/// <summary>
	/// The numeric values double as indexes into MovieManager's per-provider state array, so they
	/// must match the order in which rewards are listed there.
	/// </summary>
	public enum MovieRewardType {
		Tapjoy = 0,
		Adfurikun = 1,
		AdColony = 2,
	}

	/// <summary>
	/// One weighted provider entry. Both delegates receive the entry itself, so a shared lambda
	/// such as "ratio above zero" can read that entry's own ratio.
	/// </summary>
	public class MovieReward {
		public MovieRewardType type;
		public delegate int GetRatioDelegate(MovieReward self);
		public GetRatioDelegate GetRatio;
		public delegate bool GetAvailabilityDelegate(MovieReward self);
		public GetAvailabilityDelegate GetAvailability;

		public MovieReward(MovieRewardType type, GetRatioDelegate getRatio, GetAvailabilityDelegate getAvailability) {
			this.type = type;
			this.GetRatio = getRatio;
			this.GetAvailability = getAvailability;
		}
		
		/// <summary>
		/// Adds each entry's current ratio by invoking its delegate again on every call, so the
		/// total follows whatever the delegates return now. Example: ratios 3, 0 and 5 give 8; an
		/// empty array gives 0.
		/// </summary>
		public static int RatioSum(MovieReward[] movieRewards) {
			int sum = 0;
			foreach (var movieReward in movieRewards) {
				sum += movieReward.GetRatio(movieReward);
			}
			return sum;
		}

		/// <summary>
		/// Same sum for the list of usable rewards that MovieManager.Choice builds; an empty list
		/// gives 0.
		/// </summary>
		public static int RatioSum(System.Collections.Generic.List<MovieReward> movieRewards) {
			int sum = 0;
			foreach (var movieReward in movieRewards) {
				sum += movieReward.GetRatio(movieReward);
			}
			return sum;
		}
	}

	// 共通
	public delegate void InterstitialClosedCallback(bool shown);

	/// <summary>
	/// Both unit ids are assigned once by SetupUnitIds, before Start passes them to the ad
	/// constructors.
	/// </summary>
	private string bannerAdUnitId;
	private string interstitialAdUnitId;

	/// <summary>
	/// Null until Start runs. Meanwhile the banner methods return early, IsInterstitialLoaded
	/// reports false and ShowInterstitialView answers its callback with false.
	/// </summary>
	private BannerView banner;
	private InterstitialAd interstitial;

	/// <summary>
	/// Tracks the last Show or Hide made through this class, not the SDK's own visibility.
	/// </summary>
	private bool isBannerShow;
	/// <summary>
	/// Replaced on each successful ShowInterstitialView and invoked with true when the SDK reports
	/// the interstitial closed.
	/// </summary>
	private InterstitialClosedCallback interstitialClosedCallback;

	//********************************************
	// class's inside events in order to show for developer
	//********************************************
	public EventHandler<EventArgs> InterstitialOpened = delegate{};
	/// <summary>
	/// Like InterstitialOpened above, each event starts as an empty delegate, so the handlers below
	/// can raise it without a null check.
	/// </summary>
	public EventHandler<EventArgs> InterstitialClosing = delegate{};
	public EventHandler<EventArgs> InterstitialClosed = delegate{};
	public EventHandler<EventArgs> InterstitialLoaded = delegate{};
	public EventHandler<EventArgs> InterstitialFailedToLoad = delegate{};
	public EventHandler<EventArgs> InterstitialLeftApplication = delegate{};
		
	//********************************************
	// class's functions
	//********************************************
	
	//---------------------------------------------
	// for UnityEngine.MonoBehaviour's impremention functions
	//---------------------------------------------
	private void Start () {
		Debug.Log("****** MobileAdsManager -- ENTER Start()");
		
		// Must come first, because the BannerView and InterstitialAd constructors below read the
		// unit ids it sets.
		SetupUnitIds();
		
		// Create Banner View
		banner = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		// in order to get events on banner ad
		banner.AdClosed += HandleBannerClosed;
		banner.AdClosing += HandleBannerClosing;
		banner.AdFailedToLoad += HandleBannerFailedToLoad;
		banner.AdLeftApplication += HandleBannerLeftApplication;
		banner.AdLoaded += HandleBannerLoaded;
		banner.AdOpened += HandleBannerOpened;

		// Hidden before its first load, so the banner stays off screen until ShowBannerView; this
		// also sets isBannerShow to false.
		HideBannerView();
		RequestLoadBanner();
		
		// Create Intestitial View
		interstitial = new InterstitialAd(interstitialAdUnitId);
		// in order to get events on intestitial ad
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdOpened += HandleInterstitialOpened;
		
		// Only the banner gets a load request here. IsInterstitialLoaded stays false until a
		// caller runs RequestLoadInterstitial and that load completes.
		Debug.Log("****** MobileAdsManager -- LEAVE Start()");
	}
		
	// Update is called once per frame
	private void Update () {
		
	}

	private void SetupUnitIds() {
		var hostType = GenURL.GetHostType();
		// Develop gets the development ids; Release and any other host type fall through to the
		// release ids.
		switch (hostType) {
			case GenURL.HostType.Develop: // 開発
				bannerAdUnitId = "YOUR_DEVELOP_BANNER_AD_UNIT_ID";
				interstitialAdUnitId = "YOUR_DEVELOP_INTERSTITIAL_AD_UNIT_ID";
				break;
			case GenURL.HostType.Release: // 本番
			default :
				bannerAdUnitId = "YOUR_RELEASE_BANNER_AD_UNIT_ID";
				interstitialAdUnitId = "YOUR_RELEASE_INTERSTITIAL_AD_UNIT_ID";
				break;
		}
	}
	
	//---------------------------------------------
	// for available banner ad
	//---------------------------------------------
	public bool IsBannerShow() {
		return isBannerShow;
	}
	
	public void ShowBannerView() {
		if (null == banner) {
			return;
		}
		this.banner.Show();
		isBannerShow = true;
	}
	
	public void HideBannerView() {
		if (null == banner) {
			return;
		}
		this.banner.Hide();
		isBannerShow = false;
	}
	
	// callbacks of banner
	private void HandleBannerClosed(object sender, EventArgs args) {
		// Banner events are only logged; none of them changes isBannerShow or starts a reload.
		Debug.Log("****** MobileAdsManager -- HandleBannerClosed");
		Debug.Log(args.ToString());
	}
	
	private void HandleBannerClosing(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleBannerClosing");
		Debug.Log(args.ToString());
	}
	
	private void HandleBannerFailedToLoad(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleBannerFailedToLoad");
		Debug.Log(args.ToString());
	}
	
	private void HandleBannerLeftApplication(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleBannerLeftApplication");
		Debug.Log(args.ToString());
	}
	
	private void HandleBannerLoaded(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleBannerLoaded");
		Debug.Log(args.ToString());
	}
	
	private void HandleBannerOpened(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleBannerOpened");
		Debug.Log(args.ToString());
	}
	
	//---------------------------------------------
	// for available interstitial ad
	//---------------------------------------------
	public bool IsInterstitialLoaded() {
		if (null == interstitial) {
			return false;
		}
		
		return interstitial.IsLoaded();
	}
	
	public void ShowInterstitialView() {
		// Overload with no close callback.
		ShowInterstitialView (null);
	}
	
	/// <summary>
	/// When nothing can be shown (ad not created or not loaded), closedCallback(false) runs at
	/// once. Otherwise the ad is shown and the callback is kept so HandleInterstitialClosed can
	/// report true later. A null callback is allowed on every path.
	/// </summary>
	public void ShowInterstitialView(InterstitialClosedCallback closedCallback) {
		if (null == interstitial) {
			if (null != closedCallback) {
				closedCallback(false);
			}
			return;
		}
		
		if (IsInterstitialLoaded()) {
			interstitial.Show();
			// Stored only on the shown path, so a refused show never leaves a callback waiting for
			// a close.
			interstitialClosedCallback = closedCallback;
		}
		else {
			if (null != closedCallback) {
				closedCallback(false);
			}
		}
	}
	
	/// <summary>
	/// Each call builds a fresh empty AdRequest and starts a new load on the BannerView created in
	/// Start.
	/// </summary>
	public void RequestLoadBanner() {
		if (null == banner) {
			return;
		}

		Debug.Log("****** MobileAdsManager -- RequestLoadBanner");
		
		// Create an empty ad request.
		var request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		banner.LoadAd(request);
	}
	
	/// <summary>
	/// Must have completed a load before ShowInterstitialView can show anything; the instance from
	/// Start is reused for every load.
	/// </summary>
	public void RequestLoadInterstitial() {
		if (null == interstitial) {
			return;
		}
		Debug.Log("****** MobileAdsManager -- RequestLoadInterstitial");

		// Create an empty ad request.
		var request = new AdRequest.Builder().Build();
        
		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}
	
	// callbacks of interstitial
	private void HandleInterstitialClosed(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialClosed");
		Debug.Log(args.ToString());
		
		// The caller's callback runs before the public InterstitialClosed event, so it learns of
		// the close first.
		if (null != interstitialClosedCallback) {
			interstitialClosedCallback(true);
		}
		
		InterstitialClosed (sender, args);
	}
	
	private void HandleInterstitialClosing(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialClosing");
		Debug.Log(args.ToString());

		// This and the remaining handlers log the event and forward it unchanged to the matching
		// public event.
		InterstitialClosing (sender, args);
	}
	
	private void HandleInterstitialLoaded(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialLoaded");
		Debug.Log(args.ToString());

		InterstitialLoaded (sender, args);
	}
	
	private void HandleInterstitialFailedToLoad(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialFailedToLoad");
		Debug.Log(args.ToString());

		InterstitialFailedToLoad (sender, args);
	}
	
	private void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialLeftApplication");
		Debug.Log(args.ToString());

		InterstitialLeftApplication (sender, args);
	}
	
	private void HandleInterstitialOpened(object sender, EventArgs args) {
		Debug.Log("****** MobileAdsManager -- HandleInterstitialOpened");
		Debug.Log(args.ToString());

		InterstitialOpened (sender, args);
	}
}
