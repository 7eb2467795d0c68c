// Stand-in for Prime31's AdMob plug-in, an ad service: nothing is fetched or drawn. A requested interstitial arrives
// on the next frame, as a network ad would; each call that would show something prints one line saying what.
using UnityEngine;

namespace Prime31 {

	public enum AdMobAdPlacement { TOP_CENTER, BOTTOM_CENTER }

	public enum AdMobAndroidAd { SMART_BANNER }

	public static class AdMobAndroidManager {
		public static event System.Action interstitialReceivedAdEvent;

		internal static void Receive() {
			AdMobAndroid.ready = true;
			interstitialReceivedAdEvent?.Invoke();
		}

		internal static void Reset() {
			interstitialReceivedAdEvent = null;
			AdMobAndroid.ready = false;
		}
	}

	public static class AdMobAndroid {
		internal static bool ready;

		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) => System.Console.WriteLine("ad: banner " + type + " at " + placement);
		public static void hideBanner(bool hide) {}
		public static void requestInterstitial(string adUnitId) => Engine.later.Add(AdMobAndroidManager.Receive);
		public static bool isInterstitialReady() => ready;

		public static void displayInterstitial() {
			if (ready) System.Console.WriteLine("ad: interstitial");
			ready = false;
		}
	}
}
