using System;
using System.Collections.Generic;
using System.Globalization;
using Zenmetor.Localization;

/// <summary>
/// The game's formatting of statistics: abbreviations, averages computed from the counts
/// (".275"), the player info table and the batter dialog's lines. A null stats dictionary counts
/// as empty.
/// </summary>
public static class BaseballStatFormat
{
	public enum EBatterDialogStyle
	{
		PlayerRatings,
		BattingAverageHRsAndRBIs,
		BattingAverageOBPAndSlg,
		BattingVsLHP,
		BattingVsRHP,
		DidSomethingLastTime,
		DidSomethingEarlier,
		GameStatLine,
		Milestone
	}

	/// <summary>
	/// At-bats needed before career stats are shown instead of ratings.
	/// </summary>
	public const int MIN_AT_BATS_FOR_STATS = 20;

	private static readonly EStats[] MILESTONE_STATS = { EStats.Hits, EStats.HomeRuns, EStats.RBIs };

	private static int Count(string strID, EStats eStat, DictionaryOfStats statsOne, DictionaryOfStats statsTwo)
	{
		return ((statsOne == null) ? 0 : statsOne.Get(strID, eStat)) + ((statsTwo == null) ? 0 : statsTwo.Get(strID, eStat));
	}

	private static bool IsAverage(EStats eStat)
	{
		return eStat == EStats.BattingAverage || eStat == EStats.BattingAverageVsLHP || eStat == EStats.BattingAverageVsRHP ||
			eStat == EStats.OnBasePercentage || eStat == EStats.SluggingPercentage;
	}

	private static float Ratio(int iPart, int iWhole)
	{
		return (iWhole == 0) ? 0f : (float)iPart / iWhole;
	}

	private static float Average(string strID, EStats eStat, DictionaryOfStats statsOne, DictionaryOfStats statsTwo)
	{
		int iAtBats = Count(strID, EStats.AtBats, statsOne, statsTwo);
		int iHits = Count(strID, EStats.Hits, statsOne, statsTwo);
		switch (eStat)
		{
			case EStats.BattingAverageVsLHP:
				return Ratio(Count(strID, EStats.HitsVsLHP, statsOne, statsTwo), Count(strID, EStats.AtBatsVsLHP, statsOne, statsTwo));
			case EStats.BattingAverageVsRHP:
				return Ratio(Count(strID, EStats.HitsVsRHP, statsOne, statsTwo), Count(strID, EStats.AtBatsVsRHP, statsOne, statsTwo));
			case EStats.OnBasePercentage:
				int iOnBase = iHits + Count(strID, EStats.Walks, statsOne, statsTwo) + Count(strID, EStats.HitByPitches, statsOne, statsTwo);
				return Ratio(iOnBase, iOnBase - iHits + iAtBats + Count(strID, EStats.SacrificeFlies, statsOne, statsTwo));
			case EStats.SluggingPercentage:
				int iTotalBases = iHits + Count(strID, EStats.Doubles, statsOne, statsTwo) + 2 * Count(strID, EStats.Triples, statsOne, statsTwo) +
					3 * Count(strID, EStats.HomeRuns, statsOne, statsTwo);
				return Ratio(iTotalBases, iAtBats);
		}
		return Ratio(iHits, iAtBats);
	}

	/// <summary>
	/// Three decimals without the leading zero: ".275", "1.000".
	/// </summary>
	private static string FormatAverage(float fAverage)
	{
		string strText = fAverage.ToString("0.000", CultureInfo.InvariantCulture);
		return strText.StartsWith("0") ? strText.Substring(1) : strText;
	}

	private static string Format(string strID, EStats eStat, DictionaryOfStats statsOne, DictionaryOfStats statsTwo)
	{
		if (IsAverage(eStat))
		{
			return FormatAverage(Average(strID, eStat, statsOne, statsTwo));
		}
		return Count(strID, eStat, statsOne, statsTwo).ToString();
	}

	public static string GetStatAbbreviation(EStats eStat)
	{
		switch (eStat)
		{
			case EStats.GamesPlayed: return "G";
			case EStats.GamesStarted: return "GS";
			case EStats.PlateAppearances: return "PA";
			case EStats.AtBats: return "AB";
			case EStats.Hits: return "H";
			case EStats.Doubles: return "2B";
			case EStats.Triples: return "3B";
			case EStats.HomeRuns: return "HR";
			case EStats.Runs: return "R";
			case EStats.RBIs: return "RBI";
			case EStats.Walks: return "BB";
			case EStats.StolenBases: return "SB";
			case EStats.PitchingStrikeouts: return "K";
			case EStats.PitchingWalks: return "BB";
			case EStats.EarnedRuns: return "ER";
			case EStats.CompleteGames: return "CG";
			case EStats.Shutouts: return "SHO";
			case EStats.BattingAverage: return "AVG";
			case EStats.BattingAverageVsLHP: return "AVG VS LHP";
			case EStats.BattingAverageVsRHP: return "AVG VS RHP";
			case EStats.OnBasePercentage: return "OBP";
			case EStats.SluggingPercentage: return "SLG";
		}
		return eStat.ToString();
	}

