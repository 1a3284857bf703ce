/// <summary>
/// Holds the compile-time values the rest of the game reads: the 720 by 1280 layout size, starting
/// audio levels, item type codes, scene and tab numbers, character and attack indices, play and
/// skill limits, event map, item and clothes IDs, fade and save flags, and level-up caps. Because
/// every member is const, each caller gets the value copied in when it is compiled, so code built
/// against an old value keeps it until it is rebuilt.
/// </summary>
public static class GameConstants
{
	public const int GAME_WIDTH = 720;
	public const int GAME_HEIGHT = 1280;

	public const int MAX_CACHE_MB = 200;
	//音量設定
	public const float INIT_BGM_VOLUME = 0.5f;
	public const float INIT_SE_VOLUME = 0.5f;
	public const float INIT_VOICE_VOLUME = 0.5f;
	//ポップアップのアニメーション時間
	public const float POPUP_ANIMATION_TIME = 0.3f;

	//アイテム種類
	public const int NORMAL_ITEM_TYPE = 1;
	public const int SINGLE_USE_ITEM_TYPE = 2;
	public const int MAP_ITEM_TYPE = 3;
	public const int COLLECTION_ITEM_TYPE = 4;
	public const int CLOTHES_ITEM_TYPE = 5;

	//シーン遷移で渡すシーン番号
	public const int CLOTHES_SCENE_NUM = 0;
	public const int COLLECTION_SCENE_NUM = 1;
	public const int ITEM_SCENE_NUM = 2;

	//当番用の変数
	public const int COLLECTION_TAB_NUM = 1;
	public const int ENEMY_TAB_NUM = 2;

	//キャラ用の変数
	public const int HIKARI_NUM = 0;
	public const int AKANE_NUM = 1;
	public const int AOI_NUM = 2;

	public const int AUTO_ATTACK_NUM = 0;
	public const int TAP_ATTACK_NUM = 1;
	public const int SKILL_ATTACK_NUM = 2;

	public const int RARE_ENEMY_TYPE = 2;	//レア敵のタイプ番号
	/// <summary>
	/// Yes and no are stored as the integers 1 and 0, not as bool.
	/// </summary>
	public const int YES_FLG = 1;
	public const int NO_FLG = 0;

	//制限回数
	public const int PLAY_LIMT_TIMES = 3;

	public const int SKILL_LIMIT_TIMES = 3;

	public const int THROUGH_LIMIT_TIMES = 100;	//通過チェック用、ほぼないのを前提としているので適当な値でヨシ！

	//イベント開始マップ
	public const int DEFAULT_MAP_ID = 1;	//デフォルトのマップ

	public const int OSAKA_MAP_ID = 112;		//大阪のマップID(仮)

	public const int TOKYO_MAP_ID = 113;		//東京のマップID(仮)

	//イベント開始アイテム
	public const int PRESENT_ID = 201;			//アカネ日付が変わった時にもらえるアイテムのID

	public const int OSAKA_TICKET_ID = 202;

	public const int TOKYO_TICKET_ID = 203;

	//イベント開始衣装
	public const int DEFAULT_CLOTHES_ID = 401;			//デフォルトの衣装ID

	public const int DEFAULT_AKANE_CLOTHES_ID = 501;

	public const int DEFAULT_AOI_CLOTHES_ID = 601;

	//シーン出る時のフェードエフェクトのフラグ
	public const int FADEOUT_FLG = 1;
	public const int THROUGH_FLG = 2;

	//シーン始まる時のフェードエフェクトのフラグ
	public const int NORMAL_FADEIN_FLG = 1;
	public const int RESTART_FADEIN_FLG = 2;

	//セーブするタイミングのフラグ
	public const int GAME_OFF_SAVE_FLG = 1;
	public const int GAME_ON_SAVE_FLG = 2;

	/// <summary>
	/// Twelve nines is above both the int and the uint range, which is why this constant is a
	/// ulong.
	/// </summary>
	public const ulong MAX_MONEY = 999999999999;
	public const int MAX_COLLECTION = 12;
	public const int MAX_ENEMY_ICON = 18;

	//レベル上げで使う変数
	public const int MAX_LEVEL = 100;
	public const int MAX_AUTO = 166667;
	public const int MAX_TAP = 41667;
	public const int MAX_SKILL = 15;
	public const int TOTAL_MAX_AUTO = 1000000;
	public const int TOTAL_MAX_TAP = 250000;
	public const int TOTAL_MAX_SKILL = 45;
	public const int ADVERTISE_ID = 9999;
	public const int LEVEL_UP_PRICE = 400000;
}
