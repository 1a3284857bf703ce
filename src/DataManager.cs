/*
 * Holds the master tables read from the Data/master TextAsset in Resources. On the first Instance
 * access the singleton is created, and LoadMaster parses the JSON into item, enemy, map, character
 * and status lists under the HttpConfig result keys. Lookups by id return the first match, or null
 * when none matches. FindAll lookups and the enemy and status getters return new lists, so callers
 * can add to them without changing the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスタデータの管理。初回アクセス時にResourcesのマスタ(JSON)を読み込む
/// </summary>
public class DataManager
{
    private const string MASTER_PATH = "Data/master";

    /**********/
    /* シングルトン */
    private static DataManager instance;
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
                // LoadMaster runs only when the instance is first made, so the asset is parsed
                // once per run.
                instance.LoadMaster();
            }
            return instance;
        }
    }
    /*********/

    private List<MItem> itemList;
    private List<MEnemy> enemyList;
    private List<MMap> mapList;
    private List<MChara> charaList;
    private List<MStatus> statusList;

    private string pushToken;

    private void LoadMaster()
    {
        // The asset must exist; a missing one leaves text null, and the next line throws.
        TextAsset text = Resources.Load(MASTER_PATH) as TextAsset;
        Dictionary<string, object> master = JSONParser.GetDictJSON(text.text);

        itemList = JSONParser.GetDictList<MItem>(master, HttpConfig.RESULT_KEY_M_ITEM);
        enemyList = JSONParser.GetDictList<MEnemy>(master, HttpConfig.RESULT_KEY_M_ENEMY);
        mapList = JSONParser.GetDictList<MMap>(master, HttpConfig.RESULT_KEY_M_MAP);
        charaList = JSONParser.GetDictList<MChara>(master, HttpConfig.RESULT_KEY_M_CHARA);
        statusList = JSONParser.GetDictList<MStatus>(master, HttpConfig.RESULT_KEY_M_STATUS);
    }

    #region アイテム
    public MItem GetMItemById(int id)
    {
        // Find returns null when no item has the id, so callers must check the result.
        return itemList.Find(item => item.id == id);
    }

    public List<MItem> GetMItemByType(int type)
    {
        return itemList.FindAll(item => item.type == type);
    }

    public List<MItem> GetMItemByKind(int kind)
    {
        return itemList.FindAll(item => item.kind == kind);
    }
    #endregion

    #region 敵
    public MEnemy GetMEnemyById(int id)
    {
        return enemyList.Find(enemy => enemy.id == id);
    }

    public List<MEnemy> GetEnemyMasterData()
    {
        // Returns a copy, so adding or removing entries does not touch the cached list.
        return new List<MEnemy>(enemyList);
    }
    #endregion

    #region マップ
    public MMap GetMMapById(int id)
    {
        return mapList.Find(map => map.id == id);
    }
    #endregion

    #region キャラ
    //呼び出し側で追加するので毎回新しいリストを返す
    public List<MChara> GetMCharaByCharaType(int charaType)
    {
        return charaList.FindAll(chara => chara.chara_type == charaType);
    }
    #endregion

    #region ステータス
    public List<MStatus> GetStatusMasterData()
    {
        return new List<MStatus>(statusList);
    }

    public MStatus GetMStatusById(int id)
    {
        return statusList.Find(status => status.id == id);
    }
    #endregion

    //プッシュ通知のデバイストークンを保持
    public void SetPushToken(string token)
    {
        pushToken = token;
    }

    //アセットバンドル名(ダウンロードコンテンツのマスタは無いのでキーがそのまま名前)
    public string GetMDownloadContentNameByKey(string key)
    {
        return key;
    }
}