	public static string GetFormattedPlayerStat(string strID, EStats eStat, DictionaryOfStats stats)
	{
		return Format(strID, eStat, stats, null);
	}

	/// <summary>
	/// The stat over the career so far plus this game.
	/// </summary>
	public static string GetFormattedAllTimePlusGameStatForPlayer(string strID, EStats eStat, DictionaryOfStats allTimeStats, DictionaryOfStats gameStats)
	{
		return Format(strID, eStat, allTimeStats, gameStats);
	}

	/// <summary>
	/// The most any player has of a counted stat: the stored career totals, plus this game's for
	/// the players of the given team.
	/// </summary>
	public static int GetHighestCareerStatForAnyPlayer(EStats eStat, DictionaryOfStats careerStats, TeamData teamDataForGame)
	{
		int iHighest = 0;
		if (careerStats != null)
		{
			foreach (string strID in careerStats.Items.Keys)
			{
				iHighest = Math.Max(iHighest, Count(strID, eStat, careerStats, (teamDataForGame == null) ? null : teamDataForGame.PlayerStats));
			}
		}
		if (teamDataForGame != null && teamDataForGame.PlayerStats != null)
		{
			foreach (string strID in teamDataForGame.PlayerStats.Items.Keys)
			{
				iHighest = Math.Max(iHighest, Count(strID, eStat, careerStats, teamDataForGame.PlayerStats));
			}
		}
		return iHighest;
	}

	/// <summary>
	/// "2 for 3" with the game's extra-base hits, runs batted in and walks: "2 for 3, HR, 3 RBI".
	/// </summary>
	public static string GetMostRelevantInGameBattingStatsTextForPlayers(string strID, DictionaryOfStats gameStats, bool bIncludeRuns, bool bIncludeStolenBases)
	{
		List<string> parts = new List<string>();
		parts.Add(string.Format(Strings.GetString("{0} for {1}"), Count(strID, EStats.Hits, gameStats, null), Count(strID, EStats.AtBats, gameStats, null)));
		AddCountPart(parts, strID, EStats.HomeRuns, gameStats);
		AddCountPart(parts, strID, EStats.Triples, gameStats);
		AddCountPart(parts, strID, EStats.Doubles, gameStats);
		AddCountPart(parts, strID, EStats.RBIs, gameStats);
		if (bIncludeRuns)
		{
			AddCountPart(parts, strID, EStats.Runs, gameStats);
		}
		if (bIncludeStolenBases)
		{
			AddCountPart(parts, strID, EStats.StolenBases, gameStats);
		}
		AddCountPart(parts, strID, EStats.Walks, gameStats);
		return string.Join(", ", parts.ToArray());
	}

	private static void AddCountPart(List<string> parts, string strID, EStats eStat, DictionaryOfStats stats)
	{
		int iCount = Count(strID, eStat, stats, null);
		if (iCount == 1)
		{
			parts.Add(Strings.GetString(GetStatAbbreviation(eStat)));
		}
		else if (iCount > 1)
		{
			parts.Add(iCount + " " + Strings.GetString(GetStatAbbreviation(eStat)));
		}
	}

	/// <summary>
	/// What the batter did so far in this game, best first: a home run, an extra-base hit, a hit,
	/// runs batted in, a walk.
	/// </summary>
	public static string GetBatterDialogInfoOnEarlierOrLastTimeHit(string strID, DictionaryOfStats gameStats)
	{
		if (Count(strID, EStats.HomeRuns, gameStats, null) > 0) return Strings.GetString("HIT A HOME RUN");
		if (Count(strID, EStats.Triples, gameStats, null) > 0) return Strings.GetString("HIT A TRIPLE");
		if (Count(strID, EStats.Doubles, gameStats, null) > 0) return Strings.GetString("HIT A DOUBLE");
		if (Count(strID, EStats.Hits, gameStats, null) > 0) return Strings.GetString("GOT A HIT");
		if (Count(strID, EStats.RBIs, gameStats, null) > 0) return Strings.GetString("DROVE IN A RUN");
		if (Count(strID, EStats.Walks, gameStats, null) > 0) return Strings.GetString("DREW A WALK");
		return GetMostRelevantInGameBattingStatsTextForPlayers(strID, gameStats, false, false);
	}

	/// <summary>
	/// The next round career number (a multiple of 10 hits, 5 home runs or 10 RBIs) the batter
	/// reaches with one more; null when he is not one away from any.
	/// </summary>
	private static EStats? GetMilestoneStat(string strID, DictionaryOfStats gameStats, DictionaryOfStats allTimeStats, out int iNext)
	{
		foreach (EStats eStat in MILESTONE_STATS)
		{
			int iStep = (eStat == EStats.HomeRuns) ? 5 : 10;
			iNext = Count(strID, eStat, allTimeStats, gameStats) + 1;
			if (iNext % iStep == 0)
			{
				return eStat;
			}
		}
		iNext = 0;
		return null;
	}

