// Stand-in for the ad service: no ad is fetched; an interstitial shown is counted and written as a line.
using System;

/// <summary>
/// Ads.
/// </summary>
public static class AdMobWrapper {

	/// <summary>
	/// The interstitials shown.
	/// </summary>
	public static int interstitialsShown;

	/// <summary>
	/// Starts the ads.
	/// </summary>
	public static void Init () {
	}

	/// <summary>
	/// Shows an interstitial.
	/// </summary>
	public static void ShowInterstitial () {
		interstitialsShown++;
		Console.WriteLine("ad: interstitial " + interstitialsShown);
	}
}
