using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace Zenmetor.Kontagent
{
	public static class Kontagent
	{
		private static Regex _alphaNumericSubRegex = new Regex("^[A-Za-z0-9_-]*$");
		private static bool _initialized = false;

		class Logger : LoggerSingleton <Logger> {
			public Logger()
			{
				SetLoggerName("Package.Kontagent");
			}
		};

#region Private methods
		static void KontagentStartSession(string apiKey, bool testMode, bool jailbroken, bool encrypted, string appVersion) {}
		static void KontagentCustomEvent(string name, string st1, string st2, string st3, string level, string val, string data) {}
		static void KontagentRevenueTracking(int val) {}
		static string KontagentGetUserIDString() { return string.Empty; }

		static string DictionaryToJSON(Dictionary<string, string> dict)
		{
			if (dict == null)
				return null;
			// Null and empty both yield null, so no "{}" is ever sent.
			if (dict.Count == 0)
				return null;

			StringBuilder sb = new StringBuilder("{");

			foreach (KeyValuePair<string, string> entry in dict)
			{
				// Length is 1 only right after "{", so commas go before the second and later
				// entries, e.g. {"a":"1","b":"2"}.
				if (sb.Length > 1)
					sb.Append(",");

				sb.Append("\"");
				sb.Append(entry.Key);
				sb.Append("\":\"");
				sb.Append(entry.Value);
				sb.Append("\"");
			}

			sb.Append("}");
			return sb.ToString();
		}

		static void CheckStringParam(string paramName, string param)
		{
			// Debug.Assert only fires in builds with DEBUG defined; otherwise a bad value is
			// passed through unchanged. The pattern also allows '_', '-' and the empty string.
			if (!_alphaNumericSubRegex.IsMatch(param))
				Debug.Assert(false, "Error: String param '" + paramName + "' is not alphanumeric.");
			// The limit is inclusive: 32 characters pass, 33 fail.
			if (param.Length > 32)
				Debug.Assert(false, "Error: String param '" + paramName + "' is greater than 32 characters.");
		}

		static void CheckJSONForNotContainingKey(Dictionary<string, string> data, string key)
		{
			if (data.ContainsKey(key))
			{
				// The key is removed before the assert, so it is still dropped in builds where
				// Debug.Assert does nothing.
				data.Remove(key);
				Debug.Assert(false, "Error: JSON should not contain key: '" + key + "'.");
			}
		}
#endregion

		/// <summary>
		/// Starts a session with the specified API key. This method should be invoked before all other methods in the Kontagent API.
		/// </summary>
		/// <param name="apiKey">API key</param>
		public static void StartSession(string apiKey)
		{
			// Defaults: testMode off, jailbreak reporting on.
			StartSession(apiKey, false, true);
		}

		/// <summary>
		/// Starts a session with the specified API key. This method should be invoked before all other methods in the Kontagent API.
		/// </summary>
		/// <param name="apiKey">API key</param>
		public static void StartSession(string apiKey, bool testMode, bool reportJailbroken)
		{
			Logger.Debug("StartSession:{0}", apiKey);
			if (reportJailbroken)
			{
				KontagentStartSession(apiKey, testMode, Zenmetor.Integrity.IsJailbroken(), Zenmetor.Integrity.IsEncrypted(), Zenmetor.UnityBuildSystem.BuildInfo.bundleVersion);
			}
			else
			{
				// With reporting off, the device is always reported as not jailbroken and
				// encrypted.
				KontagentStartSession(apiKey, testMode, false, true, Zenmetor.UnityBuildSystem.BuildInfo.bundleVersion);
			}
			_initialized = true;
		}

		/// <summary>
		/// Logs an event.  Can include 0 or more optional sub-tags as strings. Can also include optional level and value integers. Specified sub-tags must be 32 characters or less and must consist only of alphanumeric characters.
		/// </summary>
		/// <param name="name">Name of the event.</param>
		/// <param name="st1">First sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="st2">Second sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="st3">Third sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="level">Integer value corresponding to the the level at which the event took place, 0-255.</param>
		/// <param name="val">Integer value corresponding to a value associated with the event. Can be a negative value.</param>
		public static void LogEvent(string name, string st1, string st2, string st3, int? level, int? val)
		{
			LogEvent(name, st1, st2, st3, level, val, null);
		}

		/// <summary>
		/// Logs an event.  Can include 0 or more optional sub-tags as strings. Can also include optional level and value integers. Specified sub-tags must be 32 characters or less and must consist only of alphanumeric characters.
		/// </summary>
		/// <param name="name">Name of the event.</param>
		/// <param name="st1">First sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="st2">Second sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="st3">Third sub-tag. Must consist only of alphanumeric characters.</param>
		/// <param name="level">Integer value corresponding to the the level at which the event took place, 0-255.</param>
		/// <param name="val">Integer value corresponding to a value associated with the event. Can be a negative value.</param>
		public static void LogEvent(string name, string st1, string st2, string st3, int? level, int? val, Dictionary<string, string> data)
		{
			// Events logged before StartSession are dropped silently.
			if (!_initialized)
				return;

			Dictionary<string, string> dictionary = null;
			if (data != null)
			{
				// Copy before checking, because the reserved-key checks remove entries and the
				// caller's dictionary must stay unchanged.
				dictionary = new Dictionary<string, string>(data);
				CheckJSONForNotContainingKey(dictionary, "ver");
				CheckJSONForNotContainingKey(dictionary, "os_version");
				CheckJSONForNotContainingKey(dictionary, "device_version");
				CheckJSONForNotContainingKey(dictionary, "jb");
				CheckJSONForNotContainingKey(dictionary, "encrypted");
				CheckJSONForNotContainingKey(dictionary, "ab_group");
				CheckJSONForNotContainingKey(dictionary, "idfa");
				CheckJSONForNotContainingKey(dictionary, "idfv");
				CheckJSONForNotContainingKey(dictionary, "language");
				CheckJSONForNotContainingKey(dictionary, "country");
			}
			
			// name is always checked, so it must not be null; Regex.IsMatch throws on null.
			CheckStringParam("name", name);
			Logger.Debug("LogEvent:{0}", name);
			if (st1 != null)
			{
				CheckStringParam("st1", st1);
				Logger.Debug("st1 = {0}", st1);
			}
			if (st2 != null)
			{
				CheckStringParam("st2", st2);
				Logger.Debug("st2 = {0}", st2);
			}
			if (st3 != null)
			{
				CheckStringParam("st3", st3);
				Logger.Debug("st3 = {0}", st3);
			}
			// A null level skips the 0-255 range check and is sent as null.
			string levelStr = level.HasValue ? level.Value.ToString() : null;
			if (levelStr != null)
			{
				if (level.Value < 0 || level.Value > 255)
					Debug.Assert(false, "Error: level param is out of range; must be between 0 and 255 (inclusive).");
				Logger.Debug("level = {0}", levelStr);
			}
			string valStr = val.HasValue ? val.Value.ToString() : null;
			if (valStr != null)
				Logger.Debug("v = {0}", valStr);

			KontagentCustomEvent(name, st1, st2, st3, levelStr, valStr, DictionaryToJSON(dictionary));
		}
		
		/// <summary>
		/// Track revenue generated within the application.
		/// </summary>
		/// <param name="val">Cents representing the cost of the item</param>
		public static void RevenueTracking(int val)
		{
			if (!_initialized)
				return;

			// This checks the device on every call, even if the session was started with
			// reportJailbroken false.
			if (Zenmetor.Integrity.IsJailbroken())
				return; // No cheating revenue by using a Jailbroken / hacked device!

			KontagentRevenueTracking(val);
			Logger.Debug("Revenue tracking  val = {0}", val);
		}

		/// <summary>
		/// Returns the logged in user's ID.
		/// </summary>
		public static string GetUserID()
		{
			// Unlike the other calls, this does not check _initialized.
			return KontagentGetUserIDString();
		}
		
	} //class Kontagent
} //namespace Zenmetor.Kontagent
