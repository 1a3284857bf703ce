// Stand-in for Unity's Time, Input, Application, Screen, SystemInfo and Debug: one clock and one
// input state that the host drives (EngineHost), the console for logs.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Runtime.time; } }

		public static float deltaTime { get { return Runtime.FrameTime; } }

		// The host's clock too: no wall time passes here but the frames'.
		public static float realtimeSinceStartup { get { return (float)Runtime.time; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	// Set by the host for the next frame: mouse button 0 and the Escape (Android back) key.
	public static class Input
	{
		static bool pendingPress, pendingBack;
		static Vector3 pendingPosition;
		static bool mouseDown, mouseHeld;
		static bool escapeDown;
		static Vector3 position;

		internal static void Press(Vector2 screenPos)
		{
			pendingPress = true;
			pendingPosition = screenPos;
		}

		internal static void Back()
		{
			pendingBack = true;
		}

		internal static void BeginFrame()
		{
			mouseDown = mouseHeld = pendingPress;
			if (pendingPress) position = pendingPosition;
			escapeDown = pendingBack;
			pendingPress = pendingBack = false;
		}

		internal static void Reset()
		{
			pendingPress = pendingBack = mouseDown = mouseHeld = escapeDown = false;
			position = pendingPosition = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return position; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escapeDown; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		internal static RuntimePlatform platformValue = RuntimePlatform.Android;
		internal static string dataPath = string.Empty;
		internal static string lastURL;

		public static RuntimePlatform platform { get { return platformValue; } }

		public static string persistentDataPath { get { return dataPath; } }

		public static void OpenURL(string url)
		{
			lastURL = url;
		}

		// The host ends its loop when it sees EngineHost.QuitRequested.
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }

		public static string operatingSystem { get { return "Android OS (stand-in)"; } }

		public static string deviceModel { get { return "Stand-in device"; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
