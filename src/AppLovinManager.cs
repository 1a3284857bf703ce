/*
 * Wraps the AppLovin plugin so callers can show a rewarded or plain interstitial ad and get a
 * success or failure callback. ShowReward and ShowAdReward store the callbacks, then either start
 * the ad and set isPlayAd, or report failure at once and start a reload. The plugin sends outcomes
 * as strings, which onAppLovinEventReceived matches by substring and turns into callbacks. Running
 * a non-null callback clears both stored actions, so later events for that ad find nothing to
 * call.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// AppLovin広告管理クラス
/// </summary>
public class AppLovinManager : MonoBehaviour {

	private static AppLovinManager instance;

	/// <summary>
	/// AppLovinを呼ぶ時はこれで呼ぶ
	/// </summary>
	public static AppLovinManager Instance{
		get{
			if(instance == null){
				instance = (AppLovinManager)FindObjectOfType(typeof(AppLovinManager));
				if(instance==null){
					EV_Debug.LogError(typeof(AppLovinManager) + "is nothing");
				}
			}
			return instance;
		}
	}

	private UnityAction onRewardSuccessEvent;
	private UnityAction onRewardFailedEvent;

	//動画停止時・表示時にもリワードを与えるか
	private bool isVideoStopReward = true;

	private string gameObjectNameToNotify = "AppLovin";
	/// <summary>
	/// True from the moment an ad is started until an outcome event or a failure clears it, so a
	/// LOADINTERFAILED during playback is ignored.
	/// </summary>
	public bool isPlayAd { get; private set;}

	void Awake(){
		isPlayAd = false;

		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk();
		AppLovin.PreloadInterstitial();
		AppLovin.LoadRewardedInterstitial();
		AppLovin.SetUnityAdListener( gameObjectNameToNotify );
	}

	void OnApplicationPause( bool pauseStatus ) {
		if(!pauseStatus) {
			//アプリケーションリジューム時
			LoadInterstitial();
		}
	}

	/**
	 * 広告を読み込み
	 */
	public void LoadInterstitial() {
		AppLovin.PreloadInterstitial();
		AppLovin.LoadRewardedInterstitial();
	}

	/// <summary>
	/// リワード動画広告表示
	/// </summary>
	/// <param name="onSuccess">Success success.</param>
	/// <param name="onFailed">Failed failed.</param>
	public void ShowReward(UnityAction onSuccess, UnityAction onFailed = null){
		onRewardSuccessEvent = onSuccess;
		onRewardFailedEvent = onFailed;
		if(AppLovin.IsIncentInterstitialReady()){
			isPlayAd = true;
			AppLovin.ShowRewardedInterstitial();
		} else {
			CallRewardFailedEvent();
			LoadInterstitial();
		}
	}

	/// <summary>
	/// リワード広告表示
	/// </summary>
	/// <param name="onSuccess">Success success.</param>
	/// <param name="onFailed">Failed failed.</param>
	public void ShowAdReward(UnityAction onSuccess, UnityAction onFailed = null){
		onRewardSuccessEvent = onSuccess;
		onRewardFailedEvent = onFailed;
		if(AppLovin.HasPreloadedInterstitial()){
			isPlayAd = true;
			AppLovin.ShowInterstitial();
		} else {
			CallRewardFailedEvent();
			LoadInterstitial();
		}
	}

	/// <summary>
	/// Branches are tested in order with Contains, so a string is handled only by the first tag it
	/// holds. For example, a string holding VIDEOSTOPPED clears isPlayAd and, with
	/// isVideoStopReward true, runs the success action.
	/// </summary>
	private void onAppLovinEventReceived( string ev ) {
		print("onAppLovinEventReceived:" + ev);

		//動画視聴完了
		if(ev.Contains("REWARDAPPROVEDINFO")) {
			isPlayAd = false;
			CallRewardEvent();
			//動画視聴未完了
		}else if(ev.Contains("VIDEOSTOPPED")) {
			isPlayAd = false;
			if(isVideoStopReward) {
				CallRewardEvent();
			}
			//リワードなし・動画視聴完了
		} else if(ev.Contains("DISPLAYEDINTER")) {
			isPlayAd = false;
			if(isVideoStopReward) {
				CallRewardEvent();
			}
		} else if(ev.Contains("LOADEDREWARDED")) {
			// 何もしない
		} else if(ev.Contains("LOADINTERFAILED")) {
			//動画読込失敗
			// A failed preload leaves a video that is playing to its own result.
			if(!isPlayAd) {
				CallRewardFailedEvent();
			}
		} else if(ev.Contains("LOADREWARDEDFAILED")) {

			//動画読込失敗
			CallRewardFailedEvent();
		} else if(ev.Contains("HIDDENREWARDED")) {
			// 再読込
			AppLovin.LoadRewardedInterstitial();
		}
	}

	/// <summary>
	/// リワード成功イベント
	/// </summary>
	private void CallRewardEvent() {
		print("CallRewardEvent");
		// EventReset drops both actions after the success runs, so a second outcome string for the
		// same ad calls nothing.
		if(onRewardSuccessEvent != null) {
			onRewardSuccessEvent();
			EventReset();
		}
	}

	/// <summary>
	/// リワード失敗イベント
	/// </summary>
	private void CallRewardFailedEvent() {
		print("CallRewardFailedEvent");
		// isPlayAd is cleared even when no failure action is stored, and in that case the stored
		// success action is kept.
		isPlayAd = false;
		if(onRewardFailedEvent != null) {
			onRewardFailedEvent();
			EventReset();
		}
	}

	/// <summary>
	/// 各イベント初期化
	/// </summary>
	private void EventReset(){
		onRewardSuccessEvent = null;
		onRewardFailedEvent = null;
	}
}
