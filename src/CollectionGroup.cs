/*
 * Fills a two-tab collection screen: the item collection and the enemy book. CreateItem and
 * ChangeTabToCollection count collected items from PlayerPrefs and show the item group.
 * CreateEnemy shows the enemy group and adds one entry per enemy under enemyContents, counting
 * each enemy's unlocked forms along the way. Each path ends in updateCompRate. CreateEnemy adds
 * new children on every call, so entries pile up unless DestroyObject clears enemyContents first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using Evolve.Util;

public class CollectionGroup : MonoBehaviour
{
    [SerializeField]
    private Text compRateText;
    [SerializeField]
    private Text haveItemText;
    [SerializeField]
    private Text maxItemText;

    [SerializeField]
    private GameObject collectionGroupObj;
    [SerializeField]
    private GameObject enemyGroupObj;

    [SerializeField]
    private GameObject enemyContents;

    [SerializeField]
    private GameObject enemyInfoPrefabs;

    [SerializeField]
    private GameObject advertisePrefabs;

    //ここから本体
    public event CollectionSelect1 collectionSelect1;

    public void CreateItem()
    {
        List<MItem> m_list = DataManager.Instance.GetMItemByType(GameConstants.COLLECTION_ITEM_TYPE);

        int compCount = 0;

        enemyGroupObj.SetActive(false);
        collectionGroupObj.SetActive(true);

        foreach (MItem item in m_list)
        {
            string prefs_key = PlayerPrefsConfig.PREFS_KEY_ITEM + item.id;
            // A missing key loads as 0, and only flags 1 or 2 count as collected.
            int item_flg = PlayerPrefsUtil.LoadInt(prefs_key, 0);

            if (item_flg == 1 || item_flg == 2)
            {
                compCount++;
            }

            // Looks up an existing scene object named "item" plus the id, for example "item12",
            // rather than creating one.
            GameObject prefabsItem = GameObject.Find("item" + item.id);
            prefabsItem.GetComponent<CollectionParts>().Init(item.id, item.name, item.detail, item_flg);
            // The handler forwards the item_flg read here and ignores the first_flg it receives.
            // Each call to CreateItem adds one more handler to each part.
            prefabsItem.GetComponent<CollectionParts>().collectionSelect += delegate (int id, string name, string detail, int first_flg) {
                collectionSelect1(id, name, detail, item_flg);
            };
        }

        updateCompRate(compCount, GameConstants.MAX_COLLECTION);
    }

    //コレクションにタブを切り替える
    public void ChangeTabToCollection()
    {
        List<MItem> list = DataManager.Instance.GetMItemByType(GameConstants.COLLECTION_ITEM_TYPE);

        int count = 0;
        foreach(MItem item in list)
        {
            // Counts any item whose key exists, whatever its value, so this total can differ from
            // the flag 1 or 2 count in CreateItem.
            var flg = PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ITEM + item.id);

            if (flg)
            {
                count++;
            }
        }

        enemyGroupObj.SetActive(false);
        collectionGroupObj.SetActive(true);

        updateCompRate(count, GameConstants.MAX_COLLECTION);
    }

    //敵図鑑を生成
    public void CreateEnemy()
    {
        collectionGroupObj.SetActive(false);
        enemyGroupObj.SetActive(true);

        List<MEnemy> list = DataManager.Instance.GetEnemyMasterData();

        int compCount = 0;

        foreach (MEnemy data in list)
        {
            //広告は通常の図鑑登録タイミングの前に描画される
            if (data.id == 4)
            {
                displayAdvertise();
            }

            GameObject prefabsItem = GameObjectFactory.CreateGameObject(enemyInfoPrefabs, enemyContents);
            prefabsItem.GetComponent<EnemyParts>().Init(data.id);

            prefabsItem.GetComponent<EnemyParts>().popupEvent += delegate (int id) {
                CreateEnemyDetailPopup(id);
            };

            //フォームごとにフラグを調べて集計する
            for(int i = 1; i <= 3; i++)
            {
                var flg = PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + data.id + "_" + i);
                if (flg)
                {
                    compCount++;
                }
            }
        }

        updateCompRate(compCount, GameConstants.MAX_ENEMY_ICON);
    }

    //達成率を更新する
    private void updateCompRate(int count,int max)
    {
        // Integer division truncates, so 7 of 30 gives 700 / 30 = 23. A max of 0 throws
        // DivideByZeroException.
        compRateText.text = (count * 100 / max).ToString();
        haveItemText.text = count.ToString();
        maxItemText.text = max.ToString();
    }

    //完了後のイベント　今は特にpopup出さない
    private void CreateEnemyDetailPopup(int id)
    {
        // Opens the enemy popup for this id with an empty completion callback.
        PopupFactory.CreateEnemyPopup(
            id,
            () =>
            {
            },
            false
        );
    }

    //Destroyサブメソッド foreachで回して破棄
    public void DestroyObject()
    {
        foreach (Transform n in enemyContents.transform)
        {
            // Unity defers Destroy to the end of the frame, so the children stay in the hierarchy
            // for the rest of this frame.
            GameObject.Destroy(n.gameObject);
        }
    }

    //広告ページを描画する
    private void displayAdvertise()
    {
        GenieeManager.GenieeNativeAd nativeAd = GenieeManager.Instance.GetNativeAd();

        // Without a native ad, no ad entry is added and the enemy list builds without it.
        if(nativeAd == null)
        {
            Debug.Log("nativeAd null");
            return;
        }

        Debug.Log("nativeAd not null");

        GameObject prefabs = GameObjectFactory.CreateGameObject(advertisePrefabs, enemyContents);
        prefabs.GetComponent<AdvertiseItem>().Init(nativeAd);
    }

    //特殊な形式のdelegate
    public delegate void CollectionSelect1(
    int id, string name, string detail,int first_flg);
}
