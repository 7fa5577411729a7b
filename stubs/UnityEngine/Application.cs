// Stand-in for UnityEngine.Application (Unity engine): data paths and level loading through EngineHost's scene builders.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string s_loadedLevelName = "";

		/// <summary>
		/// Unity sets this path per platform; here it comes from GAME_DATA_PATH or a temp folder,
		/// and the folder is created on each read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string temporaryCachePath
		{
			get { string path = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(path); return path; }
		}
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
