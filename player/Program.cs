// The player: starts the game as the engine would (RootScene, or SCENE with its SCRIPTs), then reads commands from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.Player
{
	public static class Program
	{
		// Simulated seconds run after the start, so that the first screen is up before the first command.
		public const float Opening = 1.5f;

		public static int Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-player");
			List<string> rest = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--help" || args[i] == "-h")
				{
					Console.WriteLine("dotnet run --project player -- [--data DIR] [SCENE [SCRIPT...]]");
					return 0;
				}
				else rest.Add(args[i]);
			}
			string scene = rest.Count > 0 ? rest[0] : null;
			string[] scripts = rest.Count > 1 ? rest.GetRange(1, rest.Count - 1).ToArray() : new string[0];

			try
			{
				Start.Game(data, scene, scripts);
				Engine.Run(Opening);
				string line;
				while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				{
					try
					{
						if (!Shell.Do(line, Console.Out)) break;
					}
					catch (FormatException e)
					{
						Console.WriteLine(e.Message);
					}
				}
			}
			finally
			{
				Start.Stop();
			}
			return 0;
		}
	}
}
