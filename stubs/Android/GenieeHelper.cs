// Stand-in for the Java class jp.ne.evolve.unity.plugin.geniee.GenieeHelper (the Android bridge to
// the Geniee ad SDK), reached through AndroidJavaClass. No ad network is here: banners, shown
// interstitials, the ad loop and native ad loads are kept as state.
using System.Collections.Generic;
using System.Text.Json;

namespace jp.ne.evolve.unity.plugin.geniee {
	public class GenieeHelper {
		public static bool Initialized { get; private set; }
		public static int FooterBannerAdId { get; private set; }
		public static int RectangleBannerAdId { get; private set; }
		public static int InterstitialShows { get; private set; }
		public static bool AdLoopRunning { get; private set; }
		public static int NativeAdClicks { get; private set; }
		private static int nativeAdId;

		public static void Init(object activity) {
			Initialized = true;
		}

		public static void ShowFooterBannerAd(object activity, int adId) {
			FooterBannerAdId = adId;
		}

		public static void ShowRectangleBannerAd(object activity, int adId) {
			RectangleBannerAdId = adId;
		}

		public static void HideRectangleBannerAd(object activity) {
			RectangleBannerAdId = 0;
		}

		public static void ShowInterstitialAd(object activity, int adId) {
			InterstitialShows++;
		}

		public static void StartAdLoop(object activity) {
			AdLoopRunning = true;
		}

		public static void StopAdLoop(object activity) {
			AdLoopRunning = false;
		}

		public static void ClearAdLoop(object activity) {
			AdLoopRunning = false;
		}

		public static void LoadNativeAd(object activity, int adId) {
			nativeAdId = adId;
		}

		/// <summary>
		/// The loaded native ad as JSON, "" before any load.
		/// </summary>
		public static string GetNativeAdJson(object activity) {
			if (nativeAdId == 0) {
				return "";
			}
			return JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "title", "Ad " + nativeAdId },
				{ "app_appName", "App " + nativeAdId },
				{ "icon_url", "" },
				{ "description", "Sponsored" },
				{ "cta", "Install" },
				{ "app_storeURL", "" }
			});
		}

		public static void ClickNativeAd(object activity) {
			NativeAdClicks++;
		}
	}
}
