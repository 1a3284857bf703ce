// Stand-in for the AppLovin ad SDK's Unity interface (static class AppLovin). No ad network is
// here: an ad is ready once it has been loaded, and showing it plays at once, sending the listener
// object (SetUnityAdListener) the events that the SDK sends for an ad watched to the end.
using UnityEngine;

public static class AppLovin {
	private static string sdkKey;
	private static string listenerName;
	private static bool interstitialLoaded;
	private static bool rewardedLoaded;

	public static void SetSdkKey(string key) {
		sdkKey = key;
	}

	public static void InitializeSdk() {
	}

	public static void SetUnityAdListener(string gameObjectName) {
		listenerName = gameObjectName;
	}

	public static void PreloadInterstitial() {
		interstitialLoaded = true;
	}

	public static bool HasPreloadedInterstitial() {
		return interstitialLoaded;
	}

	public static void ShowInterstitial() {
		if (!interstitialLoaded) {
			return;
		}
		interstitialLoaded = false;
		Send("DISPLAYEDINTER");
		Send("HIDDENINTER");
	}

	public static void LoadRewardedInterstitial() {
		rewardedLoaded = true;
	}

	public static bool IsIncentInterstitialReady() {
		return rewardedLoaded;
	}

	public static void ShowRewardedInterstitial() {
		if (!rewardedLoaded) {
			return;
		}
		rewardedLoaded = false;
		Send("DISPLAYEDREWARDED");
		Send("VIDEOBEGAN");
		Send("REWARDAPPROVEDINFO");
		Send("VIDEOSTOPPED");
		Send("HIDDENREWARDED");
	}

	private static void Send(string ev) {
		GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
		if (listener != null) {
			listener.SendMessage("onAppLovinEventReceived", ev);
		}
	}
}
