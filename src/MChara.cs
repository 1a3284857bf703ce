/*
 * One character attack row, built from a parsed JSON dictionary. min_point and max_point hold the
 * level-1 and level-100 values for one character and one attack kind.
 */
using System.Collections.Generic;

/// <summary>
/// キャラの攻撃力マスタ
/// </summary>
public class MChara
{
    public int id;
    public int chara_type;  //0:ヒカリ 1:アカネ 2:アオイ
    public int kind;        //0:オート 1:タップ 2:スキル
    public long min_point;  //レベル1の値
    public long max_point;  //レベル100の値

    public MChara(Dictionary<string, object> data)
    {
        id = JSONParser.GetDictValInt(data, "id");
        chara_type = JSONParser.GetDictValInt(data, "chara_type");
        kind = JSONParser.GetDictValInt(data, "kind");
        min_point = JSONParser.GetDictValLong(data, "min_point");
        max_point = JSONParser.GetDictValLong(data, "max_point");
    }
}
