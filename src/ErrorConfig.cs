/*
 * Maps numeric error codes to popup settings: a title, a message and the event for each of the OK
 * and NG buttons. Only the private constructor can build instances, and the static constructor
 * uses it to fill sErrorDic once when the type loads. GetError looks a code up and falls back to
 * the UNKNOWN entry. In the table, TIMEOUT alone offers RETRY, APP_UPDATE leads to the app store
 * and ALREADY_EXIT to my page. Every other entry leads to the title, and every ngEvent is NONE.
 */
using System.Collections.Generic;

public class ErrorConfig
{

  // (アプリ用)エラーコード定義
  public const int TIMEOUT = 900000;
  /// <summary>
  /// Also the starting errorCode of CommonResponseDto and the fallback entry of GetError.
  /// </summary>
  public const int UNKNOWN = 900001;
  public const int MAINTENANCE = 900002;
  public const int APP_UPDATE = 900003;
  public const int DATE_CHANGE = 900005;
  public const int ALREADY_EXIT = 900006;
  public const int DOWNLOAD_UPDATE = 900009;
  public const int PENALTY_USER = 900011;

  public static string TITLE = "エラー";
  public static string MESSAGE =  "不明なエラーが発生しました。";

  // ポップアップウィンドウのボタン種類イベント
  public enum BUTTON_EVENT
  {
    NONE,
    RETRY,
    CLOSE,
    GOTO_TITLE,
    GOTO_MYPAGE,
    GOTO_DIASHOP,
    GOTO_APPSTORE,
    GOTO_PREV,
  }

  public int code; //エラーコード
  public string title;  //タイトル
  public string msg; //メッセージ
  public BUTTON_EVENT okEvent; //OKボタンイベント
  public BUTTON_EVENT ngEvent; //NGボタンイベント


  private ErrorConfig( int code, string title, string msg, BUTTON_EVENT okEvent, BUTTON_EVENT ngEvent )
  {
    this.code = code;
    this.title = title;
    this.msg = msg;
    this.okEvent = okEvent;
    this.ngEvent = ngEvent;
  }


  //エラーコードセット
  private static readonly Dictionary<int, ErrorConfig> sErrorDic = new Dictionary<int, ErrorConfig>();

  static ErrorConfig()
  {
    // Add throws on a repeated key, which would make type initialisation fail; some codes are
    // registered by literal value without a named constant.
    sErrorDic.Add( TIMEOUT, new ErrorConfig( TIMEOUT, TITLE, "通信エラーです。", BUTTON_EVENT.RETRY, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( UNKNOWN, new ErrorConfig( UNKNOWN, TITLE, "予期しないエラーが発生しました。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( MAINTENANCE, new ErrorConfig( MAINTENANCE, TITLE, "ただいまメンテナンス中です。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( APP_UPDATE, new ErrorConfig( APP_UPDATE, TITLE, "アプリの更新があります。", BUTTON_EVENT.GOTO_APPSTORE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900004, new ErrorConfig( 900004, TITLE, "ユーザーデータが見つかりません。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( DATE_CHANGE, new ErrorConfig( DATE_CHANGE, TITLE, "日付が変わりました。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( ALREADY_EXIT, new ErrorConfig( ALREADY_EXIT, TITLE, "その処理はすでに実行済です。", BUTTON_EVENT.GOTO_MYPAGE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900007, new ErrorConfig( 900007, TITLE, "ユーザーデータ認証に失敗しました。\nタイトルに戻ります。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900008, new ErrorConfig( 900008, TITLE, "不正アクセスを検知しました。\nタイトルに戻ります。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( DOWNLOAD_UPDATE, new ErrorConfig( DOWNLOAD_UPDATE, TITLE, "新しいデータがあります。\nタイトルに戻ります。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900010, new ErrorConfig( 900010, TITLE, "アプリのバージョンが不正です。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( PENALTY_USER, new ErrorConfig( PENALTY_USER, TITLE, "-", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900012, new ErrorConfig( 900012, TITLE, "IP制限のためアクセスできません。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
    sErrorDic.Add( 900013, new ErrorConfig( 900013, TITLE, "OS情報が正しくありません。", BUTTON_EVENT.GOTO_TITLE, BUTTON_EVENT.NONE ) );
  }
  public static ErrorConfig GetError( int code )
  {
    // For example, GetError(123) returns the UNKNOWN entry. The same instance is returned on every
    // lookup and its fields are public, so changing one alters later results.
    if ( !sErrorDic.ContainsKey( code ) )
    {
      code = UNKNOWN;	  //指定のエラーコードがない場合、アプリエラーコード
    }
    return sErrorDic[code];
  }
}
