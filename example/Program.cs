using System;

namespace Host {
	/// <summary>
	/// Starts the game in a console: builds the scene, runs frames, reads commands from stdin and prints the screen.
	/// </summary>
	public static class Program {
		public static void Main() {
			Scene.Build();
			HostCommands.Wait(HostCommands.SecondsPerLine);
			Console.Write(HostCommands.Screen());
			Console.WriteLine("Commands: " + HostCommands.Grammar);
			string line;
			do {
				// The end of the input closes the game as quit does.
				line = (Console.ReadLine() ?? "quit").Trim();
				if (line.Length == 0) {
					continue;
				}
				Console.WriteLine("> " + line);
				try {
					Console.Write(HostCommands.Run(line));
				} catch (Exception e) {
					Console.WriteLine("Error: " + e);
					Console.Write(HostCommands.Screen());
				}
			} while (line != "quit");
		}
	}
}
