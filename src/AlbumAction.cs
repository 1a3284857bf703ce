using UnityEngine;

using Evolve.Util;

/// <summary>
/// Album screen: the collection tab shows the twelve collection items (an owned one opens its
/// popup), the enemy tab lists the enemies; the footer's album buttons switch the tabs.
/// </summary>
public class AlbumAction : EV_Action
{
    //　図鑑　コレクショングループ
    [SerializeField]
    private CollectionGroup collectionGroup;

    #region UnityMessage
    private void Start()
    {
        SetLoadingObj(false);
        SetHeaderVisible(true);
        SetFooterVisible(true);

        //　スタックをクリア
        SceneManager.Instance.ClearSceneStack();
        footer.ChangeButtonCollor(GameConstants.COLLECTION_SCENE_NUM);
        footer.SetAlbumButtons();

        //　各イベント登録
        SetEvent();
        footer.GetComponent<Footer>().sceneChangeEvent += () => { return; };

        //　コレクションの表示
        collectionGroup.CreateItem();
        footer.ChangeAlbumButtonsCollor(GameConstants.COLLECTION_TAB_NUM);
    }
    #endregion

    #region InstanceMethod

    //　各イベント登録
    private void SetEvent()
    {
        // 所持しているアイテムだけポップアップを出す
        collectionGroup.collectionSelect1 += (int id, string name, string detail, int first_flg) =>
        {
            if (first_flg == 1 || first_flg == 2)
            {
                PopupFactory.CreateCollectionPopup(id, name, detail, "閉じる", null);
            }
        };

        //　コレクションタブ
        footer.SetCollectionClickEvent(() =>
        {
            SoundManager.Instance.PlaySE("Se/button_push");
            collectionGroup.ChangeTabToCollection();
            footer.ChangeAlbumButtonsCollor(GameConstants.COLLECTION_TAB_NUM);
        });

        //　敵図鑑タブ
        footer.SetEnemyClickEvent(() =>
        {
            SoundManager.Instance.PlaySE("Se/button_push");
            collectionGroup.DestroyObject();
            collectionGroup.CreateEnemy();
            footer.ChangeAlbumButtonsCollor(GameConstants.ENEMY_TAB_NUM);
        });
    }
    #endregion
}
