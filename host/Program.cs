// The start command: dotnet run --project host -- [--scene NAME] [session.txt]
// Reads commands, one a line, from the file or standard input and runs each (see Player).
using System.IO;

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
		Player.Start(scene);
		TextReader input = file != null ? new StreamReader(file) : System.Console.In;
		string line;
		while ((line = input.ReadLine()) != null) {
			if (file != null && line.Trim().Length > 0)
				System.Console.WriteLine("> " + line.Trim());
			Player.Run(line);
		}
	}
}
