/*
 * One title row, built from a parsed JSON dictionary. money is read as ulong to hold very large
 * thresholds.
 */
using System.Collections.Generic;

/// <summary>
/// ステータス(称号)マスタ。所持金がmoney以上でその称号になる
/// </summary>
public class MStatus
{
    public int id;
    public string name;
    public ulong money;

    public MStatus(Dictionary<string, object> data)
    {
        id = JSONParser.GetDictValInt(data, "id");
        name = JSONParser.GetDictValString(data, "name");
        money = JSONParser.GetDictValUlong(data, "money");
    }
}
