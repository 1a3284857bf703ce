/*
 * One map row, built from a parsed JSON dictionary: its name, four candidate enemy ids and three
 * thresholds.
 */
using System.Collections.Generic;

/// <summary>
/// マップマスタ
/// </summary>
public class MMap
{
    public int id;
    public string name;
    //出現する敵(line_1～line_3は累積のしきい値、それより上はenemy_id_4)
    public int enemy_id_1;
    public int enemy_id_2;
    public int enemy_id_3;
    public int enemy_id_4;
    public int line_1;
    public int line_2;
    public int line_3;

    /// <summary>
    /// Every value except name is read as int, so enemy ids and thresholds share the int range.
    /// </summary>
    public MMap(Dictionary<string, object> data)
    {
        id = JSONParser.GetDictValInt(data, "id");
        name = JSONParser.GetDictValString(data, "name");
        enemy_id_1 = JSONParser.GetDictValInt(data, "enemy_id_1");
        enemy_id_2 = JSONParser.GetDictValInt(data, "enemy_id_2");
        enemy_id_3 = JSONParser.GetDictValInt(data, "enemy_id_3");
        enemy_id_4 = JSONParser.GetDictValInt(data, "enemy_id_4");
        line_1 = JSONParser.GetDictValInt(data, "line_1");
        line_2 = JSONParser.GetDictValInt(data, "line_2");
        line_3 = JSONParser.GetDictValInt(data, "line_3");
    }
}
