/// <summary>
/// Logger for the player service, registered under the name "App.TelbeTo".
/// </summary>
public class TelbeToLogger : LoggerSingleton<TelbeToLogger>
{
    /// <summary>
    /// The logger name is set once when the instance is constructed.
    /// </summary>
    public TelbeToLogger()
    {
        SetLoggerName("App.TelbeTo");
    }

    /// <summary>
    /// Maps the player service's log level onto this logger's Debug, Error, Warn or Info and passes
    /// the format and arguments through unchanged, while any other level falls to the default case
    /// and produces no output.
    /// </summary>
    public static void Log(zenmetor.Telbeto.LogLevel level, string format, params object[] args)
    {
        switch (level)
        {
            case zenmetor.Telbeto.LogLevel.LOG_LEVEL_DEBUG:
                Debug(format, args);
                break;

            case zenmetor.Telbeto.LogLevel.LOG_LEVEL_ERROR:
                Error(format, args);
                break;

            case zenmetor.Telbeto.LogLevel.LOG_LEVEL_WARN:
                Warn(format, args);
                break;

            case zenmetor.Telbeto.LogLevel.LOG_LEVEL_INFO:
                Info(format, args);
                break;

            default:
                break;
        }
    }
}
