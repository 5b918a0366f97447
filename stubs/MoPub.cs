// Stand-in for the MoPub Android plugin: a request loads an interstitial at once; the requests and
// the interstitials shown are counted.
using UnityEngine;

public static class MoPubAndroid {
	public static int requests, shown;

	public static void requestInterstitalAd(string adUnitId) {
		requests++;
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED;
		Debug.Log("MoPub interstitial loaded");
	}

	public static void showInterstitalAd() {
		shown++;
		Debug.Log("MoPub interstitial shown");
	}
}

public static class MoPubAndroidManager {
	public enum INTERSTITIAL_STATES { DEFAULT, MOPUB_AD_LOADING, MOPUB_AD_LOADED }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.DEFAULT;
}
