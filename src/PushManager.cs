/*
 * Wraps a native push plugin. Init sets up the plugin and arms Update, which then polls every
 * frame until a non-empty device token arrives and stores it through DataManager once. Local
 * pushes are gated by a per-tag PlayerPrefs key built from a prefix and the tag.
 * SetEnablePushByTag must have stored a nonzero value for a tag before SetLocalPush will schedule
 * anything for it.
 */
using UnityEngine;
using Evolve.Util;
using System;

public class PushManager : MonoBehaviour {

    /**********/
    /* シングルトン */
    private static PushManager instance;
    public static PushManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PushManager)FindObjectOfType(typeof(PushManager));

                if (PushManager.instance == null)
                {
                    EV_Debug.LogError(typeof(PushManager) + "is nothing");
                }
            }
            return instance;
        }
    }
    /*********/


    private bool isInit = false;
    private bool isGetToken = false;

    /**
     * アプリ起動時に呼び出される
     */
    public void Init()
    {
        //ネイティブ通信用の初期化
        Evolve.Plugin.PushBinding.Init();

        isInit = true;
    }

    void Update()
    {
        //アプリ起動して初期化後
        if (!this.isInit)
        {
            return;
        }

        //トークン取得性チェック
        this.CheckToken();
    }

    //フォアグラウンド起動時に通知バッチをクリアする
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {

        }
        else
        {
            // Clears the icon badge on every resume from background.
            Evolve.Plugin.PushBinding.CleanIconBagge();
        }
    }

    /**
     * トークンキー取得
     */
    private void CheckToken()
    {
        if (!this.isGetToken)
        {
            // Until a token is found this native call repeats every frame; the first non-empty
            // token sets the flag and stops further calls.
            string token = Evolve.Plugin.PushBinding.GetDeviceToken();
            if (token != string.Empty)
            {
                //取得したデバイストークンを保存する
                DataManager.Instance.SetPushToken(token);
                this.isGetToken = true;
            }
        }
    }

    /******************************/
    /* ローカルプッシュに関する処理 */
    /******************************/

    /**
     * ローカルプッシュを登録する
     */
    public void SetLocalPush(DateTime setTime, string text, string tag)
    {
        //プッシュ送信が禁止になっていた場合は送らない
        string PLAYERPREFS_KEY = PlayerPrefsConfig.PUSH.PREFS_KEY_PUSH_TAG_PREFIX + tag;
        // A tag that has never been enabled or disabled has no key and counts as off, just like a
        // stored 0.
        if (!PlayerPrefsUtil.CheckKey(PLAYERPREFS_KEY))
        {
            return;
        }
        if (PlayerPrefsUtil.LoadInt(PLAYERPREFS_KEY) == 0)
        {
            return;
        }

        Evolve.Plugin.PushBinding.SetLocalPush(setTime, text, tag);
    }

    /**
     * ローカルプッシュをタグ見て送信ON/OFFする
     */
    public void SetEnablePushByTag(string tag, bool enabled)
    {
        //設定は常に保存する
        string PLAYERPREFS_KEY = PlayerPrefsConfig.PUSH.PREFS_KEY_PUSH_TAG_PREFIX + tag;
        // Enabled is saved as 1 and disabled as 0, which are the values SetLocalPush checks.
        PlayerPrefsUtil.SaveInt(PLAYERPREFS_KEY, enabled ? 1 : 0);

        //OFFの場合だけネイティブの送信リクエストを消す
        if (!enabled)
        {
            Evolve.Plugin.PushBinding.DeleteLocalPushByTag(tag);
        }
    }

    /**
     * 全てのタグ情報を削除する
     */
    public void DeleteAllLocalPush()
    {
        // Removes the scheduled pushes for every tag in the configured list, leaving their saved
        // on/off values unchanged.
        foreach (string tag in PlayerPrefsConfig.PUSH.PREFS_KEY_PUSH_TAGS)
        {
            DeleteLocalPushByTag(tag);
        }
    }

    //タグで削除
    public void DeleteLocalPushByTag(string tag)
    {
        Evolve.Plugin.PushBinding.DeleteLocalPushByTag(tag);
    }

    //プッシュ受信フラグが立っているかチェック
    public bool CheckReceiveLocalPushByTag(string tag)
    {
        string PLAYERPREFS_KEY = PlayerPrefsConfig.PUSH.PREFS_KEY_PUSH_TAG_PREFIX + tag;
        return PlayerPrefsUtil.LoadBool(PLAYERPREFS_KEY);
    }
}
