using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a run: boots the game in the engine stand-in and carries out one typed
/// command at a time (tap, touch, wait, back, pause, resume, show, quit).
/// </summary>
public class ConsoleHost
{
	// true after quit, or once the game called Application.Quit
	public bool Ended { get; private set; }

	// Unity would open the first scene; here the boot view is opened and kept for the whole run.
	public void Boot(string resourcesFolder, string saveFolder)
	{
		EngineHost.Init(resourcesFolder, saveFolder);
		UnityEngine.Object.DontDestroyOnLoad(EngineHost.Open("Scenes/Boot"));
	}

	// Runs one command line and returns what it printed.
	public string Execute(string commandLine)
	{
		StringWriter output = new StringWriter();
		string[] words = commandLine.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "":
				break;
			case "tap":
				// tap NAME N clicks the Nth of the buttons of that name (1 = the first created)
				int space = arg.LastIndexOf(' ');
				int? nth = space > 0 && int.TryParse(arg.Substring(space + 1), out int n) ? n : (int?)null;
				string name = nth.HasValue ? arg.Substring(0, space) : arg;
				Button[] named = UnityEngine.Object.FindObjectsOfType<Button>()
					.Where(b => Named(b.transform, name)).OrderBy(b => b.GetInstanceID()).ToArray();
				Button button = nth.HasValue ? named.ElementAtOrDefault(nth.Value - 1) : named.LastOrDefault();
				if (button == null)
					output.WriteLine("no button " + arg);
				else if (button.interactable && button.enabled)
				{
					// as Unity, an exception in a click handler is logged and the game goes on
					try { button.onClick.Invoke(); }
					catch (Exception e) { Debug.LogException(e); }
				}
				EngineHost.Step();
				break;
			case "touch":
				EngineHost.Press(new Vector2(Screen.width / 2f, Screen.height / 2f));
				EngineHost.Step();
				break;
			case "wait":
				EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "back":
				EngineHost.Back();
				EngineHost.Step();
				break;
			case "pause":
				EngineHost.Pause(true);
				break;
			case "resume":
				EngineHost.Pause(false);
				break;
			case "show":
				foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy).OrderBy(t => t.GetInstanceID()))
					output.WriteLine(text.gameObject.name + ": " + (text.text ?? string.Empty).Replace("\n", "\\n"));
				foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.gameObject.activeInHierarchy && b.interactable && b.enabled).OrderBy(b => b.GetInstanceID()))
					output.WriteLine("[" + b.gameObject.name + "]");
				foreach (string label in EngineHost.GuiLabels)
					output.WriteLine("GUI: " + label.Replace("\n", "\\n"));
				break;
			case "quit":
				EngineHost.Quit();
				Ended = true;
				break;
			default:
				output.WriteLine("unknown command: " + commandLine);
				break;
		}
		// as Unity, Application.Quit sends OnApplicationQuit before the end
		if (EngineHost.QuitRequested && !Ended)
		{
			EngineHost.Quit();
			Ended = true;
		}
		return output.ToString();
	}

	// NAME is the object's name, or the end of its path such as "item202/UseButton".
	static bool Named(Transform t, string name)
	{
		string[] names = name.Split('/');
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != names[i]) return false;
		return true;
	}
}
