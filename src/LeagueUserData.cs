using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One finished home game of a league member: the opponent and both final scores.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeagueGameProgressionData")]
public partial class LeagueGameProgressionData
{
	public LeagueGameProgressionData()
	{
	}

	[XmlAttributeAttribute("OpponentId")] public string OpponentId { get; set; }
	[XmlAttributeAttribute("UserFinalScore")] public int UserFinalScore { get; set; }
	[XmlAttributeAttribute("OpponentFinalScore")] public int OpponentFinalScore { get; set; }
	[XmlAttributeAttribute("CompletionTime")] public DateTime CompletionTime { get; set; }
}

/// <summary>
/// A member of a league: who he is, what he paid to join, his finished home games and whether he
/// collected his reward.
/// </summary>
[Serializable]
[XmlTypeAttribute("LeagueUserData")]
public partial class LeagueUserData : Serializable<LeagueUserData>
{
	public LeagueUserData()
	{
		LeagueGameProgressionDataList = new List<LeagueGameProgressionData>();
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("PrimaryDarkColor")] public string PrimaryDarkColor { get; set; }
	[XmlAttributeAttribute("PrimaryLightColor")] public string PrimaryLightColor { get; set; }
	[XmlAttributeAttribute("CurrencyTypeEntry")] public ECurrencyType CurrencyTypeEntry { get; set; }
	[XmlAttributeAttribute("EntryFeeAmount")] public int EntryFeeAmount { get; set; }
	[XmlAttributeAttribute("JoinedLeagueTime")] public DateTime JoinedLeagueTime { get; set; }
	[XmlAttributeAttribute("LastUpdateTime")] public DateTime LastUpdateTime { get; set; }
	[XmlAttributeAttribute("RewardCollected")] public bool RewardCollected { get; set; }

	[XmlElementAttribute("Game")]
	public List<LeagueGameProgressionData> LeagueGameProgressionDataList { get; set; }
}

/// <summary>
/// A row of a league's standings.
/// </summary>
public partial class LeagueScoreboardUser
{
	public string ID { get; set; }
	public string Name { get; set; }
	public int iWins { get; set; }
	public int iLosses { get; set; }
	public int RunDifferential { get; set; }
	public string GamesBack { get; set; }
	public string PctToDisplay { get; set; }
}
