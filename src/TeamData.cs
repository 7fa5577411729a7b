/*
 * Builds one side of a game and compares it with the opposing side. The comparisons turn
 * differences in star ratings or upgrade levels into checkmarks, clamped to the range -4 to 4.
 * Ratings come from the shared player list by ID, and a roster range is averaged over its run of
 * position values. Every comparison reads the other side's RosterData, UpgradesOwned or Pitcher,
 * and these must be set before any comparison is called.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One side of a game: the user's roster, upgrades and gameplan as they were when the game took
/// them, the batting order and current pitcher, and the side's stats for this game.
/// </summary>
[Serializable]
[XmlTypeAttribute("TeamData")]
public partial class TeamData
{
	/// <summary>
	/// Only the order lists and the stats are created here, and the three pitcher IDs start at
	/// "-1". RosterData, UpgradesOwned, Gameplan, UsedPitchers, UsedSubs and FranchisePlayersInGame
	/// stay null until they are assigned.
	/// </summary>
	public TeamData()
	{
		BattingOrder = new List<string>();
		BoxScoreOrderBatters = new List<string>();
		BoxScoreOrderPitchers = new List<string>();
		PlayerStats = new DictionaryOfStats();
		TeamStats = new Stats();
		PotentialWinningPitcher = "-1";
		PotentialLosingPitcher = "-1";
		PotentialSavePitcher = "-1";
	}

	[XmlAttributeAttribute("UserID")] public string UserID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("PrimaryDarkColor")] public string PrimaryDarkColor { get; set; }
	[XmlAttributeAttribute("PrimaryLightColor")] public string PrimaryLightColor { get; set; }

	[XmlElementAttribute("RosterData")] public RosterData RosterData { get; set; }
	[XmlElementAttribute("UpgradesOwned")] public UpgradesOwned UpgradesOwned { get; set; }
	[XmlElementAttribute("Gameplan")] public Gameplan Gameplan { get; set; }

	[XmlElementAttribute("BattingOrder")] public List<string> BattingOrder { get; set; }
	[XmlAttributeAttribute("NextBatterSlot")] public int NextBatterSlot { get; set; }
	[XmlAttributeAttribute("Pitcher")] public string Pitcher { get; set; }
	[XmlAttributeAttribute("CurrentPitcherInningsPitched")] public int CurrentPitcherInningsPitched { get; set; }
	[XmlAttributeAttribute("CurrentPitcherRunsAllowed")] public int CurrentPitcherRunsAllowed { get; set; }
	[XmlAttributeAttribute("BattingStrikeoutCredits")] public int BattingStrikeoutCredits { get; set; }
	[XmlAttributeAttribute("BattingWalkCredits")] public int BattingWalkCredits { get; set; }
	[XmlAttributeAttribute("PotentialWinningPitcher")] public string PotentialWinningPitcher { get; set; }
	[XmlAttributeAttribute("PotentialLosingPitcher")] public string PotentialLosingPitcher { get; set; }
	[XmlAttributeAttribute("PotentialSavePitcher")] public string PotentialSavePitcher { get; set; }

	[XmlElementAttribute("UsedPitchers")] public string[] UsedPitchers { get; set; }
	[XmlElementAttribute("UsedSubs")] public string[] UsedSubs { get; set; }
	[XmlElementAttribute("BoxScoreOrderBatters")] public List<string> BoxScoreOrderBatters { get; set; }
	[XmlElementAttribute("BoxScoreOrderPitchers")] public List<string> BoxScoreOrderPitchers { get; set; }
	[XmlElementAttribute("FranchisePlayersInGame")] public List<string> FranchisePlayersInGame { get; set; }

	[XmlElementAttribute("PlayerStats")] public DictionaryOfStats PlayerStats { get; set; }
	[XmlElementAttribute("TeamStats")] public Stats TeamStats { get; set; }

	/// <summary>
	/// An ID the player list does not find, such as an empty slot, counts as 0 stars and lowers any
	/// average it is part of.
	/// </summary>
	private static float GetRating(string strID)
	{
		PlayerData oPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
		return (oPlayer == null) ? 0f : oPlayer.OverallRating;
	}

	/// <summary>
	/// Walks every enum value from eFirst to eLast inclusive, so the positions in between must be
	/// one unbroken run of the enum. Each value adds one to the divisor, including slots whose
	/// rating comes back 0.
	/// </summary>
	private static float GetAverageRating(RosterData roster, ERosterPositionType eFirst, ERosterPositionType eLast)
	{
		float fTotal = 0f;
		int iCount = 0;
		for (ERosterPositionType ePos = eFirst; ePos <= eLast; ePos++)
		{
			fTotal += GetRating(roster.GetID(ePos));
			iCount++;
		}
		return fTotal / iCount;
	}

	/// <summary>
	/// One checkmark per half star of difference, from -4 to 4.
	/// </summary>
	private static int Checkmarks(float fOurs, float fTheirs)
	{
		// Each half star counts as one mark. For 3.5 against 2.0 stars, 1.5 × 2 gives 3 marks. For
		// 4.5 against 1.0, the 7 marks are clamped to 4. Math.Round rounds a midpoint to even, so
		// a difference of 0.25 gives 0 and 0.75 gives 2.
		int iMarks = (int)Math.Round((fOurs - fTheirs) * 2f);
		return Math.Max(-4, Math.Min(4, iMarks));
	}

	/// <summary>
	/// Compares the lineups' average star ratings.
	/// </summary>
	public int HowManyBattingCheckmarksInComparison(TeamData opposingTeam)
	{
		return Checkmarks(GetAverageRating(RosterData, ERosterPositionType.Catcher, ERosterPositionType.DesignatedHitter),
			GetAverageRating(opposingTeam.RosterData, ERosterPositionType.Catcher, ERosterPositionType.DesignatedHitter));
	}

	/// <summary>
	/// Compares this side's current pitcher with the other side's in the game.
	/// </summary>
	public int HowManyStartingPitcherCheckmarksInComparison(GameData gameData, bool bWeAreVisitingTeam)
	{
		// The flag must describe this side. If it names the wrong side, the pitcher is compared
		// with himself and the result is 0.
		TeamData opposingTeam = bWeAreVisitingTeam ? gameData.HomeTeam : gameData.VisitingTeam;
		return Checkmarks(GetRating(Pitcher), GetRating(opposingTeam.Pitcher));
	}

	/// <summary>
	/// Compares the relievers' (LongRelief to Closer) average star ratings.
	/// </summary>
	public int HowManyBullpenCheckmarksInComparion(TeamData opposingTeam)
	{
		return Checkmarks(GetAverageRating(RosterData, ERosterPositionType.LongRelief, ERosterPositionType.Closer),
			GetAverageRating(opposingTeam.RosterData, ERosterPositionType.LongRelief, ERosterPositionType.Closer));
	}

	/// <summary>
	/// One checkmark per two upgrade levels of difference in total, from -4 to 4.
	/// </summary>
	public int HowManyUpgradeCheckmarksInComparion(TeamData opposingTeam)
	{
		int iDiff = 0;
		for (EUpgradeCategory eCategory = EUpgradeCategory.PitchingCoach; eCategory < EUpgradeCategory.Total_Count; eCategory++)
		{
			iDiff += UpgradesOwned.GetUpgradeLevel(eCategory) - opposingTeam.UpgradesOwned.GetUpgradeLevel(eCategory);
		}
		// Integer division truncates toward zero, and the clamp comes after halving. A total of 3
		// gives 1, -3 gives -1, 1 gives 0 and 9 gives 4.
		return Math.Max(-4, Math.Min(4, iDiff / 2));
	}
}
