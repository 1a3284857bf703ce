/*
 * Captures a rectangle of the screen, given in a 720x1280 virtual layout with its origin at the
 * bottom-left, scales it to the real screen size, saves it as a PNG under
 * Application.persistentDataPath and raises finishCapture with the texture. Capture takes left and
 * top directly, while CaptureCenter first converts a centre-relative position. Both start the Take
 * coroutine, which needs this component to be active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


namespace Evolve.Util
{
	/// <summary>
	/// SNSに使用するスクリーンキャプチャー
	/// Imageに設定してあるPNGファイルに上書き保存する
	/// </summary>
	public class ScreenCapture : MonoBehaviour
	{
		public class CaptureResult
		{
			public Texture2D captureTexture;
			public int width;
			public int height;

			public CaptureResult(Texture2D texture)
			{
				this.captureTexture = texture;
				this.width = texture.width;
				this.height = texture.height;
			}

			private Sprite _sprite;
			public Sprite sprite
			{
				get
				{
					// Built on first access at 100 pixels per unit, then reused.
					if (this._sprite == null)
					{
						this._sprite = Sprite.Create(captureTexture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
						this.sprite.name = ResourcesConfig.SNS_PICTURE_NAME;
					}
					return this._sprite;
				}
			}

		}


		public delegate void FinishCapture(CaptureResult result);
		public event FinishCapture finishCapture;

		private string fileName = ResourcesConfig.SNS_PICTURE_NAME;

		public void Capture( int left, int top, int width, int height )
		{
			fileName = Application.persistentDataPath + "/" + ResourcesConfig.SNS_PICTURE_NAME;
		
			StartCoroutine( Take( left, top, width, height ) );
		}


		public void CaptureCenter( int x, int y, int width, int height )
		{
			//左下の場合はxを-360 yを-640する
			//右上の場合はxを+360 yを+640すればいい。
			//width heightは変わるない

			int left = x - width/2 + 360;
			// With x = 0, y = 0, width 200 and height 100, left is 260 and top is 690: a box
			// centred on the virtual screen centre (360, 640).
			int top = y + height/2 + 640;

			// A centre left of or below the screen is refused.
			if ( x < -360 || y < -640 )
			{
				Debug.LogError("size error. x = " + x + "y = " + y);
				return;
			}
			
			fileName = Application.persistentDataPath + "/" + ResourcesConfig.SNS_PICTURE_NAME;
			
			StartCoroutine( Take( left, top, width, height ) );
		}

		protected IEnumerator Take( int left, int top, int width, int height )
		{
			//仮想的な解像度である720 x 1280px 左下が(0, 0)になっている仮想解像度でのサイズを入れる

			if ( left < 0 || top < 0 )
			{
				Debug.LogError("size error. left = " + left + "top = " + top );
				yield break;
			}
			
			if ( width < 0 || width > 720 )
			{
				Debug.LogError( "width error. width = " + width );
				yield break;
			}
			
			if ( height < 0 || height > 1280 )
			{
				Debug.LogError( "height error. height = " + height );
				yield break;
			}
			
			//現在のディスプレイと仮想解像度のサイズ比
			float widthRate = Screen.width / 720f;
			float heightRate = Screen.height / 1280f;
			
			//実際の解像度に反映したサイズを作る
			int bottom = top - height;
			
			int newX = Mathf.FloorToInt( left * widthRate );
			// On a 1080x1920 screen both rates are 1.5, so that box becomes x 390 and y 885
			// (bottom 590 × 1.5), 300x150 pixels.
			int newY = Mathf.FloorToInt( bottom * heightRate );
			int newWidth = Mathf.FloorToInt( width * widthRate );
			int newHeight = Mathf.FloorToInt( height * heightRate );
			
			//オリジナルの解像度で取得したテクスチャを張り付ける
			Texture2D tex = new Texture2D( newWidth, newHeight, TextureFormat.ARGB32, false );
			
			//スクリーンキャプチャ
			yield return new WaitForEndOfFrame();

			// Reads after WaitForEndOfFrame so the frame is fully rendered, copying the rect into
			// tex starting at (0,0).
			tex.ReadPixels( new Rect( newX, newY, newWidth, newHeight ), 0, 0 );
			tex.Apply();
			
			//PNG化
			byte[] bytes = tex.EncodeToPNG();
			File.WriteAllBytes( fileName, bytes );

			Debug.Log(fileName);
			yield return new WaitForEndOfFrame();

			CaptureResult result = new CaptureResult(tex);
			// Listeners get the same texture that was encoded and saved, not one read back from
			// the file.
			finishCapture(result);
		}
	}

}
