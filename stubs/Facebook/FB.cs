// Stands in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod): init completes, but nobody logs in (a login ends cancelled).
using System;
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
	{
		onInitComplete();
	}

	public static void Login(string scope = "", Action<FBResult> callback = null)
	{
		if (callback != null)
		{
			callback(new FBResult("{\"cancelled\":true}", null));
		}
	}

	public static void Logout()
	{
	}

	/// <summary>
	/// No Graph API request is made: each callback gets empty text and this error, unlike the real
	/// SDK, which queries Facebook.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback = null, Dictionary<string, string> formData = null)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, "Not logged in"));
		}
	}

	public static void PublishInstall(Action<FBResult> callback = null)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, null));
		}
	}
}
