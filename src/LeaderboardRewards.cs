using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A currency amount of a leaderboard reward.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeaderboardRewardItem")]
public partial class LeaderboardRewardItem
{
	public LeaderboardRewardItem()
	{
	}

	/// <summary>
	/// "HardCurrency" or "SoftCurrency".
	/// </summary>
	[XmlAttributeAttribute("Type")] public string Type { get; set; }
	[XmlAttributeAttribute("Quantity")] public int Quantity { get; set; }

	public bool IsHardCurrency()
	{
		return Type == "HardCurrency";
	}

	public bool IsSoftCurrency()
	{
		return Type == "SoftCurrency";
	}
}

/// <summary>
/// The reward of a leaderboard for the places up to MaxRank, or for the top MaxPercentile percent.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeaderboardReward")]
public partial class LeaderboardReward
{
	public LeaderboardReward()
	{
	}

	[XmlAttributeAttribute("LeaderboardType")] public ELeaderboardType LeaderboardType { get; set; }
	[XmlAttributeAttribute("LeaderboardScope")] public ELeaderboardScope LeaderboardScope { get; set; }
	[XmlAttributeAttribute("MaxRank")] public int MaxRank { get; set; }
	[XmlAttributeAttribute("MaxPercentile")] public int MaxPercentile { get; set; }

	[XmlElementAttribute("Item")]
	public List<LeaderboardRewardItem> Items = new List<LeaderboardRewardItem>();
}

[Serializable]
[XmlTypeAttribute("LeaderboardRewards")]
public partial class LeaderboardRewards : Serializable<LeaderboardRewards>
{
	[XmlElementAttribute("LeaderboardReward")]
	public List<LeaderboardReward> Items = new List<LeaderboardReward>();

	public LeaderboardRewards()
	{
	}

	/// <summary>
	/// The first reward of the board whose rank or percentile range holds the place, or null.
	/// </summary>
	public LeaderboardReward GetByPlace(ELeaderboardType eType, ELeaderboardScope eScope, int iRank, long lPercentile)
	{
		return Items.Find(x => x.LeaderboardType == eType && x.LeaderboardScope == eScope &&
			((x.MaxRank > 0 && iRank <= x.MaxRank) || (x.MaxPercentile > 0 && lPercentile <= x.MaxPercentile)));
	}
}
