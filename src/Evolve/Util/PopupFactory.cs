/*
 * Builds popup windows from prefabs under ResourcesConfig.PREFAB_PATH. The Make methods create the
 * prefab through GameObjectFactory, take its CanvasPopupEntity and enable its Canvas, but do not
 * call Show. The Create methods build on a Make method: they set the text, add buttons and then
 * call Show(true). Most of their button callbacks hide the popup, play a sound effect and then run
 * the caller's action if it is not null. Error popups look up ErrorConfig by error code to choose
 * what the OK and NG buttons do.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evolve.Util
{
    /// <summary>
    /// ポップアップを作る工場みたいなやつ
    /// </summary>
    public class PopupFactory : MonoBehaviour
    {
        #region -- 生成 -- 

        /// <summary>
        /// These path strings are built once, when the type is initialized, by joining the shared
        /// prefab prefix and a fixed subpath.
        /// </summary>
        [SerializeField]
        private static string popupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Canvas-Popup";
        [SerializeField]
        private static string simplepopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Canvas-SimplePopup";
        [SerializeField]
        private static string collectionPopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Collection-Popup";
        [SerializeField]
        private static string resultPopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Result-Popup";
        [SerializeField]
        private static string enemyPopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Enemy-Popup";
        [SerializeField]
        private static string snsPopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/SNS-Popup";
        [SerializeField]
        private static string purchasePopupWindowPath = ResourcesConfig.PREFAB_PATH + "Common/Canvas-PurchasePopup";

        /// <summary>
        /// ポップアップウインドウを作る
        /// </summary>
        public static CanvasPopupEntity MakePopupWindow()
        {
            // The popup is created with a null parent, and its Canvas is enabled here; callers
            // still have to fill it in and call Show.
            GameObject popupObj = GameObjectFactory.CreateGameObject(popupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }

        /// <summary>
        /// ポップアップウインドウ簡易版を作る
        /// </summary>
        public static CanvasPopupEntity MakeSimplePopupWindow()
        {
            GameObject popupObj = GameObjectFactory.CreateGameObject(simplepopupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }
        /// <summary>
        /// ポップアップウインドウ回収用を作る
        /// </summary>
        public static CanvasPopupEntity MakeCollectionPopupWindow()
        {
            GameObject popupObj = GameObjectFactory.CreateGameObject(collectionPopupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }
        /// <summary>
        /// ポップアップウインドウ戦闘結果を作る
        /// </summary>
        public static CanvasPopupEntity MakeResultPopupWindow()
        {
            GameObject popupObj = GameObjectFactory.CreateGameObject(resultPopupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }

        /// <summary>
        /// ポップアップウインドウ図鑑用を作る
        /// </summary>
        public static CanvasPopupEntity MakeEnemyPopupWindow()
        {
            GameObject popupObj = GameObjectFactory.CreateGameObject(enemyPopupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }

        /// <summary>
        /// SNSポップアップウインドウを作る
        /// </summary>
        public static CanvasPopupEntity SnsPopupWindow()
        {
            GameObject popupObj = GameObjectFactory.CreateGameObject(snsPopupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }

        public static CanvasPopupEntity MakeRetryPopupWindow(UnityEngine.Events.UnityAction buttonAction)
        {
            // The retry popup uses the standard prefab, fills in the connection-error text itself,
            // and, like the other Make methods, is not shown here.
            GameObject popupObj = GameObjectFactory.CreateGameObject(popupWindowPath, null);
            CanvasPopupEntity entity = popupObj.GetComponent<CanvasPopupEntity>();

            entity.SetTitleText(StringConstants.POPUP_CONNECT_ERROR_TITLE, false);
            entity.SetDetailText(StringConstants.POPUP_CONNECT_ERROR_DETAIL, false);
            // The button runs buttonAction before hiding, and buttonAction is invoked without a
            // null check, so it must be supplied.
            entity.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, StringConstants.POPUP_COMMON_BUTTON_RETRY, () => { buttonAction.Invoke(); entity.Hide(true); });

            // The back key calls ClickOkEvent on the entity and then hides the popup.
            entity.backKeyEvent += () => { entity.ClickOkEvent(); entity.Hide(true); };//バックキーイベント設定
            
            popupObj.GetComponent<Canvas>().enabled = true;
            return entity;
        }
        /// <summary>
        /// ポップアップウインドウを作る
        /// </summary>
        public static CanvasPopupEntity MakePopupWindow(GameObject popupWindow)
        {
            // Takes a popup object that already exists instead of instantiating one, and only
            // enables its Canvas and returns its entity.
            CanvasPopupEntity entity = popupWindow.GetComponent<CanvasPopupEntity>();
            popupWindow.GetComponent<Canvas>().enabled = true;
            return entity;
        }

        /// <summary>
        /// エラーポップアップを作る
        /// </summary>
        public static CanvasPopupEntity MakeErrorPopupWindow(int errorCode, UnityEngine.Events.UnityAction retryAction = null)
        {
            // The message text comes from the ErrorConfig entry for errorCode; the title and OK
            // label are fixed constants.
            ErrorConfig config = ErrorConfig.GetError(errorCode);

            return MakeErrorPopupWindow(errorCode, StringConstants.POPUP_ERROR_TITLE, config.msg, StringConstants.POPUP_COMMON_BUTTON_OK, retryAction);
        }

        /// <summary>
        /// エラーポップアップを作る
        /// </summary>
        private static CanvasPopupEntity MakeErrorPopupWindow(int errorCode, string titleText, string detailText, string okButtonText, UnityEngine.Events.UnityAction retryAction)
        {
            // Uses MakePopupWindow, so the standard prefab is created and its Canvas enabled, but
            // Show is not called.
            CanvasPopupEntity entity = MakePopupWindow();

            // The code is appended to the detail text; for example, code 404 adds
            // POPUP_ERRORCODE_TEXT followed by "404".
            string errorCodeText = StringConstants.POPUP_ERRORCODE_TEXT + errorCode;

            entity.SetTitleText(titleText, false);
            entity.SetDetailText(detailText + errorCodeText, false);
            SetErrorPopEvent(entity, errorCode, retryAction);

            // Unlike the retry popup, the back key here only calls ClickOkEvent, with no Hide
            // after it.
            entity.backKeyEvent += () => { entity.ClickOkEvent(); };//バックキーイベント設定

            return entity;
        }

        private static void SetErrorPopEvent(CanvasPopupEntity entity, int errorCode, UnityEngine.Events.UnityAction retryAction)
        {
            // The config is looked up again by code, and its okEvent and ngEvent fill the OK and
            // NG button slots separately.
            ErrorConfig config = ErrorConfig.GetError(errorCode);

            SetErrorPopupButtonEvent(entity, config.okEvent, CanvasPopupEntity.PopupButton.ButtonType.OK, retryAction);
            SetErrorPopupButtonEvent(entity, config.ngEvent, CanvasPopupEntity.PopupButton.ButtonType.NG, retryAction);
        }

        private static void SetErrorPopupButtonEvent(CanvasPopupEntity entity, ErrorConfig.BUTTON_EVENT buttonEvent, CanvasPopupEntity.PopupButton.ButtonType buttonType, UnityEngine.Events.UnityAction retryAction)
        {
            // NONE adds no button, so an entry with NONE in both slots gets no buttons.
            switch (buttonEvent)
            {
                case ErrorConfig.BUTTON_EVENT.NONE:
                    break;
                case ErrorConfig.BUTTON_EVENT.RETRY:
                    // Retry checks retryAction for null here, so error popups can be made without
                    // one and the button then only hides the popup.
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_RETRY, () => { if (retryAction != null) retryAction.Invoke(); entity.Hide(true); });
                    break;
                case ErrorConfig.BUTTON_EVENT.CLOSE:
                // CLOSE and any value not listed fall back to an OK-labelled button that only
                // hides the popup.
                default:
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_OK, () => { entity.Hide(true); });
                    break;
                case ErrorConfig.BUTTON_EVENT.GOTO_TITLE:
                    // The scene-change buttons do not hide the popup; they only ask SceneManager
                    // to switch scenes.
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_TITLE, () => { SceneManager.Instance.GoToScene(SceneConfig.SCENE_TITIE, false); });
                    break;
                case ErrorConfig.BUTTON_EVENT.GOTO_MYPAGE:
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_OK, () => { SceneManager.Instance.GoToScene(SceneConfig.SCENE_MYPAGE, false); });
                    break;
                case ErrorConfig.BUTTON_EVENT.GOTO_PREV:
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_BACK, () => { SceneManager.Instance.GoToPrevScene(); });
                    break;
                case ErrorConfig.BUTTON_EVENT.GOTO_APPSTORE:
                    // Opens the store URL and then goes to the title scene.
                    entity.CreatePopupButton(buttonType, StringConstants.POPUP_COMMON_BUTTON_OK, () => { Application.OpenURL(BaseConfig.APP_ANDROID_STORE_URL); SceneManager.Instance.GoToScene(SceneConfig.SCENE_TITIE, false); });
                    break;
            }
        }

        #endregion -- 生成 -- 

        #region -- 任意生成 -- 

        /// <summary>
        /// 確認用ポップアップを生成
        /// </summary>
        public static CanvasPopupEntity CreateOkPopup(string title, string detail, string okText, UnityEngine.Events.UnityAction okAction, bool isRichText = false)
        {
            // Like the other Create methods, this adds its buttons and then calls Show(true)
            // before returning the entity.
            CanvasPopupEntity canvas = PopupFactory.MakePopupWindow();

            canvas.SetTitleText(title, false);
            canvas.SetDetailText(detail, false);

            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, okText, () =>
            {

                // The button hides the popup, plays the push sound and then runs okAction; a null
                // okAction is skipped.
                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/button_push");

                if (okAction != null)
                    okAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }
        public static CanvasPopupEntity CreateYesNoPopup(int money, int price, int have_item, string title, string detail, string okText, UnityEngine.Events.UnityAction okAction, string ngText, UnityEngine.Events.UnityAction ngAction, bool isRichText = false)
        {
            // Uses the standard prefab; OK plays the push sound and NG plays the cancel sound
            // before their actions run.
            CanvasPopupEntity canvas = PopupFactory.MakePopupWindow();

            canvas.SetTitleText(title, false);
            canvas.SetDetailText(detail, false);


            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, okText, () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/button_push");

                if (okAction != null)
                    okAction();

            });

            // The NG slot takes the cancel action, which is skipped when ngAction is null.
            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NG, ngText, () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (ngAction != null)
                    ngAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }
        /// <summary>
        /// 確認用ポップアップを生成（シンプル）
        /// </summary>
        public static CanvasPopupEntity CreateSimpleYesNoPopup(string title, string detail, string okText, UnityEngine.Events.UnityAction okAction, string ngText, UnityEngine.Events.UnityAction ngAction, bool isRichText = false)
        {
            // Uses the simple prefab, and the second button goes in the NORMAL slot instead of NG.
            CanvasPopupEntity canvas = PopupFactory.MakeSimplePopupWindow();

            canvas.SetTitleText(title, false);
            canvas.SetDetailText(detail, false);

            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, okText, () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/button_push");

                if (okAction != null)
                    okAction();

            });

            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, ngText, () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (ngAction != null)
                    ngAction();

            });


            canvas.Show(true);
            return canvas;
        }

        /// <summary>
        /// 確認用ポップアップを生成（シンプル）
        /// </summary>
        public static CanvasPopupEntity CreateSimplePopup(string title, string detail, UnityEngine.Events.UnityAction okAction, bool isRichText = false)
        {
            CanvasPopupEntity canvas = PopupFactory.MakeSimplePopupWindow();

            canvas.SetTitleText(title, false);
            canvas.SetDetailText(detail, false);

            // The single button has a fixed label and the cancel sound, but it still runs okAction
            // after hiding.
            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, "閉じる", () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (okAction != null)
                    okAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }

        /// <summary>
        /// 回収図鑑用のポップアップを生成
        /// </summary>
        public static CanvasPopupEntity CreateCollectionPopup(int id, string title, string detail, string okText, UnityEngine.Events.UnityAction backAction, bool isRichText = false)
        {
            // Uses the collection prefab, which adds an item image to the title and detail text.
            CanvasPopupEntity canvas = PopupFactory.MakeCollectionPopupWindow();

            canvas.SetTitleText(title, false);
            canvas.SetDetailText(detail, false);
            // The item image is chosen by the id passed in.
            canvas.SetItemImage(id);

            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, okText, () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (backAction != null)
                    backAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }

        /// <summary>
        /// 戦闘結果ポップアップを生成
        /// </summary>
        public static CanvasPopupEntity CreateResultPopup(MEnemy enemy, string time, long money, int enemylevel, UnityEngine.Events.UnityAction okAction, UnityEngine.Events.UnityAction ngAction, bool isRichText = false)
        {
            CanvasPopupEntity canvas = PopupFactory.MakeResultPopupWindow();

            // The title is built from the enemy's name, and the level is shown from enemylevel.
            canvas.SetTitleText(enemy.name + "　を撃破！！ ", false);
            canvas.SetLevelText(enemylevel, false);

            // The image is picked by enemy id plus the "_3" suffix; the encyclopedia popup uses
            // "_1" for the same id.
            canvas.SetEnemyImage(enemy.id, "_3");

            canvas.SetTimeText(time);
            canvas.SetMoneyText(money.ToString());

            // The share button goes in the OK slot and the close button in the NORMAL slot, each
            // with its own sound effect.
            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, "シェア", () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/button_push");

                if (okAction != null)
                    okAction();

            });

            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, "閉じる", () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (ngAction != null)
                    ngAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }

        /// <summary>
        /// 図鑑用のポップアップを生成
        /// </summary>
        public static CanvasPopupEntity CreateEnemyPopup(int id, UnityEngine.Events.UnityAction backAction, bool isRichText = false)
        {
            CanvasPopupEntity canvas = PopupFactory.MakeEnemyPopupWindow();

            // The enemy's name, detail, place and drop item ids are all taken from this master
            // record.
            MEnemy enemy = DataManager.Instance.GetMEnemyById(id);
            canvas.SetTitleText(enemy.name, false);
            canvas.SetDetailText(enemy.detail, false);

            canvas.SetEnemyImage(id, "_1");

            // The level is read from the key PREFS_KEY_LEVEL_OF_ENEMY plus the id; for example, id
            // 12 reads the prefix followed by "12" and falls back to 1 if it was never saved.
            canvas.SetLevelText(PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + id, 1), false);

            canvas.SetEnemyPlaceText(enemy.place);

            canvas.SetDropItemImage(enemy.item_id_1,enemy.item_id_2,enemy.item_id_3);


            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, "閉じる", () =>
            {

                canvas.Hide(true);

                SoundManager.Instance.PlaySE("Se/cancel");

                if (backAction != null)
                    backAction();

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }

        /// <summary>
        /// SNSポップアップを生成
        /// </summary>
        public static CanvasPopupEntity SnsPopup(string detail, UnityEngine.Events.UnityAction snsAction, UnityEngine.Events.UnityAction backAction, Sprite result, bool isRichText = false)
        {
            CanvasPopupEntity canvas = PopupFactory.SnsPopupWindow();

            // The SNS buttons run snsAction and then play the push sound without hiding the popup;
            // snsAction is invoked without a null check.
            canvas.SetSnsButtons(() =>
            {

                snsAction();

                SoundManager.Instance.PlaySE("Se/button_push");

            }, result);

            canvas.SetDetailText(detail, false);


            // The close button hides the popup, runs backAction and only then plays the cancel
            // sound; backAction has no null check, so it must be supplied.
            canvas.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, "閉じる", () =>
            {

                canvas.Hide(true);

                backAction();

                SoundManager.Instance.PlaySE("Se/cancel");

            });


            // ウインドウのポップアップ
            canvas.Show(true);
            return canvas;
        }
        #endregion -- 任意生成 -- 
    }
}
