using System;
using System.IO;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the example does (ConsoleHost) on a save folder of its own, and plays it by
/// the example's typed commands.
/// </summary>
public class GameRun : IDisposable
{
	public static readonly string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
	public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public ConsoleHost Host { get; private set; }

	// A new engine world on the same save folder, as when the app starts again.
	public GameRun Start()
	{
		Host = new ConsoleHost();
		Host.Boot(ResourcesFolder, SaveFolder);
		return this;
	}

	// Runs the commands in order and returns what the last one printed.
	public string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string command in commands) output = Host.Execute(command);
		return output;
	}

	public string Show() { return Do("show"); }

	public void Dispose()
	{
		if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
	}
}
