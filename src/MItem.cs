/*
 * One item row, built from a parsed JSON dictionary: id, texts, type, the tab kind it shows under,
 * and an int price.
 */
using System.Collections.Generic;

/// <summary>
/// アイテムマスタ
/// </summary>
public class MItem
{
    public int id;
    public string name;
    public string sub_title;
    public string detail;
    public int type;    //GameConstants.*_ITEM_TYPE
    public int kind;    //表示するアイテムタブ
    public int price;

    public MItem(Dictionary<string, object> data)
    {
        id = JSONParser.GetDictValInt(data, "id");
        name = JSONParser.GetDictValString(data, "name");
        sub_title = JSONParser.GetDictValString(data, "sub_title");
        detail = JSONParser.GetDictValString(data, "detail");
        type = JSONParser.GetDictValInt(data, "type");
        kind = JSONParser.GetDictValInt(data, "kind");
        // price is an int, so it can be passed directly to EV_Action.ReplaceMoneyText, which takes
        // an int.
        price = JSONParser.GetDictValInt(data, "price");
    }
}
