// Stand-in for Unity's device classes (Unity engine): Screen, Input (no touches), SystemInfo, Resources, Gizmos (no-op).
using System;

namespace UnityEngine
{
	public sealed class Screen
	{
		/// <summary>
		/// These are fixed at 960 by 640 whatever the window is, where Unity reports the real size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID"); return string.IsNullOrEmpty(id) ? "device-1" : id; }
		}
	}

	public sealed class Resources
	{
		// No assets ship: a GameObject asset is a blank placeholder outside the scene, a texture a blank texture.
		public static Object Load(string path)
		{
			Object asset;
			if (EngineHost.s_resources.TryGetValue(path, out asset)) return asset;
			// Unity gives null when no asset exists at the path; here a placeholder named after
			// the path's last segment comes back.
			return new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject)) return Load(path);
			if (!typeof(Texture).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(RenderTexture)) return null;
			Object o = (Object)Activator.CreateInstance(systemTypeInstance);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
