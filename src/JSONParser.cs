/*
 * Turns JSON text into a string-keyed dictionary and reads typed values and lists out of such
 * dictionaries. When a key is missing or holds null, the readers return fallback values instead of
 * throwing. Callers first pass the raw text to GetDictJSON, then hand the result, or a nested
 * dictionary from GetDictValDic, to the typed getters. Each scalar getter goes through CheckDict
 * and converts the value by calling its ToString and then a Parse call.
 */
using UnityEngine;
using System.Collections.Generic;

public static class JSONParser {
    /// <summary>JSON文字列をディクショナリーに変換して返す</summary>
    /// <returns>The json set.</returns>
    /// <param name="json">JSONの文字列.</param>
    public static Dictionary<string,object> GetDictJSON(string json) {
        // The cast uses as, so text whose top level is not a JSON object, such as an array, gives
        // null.
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
        return dict;
    }
    /// <summary>JSONオブジェクトの配列(class)変換</summary>
    /// <returns>対象のリスト.</returns>
    /// <param name="listDic">リストの受け取り元.</param>
    /// <param name="key">配列の入っている対象キー</param>
    /// <typeparam name="T">対象のリスト型</typeparam>
    public static List<T> GetDictList<T>(Dictionary<string, object> listDic, string key) {
        List<T> list = new List<T>();
        if(!listDic.ContainsKey(key)) {
            return list;
        }
        if (listDic[key] == null) {
            return list;
        }
        // A boolean at the key, such as false, counts as no list and yields an empty one.
        if (listDic[key].GetType() == typeof(bool)) {
            return list;
        }
        List<object> listJson = listDic[key] as List<object>;
        // Each array element must be a JSON object, because the foreach casts it to a dictionary;
        // Generic.Construct then builds one T from it.
        foreach(Dictionary<string, object> item in listJson) {
            T element = Generic.Construct<T, Dictionary<string, object>>(item);
            list.Add(element);
        }
        return list;
    }
    /// <summary>配列の取得(value) int型で返す.</summary>
    /// <returns>対象のリスト.</returns>
    /// <param name="listDic">リストの受け取り元.</param>
    /// <param name="key">配列の入っている対象キー</param>
    public static List<int> GetDictIntList(Dictionary<string, object> listDic, string key) {
        List<int> list = new List<int>();
        if (!listDic.ContainsKey(key)) {
            return list;
        }
        if (listDic[key] == null) {
            return list;
        }
        if (listDic[key].GetType() == typeof(bool)) {
            return list;
        }
        List<object> listJson = listDic[key] as List<object>;

        for(int i = 0; i < listJson.Count; i++) {
            // Each element goes through ToString and int.Parse, so a number like 1.5 fails to
            // parse and throws.
            list.Add(int.Parse(listJson[i].ToString()));
        }
        return list;
    }
    /// <summary>ディクショナリーからvalをチェックする</summary>
    /// <param name="val">バッファ.</param>
    /// <param name="key">検索するキー.</param>
    private static bool CheckDict(Dictionary<string,object> val,string key){
        // A null dictionary is logged as an error and treated like a missing key.
        if (val == null) {
            Debug.LogError("CheckDict Val Null!!");
            return false;
        }
        if (val.ContainsKey (key) && val [key] != null) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>Dictionaryから対象のvalueの整数型を得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static int GetDictValInt(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            return int.Parse (val [key].ToString ());
        }
        // A missing key or a null value gives -1, and callers cannot tell that apart from a stored
        // -1. The long and ulong getters return 0 in the same case, the float getter returns -1,
        // and the string, object and dictionary getters return null.
        return -1;
    }

    /// <summary>Dictionaryから対象のvalueの整数型を得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static long GetDictValLong(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            return long.Parse (val [key].ToString ());
        }
        return 0;
    }

    /// <summary>Dictionaryから対象のvalueのULONG型を得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static ulong GetDictValUlong(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            return ulong.Parse(val [key].ToString ());
        }
        return 0;
    }

    /// <summary>Dictionaryから対象のvalueの小数型を得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static float GetDictValFloat(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            return float.Parse(val [key].ToString ());
        }
        return -1;
    }

    /// <summary>Dictionaryから対象のvalueの文字列を得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static string GetDictValString(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            // Values that are not strings come back as their text, so a stored number 5 returns
            // "5".
            return val[key].ToString();
        }
        return null;
    }

    public static object GetDictValObject(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            return val[key];
        }
        return null;
    }

    /// <summary>Dictionaryから対象のvalueのディクショナリーを得る.</summary>
    /// <returns>取得した値.</returns>
    /// <param name="key">Key.</param>
    public static Dictionary<string,object> GetDictValDic(Dictionary<string,object> val,string key){
        if (CheckDict (val, key)) {
            // The as cast also gives null when the value exists but is not a JSON object.
            return val [key] as Dictionary<string,object>;
        }
        return null;
    }
}
