// Stands in for the MoPub ad SDK: it reaches no ad network and prints each banner or interstitial that it would load or show.
using System;

public enum MoPubAdPosition { TopLeft }

public static class MoPub {
	public static void CreateBanner (string adUnitId, MoPubAdPosition position) { Console.WriteLine ("ad: banner " + adUnitId + " loaded at " + position); }

	public static void ShowBanner (string adUnitId) { Console.WriteLine ("ad: banner " + adUnitId + " shown"); }

	public static void RequestInterstitialAd (string adUnitId) { Console.WriteLine ("ad: interstitial " + adUnitId + " loaded"); }

	public static void ShowInterstitialAd (string adUnitId) { Console.WriteLine ("ad: interstitial " + adUnitId + " shown"); }
}
