/*
 * Tests the diagnostic overlays, the tap effect and the web view popup with the engine host.
 * Resources builds test prefabs from JSON descriptions that Init or Boot loads.
 * EngineHost.GuiLabels collects whatever is drawn by GUI during a frame, and EngineHost.Run
 * advances time.
 */
using System.Linq;
using Evolve.Util;
using UnityEngine;
using Xunit;

namespace Units
{
	public class MonitorTests : UnitTest
	{
		/// <summary>
		/// Four lines are expected, each memory figure with three decimals and either separator.
		/// {0} stands for the second figure on each memory line and is filled in by each test. The
		/// frame rate must read exactly 30.0.
		/// </summary>
		const string Status = @"^MonoMemory : \d+[.,]\d{3}/{0} \(MB\)\nUnityMemory : \d+[.,]\d{3}/{0} \(MB\)\nUpdateFps : 30[.,]0\nCacheNum : \d+$";

		[Fact]
		public void StatusMonitor_DrawsItsTextByGui_OrIntoItsCanvasWhileEnabled()
		{
			// A Monitor prefab set to the UGUI type, whose canvas prefab has one Text child that
			// receives the status lines.
			string res = Resources(
				("Prefabs/UnitTest/Monitor.prefab", @"{""name"": ""Monitor"", ""components"": [{""type"": ""StatusMonitor"",
					""fields"": {""type"": ""UGUI"", ""canvasPrefab"": {""view"": ""Prefabs/UnitTest/MonitorCanvas""}}}]}"),
				("Prefabs/UnitTest/MonitorCanvas.prefab", @"{""name"": ""MonitorCanvas"", ""children"": [{""name"": ""Text"", ""components"": [{""type"": ""Text""}]}]}"));
			Init(res);
			// A monitor added without prefab fields draws by GUI, and its second memory figure
			// reads 0.000.
			new GameObject("Monitor").AddComponent<StatusMonitor>();
			EngineHost.Run(1.1f); // the frame rate counts a second of frames
			Assert.Matches(Status.Replace("{0}", @"0[.,]000"), Assert.Single(EngineHost.GuiLabels));

			Init(res);
			StatusMonitor monitor = GameObjectFactory.CreateGameObject("Prefabs/UnitTest/Monitor", null).GetComponent<StatusMonitor>();
			EngineHost.Run(1.1f);
			// The UGUI monitor draws no GUI label and creates no canvas until SetEnable(true).
			Assert.Empty(EngineHost.GuiLabels);
			Assert.Null(GameObject.Find("MonitorCanvas"));
			monitor.SetEnable(true);
			// One frame after enabling, the canvas text is filled in, and the second memory figure
			// is now any number.
			EngineHost.Step();
			Assert.Matches(Status.Replace("{0}", @"\d+[.,]\d{3}"), GameObject.Find("MonitorCanvas/Text").GetComponent<UnityEngine.UI.Text>().text);
		}

		[Fact]
		public void LogViewer_ListsTheLastTwentyLogLines()
		{
			Init();
			new GameObject("LogViewer").AddComponent<LogViewer>();
			for (int i = 0; i < 25; i++) EV_Debug.Log("unit log " + i);
			EngineHost.Step();
			Assert.Equal(new[] { "Log Window" }.Concat(Enumerable.Range(5, 20).Select(i => "unit log " + i)), EngineHost.GuiLabels);
		}

		[Fact]
		public void TapEffect_AppearsWhereTouched_AndIsRemovedAfterPointNineSeconds()
		{
			Boot();
			Transform canvas = GameObject.Find("TapEffectCanvas").transform;
			Host.Execute("touch");
			Transform effect = canvas.Find("TapEffect");
			// The effect sits at the touch point with z 5.
			Assert.Equal(new Vector3(360f, 640f, 5f), effect.position);
			// The effect is still there at 0.8 s and gone after 1.0 s.
			EngineHost.Run(0.8f);
			Assert.True(canvas.Find("TapEffect") != null);
			EngineHost.Run(0.2f);
			Assert.True(canvas.Find("TapEffect") == null);
		}

		[Fact]
		public void WebViewPopup_LoadsItsUrl_AndFollowsThePagesMessages()
		{
			// no screen opens a web view popup: one built as the common popup is, with the web view
			Boot(Resources(("Prefabs/UnitTest/WebView-Popup.prefab", @"{""name"": ""WebView-Popup"", ""components"": [{""type"": ""Canvas""},
				{""type"": ""WebViewPopupEntity"", ""fields"": {""webViewObject"": {""ref"": ""WebView""}, ""normalButtonPrefab"": {""view"": ""Prefabs/Common/NormalButton""},
					""grid"": {""ref"": ""Window/Buttons""}, ""bgImage"": {""ref"": ""Bg""}, ""windowObj"": {""ref"": ""Window""}, ""titleText"": {""ref"": ""Window/TitleText""}}}],
				""children"": [{""name"": ""Bg"", ""components"": [{""type"": ""Image""}]}, {""name"": ""WebView"", ""components"": [{""type"": ""WebViewObject""}]},
					{""name"": ""Window"", ""children"": [{""name"": ""TitleText"", ""components"": [{""type"": ""Text""}]}, {""name"": ""Buttons"", ""components"": [{""type"": ""GridLayoutGroup""}]}]}]}")));
			// Builds the popup from the test prefab, adds one normal button, loads INFO_URL under
			// the title and shows it.
			System.Func<WebViewObject> open = () =>
			{
				WebViewPopupEntity popup = (WebViewPopupEntity)PopupFactory.MakePopupWindow(GameObjectFactory.CreateGameObject("Prefabs/UnitTest/WebView-Popup", null));
				popup.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.NORMAL, "閉じる", () => { });
				popup.Init("お知らせ", BaseConfig.INFO_URL);
				popup.Show(false);
				return popup.GetComponentInChildren<WebViewObject>();
			};

			WebViewObject web = open();
			Assert.Equal((BaseConfig.INFO_URL, 103, true), (web.Url, web.MarginTop, web.Visible));
			Assert.NotNull(Popup("お知らせ"));
			// "title:" renames the popup, "url:" opens the address outside the game, an unknown
			// message is ignored, and "close" destroys the popup after a short wait.
			web.CallFromJS("title:ランキング");
			web.CallFromJS("url:https://example.com/page");
			web.CallFromJS("other");
			Assert.Equal("https://example.com/page", EngineHost.LastOpenedURL);
			Assert.NotNull(Popup("ランキング"));
			web.CallFromJS("close");
			Host.Execute("wait 0.1");
			Assert.True(web == null);

			open();
			// Tapping the normal button also closes the popup.
			Host.Execute("tap NormalButton");
			EngineHost.Run(0.5f);
			Assert.Null(Popup("お知らせ"));

			web = open();
			// "goto:" starts loading that scene path; the popup is gone once the item scene is the
			// current one.
			web.CallFromJS("goto:" + SceneConfig.PATH_ITEM);
			Assert.True(SceneManager.Instance.isSceneLoad);
			EngineHost.Run(3f);
			Assert.True(web == null);
			Assert.Equal(SceneConfig.PATH_ITEM, SceneManager.Instance.GetNowScene().GetScenePath());
		}
	}
}
