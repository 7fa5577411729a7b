/*
 * Logger singleton whose constructor sets its logger name to Package.MobileAppTracking.
 */
namespace Zenmetor.MobileAppTracking
{
	public class MobileAppTrackingLogger : LoggerSingleton<MobileAppTrackingLogger>
	{
		public MobileAppTrackingLogger()
		{
			SetLoggerName("Package.MobileAppTracking");
		}
	}
}
