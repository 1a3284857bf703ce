/*
 * Holds app-wide settings as static members, with PROJECT_MODE deciding which server addresses the
 * getters return. The version number, version code and revision are read lazily from a text
 * resource by LoadVersionText and then cached. In production mode, BASE_URL and PHOTON_SERVER_URL
 * also check a PlayerPrefs flag keyed by the version code, which switches both to their review
 * addresses. The menu link getters append a path to BASE_URL_BASIC, and CommonResponseDto rewrites
 * PHOTON_ENABLE_ID from each server response.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Evolve.Util;

public static class BaseConfig 
{
  public enum ProjectMode
  {
    PRODUCTION,      // 本番
    REVIEW,          // Apple审查
    STASING,         // 先行アクセス
    CHECK,           // 确认Url
    DEVEL,           // 开发
  }

  /// <summary>
  /// 0 is the first member, PRODUCTION; the field is writable and every mode-dependent getter reads
  /// it on each access.
  /// </summary>
  public static ProjectMode PROJECT_MODE = 0;

  // appInfo.txt から参照するパラメータ
  private static string _APP_VERSION_NO = string.Empty;
  /// <summary>
  /// -1 marks the code as not yet loaded, so the getter calls LoadVersionText on every read until a
  /// load sets it.
  /// </summary>
  private static int _APP_VERSION_CODE = -1;
  private static string _APP_REV_NO = string.Empty;
  // appInfo.txt から参照するパラメータ
  public static string APP_VERSION_NO
  {
    get
    {
      // LoadVersionText sets whichever of the three fields its lines provide, so the first read
      // through any one getter can fill the others as well.
      if (_APP_VERSION_NO != string.Empty) { return _APP_VERSION_NO; }
      LoadVersionText();
      return _APP_VERSION_NO;
    }
  }

  public static int APP_VERSION_CODE
  {
    get
    {
      if (_APP_VERSION_CODE != -1) { return _APP_VERSION_CODE; }
      LoadVersionText();
      return _APP_VERSION_CODE;
    }
  }

  public static string APP_REV_NO
  {
    get
    {
      if (_APP_REV_NO != string.Empty) { return _APP_REV_NO; }
      LoadVersionText();
      return _APP_REV_NO;
    }
  }

  public static readonly int APP_FPS = 30;
  public static readonly string APP_URL = string.Empty;
  public static readonly string APP_ANDROID_STORE_URL = "https://play.google.com/store/apps/details?id=jp.miretro.jk";
  public static readonly string APP_IOS_STORE_URL = "https://itunes.apple.com/jp/app/id0000000000";

  // api URL's base
  public static readonly string BASE_URL_PRODUCTION = string.Empty;
  public static readonly string BASE_URL_REVIEW = string.Empty;
  public static string BASE_URL
  {
    get
    {
      string ret = string.Empty;
      switch( PROJECT_MODE )
      {
        case ProjectMode.PRODUCTION:
          // Reading APP_VERSION_CODE here may trigger the version load. With version code 12 the
          // key is "tu_12": a stored 1 selects the review address, while a missing key reads as -1
          // and any value other than 1 keeps production. Modes other than PRODUCTION leave ret as
          // initialised.
          if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_TU_PREFIX + APP_VERSION_CODE, -1) == 1)
            {
                ret = BASE_URL_REVIEW;
            }
            else
            {
                ret = BASE_URL_PRODUCTION;
            }
            break;
          default:
          break;
      }
      return ret;
    }
  }

  /// <summary>
  /// 接続失敗時のサーバーアドレスを出力してくれて便利かと
  /// </summary>
  public static string BASE_URL_BASIC
  {
    get{ return BASE_URL; }
  }


  // Basic認証情報
  public static string API_BASIC_AUTH
  {
    get
    {
      string ret = string.Empty;
      switch( PROJECT_MODE )
      {
        case ProjectMode.PRODUCTION:
          break;
        case ProjectMode.REVIEW:
          break;
        default:
          break;
      }
      return ret;
    }
  }

  // URL(外部リンク)
  public static string TAKEOVER_URL
  {
    get{ return BASE_URL_BASIC + string.Empty; }
  }
  public static string INFO_URL
  {
    // The path is appended with no separator added, so any slash between base and path has to come
    // from BASE_URL.
    get{ return BASE_URL_BASIC + "menu/info"; }
  }
  public static string HELP_URL
  {
    get{ return BASE_URL_BASIC + string.Empty; }
  }
  public static string GACHA_DETAIL_URL
  {
    get{ return BASE_URL_BASIC + "menu/gachadetail"; }
  }
  public static string SCTLAW_URL
  {
    get{ return BASE_URL_BASIC + "menu/sctlaw"; }
  }
  public static string SHIKIN_URL
  {
    get{ return BASE_URL_BASIC + "menu/shikin"; }
  }
  public static string POLICY_URL
  {
    get{ return BASE_URL_BASIC + "menu/policy"; }
  }
  public static string CREDIT_URL
  {
    get{ return BASE_URL_BASIC + "menu/credit"; }
  }
  public static string COPYRIGHT_URL
  {
    get{ return BASE_URL_BASIC + "menu/copyright"; }
  }

  // PHOTON APIのURL
  
  public static readonly string PHOTON_SERVER_URL_PRODUCTION1 = string.Empty;

  public static readonly string PHOTON_SERVER_URL_PRODUCTION2 = string.Empty;

    /// <summary>
    /// Not readonly: SetCommonResponse overwrites it from the "ptnid" value of each response. 1
    /// selects PRODUCTION1 below and any other value selects PRODUCTION2.
    /// </summary>
    public static int PHOTON_ENABLE_ID = 1;
    
  public static readonly string PHOTON_SERVER_URL_REVIEW = string.Empty;

  public static string PHOTON_SERVER_URL
  {
    get
    {
      string ret = string.Empty;
      switch( PROJECT_MODE )
      {
        case ProjectMode.PRODUCTION:
            // The review flag is checked first, so it overrides PHOTON_ENABLE_ID.
            if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_TU_PREFIX + APP_VERSION_CODE, -1) == 1)
            {
                ret = PHOTON_SERVER_URL_REVIEW;
            }
            else if (PHOTON_ENABLE_ID == 1)
            {
                ret = PHOTON_SERVER_URL_PRODUCTION1;
            }
            else
            {
                ret = PHOTON_SERVER_URL_PRODUCTION2;
            }
            break;
          default:
          break;
      }
      return ret;
    }
  }

  // photon服务器类型
  public static string PHOTON_SERVER_TYPE
  {
    get
    {
      return "server";
    }
  }
		
	  public static bool PHOTON_AUTH_ENABLE
	  {
	    get
	    {
	      bool ret = false;
	      switch( PROJECT_MODE )
	      {
	        case ProjectMode.PRODUCTION:
	          ret = true;
	          break;
	        default:
	          ret = false;
	          break;
	      }
	      return ret;
	    }
	  }

  public static bool LOG_ENABLE
  {
    get
    {
      bool ret = false;
      switch( PROJECT_MODE )
      {
        case ProjectMode.PRODUCTION:
          ret = false;
          break;
        default:
          ret = false;
          break;
      }
      return ret;
    }
  }

  private static void LoadVersionText()
  {
    TextAsset txt = Resources.Load( ResourcesConfig.VERSION_FILE ) as TextAsset;
    // Splits on '\n' and takes the text after the first ':' of each matching line; for example,
    // "android-versionCode:12" sets the code to 12. A missing resource throws
    // NullReferenceException, a matching line without ':' throws IndexOutOfRangeException, and a
    // non-numeric code makes int.Parse throw. Matching uses Contains, so a later line with the
    // same key overwrites an earlier value.
    string[] vers = txt.text.Split( '\n' );
    foreach( string ver in vers )
    {
      if( ver.Contains( "android-versionNo" ) )
      {
        string[] l = ver.Split( ':' );
        _APP_VERSION_NO = l[1];
      }
      if( ver.Contains( "android-versionCode" ) )
      {
        string[] l = ver.Split( ':' );
        _APP_VERSION_CODE = int.Parse( l[1] );
      }
      if( ver.Contains( "revision" ) )
      {
        string[] l = ver.Split( ':' );
        _APP_REV_NO = l[1];
      }
    }
  }
  
  public static readonly string ANDROID_PUBLIC_KEY = string.Empty;

}
