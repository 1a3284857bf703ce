/*
 * Applies a vertical alpha-mask fade to uGUI Image and Text elements by giving them per-instance
 * materials whose shader properties describe a clipping rectangle, a mask texture and top and
 * bottom fade switches. Start or Init must create the materials before any other method runs,
 * because every other method writes properties on them. SetMaterial pushes the materials down a UI
 * hierarchy and RemoveMaterial takes them off again. A rectangle is set either from fixed numbers
 * or from a RectTransform, and in the second case LateUpdate can recompute it every frame while
 * following is on. ClippingRect is shared state: CreateAlphaMaskTexture takes its height and
 * RedrawInsideRectObject takes its vertical bounds.
 */
namespace Evolve.UI
{
	using UnityEngine;

	public class RectAlphaMaskFade : MonoBehaviour
	{
		// フェード用マテリアル
		private Material	ImageMaterial	= null;
		private Material	FontMaterial	= null;

		// フェード用アルファテクスチャ
		[SerializeField]
		private Texture2D MaskTexture = null;

		// 親要素
		private GameObject ContentsRoot;

		// マスク処理を行うRect(xywh形式)
		private Rect ClippingRect;

		// 対象となるベースオブジェクトが存在する時に使用する
		private RectTransform BaseObjectRectTransform = null;
		/// <summary>
		/// Saved by the GameObject overload of SetRectParamaters so that LateUpdate can repeat the
		/// same calculation each frame.
		/// </summary>
		private Camera BaseCamera = null;
		/// <summary>
		/// Starts as true, but the GameObject overload of SetRectParamaters overwrites it with its
		/// own follow argument, which defaults to false.
		/// </summary>
		private bool FollowObjectSize = true ;

		// 上部フェードのオンオフ
		private bool TopFadeFlag = false;

		// 下部フェードのオンオフ
		private bool ButtomFadeFlag = false;


		/// <summary>
		/// アルファテクスチャを作成する
		/// </summary>
		private void CreateAlphaMaskTexture(int fadeWidth)
		{
			// The texture is one pixel wide and one pixel per unit of ClippingRect.height tall, so
			// the rectangle must be set before this call; both SetRectParamaters overloads do that
			// first.
			Texture2D maskTexture = new Texture2D(1, (int)ClippingRect.height, TextureFormat.Alpha8, false);
			Color[] colors = new Color[(int)ClippingRect.height];
			// With fadeWidth 0 the step is infinite, but the loop below does not run, so the mask
			// stays fully transparent.
			float alphaStep = 1.0f/fadeWidth;

			if(maskTexture != null)
			{
				// Every row starts transparent; only the fadeWidth rows at each end get alpha.
				for(int i = 0; i < ClippingRect.height; ++i)
				{
					colors[i] = new Color(0,0,0,0);
				}

				float workAlpha = 0;
				// For example, with height 100 and fadeWidth 25 the step is 0.04: rows 0 and 99
				// get alpha 1.0, rows 1 and 98 get 0.96, and so on to rows 24 and 75 at 0.04,
				// while rows 25 to 74 stay 0.
				for(int j=0; j<fadeWidth; j++)
				{
					colors[j].a = 1.0f - workAlpha;
					colors[(int)ClippingRect.height-j-1].a = 1.0f - workAlpha;
					workAlpha += alphaStep;

				}

				// Bilinear filtering smooths the ramp between rows, and Clamp stops the top and
				// bottom edges sampling each other.
				maskTexture.SetPixels(colors);
				maskTexture.filterMode = FilterMode.Bilinear;
				maskTexture.anisoLevel = 16;
				maskTexture.wrapMode = TextureWrapMode.Clamp;
				maskTexture.Apply();
				this.MaskTexture = maskTexture;
			}


			// The new texture replaces MaskTexture, so it also replaces any texture set in the
			// inspector or through SetMaskTexure.
			ImageMaterial.SetTexture("_MaskTex" ,MaskTexture);
			FontMaterial.SetTexture("_MaskTex" ,MaskTexture);
		}

