/*
 * Loading overlay that fades its background in or out and cycles a four-frame tips animation.
 * SetEnabled shows or hides the tips image at once and tweens the background alpha over half a
 * second through SetBgAlpha, which also hides the UI at full transparency. Update runs on its own
 * clock and swaps the tips sprite every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using Evolve;

public class SceneLoading : MonoBehaviour {

    [SerializeField]
    private GameObject UI;
    [SerializeField]
    private Image UIImage;
    [SerializeField]
    private Image tipsImage;
    SceneManager.Scene nowScene;
    [SerializeField]
    private Sprite image_1;
    [SerializeField]
    private Sprite image_2;
    [SerializeField]
    private Sprite image_3;
    [SerializeField]
    private Sprite image_4;

    private float timeElapsed;

    public float timeOut = 0.1f;

    public void Init(SceneManager.Scene scene, bool enable)
    {
        nowScene = scene;

        SetEnabled(enable);
    }

    public void SetEnabled(bool enable)
    {
        tipsImage.gameObject.SetActive(enable);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", enable ? 0f : 1f,
            "to", enable ? 1f : 0f,
            "time", .5f,
            "easetype", iTween.EaseType.easeOutCubic,
            "onUpdate", "SetBgAlpha"));
    }

    void SetBgAlpha(float a)
    {
        var c = UIImage.color;
        c.a = a;
        UIImage.color = c;
        // Only an alpha of exactly 0 hides the UI; the fade-out tween reaches that value on its
        // last update.
        UI.SetActive(a != 0);  //透明ならUIボタンタッチ不可
    }

    public void Update () {
        // Frames follow elapsed time: image_1 from 0.1, image_2 from 0.2, image_3 from 0.3, and
        // image_4 at 0.4, where the clock restarts. image_4 stays up until the count passes 0.1
        // again.
        timeElapsed +=Time.deltaTime;

        if (timeElapsed >=0.4f) {
            tipsImage.sprite = image_4;
            timeElapsed = 0;
        }
        else if (timeElapsed >=0.3f) {
            tipsImage.sprite = image_3;
        }
        else if (timeElapsed >=0.2f) {
            tipsImage.sprite = image_2;
        }
        else if (timeElapsed >=0.1f) {
            tipsImage.sprite = image_1;
        }
    }
}
