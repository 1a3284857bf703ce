// API通信の設定やレスポンスのKEY
public static class HttpConfig
{
  // ProdHttpHeader(ヘッダー情報)の定義
  public static readonly string HEADER_KEY_GAME_SESSION_ID = "Gamesessionid"; //ログイン時に払い出す。
  public static readonly string HEADER_KEY_TERMINAL_TYPE = "Terminaltype";      //端末タイプ(1:iOS 2:Android)
  public static readonly string HEADER_KEY_APP_VER = "Appver";                  //アプリバージョン番号
  public static readonly string HEADER_KEY_APP_CODE = "Appcode";                //アプリバージョンコード
  public static readonly string HEADER_KEY_OS_VERSION = "Osversion";            //OSバージョン番号
  public static readonly string HEADER_KEY_DEVICEMODEL = "Devicemodel";         //機種情報
  public static readonly string HEADER_KEY_BASIC_AUTH = "Authorization";        //Basic認証用(認証要求時のみ)
  /// <summary>
  /// Keys looked up in the parsed response JSON; CommonResponseDto reads now_time, ts and
  /// error_code through them.
  /// </summary>
  public static readonly string RESULT_KEY_NOW_TIME = "now_time";
  public static readonly string RESULT_KEY_RESPONSE_TIME = "ts";
  public static readonly string RESULT_KEY_ERROR_CODE = "error_code";
  /// <summary>
  /// Both update flags are unboxed as bool, and either one being true replaces the response's
  /// errorCode.
  /// </summary>
  public static readonly string RESULT_KEY_IS_APP_UPDATE = "is_app_update";  //アプリの更新があるか否か。
  public static readonly string RESULT_KEY_APP_VER = "app_ver";  //アプリバージョン
  public static readonly string RESULT_KEY_IS_CONTENTS_UPDATE = "is_contents_update";  //アセットバンドルの更新があるか否か。
  /// <summary>
  /// Its integer value is written into BaseConfig.PHOTON_ENABLE_ID on every common response, which
  /// switches the production Photon address.
  /// </summary>
  public static readonly string RESULT_KEY_PHOTON_ENABLE_ID = "ptnid";
  
  //以下、マスタのリストから展開した値
  public static readonly string RESULT_KEY_M_ITEM = "m_item";
  public static readonly string RESULT_KEY_M_ENEMY = "m_enemy";
  public static readonly string RESULT_KEY_M_MAP     = "m_map";
  public static readonly string RESULT_KEY_M_CHARA = "m_chara";
  public static readonly string RESULT_KEY_M_STATUS = "m_status";
}
