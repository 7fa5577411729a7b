using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// IDs of the leaderboard period rewards the user has already claimed.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeaderboardRewardsClaimed")]
public partial class LeaderboardRewardsClaimed : Serializable<LeaderboardRewardsClaimed>
{
	[XmlElementAttribute("RewardID")]
	public List<string> Items = new List<string>();

	public LeaderboardRewardsClaimed()
	{
	}

	public bool RewardIsClaimed(string strRewardID)
	{
		return Items.Contains(strRewardID);
	}

	public void RecordRewardClaimed(string strRewardID)
	{
		if (!Items.Contains(strRewardID))
		{
			Items.Add(strRewardID);
		}
	}
}
