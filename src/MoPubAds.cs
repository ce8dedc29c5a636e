using UnityEngine;

public class MoPubAds : MonoBehaviour {
	// Placeholders: the real ad unit ids are the publisher's.
	public static string _bannerAdUnitId = "banner-ad-unit";
	public static string _interstitialOnGpEndId = "gameplay-end-ad-unit";
	public static string _interstitialOnSelectionId = "selection-ad-unit";
	public static string _interstitialOnExit = "exit-ad-unit";

	// Once "remove ads" is bought, no banner or interstitial shows.
	static bool AdsRemoved ()
	{
		return PlayerPrefs.GetInt ("AdsRemoved") == 1;
	}

	public static void initBanner (string adUnitId, MoPubAdPosition position)
	{
		MoPub.CreateBanner (adUnitId, position);
	}

	public static void showBanner ()
	{
		if (!AdsRemoved ()) {
			MoPub.ShowBanner (_bannerAdUnitId);
		}
	}

	public static void loadAd (string adUnitId)
	{
		MoPub.RequestInterstitialAd (adUnitId);
	}

	public static void showAd (string adUnitId)
	{
		if (!AdsRemoved ()) {
			MoPub.ShowInterstitialAd (adUnitId);
		}
	}
}
