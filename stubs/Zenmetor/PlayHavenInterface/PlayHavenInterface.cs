// Stands in for the maker's PlayHaven interface: no content, so the "more games" badge shows nothing.
namespace Zenmetor
{
	public static class PlayHavenInterface
	{
		public static int GetBadgeNumber()
		{
			return 0;
		}
	}
}
