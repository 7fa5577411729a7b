using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A league the user joined: its members by user ID and its time limit. Every member plays one
/// home game against each other member; a tie counts as a win for the home side. Standings sort
/// by wins, then by run differential.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeagueData")]
public partial class LeagueData
{
	/// <summary>
	/// Leagues are filled from this many buckets.
	/// </summary>
	public const int BUCKET_COUNT = 2;

	public LeagueData()
	{
		LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();
	}

	[XmlAttributeAttribute("LeagueId")] public string LeagueId { get; set; }
	[XmlAttributeAttribute("LeagueTypeId")] public string LeagueTypeId { get; set; }
	[XmlAttributeAttribute("LeagueStarted")] public bool LeagueStarted { get; set; }
	[XmlAttributeAttribute("ExpirationDateTime")] public DateTime ExpirationDateTime { get; set; }

	[XmlIgnore]
	public Dictionary<string, LeagueUserData> LeagueUserDataDictionary { get; set; }

	[XmlElementAttribute("LeagueUserData")]
	public LeagueUserData[] LeagueUserDataProxy
	{
		get { return new List<LeagueUserData>(LeagueUserDataDictionary.Values).ToArray(); }
		set
		{
			LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();
			if (value != null)
			{
				foreach (LeagueUserData oUser in value)
				{
					LeagueUserDataDictionary[oUser.ID] = oUser;
				}
			}
		}
	}

	/// <summary>
	/// A random bucket ID for joining a league.
	/// </summary>
	public static string GetBucketForUser()
	{
		return new Random().Next(BUCKET_COUNT).ToString();
	}

	private static string LocalUserID()
	{
		return AppManager.Instance.StorageManager.UserData.ID;
	}

	/// <summary>
	/// A null ID means the local user.
	/// </summary>
	public LeagueUserData GetLeagueUserDataForID(string strID)
	{
		LeagueUserData oUser = null;
		LeagueUserDataDictionary.TryGetValue(strID ?? LocalUserID(), out oUser);
		return oUser;
	}

	public int GetUsersInStartedLeague()
	{
		return LeagueUserDataDictionary.Count;
	}

	/// <summary>
	/// One home game against every other member (the configured size until the league starts).
	/// </summary>
	public int GetTotalNumberOfHomeGamesToPlayInLeague()
	{
		int iUsers = LeagueUserDataDictionary.Count;
		if (!LeagueStarted)
		{
			LeagueConfig config = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
			if (config != null)
			{
				iUsers = config.TotalUsers;
			}
		}
		return Math.Max(0, iUsers - 1);
	}

	public int GetHomeGamesAlreadyPlayedForLocalUser()
	{
		LeagueUserData me = GetLeagueUserDataForID(null);
		return (me == null) ? 0 : me.LeagueGameProgressionDataList.Count;
	}

	public bool HasUserFinishedAllHomeGames()
	{
		return GetHomeGamesAlreadyPlayedForLocalUser() >= GetTotalNumberOfHomeGamesToPlayInLeague();
	}

	/// <summary>
	/// The first member (by join time) the local user has not played at home yet, or null.
	/// </summary>
	public string GetOpponentIDForUsersNextNewHomeGame()
	{
		LeagueUserData me = GetLeagueUserDataForID(null);
		if (me == null)
		{
			return null;
		}
		List<LeagueUserData> members = new List<LeagueUserData>(LeagueUserDataDictionary.Values);
		members.Sort((a, b) => a.JoinedLeagueTime.CompareTo(b.JoinedLeagueTime));
		foreach (LeagueUserData oUser in members)
		{
			if (oUser.ID != me.ID && !me.LeagueGameProgressionDataList.Exists(x => x.OpponentId == oUser.ID))
			{
				return oUser.ID;
			}
		}
		return null;
	}

