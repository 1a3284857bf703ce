/*
 * Manages scene navigation and popups. Scenes are kept on a stack whose top is the current scene:
 * GoToScene pushes a scene and GoToPrevScene steps back. Both start the LoadLevelAsync coroutine,
 * and isSceneLoad rejects any new transition until that coroutine finishes. Popups sit on a second
 * stack that sets their sorting order and decides which one shows its background, and this stack
 * is emptied on every scene load. The Android back key goes first to the top popup, then to the
 * current scene's own handler, then to the previous scene, and finally to an exit confirmation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evolve.Util;
using UnityEngine.Events;
using Evolve.Plugin;

public class SceneManager : MonoBehaviour
{

    /**********/
    /** シーンに紐づくデータを扱うクラス **/
    public class Scene
    {
        public delegate void BackKeyEvent();

        /// <summary>
        /// Holds a scene path plus a per-scene key-value table of ints, strings and bools, a
        /// load-wait flag and an optional back-key handler.
        /// </summary>
        private string mScenePath = string.Empty;
        private Hashtable mTable = new Hashtable();
        private bool isFinishWait;

        public Scene(string scenePath)
        {
            mScenePath = scenePath;
        }

        public event BackKeyEvent backKeyEvent;

        public string GetScenePath() { return mScenePath; }
        public void HashLog() { foreach (DictionaryEntry rec in mTable) EV_Debug.Log(rec.Key + ":" + rec.Value); }
        /// <summary>
        /// Setters add a missing key or overwrite an existing one. Getters return the default when
        /// the key is absent; a value stored under the key with another type makes the cast throw.
        /// </summary>
        public void SetIntVal(string key, int val) { if (!isKey(key)) mTable.Add(key, val); else mTable[key] = val; }
        public void SetStringVal(string key, string val) { if (!isKey(key)) mTable.Add(key, val); else mTable[key] = val; }
        public void SetBoolVal(string key, bool val) { if (!isKey(key)) mTable.Add(key, val); else mTable[key] = val; }
        public int GetIntVal(string key, int defVal) { return (isKey(key)) ? (int)mTable[key] : defVal; }
        public string GetStringVal(string key, string defVal) { return (isKey(key)) ? (string)mTable[key] : defVal; }
        public bool GetBoolVal(string key, bool defVal) { return (isKey(key)) ? (bool)mTable[key] : defVal; }
        private bool isKey(string key) { return mTable.ContainsKey(key); }

        //ロード待ちフラグのセット
        public void SetIsFinishWait(bool enabled)
        {
            // While this flag is true, LoadLevelAsync keeps the loaded scene inactive, so whoever
            // sets it must clear it to let the transition finish.
            isFinishWait = enabled;
        }
        //ロード待ちフラグの取得
        public bool GetIsFinishWait()
        {
            return this.isFinishWait;
        }

        //独自BackKeyイベントに反応する登録処理が存在するかチェック
        public bool CheckBackKeyEvent()
        { 
            return (backKeyEvent != null);
        }

        //独自BackKeyイベント処理
        public void ExecuteBackKeyEvent()
        {
            if (backKeyEvent == null)
            {
                return;
            }
            backKeyEvent();
        }
    }
    /*********/


    /**********/
    /* シングルトン */
    private static SceneManager instance;
    public static SceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SceneManager)FindObjectOfType(typeof(SceneManager));

                if (SceneManager.instance == null)
                {
                    EV_Debug.LogError(typeof(SceneManager) + "is nothing");
                }
            }
            return instance;
        }
    }
    /**********/


    /**********/
    public bool isSceneLoad { get; private set;}
    /**********/
    private Scene nowScene;
    [SerializeField]
    private GameObject loadingAnimObj;


    //シーン用のスタック(１つ戻るでは、一つスタックからpopするだけで良い＝スタック構造になっている)
    private Stack<Scene> sceneStack = new Stack<Scene>();
    //ポップアップ用のスタック(１つ戻るでは、一つスタック＝現在画面から消す,pIndexをデクリメントする)
    private Stack<CanvasPopupEntity> popupStack = new Stack<CanvasPopupEntity>();

    private void Awake()
    {
        // The initial scene is loaded with fade on in Awake, which makes it the bottom entry of
        // the scene stack.
        GoToScene(SceneConfig.SCENE_INIT, true);
        SetEventListener();
    }

    private void SetEventListener()
    {
        InputHelper input = gameObject.AddComponent<InputHelper>();
        input.onAndroidBackKeyListener += () =>
        {
            //ポップアップが開いていたら聞かずに閉じる
            if (popupStack.Count > 0)
            {
                // The top popup's own back-key handler takes priority, and the popup is hidden
                // only when it has none.
                CanvasPopupEntity currentPopup = popupStack.Peek();
                if (currentPopup.CheckBackKeyEvent())
                {
                    currentPopup.ExecuteBackKeyEvent();
                }
                else
                {
                    currentPopup.Hide(true);
                }
            }
            else
            {
                //独自登録処理
                if (nowScene.CheckBackKeyEvent())
                {
                    nowScene.ExecuteBackKeyEvent();
                }
                else
                {
                    //シーン遷移が有り得る場合
                    if (sceneStack.Count > 1)
                    {
                        GoToPrevScene();
                    }
                    else
                    {
                        //アプリを閉じる
                        CheckFinish();
                    }
                }
            }
        };
    }

    /**
     * シーン
     */
    public void GoToScene(SceneManager.Scene scene, bool fade)
    {
        EV_Debug.Log("SceneManager GoToScene() called" + sceneStack.Count);

        // A transition already in progress turns this call into a no-op; the flag is cleared only
        // at the end of LoadLevelAsync.
        if (isSceneLoad) return;
        isSceneLoad = true;

        OutputStackScene();

        //スタック追加
        sceneStack.Push(scene);

        //現在のシーン情報
        nowScene = scene;

        StartCoroutine(LoadLevelAsync(scene, fade));
    }

    /**
     * シーン
     */
    public void GoToPrevScene()
    {
        EV_Debug.Log("SceneManager GoToPrevScene() called" + sceneStack.Count);
        if (isSceneLoad) return;

        if (sceneStack.Count > 1)
        {
            isSceneLoad = true;

            //スタック削除
            sceneStack.Pop();
            // The current scene is popped, then the one below it is popped and pushed back so it
            // ends up on top. For a stack A, B, C with C on top, the result is A, B with B
            // current.
            Scene prevScene = sceneStack.Pop();

            OutputStackScene();

            //prevSceneだけはスタック追加
            sceneStack.Push(prevScene);

            //現在のシーン情報
            nowScene = prevScene;

            StartCoroutine(LoadLevelAsync(prevScene, true));
        }
    }

    /**
    * 非同期でシーン遷移
    */
    private IEnumerator LoadLevelAsync(Scene scene, bool fade)
    {

        EV_Debug.Log("SceneManager LoadLevelAsync() called");

        //ポップアップ残っていたら消す
        while (popupStack.Count > 0)
        {
            // Entries are only removed from the stack here; the popup objects themselves are not
            // hidden or closed by this loop.
            CanvasPopupEntity entity = popupStack.Pop();
            entity = null;
        }
        popupStack.Clear();

        GameObject loading = GameObject.Find("LoadingObject");
        if (loading != null && fade)
        {
            // The loading screen appears only for faded transitions when an object named
            // LoadingObject exists, followed by a half-second pause.
            loading.GetComponent<SceneLoading>().Init(scene, fade);
            //ローディングが出るまでのWait
            yield return new WaitForSeconds(0.5f);
        }

        // When fading, the resource cache is refreshed before the load starts; otherwise it is
        // refreshed only after the wait flag clears.
        if (fade)
        {
            ResourcesLoader.RefreshCache(fade);
        }
        AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.GetScenePath());
        ao.allowSceneActivation = false;

        Debug.Log(scene.GetScenePath()+" wait start");
        while (scene.GetIsFinishWait())
        {
            yield return new WaitForEndOfFrame();
        }

        if (!fade)
        {
            ResourcesLoader.RefreshCache(fade);
        }

        yield return 0;//時間をおいてやるとUnloadの時に停止する場合がある。現状はやらなくてもうごくが念のためにやっておく。
        Resources.UnloadUnusedAssets();

        // With activation disabled, async progress stops at 0.9, so this loop waits until
        // everything except activation is done.
        while (ao.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
        //ローディング終了を確認するためのWait
        yield return new WaitForSeconds(0.5f);

        Debug.Log(scene.GetScenePath() + " wait end");
        ao.allowSceneActivation = true;
        isSceneLoad = false;
    }


    /// <summary>
    /// Keeps only the current scene, so afterwards the back key no longer returns to earlier scenes
    /// and leads to the exit check instead.
    /// </summary>
    public void ClearSceneStack()
    {
        EV_Debug.Log("SceneManager ClearStack() called");
        Scene scene = this.GetNowScene();
        sceneStack.Clear();
        sceneStack.Push(scene);
    }

    public Scene GetNowScene()
    {
        return this.nowScene;
    }

    /// <summary>
    /// The top of the stack is the current scene, so the previous one is the next below it (null
    /// when there is none).
    /// </summary>
    public Scene GetPrevScene()
    {
        return sceneStack.ElementAtOrDefault(1);
    }

    private void OutputStackScene()
    {
        foreach(Scene scene in sceneStack)
        {
            EV_Debug.Log("scene name = " + scene.GetScenePath());
        }
    }

    /**
    * ポップアップの管理
    */
    public void AddPopupEntity(CanvasPopupEntity entity)
    {
        //全てのポップアップ背景を消す
        foreach (CanvasPopupEntity tempEntity in popupStack)
        {
            // Only the newest popup shows its background. When a popup closes it is removed from
            // wherever it sits in the stack, and the others keep their order because the top-first
            // enumeration is reversed before the stack is rebuilt. The new top then gets its
            // background back. Sorting order is the stack count plus 20000, so the first popup
            // gets 20000 and the third gets 20002.
            tempEntity.SetBgEnabled(false);
        }

        //終了時に、スタックを戻して背景表示を行う
        entity.onCloseListener += () =>
        {
            //閉じたポップアップ自身をスタックから外す
            popupStack = new Stack<CanvasPopupEntity>(popupStack.Where(p => p != entity).Reverse());
            //その下にポップアップがあるかチェック
            if (popupStack.Count > 0)
            {
                //next on display
                CanvasPopupEntity nextEntity = popupStack.Peek();
                //背景を表示し、操作を可能にする
                nextEntity.SetBgEnabled(true);
            }
        };

        //索引（現状20000から開始)
        entity.SetOrderInLayer(popupStack.Count + 20000);
        //スタックに追加
        popupStack.Push(entity);
    }

	public void CheckFinish(){
        // The exit confirmation appears only once the first-main-scene key exists; before that,
        // the back key on the last scene does nothing.
        if (PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE))
        {
            //終了確認のポップアップを表示する
            CanvasPopupEntity entity = PopupFactory.CreateSimpleYesNoPopup("終了確認", "アプリを終了しますか？", "終了する", () =>
            {
                //android
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android in the game scene, game data is saved first and WaitSave kills
                    // the process two seconds later. Other Android scenes kill the process at
                    // once, and other platforms call Application.Quit.
                    if (this.nowScene.GetScenePath() == SceneConfig.PATH_GAME)
                    {
                        GameObject.Find("Canvas-UI").GetComponent<GameAction>().BackKeyDataSave();
                        StartCoroutine(this.WaitSave());
                    }
                    else
                    {
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                else
                {
                    Application.Quit();
                }

            }, "キャンセル", null, false);
            entity.Show(true);
        }
    }

    private IEnumerator WaitSave()
    {
        yield return new WaitForSeconds(2);
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
