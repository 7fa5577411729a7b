/*
 * Simulates the baserunning and bullpen choices and keeps the box score for each play.
 * ShouldUserGetChoiceForExtraBase decides whether an extra-base choice exists.
 * SimulateDecisionForRunnerExtraBaseChoice makes that choice for a computer-run side, and
 * DetermineIfRunnerMakesExtraBaseSafely rolls the outcome, overwriting the shared hitResult with
 * SafeGoingForExtraBase or OutGoingForExtraBase. The stat methods read hitResult, the scoreboard
 * and the previous result saved before the overwrite. They credit batters, pitchers and teams, and
 * they move the potential winning, losing and save pitcher markers as scores change. The relief
 * methods weigh ratings, fatigue and game performance to decide whether a pitching change is
 * offered or made. Player IDs of "-1" mean an empty base or no pitcher assigned.
 */
using UnityEngine;
using System.Security.Cryptography;

public partial class BaseballSim : MonoBehaviour 
{
	/// <summary>
	/// Checks each case in order and returns true at the first match, so a fly out with a runner on
	/// third returns at the third check and never reaches the later fly-out block. bDidRunsScore
	/// only matters for FlyOutRunnerOnThirdTags. Example: a single with only a runner on second and
	/// fFinalHitAngleUsed 45 returns true, while the same single at angle 70 returns false.
	/// </summary>
	public bool ShouldUserGetChoiceForExtraBase(bool bDidRunsScore)
	{
		// if there is a runner on third and there is a double, it is user's choice for the runner
		if (hitResult == EHitResult.Double && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
			return true;
		}
		// if there is a runner on third, or on second with a shallow hit angle, and there is a single, it is user's choice for the runner
		if (hitResult == EHitResult.Single) {
			if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" ||
				(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && fFinalHitAngleUsed < 60.0f)) {
				return true;
			}
		}
		// if there are fewer than three outs and a runner on third and a fly out, it is user's choice for the runner
		if (hitResult == EHitResult.FlyOut && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
			return true;
		}
		// if there are fewer than three outs and a runner on 2nd only (not on 3rd) and a fly out (excluded when runs scored on a tag from third)
		if (hitResult == EHitResult.FlyOut || hitResult == EHitResult.FlyOutRunnerOnThirdTags) {
			// This block needs third base empty and a runner on second, and it uses a tighter
			// angle limit (under 42) than the single case (under 60).
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird == "-1" &&
				AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && fFinalHitAngleUsed < 42.0f) {
				// A plain FlyOut always passes this test. A tag-up result passes only when no runs
				// scored on the play.
				if (hitResult != EHitResult.FlyOutRunnerOnThirdTags || bDidRunsScore == false) {
					return true;
				}
			}
		}
		
		return false;
    }
	
	/// <summary>
	/// The runner on third is chosen if there is one, otherwise the runner on second; the chosen
	/// runner's speed rating and the out count select a chance. Any case not listed keeps the 0.0
	/// starting chance, so the runner never tries. For example, a slow runner on third with fewer
	/// than two outs stays put, and a runner on second never tries with two outs.
	/// </summary>
	public bool SimulateDecisionForRunnerExtraBaseChoice() {
		bool			bResult = false;
		PlayerData		mostRecentRunner;
		int				iSpeedRating;
		float			fChanceOfMakingExtraBase = 0.0f;
		// Outs is read before the play's outcome is resolved, so "two outs now" means the runner
		// can run on contact with little to lose. The runner on third gets higher chances in that
		// case, and the runner on second gets none.
		bool			bTwoOutsNow = (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2);
		
		// determine whose choice it is
		if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
		{
			// simulate choice for guy going home
			mostRecentRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
			iSpeedRating = mostRecentRunner.SpeedRating;
			// Worked table for the runner on third: speed 8 or more gives 1.0; speed 7 gives 1.0
			// with two outs and 0.80 otherwise; speed 4 to 6 gives 0.80 with two outs and 0.60
			// otherwise; speed 3 or less gives 0.30 with two outs and 0 otherwise.
			if (iSpeedRating > 7)
				fChanceOfMakingExtraBase = 1.0f; // always go for it, amazingly fast players
			else if (iSpeedRating == 7) {
				if (bTwoOutsNow)
					fChanceOfMakingExtraBase = 1.0f;
				else
					fChanceOfMakingExtraBase = 0.80f;
			}
			else if (iSpeedRating > 3 && bTwoOutsNow)
				fChanceOfMakingExtraBase = 0.80f;
			else if (iSpeedRating > 3)
				fChanceOfMakingExtraBase = 0.60f;
			else if (bTwoOutsNow)
				fChanceOfMakingExtraBase = 0.30f;
		}
		else
		{
			// simulate choice for guy going to third base
			mostRecentRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
			iSpeedRating = mostRecentRunner.SpeedRating;

			// For the runner on second: speed 7 or more gives 0.80 and speed 4 to 6 gives 0.35,
			// both only with fewer than two outs.
			if (iSpeedRating > 6 && bTwoOutsNow == false)
				fChanceOfMakingExtraBase = 0.80f;
			else if (iSpeedRating > 3 && bTwoOutsNow == false)
				fChanceOfMakingExtraBase = 0.35f;
		}
		
		// Rolls a uniform value and compares it with the chance. Example: chance 0.60 and roll
		// 0.42 means the runner goes.
		if (Random.Range(0.0f, 1.0f) < fChanceOfMakingExtraBase)
			bResult = true;
		
		return bResult;
    }

	/// <summary>
	/// Records which runner is trying and for which base, then builds a success probability from
	/// iRating. The probability is adjusted by how far the ball carried, lowered by the fielding
	/// team's outfield-arm upgrade and raised by the batting team's base-coach upgrade. A single
	/// roll then replaces hitResult with the safe or out result. The batting and fielding sides are
	/// picked from the inning half: the top half means the visitors bat.
	/// </summary>
	public void DetermineIfRunnerMakesExtraBaseSafely(int iRating, string strRunnerID, Ball ball) {
		float			fChanceOfMakingExtraBaseSafely;
		float			fRand;
		float			fDistTravelled;
		Vector3			landingSpot;
		TeamData		battingTeam;
		TeamData		fieldingTeam;
		int				iBaseRunningCoachRating;
		int				iOutfieldArmsRating;
		float			fChanceOfOutfielderArmsHelping;
		float			fChanceOfBaseRunningCoachHelping;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			battingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			fieldingTeam = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			battingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			fieldingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
		}

		// These fields stay set after the call so later stat and display code can refer to the
		// runner and target base of the latest attempt.
		strIDMostRecentRunnerExtraBaseAttempt = strRunnerID;
		// Base 4 means the runner on third is going home. Any other runner is treated as going to
		// third.
		if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird == strRunnerID)
			iBaseMostRecentRunnerExtraBaseTryingFor = 4;
		else
			iBaseMostRecentRunnerExtraBaseTryingFor = 3;
	
		// Each rating point below 9 costs 0.09: rating 9 gives 0.95, rating 5 gives 0.59 and
		// rating 1 gives 0.23.
		fChanceOfMakingExtraBaseSafely = 0.95f - (9 - iRating) * 0.09f;
	
		// adjust by how far the ball goes
		if (ball != null)
		{
			// The landing point is flattened onto the ground. For a runner heading to third, z is
			// shifted by 90 before the length is taken, so the distance is measured from a point
			// 90 units along z rather than from the origin.
			landingSpot = ball.CurrentPosition();
			landingSpot.y = 0.0f;
			if (iBaseMostRecentRunnerExtraBaseTryingFor == 3)
				landingSpot.z -= 90.0f;
			fDistTravelled = landingSpot.magnitude;
			// Long hits close a fraction of the gap to certainty, and short ones (under 225) widen
			// it; 225 to 275 leaves the chance unchanged. Example from 0.59: over 330 gives 0.59 +
			// 0.41 × 0.75 = 0.8975, and under 225 gives 0.59 − 0.41 × 0.25 = 0.4875.
			if (fDistTravelled > 330)
				fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely + (1 - fChanceOfMakingExtraBaseSafely) * 0.75f;
			else if (fDistTravelled > 300)
				fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely + (1 - fChanceOfMakingExtraBaseSafely) * 0.50f;
			else if (fDistTravelled > 275)
				fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely + (1 - fChanceOfMakingExtraBaseSafely) * 0.33f;
			else if (fDistTravelled < 225)
				fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely - (1 - fChanceOfMakingExtraBaseSafely) * 0.25f;
		}

		iBaseRunningCoachRating = battingTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);
		iOutfieldArmsRating = fieldingTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldArms);
		// The per-level arm penalty is a tenth of the current chance, capped at 0.05. Example:
		// 0.8975 / 10 = 0.08975 is capped to 0.05, so arm level 2 lowers 0.8975 to 0.7975.
		fChanceOfOutfielderArmsHelping = fChanceOfMakingExtraBaseSafely / 10;
		if (fChanceOfOutfielderArmsHelping > 0.05f)
			fChanceOfOutfielderArmsHelping = 0.05f;
		fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely  - (fChanceOfOutfielderArmsHelping * iOutfieldArmsRating);
		
		// The per-level coach bonus is a tenth of the remaining gap, capped by the class constant.
		// Example: (1 − 0.7975) / 10 = 0.02025, so coach level 3 adds 0.06075 unless the cap is
		// smaller, giving 0.85825.
		fChanceOfBaseRunningCoachHelping = 1.0f - fChanceOfMakingExtraBaseSafely;
		fChanceOfBaseRunningCoachHelping = fChanceOfBaseRunningCoachHelping / 10;
		if (fChanceOfBaseRunningCoachHelping > INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT)
			fChanceOfBaseRunningCoachHelping = INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT;
		fChanceOfMakingExtraBaseSafely = fChanceOfMakingExtraBaseSafely  + (fChanceOfBaseRunningCoachHelping * iBaseRunningCoachRating);
	
		fRand = Random.Range(0.0f, 1.0f);
		// The result before the attempt is saved here, because hitResult is overwritten next. The
		// stats code reads the saved value to tell a fly out with a tag-up from a hit.
		hitResultBeforeRunnerMostRecentlyTriedForExtraBase = hitResult;
		if (fRand < fChanceOfMakingExtraBaseSafely)
			hitResult = EHitResult.SafeGoingForExtraBase;
		else
			hitResult = EHitResult.OutGoingForExtraBase;
	}

	/// <summary>
	/// Adds one inning to the pitching team's current pitcher; in the top half the home team
	/// pitches. If that team leads and has no potential winner yet, the current pitcher becomes the
	/// potential winner at five or more innings, or at once in short or quick-bonus games. If
	/// another pitcher already holds the potential win, the current pitcher becomes the potential
	/// save pitcher when his count reaches exactly 3.
	/// </summary>
	public void CreditTeamPitcherWithInningPitchedForFatigueComputation() {
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)// visiting team batting, so credit home pitching with an inning pitched
		{
			AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched += 1;
			if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore)
			{
				if (AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher == "-1")
				{
					if (AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
						AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
				}
				else if (AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher != AppManager.Instance.ActiveGame.HomeTeam.Pitcher && AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched == 3)
					AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
			}
		}
		else // home team batting, so credit visitor pitching with an inning pitched
		{
			AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched += 1;
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
			{
				if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher == "-1")
				{
					if (AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength) // after 5 innings pitched
						AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
				}
				else if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher != AppManager.Instance.ActiveGame.VisitingTeam.Pitcher && AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched == 3)
					AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
			}
		}
	}
	
	/// <summary>
	/// Credits one play's stats to the batter, the pitcher and both team totals, branching on
	/// hitResult. The batter is read from BattingOrder at NextBatterSlot, so this must run while
	/// that slot still points at the batter of this play. iRuns, iEarnedRuns and iOuts are the
	/// amounts produced by this play alone.
	/// </summary>
	private void UpdatePlayerAndTeamStatsForHitResult(int iRuns, int iEarnedRuns, int iOuts, bool bHit, bool bError) {
		TeamData battingTeam;
		TeamData pitchingTeam;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			battingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			pitchingTeam = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			battingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			pitchingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		
		string strBatterSlot = battingTeam.BattingOrder[battingTeam.NextBatterSlot];
		string strIDOfPitcher = pitchingTeam.Pitcher;
		PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchingTeam.Pitcher);
		
		Stats battingTeamStats = battingTeam.TeamStats;
		Stats pitchingTeamStats = pitchingTeam.TeamStats;
		DictionaryOfStats dictOfStatLinesForBatters = battingTeam.PlayerStats;
		DictionaryOfStats dictOfStatLinesForPitchers = pitchingTeam.PlayerStats;
		
		
		switch (hitResult) {
			// Fouls, pickoff safes, wild pitches, passed balls, balks and None change no stat
			// here.
			case EHitResult.Foul:
			case EHitResult.FoulBunt:
			case EHitResult.SafeOnPickoff:
			case EHitResult.WildPitch:
			case EHitResult.PassedBall:
			case EHitResult.BalkOnPickoff:
			case EHitResult.None:
			break;
			
			// A runner thrown out taking an extra base adds outs for the pitcher and an outfield
			// assist for the fielding team only; the batter's line is untouched.
			case EHitResult.OutGoingForExtraBase: // player goes for extra base and is out
			if (iOuts > 0) {
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.OutsPitched, iOuts);
				pitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
			}
			pitchingTeamStats.AddTo(EStats.OutfieldAssists, 1);
			break;
			
			case EHitResult.SafeOnSteal: // player steals base
			// The steal cases credit strIDMostRecentBaseStealer, which must already name the
			// runner of this play. A pickoff out is counted as caught stealing.
			dictOfStatLinesForBatters.AddTo(strIDMostRecentBaseStealer, EStats.StolenBases, 1);
			battingTeamStats.AddTo(EStats.StolenBases, 1);
			break;
			case EHitResult.OutOnSteal: // player steal but gets thrown out
			case EHitResult.OutOnPickoff:
			dictOfStatLinesForBatters.AddTo(strIDMostRecentBaseStealer, EStats.CaughtStealing, 1);
			battingTeamStats.AddTo(EStats.CaughtStealing, 1);
			if (iOuts > 0) {
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.OutsPitched, iOuts);
				pitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
			}
			break;
			
			case EHitResult.SafeGoingForExtraBase: // player goes for extra base and makes it
			if (iRuns > 0) {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.RBIs, iRuns);
				battingTeamStats.AddTo(EStats.RBIs, iRuns);
				// The fly out already went through the default branch and added an at-bat there. A
				// run scoring on the tag turns it into a sacrifice fly, so that at-bat is taken
				// back: for example, AtBats 4 becomes 3 and SacrificeFlies rises by one.
				if (hitResultBeforeRunnerMostRecentlyTriedForExtraBase == EHitResult.FlyOut) {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.AtBats, -1); // sac fly relieves batter of at bat
					battingTeamStats.AddTo(EStats.AtBats, -1);
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.SacrificeFlies, 1);
					battingTeamStats.AddTo(EStats.SacrificeFlies, 1);
				}
			}
			if (iEarnedRuns > 0) {
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.EarnedRuns, iEarnedRuns);
				pitchingTeamStats.AddTo(EStats.EarnedRuns, iEarnedRuns);
			}
			break;
			
			default: // plate appearance completion, definitely has to be a batter's at-bat
				// these updates should be done on each AtBat result
			dictOfStatLinesForBatters.Set(strBatterSlot, EStats.GamesPlayed, 1);
			battingTeamStats.Set(EStats.GamesPlayed, 1);
			
			dictOfStatLinesForPitchers.Set(strIDOfPitcher, EStats.GamesPlayed, 1);
			pitchingTeamStats.Set(EStats.GamesPlayed, 1);
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning == 1)
				dictOfStatLinesForPitchers.Set(strIDOfPitcher, EStats.GamesStarted, 1);
			
			dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.PlateAppearances, 1);
			battingTeamStats.AddTo(EStats.PlateAppearances, 1);
			
			dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.TotalBattersFaced, 1);
			pitchingTeamStats.AddTo(EStats.TotalBattersFaced, 1);
			
			// Walks and hit-by-pitches count as plate appearances and batters faced but not as
			// at-bats.
			if (hitResult == EHitResult.Walk) {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.Walks, 1);
				battingTeamStats.AddTo(EStats.Walks, 1);
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.PitchingWalks, 1);
				pitchingTeamStats.AddTo(EStats.PitchingWalks, 1);
			}
			else if (hitResult == EHitResult.HitByPitch) {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.HitByPitches, 1);
				battingTeamStats.AddTo(EStats.HitByPitches, 1);
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.PitchingHitByPitches, 1);
				pitchingTeamStats.AddTo(EStats.PitchingHitByPitches, 1);
			}
			else if (hitResult == EHitResult.SacrificeBuntRunnersAdvance || ((hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags) && iRuns > 0)) {
				if (hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags) {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.SacrificeFlies, 1);
					battingTeamStats.AddTo(EStats.SacrificeFlies, 1);
				}
				if (hitResult == EHitResult.SacrificeBuntRunnersAdvance) {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.SacrificeBunts, 1);
					battingTeamStats.AddTo(EStats.SacrificeBunts, 1);
				}
			}
			else {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.AtBats, 1);
				battingTeamStats.AddTo(EStats.AtBats, 1);
				
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.AtBatsPitched, 1);
				pitchingTeamStats.AddTo(EStats.AtBatsPitched, 1);
					
				// Both running totals add up the expected hit chance for this pitcher and batter
				// pairing: one adds the chance itself and the other adds its complement. Over many
				// at-bats they give the expected hits and outs for comparison with actual results.
				AppManager.Instance.ActiveGame.Scoreboard.TotalBattingAverageUsed += 
					ComputeHitChanceGivenPitcherBatter(AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDOfPitcher), 
						AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatterSlot));
				AppManager.Instance.ActiveGame.Scoreboard.TotalOutsAverageUsed += 
					1.0f - ComputeHitChanceGivenPitcherBatter(AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDOfPitcher), 
						AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatterSlot));
				
				// Any handedness other than RIGHT is counted against left-handed pitching.
				if (pitcherData.Handedness == EHandedness.RIGHT) {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.AtBatsVsRHP, 1);
					battingTeamStats.AddTo(EStats.AtBatsVsRHP, 1);
				} 
				else {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.AtBatsVsLHP, 1);
					battingTeamStats.AddTo(EStats.AtBatsVsLHP, 1);
				}
				
				if (bHit) {
					dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.Hits, 1);
					battingTeamStats.AddTo(EStats.Hits, 1);
					if (pitcherData.Handedness == EHandedness.RIGHT) {
						dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.HitsVsRHP, 1);
						battingTeamStats.AddTo(EStats.HitsVsRHP, 1);
					} else {
						dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.HitsVsLHP, 1);
						battingTeamStats.AddTo(EStats.HitsVsLHP, 1);
					}
					
					dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.PitchingHitsAllowed, 1);
					pitchingTeamStats.AddTo(EStats.PitchingHitsAllowed, 1);
					
					// Only home runs, triples and doubles have their own counters; a single shows
					// up only in Hits.
					if (hitResult == EHitResult.HomeRun || hitResult == EHitResult.HomeRunWeak) {
						dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.HomeRuns, 1);
						battingTeamStats.AddTo(EStats.HomeRuns, 1);
					}
					else if (hitResult == EHitResult.Triple) {
						dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.Triples, 1);
						battingTeamStats.AddTo(EStats.Triples, 1);
					}
					else if (hitResult == EHitResult.DoubleRunnersScore || hitResult == EHitResult.Double || hitResult == EHitResult.DoubleRunnersTwoBases) {
						dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.Doubles, 1);
						battingTeamStats.AddTo(EStats.Doubles, 1);
					}
				}
				
				// Errors are charged to the fielding team's totals and only on plays that counted
				// as an at-bat.
				if (bError) {
					pitchingTeamStats.AddTo(EStats.Errors, 1);
				}
				if (hitResult == EHitResult.Strikeout) {
					dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.PitchingStrikeouts, 1);
					pitchingTeamStats.AddTo(EStats.PitchingStrikeouts, 1);
				}
			}
			// No RBI is credited when the play records two or more outs, so a run scoring on a
			// double play gives the batter nothing. A bases-loaded walk with zero outs credits one
			// RBI.
			if (iRuns > 0 && iOuts < 2 ) {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.RBIs, iRuns);
				battingTeamStats.AddTo(EStats.RBIs, iRuns);
			}
			if (iEarnedRuns > 0) {
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.EarnedRuns, iEarnedRuns);
				pitchingTeamStats.AddTo(EStats.EarnedRuns, iEarnedRuns);
			}
			if (iOuts > 0) {
				dictOfStatLinesForPitchers.AddTo(strIDOfPitcher, EStats.OutsPitched, iOuts);
				pitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
			}
			break;
		}
	}
	
	/// <summary>
	/// Adds the full iRuns to the team total. It then hands one run each to the incoming runners in
	/// the order third, second, first, and finally the batter, skipping empty bases. Example: 2
	/// runs with runners on second and first credit both runners and not the batter. A bases-loaded
	/// grand slam (4 runs) credits all four. No player receives more than one run per call.
	/// </summary>
	private void UpdatePlayerAndTeamBattingRunsScoredStats(int iRuns, string strIncomingPlayerOnThirdID, string strIncomingPlayerOnSecondID, string strIncomingPlayerOnFirstID) {
		if (iRuns > 0)
		{
			TeamData battingTeam;
			
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				battingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			else
				battingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			
			// The batter comes from NextBatterSlot, so the slot must not have advanced yet when
			// this runs.
			string strBatterSlot = battingTeam.BattingOrder[battingTeam.NextBatterSlot];
			
			Stats battingTeamStats = battingTeam.TeamStats;
			DictionaryOfStats dictOfStatLinesForBatters = battingTeam.PlayerStats;

			battingTeamStats.AddTo(EStats.Runs, iRuns);
			int iRunsRemaining;
			iRunsRemaining = iRuns;
			if (iRunsRemaining > 0 && strIncomingPlayerOnThirdID != "-1") {
				dictOfStatLinesForBatters.AddTo(strIncomingPlayerOnThirdID, EStats.Runs, 1);
				iRunsRemaining--;
			}
			if (iRunsRemaining > 0 && strIncomingPlayerOnSecondID != "-1") {
				dictOfStatLinesForBatters.AddTo(strIncomingPlayerOnSecondID, EStats.Runs, 1);
				iRunsRemaining--;
			}
			if (iRunsRemaining > 0 && strIncomingPlayerOnFirstID != "-1") {
				dictOfStatLinesForBatters.AddTo(strIncomingPlayerOnFirstID, EStats.Runs, 1);
				iRunsRemaining--;
			}
			if (iRunsRemaining > 0) {
				dictOfStatLinesForBatters.AddTo(strBatterSlot, EStats.Runs, 1);
			}
		}
	}
	
	/// <summary>
	/// Compares the scores before the play with the scoreboard now to see if the lead changed. A
	/// team that took the lead gets its current pitcher as potential winner, if he is a reliever or
	/// has qualified, and loses its potential loser and save pitcher. The other team's current
	/// pitcher becomes the potential loser, and its pending save pitcher is charged a blown save.
	/// Example: visitors 2, home 3 before; visitors score 2 to reach 4, which is above 3, so the
	/// first branch runs.
	/// </summary>
	private void UpdatePotentialWinningLosingAndSavePitcherStatusForScoreChange(int iIncomingVisScore, int iIncomingHomeScore)
	{
		string playingVisitor;
		string playingHome;
		PlayerData pitchingPlayerData;
		
		if (iIncomingVisScore <= iIncomingHomeScore && AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > iIncomingHomeScore)
		{
			playingVisitor = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
			playingHome = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
			pitchingPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playingVisitor);
			// A starter who has not reached five innings outside short games does not take the
			// potential win here; any earlier value is kept.
			if (pitchingPlayerData.PlayerPosition != EPlayerPosition.Starter || AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
				AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = playingVisitor;
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
			
			AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = playingHome;
			if (AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.HomeTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.HomeTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
		}
		else if (iIncomingHomeScore <= iIncomingVisScore && AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > iIncomingVisScore)
		{
			playingVisitor = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
			playingHome = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
			pitchingPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playingHome);
			if (pitchingPlayerData.PlayerPosition != EPlayerPosition.Starter || AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
				AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = playingHome;
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
			
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = playingVisitor;
			if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.VisitingTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
		}
		else if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore == AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore)
		{
			// just to be safe, clear potential wins/saves for tie scores
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = "-1";
			if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.VisitingTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
			
			AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = "-1";
			if (AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.HomeTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.HomeTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
		}
	}
	
	/// <summary>
	/// Makes the current pitcher the potential save pitcher when his team leads, someone else holds
	/// the potential win and the inning is not over. The runners on base plus 2 must also be at
	/// least the lead. Example: a lead of 3 with one runner on gives 1 + 2 = 3, so it qualifies. A
	/// lead of 4 with one runner does not. With the bases empty, a lead of 1 or 2 qualifies.
	/// </summary>
	private void UpdatePotentialSavePitcherForScoreAndMenOnBase()
	{
		TeamData pitchingTeam;
		int scoreDiff;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			pitchingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			scoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}
		else
		{
			pitchingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			scoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		}
		
		if (scoreDiff > 0 && pitchingTeam.PotentialWinningPitcher != "-1" && pitchingTeam.PotentialWinningPitcher != pitchingTeam.Pitcher && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
		{
			int iBasesWithRunnersGreater = 0;
			if (AppManager.Instance.ActiveGame.ManOnBase(1))
				iBasesWithRunnersGreater++;
			if (AppManager.Instance.ActiveGame.ManOnBase(2))
				iBasesWithRunnersGreater++;
			if (AppManager.Instance.ActiveGame.ManOnBase(3))
				iBasesWithRunnersGreater++;
			if (iBasesWithRunnersGreater + 2 >= scoreDiff) {
				pitchingTeam.PotentialSavePitcher = pitchingTeam.Pitcher;
			}
		}
	}
	
	public void UpdateEndOfGamePlayerStats()
	{
		AppManager.Instance.ActiveGame.UpdateEndOfGamePlayerStatsForGivenGame();
	}

	/// <summary>
	/// During the middle of an inning the visitors are about to pitch, and their late-inning mark
	/// is after the 7th. In any other half the home team is checked, with a mark after the 6th. A
	/// fatiguing or struggling pitcher, or late innings alone, offers the choice. The offer is
	/// withdrawn when GetIDForChangePitcher(true) returns null, unless bAllowTrueIfNoReliefPitchers
	/// is set.
	/// </summary>
	public bool ShouldUserGetChoiceForReliefPitcher(bool bAllowTrueIfNoReliefPitchers = false) {
		bool		bResult = false;
		TeamData	currentPitchingTeamData;
		bool		bLateInningsForCurrentPitchingTeam;

		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle) {
			currentPitchingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
			bLateInningsForCurrentPitchingTeam = AppManager.Instance.ActiveGame.Scoreboard.Inning > 7;
		}
		else {
			currentPitchingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
			bLateInningsForCurrentPitchingTeam = AppManager.Instance.ActiveGame.Scoreboard.Inning > 6;
		}

		if (IsPitcherOnTeamFatiguing(currentPitchingTeamData) || IsPitcherOnTeamStruggling(currentPitchingTeamData)) {
			bResult = true;
		}

		if (bLateInningsForCurrentPitchingTeam) {
			bResult = true;
		}

		if (bResult && ! bAllowTrueIfNoReliefPitchers && GetIDForChangePitcher(true) == null) {
			bResult = false;
		}

		return bResult;
	}

	/// <summary>
	/// Uses the same triggers as the relief choice but still returns true when no reliever is
	/// available.
	/// </summary>
	public bool ShouldUserGetChoiceForEnergyBar() {
		return ShouldUserGetChoiceForReliefPitcher(true);
	}
	

	/// <summary>
	/// Uses the same team and late-inning selection as ShouldUserGetChoiceForReliefPitcher. The
	/// current pitcher's ratings weight is adjusted by fatigue and game performance and compared
	/// with the reliever's ratings weight alone. The change happens only if the reliever is
	/// strictly higher. Example: stuff 6, arm 5, control 5 gives 22; Fading gives −6; a starter
	/// with 6 innings and 2 runs gives 12 − 8 = 4, cut to 3 late, for 19 in all. A reliever rated
	/// 5/5/6 weighs 21, which beats 19, so the change is made.
	/// </summary>
	public bool SimulateDecisionForReliefPitcherChoice() {
		bool		bResult = false;
		TeamData	currentPitchingTeamData;
		bool		bLateInningsForCurrentPitchingTeam;
		PlayerData	playerDataCurrentPitcher;

		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle) {
			currentPitchingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
			bLateInningsForCurrentPitchingTeam = AppManager.Instance.ActiveGame.Scoreboard.Inning > 7;
			playerDataCurrentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(currentPitchingTeamData.Pitcher);
		}
		else {
			currentPitchingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
			bLateInningsForCurrentPitchingTeam = AppManager.Instance.ActiveGame.Scoreboard.Inning > 6;
			playerDataCurrentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(currentPitchingTeamData.Pitcher);
		}

		// In short and quick-bonus games, a pitcher who has not finished an inning is kept without
		// further checks.
		if (AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength) {
			if (currentPitchingTeamData.CurrentPitcherInningsPitched < 1) {
				return false; // can't possibly pitch another inning anyway
			}
		}
		
		int iCurrentPitcherQualityWeightBasedOnlyOnRatings = GetPitcherQualityWeightBasedOnlyOnRatings(playerDataCurrentPitcher);
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(currentPitchingTeamData);
		int iOffsetToPitcherQualityWeightBasedOnFatigue = GetOffsetToPitcherQualityWeightBasedOnFatigue(fatigue);
		int iOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar = GetOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar(currentPitchingTeamData, bLateInningsForCurrentPitchingTeam);
		int iCurrentPitcherWorkableWeight = iCurrentPitcherQualityWeightBasedOnlyOnRatings + iOffsetToPitcherQualityWeightBasedOnFatigue + iOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar;
		
		string strIDForChangePitcher = GetIDForChangePitcher(true);
		// With no reliever returned, bResult stays false and the current pitcher stays in.
		if (strIDForChangePitcher != null) {
			PlayerData relieverPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDForChangePitcher);
			int iRelieverPitcherWorkableWeight = GetPitcherQualityWeightBasedOnlyOnRatings(relieverPlayerData);
			
			if (iRelieverPitcherWorkableWeight > iCurrentPitcherWorkableWeight) {
				bResult = true;
			}
		}

		return bResult;
	}

	/// <summary>
	/// Stuff counts double: stuff 6, arm 5 and control 5 give 12 + 5 + 5 = 22.
	/// </summary>
	private int GetPitcherQualityWeightBasedOnlyOnRatings(PlayerData playerDataPitcher) {
		int iArmRating = playerDataPitcher.ArmRating;
		int iControlRating = playerDataPitcher.ControlRating;
		int iStuffRating = playerDataPitcher.StuffRating;
		int iPitcherWorkableWeight = (iStuffRating * 2) + iArmRating + iControlRating;
		
		return iPitcherWorkableWeight;
	}
	
	/// <summary>
	/// Maps each fatigue level to a penalty on the quality weight. Strong, and any level not
	/// listed, adds nothing.
	/// </summary>
	private int GetOffsetToPitcherQualityWeightBasedOnFatigue(BaseballSim.EPitcherFatigue fatigue) {
		int iResult = 0;
		
		if (fatigue == BaseballSim.EPitcherFatigue.Tiring)
			iResult = -2;
		else if (fatigue == BaseballSim.EPitcherFatigue.Fading)
			iResult = -6;
		else if (fatigue == BaseballSim.EPitcherFatigue.Drained)
			iResult = -10;
		else if (fatigue == BaseballSim.EPitcherFatigue.Exhausted)
			iResult = -18;
		else if (fatigue == BaseballSim.EPitcherFatigue.Dying)
			iResult = -35;
		
		return iResult;
	}

	/// <summary>
	/// A starter is judged only from 4 through 8 innings, gaining 2 per inning and losing 4 per
	/// run: 6 innings and 2 runs give 4. A reliever gains 1 per inning and loses 2 per run, except
	/// exactly 1 inning with 1 run, which gives 0 instead of −1. Late innings scale positive
	/// results to 80% with integer division, so 4 becomes 3; negative results are not scaled.
	/// </summary>
	private int GetOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar(TeamData teamData, bool bLateInnings) {
		int iResult = 0;
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);

		if (playerData.PlayerPosition == EPlayerPosition.Starter) { // starting pitcher
			if (teamData.CurrentPitcherInningsPitched >= 4 && teamData.CurrentPitcherInningsPitched < 9) {
				iResult = (teamData.CurrentPitcherInningsPitched * 2) - (teamData.CurrentPitcherRunsAllowed * 4);
			}
		}
		else { // relief pitcher
			if (teamData.CurrentPitcherInningsPitched == 1 && teamData.CurrentPitcherRunsAllowed == 1) {
				iResult = 0;
			}
			else {
				iResult = teamData.CurrentPitcherInningsPitched - (teamData.CurrentPitcherRunsAllowed * 2);
			}
		}
		
		if (bLateInnings && iResult > 0) {
			iResult = iResult * 8;
			iResult = iResult / 10;
		}
		
		return iResult;
	}
	
	
	/// <summary>
	/// A starter struggles at 4 runs through five innings; after that the limit is innings minus
	/// one, so 7 innings allows up to 5 runs before 6 trips it. A reliever struggles once he has
	/// allowed any run and his runs reach his innings: 1 run in 0 innings trips it, while 1 run in
	/// 2 innings does not.
	/// </summary>
	public bool IsPitcherOnTeamStruggling(TeamData teamData) {
		PlayerData currentPitcherData;
		bool		bResult = false;

		currentPitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		if (currentPitcherData.PlayerPosition == EPlayerPosition.Starter) { // starting pitcher
			int iRunsAllowedLimit;
			if (teamData.CurrentPitcherInningsPitched > 5)
				iRunsAllowedLimit = teamData.CurrentPitcherInningsPitched - 1;
			else
				iRunsAllowedLimit = 4;

			if (teamData.CurrentPitcherRunsAllowed >= iRunsAllowedLimit) {
				bResult = true;
			}
		}
		else { // relief pitcher
			if (teamData.CurrentPitcherRunsAllowed > 0 && teamData.CurrentPitcherRunsAllowed >= teamData.CurrentPitcherInningsPitched) {
				bResult = true;
			}
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Reads the same fatigue level that SimulateDecisionForReliefPitcherChoice turns into a weight
	/// penalty, so any level that costs weight there also makes this return true.
	/// </summary>
	public bool IsPitcherOnTeamFatiguing(TeamData teamData) {
		PlayerData			currentPitcherData;
		bool				bResult = false;

		currentPitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamData);
		// Any level beyond Strong counts as fatiguing.
		if (fatigue != EPitcherFatigue.Strong) {
			bResult = true;
		}
		
		return bResult;
	}
}
