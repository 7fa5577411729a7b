// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/values kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Values { get { if (s_values == null) Load(); return s_values; } }

		// One line per key: type letter (i or s), escaped key, escaped value.
		internal static void Load()
		{
			s_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
				if (parts[0] == "i") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else s_values[key] = value;
			}
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : "s";
				string value = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			// Values go to a tab-separated text file under persistentDataPath, not to the platform
			// store Unity uses, such as the registry on Windows.
			File.WriteAllText(FilePath, sb.ToString());
		}
		/// <summary>
		/// Each Set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}
}
