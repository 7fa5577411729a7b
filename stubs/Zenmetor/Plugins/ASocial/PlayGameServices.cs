// Stands in for the maker's Google Play Games plug-in: not signed in, so no friends are loaded.
using System.Collections.Generic;

namespace Zenmetor.Plugins.ASocial.PlayGameServices
{
	public class Friend
	{
		public string DisplayName { get; set; }
		public bool HasAppInstalled { get; set; }
	}

	public static class PlayGameServices
	{
		public static List<Friend> FriendsList = new List<Friend>();

		public static void LoadFriends()
		{
		}
	}
}
