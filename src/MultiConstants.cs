/// <summary>
/// Settings for networked multiplayer: the server game version string, a cap of four players,
/// sync-check wait and retry counts, and the sync notice codes 0 to 4. PHOTON_SYNC_NOTICE_MAX
/// equals their count, 5.
/// </summary>
public static class MultiConstants {
	// Photonのゲームバージョン
	public const string PHOTON_GAME_VERSION = "0.4";
	// 同時接続可能な最大プレイヤー数
	public const int MAX_PLAYERS = 4;
	// Syncチェック処理を呼ぶディレイ時間
	public const float SYNC_WAIT_TIME = 0.5f;
	// Syncチェックの最大ループ数
	public const int SYNC_WAIT_LOOP_COUNT = 60;
	// ホストになるかチェックする回数
	public const int SYNC_HOST_CHECK_TIME = 30;
	// 戦闘開始
	public const int PHOTON_SYNC_NOTICE_BATTLE_START = 0;
	// プレイヤー攻撃終了
	public const int PHOTON_SYNC_NOTICE_CHARA_ACTION_END = 1;
	// 敵攻撃開始
	public const int PHOTON_SYNC_NOTICE_ENEMY_ACTION_START = 2;
	// スキル終了
	public const int PHOTON_SYNC_NOTICE_SKILL_END = 3;
	// 戦闘終了
	public const int PHOTON_SYNC_NOTICE_BATTLE_FINISH = 4;
	// 最大
	public const int PHOTON_SYNC_NOTICE_MAX = 5;
}
