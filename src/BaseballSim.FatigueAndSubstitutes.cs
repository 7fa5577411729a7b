/*
 * Rates the current pitcher's fatigue from his role and innings pitched, then turns it into a
 * localized label and into penalties on arm, control and stuff ratings. It also picks relievers,
 * pinch hitters and pinch runners, applies those changes to the teams, and rules on grounders that
 * land near home plate and on possible infield hits. Game state comes from
 * AppManager.Instance.ActiveGame, and player ratings are looked up by string ID through
 * PlayerDataList.getByID. GetPitcherFatigueForTeamsCurrentPitcher feeds the label and all three
 * rating modifiers, and GetIDForChangePitcher feeds ManualPutInNewPitcher. The pinch-hitter checks
 * feed both the human prompt and the computer's choice, while the Manual methods fill TeamData
 * lists whose empty slots hold "-1" or an empty string.
 */
using System;
using System.Text;
using System.Xml.Schema;
using System.Security.Cryptography;
using Zenmetor.Localization;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Maps innings pitched to a fatigue level using a separate scale for each role. LongRelief: 2
	/// Tiring, 3 Drained, 4-5 Exhausted, 6+ Dying. MiddleRelief: 1 Tiring, 2 Drained, 3 Exhausted,
	/// 4+ Dying. ShortRelief: 1 Fading, 2 Exhausted, 3+ Dying. Any other position: 6 Tiring, 7
	/// Fading, 8 Drained, 9-10 Exhausted, 11+ Dying. Counts below the first step, including 0 and
	/// negatives, stay Strong.
	/// </summary>
	public BaseballSim.EPitcherFatigue GetPitcherFatigueForTeamsCurrentPitcher(TeamData teamData)
	{
		// Strong is the default for every count that no branch below matches.
		BaseballSim.EPitcherFatigue pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Strong;
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		EPlayerPosition playerPosition = playerData.PlayerPosition;
		if (playerPosition != EPlayerPosition.LongRelief)
		{
			if (playerPosition != EPlayerPosition.MiddleRelief)
			{
				if (playerPosition != EPlayerPosition.ShortRelief)
				{
					// Other positions, such as starters, keep Strong through five innings; a count
					// of 5 falls through every test.
					if (teamData.CurrentPitcherInningsPitched == 6)
					{
						pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Tiring;
					}
					else if (teamData.CurrentPitcherInningsPitched == 7)
					{
						pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Fading;
					}
					else if (teamData.CurrentPitcherInningsPitched == 8)
					{
						pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Drained;
					}
					else if (teamData.CurrentPitcherInningsPitched >= 9 && teamData.CurrentPitcherInningsPitched <= 10)
					{
						pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Exhausted;
					}
					else if (teamData.CurrentPitcherInningsPitched > 10)
					{
						pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Dying;
					}
				}
				else if (teamData.CurrentPitcherInningsPitched == 1)
				{
					// ShortRelief skips Tiring and Drained: one inning already gives Fading.
					pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Fading;
				}
				else if (teamData.CurrentPitcherInningsPitched == 2)
				{
					pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Exhausted;
				}
				else if (teamData.CurrentPitcherInningsPitched > 2)
				{
					pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Dying;
				}
			}
			else if (teamData.CurrentPitcherInningsPitched == 1)
			{
				// MiddleRelief tires one level per inning, starting from the first inning.
				pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Tiring;
			}
			else if (teamData.CurrentPitcherInningsPitched == 2)
			{
				pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Drained;
			}
			else if (teamData.CurrentPitcherInningsPitched == 3)
			{
				pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Exhausted;
			}
			else if (teamData.CurrentPitcherInningsPitched > 3)
			{
				pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Dying;
			}
		}
		else if (teamData.CurrentPitcherInningsPitched == 2)
		{
			// LongRelief stays Strong for its first inning and only tires from two innings on.
			pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Tiring;
		}
		else if (teamData.CurrentPitcherInningsPitched == 3)
		{
			pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Drained;
		}
		else if (teamData.CurrentPitcherInningsPitched >= 4 && teamData.CurrentPitcherInningsPitched <= 5)
		{
			pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Exhausted;
		}
		else if (teamData.CurrentPitcherInningsPitched > 5)
		{
			pitcherFatigueLevel = BaseballSim.EPitcherFatigue.Dying;
		}
		return pitcherFatigueLevel;
	}
	
	
	/// <summary>
	/// The switch lists every level, and any value outside the enum also falls to the "Strong"
	/// string.
	/// </summary>
	public string GetPitcherFatigueLevelString(TeamData teamData)
	{
		string pitcherFatigueLevelString;
		switch (GetPitcherFatigueForTeamsCurrentPitcher(teamData))
		{
		case BaseballSim.EPitcherFatigue.Strong:
		default:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Strong");
			break;
		case BaseballSim.EPitcherFatigue.Tiring:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Tiring");
			break;
		case BaseballSim.EPitcherFatigue.Fading:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Fading");
			break;
		case BaseballSim.EPitcherFatigue.Drained:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Drained");
			break;
		case BaseballSim.EPitcherFatigue.Exhausted:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Exhausted");
			break;
		case BaseballSim.EPitcherFatigue.Dying:
			pitcherFatigueLevelString = Zenmetor.Localization.Strings.GetString("Dying");
			break;
		}
		return pitcherFatigueLevelString;
	}
	
	
	/// <summary>
	/// The half-inning decides which team is pitching: Top or End means the home team is in the
	/// field, and any other half means the visitors are. Tiring costs nothing, Fading costs 1,
	/// Drained or Exhausted cost 2, and Dying costs 3.
	/// </summary>
	public int GetModifiedArmRatingDueToCurrentPitcherFatigue(int iOriginalArmRating)
	{
		int modifiedArmRating = iOriginalArmRating;
		
		BaseballSim.EPitcherFatigue pitcherFatigueLevel = GetPitcherFatigueForTeamsCurrentPitcher(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End ? AppManager.Instance.ActiveGame.HomeTeam : AppManager.Instance.ActiveGame.VisitingTeam);
		if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Fading)
		{
			modifiedArmRating--;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Drained || pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Exhausted)
		{
			modifiedArmRating -= 2;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Dying)
		{
			modifiedArmRating -= 3;
		}
		
		// Floors the rating at 1. For example, an arm of 3 on a Dying pitcher gives 0, which
		// becomes 1.
		if (modifiedArmRating < 1)
		{
			modifiedArmRating = 1;
		}
		
		return modifiedArmRating;
	}
	
	
	/// <summary>
	/// Uses the same team choice as the arm modifier, with steeper steps: 1, 2, 3, 5 and 8. Unlike
	/// the arm rating, no floor is applied, so a control of 4 on an Exhausted pitcher returns -1.
	/// </summary>
	public int GetModifiedControlRatingDueToCurrentPitcherFatigue(int iOriginalControlRating)
	{
		int modifiedControlRating = iOriginalControlRating;

		BaseballSim.EPitcherFatigue pitcherFatigueLevel = GetPitcherFatigueForTeamsCurrentPitcher(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End ? AppManager.Instance.ActiveGame.HomeTeam : AppManager.Instance.ActiveGame.VisitingTeam);
		if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Tiring)
		{
			modifiedControlRating--;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Fading)
		{
			modifiedControlRating -= 2;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Drained)
		{
			modifiedControlRating -= 3;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Exhausted)
		{
			modifiedControlRating -= 5;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Dying)
		{
			modifiedControlRating -= 8;
		}
				
		return modifiedControlRating;
	}


	/// <summary>
	/// Shifts a stuff rating by the gap between the two teams' division ranks. The first table is
	/// read with the pitching team's rank and the second with the batting team's rank. A rank at or
	/// past the table length (7) counts as 9. The rating drops by battingPortion minus
	/// pitchingPortion and is kept in the range 1 to 9.
	/// </summary>
	private int GetModifiedInitialStuffRatingDueToHandicap(int iOriginalStuffRating)
	{
		int modifiedStuffRating = iOriginalStuffRating;
		int[] handicapTableWhenInningHalfTop = new int[]
		{
			-1,
			2,
			4,
			5,
			6,
			8,
			12,
		};

		int[] handicapTableWhenInningHalfBottom = new int[]
		{
			3,
			4,
			5,
			6,
			7,
			8,
			9,
		};
		
		int iTeamRankPitching, iTeamRankBatting;
		// In the Top half the visiting team's rank is used as the pitching rank; in every other
		// half the home team's rank is.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			iTeamRankPitching = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank;
			iTeamRankBatting = AppManager.Instance.ActiveGame.HomeTeamDivisionRank;
		}
		else
		{
			iTeamRankBatting = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank;
			iTeamRankPitching = AppManager.Instance.ActiveGame.HomeTeamDivisionRank;
		}
		
		int iPortionPitching;
		if (iTeamRankPitching < handicapTableWhenInningHalfTop.Length)
		{
			iPortionPitching = handicapTableWhenInningHalfTop[iTeamRankPitching];
		}
		else
		{
			iPortionPitching = 9;
		}

		int iPortionBatting;
		if (iTeamRankBatting < handicapTableWhenInningHalfBottom.Length)
		{
			iPortionBatting = handicapTableWhenInningHalfBottom[iTeamRankBatting];
		}
		else
		{
			iPortionBatting = 9;
		}
		
		// Worked example: a pitching rank of 0 gives -1 and a batting rank of 0 gives 3, so a
		// stuff of 7 drops by 4 to 3. A pitching rank of 6 gives 12 and a batting rank of 6 gives
		// 9, so the rating rises by 3 before the cap of 9 applies.
		modifiedStuffRating -= iPortionBatting - iPortionPitching;

		if (modifiedStuffRating > 9)
		{
			modifiedStuffRating = 9;
		}
		else if (modifiedStuffRating < 1)
		{
			modifiedStuffRating = 1;
		}

		return modifiedStuffRating;
	}


	/// <summary>
	/// Uses the same team choice as the other fatigue modifiers, with the steepest steps: 1, 2, 4,
	/// 8 and 10.
	/// </summary>
	public int GetModifiedStuffRatingDueToCurrentPitcherFatigue(int iOriginalStuffRating)
	{
		int modifiedStuffRating = iOriginalStuffRating;
		
		BaseballSim.EPitcherFatigue pitcherFatigueLevel = GetPitcherFatigueForTeamsCurrentPitcher(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End ? AppManager.Instance.ActiveGame.HomeTeam : AppManager.Instance.ActiveGame.VisitingTeam);
		if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Tiring)
		{
			modifiedStuffRating--;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Fading)
		{
			modifiedStuffRating -= 2;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Drained)
		{
			modifiedStuffRating -= 4;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Exhausted)
		{
			modifiedStuffRating -= 8;
		}
		else if (pitcherFatigueLevel == BaseballSim.EPitcherFatigue.Dying)
		{
			modifiedStuffRating -= 10;
		}
		
		// The fatigue step can only lower the value, so any negative result ends at 0. A stuff of
		// 6 on a Dying pitcher, for example, returns 0.
		if (modifiedStuffRating < 0)
		{
			if (iOriginalStuffRating < modifiedStuffRating)
			{
				modifiedStuffRating = iOriginalStuffRating;
			}
			else
			{
				modifiedStuffRating = 0;
			}
		}
		
		return modifiedStuffRating;
	}
	
	
	/// <summary>
	/// Returns an unused reliever's ID for the team whose fielding turn is next. In the Middle half
	/// that is the visitors in the same inning; otherwise it is the home team, and the inning is
	/// counted as one more. Each inning band checks roles in priority order: the first unused role
	/// found becomes the best pick. Every later unused role overwrites the second pick, so that
	/// pick is the last available role in the order, not the second. Either result is null when no
	/// role qualifies.
	/// </summary>
	public string GetIDForChangePitcher(bool first)
	{
		string idBestReliever = null;
		string idNext2BestReliever = null;

		TeamData teamData;
		int iCurrentInning;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			// Visiting team, inning not incremented yet
			teamData = AppManager.Instance.ActiveGame.VisitingTeam;
			iCurrentInning = AppManager.Instance.ActiveGame.Scoreboard.Inning;
		}
		else
		{
			teamData = AppManager.Instance.ActiveGame.HomeTeam;
			iCurrentInning = AppManager.Instance.ActiveGame.Scoreboard.Inning + 1;
		}
		
		// Early innings favour LongRelief. If LongRelief, RP1 and RP2 are all unused, the best
		// pick is LongRelief and the second pick ends as RP2, because RP2 replaces RP1.
		if (iCurrentInning <= 5)
		{
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				idBestReliever = teamData.RosterData.LongRelief;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP1;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP2;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP2;
				}
			}
		}
		else if (iCurrentInning == 6 || iCurrentInning == 7)
		{
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				idBestReliever = teamData.RosterData.RP1;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP2;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.LongRelief;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.LongRelief;
				}
			}
		}
		else if (iCurrentInning == 8)
		{
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.SetupMan, teamData))
			{
				idBestReliever = teamData.RosterData.SetupMan;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP1;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP2;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.LongRelief;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.LongRelief;
				}
			}
		}
		else if (iCurrentInning > 8)
		{
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.Closer, teamData))
			{
				idBestReliever = teamData.RosterData.Closer;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.SetupMan, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.SetupMan;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.SetupMan;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP1;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.RP2;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idBestReliever == null)
				{
					idBestReliever = teamData.RosterData.LongRelief;
				}
				else
				{
					idNext2BestReliever = teamData.RosterData.LongRelief;
				}
			}
		}

		if (first)
		{
			return idBestReliever;
		}
		else
		{
			return idNext2BestReliever;
		}
	}
	
	
	/// <summary>
	/// The pitcher now on the mound counts as used, as does any ID in UsedPitchers. When
	/// UsedPitchers is null, only the current pitcher is checked.
	/// </summary>
	public bool HasPitcherBeenUsedByTeam(string pitcherID, TeamData teamData)
	{
		bool beenUsed = false;
		
		if (teamData.Pitcher == pitcherID)
		{
			beenUsed = true;
		}
		else if (teamData.UsedPitchers != null)
		{
			int numUsed = teamData.UsedPitchers.Length;
			for (int i = 0; i < numUsed; i++)
			{
				// A zero result from string.Compare counts as a match. Empty slots in UsedPitchers
				// hold String.Empty, so they only match an empty ID.
				if (string.Compare(teamData.UsedPitchers[i], pitcherID) == 0)
				{
					beenUsed = true;
					break;
				}
			}
		}
		
		return beenUsed;
	}
	
	
	/// <summary>
	/// Replaces the pitcher for the same team that GetIDForChangePitcher picks, so the two must
	/// keep the same Middle-half rule. The lead is measured from that team's side and only matters
	/// when it is positive.
	/// </summary>
	public void ManualPutInNewPitcher(bool bFirst)
	{
		TeamData teamData;
		bool bTeamUp = false;
		int iScoreDiff;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			teamData = AppManager.Instance.ActiveGame.VisitingTeam;
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
			{
				bTeamUp = true;
			}
		}
		else
		{
			teamData = AppManager.Instance.ActiveGame.HomeTeam;
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore)
			{
				bTeamUp = true;
			}
		}
		
		
		// bFirst selects the best pick (true) or the second pick (false) from
		// GetIDForChangePitcher.
		string strNewPitcherID = GetIDForChangePitcher(bFirst);
		
		// UsedPitchers is created on first use with five empty-string slots, which the loop below
		// treats as free.
		if (teamData.UsedPitchers == null)
		{
			teamData.UsedPitchers = new string[5];
			for (int i = 0; i <= 4; i++)
			{
				teamData.UsedPitchers[i] = String.Empty;
			}
		}
		
		// The outgoing pitcher goes into the first free slot, so HasPitcherBeenUsedByTeam still
		// finds him after the switch. If all five slots are full he is not recorded.
		for (int i = 0; i <= 4; i++)
		{
			if (String.IsNullOrEmpty(teamData.UsedPitchers[i]))
			{
				teamData.UsedPitchers[i] = teamData.Pitcher;
				break;
			}
		}
		
		// Now we can change current pitcher to this guy
		teamData.Pitcher = strNewPitcherID;
		// Resetting innings pitched to 0 puts the new pitcher back at the bottom of his fatigue
		// scale, Strong for any role.
		teamData.CurrentPitcherInningsPitched = 0;
		teamData.CurrentPitcherRunsAllowed = 0;
		
		// Clears the other team's batting strikeout and walk credits; the team reference is
		// compared by identity.
		if (teamData == AppManager.Instance.ActiveGame.VisitingTeam )
		{
			AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits = 0;
			AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits = 0;
		}
		else
		{
			AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits = 0;
			AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits = 0;
		}
		
		// Win and save bookkeeping happens only while this team leads. An existing save candidate
		// is credited with a hold. If no winning pitcher is set yet, the newcomer takes that role.
		// Otherwise he becomes the save candidate when the lead is at most 3, and the candidate is
		// cleared to "-1" when the lead is larger. Example: with a lead of 2 and a winner already
		// set, the new pitcher becomes the save candidate.
		if (bTeamUp)
		{
			if (teamData.PotentialSavePitcher != "-1")
			{
				teamData.PlayerStats.AddTo(teamData.PotentialSavePitcher, EStats.Holds, 1);
				teamData.TeamStats.AddTo(EStats.Holds, 1);
			}
			if (teamData.PotentialWinningPitcher == "-1")
			{
				teamData.PotentialWinningPitcher = strNewPitcherID;
			}
			else if (iScoreDiff <= 3)
			{
				teamData.PotentialSavePitcher = strNewPitcherID;
			}
			else
			{
				teamData.PotentialSavePitcher = "-1";
			}
		}
		
		// The new pitcher fills the first "-1" slot among the six box-score pitcher slots; if none
		// is free, the box score is left unchanged.
		for (int i = 0; i <= 5; i++)
		{
			if (teamData.BoxScoreOrderPitchers[i] == "-1")
			{
				teamData.BoxScoreOrderPitchers[i] = strNewPitcherID;
				break;
			}
		}
}


	/// <summary>
	/// When the count is 0-0, the inning is past the 6th, and the batting team is tied, trailing,
	/// or ahead by more than 4 in the 9th, offers a choice if any of Sub1, Sub2 or Sub3 (tried in
	/// that order) passes the pinch-hitter check. In the Top half the visitors bat.
	/// </summary>
	public bool ShouldUserGetChoiceForPinchHitter()
	{
		bool gavePinchHitterChoice = false;

		// This can only happen for the Human User Pitcher when the count is 0-0 and the inning is the 7th or higher
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
		{
			TeamData teamDataBatting;
			int iScoreDiff;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				teamDataBatting = AppManager.Instance.ActiveGame.VisitingTeam;
				iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			}
			else
			{
				teamDataBatting = AppManager.Instance.ActiveGame.HomeTeam;
				iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			}
			
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 6)
			{
				// A lead of more than 4 in the 9th also makes
				// IsSubPossiblyAPinchHitterForCurrentBatter return true for any unused sub, so the
				// first unused sub is enough.
				if (iScoreDiff <= 0 || (iScoreDiff > 4 && AppManager.Instance.ActiveGame.Scoreboard.Inning == 9))
				{
					string strSubID = teamDataBatting.RosterData.Sub1;
					if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
					{
						gavePinchHitterChoice = true;
					}
					else
					{
						strSubID = teamDataBatting.RosterData.Sub2;
						if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
						{
							gavePinchHitterChoice = true;
						}
						else
						{
							strSubID = teamDataBatting.RosterData.Sub3;
							if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
							{
								gavePinchHitterChoice = true;
							}
						}
					}
				}
			}
		}
		
		return gavePinchHitterChoice;
	}

	
	/// <summary>
	/// Picks a pinch hitter for a team that is tied or trailing and returns "-1" when it keeps the
	/// current batter. A sub must pass both the broad check and the stricter comparison, and subs
	/// are tried in order Sub1, Sub2, Sub3.
	/// </summary>
	public string SimulateDecisionForPinchHitterChoice(TeamData teamDataBatting)
	{
		string strSubIDPickedByPC = "-1";

		int iScoreDiff;

		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		}
		else
		{
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}

		bool bLateInning = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9)
		{
			bLateInning = true;
		}

		int iNumManOnBase = 0;
		for (int i = 1; i <= 3; i ++)
		{
			if (AppManager.Instance.ActiveGame.ManOnBase(i))
			{
				iNumManOnBase++;
			}
		}

		if (iScoreDiff <= 0)
		{
			// The sum asks whether the runners plus the batter could tie or take the lead. Down 2
			// with one on gives -2 + 1 + 1 = 0, which passes. Down 3 with one on gives -1, which
			// passes only from the 9th inning on.
			if (iScoreDiff + iNumManOnBase + 1 >= 0 || bLateInning)
			{
				bool bCloseGameAtEnd = false;
				// Example: down 3 with the bases loaded and two outs gives -3 + 3 + 1 = 1, so the
				// stricter comparison may also accept a sub who hits for power but not for
				// average.
				if (iScoreDiff <= -3 && (iScoreDiff + iNumManOnBase + 1) >= 0 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
				{
					bCloseGameAtEnd = true;
				}
				
				string strSubID = teamDataBatting.RosterData.Sub1;
				
				if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
				{
					if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(strSubID, teamDataBatting.BattingOrder[teamDataBatting.NextBatterSlot], bCloseGameAtEnd))
					{
						strSubIDPickedByPC = strSubID;
					}
				}
				
				if (strSubIDPickedByPC == "-1")
				{
					strSubID = teamDataBatting.RosterData.Sub2;
					
					if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
					{
						if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(strSubID, teamDataBatting.BattingOrder[teamDataBatting.NextBatterSlot], bCloseGameAtEnd))
						{
							strSubIDPickedByPC = strSubID;
						}
					}
					
					if (strSubIDPickedByPC == "-1")
					{
						strSubID = teamDataBatting.RosterData.Sub3;
						
						if (IsSubPossiblyAPinchHitterForCurrentBatter(strSubID, teamDataBatting))
						{
							if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(strSubID, teamDataBatting.BattingOrder[teamDataBatting.NextBatterSlot], bCloseGameAtEnd))
							{
								strSubIDPickedByPC = strSubID;
							}
						}
					}
				}
			}
		}
		
		return strSubIDPickedByPC;
	}
	

	/// <summary>
	/// Compares the sub with the scheduled batter by hitting and power differences (sub minus
	/// batter). A minor disadvantage means the two bat from different sides and the pitcher throws
	/// from the batter's side. The sub must out-hit the batter, or match him under the
	/// disadvantage, and either match his power or make up half the power deficit in hitting. The
	/// optional second test accepts the reverse trade, where more power makes up half the hitting
	/// deficit.
	/// </summary>
	private bool WouldSubBeAGoodPinchHitterForThisBatterRightNow(string strSub, string strBatter, bool bConsiderHugePowerDiff)
	{
		bool bRetVal = false;
		
		// Original Batter
		PlayerData playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatter);
		int iHittingRatingBatter = playerDataBatter.HittingRating;
		int iPowerRatingBatter = playerDataBatter.PowerRating;
		EHandedness eHandednessBatter = playerDataBatter.Handedness;

		// Sub
		PlayerData playerDataSub = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSub);
		int iHittingRatingSub = playerDataSub.HittingRating;
		int iPowerRatingSub = playerDataSub.PowerRating;
		EHandedness eHandednessSub = playerDataSub.Handedness;
		
		int iHittingDiff = iHittingRatingSub - iHittingRatingBatter;
		int iPowerDiff = iPowerRatingSub - iPowerRatingBatter;
		
		bool bMinorDisadvantage = false;
		if (eHandednessBatter != eHandednessSub)
		{
			EHandedness ePitcherHandedness;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				ePitcherHandedness = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher).Handedness;
			}
			else
			{
				ePitcherHandedness = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher).Handedness;
			}
			if (ePitcherHandedness == eHandednessBatter)
			{
				bMinorDisadvantage = true;
			}
		}

		if (iHittingDiff > 0 || (iHittingDiff >= 0 && bMinorDisadvantage))
		{
			if (iPowerDiff >= 0)
			{
				bRetVal = true;
			}
			else
			{
				if (bMinorDisadvantage)
				{
					iPowerDiff += 1;
				}
				// Integer division truncates toward zero. With hitting +1 and power -3 the sub
				// needs 3/2 = 1 and passes. With power -2 under the disadvantage the deficit
				// becomes -1 and the sub needs 0.
				int iPowerDiffMustMake = -iPowerDiff / 2;
				if (iHittingDiff >= iPowerDiffMustMake)
				{
					bRetVal = true;
				}
			}
		}

		if (bConsiderHugePowerDiff)
		{
			if (!bRetVal)
			{
				if (iPowerDiff > 0)
				{
					if (bMinorDisadvantage)
					{
						iHittingDiff += 1;
					}
					// Example: hitting -4 and power +2 need 2 and pass, while hitting -6 and power
					// +2 need 3 and fail. A positive hitting difference makes the target zero or
					// negative, which any positive power difference meets.
					int iHittingDiffMustMake = -iHittingDiff / 2;
					if (iPowerDiff >= iHittingDiffMustMake)
					{
						bRetVal = true;
					}
				}
			}
		}
		
		return bRetVal;
	}


	/// <summary>
	/// Scans UsedSubs for an exact string match; a null list means no sub has been used yet.
	/// </summary>
	public bool HasSubBeenUsedYet(string strSubID, TeamData teamData)
	{
		bool bRetVal = false;
		
		if (teamData.UsedSubs != null)
		{
			for (int i = 0; i < teamData.UsedSubs.Length; i++)		// Should always be 3 since UsedSubs is initialized to 3 at team's first sub
			{
				if (teamData.UsedSubs[i] == strSubID)
				{
					bRetVal = true;
					break;
				}
			}
		}

		return bRetVal;
	}

	
	/// <summary>
	/// The broad pinch-hitter check. An unused sub qualifies at once when the batting team leads by
	/// more than 4 in the 9th. Otherwise the sub's ratings are adjusted for the pitcher's hand
	/// before the comparison: +2 hitting and +1 power when the batter faces a pitcher from his own
	/// side, and -2 and -1 when the sub would.
	/// </summary>
	public bool IsSubPossiblyAPinchHitterForCurrentBatter(string strSubID, TeamData teamData)
	{
		bool bRetVal = false;

		bool bPitcherCurrentlyBattingForBonus = false;
		
		int iScoreDiff;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		}
		else
		{
			iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}

		if (HasSubBeenUsedYet(strSubID, teamData) == false)
		{
			if (iScoreDiff > 4 && AppManager.Instance.ActiveGame.Scoreboard.Inning == 9)
			{
				return true;
			}

			// Original Batter
			PlayerData playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.BattingOrder[teamData.NextBatterSlot]);
			int iHittingRatingBatter = playerDataBatter.HittingRating;
			int iPowerRatingBatter = playerDataBatter.PowerRating;
			EHandedness eHandednessBatter = playerDataBatter.Handedness;
			
			// Sub
			PlayerData playerDataSub = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSubID);
			int iHittingRatingSub = playerDataSub.HittingRating;
			int iPowerRatingSub = playerDataSub.PowerRating;
			EHandedness eHandednessSub = playerDataSub.Handedness;
			
			// The platoon adjustment applies only when batter and sub bat from different sides, so
			// two batters from the same side are compared on raw ratings.
			if (eHandednessBatter != eHandednessSub)
			{
				EHandedness ePitcherHandedness;
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				{
					ePitcherHandedness = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher).Handedness;
				}
				else
				{
					ePitcherHandedness = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher).Handedness;
				}
				if (ePitcherHandedness == eHandednessBatter)
				{
					if (eHandednessBatter != EHandedness.Both)		// Would have been the case for a switch hitter
					{
						iHittingRatingSub += 2;
						iPowerRatingSub += 1;
						bPitcherCurrentlyBattingForBonus = true;
					}
				}
				else if (ePitcherHandedness == eHandednessSub)
				{
					iHittingRatingSub -= 2;			// Effectively a penalty
					iPowerRatingSub -= 1;				// Effectively a penalty
				}
			}
			
			// A better hitter always qualifies, and under the bonus so does an equal one.
			// Otherwise the sub must win or tie on power, and the gaps plus the game state decide.
			if (iHittingRatingSub > iHittingRatingBatter)
			{
				bRetVal = true;
			}
			else if (bPitcherCurrentlyBattingForBonus && iHittingRatingSub == iHittingRatingBatter)
			{
				bRetVal = true;
			}
			else if (iPowerRatingSub > iPowerRatingBatter || (bPitcherCurrentlyBattingForBonus && iPowerRatingSub == iPowerRatingBatter))
			{
				int iPowerDiff = iPowerRatingSub - iPowerRatingBatter;
				int iHittingDiff = iHittingRatingSub - iHittingRatingBatter;
				
				int iNumManOnBase = 0;
				for (int i = 1; i <= 3; i ++)
				{
					if (AppManager.Instance.ActiveGame.ManOnBase(i))
					{
						iNumManOnBase++;
					}
				}
				
				// A power edge of 5 or more, or a positive sum of both gaps, is enough. Example:
				// power +3 and hitting -2 sum to +1 and qualify.
				if (iPowerDiff >= 5 || iPowerDiff + iHittingDiff > 0)
				{
					bRetVal = true;
				}
				else if (iHittingDiff >= -1)
				{
					if (bPitcherCurrentlyBattingForBonus && iPowerDiff > 1)
					{
						bRetVal = true;
					}
					if (iScoreDiff == -1 || iScoreDiff + iNumManOnBase + 1 >= 0)
					{
						if (iPowerDiff > 3)
						{
							bRetVal = true;
						}
					}
				}
				else if (iScoreDiff == -1 || iScoreDiff + iNumManOnBase + 1 >= 0)
				{
					if ((iPowerDiff >= 3 && iPowerDiff + iHittingDiff > 0) || AppManager.Instance.ActiveGame.Scoreboard.Inning == 9)
					{
						bRetVal = true;
					}
				}
			}
		}
		return bRetVal;
	}
	
	
	/// <summary>
	/// A sub can pinch run only when he is unused, faster than the runner, the runner's speed is
	/// below 6, and the sub's speed is above 7 or at least 3 more. Example: a runner of 4 and a sub
	/// of 6 fail on a gap of 2, while a sub of 7 passes on a gap of 3.
	/// </summary>
	public bool IsSubPossiblyAPinchRunnerForCurrentRunner(string strSubID, TeamData teamData, int iSpeedRatingRunner)
	{
		bool bRetVal = false;
		
		if (HasSubBeenUsedYet(strSubID, teamData) == false)
		{
			PlayerData playerDataSub = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSubID);
			int iSpeedRatingSub = playerDataSub.SpeedRating;
			if (iSpeedRatingSub > iSpeedRatingRunner && iSpeedRatingRunner < 6)
			{
				if (iSpeedRatingSub > 7 ||
				    (iSpeedRatingSub - iSpeedRatingRunner) > 2)
				{
					return true;
				}
			}
		}
		return bRetVal;
	}
	
	
	/// <summary>
	/// Applies a pinch hitter: logs the change, replaces the scheduled batter in the batting order,
	/// records the sub, and inserts him into the box-score order.
	/// </summary>
	public void ManualPutInPinchHitter(PlayerData playerPinchHitter, TeamData teamData)
	{
		PlayerData playerDataOriginalBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.BattingOrder[teamData.NextBatterSlot]);
		
		// Add to Inning Log
		if (AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay == null)
		{
			AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(null, 0, null);
		}
		AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent("\nPinch Hitter Replaces {0}", playerDataOriginalBatter.Firstname + " " + playerDataOriginalBatter.Lastname, true);
		
		// Put into the order and the sub list
		teamData.BattingOrder[teamData.NextBatterSlot] = playerPinchHitter.ID;
		// UsedSubs is created on first use with three "-1" slots. The new player takes the first
		// free one; if all three are taken he is not recorded.
		if (teamData.UsedSubs == null)
		{
			teamData.UsedSubs = new string[3];
			for (int i = 0; i < 3; i ++)
			{
				teamData.UsedSubs[i] = "-1";
			}
		}
		string idNewPlayer = playerPinchHitter.ID;
		for (int i = 0; i < 3; i ++)
		{
			if (teamData.UsedSubs[i] == "-1")
			{
				teamData.UsedSubs[i] = idNewPlayer;
				break;
			}
		}
		
		int iInningOut = -1;
		// BoxScoreOrderBatters has 12 slots. The new player
		// goes in directly after the replaced one, later entries shift down one and the last slot
		// is dropped. Example: original at index 2 puts the new player at index 3.
		for (int i = 0; i < 12; i ++)
		{
			if (teamData.BoxScoreOrderBatters[i] == playerDataOriginalBatter.ID)
			{
				iInningOut = i + 1;
				break;
			}
		}
		// If the original batter is not in the box-score order, or sits in the last slot (which
		// makes the index 12), the box-score order is left unchanged.
		if (iInningOut > -1 && iInningOut < 12)
		{
			for (int i = 12 - 1; i > iInningOut; i--)
			{
				teamData.BoxScoreOrderBatters[i] = teamData.BoxScoreOrderBatters[i - 1];
			}
			teamData.BoxScoreOrderBatters[iInningOut] = idNewPlayer;
		}
	}

	
	/// <summary>
	/// Applies a pinch runner to first base if it is occupied, and otherwise to second, so a runner
	/// must be on one of them. Unlike the pinch-hitter path, CurrentPlay is used without adding an
	/// empty play, so a play must already be open.
	/// </summary>
	public void ManualPutInPinchRunner(PlayerData playerPinchRunner, TeamData teamData)
	{
		// Add to Inning Log
		
		AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent("\n{0} Comes in to Pinch Run", playerPinchRunner.Firstname + " " + playerPinchRunner.Lastname, true);
		
		// The original runner's data is read before the scoreboard ID is overwritten; the batting
		// order and box score are then searched by his ID.
		PlayerData playerDataOriginalRunner;
		// Replace in persistent base status data
		if (AppManager.Instance.ActiveGame.ManOnBase(1))
		{
			playerDataOriginalRunner = AppManager.Instance.ActiveGame.PlayerOnFirstData;
			AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = playerPinchRunner.ID;
		}
		else
		{
			playerDataOriginalRunner = AppManager.Instance.ActiveGame.PlayerOnSecondData;
			AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = playerPinchRunner.ID;
		}
		
		// Put into the order and the sub list
		
		for (int i = 0; i < 9; i ++)
		{
			if (teamData.BattingOrder[i] == playerDataOriginalRunner.ID)
			{
				teamData.BattingOrder[i] = playerPinchRunner.ID;
				break;
			}
		}
		// Same lazy three-slot UsedSubs setup as the pinch-hitter path, so both kinds of
		// substitution share the limit of three.
		if (teamData.UsedSubs == null)
		{
			teamData.UsedSubs = new string[3];
			teamData.UsedSubs[0] = "-1";
			teamData.UsedSubs[1] = "-1";
			teamData.UsedSubs[2] = "-1";
		}
		string idNewPlayer = playerPinchRunner.ID;
		for (int i = 0; i < 3; i ++)
		{
			if (teamData.UsedSubs[i] == "-1")
			{
				teamData.UsedSubs[i] = idNewPlayer;
				break;
			}
		}
		
		int iInningOut = -1;
		for (int i = 0; i < 12; i ++)
		{
			if (teamData.BoxScoreOrderBatters[i] == playerDataOriginalRunner.ID)
			{
				iInningOut = i + 1;
				break;
			}
		}
		// Same box-score insertion as for pinch hitters: the runner goes right after the player he
		// replaces, and the last entry drops off.
		if (iInningOut > -1 && iInningOut < 12)
		{
			for (int i = 12 - 1; i > iInningOut; i--)
			{
				teamData.BoxScoreOrderBatters[i] = teamData.BoxScoreOrderBatters[i - 1];
			}
			teamData.BoxScoreOrderBatters[iInningOut] = idNewPlayer;
		}
	}


	/// <summary>
	/// For a grounder that lands very close to home plate, projects the ball along its current
	/// velocity to see which side of the zero line it heads toward. Below a 45 degree hit angle the
	/// ball is carried to x = 90 and z is checked; otherwise it is carried to z = 90 and x is
	/// checked.
	/// </summary>
	public bool ShouldWeOverrideAFoulLandingSpotOnAGrounder(Ball ball)
	{
		bool bShouldOverride = false;
		
		if (ball.IsLandingPositionVeryCloseToHomePlate())
		{
			Vector3 vPos = ball.CurrentPosition();
			Vector3 vVel = ball.CurrentVelocity();
			float fScaleFactor;

			if (fFinalHitAngleUsed < 45f)
			{
				if (vVel.x > 0f)
				{
					// When the velocity does not point toward 90, the ball is moved by a single
					// velocity step instead. Example: position x 10, z -1 with velocity x 4, z 1
					// gives a scale of 20 and a projected z of 19, so the foul call is overridden.
					fScaleFactor = (90f - vPos.x) / vVel.x;
				}
				else
				{
					fScaleFactor = 1f;
				}
				float fHypotheticalZValAtX90 = vPos.z + vVel.z*fScaleFactor;
				if (fHypotheticalZValAtX90 >= 0f)
				{
					bShouldOverride = true;
				}
			}
			else
			{
				if (vVel.z > 0f)
				{
					fScaleFactor = (90f - vPos.z) / vVel.z;
				}
				else
				{
					fScaleFactor = 1f;
				}
				float fHypotheticalXValAtZ90 = vPos.x + vVel.x*fScaleFactor;
				if (fHypotheticalXValAtZ90 >= 0f)
				{
					bShouldOverride = true;
				}
			}		
		}
		
		return bShouldOverride;  // Leave as foul if false; make fair otherwise
	}
	

	/// <summary>
	/// Mirrors the foul check with the opposite sign test: a projected value below zero overrides a
	/// fair landing spot. For the same ball and angle, at most one of the two methods returns true.
	/// </summary>
	public bool ShouldWeOverrideAFairLandingSpotOnAGrounder(Ball ball)
	{
		bool bShouldOverride = false;
		
		if (ball.IsLandingPositionVeryCloseToHomePlate())
		{
			Vector3 vPos = ball.CurrentPosition();
			Vector3 vVel = ball.CurrentVelocity();
			float fScaleFactor;
			if (fFinalHitAngleUsed < 45f)
			{
				if (vVel.x > 0f)
				{
					fScaleFactor = (90f - vPos.x) / vVel.x;
				}
				else
				{
					fScaleFactor = 1f;
				}
				float fHypotheticalZValAtX90 = vPos.z + vVel.z*fScaleFactor;
				if (fHypotheticalZValAtX90 < 0f)
				{
					bShouldOverride = true;
				}
			}
			else
			{
				if (vVel.z > 0f)
				{
					fScaleFactor = (90f - vPos.z) / vVel.z;
				}
				else
				{
					fScaleFactor = 1f;
				}
				float fHypotheticalXValAtZ90 = vPos.x + vVel.x*fScaleFactor;
				if (fHypotheticalXValAtZ90 < 0f)
				{
					bShouldOverride = true;
				}
			}		
		}
		
		return bShouldOverride;
	}


	/// <summary>
	/// An infield hit needs normal infield depth (any setting but InfieldIn), no runner on 2nd or
	/// 3rd, and a hit angle strictly between 60 and 89. Speed above 7 always qualifies; speed 6 or
	/// 7 qualifies only for a left-side batter.
	/// </summary>
	public bool IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(PlayerData pitcherData, PlayerData batterData, float fHitAngle)
	{
		bool bIsInfieldHit = false;
		
		// Batter speed
		int iSpeedRatingBatter = batterData.SpeedRating;
		
		if (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn)
		{
			return false;
		}
		
		if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			return false;		// Should not get infield hit with man on 2nd or 3rd... what's the point?
		}
		
		// A switch hitter counts as batting left only against a right-handed pitcher.
		bool bBatterIsLefty = (batterData.Handedness == EHandedness.Left || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Right));
		
		if (iSpeedRatingBatter > 7 ||
		    (iSpeedRatingBatter > 5 && bBatterIsLefty))
		{
			if (fHitAngle > 60 && fHitAngle < 89)
			{
				bIsInfieldHit = true;
			}
		}
		
		return bIsInfieldHit;
	}
	

	/// <summary>
	/// The hole version requires a Straightaway infield, empty bases and speed above 3. Speed above
	/// 7 widens the angle window from (62, 82) to (57, 87). Example: at angle 60, speed 7 qualifies
	/// and speed 5 does not.
	/// </summary>
	public bool IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(PlayerData batterData, float fHitAngle)
	{
		bool bIsInfieldHit = false;
		
		// Batter speed
		int iSpeedRatingBatter = batterData.SpeedRating;
		
		if (fieldingManager.defenseTypeInfield != FieldingManager.DefenseType.Straightaway)
		{
			return false;
		}
		
		if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			return false;
		}
		
		if (iSpeedRatingBatter > 3)
		{
			// Particularly motivated fast runners can beat the throw to 1B from SS and 3B
			if (iSpeedRatingBatter > 6 && fHitAngle > 57f && fHitAngle < 87f)
			{
				bIsInfieldHit = true;
			}
			else if (fHitAngle > 62f && fHitAngle < 82f)
			{
				bIsInfieldHit = true;
			}
		}
		
		return bIsInfieldHit;
	}
	
}