		/// <summary>
		/// マスク出来上がるrectを固定する
		/// </summary>
		public void SetRectParamaters(float x, float y, float w, float h, bool createTex = false, int fadeWidth = 25)
		{
			ClippingRect = new Rect(x, y, w, h);
			// Position is stored as a fraction of a 720 by 1280 reference and size as that
			// reference divided by the rectangle; for example, (0, 100, 360, 640) gives (0,
			// 0.078125, 2, 2).
			float shaderParamX      = (x)/720.0f;
			float shaderParamY      = (y)/1280.0f;
			float shaderParamW      = (720f / w);
			float shaderParamH      = (1280f / h);

			ImageMaterial.SetVector("_MaskAreaXYWH", new Vector4(shaderParamX, shaderParamY, shaderParamW, shaderParamH));
			FontMaterial.SetVector("_MaskAreaXYWH", new Vector4(shaderParamX, shaderParamY, shaderParamW, shaderParamH));

			if (createTex) {
				// マスク作成
				CreateAlphaMaskTexture(fadeWidth);
			}
		}


		/// <summary>
		/// マスク出来上がるrectを動的に設定する
		/// </summary>
		public void SetRectParamaters(GameObject obj, bool createTex = false, int fadeWidth = 25, Camera camera = null, bool follow = false)
		{
			// Keeping the transform and camera lets LateUpdate repeat the calculation when follow
			// is true.
			BaseObjectRectTransform = obj.GetComponent<RectTransform>();
			BaseCamera = camera;
			FollowObjectSize = follow ;

			SetShaderparameters(BaseObjectRectTransform, camera, follow);
			if (createTex) {
				// マスク作成
				CreateAlphaMaskTexture(fadeWidth);
			}
		}

		private void SetShaderparameters(RectTransform _trans, Camera camera, bool follow) {
			// With no RectTransform the rectangle and the shader values stay as they were.
			if (_trans == null) {
				return;
			}

			Vector3 workpos = _trans.gameObject.transform.position ;

			float workX = 0;
			float workY = 0;
			float shaderParamX = 0;
			float shaderParamY = 0;
			float shaderParamW = 0;
			float shaderParamH = 0;

			// Note : カメラParamがある場合
			if (camera != null) {
				// Camera path: world to screen to viewport. Multiplying by 720 and 1280 and then
				// dividing again leaves X as viewport x and Y as 1 minus viewport y, so (0.5,
				// 0.25) gives 0.5 and 0.75.
				Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(camera, workpos);
				Vector3 viewportPoint = camera.ScreenToViewportPoint(screenPoint);
				workX = viewportPoint.x * 720;
				workY = viewportPoint.y * 1280;
				shaderParamX      = (workX) / 720.0f;
				shaderParamY      = (1280f - workY)/1280.0f;
				shaderParamW      = (720f  / _trans.sizeDelta.x);
				shaderParamH      = (1280f / _trans.sizeDelta.y);

			} else {
				// Overlay path: a null camera gives screen pixels directly. Y is flipped so that
				// it counts down from the top, and both axes are then normalised by the screen
				// size.
				Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(null, _trans.position);
				screenPos.y = Screen.height - screenPos.y;
				screenPos.x = screenPos.x / Screen.width;
				screenPos.y = screenPos.y / Screen.height;
				workX = screenPos.x ;
				workY = screenPos.y ;
				shaderParamX      = workX;
				shaderParamY      = workY;
				// lossyScale brings sizeDelta into screen pixels, so the width and height values
				// are the screen size divided by the on-screen size.
				shaderParamW      = (Screen.width  / (_trans.sizeDelta.x * _trans.lossyScale.x));
				shaderParamH      = (Screen.height / (_trans.sizeDelta.y * _trans.lossyScale.y));

			}

			// X and Y here are 720/1280 units on the camera path but 0 to 1 fractions on the
			// overlay path, while width and height are always sizeDelta.
			this.ClippingRect = new Rect(workX, workY, _trans.sizeDelta.x, _trans.sizeDelta.y);

			ImageMaterial.SetVector("_MaskAreaXYWH", new Vector4(shaderParamX, shaderParamY, shaderParamW, shaderParamH));
			FontMaterial.SetVector("_MaskAreaXYWH", new Vector4(shaderParamX, shaderParamY, shaderParamW, shaderParamH));
		}

