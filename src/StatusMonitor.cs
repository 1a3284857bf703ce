/*
 * Keeps an on-screen readout, kept across scenes, of Mono and Unity memory use, frames per second
 * and the resource cache count. Update counts frames every frame. In UGUI mode it then creates the
 * canvas from its prefab on first use and refreshes the canvas text. In GUI mode OnGUI draws the
 * same text with immediate-mode layout instead. Memory is read from the profiler in bytes and
 * divided by 1024 twice to show megabytes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;
using Evolve.Util;

public class StatusMonitor : MonoBehaviour
{

    public enum DrawType
    {
        NONE,
        GUI,
        UGUI,
    }

    public DrawType type = DrawType.GUI;

    public bool enable { get; private set; }

    private float UseMonoMemory;

    private float MaxMonoMemory;

    private float UseUnityMemory;

    private float MaxUnityMemory;

    private int FrameCount;
    private float FrameTime;
    private float FrameRate;

    [SerializeField]
    private GameObject canvasPrefab;
    private GameObject canvas;
    private Text logText;

    private static StatusMonitor instance;
    public static StatusMonitor Instance
    {
        get
        {
            // The instance is found by a scene search on first access and stays null if no monitor
            // exists.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(StatusMonitor)) as StatusMonitor;
            }

            return instance;
        }
    }


    void Awake()
    {
        enable = false;
        // The monitor survives scene loads, and the UGUI canvas is kept the same way below.
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        setFrameRate();

        if (type != DrawType.UGUI) return;
        if (canvas == null)
        {
            canvas = GameObjectFactory.CreateGameObject(canvasPrefab, null);
            // The prefab must have a direct child named Text that holds a Text component.
            GameObject logObj = canvas.transform.FindChild("Text").gameObject;
            logText = logObj.GetComponent<Text>();
            DontDestroyOnLoad(canvas);
        }
        OnUgui();
    }

    /// <summary>
    /// メモリの最大出力を取得
    /// </summary>
    public void setMaxMemory()
    {
        //メモリ(MONO)
        MaxMonoMemory = (float)Profiler.GetMonoHeapSize() / 1024f / 1024f;

        //メモリ(Unity)
        MaxUnityMemory = (float)Profiler.GetTotalReservedMemory() / 1024f / 1024f;
    }

    /// <summary>
    /// メモリの現在値を取得
    /// </summary>
    public void setUseMemory()
    {
        //メモリ(MONO)
        UseMonoMemory = (float)Profiler.GetMonoUsedSize() / 1024f / 1024f;

        //メモリ(Unity)
        UseUnityMemory = (float)Profiler.usedHeapSize / 1024f / 1024f;
    }

    /// <summary>
    /// フレームレートの取得
    /// </summary>
    public void setFrameRate()
    {
        FrameTime += Time.deltaTime;
        FrameCount++;
        // Frames are counted until at least one second has built up. For example, 60 frames of
        // 1/60 s give a FrameRate of 60, and any time past one second is dropped when the counters
        // reset.
        if (1 <= FrameTime)
        {
            FrameRate = FrameCount;
            FrameCount = 0;
            FrameTime = 0;
        }
    }

    public void SetEnable(bool enable)
    {
        this.enable = enable;

    }

    void OnGUI()
    {
        // This path checks only type, not enable, and refreshes only current usage; the maximum
        // values come from setMaxMemory.
        if (type != DrawType.GUI) return;
        //リアルタイムデータ取得
        setUseMemory();

        //テキスト
        string text = SetText();

        //表示
        GUILayout.BeginArea(new Rect(15, Screen.height / 2 - 30, Screen.width, Screen.height));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUI.contentColor = Color.cyan;
        GUILayout.Label(text, GUILayout.Width(Screen.width));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    private void OnUgui()
    {
        // Canvas visibility follows enable, which is set through SetEnable; the data is still
        // refreshed while the canvas is hidden.
        canvas.SetActive(enable);

        //リアルタイムデータ取得
        setUseMemory();
        setMaxMemory();

        //テキスト
        logText.text = SetText();
    }

    private string SetText()
    {
        string text = string.Empty;
        text += "MonoMemory : " + UseMonoMemory.ToString("0.000") + "/" + MaxMonoMemory.ToString("0.000") + " (MB)\n";
        text += "UnityMemory : " + UseUnityMemory.ToString("0.000") + "/" + MaxUnityMemory.ToString("0.000") + " (MB)\n";
        text += "UpdateFps : " + FrameRate.ToString("0.0") + "\n";
        text += "CacheNum : " + ResourcesLoader.GetCount();
        return text;
    }
}
