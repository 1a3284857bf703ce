/*
 * Tests an AbsApi subclass against a real local HTTP server. TestApi points the request at that
 * server, lets a test change the time-out between sends and records what SuccessDisposal receives.
 * Server answers requests in arrival order from a fixed reply list and keeps each request's body
 * and headers. StepUntil runs engine frames while the request and its reply travel on other
 * threads. The tests cover the posted form and headers, the retry popup after a failure or a
 * time-out, the priority among CommonResponseDto error codes, and the error popup for an unknown
 * code and for a time-out.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evolve.Util;
using UnityEngine;
using Xunit;

namespace Units
{
	public class ApiTests : UnitTest
	{
		/// <summary>
		/// The URL and time-out are plain fields, so a test can change them before each send.
		/// results gets one entry for each body passed to SuccessDisposal.
		/// </summary>
		public class TestApi : AbsApi
		{
			public string url;
			/// <summary>
			/// The retry test lowers this to 2 s so that an unanswered request times out quickly,
			/// then sets it back to 60 s.
			/// </summary>
			public float timeout = 60f;
			public readonly List<string> results = new List<string>();

			protected override string Url { get { return url; } }

			protected override float Time_out { get { return timeout; } }

			public override void SuccessDisposal(string result) { results.Add(result); }
		}

		/// <summary>
		/// Runs the common-response parsing over a JSON string, so a test can read the errorCode it
		/// produces.
		/// </summary>
		public class TestDto : CommonResponseDto
		{
			public TestDto(string json) { SetCommonResponse(JSONParser.GetDictJSON(json)); }
		}

		// A local HTTP server answering the n-th request with the n-th reply (status, body); a null
		// reply leaves that request unanswered until the server stops.
		sealed class Server : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			readonly Thread thread;
			public readonly List<(string body, NameValueCollection headers)> Requests = new List<(string, NameValueCollection)>();
			public readonly string Url;

			public Server(params (int status, string body)?[] replies)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				// Port 0 makes the OS pick a free port; the probe is stopped so that HttpListener
				// can bind that same port under "/api/".
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/api/";
				probe.Stop();
				listener.Prefixes.Add(Url);
				listener.Start();
				thread = new Thread(() =>
				{
					try
					{
						for (int i = 0; ; i++)
						{
							// GetContext blocks until a request arrives; Stop in Dispose makes it
							// throw, and the catch ends the thread.
							HttpListenerContext c = listener.GetContext();
							string body = new StreamReader(c.Request.InputStream).ReadToEnd();
							lock (Requests) Requests.Add((body, c.Request.Headers));
							(int status, string body)? reply = i < replies.Length ? replies[i] : (200, "");
							// A null reply leaves the context open, so the client waits until its
							// time-out. The index still moves on: with replies (500), null, (200,
							// "ok"), the first request gets 500, the second gets nothing and the
							// third gets "ok".
							if (reply == null) continue;
							c.Response.StatusCode = reply.Value.status;
							byte[] b = Encoding.UTF8.GetBytes(reply.Value.body);
							c.Response.OutputStream.Write(b, 0, b.Length);
							c.Response.Close();
						}
					}
					catch (Exception) { } // stopped
				}) { IsBackground = true };
				thread.Start();
			}

			/// <summary>
			/// Locked because the server thread adds to Requests while the test reads the count.
			/// </summary>
			public int Count { get { lock (Requests) return Requests.Count; } }

			public void Dispose()
			{
				listener.Stop();
				listener.Close();
				// The join is bounded at 2 s so that Dispose cannot hang on the thread.
				thread.Join(2000);
			}
		}

		// Runs frames (or with step false, only waits) until done holds, at most 10 s: the request
		// goes and the reply comes on other threads.
		static void StepUntil(Func<bool> done, bool step = true)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// The wait is capped at 10 s; the Assert after the loop turns that cap into a test
			// failure.
			while (!done() && watch.Elapsed.TotalSeconds < 10)
			{
				if (step) EngineHost.Step();
				Thread.Sleep(5);
			}
			Assert.True(done());
		}

		[Fact]
		public void Request_PostsItsParamsWithTheVersionHeaders_ThenSuccessDisposalAndItsListener()
		{
			Init();
			using (Server server = new Server((200, "{\"error_code\":0}")))
			{
				TestApi api = new GameObject("Api").AddComponent<TestApi>();
				api.url = server.Url;
				api.AddParams("user_id", "u 1");
				int told = 0;
				// Asserting inside the listener shows that SuccessDisposal has already stored the
				// body when the listener fires.
				api.endRequestListener += () => { told++; Assert.Single(api.results); };

				api.Request();
				StepUntil(() => told == 1);

				Assert.Equal(new[] { "{\"error_code\":0}" }, api.results);
				(string body, NameValueCollection headers) = server.Requests[0];
				// The form body is URL-encoded, so the space in "u 1" goes as %20.
				Assert.Equal("user_id=u%201", body);
				// the version lines of appInfo, and Android's terminal type
				Assert.Equal(("1.0.0", "1", "2"), (headers["Appver"], headers["Appcode"], headers["Terminaltype"]));
				// These show that the Appcode and revision headers carry the configured version
				// code and revision number.
				Assert.Equal(1, BaseConfig.APP_VERSION_CODE);
				Assert.Equal("1", BaseConfig.APP_REV_NO);
			}
		}

		[Fact]
		public void FailureAndTimeout_ShowTheRetryPopup_WhoseRetrySendsAgain()
		{
			Boot();
			using (Server server = new Server((500, "down"), null, (200, "ok")))
			{
				TestApi api = new GameObject("Api").AddComponent<TestApi>();
				api.url = server.Url;
				int told = 0;
				api.endRequestListener += () => told++;

				api.Request();
				// The first reply is a 500, which brings up the connect-error popup instead of a
				// success.
				StepUntil(() => Popup(StringConstants.POPUP_CONNECT_ERROR_TITLE) != null);
				Assert.Equal(StringConstants.POPUP_CONNECT_ERROR_DETAIL, Text(Popup(StringConstants.POPUP_CONNECT_ERROR_TITLE), "Window/DetailText"));
				Assert.Empty(api.results);

				// the retry button sends again; this time no reply comes within the time-out (no
				// frames run until the request is in, so that it is not timed out before it is sent)
				api.timeout = 2f;
				Host.Execute("tap OkButton");
				StepUntil(() => server.Count == 2, false);
				// Half a second after the retry tap, the popup has closed.
				EngineHost.Run(0.5f);
				Assert.Null(Popup(StringConstants.POPUP_CONNECT_ERROR_TITLE));
				// Another 2 s passes the 2 s time-out of the unanswered second request, so the
				// popup shows again; told stays 0 because the listener only fired on success.
				EngineHost.Run(2f);
				Assert.NotNull(Popup(StringConstants.POPUP_CONNECT_ERROR_TITLE));
				Assert.Equal(0, told);

				// the back key on the retry popup retries too
				api.timeout = 60f;
				// The third request gets "ok", so results holds only that body and the server has
				// counted three requests.
				Host.Execute("back");
				StepUntil(() => told == 1);
				Assert.Equal(new[] { "ok" }, api.results);
				Assert.Equal(3, server.Count);
				EngineHost.Run(0.5f);
				Assert.Null(Popup(StringConstants.POPUP_CONNECT_ERROR_TITLE));
			}
		}

		[Fact]
		public void CommonResponse_AppUpdateWinsOverContentUpdate_WhichWinsOverDateChange()
		{
			// Builds a response with the given now_time and update flags and returns the errorCode
			// the DTO derives from it.
			Func<string, bool, bool, int> code = (now, contents, app) => new TestDto("{\"error_code\":0,\"now_time\":\"" + now +
				"\",\"ts\":\"1\",\"ptnid\":2,\"is_contents_update\":" + (contents ? "true" : "false") + ",\"is_app_update\":" + (app ? "true" : "false") + "}").errorCode;
			try
			{
				// The first call sets the day that later times are compared with: a later time on
				// the same day gives 0, and the next midnight gives DATE_CHANGE.
				code("2026-08-01 10:00:00", false, false);
				Assert.Equal(0, code("2026-08-01 23:59:59", false, false));
				// ptnid in the response is copied into PHOTON_ENABLE_ID; the finally block puts it
				// back to 1 for the other tests.
				Assert.Equal(2, BaseConfig.PHOTON_ENABLE_ID);
				Assert.Equal(ErrorConfig.DATE_CHANGE, code("2026-08-02 00:00:00", false, false));
				Assert.Equal(ErrorConfig.DOWNLOAD_UPDATE, code("2026-08-03 00:00:00", true, false));
				Assert.Equal(ErrorConfig.APP_UPDATE, code("2026-08-04 00:00:00", true, true));
			}
			finally
			{
				BaseConfig.PHOTON_ENABLE_ID = 1;
			}
		}

		[Fact]
		public void ErrorPopup_AnUnknownCodeGetsTheUnknownEntry_WhoseButtonGoesToTheTitle()
		{
			Boot();
			// 123456 has no entry of its own, so the popup uses the unknown-error text followed by
			// the code.
			CanvasPopupEntity popup = PopupFactory.MakeErrorPopupWindow(123456);
			popup.Show(false);
			Assert.Equal(StringConstants.POPUP_ERROR_TITLE, Text(popup, "Window/TitleText"));
			Assert.Equal("予期しないエラーが発生しました。" + StringConstants.POPUP_ERRORCODE_TEXT + "123456", Text(popup, "Window/DetailText"));
			Assert.Equal(new[] { StringConstants.POPUP_COMMON_BUTTON_TITLE }, Array.ConvertAll(popup.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));

			Host.Execute("back"); // the back key presses the button: to the title (the start)
			Assert.True(SceneManager.Instance.isSceneLoad);
			EngineHost.Run(3f);
			// Unity's overloaded == reports a destroyed object as null.
			Assert.True(popup == null);
			Assert.Equal(SceneConfig.SCENE_TITIE, SceneManager.Instance.GetNowScene());

			// the time-out entry has a retry button that runs the retry and closes
			int retried = 0;
			// The TIMEOUT entry takes a retry action; tapping its button runs that action once and
			// closes the popup.
			popup = PopupFactory.MakeErrorPopupWindow(ErrorConfig.TIMEOUT, () => retried++);
			popup.Show(false);
			Host.Execute("tap OkButton");
			EngineHost.Run(0.5f);
			Assert.Equal(1, retried);
			Assert.True(popup == null);
		}
	}
}
