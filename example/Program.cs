using System;
using System.IO;

// The README's start command: boots the game and plays it by commands read from standard input,
// one a line (see ConsoleHost). Arguments: [save folder] [Resources folder].
public static class Program
{
	public static void Main(string[] args)
	{
		string saveFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
		string resourcesFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Resources");
		Directory.CreateDirectory(saveFolder);

		// the game's log goes to standard error, what the commands print to standard output
		TextWriter output = Console.Out;
		Console.SetOut(Console.Error);
		ConsoleHost host = new ConsoleHost();
		host.Boot(resourcesFolder, saveFolder);
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null)
			output.Write(host.Execute(line));
	}
}
