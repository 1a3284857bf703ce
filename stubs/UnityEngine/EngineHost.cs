// The host's entry point into the engine stand-in (Unity's player would do this): reset the
// engine, open the first view, run frames of 1/30 s, set input for the next frame, send pause
// and quit, read what GUI drew and what the game asked of the platform.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Destroys every object (also those kept by DontDestroyOnLoad), stops all coroutines, sets
		// Time back to 0, clears input, GUI labels and the Resources cache, sets the platform back to
		// Android, makes the persistentDataPath folder and reads PlayerPrefs again from it.
		public static void Init(string resourcesFolder, string persistentDataPath)
		{
			Runtime.Reset();
			Input.Reset();
			Application.platformValue = RuntimePlatform.Android;
			Application.dataPath = persistentDataPath;
			if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
			Application.lastURL = null;
			QuitRequested = false;
			Resources.Reset(resourcesFolder);
			PlayerPrefs.Load();
		}

		// Instantiates the view at a Resources path as a root object of the first scene (it keeps
		// the view's name); Awake and OnEnable run now, Start at the first Step.
		public static GameObject Open(string viewPath)
		{
			return Runtime.OpenView(viewPath);
		}

		public static void Step()
		{
			Runtime.Step();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 30.0);
			for (int i = 0; i < frames; i++) Runtime.Step();
		}

		// Mouse button 0 down at screenPos during the next frame, up in the frame after.
		public static void Press(Vector2 screenPos)
		{
			Input.Press(screenPos);
		}

		// The Escape key (Android back) down during the next frame.
		public static void Back()
		{
			Input.Back();
		}

		public static void Pause(bool paused)
		{
			Runtime.SendToAll("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			Runtime.SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// Set by Application.Quit().
		public static bool QuitRequested { get; internal set; }

		// Labels and window titles drawn by GUI/GUILayout in the last frame.
		public static IList<string> GuiLabels { get { return Runtime.guiLabels.AsReadOnly(); } }

		public static RuntimePlatform Platform
		{
			get { return Application.platformValue; }
			set { Application.platformValue = value; }
		}

		// The last URL given to Application.OpenURL (null if none).
		public static string LastOpenedURL { get { return Application.lastURL; } }
	}
}
