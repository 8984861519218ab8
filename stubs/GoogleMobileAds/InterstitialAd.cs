// Stands in for Google Mobile Ads' InterstitialAd: loads at once; a shown ad is closed on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Debug.Log("Interstitial ad " + adUnitId + ": loaded");
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Interstitial ad " + adUnitId + ": shown");
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			new GameObject("InterstitialAd").AddComponent<Closer>().ad = this;
		}

		// Closes the ad a frame after it opened, as the viewer dismissing it.
		class Closer : MonoBehaviour
		{
			public InterstitialAd ad;

			void Start()
			{
				Destroy(gameObject);
				Debug.Log("Interstitial ad " + ad.adUnitId + ": closed");
				if (ad.AdClosing != null) ad.AdClosing(ad, EventArgs.Empty);
				if (ad.AdClosed != null) ad.AdClosed(ad, EventArgs.Empty);
			}
		}
	}
}
