/*
 * Popup that hosts a web view and reacts to string messages sent from the page. Init registers the
 * message callback, loads the URL, and leaves a scaled top margin for the popup header. On Apple
 * platforms it also injects a window.Unity.call bridge into the page. The first popup button hides
 * the popup.
 */
using UnityEngine;

public class WebViewPopupEntity : CanvasPopupEntity {

    [SerializeField]
    private WebViewObject webViewObject;

    public void Init(string title, string url)
    {
        // Ratios against a 720 × 1280 layout. Only the height ratio is used: a 1920-pixel-high
        // screen gives a top margin of floor(103 × 1.5) = 154.
        float scale_width = Screen.width / 720f;
        float scale_height = Screen.height / 1280f;

        webViewObject.Init((msg) =>
        {
            EV_Debug.Log(msg);

            // Messages match by exact text or by prefix: close destroys the popup, url: opens the
            // rest externally, goto: destroys the popup and loads the named scene, and title:
            // replaces the title. Anything else is only logged.
            if (msg.Equals("close"))
            {
                Destroy(this.gameObject);
            }
            else if (msg.StartsWith("url:"))
            {
                string url_conv = msg.Substring(4);
                Application.OpenURL(url_conv);
            } 
            else if (msg.StartsWith("goto:"))
            {
                Destroy(this.gameObject);
                string scene = msg.Substring(5);
                SceneManager.Instance.GoToScene(new SceneManager.Scene(scene), true);
            }
            else if (msg.StartsWith("title:"))
            {
                string  title_name = msg.Substring(6);
                SetTitleText(title_name, false);
            }
        }, false, null);

        webViewObject.LoadURL(url);
        webViewObject.SetMargins(0, Mathf.FloorToInt(103 * scale_height), 0, 0);
        webViewObject.SetVisibility(true);

        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
                // The injected call adds and then removes an iframe whose src uses the unity:
                // scheme with msg appended; on these platforms that is how page messages reach the
                // callback above.
                webViewObject.EvaluateJS(
                    @"window.addEventListener('load', function() {" +
                    @"    window.Unity = {" +
                    @"       call:function(msg) {" +
                    @"           var iframe = document.createElement('IFRAME');" +
                    @"           iframe.setAttribute('src', 'unity:' + msg);" +
                    @"           document.documentElement.appendChild(iframe);" +
                    @"           iframe.parentNode.removeChild(iframe);" +
                    @"           iframe = null;" +
                    @"       }" +
                    @"    }" +
                    @"}, false);");
                break;
            default:
                break;
        }

        // The passed title is set after loading, and a later title: message replaces it.
        SetTitleText(title, false);

        // This button runs Hide(true), whereas the close and goto: messages destroy the object.
        GetPopupButtonByIndex(0).button.onClick.AddListener(() =>
         {
             Hide(true);
         });
    }
}
