using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A reward: a free agent player, or a count of one consumable category.
/// </summary>
[Serializable]
[XmlTypeAttribute("RewardData")]
public partial class RewardData
{
	public RewardData()
	{
	}

	[XmlAttributeAttribute("FreeAgentID")] public string FreeAgentID { get; set; }
	[XmlAttributeAttribute("ConsumableID")] public string ConsumableID { get; set; }
	[XmlAttributeAttribute("ConsumableCount")] public int ConsumableCount { get; set; }

	public static bool IsNullOrEmpty(RewardData rewardData)
	{
		return rewardData == null || (string.IsNullOrEmpty(rewardData.FreeAgentID) && string.IsNullOrEmpty(rewardData.ConsumableID));
	}

	/// <summary>
	/// The free agent, or an equivalent player when the user already has him.
	/// </summary>
	public string GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster()
	{
		return TieredSpenderTier.GetPlayerOrEquivalentNotOnTeam(FreeAgentID, null, null);
	}
}

/// <summary>
/// A kind of league users can join: size, time limit, entry fees and the reward of each place.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeagueConfig")]
public partial class LeagueConfig
{
	public LeagueConfig()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("Category")] public string Category { get; set; }
	[XmlAttributeAttribute("TotalUsers")] public int TotalUsers { get; set; }
	[XmlAttributeAttribute("TimeLimitInDays")] public int TimeLimitInDays { get; set; }
	[XmlAttributeAttribute("EntryFeeSoftCurrency")] public int EntryFeeSoftCurrency { get; set; }
	[XmlAttributeAttribute("EntryFeeHardCurrency")] public int EntryFeeHardCurrency { get; set; }
	[XmlAttributeAttribute("MaxProgressionDivisionAllowed")] public int MaxProgressionDivisionAllowed { get; set; }
	[XmlAttributeAttribute("EndOfGameRewardPayoffMappingWin")] public int EndOfGameRewardPayoffMappingWin { get; set; }
	[XmlAttributeAttribute("EndOfGameRewardPayoffMappingLoss")] public int EndOfGameRewardPayoffMappingLoss { get; set; }

	/// <summary>
	/// Rewards[0] is first place.
	/// </summary>
	[XmlElementAttribute("Reward")]
	public RewardData[] Rewards { get; set; }
}

[Serializable]
[XmlTypeAttribute("LeagueConfigs")]
public partial class LeagueConfigs : Serializable<LeagueConfigs>
{
	[XmlElementAttribute("LeagueConfig")]
	public List<LeagueConfig> Leagues = new List<LeagueConfig>();

	public LeagueConfigs()
	{
	}

	public LeagueConfig GetByID(string strID)
	{
		return Leagues.Find(x => x.ID == strID);
	}
}
