using System;
using System.IO;

namespace player
{
	/// <summary>
	/// Starts at the Splash scene and reads commands from standard input, one a line.
	/// The save is kept in the folder given by --data (default: kotatsu-cats in the user's data folder).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "kotatsu-cats");
			for(int i = 0; i + 1 < args.Length; i++) {
				if(args[i] == "--data") data = args[i + 1];
			}
			Console.WriteLine("save folder: " + Path.GetFullPath(data));
			Commands.start(data);
			string line;
			while((line = Console.ReadLine()) != null) {
				string answer = Commands.execute(line);
				if(answer == null) break;
				if(answer.Length > 0) Console.WriteLine("> " + answer);
			}
			return 0;
		}
	}
}
