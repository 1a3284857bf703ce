/*
 * Drives the item screen: Start shows the header and footer, clears the scene stack, builds the
 * item list for the saved tab and subscribes to the list's use and video events. Item counts live
 * in PlayerPrefs under "item_" plus the item id and change through itemSave, which caps them and
 * rebuilds the list. Using an Osaka or Tokyo ticket raises that city's counter, may reset the
 * other counter after a confirmation, and sets the map id when no enemy is stored. Watching a
 * reward video grants the chosen item, or a random ticket for the present entry.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

using Evolve.Util;

using UnityEngine.EventSystems;
using UnityEngine.UI;

   
public class ItemAction : EV_Action
{
    //　アイテム　アイテムグループ
    [SerializeField]
    private ItemGroup itemGroup;
    
    /// <summary>
    /// Tab index handed to itemGroup.CreateItem; it is re-read from PlayerPrefs with default 4 on
    /// every refresh.
    /// </summary>
    private int now_kind;
    
    #region UnityMessage
    private void Start()
    {
        SetLoadingObj(false);
        SetHeaderVisible(true);
        SetFooterVisible(true);
        
        //　スタックをクリア
        SceneManager.Instance.ClearSceneStack();
        footer.ChangeButtonCollor(GameConstants.ITEM_SCENE_NUM);

        now_kind = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM_TAB_NUM, 4);
        
        //　アイテムの表示
        itemGroup.CreateItem(now_kind);
        
        //　各イベント登録
        SetEvent();
        footer.GetComponent<Footer>().sceneChangeEvent += () => { return; };

        // Only the popup's callback saves 1, so the intro repeats on each Start until that
        // callback has run.
        if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE) == 0)
        {
            PopupFactory.CreateSimplePopup("ITEM画面",
                "「ITEM」画面では、動画を見るとプレゼントがもらえるよ。プレゼントでもらったチケットでほかの街の金持ちを探しに行こう♪",
                () =>
                {
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_FIRST_ITEM_SCENE, 1);
                });
        }
    }
    #endregion

    #region SetDate
    
    private void Update()
    {
    }
    #endregion

    #region InstanceMethod
    
    //　各イベント登録
    private void SetEvent()
    {
       
       // アイテム使用
        itemGroup.itemUseGroup += (string name, int type, string detail, int price, int id, int have_item) =>
        {
            itemUse(name, type, detail, price, id);
        };
        itemGroup.showVideoGroup += (string name, int type, string detail, int price, int id, int have_item) =>
        {
            ShowVideo(id);
        };
        
    }
    
    // アイテムの購入処理
    private void itemBuy(string name, int type, string detail, int price, int id)
    {
        string key = PlayerPrefsConfig.PREFS_KEY_ITEM + id;
        int have_item = PlayerPrefsUtil.LoadInt(key, 0);
        // Money is read when the popup opens, and the confirm callback checks and charges this
        // captured value. For example, 500 with price 300 saves one item and leaves 200. A
        // shortfall instead offers the present option, which goes to the item scene.
        ulong money = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY);

        PopupFactory.CreateSimpleYesNoPopup("アイテム購入", "アイテムを購入しますか？", "購入する", () =>
        {
            if (money >= (ulong)price)
            {
                itemSave(type, id, 1);
                moneySave(money, price);
            }
            else
            {
                PopupFactory.CreateSimpleYesNoPopup(StringConstants.NO_MONEY_TITLE, StringConstants.NO_MONEY_WORDS, "プレゼント",
                    () => SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_ITEM), true), "閉じる",
                    () =>
                    {
                        return;
                    });
            }
        }, "閉じる", () =>
        {
            return;
        });
    }
    
    //　アイテムの使用処理
    private void itemUse(string name, int type, string detail, int price, int id)
    {
        PopupFactory.CreateSimpleYesNoPopup("アイテム使用", "アイテムを使いますか？\n\n※金持ち撃破後に場所変更が行われます。", "使う", () =>
        {
            useItem(id, type);
        }, "閉じる", () =>
        {
            return;
        });
    }

    private void useItem(int id, int type)
    {
        // Both counters are read before any popup, and the confirm callbacks save these captured
        // values. For example, with Tokyo 3, Osaka 0 and an Osaka ticket, a warning appears and
        // "yes" stores Osaka 1 and Tokyo 0, calls itemSave with -1 and may move the map. With
        // Tokyo 0 the same happens without asking.
        int tokyoStayTimes = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 0);
        int osakaStayTimes = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, 0);

        //大阪チケットが選ばれたら
        if (id == GameConstants.OSAKA_TICKET_ID)
        {
            if (tokyoStayTimes >= 1)
            {
                PopupFactory.CreateSimpleYesNoPopup("注意！！", "大阪チケットを使用すると、東京滞在日数がリセットされますが、よろしいですか？", "はい", ()=>
                {
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, osakaStayTimes + 1);
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 0);
                    itemSave(type, id, -1);
                    CheckUpdateMapName(GameConstants.OSAKA_MAP_ID);
                }, "いいえ", ()=>
                {return;});
            }
            else
            {
                PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, osakaStayTimes + 1);
                itemSave(type, id, -1);
                CheckUpdateMapName(GameConstants.OSAKA_MAP_ID);
            }
        }

        //東京チケットが選ばれたら
        else if (id == GameConstants.TOKYO_TICKET_ID)
        {
            if (osakaStayTimes >= 1)
            {
                PopupFactory.CreateSimpleYesNoPopup("注意！！", "東京チケットを使用すると、大阪滞在日数がリセットされますが、よろしいですか？", "はい", ()=>
                {
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, tokyoStayTimes + 1);
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, 0);
                    itemSave(type, id, -1);
                    CheckUpdateMapName(GameConstants.TOKYO_MAP_ID);
                }, "いいえ", ()=>
                {return;});
            }
            else
            {
                PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, tokyoStayTimes + 1);
                itemSave(type, id, -1);
                CheckUpdateMapName(GameConstants.TOKYO_MAP_ID);
            }
        }
        
        else
        {
            // Any other item only has itemSave called with -1, with no counter or map change.
            itemSave(type, id, -1);
        }
    }
    
    private void CheckUpdateMapName(int mapId)
    {
        // A stored enemy id other than 0 leaves the map id untouched; only with 0 is mapId saved
        // and the name updated.
        int enemyId = Evolve.Util.PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID);
        if (enemyId != 0)
        {
        }
        else
        {
            PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_MAP_ID, mapId);
            UpdateMapName();
        }
    }

    private void ShowVideo(int id)
    {
        PopupFactory.CreateSimpleYesNoPopup("動画を見てアイテム獲得",
            "動画を見るとランダムでアイテムゲット",
            "動画を見る",
            () =>
            {
                print("start reward");
                // The grant happens only inside the callback passed to ShowReward.
                AppLovinManager.Instance.ShowReward( () =>
                    {
                        print("end reward");
                        int itemId = id;
                        // Only the present entry turns into a random ticket; any other id grants
                        // that same item.
                        if (id == GameConstants.PRESENT_ID)
                        {
                            itemId = randamItem();
                        }

                        var itemData = DataManager.Instance.GetMItemById(itemId);

                        PopupFactory.CreateCollectionPopup(itemId, itemData.name,
                            itemData.name + "を獲得しました。","閉じる", ()=>
                            {
                                // The item is saved only when the collection popup's callback
                                // runs; itemSave already rebuilds the list, so RefreshItemPage
                                // rebuilds it a second time.
                                itemSave(itemData.type,itemId, 1);
                                RefreshItemPage();
                            });
                    }
                );
            },
            "閉じる", () =>
            {
                return;
            });
    }
    
    private int randamItem()
    {
        // The int overload of Random.Range excludes the upper bound, so rand is 1 to 99: 1–50
        // gives Osaka (50 of 99) and 51–99 gives Tokyo (49 of 99).
        var rand = UnityEngine.Random.Range(1, 100);
        Debug.Log(rand);
        if (rand <= 50)
        {
            return GameConstants.OSAKA_TICKET_ID;
        }
        else
        {
            return GameConstants.TOKYO_TICKET_ID;
        }
    }
    
    //　所持金更新
    public void moneySave(ulong money, int price)
    {
        // Unsigned subtraction; itemBuy calls this only after checking money >= price, so that
        // path cannot wrap.
        ulong update_money = money - (ulong)price;
        PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, update_money);
    }

    public void itemSave(int type, int id, int number)
    {
        
        string key = PlayerPrefsConfig.PREFS_KEY_ITEM + id;
        int have_item = PlayerPrefsUtil.LoadInt(key, 0);
        // number is +1 or -1 here. Single-use items are capped at 99 (99 + 1 = 100 becomes 99),
        // with no floor below. Any other type is stored as 1 whatever number was passed.
        have_item += number;
        if (type == GameConstants.SINGLE_USE_ITEM_TYPE)
        {
            if (have_item >= 100) { have_item = 99; }
        }
        else
        {
            have_item = 1;
        }
        PlayerPrefsUtil.SaveInt(key, have_item);
        RefreshItemPage();
    }

    private void RefreshItemPage()
    {
        // The old list is destroyed before the new one is built from the re-read tab.
        itemGroup.DestroyObject();
        now_kind = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM_TAB_NUM, 4);
        itemGroup.CreateItem(now_kind);
    }
    #endregion
}