		//マテリアル設定
		public void SetMaterial(GameObject contentsRootNode)
		{
			if(contentsRootNode==null) {return;}

			// GetComponentInChildren checks the object itself first, so this is the root's own
			// Transform. The root itself never gets the materials; only its descendants do.
			Transform	nodeTree    = contentsRootNode.GetComponentInChildren<Transform>();

			if( nodeTree == null || nodeTree.childCount == 0) {return;}

			// Enumerating a Transform visits only its direct children, so the recursion below
			// reaches deeper levels.
			foreach(Transform node in nodeTree)
			{
				GameObject node_gameObject = node.gameObject;
				var image = node_gameObject.GetComponent<UnityEngine.UI.Image>();
				if(image != null)
				{
					// SetMaterialDirty makes the Graphic rebuild its material on the next canvas
					// update.
					image.material = ImageMaterial;
					image.SetMaterialDirty();
				}
				var text = node_gameObject.GetComponent<UnityEngine.UI.Text>();
				if(text != null)
				{
					text.material = FontMaterial;
					text.SetMaterialDirty();
				}
				//子要素についても設定していく
				this.SetMaterial(node_gameObject);
			}
			// Inner recursive calls assign first, so after the outermost call returns this holds
			// the original root.
			ContentsRoot = contentsRootNode;
		}

		//マテリアル設定
		public void RemoveMaterial(GameObject contentsRootNode)
		{
			// Unlike SetMaterial, there is no null check on contentsRootNode here, so callers must
			// pass an object.
			Transform	nodeTree	= contentsRootNode.GetComponentInChildren<Transform>();
			if(nodeTree==null || nodeTree.childCount==0) {return;}

			foreach(Transform node in nodeTree)
			{
				GameObject node_gameObject	= node.gameObject;
				var image = node_gameObject.GetComponent<UnityEngine.UI.Image>();
				if(image != null)
				{
					// A null material makes the Graphic fall back to its default UI material.
					image.material = null;
				}
				var text = node_gameObject.GetComponent<UnityEngine.UI.Text>();
				if(text != null)
				{
					text.material = null;
				}
				//子要素についても設定していく
				this.RemoveMaterial(node_gameObject);

			}
			ContentsRoot = contentsRootNode;
		}

		/// <summary>
		/// マスクテクスチャを変更する
		/// </summary>
		public void SetMaskTexure(Texture2D texture)
		{
			MaskTexture	= texture;

			ImageMaterial.SetTexture("_MaskTex" ,MaskTexture);
			FontMaterial.SetTexture("_MaskTex" ,MaskTexture);

		}

		// トップフェード処理のオンオフ
		public void SetTopFadeDispFlag(bool _flag)
		{
			ImageMaterial.SetFloat("_TopFadeDispFlag", _flag==true?1.0f:0.0f);
			FontMaterial.SetFloat("_TopFadeDispFlag",  _flag==true?1.0f:0.0f);

			// フラグ切り替え
			TopFadeFlag = _flag;

		}

		// 下部フェード処理のオンオフ
		public void SetButtomFadeDispFlag(bool _flag)
		{
			ImageMaterial.SetFloat("_ButtomFadeDispFlag", _flag==true?1.0f:0.0f);
			FontMaterial.SetFloat("_ButtomFadeDispFlag",  _flag==true?1.0f:0.0f);

			// フラグ切り替え
			ButtomFadeFlag = _flag;

		}

		/// <summary>
		/// 追従する
		/// </summary>
		public void SetFollow()
		{
			FollowObjectSize = true ;
		}

