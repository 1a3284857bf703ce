namespace Evolve.Util
{
	using UnityEngine;

	/// <summary>
	/// カメラ関係の便利関数
	/// </summary>
	public class CameraUtil : MonoBehaviour {

		/// <summary>
		/// 3D描画を行っているカメラがCanvasのRender ModeがScreen space - Overlayの場合
		/// </summary>
		/// <param name="pos">"表示2Dオブジェクトを表示したいローカル座標"</param>
		/// <param name="threeDCamera">"3Dオブジェクトを描画しているカメラ"</param>
		/// <returns>"UI上の座標(RectTransformのanchoredPosition)"</returns>
		public static Vector2 SetUIPositionForOverlay(Vector3 pos, Camera threeDCamera) 
		{
			// With an Overlay canvas, screen pixels are returned as they are. They match a UI
			// position only when the RectTransform's anchors and pivot are at the bottom-left.
			return RectTransformUtility.WorldToScreenPoint(threeDCamera, pos);
		}

		/// <summary>
		/// 3D描画を行っているカメラがCanvasのRender ModeがScreen space - CameraかWorld Spaceの場合
		/// </summary>
		/// <param name="pos">"表示2Dオブジェクトを表示したいローカル座標"</param>
		/// <param name="threeDCamera">"3Dオブジェクトを描画しているカメラ"</param>
		/// <param name="uiCamera">"2DオブジェクトをCanvasでレンダリングしているカメラ"</param>
		/// <param name="uiCanvasRect">"CanvasのRecttransform"</param>
		/// <returns>"UI上の座標(RectTransformのanchoredPosition)"</returns>
		public static Vector2 SetUIPositionForCamera(Vector3 pos, Camera threeDCamera,Camera uiCamera, RectTransform uiCanvasRect) 
		{
			Vector2 resultPos;
			Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(threeDCamera, pos);
			//CanvasのRecttransform内のローカル座標に直す
			RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvasRect, screenPos, uiCamera, out resultPos);
			return resultPos;
		}

	}
}
