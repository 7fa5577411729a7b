// Stands in for the maker's localization library: the locale and a string table read from a tab-separated file.
using System.Collections.Generic;
using System.IO;

namespace Zenmetor.Localization
{
	public static class Strings
	{
		/// <summary>
		/// The table file for the current locale, set by the host: one entry a line, "key&lt;TAB&gt;text" (UTF-8);
		/// "\n" and "\t" in either part stand for a line break and a tab, lines without a tab are skipped.
		/// Null, or a missing file, means no table. A key with no entry comes back as the key.
		/// </summary>
		public static string TablePath;
		public static string Locale = "en";

		static Dictionary<string, string> table = new Dictionary<string, string>();
		static string tableReadFrom;

		public static string GetString(string key)
		{
			if (TablePath != tableReadFrom)
			{
				ReadTable();
			}
			string text;
			return key != null && table.TryGetValue(key, out text) ? text : key;
		}

		static void ReadTable()
		{
			table = new Dictionary<string, string>();
			tableReadFrom = TablePath;
			if (TablePath == null || !File.Exists(TablePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(TablePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
				{
					table[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
		}

		static string Unescape(string s)
		{
			return s.Replace("\\n", "\n").Replace("\\t", "\t");
		}
	}
}
