// Stands in for the maker's logger base: one named logger per class T, writing to the engine log.
public class LoggerSingleton<T> where T : LoggerSingleton<T>, new()
{
	static string loggerName = typeof(T).Name;
	static T instance;

	public static void SetLoggerName(string name)
	{
		loggerName = name;
	}

	public static void Debug(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Line("DEBUG", format, args));
	}

	public static void Info(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Line("INFO", format, args));
	}

	public static void Warn(string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Line("WARN", format, args));
	}

	public static void Error(string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Line("ERROR", format, args));
	}

	static string Line(string level, string format, object[] args)
	{
		// The first use builds T, whose constructor names the logger.
		if (instance == null)
		{
			instance = new T();
		}
		return "[" + loggerName + "] " + level + ": " + (args != null && args.Length > 0 ? string.Format(format, args) : format);
	}
}
