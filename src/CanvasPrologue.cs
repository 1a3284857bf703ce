/*
 * Plays a two-page typewriter prologue, then shows a close button. Show resets the current page
 * and starts an iTween value tween whose updates pass a growing character count to TextUpdate.
 * Meanwhile ScenarioCoroutine polls the mouse every frame: a click before TextEnd has marked the
 * page complete skips to the full page, and a click after it moves on. Only TextEnd advances
 * currentLine, so the coroutine's end check sees the count after the increment. After the last
 * page, ScenarioEnd wires and shows the close button; Close saves a prefs flag, requests ads and a
 * hint popup, and destroys this object.
 */
using Evolve;
using Evolve.Util;

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CanvasPrologue : MonoBehaviour {

    /// <summary>
    /// Each entry is one page. Its length sets both the tween target and the typing time, and
    /// TextUpdate highlights the bracketed phrase wherever it appears.
    /// </summary>
    private string[] scenarios =
    {
        "20ｘｘ年、世界は、0.01%の金持ちと99.99%の非金持ちがいる超格差社会に突入していた。\n\nそんな事態を重く見た政府は、ある驚くべき法案を成立させた。\n\n『ブラックマネー討伐法案』\n\n金持ちの中には、違法に富を築きあげているという黒い噂の金持ちたちが存在していた。\n\n調査の結果、黒と判断された金持ちたちがブラックマネーリストに載る事となった。\n\n「ブラックマネー討伐法案」とは、\nブラックマネーリストに載っている者の資産であれば巻き上げても良いというものである。",
        "そんな法案にいち早く飛びついたのが、JKである。\n\nJKはお金はないが、ファッションにメイクと、とにかくお金が必要だった。\n\nJKたちの間では、\n「お金がないから金持ち探してくる」\nと言って、金持ちを探しに行く事が大流行！\n\nそしてココにも、\n「お金がないから金持ち探してくる」\nと、金持ちを探し始めたJKがいた。",
    };

    private const float TEXT_SPEED = 1f; //文字速度
    private const float TEXT_SPEED_STRING = 0.1f;  //文字数毎の文字速度
    /// <summary>
    /// Pause after a click before the coroutine polls again, used both after a skip and before the
    /// next page starts.
    /// </summary>
    private float completeLineDelay = COMPLETE_LINE_DELAY; //完了延長
    private const float COMPLETE_LINE_DELAY = 0.3f; //完了延長

    [SerializeField]
    private GameObject nextButtonObj; //マウスアイコン
    [SerializeField]
    private GameObject nextButtonText;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private GameObject closeButtonObj;
    [SerializeField]
    private Text lineText;

    private float textSpeed;

    private int currentLine;
    private string currentText = string.Empty;

    /// <summary>
    /// Set by TextEnd and cleared by Initialize; it decides whether a click skips the typing or
    /// advances to the next page.
    /// </summary>
    private bool isCompleteLine;

    void Start()
    {
        Show();
    }

    private void Show()
    {
        Initialize(); //初期化
        StartCoroutine( ScenarioCoroutine());
    }

    private void Initialize()
    {
        //フラグと変数の初期化
        isCompleteLine  = false;
        lineText.text   = string.Empty;
        currentText     = scenarios[currentLine];
        // Typing time grows with page length: a 50-character page gets 1 + 50 × 0.1 = 6 seconds.
        textSpeed       = TEXT_SPEED + currentText.Length * TEXT_SPEED_STRING;

        LineUpdate();   //テキスト開始
    }

    private IEnumerator ScenarioCoroutine() {
        //テキストが全部表示されるか、タッチされるまでループ
        while(true) {
            yield return null;
            // GetMouseButton is true on every frame the button is held, not just the first, so the
            // waits below are what keep one held press from acting twice in a row.
            if (isCompleteLine && Input.GetMouseButton(0)) {
                nextButtonObj.SetActive(false);
                yield return new WaitForSeconds(completeLineDelay);

                //終了
                if (currentLine > scenarios.Length - 1) {
                    ScenarioEnd();
                    break;// 無限ループから抜け出し
                }

                Initialize(); //初期化
            }
            else if (!isCompleteLine && Input.GetMouseButton(0)) { //スキップ
                //中止して全文表示
                iTween.Stop();
                TextUpdate(currentText.Length);
                TextEnd();
                yield return new WaitForSeconds(completeLineDelay);
            }
        }
    }

    private void LineUpdate()
    {
        //テキストをループ
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", currentText.Length,
            "time", textSpeed,
            "delay", 0.01f,
            "onupdate", "TextUpdate",
            "oncompletetarget", gameObject,
            "oncomplete", "TextEnd"
            )
        );
    }

    private void TextUpdate(int charCount)
    {
        string targetText = currentText.Substring(0, charCount);

        if (!targetText.Contains("『")) {
            lineText.text = targetText;
        }
        else {

            string before = null;
            string after = null;

            string black = "『ブラックマネー討伐法案』";

            // Finds the longest prefix of the phrase present in the typed text, so the highlight
            // grows as it is typed. With only 『ブラック shown, endIndex 5 matches and just that part
            // is wrapped.
            for (int endIndex = black.Length; endIndex > 0; endIndex--) {
                if (targetText.Contains(black.Substring(0, endIndex))) {
                    before = black.Substring(0, endIndex);
                    // Swaps the brackets for 「 」 and wraps the match in color and size tags, which
                    // lineText renders only with rich text enabled.
                    after = "<color=yellow><size=40>" + black.Substring(0, endIndex).Replace("『", "「").Replace("』", "」") + "</size></color>";
                    break;
                }
            };

            if (before != null) {
                lineText.text = targetText.Replace(before, after);
            }
            else {
                lineText.text = targetText;
            }
        }
    }

    private void TextEnd()
    {
        Debug.Log("表示完了");

        // Shows the next icon and starts its alpha tween and its label's, then marks the page
        // complete. currentLine moves here, not when the next page starts.
        nextButtonObj.SetActive(true);
        nextButtonObj.GetComponent<Evolve.UI.ImageTweenAlpha>().Init(0.5f, Evolve.UI.ImageTweenAlpha.TWEEN_TYPE.GRADUALLY, true);
        nextButtonText.GetComponent<Evolve.UI.ImageTweenAlpha>().Init(0.5f, Evolve.UI.ImageTweenAlpha.TWEEN_TYPE.GRADUALLY, true);
        isCompleteLine  = true;
        currentLine++;
    }

    private void ScenarioEnd()
    {
        Debug.Log("プロローグ終了");

        // Adds a listener each time it runs; it runs once, because the coroutine breaks right
        // after calling it.
        closeButton.onClick.AddListener(() => {
            SoundManager.Instance.PlaySE("Se/button_push");
            Close();
        });
        closeButtonObj.SetActive(true);
    }

    protected void Close() {
        PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE, 1);
        GenieeManager.Instance.ShowFooterBannerAd();
        GenieeManager.Instance.LoadNativeAd();
        PopupFactory.CreateSimplePopup(string.Empty,"「金持ちを探しに行く」を選択して、金持ちを探しに行こう♪", () => { }, false);
        Destroy(this.gameObject);
    }
}
