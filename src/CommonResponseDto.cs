/*
 * Base for parsed server responses: SetCommonResponse copies the shared fields from a JSON
 * dictionary and may replace errorCode. The checks run in order: server code, then DATE_CHANGE,
 * DOWNLOAD_UPDATE and APP_UPDATE. A later flag wins, so an app update outranks everything.
 */
using System.Collections.Generic;
using Evolve.Util;

public abstract class CommonResponseDto
{

  // サーバ時間
  public string now_time;       // 現在時刻

  // 更新の有無
  public bool is_app_update;	  //アプリの更新の有無
  public bool is_contents_update; //コンテンツ更新の有無

  // ステータスコード
  public int errorCode = ErrorConfig.UNKNOWN;
  // レスポンス時間
  public string ts;

  protected void SetCommonResponse( Dictionary<string, object> jsonDic )
  {
    this.errorCode = JSONParser.GetDictValInt( jsonDic, HttpConfig.RESULT_KEY_ERROR_CODE );
    this.now_time = JSONParser.GetDictValString( jsonDic, HttpConfig.RESULT_KEY_NOW_TIME );
    this.ts = JSONParser.GetDictValString( jsonDic, HttpConfig.RESULT_KEY_RESPONSE_TIME );
    // Changes global state: this picks which production Photon address BaseConfig returns.
    BaseConfig.PHOTON_ENABLE_ID = JSONParser.GetDictValInt(jsonDic, HttpConfig.RESULT_KEY_PHOTON_ENABLE_ID);
    
    //日付が変わったら
    if (TimeUtil.UpdateNowDate(this.now_time))
    {
      this.errorCode = ErrorConfig.DATE_CHANGE;
    }

    // 更新の有無
    is_contents_update = (bool) JSONParser.GetDictValObject( jsonDic, HttpConfig.RESULT_KEY_IS_CONTENTS_UPDATE );
    if( is_contents_update )
    {
      this.errorCode = ErrorConfig.DOWNLOAD_UPDATE;
    }
    is_app_update = (bool) JSONParser.GetDictValObject( jsonDic, HttpConfig.RESULT_KEY_IS_APP_UPDATE );
    if( is_app_update )
    {
      this.errorCode = ErrorConfig.APP_UPDATE;
    }
  }
}
