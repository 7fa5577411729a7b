// Stands in for the maker's push-notification library: keeps the app badge number it is given.
namespace Zenmetor.PushNotifications
{
	public class PushNotifications
	{
		static PushNotifications instance = new PushNotifications();

		public int BadgeNumber;

		public static PushNotifications GetInstance()
		{
			return instance;
		}

		public void SetBadgeNumber(int number)
		{
			BadgeNumber = number;
		}
	}
}
