using System;
using System.IO;
using UnityEngine;

namespace Units
{
	/// <summary>
	/// A test's own folder: its save folder, and when it needs files the game does not ship, a copy of
	/// the game's Resources with those files written in.
	/// </summary>
	public abstract class UnitTest : IDisposable
	{
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "unit-test-" + Guid.NewGuid().ToString("N"));

		protected string SaveFolder { get { return Path.Combine(Dir, "save"); } }

		// The game's Resources plus the given files (path under Resources, text).
		protected string Resources(params (string path, string text)[] files)
		{
			string folder = Path.Combine(Dir, "Resources");
			foreach (string file in Directory.GetFiles(GameRun.ResourcesFolder, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(folder, Path.GetRelativePath(GameRun.ResourcesFolder, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			foreach ((string path, string text) in files) Write(folder, path, System.Text.Encoding.UTF8.GetBytes(text));
			return folder;
		}

		protected static void Write(string folder, string path, byte[] data)
		{
			string to = Path.Combine(folder, path);
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.WriteAllBytes(to, data);
		}

		// A new engine world on this test's save folder.
		protected void Init(string resources = null)
		{
			EngineHost.Init(resources ?? GameRun.ResourcesFolder, SaveFolder);
		}

		// The example's host after Boot, for its typed commands.
		protected ConsoleHost Host { get; private set; }

		// Boots the game as the example does and runs until the home screen has started.
		protected void Boot(string resources = null)
		{
			Host = new ConsoleHost();
			Host.Boot(resources ?? GameRun.ResourcesFolder, SaveFolder);
			EngineHost.Run(3f);
		}

		// The live popup with that title, or null.
		protected static CanvasPopupEntity Popup(string title)
		{
			foreach (CanvasPopupEntity p in UnityEngine.Object.FindObjectsOfType<CanvasPopupEntity>())
				if (p.transform.Find("Window/TitleText").GetComponent<UnityEngine.UI.Text>().text == title) return p;
			return null;
		}

		protected static string Text(Component root, string path)
		{
			return root.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
		}

		public void Dispose()
		{
			if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
		}
	}
}
