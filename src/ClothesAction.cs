/*
 * Sets up the clothes screen. It hides the loading view, shows the header and footer, clears the
 * scene stack and shows Hikari's attack points first. Each of the three footer tabs plays the
 * button sound and calls ShowChara with its character number. ShowChara resets the AttackPoint,
 * fills it for that character and recolors the tab buttons. The Akane and Aoi tabs are made
 * inactive unless the saved flag for their default clothes item equals exactly 1.
 */
using UnityEngine;

using Evolve.Util;

/// <summary>
/// Clothes screen: shows the attack points of the character on the open tab; the Akane and Aoi
/// tabs stay inactive until their items (501, 601) are owned.
/// </summary>
public class ClothesAction : EV_Action
{
    //　キャラの攻撃力
    [SerializeField]
    private AttackPoint attackPoint;

    #region UnityMessage
    private void Start()
    {
        SetLoadingObj(false);
        SetHeaderVisible(true);
        SetFooterVisible(true);

        //　スタックをクリア
        SceneManager.Instance.ClearSceneStack();
        // Highlights the clothes entry among the footer's scene buttons.
        footer.ChangeButtonCollor(GameConstants.CLOTHES_SCENE_NUM);
        footer.SetCharaButtons();

        //　ひかりを表示
        ShowChara(GameConstants.HIKARI_NUM);

        //　各イベント登録
        SetEvent();
        footer.GetComponent<Footer>().sceneChangeEvent += () => { return; };

        //　茜・葵は呼ぶまでタブを押せない
        if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AKANE_CLOTHES_ID, 0) != 1)
        {
            footer.SetAkaneTabNotActive();
        }
        // Only a stored 1 counts as owned, so a stored 0 or 2 keeps the tab inactive.
        if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AOI_CLOTHES_ID, 0) != 1)
        {
            footer.SetAoiTabNotActive();
        }
    }
    #endregion

    #region InstanceMethod

    //　各イベント登録
    private void SetEvent()
    {
        footer.SetHikariTabClickEvent(() =>
        {
            SoundManager.Instance.PlaySE("Se/button_push");
            ShowChara(GameConstants.HIKARI_NUM);
        });
        footer.SetAkaneTabClickEvent(() =>
        {
            SoundManager.Instance.PlaySE("Se/button_push");
            ShowChara(GameConstants.AKANE_NUM);
        });
        footer.SetAoiTabClickEvent(() =>
        {
            SoundManager.Instance.PlaySE("Se/button_push");
            ShowChara(GameConstants.AOI_NUM);
        });
    }

    //　タブのキャラの攻撃力を表示
    private void ShowChara(int kind)
    {
        // ResetAttackDameges runs before AttackPointChara, so each tab switch starts from a reset
        // AttackPoint.
        attackPoint.ResetAttackDameges();
        attackPoint.AttackPointChara(kind);
        footer.ChangeCharaButtonsCollor(kind);
    }
    #endregion
}
