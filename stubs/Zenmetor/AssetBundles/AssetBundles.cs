// Stands in for the maker's asset-bundle library: a bundle is a folder of files (named by asset path) under the configuration folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Zenmetor.AssetBundles
{
	/// <summary>
	/// A bundle's index URL is ".../&lt;name&gt;.version" (any "?query" is dropped): the folder ".../&lt;name&gt;/" holds
	/// the bundle's files and the .version file, if there, its build tag. Only file:// URLs or plain paths are read.
	/// </summary>
	public class IndexInfo
	{
		public enum State { None, Succeeded, Failed }

		public string Name;
		public string[] Urls;
		public string Folder;
		public string BuildTag { get; set; }
		public State state { get; set; }

		/// <summary>The cache holds the folder of this bundle's last successful load in this run.</summary>
		public void LoadFromCache()
		{
			state = Folder != null ? State.Succeeded : State.Failed;
		}

		public void LoadFromCacheOrDownload()
		{
			if (Urls != null)
			{
				foreach (string url in Urls)
				{
					string index = LocalPath(url);
					string folder = index.EndsWith(".version") ? index.Substring(0, index.Length - ".version".Length) : index;
					if (Directory.Exists(folder))
					{
						Folder = folder;
						BuildTag = File.Exists(index) && index != folder ? File.ReadAllText(index).Trim() : null;
						break;
					}
				}
			}
			LoadFromCache();
		}

		static string LocalPath(string url)
		{
			url = url.Split('?')[0];
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				return uri.IsFile ? uri.LocalPath : "";
			}
			return url;
		}
	}

	public class AssetBundles
	{
		/// <summary>Named only by an alias; nothing in it is used.</summary>
		public static class HTTP
		{
		}

		static Dictionary<string, IndexInfo> indexes = new Dictionary<string, IndexInfo>();

		public static IndexInfo GetOrCreateIndex(string name)
		{
			IndexInfo info;
			if (!indexes.TryGetValue(name, out info))
			{
				info = new IndexInfo();
				info.Name = name;
				indexes[name] = info;
			}
			return info;
		}

		/// <summary>The bundle's name is the index file's name without ".version".</summary>
		public static IndexInfo GetOrCreateIndex(string[] urls)
		{
			IndexInfo info = GetOrCreateIndex(Path.GetFileNameWithoutExtension(urls[0].Split('?')[0]));
			info.Urls = urls;
			return info;
		}

		/// <summary>Reads the file at that asset path from the loaded bundles; null when none has it.</summary>
		public static UnityEngine.Object Load(string path)
		{
			foreach (IndexInfo info in indexes.Values)
			{
				if (info.state == IndexInfo.State.Succeeded && File.Exists(Path.Combine(info.Folder, path)))
				{
					return new TextAsset(File.ReadAllText(Path.Combine(info.Folder, path)));
				}
			}
			return null;
		}
	}
}
