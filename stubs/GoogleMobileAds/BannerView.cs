// Stands in for Google Mobile Ads' BannerView: loads at once and prints when it is shown or hidden.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class BannerView
	{
		public EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		string name;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			name = string.Format("Banner ad {0} {1}x{2} at {3}", adUnitId, adSize.Width, adSize.Height, position);
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log(name + ": loaded");
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			Debug.Log(name + ": shown");
		}

		public void Hide()
		{
			Debug.Log(name + ": hidden");
		}
	}
}
