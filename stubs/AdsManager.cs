// Stand-in for the ad service: it prints what would show; no ad is fetched.
using System;

public class AdsManager
{
	public static AdsManager Instance = new AdsManager();
	public bool bannerShown;

	public void ShowBanner ()
	{
		bannerShown = true;
		Console.WriteLine("Ad: banner shown");
	}

	public void HideBanner ()
	{
		bannerShown = false;
		Console.WriteLine("Ad: banner hidden");
	}

	public void ShowHeyzapInterstitial () => Console.WriteLine("Ad: interstitial shown");
}
