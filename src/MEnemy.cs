/*
 * One enemy row, built from a parsed JSON dictionary with the JSONParser getters. It holds the
 * enemy's name, text, place, rarity, HP range, three drop items and the two thresholds.
 */
using System.Collections.Generic;

/// <summary>
/// 敵(金持ち)マスタ
/// </summary>
public class MEnemy
{
    public int id;
    public string name;
    public string detail;
    public string place;        //出没地
    public int type;            //2:レア
    public int limit_time;      //レアの制限時間(分)
    public long minhp;          //レベル1のHP
    public long maxhp;          //レベル100のHP
    //ドロップアイテム(line_1、line_2は累積のしきい値)
    public int item_id_1;
    public int item_id_2;
    public int item_id_3;
    public int line_1;
    public int line_2;

    public MEnemy(Dictionary<string, object> data)
    {
        id = JSONParser.GetDictValInt(data, "id");
        name = JSONParser.GetDictValString(data, "name");
        detail = JSONParser.GetDictValString(data, "detail");
        place = JSONParser.GetDictValString(data, "place");
        type = JSONParser.GetDictValInt(data, "type");
        limit_time = JSONParser.GetDictValInt(data, "limit_time");
        // HP is read as long, so values above int's 2,147,483,647 fit.
        minhp = JSONParser.GetDictValLong(data, "minhp");
        maxhp = JSONParser.GetDictValLong(data, "maxhp");
        item_id_1 = JSONParser.GetDictValInt(data, "item_id_1");
        item_id_2 = JSONParser.GetDictValInt(data, "item_id_2");
        item_id_3 = JSONParser.GetDictValInt(data, "item_id_3");
        // The thresholds are read as int, unlike the HP values.
        line_1 = JSONParser.GetDictValInt(data, "line_1");
        line_2 = JSONParser.GetDictValInt(data, "line_2");
    }
}
