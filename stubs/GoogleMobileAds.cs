// Stand-in for the Google Mobile Ads (AdMob) plug-in, an ad service that isn't rebuilt: ads load at
// once, report ready, and "show" by printing a line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class InterstitialAd
	{
		string unitId;
		bool loaded;

		public InterstitialAd (string adUnitId) { unitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			loaded = true;
			Console.WriteLine ("ads: interstitial requested (" + unitId + ")");
		}

		public bool IsLoaded () { return loaded; }
		public void Show () { Console.WriteLine ("ads: interstitial shown (" + unitId + ")"); }
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		string unitId;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { unitId = adUnitId; }
		public void LoadAd (AdRequest request) { }
		public void Show () { Console.WriteLine ("ads: banner shown (" + unitId + ")"); }
	}
}
