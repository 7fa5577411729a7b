// Stands in for the maker's device-integrity check: a genuine, encrypted install on a device that is not jailbroken.
namespace Zenmetor
{
	public static class Integrity
	{
		public static bool IsJailbroken()
		{
			return false;
		}

		public static bool IsEncrypted()
		{
			return true;
		}
	}
}
