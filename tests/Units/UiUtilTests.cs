/*
 * Exercises UI helpers in a bare engine world: the alpha mask generator, the scroll rect's cursors
 * and fades, the rect fade's mask texture and materials, the long-tap component and the screen
 * capture. MaskResources builds a Resources copy with empty material files and a List prefab
 * written as JSON. In that prefab, ScrollRect, RectAlphaMaskFade and ScrollRectCustom are wired by
 * name to Content, the four cursor images and two scrollbars. Tests advance the engine with
 * EngineHost.Step or Run, then read pixels, material properties, enabled flags and event counts.
 */
using System.IO;
using Evolve.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Units
{
	public class UiUtilTests : UnitTest
	{
		// The mask materials are not shipped (no screen uses them): empty material files stand in.
		string MaskResources()
		{
			// Content is 720x3000 in a 720x1000 view, so at first only vertical scrolling is
			// possible. Row and Label are the Image and Text that SetMaterial later reaches.
			return Resources(("Material/AlphaMask.mat", ""), ("Material/AlphaMaskFade.mat", ""), ("Material/AlphaMaskFadeFont.mat", ""),
				("Prefabs/UnitTest/List.prefab", @"{""name"": ""List"", ""components"": [
					{""type"": ""RectTransform"", ""fields"": {""sizeDelta"": [720, 1000]}},
					{""type"": ""ScrollRect"", ""fields"": {""content"": {""ref"": ""Content""}, ""verticalScrollbar"": {""ref"": ""VBar""}, ""horizontalScrollbar"": {""ref"": ""HBar""}}},
					{""type"": ""Evolve.UI.RectAlphaMaskFade""},
					{""type"": ""Evolve.UI.ScrollRectCustom"", ""fields"": {""upCursor"": {""ref"": ""Up""}, ""downCursor"": {""ref"": ""Down""}, ""leftCursor"": {""ref"": ""Left""}, ""rightCursor"": {""ref"": ""Right""}}}],
				""children"": [
					{""name"": ""Content"", ""components"": [{""type"": ""RectTransform"", ""fields"": {""sizeDelta"": [720, 3000]}}],
						""children"": [{""name"": ""Row"", ""components"": [{""type"": ""Image""}], ""children"": [{""name"": ""Label"", ""components"": [{""type"": ""Text""}]}]}]},
					{""name"": ""Up"", ""components"": [{""type"": ""Image""}]}, {""name"": ""Down"", ""components"": [{""type"": ""Image""}]},
					{""name"": ""Left"", ""components"": [{""type"": ""Image""}]}, {""name"": ""Right"", ""components"": [{""type"": ""Image""}]},
					{""name"": ""VBar"", ""components"": [{""type"": ""Scrollbar""}]}, {""name"": ""HBar"", ""components"": [{""type"": ""Scrollbar""}]}]}"));
		}

		[Fact]
		public void AlphaMaskGenerator_DrawsTheShapesIntoTheMask()
		{
			Init(MaskResources());
			AlphaMaskGenerator mask = new AlphaMaskGenerator(72, 128); // a tenth of the screen
			Texture2D tex = mask.GetAlphaMaskTexture();
			// Maps a screen point to a mask pixel by dividing by 10 and flipping y; for example
			// (95,45) reads pixel (9,123).
			System.Func<int, int, byte> alpha = (x, y) => ((Color32)tex.GetPixel(x / 10, 127 - y / 10)).a; // screen y grows downward

			Texture2D image = new Texture2D(2, 2, TextureFormat.RGBA32, false);
			image.SetPixels32(new[] { new Color32(0, 0, 0, 30), new Color32(0, 0, 0, 40), new Color32(0, 0, 0, 10), new Color32(0, 0, 0, 20) }); // rows bottom first
			// The shapes are a 100x50 rectangle from the origin, a circle of radius 100 at
			// (360,640), and a circle at (200,1000) whose edge fades.
			mask.AddSquare(0, 0, 100, 50);
			mask.AddCircle(360, 640, 100);
			mask.AddFadeCircle(200, 1000, 100, 50);
			mask.Apply();

			// Both corners inside the square give 255. An x of 105 is past its width and a y of 55
			// past its height.
			Assert.Equal((255, 255, 0, 0), (alpha(0, 0), alpha(95, 45), alpha(105, 10), alpha(10, 55)));
			// (455,640) is 95 from the centre, inside the circle; (445,725) is about 120 away on
			// the diagonal, outside it.
			Assert.Equal((255, 255, 0), (alpha(360, 640), alpha(455, 640), alpha(445, 725)));
			Assert.Equal(255, alpha(200, 1000));
			Assert.InRange(alpha(290, 1000), 1, 254); // in the fade band
			Assert.Equal(0, alpha(300, 1000));
			Assert.Same(tex, mask.GetAlphaMaskMaterial().GetTexture("_MaskTex"));

			// an image gives its alpha at its scaled place, the right way up, stretched to the size
			// drawn; Reset cleared the shapes before
			mask.Reset();
			mask.AddImage(image, 400, 40, 40, 40);
			mask.Apply();
			// Screen y grows downward, so the top screen row of the image area takes the image's
			// top row (10 and 20) and the lower row takes 30 and 40. (360,640) is 0 because the
			// circle is gone.
			Assert.Equal((10, 20, 30, 40, 0), (alpha(405, 45), alpha(435, 45), alpha(405, 75), alpha(435, 75), alpha(360, 640)));
		}

		[Fact]
		public void ScrollRectCustom_ShowsTheCursorsAndFadesOfTheSidesLeftToScroll()
		{
			Init(MaskResources());
			GameObject list = Evolve.Util.GameObjectFactory.CreateGameObject("Prefabs/UnitTest/List", null);
			ScrollRect scroll = list.GetComponent<ScrollRect>();
			// Steps one frame and encodes the state. Each cursor shows as its first letter or -,
			// the active scrollbars as V and H, then the top and bottom fade flags follow.
			System.Func<string> state = () =>
			{
				EngineHost.Step();
				Material fade = list.GetComponent<RectAlphaMaskFade>().GetImageMaterial();
				string s = "";
				foreach (string c in new[] { "Up", "Down", "Left", "Right" }) s += list.transform.Find(c).GetComponent<Image>().enabled ? c[0] : '-';
				return s + " " + (scroll.verticalScrollbar.gameObject.activeSelf ? "V" : "-") + (scroll.horizontalScrollbar.gameObject.activeSelf ? "H" : "-")
					+ " " + fade.GetFloat("_TopFadeDispFlag") + fade.GetFloat("_ButtomFadeDispFlag");
			};

			// At the top the top flag reads 1 and the bottom flag 0; at the bottom the reverse
			// holds, and midway both are 0.
			Assert.Equal("-D-- V- 10", state()); // at the top
			scroll.normalizedPosition = new Vector2(0f, 0.5f);
			Assert.Equal("UD-- V- 00", state());
			scroll.normalizedPosition = new Vector2(0f, 0f);
			Assert.Equal("U--- V- 01", state());

			scroll.content.sizeDelta = new Vector2(1440f, 500f); // wider, not taller
			// Now twice the view's width and shorter than its height, the content scrolls only
			// sideways. Only the horizontal bar and side cursors apply, and both flags read 1.
			Assert.Equal("---R -H 11", state());
			// A normalized x of 1 is the right end, so only Left remains.
			scroll.normalizedPosition = new Vector2(1f, 1f);
			Assert.Equal("--L- -H 11", state());
		}

		[Fact]
		public void RectAlphaMaskFade_FadesTheTopAndBottomRows_OnTheMaterialsOfTheContent()
		{
			Init(MaskResources());
			GameObject list = Evolve.Util.GameObjectFactory.CreateGameObject("Prefabs/UnitTest/List", null);
			RectAlphaMaskFade fade = list.GetComponent<RectAlphaMaskFade>();
			GameObject content = list.transform.Find("Content").gameObject;

			fade.Init(); // set up before the first frame: Start keeps the materials
			fade.SetMaterial(content);
			EngineHost.Step();
			Assert.Same(fade.GetImageMaterial(), content.transform.Find("Row").GetComponent<Image>().material);
			Assert.Same(fade.GetFontMaterial(), content.transform.Find("Row/Label").GetComponent<Text>().material);

			// With these arguments, mask rows 0 to 9 fall by 0.25 per row from 1 at each end to 0
			// at rows 4 and 5.
			fade.SetRectParamaters(0f, 100f, 720f, 10f, true, 4);
			Texture2D mask = (Texture2D)fade.GetFontMaterial().GetTexture("_MaskTex");
			float[] rows = new float[10];
			for (int i = 0; i < 10; i++) rows[i] = mask.GetPixel(0, i).a;
			Assert.Equal(new[] { 1f, 0.75f, 0.5f, 0.25f, 0f, 0f, 0.25f, 0.5f, 0.75f, 1f }, rows, new Tolerance());
			Assert.Same(mask, fade.GetImageMaterial().GetTexture("_MaskTex"));
			// The y value is 100 over 1280, about 0.078.
			Assert.Equal(new Vector4(0f, 100f / 1280f, 1f, 128f), fade.GetImageMaterial().GetVector("_MaskAreaXYWH"));

			fade.RemoveMaterial(content);
			// RemoveMaterial takes the fade material off the content's Image.
			Assert.NotSame(fade.GetImageMaterial(), content.transform.Find("Row").GetComponent<Image>().material);
		}

		/// <summary>
		/// Compares floats within 0.01. GetHashCode returns one value for all, so values that count
		/// as equal never hash apart.
		/// </summary>
		sealed class Tolerance : System.Collections.Generic.IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
			public int GetHashCode(float f) { return 0; }
		}

		[Fact]
		public void UGuiLongTap_FiresOnceAfterTheHold_AndItsReleaseOnlyAfterALongPress()
		{
			Init();
			UGuiLongTap tap = new GameObject("LongTap").AddComponent<UGuiLongTap>();
			int pressed = 0, released = 0;
			tap.onLongPress.AddListener(() => pressed++);
			tap.onLongPressRelease.AddListener(() => released++);

			tap.OnPointerDown(null); // as the event system would
			// The long press fires between 0.4 and 0.6 s and only once, though the hold lasts 1.6
			// s.
			EngineHost.Run(0.4f);
			Assert.Equal(0, pressed);
			EngineHost.Run(0.2f);
			Assert.Equal(1, pressed);
			EngineHost.Run(1f);
			tap.OnPointerUp(null);
			Assert.Equal((1, 1), (pressed, released));

			tap.OnPointerDown(null);
			// Released after 0.2 s, before the hold fires, so neither event runs.
			EngineHost.Run(0.2f);
			tap.OnPointerUp(null);
			EngineHost.Run(1f);
			Assert.Equal((1, 1), (pressed, released));
		}

		[Fact]
		public void ScreenCapture_WritesThePngAndGivesItsSprite_AndRefusesAnAreaOffTheScreen()
		{
			Init();
			Evolve.Util.ScreenCapture capture = new GameObject("Capture").AddComponent<Evolve.Util.ScreenCapture>();
			Evolve.Util.ScreenCapture.CaptureResult result = null;
			capture.finishCapture += r => result = r;

			capture.Capture(10, 300, 200, 100);
			// The result is 200x100, and the same image is written as SNS_PICTURE_NAME in the save
			// folder.
			EngineHost.Run(0.2f);
			Assert.Equal((200, 100), (result.width, result.height));
			Texture2D png = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			Assert.True(png.LoadImage(File.ReadAllBytes(Path.Combine(SaveFolder, ResourcesConfig.SNS_PICTURE_NAME))));
			Assert.Equal((200, 100), (png.width, png.height));
			Assert.Equal((new Rect(0, 0, 200, 100), ResourcesConfig.SNS_PICTURE_NAME), (result.sprite.rect, result.sprite.name));
			Assert.Same(result.sprite, result.sprite);

			result = null; // a centre left of the middle
			capture.CaptureCenter(-10, 0, 100, 100);
			EngineHost.Run(0.2f);
			Assert.Equal((100, 100), (result.width, result.height));

			result = null;
			capture.Capture(0, 300, 800, 100);
			capture.CaptureCenter(-400, 0, 100, 100);
			EngineHost.Run(0.2f);
			// An area 800 wide and a centre 400 to the left both lie off the screen, so neither
			// call reports a result.
			Assert.Null(result);
		}
	}
}
