// Stand-in for UnityEngine.Application (Unity engine): paths, platform, level loading through EngineHost's scene builders.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public sealed class Application
	{
		internal static string s_loadedLevelName = "";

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
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.3.0"; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static bool isQuitting { get; private set; }

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
	}
}
