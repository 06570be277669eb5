// Stand-ins for the ad services, which can't be had here: Unity Ads (UnityEngine.Advertisements) and
// the AdMob plugin's AdmobAd. They show no ads; they say what they were asked to do.
using UnityEngine;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		static string gameId;
		public static void Initialize(string appId) => gameId = appId;
		public static bool IsReady() => !string.IsNullOrEmpty(gameId);
		public static void Show() => Debug.Log("Unity Ads: an ad shows");
	}
}

public class AdmobAd {
	static AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() => instance;
	public void LoadInterstitialAd() => Debug.Log("AdMob: an interstitial loads");
}