	/// <summary>
	/// Complete once started and either expired or every member has played all his home games.
	/// </summary>
	public bool IsLeagueComplete()
	{
		if (!LeagueStarted)
		{
			return false;
		}
		if (AppManager.Instance.StorageManager.CurrentDateTime() >= ExpirationDateTime)
		{
			return true;
		}
		int iHomeGames = GetTotalNumberOfHomeGamesToPlayInLeague();
		foreach (LeagueUserData oUser in LeagueUserDataDictionary.Values)
		{
			if (oUser.LeagueGameProgressionDataList.Count < iHomeGames)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsWithdrawAllowed()
	{
		return !LeagueStarted;
	}

	public ELeagueStatus GetStatus()
	{
		if (!LeagueStarted)
		{
			return ELeagueStatus.WaitingForOthersToJoin;
		}
		if (IsLeagueComplete())
		{
			return (!IsRewardCollected() && GetRewardForUser(LocalUserID()) != null) ? ELeagueStatus.WaitingToCollectReward : ELeagueStatus.Done;
		}
		return HasUserFinishedAllHomeGames() ? ELeagueStatus.WaitingForRemainingResults : ELeagueStatus.InProgress;
	}

	public bool IsRewardCollected()
	{
		LeagueUserData me = GetLeagueUserDataForID(null);
		return me != null && me.RewardCollected;
	}

	public void MarkRewardCollected()
	{
		LeagueUserData me = GetLeagueUserDataForID(null);
		if (me != null)
		{
			me.RewardCollected = true;
		}
	}

	/// <summary>
	/// The configured reward for the member's final place, or null when that place has none.
	/// </summary>
	public RewardData GetRewardForUser(string strID)
	{
		LeagueConfig config = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
		int iStanding = GetUserStanding(strID);
		if (config == null || config.Rewards == null || iStanding < 0 || iStanding >= config.Rewards.Length || RewardData.IsNullOrEmpty(config.Rewards[iStanding]))
		{
			return null;
		}
		return config.Rewards[iStanding];
	}

	/// <summary>
	/// Standings: every finished game counted for both sides, sorted by wins then run differential.
	/// </summary>
	public List<LeagueScoreboardUser> GetScoreboardData()
	{
		Dictionary<string, LeagueScoreboardUser> rows = new Dictionary<string, LeagueScoreboardUser>();
		foreach (LeagueUserData oUser in LeagueUserDataDictionary.Values)
		{
			LeagueScoreboardUser row = new LeagueScoreboardUser();
			row.ID = oUser.ID;
			row.Name = oUser.Name;
			rows[oUser.ID] = row;
		}
		foreach (LeagueUserData oUser in LeagueUserDataDictionary.Values)
		{
			foreach (LeagueGameProgressionData game in oUser.LeagueGameProgressionDataList)
			{
				LeagueScoreboardUser home = rows[oUser.ID];
				LeagueScoreboardUser away;
				rows.TryGetValue(game.OpponentId ?? string.Empty, out away);
				bool bHomeWon = game.UserFinalScore >= game.OpponentFinalScore;
				int iDiff = game.UserFinalScore - game.OpponentFinalScore;
				home.iWins += bHomeWon ? 1 : 0;
				home.iLosses += bHomeWon ? 0 : 1;
				home.RunDifferential += iDiff;
				if (away != null)
				{
					away.iWins += bHomeWon ? 0 : 1;
					away.iLosses += bHomeWon ? 1 : 0;
					away.RunDifferential -= iDiff;
				}
			}
		}

		List<LeagueScoreboardUser> list = new List<LeagueScoreboardUser>(rows.Values);
		list.Sort((a, b) => (a.iWins != b.iWins) ? b.iWins.CompareTo(a.iWins) : b.RunDifferential.CompareTo(a.RunDifferential));
		if (list.Count > 0)
		{
			LeagueScoreboardUser leader = list[0];
			foreach (LeagueScoreboardUser row in list)
			{
				int iGames = row.iWins + row.iLosses;
				float fPct = (iGames == 0) ? 0f : (float)row.iWins / iGames;
				row.PctToDisplay = fPct.ToString(".000", System.Globalization.CultureInfo.InvariantCulture);
				float fBack = ((leader.iWins - row.iWins) + (row.iLosses - leader.iLosses)) / 2f;
				row.GamesBack = (fBack <= 0f) ? "-" : fBack.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		return list;
	}

	public LeagueScoreboardUser GetScoreboardForCurrentUser()
	{
		string strID = LocalUserID();
		return GetScoreboardData().Find(x => x.ID == strID);
	}

	/// <summary>
	/// The member's zero-based place in the standings (null: the local user), -1 when not a member.
	/// </summary>
	public int GetUserStanding(string strID)
	{
		string strFind = strID ?? LocalUserID();
		return GetScoreboardData().FindIndex(x => x.ID == strFind);
	}

	/// <summary>
	/// True when the local user has as many wins as a member next to him in the standings, so run
	/// differential decided his place.
	/// </summary>
	public bool ShouldShowTiebreakerMessage()
	{
		List<LeagueScoreboardUser> list = GetScoreboardData();
		int iIndex = list.FindIndex(x => x.ID == LocalUserID());
		if (iIndex < 0)
		{
			return false;
		}
		return (iIndex > 0 && list[iIndex - 1].iWins == list[iIndex].iWins) ||
			(iIndex + 1 < list.Count && list[iIndex + 1].iWins == list[iIndex].iWins);
	}
}

/// <summary>
/// The leagues the user is in.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeagueList")]
public partial class LeagueList
{
	[XmlElementAttribute("LeagueData")]
	public List<LeagueData> Items = new List<LeagueData>();

	public LeagueList()
	{
	}

	public LeagueData Get(string strLeagueID)
	{
		return Items.Find(x => x.LeagueId == strLeagueID);
	}

	public void Add(LeagueData leagueData)
	{
		Items.Add(leagueData);
	}

	/// <summary>
	/// True while the user waits for a league of that type to fill up.
	/// </summary>
	public bool IsWaitingForLeagueWithTypeToStart(string strLeagueTypeID)
	{
		return Items.Exists(x => x.LeagueTypeId == strLeagueTypeID && !x.LeagueStarted);
	}

	public List<LeagueData> ToList()
	{
		return new List<LeagueData>(Items);
	}
}
