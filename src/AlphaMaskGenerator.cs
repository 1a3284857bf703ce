/*
 * Builds a single-channel alpha mask texture on the CPU from queued circles, faded circles,
 * rectangles and images given in screen coordinates, and hands it to a material as "_MaskTex".
 * Each Add call only records a DrawContext. Apply then walks the records in order, scales each
 * into texture space with WidthRate and HeightRate, and writes the alpha values into _colArray
 * before uploading the array. Screen y counts downward, so each row is stored at TexHeight - 1 -
 * y. Apply does not clear _colArray, so shapes pile up across calls until Reset clears the alpha
 * and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Diagnostics;

public class AlphaMaskGenerator
{
	/// <summary>
	/// Not read by Apply; circles are rasterized analytically, without this texture.
	/// </summary>
	Texture2D CircleTexture;
	Texture2D SquareTexture;
	/// <summary>
	/// Alpha8 texture sized w by h; it receives _colArray on every Apply that has at least one
	/// queued draw.
	/// </summary>
	Texture2D AlphaTexture;
	Material AlphaMaskMaterial;

	/// <summary>
	/// Draw records in insertion order; later entries overwrite earlier ones where they overlap.
	/// </summary>
	List<DrawContext> DrawContextList;

	int TexWidth;
	int TexHeight;
	int ScreenWidth;
	int ScreenHeight;
	/// <summary>
	/// Texture pixels per screen unit, e.g. w = 320 and sw = 640 gives 0.5, so screen x = 100 lands
	/// on texel column 50.
	/// </summary>
	float WidthRate;
	float HeightRate;

	/// <summary>
	/// Working pixel buffer, TexWidth * TexHeight long, row-major with row 0 at the bottom as
	/// SetPixels32 expects.
	/// </summary>
	public Color32[] _colArray;
	/// <summary>
	/// Copy of the most recent source image's pixels, kept until DisposeImage.
	/// </summary>
	Color32[] _texBuf;

	//-----------------------------------------------------------------//
	//
	//	Constructor
	//
	//-----------------------------------------------------------------//
	public AlphaMaskGenerator (int w, int h, int sw = GameConstants.GAME_WIDTH, int sh = GameConstants.GAME_HEIGHT)
	{
		AlphaTexture = new UnityEngine.Texture2D (w, h, TextureFormat.Alpha8, false);
		AlphaTexture.filterMode = FilterMode.Bilinear;
		AlphaTexture.wrapMode = TextureWrapMode.Clamp;
		// Copies the loaded resource so that setting this generator's mask texture does not change
		// the shared asset.
		AlphaMaskMaterial = new Material (Resources.Load<Material> ("Material/AlphaMask"));


		DrawContextList = new List<DrawContext> ();

		TexWidth = w;
		TexHeight = h;
		ScreenWidth = sw;
		ScreenHeight = sh;
		WidthRate = (float)w / (float)sw;
		HeightRate = (float)h / (float)sh;

		_colArray = new Color32[TexWidth*TexHeight];
	}

	//-----------------------------------------------------------------//
	//
	//	Public Function
	//
	//-----------------------------------------------------------------//
	public void SetCircleTexture( Texture2D texture )
	{
		CircleTexture = texture;
	}
	public void SetSquareTexture( Texture2D texture )
	{
		SquareTexture = texture;
	}
	public void Reset()
	{
		// Only alpha is cleared; the colour channels do not matter for an Alpha8 texture.
		for (int x = 0; x < TexWidth*TexHeight; ++x){
			_colArray[x].a = 0;
		}

		DrawContextList.Clear ();
	}
	public void AddCircle( float x, float y, float radius )
	{
		DrawContext context = new DrawContext ();

		context.DrawCircle (x, y, radius);

		DrawContextList.Add (context);
	}
	public void AddFadeCircle( float x, float y, float radius, float fadeWidth )
	{
		DrawContext context = new DrawContext ();

		context.DrawFadeCircle (x, y, radius,fadeWidth);

		DrawContextList.Add (context);
	}
	public void AddSquare( float x, float y, float w, float h )
	{
		DrawContext context = new DrawContext ();

		context.DrawSquare (x, y, w, h);

		DrawContextList.Add (context);
	}
	public void AddImage( Texture2D tex, float x, float y, float w, float h )
	{
		DrawContext context = new DrawContext ();

		context.DrawImage (tex,x, y, w, h);

		DrawContextList.Add (context);
	}
	public void Apply()
	{
		// Unlike the later SetTexture call, this runs even when nothing is queued.
		AlphaMaskMaterial.mainTexture = null;

		//描画物がなければ終了
		if (DrawContextList.Count < 1) {
			return;
		}

		int xx, yy;

		//=================================
		// 描画物の数だけ文脈を処理
		//=================================
		foreach (DrawContext context in DrawContextList) {

			//描画タイプで分ける

			switch (context.Type) {
			case DrawContext.DrawType.DT_CIRCLE:
				{
					// RectValue.width holds the radius here, so rad2 is the squared radius in
					// screen units.
					float rad2 = context.RectValue.width * context.RectValue.width;
					int texX, texY;
					// Only the alpha of 255 matters; it marks the texel as fully covered.
					Color32 white = new Color32 (0, 0, 0, 255);

					// Scans a square of side 2r around the centre in screen units, e.g. r = 10
					// covers offsets -10..9 on each axis.
					for (yy = -(int)context.RectValue.width; yy < (int)context.RectValue.width; ++yy) {
						for (xx = -(int)context.RectValue.width; xx < (int)context.RectValue.width; ++xx) {

							// Squared distance from the centre, truncated to int, compared against
							// rad2 without a square root.
							int len = (int)((float)xx * (float)xx + (float)yy * (float)yy);

							if (len < rad2) {
								texX = (int)((context.RectValue.x + xx) * WidthRate);
								texY = (int)((context.RectValue.y + yy) * HeightRate);

								// Flips y so a screen row near the top lands in a high texture
								// row.
								var index = texX + (TexHeight - 1 - texY) * TexWidth;

								if (index >= 0 && index < TexWidth * TexHeight) {
									_colArray [index] = white;
								}
							}
						}
					}
					break;
				}
			case DrawContext.DrawType.DT_FADECIRCLE:
				{
					// For this type width is the radius and height is the fade width.
					float rad2 = context.RectValue.width * context.RectValue.width;

					float frad2 = context.RectValue.height * context.RectValue.height;

					// Pixels whose squared distance exceeds thres2 are faded, so the band is
					// measured in squared distance. For example r = 10 and fade 4 gives thres2 =
					// 84, and squared distances 85..99 fade.
					float thres2 = rad2 - frad2;

					// Alpha lost per unit of squared distance past thres2. With the numbers above
					// it is 255 / 16 = 15.94, so len = 99 removes 239 and leaves alpha 16.
					float feed = 255 / frad2;

					int texX, texY;
					Color32 white = new Color32 (0, 0, 0, 255);

					for (yy = -(int)context.RectValue.width; yy < (int)context.RectValue.width; ++yy) {
						for (xx = -(int)context.RectValue.width; xx < (int)context.RectValue.width; ++xx) {

							int len = (int)((float)xx * (float)xx + (float)yy * (float)yy);

							if (len < rad2) {
								texX = (int)((context.RectValue.x + xx) * WidthRate);
								texY = (int)((context.RectValue.y + yy) * HeightRate);

								var index = texX + (TexHeight - 1 - texY) * TexWidth;

								if (index >= 0 && index < TexWidth * TexHeight) {
									
									_colArray [index] = white;
									// Since len < rad2, len - thres2 stays below frad2, so al
									// stays under 255. With fade 0, thres2 equals rad2 and no
									// pixel fades; with fade larger than the radius, thres2 is
									// negative and every pixel fades.
									if (len > thres2) {

										int al = (int)(feed * (len - thres2));
										_colArray [index].a -= (byte)(al);
									}
								}
							}
						}
					}
					break;
				}
			case DrawContext.DrawType.DT_SQUARE:
				{
					Color32 white = new Color32 (0, 0, 0, 255);

					// Works directly in texture space. For example y = 100, h = 50 and HeightRate
					// 0.5 fill texel rows 50 through 74.
					for (yy = (int)(context.RectValue.y * HeightRate); yy < (int)(context.RectValue.y * HeightRate) + (int)(context.RectValue.height  * HeightRate); ++yy) {
						for (xx = (int)(context.RectValue.x * WidthRate); xx < (int)(context.RectValue.x * WidthRate) + (int)(context.RectValue.width * WidthRate); ++xx) {

							var index = xx + (TexHeight - 1 - yy) * TexWidth;
							if(index >= 0 && index < TexWidth*TexHeight){
								_colArray [index] = white;
							}
						}
					}
					break;
				}
			case DrawContext.DrawType.DT_IMAGE:
				{
					Stopwatch stopwatch = new Stopwatch();
					stopwatch.Start();

					float imWidth = context.Texture.width;
					float imHeight = context.Texture.height;

					// Walks the destination rect one screen unit at a time and samples the source
					// nearest-neighbour.
					float xgrad = 1.0f / context.RectValue.width;
					float ygrad = 1.0f / context.RectValue.height;

					// Source pixels advanced per screen unit. An image 100 wide drawn into a rect
					// 200 wide gives 0.5, so each source column is used twice.
					float xgrad2 = xgrad * imWidth;
					float ygrad2 = ygrad * imHeight;

					float srcX;

					// Kept in a field, so the pixel copy stays alive after Apply until
					// DisposeImage drops it.
					_texBuf = context.Texture.GetPixels32 ();
					int index;

					float maskX;

					float maskY = context.RectValue.y * HeightRate;
					float srcY = 0;
					for (int y = 0; y < context.RectValue.height; ++y) {
						maskX = context.RectValue.x * WidthRate;
						srcX = 0;

						for (int x = 0; x < context.RectValue.width; ++x) {
							index = (int)maskX + (TexHeight - 1 - (int)maskY) * TexWidth;
							if(index >= 0 && index < TexWidth*TexHeight){
								// Only the source alpha is copied. The source row (srcY) counts from
								// the top, as the mask row does; GetPixels32 gives rows bottom first.
								_colArray [index].a = _texBuf [(int)(srcX + ((int)imHeight - 1 - (int)srcY) * (int)imWidth)].a;
							}
							// The mask position advances by the texel rate, while the source
							// position advances by the source rate.
							maskX += WidthRate;
							srcX += xgrad2;
						}
						maskY += HeightRate;
						srcY += ygrad2;
					}
					stopwatch.Stop();
					UnityEngine.Debug.Log("Alpha Mask generate from Texture2D. Generate time= " + stopwatch.Elapsed);
					break;
				}
			default:
				{
					break;
				}
			}

		}
		// Uploads the whole buffer, including shapes from earlier Apply calls not cleared by
		// Reset.
		AlphaTexture.SetPixels32 (_colArray);
		AlphaTexture.Apply ();
		AlphaMaskMaterial.SetTexture ("_MaskTex", AlphaTexture);
	}

	/// <summary>
	/// Drops the cached image pixels and forces a full collection so the memory is reclaimed at
	/// once.
	/// </summary>
	public void DisposeImage(){
		_texBuf = null;
		System.GC.Collect ();
	}

	//-----------------------------------------------------------------//
	//
	//	Private Function
	//
	//-----------------------------------------------------------------//
	void GetTexturePixels(Texture2D tex, ref Color32[] buffer )	//参照渡しで行くからReturnはいらないよ♡
	{
		for (int y = 0; y < tex.height; ++y) {
			for (int x = 0; x < tex.width; ++x) {

				buffer [x + y * tex.width].a = 0;

			}
		}
	}
	//-----------------------------------------------------------------//
	//
	//	Utility Function
	//
	//-----------------------------------------------------------------//
	public void SetMaterialForImage( UnityEngine.UI.Image image )
	{
		// Assigns this generator's own material instance, so later Apply calls change what the
		// Image shows.
		image.material = AlphaMaskMaterial;
	}
	public Texture2D GetAlphaMaskTexture()
	{
		return AlphaTexture;
	}
	public Material GetAlphaMaskMaterial()
	{
		return AlphaMaskMaterial;
	}
	//-----------------------------------------------------------------//
	//
	//	Inner class
	//
	//-----------------------------------------------------------------//
	public class DrawContext
	{
		public enum DrawType
		{
			/// <summary>
			/// A record left in this state reaches Apply's default case and draws nothing.
			/// </summary>
			DT_NONE		= 0,
			DT_CIRCLE	= 1,
			DT_FADECIRCLE	= 2,
			DT_SQUARE	= 3,
			DT_IMAGE	= 4,
		}
		public DrawType Type;
		public Rect RectValue;
		public Texture2D Texture;

		public DrawContext(){
			Type = DrawType.DT_NONE;
			RectValue = new Rect (0, 0, 0, 0);
			Texture = null;

		}

		//描画物でそれぞれ別の関数にしてもOK
		public void DrawCircle( float x, float y, float radius )
		{
			Type = DrawType.DT_CIRCLE;

			RectValue.x = x;
			RectValue.y = y;
			RectValue.width = radius;
		}
		public void DrawFadeCircle( float x, float y, float radius, float fadewidth )
		{
			Type = DrawType.DT_FADECIRCLE;

			RectValue.x = x;
			RectValue.y = y;
			RectValue.width = radius;
			RectValue.height = fadewidth;
		}
		public void DrawSquare( float x, float y, float w, float h )
		{
			Type = DrawType.DT_SQUARE;

			RectValue.x = x;
			RectValue.y = y;
			RectValue.width = w;
			RectValue.height = h;
		}
		public void DrawImage(Texture2D tex, float x, float y, float w, float h )
		{
			Type = DrawType.DT_IMAGE;

			Texture = tex;
			RectValue.x = x;
			RectValue.y = y;
			RectValue.width = w;
			RectValue.height = h;
		}



	}//End of innerclass
}
