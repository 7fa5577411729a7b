// Stands in for the maker's social plug-in wrapper (Facebook and Google Play Games / GameCircle): nobody is signed in.
using System;
using System.Collections;
using System.Collections.Generic;

public class ASocial_Wrapper
{
	public static ASocial_Wrapper Instance = new ASocial_Wrapper();

	public GameServices AndroidGameServices = new GameServices();
	public FacebookSocial Facebook = new FacebookSocial();

	/// <summary>Play Games is not supported here: no sign-in, so scores and achievements go nowhere.</summary>
	public class GameServices
	{
		public bool IsPgsSupported { get; set; }
		public bool IsSignedIn { get; set; }
		public bool ShowFriendDialog { get; set; }

		public IEnumerator AmazonInit(Action done)
		{
			yield return null;
			done();
		}

		public void SignIn()
		{
		}

		public void SignOut()
		{
			IsSignedIn = false;
		}

		public void GetCurrentLeaderboardValues()
		{
		}

		/// <summary>board is the game's ELeaderboardType.</summary>
		public void IncrementLeaderboardScore(Enum board, int amount)
		{
		}

		/// <summary>achievement is the game's Achievement.</summary>
		public void UpdateAchievementIncremental(object achievement, int value)
		{
		}

		public void ShowAchievements()
		{
		}

		public void ShowLeaderboards()
		{
		}
	}

	/// <summary>Facebook through the plug-in: its status stays NOT_STARTED, so queries and requests send nothing.</summary>
	public class FacebookSocial : zenmetor.Telbeto.FacebookWrapper
	{
		public void SendFQLQuery(string query)
		{
		}

		/// <summary>friend is the game's FacebookFriendData.</summary>
		public void SendAppRequest(object friend)
		{
		}

		public void SendAppRequest(List<string> friendIds, bool toAll)
		{
		}
	}
}

/// <summary>The result of a Facebook FQL query sent through ASocial_Wrapper.</summary>
public class FacebookFQLQueryEventArgs
{
	string result;

	public FacebookFQLQueryEventArgs(string result)
	{
		this.result = result;
	}

	public string GetFQLQueryResult()
	{
		return result;
	}
}
