// The start: the engine's part. It lays out the named scene (game or paint), then reads the
// start's commands, one a line, from standard input (see README.md).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Build(args.Length > 0 ? args[0] : "game");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Scene.Do(line); }
			catch (FormatException) { Console.WriteLine("bad command: " + line); }
			catch (IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
		}
	}
}
