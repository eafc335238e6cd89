// Starts the game as the engine does: options --server URL and --save DIR, then typed commands.
using System;

public static class Program {
	public static void Main(string[] args) {
		string server = null, save = null;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--server") server = args[++i];
			else if (args[i] == "--save") save = args[++i];
		}
		Host.Start(server, save);
		string line;
		while ((line = Console.ReadLine()) != null && Host.Do(line)) { }
	}
}