		/// <summary>
		/// 追従解除
		/// </summary>
		public void ResetFollow()
		{
			FollowObjectSize = false;
		}

		// フェード範囲外の領域を再描画する。
		public void RedrawInsideRectObject(GameObject contentsRootNode)
		{

			Transform	nodeTree	= contentsRootNode.GetComponentInChildren<Transform>();
			// The root's anchoredPosition.y is negated to give a scroll offset in the same
			// downward-positive Y that is used for each child.
			float OffsetY = -contentsRootNode.gameObject.GetComponent<RectTransform>().anchoredPosition.y ;

			if(nodeTree.childCount==0) {return;}

			// Top is measured downward and adjusted by the offset. For example, with root y 200
			// (offset -200) and a child at y -300, height 100 and pivot 0.5, top is 300 - 50 - 200
			// = 50 and bottom is 150.
			foreach(Transform node in nodeTree)
			{
				GameObject node_gameObject	= node.gameObject;
				RectTransform rectTrans = node_gameObject.GetComponent<RectTransform>();

				// 各オブジェクトのY座標を算出する
				// オブジェクトの上端を算出する
				float OwnTopY = -rectTrans.anchoredPosition.y - (rectTrans.sizeDelta.y*rectTrans.pivot.y) + OffsetY;
				// オブジェクトの下端を算出する
				float OwnBomY = OwnTopY + rectTrans.sizeDelta.y ;

				// 上端、下端ともに上の場合
				if(OwnTopY < ClippingRect.yMin && OwnBomY < ClippingRect.yMin) {
					// A child lying wholly above or wholly below ClippingRect is skipped together
					// with its whole subtree.
					continue; 
				}
				//  上端、下端ともに下の場合
				else if(OwnTopY > ClippingRect.yMax && OwnBomY > ClippingRect.yMax) {
					continue ;
				}

				var image = node_gameObject.GetComponent<UnityEngine.UI.Image>();
				if(image != null)
				{
					image.material = null;
					// Clearing and then reassigning the material, and then toggling the object off
					// and on, makes the Graphic rebuild with the current material state.
					image.material = ImageMaterial;
					image.gameObject.SetActive(false);
					image.gameObject.SetActive(true);
				}
				var text = node_gameObject.GetComponent<UnityEngine.UI.Text>();
				if(text != null)
				{
					text.material = null;
					text.material = FontMaterial;
					text.gameObject.SetActive(false);
					text.gameObject.SetActive(true);
				}
				//子要素についても設定していく
				this.RedrawInsideRectObject(node_gameObject);
			}
		}

		public Material GetImageMaterial()
		{
			return ImageMaterial;
		}

		public Material GetFontMaterial()
		{
			return FontMaterial;
		}

		/// <summary>
		/// Lets callers create the materials before Unity calls Start, which then keeps them.
		/// </summary>
		public void Init()
		{
			// Start keeps the existing materials when ImageMaterial is already set, so calling
			// Init early does not lead to a second creation.
			Start();
		}

		void Start () 
		{
			if (ImageMaterial == null) {
				// new Material makes a copy, so property changes made through this component do
				// not alter the shared resource assets.
				ImageMaterial = new Material( Resources.Load<Material>("Material/AlphaMaskFade") );
				FontMaterial = new Material( Resources.Load<Material>("Material/AlphaMaskFadeFont") );
			}

			// Re-sent on every Start, so the serialized MaskTexture reaches the materials even
			// when Init created them earlier.
			ImageMaterial.SetTexture("_MaskTex" ,MaskTexture);
			FontMaterial.SetTexture("_MaskTex" ,MaskTexture);
		}

		// Update is called once per frame
		void Update () 
		{

		}

		// Update is called once per frame
		void LateUpdate () 
		{

			// Runs after the frame's movement and layout changes, so the mask tracks where the
			// base object is for this frame.
			if (FollowObjectSize && BaseObjectRectTransform != null) {
				SetShaderparameters(BaseObjectRectTransform, this.BaseCamera, this.FollowObjectSize);
			}
		}
	}
}
