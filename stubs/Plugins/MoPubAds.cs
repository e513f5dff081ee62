// Stand-in for the MoPub ad plug-in (not its code): there is no ad network here. It logs and records each ad
// it would show, and shows none once the player has removed ads (PlayerPrefs "AdsRemoved" is 1).
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
	public const string _bannerAdUnitId = "banner";
	public const string _interstitialOnGpEndId = "interstitial-gameplay-end";
	public const string _interstitialOnExit = "interstitial-exit";
	public const string _interstitialOnSelectionId = "interstitial-selection";
	public static List<string> loaded = new List<string> (), shown = new List<string> ();
	static string banner;

	public static void initBanner (string adUnitId, MoPubAdPosition position)
	{
		banner = adUnitId;
		loadAd (adUnitId);
	}

	public static void loadAd (string adUnitId)
	{
		loaded.Add (adUnitId);
	}

	public static void showBanner ()
	{
		showAd (banner);
	}

	public static void showAd (string adUnitId)
	{
		if (loaded.Contains (adUnitId) && PlayerPrefs.GetInt ("AdsRemoved") != 1)
		{
			shown.Add (adUnitId);
			Debug.Log ("MoPub: showing ad " + adUnitId);
		}
	}
}
