/*
 * Drives an Android-side ad helper from Unity through JNI. It initializes the helper with the
 * current activity, shows and hides banner and rectangle ads, rate-limits interstitials, loads and
 * reads native ads, and pauses or clears the helper's ad loop along with the app lifecycle.
 * Display calls go through ExecGenieeAdEvent, which posts the static helper call onto the Android
 * UI thread. Init, GetNativeAd and ClickNativeAd call the helper directly from the calling thread.
 * GetNativeAd returns a GenieeNativeAd only when the helper returns a non-empty JSON string, and
 * null otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenieeManager : MonoBehaviour {

    /**********/
    /* シングルトン */
    private static GenieeManager instance;
    public static GenieeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (GenieeManager)FindObjectOfType(typeof(GenieeManager));

                if (GenieeManager.instance == null)
                {
                    EV_Debug.LogError(typeof(GenieeManager) + "is nothing");
                }
            }
            return instance;
        }
    }
    /*********/

    private int FOOTER_BANNER_AD_ID = 1116347;//フッター
    private int INTERSTITIAL_AD_ID = 1116348;//インタースティシャル
    private int NATIVE_AD_ID = 1116349;//ネイティブ
    private int RECTANGLE_AD_ID = 1124381;//レクタングル

    // Use this for initialization
    void Start()
    {
        Init();//広告準備

        // The footer banner and native ad load start only once the first-main-scene key has been
        // stored in PlayerPrefs, so a launch before that point shows neither.
        if (PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE))
        {
            ShowFooterBannerAd();
            LoadNativeAd();
        }
    }

    private void Init()
    {
        AndroidJavaClass UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UP.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass adHelper = new AndroidJavaClass("jp.ne.evolve.unity.plugin.geniee.GenieeHelper");
        adHelper.CallStatic("Init", activity);
    }

    //フッターバナー表示
    public void ShowFooterBannerAd()
    {
        ExecGenieeAdEvent("ShowFooterBannerAd", FOOTER_BANNER_AD_ID);
    }

    //レクタングル表示
    public void ShowRectangleBannerAd()
    {
        ExecGenieeAdEvent("ShowRectangleBannerAd", RECTANGLE_AD_ID);
    }

    //レクタングル非表示
    public void HideRectangleBannerAd()
    {
        ExecGenieeAdEvent("HideRectangleBannerAd");
    }

    //Intersitial広告表示(シーン移動時一定回数ごと)
    private int interstitialCount;
    private int INTERSTITIAL_VIEW_COUNT = 10;
    /// <summary>
    /// Shows an interstitial only on every tenth call: calls one to nine just count, the tenth
    /// resets the counter to zero and shows the ad, and the cycle repeats.
    /// </summary>
    public void ShowInterstitialAd()
    {
        interstitialCount++;
        if (interstitialCount >= INTERSTITIAL_VIEW_COUNT)
        {
            interstitialCount = 0;

            ExecGenieeAdEvent("ShowInterstitialAd", INTERSTITIAL_AD_ID);
        }
    }

    //Native広告取得
    public void LoadNativeAd()
    {
        ExecGenieeAdEvent("LoadNativeAd", NATIVE_AD_ID);
    }

    public GenieeNativeAd GetNativeAd()
    {
        AndroidJavaClass UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UP.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass adHelper = new AndroidJavaClass("jp.ne.evolve.unity.plugin.geniee.GenieeHelper");
        string nativeAdJson = adHelper.CallStatic<string>("GetNativeAdJson", activity);

        // An empty string from the helper means no native ad is ready, and callers get null
        // instead of an object.
        if (nativeAdJson == string.Empty)
        {
            return null;
        }
        GenieeNativeAd nativeAd = new GenieeNativeAd(nativeAdJson);

        return nativeAd;
    }

    public void ClickNativeAd()
    {
        AndroidJavaClass UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UP.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass adHelper = new AndroidJavaClass("jp.ne.evolve.unity.plugin.geniee.GenieeHelper");
        adHelper.CallStatic("ClickNativeAd", activity);
    }

    private void ExecGenieeAdEvent(string method)
    {
        var UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentUnityActivity = UP.GetStatic<AndroidJavaObject>("currentActivity");
        // The helper call is wrapped in a runnable and run on the Android UI thread, and the
        // activity fetched here is the one handed to the helper.
        currentUnityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaClass adHelper = new AndroidJavaClass("jp.ne.evolve.unity.plugin.geniee.GenieeHelper");
            adHelper.CallStatic(method, currentUnityActivity);
        }));
    }

    /// <summary>
    /// Same as the one-argument overload, but it also passes the ad slot id to the helper.
    /// </summary>
    private void ExecGenieeAdEvent(string method, int adId)
    {
        var UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentUnityActivity = UP.GetStatic<AndroidJavaObject>("currentActivity");
        currentUnityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaClass adHelper = new AndroidJavaClass("jp.ne.evolve.unity.plugin.geniee.GenieeHelper");
            adHelper.CallStatic(method, currentUnityActivity, adId);
        }));
    }

    /// <summary>
    /// Stops the helper's ad loop while the app is paused and starts it again on resume.
    /// </summary>
    void OnApplicationPause(bool onPause)
    {
        if (onPause)
        {
            ExecGenieeAdEvent("StopAdLoop");
        }
        else
        {
            ExecGenieeAdEvent("StartAdLoop");
        }
    }

    void OnApplicationQuit()
    {
        ExecGenieeAdEvent("ClearAdLoop");
    }

    public class GenieeNativeAd
    {
        public string title;
        public string appName;
        public string iconUrl;
        public string description;
        public string cta;
        public string appStoreURL;

        public GenieeNativeAd(string json)
        {
            // Each field is read from a fixed JSON key, and for the app name and store URL the key
            // differs from the field name.
            Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
            Debug.Log("GenieeNativeAd jsonDic:"+jsonDic);

            title = JSONParser.GetDictValString(jsonDic, "title");
            appName = JSONParser.GetDictValString(jsonDic, "app_appName");
            iconUrl = JSONParser.GetDictValString(jsonDic, "icon_url");
            description = JSONParser.GetDictValString(jsonDic, "description");
            cta = JSONParser.GetDictValString(jsonDic, "cta");
            appStoreURL = JSONParser.GetDictValString(jsonDic, "app_storeURL");
        }

    }

}
