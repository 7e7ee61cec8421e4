// Unity's part for this game, headless: builds the scene (Scene.cs), runs frames at 60 a second through
// the engine stand-in's player loop and takes a player's commands (Commands.cs) from standard input, one
// a line. The game's own log lines go to standard output as they happen.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>The optional argument is the data folder (persistentDataPath; PlayerPrefs live there).</summary>
		public static void Main(string[] args)
		{
			Scene.Build(args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "data"));
			Player.Frame();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line.Trim());
				if (!Commands.Run(line))
					break;
			}
		}
	}
}
