// Stand-in for the Google Mobile Ads plug-in: a banner and an interstitial that print what would
// show. The interstitial reports its closing after the call that showed it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class BannerView
	{
		readonly Enum position;

		// The position is the AdPosition that the game's own files declare.
		public BannerView(string adUnitId, AdSize adSize, Enum position)
		{
			this.position = position;
		}

		public void LoadAd(AdRequest request) => Console.WriteLine("[banner] loaded");
		public void Show() => Console.WriteLine("[banner] shown at " + position);
		public void Hide() => Console.WriteLine("[banner] hidden");
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			loaded = false;
			Console.WriteLine("[interstitial ad] shown");
			Engine.Answer(() =>
			{
				Console.WriteLine("[interstitial ad] closed");
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
