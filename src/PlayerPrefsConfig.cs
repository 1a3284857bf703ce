/*
 * Central list of PlayerPrefs key names, so every reader and writer of a setting uses the same
 * string. Keys ending in an underscore are prefixes: callers append an id or version code, as
 * ItemAction does with "item_" and BaseConfig with "tu_". The nested PUSH class gathers push tag
 * key names and an array that lists them.
 */
using UnityEngine;

//PlayerPrefsに対する命令をここに記述してください

public static class PlayerPrefsConfig
{
    public static readonly string PREFS_KEY_VOL_BGM = "vol_bgm";
    public static readonly string PREFS_KEY_VOL_SE = "vol_se";
    public static readonly string PREFS_KEY_VOL_VOICE = "vol_voice";
    public static readonly string PREFS_KEY_MUTE_BGM = "mute_bgm";
    public static readonly string PREFS_KEY_MUTE_SE = "mute_se";
    public static readonly string PREFS_KEY_MUTE_VOICE = "mute_voice";
    
    //iAPPurchaseに渡すのに必要
    //端末固有のIDを格納する。リセットするとリストア時に困るので注意
    public static readonly string PREFS_KEY_UUID = "uuid";
    //iAPで使う商品識別IDを格納
    public static readonly string PREFS_KEY_PRODUCT_ID = "product_id";
    //iAPで使うPayload、通常は固定
    public static readonly string PREFS_KEY_PAYLOAD = "payload";
    //iAPのPrice。内容は9800など
    public static readonly string PREFS_KEY_PRICE = "price";
    //iAPで表示するユニット、"JPY"など
    public static readonly string PREFS_KEY_UNIT = "unit";
    //iAPのレシート情報
    public static readonly string PREFS_KEY_RECEIPT = "receipt";
    //iAPのsigned_data情報
    public static readonly string PREFS_KEY_SIGNED_DATA = "signed_data";
    //iAPのsignature情報
    public static readonly string PREFS_KEY_SIGNATURE = "signature";
    /// <summary>
    /// BaseConfig reads "tu_" plus APP_VERSION_CODE, for example "tu_12"; in production mode, a
    /// stored 1 switches BASE_URL and PHOTON_SERVER_URL to their review addresses.
    /// </summary>
    public static readonly string PREFS_KEY_TU_PREFIX = "tu_";

    /// <summary>
    /// Item count per id; ItemAction.itemSave caps single-use items at 99 and stores 1 for other
    /// types.
    /// </summary>
    public static readonly string PREFS_KEY_ITEM = "item_";
    public static readonly string PREFS_KEY_ENEMY_IMAGE = "enemy_image_";
    public static readonly string PREFS_KEY_LEVEL_OF_ENEMY = "level_of_enemy_";
    public static readonly string PREFS_KEY_CLOTHES_ID = "clothes_id";
    public static readonly string PREFS_KEY_AKANE_CLOTHES_ID = "akane_clothes_id";
    public static readonly string PREFS_KEY_AOI_CLOTHES_ID = "aoi_clothes_id";
    public static readonly string PREFS_KEY_LEVEL_OF_CHARA = "level_of_chara_";
    /// <summary>
    /// ItemAction reads this with default 4 when nothing is saved.
    /// </summary>
    public static readonly string PREFS_KEY_ITEM_TAB_NUM = "item_tab_num";
    public static readonly string PREFS_KEY_PLAY_TIMES = "play_times";
    /// <summary>
    /// Stored as ulong through SaveUlong and LoadUlong, not as int.
    /// </summary>
    public static readonly string PREFS_KEY_MONEY = "money";
    public static readonly string PREFS_KEY_STATUS_ID = "status_id";
    //対決日になったらチェックポイントを始める、p1（MainSceneのs_d_controller）に送る
    public static readonly string PREFS_KEY_NEXT_BATTLE_DATE = "next_battle_date";
    /// <summary>
    /// ItemAction writes this only while PREFS_KEY_ENEMY_ID reads 0.
    /// </summary>
    public static readonly string PREFS_KEY_MAP_ID = "map_id";
    /// <summary>
    /// Using one city's ticket adds one to its counter. The other city's counter is zeroed only if
    /// it was at least 1 and the player confirms.
    /// </summary>
    public static readonly string PREFS_KEY_USE_OSAKA_TICKET = "use_osaka_ticket";
    public static readonly string PREFS_KEY_USE_TOKYO_TICKET = "use_tokyo_ticket";
    public static readonly string PREFS_KEY_SEARCH_BUTTON_FLG = "search_ok_flg";
    public static readonly string PREFS_KEY_BATTLE_START_DATE = "battle_start_date";
    public static readonly string PREFS_KEY_BATTLE_LIMIT_DATE = "battle_limit_date";
    /// <summary>
    /// ItemAction treats 0 as no enemy present.
    /// </summary>
    public static readonly string PREFS_KEY_ENEMY_ID = "enemy_id";
    public static readonly string PREFS_KEY_ENEMY_HP = "enemy_hp";
    public static readonly string PREFS_KEY_BATTLE_QUIT_DATE = "battle_quit_date";
    public static readonly string PREFS_KEY_BATTLE_ESTIMATE_END_DATE = "battle_estimate_end_date";
    //Damage/2sec
    public static readonly string PREFS_KEY_AUTO_ATTACK_DAMAGE = "auto_attack_damage";
    //Add New flg
    public static readonly string PREFS_KEY_FIRST_MAIN_SCENE = "first_main_scene";
    public static readonly string PREFS_KEY_FIRST_ENCOUNT = "first_encount";
    /// <summary>
    /// Set to 1 by the item screen's first-visit popup callback.
    /// </summary>
    public static readonly string PREFS_KEY_FIRST_ITEM_SCENE = "first_item_scene";
    public static readonly string PREFS_KEY_REVIEW_FLG = "review_flg";
    public static readonly string PREFS_KEY_SKILL_TIMES = "skill_times";
    public static readonly string PREFS_KEY_SKILL_LAST_DATE = "skill_last_date";

    public static class PUSH
    {
        public static readonly string PREFS_KEY_PUSH_TAG_TEST_1 = "test1";
        public static readonly string PREFS_KEY_PUSH_TAG_TEST_2 = "test2";

        public static readonly string PREFS_KEY_PUSH_TAG_PREFIX = "push_tag_";

        /// <summary>
        /// Static field initialisers run in textual order, so the array must stay below the two
        /// constants it lists, or it would hold nulls.
        /// </summary>
        public static readonly string[] PREFS_KEY_PUSH_TAGS =
        {
            PREFS_KEY_PUSH_TAG_TEST_1, PREFS_KEY_PUSH_TAG_TEST_2
        };
    }
}
