using System;
using System.Reflection;
using Evolve.Plugin;
using jp.ne.evolve.unity.plugin.geniee;
using UnityEngine;
using Xunit;

namespace Units
{
	public class ManagerTests : UnitTest
	{
		[Fact]
		public void Interstitial_IsShownAtEveryTenthRequest()
		{
			Boot(); // the home screen's start is the first request
			int shown = GenieeHelper.InterstitialShows;

			for (int i = 2; i <= 9; i++) GenieeManager.Instance.ShowInterstitialAd();
			Assert.Equal(shown, GenieeHelper.InterstitialShows);
			GenieeManager.Instance.ShowInterstitialAd();
			Assert.Equal(shown + 1, GenieeHelper.InterstitialShows);

			for (int i = 1; i <= 9; i++) GenieeManager.Instance.ShowInterstitialAd();
			Assert.Equal(shown + 1, GenieeHelper.InterstitialShows);
			GenieeManager.Instance.ShowInterstitialAd();
			Assert.Equal(shown + 2, GenieeHelper.InterstitialShows);
		}

		[Fact]
		public void Reward_SuccessFailureAndStoppedVideo()
		{
			Boot();
			AppLovinManager ads = AppLovinManager.Instance;
			int ok = 0, ng = 0;

			// a watched video rewards once; the reload on hide makes the next one ready
			ads.ShowReward(() => ok++, () => ng++);
			ads.ShowReward(() => ok++, () => ng++);
			Assert.Equal((2, 0), (ok, ng));
			Assert.False(ads.isPlayAd);

			// the interstitial is not reloaded on hide: the second request fails at once
			ads.ShowAdReward(() => ok++, () => ng++);
			ads.ShowAdReward(() => ok++, () => ng++);
			Assert.Equal((3, 1), (ok, ng));

			// a failure without a failure callback leaves the success pending; a stopped video
			// still rewards it, once
			ads.ShowAdReward(() => ok++);
			ads.ShowAdReward(() => ok++);
			Assert.Equal(4, ok);
			GameObject sdkListener = GameObject.Find("AppLovin");
			sdkListener.SendMessage("onAppLovinEventReceived", "VIDEOSTOPPED");
			sdkListener.SendMessage("onAppLovinEventReceived", "VIDEOSTOPPED");
			Assert.Equal(5, ok);
		}

		[Fact]
		public void NativeAd_IsParsedFromTheHelpersJson_OrNullWhenNoneIsLoaded()
		{
			Boot();
			GenieeHelper.LoadNativeAd(null, 0); // the helper has no ad
			Assert.Null(GenieeManager.Instance.GetNativeAd());

			GenieeManager.Instance.LoadNativeAd();
			GenieeManager.GenieeNativeAd ad = GenieeManager.Instance.GetNativeAd();
			Assert.Equal(("Ad 1116349", "App 1116349", "Sponsored", "Install", "", ""),
				(ad.title, ad.appName, ad.description, ad.cta, ad.iconUrl, ad.appStoreURL));

			// a key the Java side leaves out gives null
			ad = new GenieeManager.GenieeNativeAd("{\"title\":\"T\"}");
			Assert.Equal(("T", null, null), (ad.title, ad.appName, ad.cta));
		}

		[Fact]
		public void LocalPush_IsSetOnlyWhileItsTagIsOn_AndNoEmptyTokenIsKept()
		{
			Boot();
			PushManager push = PushManager.Instance;
			string tag = "unit_" + Guid.NewGuid().ToString("N");
			Func<int> queued = () => PushBinding.LocalPushes.FindAll(p => p.tag == tag).Count;

			// the home screen turned the game's own tag on
			Assert.True(push.CheckReceiveLocalPushByTag(StringConstants.PUSH_TAG));

			push.SetLocalPush(DateTime.Now.AddHours(1), "never set", tag);
			Assert.Equal(0, queued());
			push.SetEnablePushByTag(tag, true);
			push.SetLocalPush(DateTime.Now.AddHours(1), "set", tag);
			Assert.Equal(1, queued());
			push.SetEnablePushByTag(tag, false);
			Assert.Equal(0, queued());
			push.SetLocalPush(DateTime.Now.AddHours(1), "off", tag);
			Assert.Equal(0, queued());

			// DeleteAllLocalPush clears the listed tags only
			push.SetEnablePushByTag(tag, true);
			push.SetLocalPush(DateTime.Now.AddHours(1), "kept", tag);
			push.SetLocalPush(DateTime.Now.AddHours(1), "game", StringConstants.PUSH_TAG);
			push.DeleteAllLocalPush();
			Assert.Equal(1, queued());
			Assert.DoesNotContain(PushBinding.LocalPushes, p => p.tag == StringConstants.PUSH_TAG);

			// the token is polled each frame after Init; the plug-in here has none, so none is kept
			EngineHost.Run(0.5f);
			Assert.Null(typeof(DataManager).GetField("pushToken", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DataManager.Instance));
		}
	}
}
