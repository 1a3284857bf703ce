/*
 * Base for server API calls made from a Unity component: a subclass supplies Url, Time_out and
 * SuccessDisposal, and callers queue parameters with AddParams before calling Request. Request
 * attaches a new WWWClient to the same GameObject, copies every queued parameter into it and
 * registers this object as the callback. Replies arrive through the explicit WWWCallback methods.
 * Timeouts, failures and date changes go to popups, and any other body goes to SuccessDisposal
 * before endRequestListener is raised.
 */
using Evolve.Util;
using UnityEngine;
using UnityEngine.Events;

public abstract class AbsApi : MonoBehaviour, WWWCallback
{
  public enum REQUEST_RESULT
  {
    OK,
    FAILED,
    TIMEOUT,
    DATECHANGE,
  }
  
  protected virtual string Tag
  {
    get{ return "TAG"; }
  }

  protected virtual string Url { get { return BaseConfig.BASE_URL; } }

  // 60sec
  protected virtual float Time_out
  {
    get{ return 60f; }
  }
  
  /// <summary>
  /// Kept across calls, so a retry from a popup resends the same parameters; Add throws
  /// ArgumentException if the same key is added twice.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, string> parameters
    = new System.Collections.Generic.Dictionary<string, string>();

  // リクエストパラメータを追加(呼び出し元で設定したいもの)
  public void AddParams( string key, string value )
  {
    parameters.Add( key, value );
  }

  public delegate void EndRequestListener();

  public event EndRequestListener endRequestListener;


  protected void SendListener()
  {
    if (endRequestListener != null)
    {
      endRequestListener();
    }
  }


  // リクエスト時の共通処理
  public virtual void Request()
  {
    // Each call, including each retry, adds another WWWClient component to this GameObject.
    WWWClient client = this.gameObject.AddComponent<WWWClient>();
    foreach( var param in parameters )
    {
      client.AddData( System.Convert.ToString(param.Key),System.Convert.ToString(param.Value) );
    }
    client.Execute( Url, Time_out, null, this );
  }


  protected virtual void RequestTimeOut()
  {
    EV_Debug.Log("RequestTimeOut");

    CanvasPopupEntity p = PopupFactory.MakeRetryPopupWindow(
          ()=>{
              this.Request();
          }
      );
    p.Show(true);
  }

  protected virtual void RequestFailed()
  {
    EV_Debug.Log("RequestFailed");
    CanvasPopupEntity p = PopupFactory.MakeRetryPopupWindow(
          ()=>{
              this.Request();
          }
      );
    p.Show(true);
  }

  protected virtual void RequestDateChange()
  {
    EV_Debug.Log("RequestDateChange");
    CanvasPopupEntity p = PopupFactory.MakeErrorPopupWindow(
      ErrorConfig.DATE_CHANGE,
      null
      );
    p.Show(true);
  }

  void WWWCallback.OnSuccess(string result)
  {
    EV_Debug.Log(result);
    if (result == null)
    {
      RequestFailed();
      return;
    }
    // Some outcomes arrive as these exact bodies; only a body matching none of them counts as
    // success, and only then are listeners notified.
    switch (result)
    {
      case "TIMEOUT":
        RequestTimeOut();
        break;
      case "FAILED":
        RequestFailed();
        break;
      case "DATECHANGE":
        RequestDateChange();
        break;
      default:
        SuccessDisposal(result);
        SendListener();
        break;
    }
    
  }

  void WWWCallback.OnFaild(string result)
  {
    Debug.LogError("FAILED:" + result);
    RequestFailed();
  }

  void WWWCallback.OnTimeout(string result)
  {
    RequestTimeOut();
  }
  public abstract void SuccessDisposal(string result);


}
