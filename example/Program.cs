// The host's part: the program. It starts the game at its splash scene and then reads the user's
// commands (see Host) from the file named on the command line, or from standard input. The save is
// PlayerPrefs' default file: $GAME_PREFS_FILE, else ./playerprefs.save.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = Console.In;
		if (args.Length > 0) {
			if (!File.Exists(args[0])) {
				Console.Error.WriteLine("no such input file: " + args[0]);
				return 1;
			}
			input = new StreamReader(args[0]);
		}
		Scenes.Start();
		Host.Run(input, Console.Out);
		if (input != Console.In)
			input.Dispose();
		return 0;
	}
}
