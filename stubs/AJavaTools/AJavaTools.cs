// Stands in for the AJavaTools Android plug-in: app version (from the GAME_VERSION_NAME environment variable, else "1.0"), build properties, clock.
using System;

namespace AJavaTools
{
	public static class GameInfo
	{
		public static string GetVersionName()
		{
			return Environment.GetEnvironmentVariable("GAME_VERSION_NAME") ?? "1.0";
		}
	}

	public static class Properties
	{
		public static string GetBuildTag()
		{
			return Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
		}

		/// <summary>Not the T Store build.</summary>
		public static bool IsBuildTStore()
		{
			return false;
		}
	}

	public static class Utils
	{
		public static string SecondsSinceEpoch()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
		}
	}
}
