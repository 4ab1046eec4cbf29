// Stand-in for the game engine's Application (see DESIGN.md): levels, paths, platform, URLs and quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-standin", "data");

		// The level the run started with (the player sets it, e.g. "RootScene"); additive loads leave it as it is.
		public static string loadedLevelName { get; set; } = "";

		public static int targetFrameRate { get; set; } = 30;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// A folder set by the player; PlayerPrefs keep their file under it.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Engine.LoadLevelAsync(levelName);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.Quit();
		}
	}
}
