// The start command: dotnet run --project host -- [--scene NAME] [session.txt]
// Reads commands, one a line, from the file or standard input and runs each (see Player), until they end or the game
// quits. The saved game (PlayerPrefs) is kept in persistentDataPath, a fixed folder under the local application data.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Menu", file = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--scene" && i + 1 < args.Length)
				scene = args[++i];
			else
				file = args[i];
		}
		EngineLoop.SaveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			Application.companyName, Application.productName);
		Player.Start(scene);
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null) {
			if (file != null && line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			Player.Run(line);
		}
		PlayerPrefs.Save();
	}
}
