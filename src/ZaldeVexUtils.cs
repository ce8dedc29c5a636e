/*
 * Opens the store page for this app and the publisher's app search, both built from the bundle id
 * and company name.
 */
using UnityEngine;

public class ZaldeVexUtils : MonoBehaviour {
	public static void rateUsLink ()
	{
		Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
	}

	public static void moreAppsLink ()
	{
		Application.OpenURL ("market://search?q=pub:" + Application.companyName);
	}
}
