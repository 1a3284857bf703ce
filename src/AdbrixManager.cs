/*
 * Starts the Igaworks plugin once when the object wakes, then maps app pause and resume to ending
 * and starting an analytics session. Instance finds the scene's component on first use and caches
 * it.
 */
using UnityEngine;
using IgaworksUnityAOS;

/**
 * Adbriz解析ツールの管理クラス
 **/
public class AdbrixManager : MonoBehaviour {

	private static AdbrixManager instance;

	/**
	 * このクラスのインスタンスを取得
	 **/
	public static AdbrixManager Instance{
		// When no AdbrixManager is in the scene, this logs an error and returns null, and the next
		// call searches again.
		get{
			if(instance == null){
				instance = (AdbrixManager)FindObjectOfType(typeof(AdbrixManager));
				if(instance==null){
					EV_Debug.LogError(typeof(AdbrixManager) + "is nothing");
				}
			}
			return instance;
		}
	}

	/**
	 * 初期化処理
	 */
	void Awake(){
		IgaworksUnityPluginAOS.InitPlugin ();
		IgaworksUnityPluginAOS.Common.startApplication ();
	}

	/**
	 * このオブジェクトが破棄された時
	 **/
	void OnDestroy()
	{

	}

	/**
	 * ページビューイベント
	 **/
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			//バックグラウンド
			Debug.Log ("go to Background");
			IgaworksUnityPluginAOS.Common.endSession ();
		} else {
			//フォアグラウンド
			Debug.Log ("go to Foreground");
			IgaworksUnityPluginAOS.Common.startSession ();
		}
	}
}