	public static string GetBatterDialogInfoOnMilestone(string strID, DictionaryOfStats gameStats, DictionaryOfStats allTimeStats)
	{
		int iNext;
		EStats? eStat = GetMilestoneStat(strID, gameStats, allTimeStats, out iNext);
		if (eStat == null)
		{
			return string.Empty;
		}
		return string.Format(Strings.GetString("NEXT {0} IS CAREER {0} #{1}"), Strings.GetString(GetStatAbbreviation(eStat.Value)), iNext);
	}

	/// <summary>
	/// A milestone first; then this game's line once he batted (what he did, if anything); then
	/// career stats once he has enough at-bats (his split against this pitcher's hand when he has
	/// one, averages or power numbers otherwise); ratings for a new player.
	/// </summary>
	public static EBatterDialogStyle WhichStyleShouldBatterDialogUse(string strID, DictionaryOfStats gameStats, DictionaryOfStats allTimeStats, bool bOpposingPitcherIsLefty)
	{
		int iNext;
		int iCareerAtBats = Count(strID, EStats.AtBats, allTimeStats, gameStats);
		if (iCareerAtBats >= MIN_AT_BATS_FOR_STATS && GetMilestoneStat(strID, gameStats, allTimeStats, out iNext) != null)
		{
			return EBatterDialogStyle.Milestone;
		}
		if (Count(strID, EStats.PlateAppearances, gameStats, null) > 0)
		{
			if (Count(strID, EStats.Hits, gameStats, null) + Count(strID, EStats.Walks, gameStats, null) + Count(strID, EStats.RBIs, gameStats, null) > 0)
			{
				return (Count(strID, EStats.PlateAppearances, gameStats, null) == 1) ? EBatterDialogStyle.DidSomethingLastTime : EBatterDialogStyle.DidSomethingEarlier;
			}
			return EBatterDialogStyle.GameStatLine;
		}
		if (iCareerAtBats < MIN_AT_BATS_FOR_STATS)
		{
			return EBatterDialogStyle.PlayerRatings;
		}
		EStats eSplitAtBats = bOpposingPitcherIsLefty ? EStats.AtBatsVsLHP : EStats.AtBatsVsRHP;
		if (Count(strID, eSplitAtBats, allTimeStats, null) >= MIN_AT_BATS_FOR_STATS / 2)
		{
			return bOpposingPitcherIsLefty ? EBatterDialogStyle.BattingVsLHP : EBatterDialogStyle.BattingVsRHP;
		}
		return (Count(strID, EStats.HomeRuns, allTimeStats, gameStats) > 0) ? EBatterDialogStyle.BattingAverageHRsAndRBIs : EBatterDialogStyle.BattingAverageOBPAndSlg;
	}

	private static readonly EStats[] BATTER_INFO_STATS = { EStats.GamesPlayed, EStats.AtBats, EStats.Hits, EStats.Doubles, EStats.Triples, EStats.HomeRuns,
		EStats.RBIs, EStats.Walks, EStats.StolenBases, EStats.BattingAverage, EStats.OnBasePercentage, EStats.SluggingPercentage };

	private static readonly EStats[] PITCHER_INFO_STATS = { EStats.GamesPlayed, EStats.GamesStarted, EStats.PitchingStrikeouts, EStats.PitchingWalks,
		EStats.EarnedRuns, EStats.CompleteGames, EStats.Shutouts };

	private static bool IsBatter(string strID)
	{
		PlayerData oPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
		return oPlayer == null || oPlayer.IsBatter();
	}

	/// <summary>
	/// The headers of the player info table: batting stats for a batter; for a pitcher innings
	/// pitched, ERA and pitching stats.
	/// </summary>
	public static List<string> GetPlayerInfoScreenStatsHeadersForPlayer(string strID)
	{
		List<string> headers = new List<string>();
		if (IsBatter(strID))
		{
			foreach (EStats eStat in BATTER_INFO_STATS)
			{
				headers.Add(GetStatAbbreviation(eStat));
			}
		}
		else
		{
			headers.Add("IP");
			headers.Add("ERA");
			foreach (EStats eStat in PITCHER_INFO_STATS)
			{
				headers.Add(GetStatAbbreviation(eStat));
			}
		}
		return headers;
	}

	/// <summary>
	/// The user's career stats of the player, in the order of the headers.
	/// </summary>
	public static List<string> GetPlayerInfoScreenStatsDataForPlayer(string strID)
	{
		DictionaryOfStats stats = AppManager.Instance.StorageManager.UserData.PlayerStats;
		List<string> data = new List<string>();
		if (IsBatter(strID))
		{
			foreach (EStats eStat in BATTER_INFO_STATS)
			{
				data.Add(Format(strID, eStat, stats, null));
			}
		}
		else
		{
			int iOuts = Count(strID, EStats.OutsPitched, stats, null);
			data.Add((iOuts / 3) + "." + (iOuts % 3));
			float fEra = (iOuts == 0) ? 0f : Count(strID, EStats.EarnedRuns, stats, null) * 27f / iOuts;
			data.Add(fEra.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (EStats eStat in PITCHER_INFO_STATS)
			{
				data.Add(Format(strID, eStat, stats, null));
			}
		}
		return data;
	}
}
