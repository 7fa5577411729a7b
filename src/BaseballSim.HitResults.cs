using UnityEngine;
using Zenmetor.Localization;

public partial class BaseballSim : MonoBehaviour
{
	private const float MAX_HIT_CHANCE_IF_CONTACT = 0.95f;
	private const int WEAK_HOME_RUN_MAX_POWER = 4;

	public void ResetHitResult()
	{
		hitResult = EHitResult.None;
	}

	public void ForceHitResultToFoul()
	{
		hitResult = EHitResult.Foul;
	}

	public void ForceHitResultToHitByPitch()
	{
		hitResult = EHitResult.HitByPitch;
	}

	public void ForceHitResultToStrikeout()
	{
		hitResult = EHitResult.Strikeout;
	}

	public void ForceHitResultToWalk()
	{
		hitResult = EHitResult.Walk;
	}

	public bool IsHitResultAFoul()
	{
		return hitResult == EHitResult.Foul || hitResult == EHitResult.FoulBunt;
	}

	public bool IsHitResultAStealAttempt()
	{
		return hitResult == EHitResult.SafeOnSteal || hitResult == EHitResult.OutOnSteal;
	}

	public bool IsHitResultAStrikeoutOrWalk()
	{
		return hitResult == EHitResult.Strikeout || hitResult == EHitResult.Walk;
	}

	/// <summary>
	/// Decides what a ball put in play becomes, from the batter against the pitcher, the contact
	/// type and pull flags already set, and the base and out situation. fHitAngle is the field
	/// angle in degrees (0 = first base line, 90 = third base line). The beginner boost to the hit
	/// chance applies unless bIsAIBatting, which the live game sets once the user has played more
	/// than ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD innings. A live bunt is settled as a bunt.
	/// </summary>
	public void DetermineHitResult(PlayerData pitcher, PlayerData batter, float fHitAngle, int iUserInningsPlayed, bool bIsAIBatting)
	{
		if (iUserInningsPlayed != INNINGS_PLAYED_CONST_FOR_SIMULATION && GameplayManager.Instance != null && GameplayManager.Instance.IsBunting)
		{
			DetermineBuntResult(pitcher, batter, true);
			return;
		}

		bool bWeakContact = contactType != EContactType.GoodContact;

		// Hit chance per ball in play: the at-bat hit chance over hits plus outs that are not
		// strikeouts.
		float fHitChance = ComputeHitChanceGivenPitcherBatter(pitcher, batter);
		float fOutsOnContact = (1f - fHitChance) * (1f - STRIKEOUT_PERCENTAGE_PER_OUT_MEDIAN);
		float fHitChanceIfContact = fHitChance / (fHitChance + fOutsOnContact);

		if (bWeakContact)
		{
			fHitChanceIfContact *= WEAK_CONTACT_HIT_CHANCE_MODIFIER;
			AppManager.Instance.ActiveGame.Scoreboard.WeakContacts++;
		}
		else
		{
			fHitChanceIfContact *= GOOD_CONTACT_HIT_CHANCE_MODIFIER;
		}

		if (!bIsAIBatting)
		{
			fHitChanceIfContact *= GetBeginningUserHitChanceMultiplier(iUserInningsPlayed);
		}
		fHitChanceIfContact = Mathf.Min(fHitChanceIfContact, MAX_HIT_CHANCE_IF_CONTACT);

		if (Random.Range(0f, 1f) < fHitChanceIfContact)
		{
			hitResult = DetermineHitTypeForBallInPlay(pitcher, batter, fHitAngle, bWeakContact);
			hitResult = GetBestHitResultThatWillScoreWinningRunAppropriatelyAsNeeded(hitResult);
			if (bWeakContact)
			{
				AppManager.Instance.ActiveGame.Scoreboard.WeakContactHits++;
			}
		}
		else
		{
			hitResult = DetermineOutTypeForBallInPlay(batter);
		}

		if (hitResult == EHitResult.HomeRun || hitResult == EHitResult.HomeRunWeak)
		{
			AppManager.Instance.ActiveGame.Scoreboard.HRs++;
		}
		else if (hitResult == EHitResult.Double || hitResult == EHitResult.DoubleRunnersScore || hitResult == EHitResult.DoubleRunnersTwoBases)
		{
			AppManager.Instance.ActiveGame.Scoreboard.Doubles++;
		}
	}

	/// <summary>
	/// 2.5 (beginner) or 1.95 (intermediate) with the bases empty, 1.75 or 1.5 with only a runner
	/// on first, otherwise 1.
	/// </summary>
	private float GetBeginningUserHitChanceMultiplier(int iUserInningsPlayed)
	{
		bool bBasesEmpty = !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3);
		bool bOnlyManOnFirst = AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3);

		if (iUserInningsPlayed < BEGINNING_USER_INNINGS_THRESHOLD)
		{
			if (bBasesEmpty)
			{
				return BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY;
			}
			if (bOnlyManOnFirst)
			{
				return BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST;
			}
		}
		else if (iUserInningsPlayed < INTERMEDIATE_USER_INNNINGS_THRESHOLD)
		{
			if (bBasesEmpty)
			{
				return INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY;
			}
			if (bOnlyManOnFirst)
			{
				return INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST;
			}
		}
		return 1f;
	}

	/// <summary>
	/// Home runs and doubles grow with power (and the batting team's trainer); most of them are
	/// pulled, so a pulled hit gets a larger share and a pushed one a smaller. Weak contact only
	/// makes singles.
	/// </summary>
	private EHitResult DetermineHitTypeForBallInPlay(PlayerData pitcher, PlayerData batter, float fHitAngle, bool bWeakContact)
	{
		if (bWeakContact)
		{
			if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(pitcher, batter, fHitAngle))
			{
				return EHitResult.InfieldSingle;
			}
			if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(batter, fHitAngle))
			{
				return EHitResult.InfieldSingleInHole;
			}
			return DetermineSingleType(batter);
		}

		TeamData battingTeam = (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) ? AppManager.Instance.ActiveGame.VisitingTeam : AppManager.Instance.ActiveGame.HomeTeam;
		int iTrainerLevel = battingTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.Trainer);
		int iPower = batter.PowerRating;

		float fHomeRunChance = HOME_RUN_PER_HIT_PCT_MEDIAN + (iPower - 5) * HOME_RUN_PER_HIT_PCT_POWER_RATING_POINT_OFFSET + iTrainerLevel * POWER_HOME_RUN_HIT_TRAINER_UPGRADE_INCREASE;
		float fTripleChance = TRIPLE_PER_HIT_PCT_MEDIAN + (iPower - 5) * TRIPLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET;
		float fDoubleChance = DOUBLE_PER_HIT_PCT_MEDIAN + (iPower - 5) * DOUBLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET + iTrainerLevel * POWER_DOUBLE_HIT_TRAINER_UPGRADE_INCREASE;

		if (bBallPulled)
		{
			fHomeRunChance *= PCT_EXPECTED_HRS_ON_PULLED_BALLS / PULL_BALL_PCT_OF_GOOD_CONTACT_HITS;
			fDoubleChance *= PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS / PULL_BALL_PCT_OF_GOOD_CONTACT_HITS;
		}
		else
		{
			fHomeRunChance *= PCT_EXPECTED_HRS_ON_PUSHED_BALLS / PUSHED_BALL_PCT_OF_GOOD_CONTACT_HITS;
			fDoubleChance *= PCT_EXPECTED_DOUBLES_ON_PUSHED_BALLS / PUSHED_BALL_PCT_OF_GOOD_CONTACT_HITS;
		}

		float fRoll = Random.Range(0f, 1f);
		if (fRoll < fHomeRunChance)
		{
			if (iPower <= WEAK_HOME_RUN_MAX_POWER || !bBallPulled && Random.Range(0f, 1f) < 0.5f)
			{
				return EHitResult.HomeRunWeak;
			}
			return EHitResult.HomeRun;
		}
		fRoll -= fHomeRunChance;
		if (fRoll < fTripleChance)
		{
			return EHitResult.Triple;
		}
		fRoll -= fTripleChance;
		if (fRoll < fDoubleChance)
		{
			return DetermineDoubleType();
		}
		return DetermineSingleType(batter);
	}

	/// <summary>
	/// With a runner on first, the double may score everyone, move everyone two bases, or stop
	/// him at third (then the runner there may try for home).
	/// </summary>
	private EHitResult DetermineDoubleType()
	{
		if (!AppManager.Instance.ActiveGame.ManOnBase(1))
		{
			return EHitResult.Double;
		}
		PlayerData runnerOnFirst = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
		float fScoreChance = 0.25f + (runnerOnFirst.SpeedRating - 5) * 0.05f;
		float fRoll = Random.Range(0f, 1f);
		if (fRoll < fScoreChance)
		{
			return EHitResult.DoubleRunnersScore;
		}
		if (fRoll < fScoreChance + 0.4f)
		{
			return EHitResult.DoubleRunnersTwoBases;
		}
		return EHitResult.Double;
	}

	/// <summary>
	/// With runners on, a single moves them one base, two bases, or one base with the lead runner
	/// free to try for another. A small share of singles also draw an error.
	/// </summary>
	private EHitResult DetermineSingleType(PlayerData batter)
	{
		if (Random.Range(0f, 1f) < GetErrorChanceOnBallInPlay(false))
		{
			return EHitResult.SingleAndError;
		}
		if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			return EHitResult.Single;
		}
		float fRoll = Random.Range(0f, 1f);
		if (fRoll < 0.5f)
		{
			return EHitResult.Single;
		}
		if (fRoll < 0.75f || !AppManager.Instance.ActiveGame.ManOnBase(1))
		{
			return EHitResult.SingleRunnersOneBase;
		}
		return EHitResult.SingleRunnersTwoBases;
	}

	/// <summary>
	/// The error chance of a ball in play, lowered by the fielding team's glove upgrade for the
	/// part of the field it goes to.
	/// </summary>
	private float GetErrorChanceOnBallInPlay(bool bInfield)
	{
		TeamData fieldingTeam = (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) ? AppManager.Instance.ActiveGame.HomeTeam : AppManager.Instance.ActiveGame.VisitingTeam;
		int iUpgradeLevel = fieldingTeam.UpgradesOwned.GetUpgradeLevel(bInfield ? EUpgradeCategory.InfieldHands : EUpgradeCategory.OutfieldHands);
		return Mathf.Max(0f, ERROR_FREQUENCY_ON_BALL_IN_PLAY - iUpgradeLevel * DECREASED_ERROR_CHANCE_PER_UPGRADE_POINT);
	}

	/// <summary>
	/// An out on a ball in play: a grounder (GROUND_BALL_CHANCE, always for a weak grounder) or a
	/// ball in the air (always a popup for a weak pop fly), fitted to the runners and outs, or the
	/// occasional error.
	/// </summary>
	private EHitResult DetermineOutTypeForBallInPlay(PlayerData batter)
	{
		GameData game = AppManager.Instance.ActiveGame;
		bool bFewerThanTwoOuts = game.Scoreboard.Outs < 2;
		bool bGrounder;
		if (contactType == EContactType.WeakGrounder)
		{
			bGrounder = true;
		}
		else if (contactType == EContactType.WeakPopFly)
		{
			bGrounder = false;
		}
		else
		{
			bGrounder = Random.Range(0f, 1f) < GROUND_BALL_CHANCE;
		}

		if (bGrounder)
		{
			if (Random.Range(0f, 1f) < GetErrorChanceOnBallInPlay(true))
			{
				return (Random.Range(0f, 1f) < 0.5f) ? EHitResult.ErrorOneBaseOnGrounderField : EHitResult.ErrorOneBaseOnGrounderThrow;
			}
			if (bFewerThanTwoOuts && game.ManOnBase(3) && fieldingManager != null && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn)
			{
				return EHitResult.InfieldInGrounderLeadRunnerOut;
			}
			if (game.ManOnBase(1) && bFewerThanTwoOuts)
			{
				// A fast batter often beats the relay, leaving a fielder's choice.
				float fFieldersChoiceChance = 0.2f + (batter.SpeedRating - 5) * 0.05f;
				return (Random.Range(0f, 1f) < fFieldersChoiceChance) ? EHitResult.GroundOutPossibleFieldersChoice : EHitResult.GroundOutPossibleDP;
			}
			if ((game.ManOnBase(2) || game.ManOnBase(3)) && bFewerThanTwoOuts)
			{
				return EHitResult.GroundOutRunnersAdvance;
			}
			return EHitResult.GroundOutPossibleDP;
		}

		if (Random.Range(0f, 1f) < GetErrorChanceOnBallInPlay(false))
		{
			float fErrorRoll = Random.Range(0f, 1f);
			if (contactType == EContactType.WeakPopFly || fErrorRoll < 0.2f)
			{
				return EHitResult.ErrorOneBaseOnPopUp;
			}
			return (fErrorRoll < 0.8f) ? EHitResult.ErrorOneBaseOnFlyBall : EHitResult.ErrorTwoBasesOnFlyBall;
		}

		float fRoll = Random.Range(0f, 1f);
		if (contactType == EContactType.WeakPopFly || fRoll < 0.25f)
		{
			return (Random.Range(0f, 1f) < 0.2f) ? EHitResult.Foulout : EHitResult.Popout;
		}
		bool bMenOnBase = game.ManOnBase(1) || game.ManOnBase(2) || game.ManOnBase(3);
		if (fRoll < 0.45f)
		{
			return (bMenOnBase && bFewerThanTwoOuts && Random.Range(0f, 1f) < 0.3f) ? EHitResult.LineoutPossibleExtraOuts : EHitResult.Lineout;
		}
		if (!bMenOnBase || !bFewerThanTwoOuts)
		{
			return EHitResult.FlyOutRunnersHold;
		}
		if (game.ManOnBase(3))
		{
			// Deep enough for the runner on third to score; with power, deep enough for everyone.
			if (Random.Range(0f, 1f) < 0.5f)
			{
				return (batter.PowerRating >= 6 && (game.ManOnBase(1) || game.ManOnBase(2))) ? EHitResult.FlyOutAllRunnersTag : EHitResult.FlyOutRunnerOnThirdTags;
			}
			return EHitResult.FlyOut;
		}
		return (Random.Range(0f, 1f) < 0.5f) ? EHitResult.FlyOut : EHitResult.FlyOutRunnersHold;
	}

	/// <summary>
	/// The words shown for the finished play, followed by what it did to the runners (set by
	/// UpdateGameStatusAtEndOfPlay) on a second line.
	/// </summary>
	public string DetermineHitResultStringToShow()
	{
		string result = GetHitResultText(hitResult);
		string special = GetSpecialPostPlayInfoText(specialPostPlayInfoToShow);
		if (special != string.Empty)
		{
			if (result != string.Empty)
			{
				result += "\n";
			}
			result += special;
		}
		return result;
	}

	/// <summary>
	/// Adds the play just finished to the current inning log entry: the result under the batter's
	/// name (or the runner's, for steals and extra-base tries), then what happened to the runners.
	/// Runs scoring are not core events, so a replayed play can drop them.
	/// </summary>
	public void UpdateInningLogLastFewPlaysEntry(PlayerData batter)
	{
		InningLogEntry.PlayLogEntry play = AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay;
		if (play == null)
		{
			return;
		}

		string playerId = batter.ID;
		if (hitResult == EHitResult.SafeOnSteal || hitResult == EHitResult.OutOnSteal || hitResult == EHitResult.OutOnPickoff)
		{
			playerId = strIDMostRecentBaseStealer;
		}
		else if (hitResult == EHitResult.SafeGoingForExtraBase || hitResult == EHitResult.OutGoingForExtraBase)
		{
			playerId = strIDMostRecentRunnerExtraBaseAttempt;
		}
		PlayerData player = (playerId == batter.ID) ? batter : AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
		string playerName = (player != null) ? player.Firstname + " " + player.Lastname : string.Empty;

		string resultText = GetHitResultText(hitResult);
		if (resultText != string.Empty)
		{
			play.AddEvent("\n{0}: " + resultText, playerName, true);
		}

		string special = GetSpecialPostPlayInfoText(specialPostPlayInfoToShow);
		if (special != string.Empty)
		{
			bool bRunsScored = specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.GrandSlam
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.ThreeRunsScore
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.TwoRunsScore
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.OneRunScores
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome
				|| specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThirdButRunComesHome;
			play.AddEvent("\n" + special, playerName, !bRunsScored);
		}
	}

	private static string GetHitResultText(EHitResult result)
	{
		switch (result)
		{
			case EHitResult.HomeRun:
			case EHitResult.HomeRunWeak:
				return Strings.GetString("Home Run!");
			case EHitResult.Triple:
				return Strings.GetString("Triple!");
			case EHitResult.DoubleRunnersScore:
			case EHitResult.Double:
			case EHitResult.DoubleRunnersTwoBases:
				return Strings.GetString("Double!");
			case EHitResult.SingleRunnersTwoBases:
			case EHitResult.Single:
			case EHitResult.SingleRunnersOneBase:
				return Strings.GetString("Single!");
			case EHitResult.SingleOnBunt:
				return Strings.GetString("Bunt Single!");
			case EHitResult.InfieldSingle:
			case EHitResult.InfieldSingleInHole:
				return Strings.GetString("Infield Single!");
			case EHitResult.SingleAndError:
				return Strings.GetString("Single and an Error!");
			case EHitResult.Popout:
			case EHitResult.BuntPopout:
				return Strings.GetString("Pop Out");
			case EHitResult.Foulout:
				return Strings.GetString("Foul Out");
			case EHitResult.Lineout:
			case EHitResult.LineoutPossibleExtraOuts:
				return Strings.GetString("Line Out");
			case EHitResult.FlyOutAllRunnersTag:
			case EHitResult.FlyOutRunnerOnThirdTags:
			case EHitResult.FlyOut:
			case EHitResult.FlyOutRunnersHold:
				return Strings.GetString("Fly Out");
			case EHitResult.GroundOutPossibleDP:
			case EHitResult.GroundOutPossibleFieldersChoice:
			case EHitResult.GroundOutRunnersAdvance:
			case EHitResult.InfieldInGrounderLeadRunnerOut:
				return Strings.GetString("Ground Out");
			case EHitResult.ErrorOneBaseOnPopUp:
			case EHitResult.ErrorOneBaseOnFlyBall:
			case EHitResult.ErrorTwoBasesOnFlyBall:
			case EHitResult.ErrorOneBaseOnGrounderField:
			case EHitResult.ErrorOneBaseOnGrounderThrow:
				return Strings.GetString("Error!");
			case EHitResult.Walk:
				return Strings.GetString("Walk");
			case EHitResult.Strikeout:
				return Strings.GetString("Strikeout!");
			case EHitResult.Foul:
			case EHitResult.FoulBunt:
				return Strings.GetString("Foul Ball");
			case EHitResult.SafeGoingForExtraBase:
				return Strings.GetString("Safe!");
			case EHitResult.OutGoingForExtraBase:
				return Strings.GetString("Out!");
			case EHitResult.SafeOnSteal:
				return Strings.GetString("Stolen Base!");
			case EHitResult.OutOnSteal:
				return Strings.GetString("Caught Stealing");
			case EHitResult.SacrificeBuntRunnersAdvance:
				return Strings.GetString("Sacrifice Bunt");
			case EHitResult.PoorBuntLeadRunnerOut:
				return Strings.GetString("Lead Runner Out");
			case EHitResult.SafeOnPickoff:
				return Strings.GetString("Safe!");
			case EHitResult.OutOnPickoff:
				return Strings.GetString("Picked Off!");
			case EHitResult.WildPitch:
				return Strings.GetString("Wild Pitch!");
			case EHitResult.PassedBall:
				return Strings.GetString("Passed Ball!");
			case EHitResult.HitByPitch:
				return Strings.GetString("Hit by Pitch");
			case EHitResult.BalkOnPickoff:
				return Strings.GetString("Balk!");
		}
		return string.Empty;
	}

	private static string GetSpecialPostPlayInfoText(ESpecialPostPlayInfoToShow info)
	{
		switch (info)
		{
			case ESpecialPostPlayInfoToShow.GrandSlam: return Strings.GetString("Grand Slam!");
			case ESpecialPostPlayInfoToShow.ThreeRunsScore: return Strings.GetString("3 Runs Score!");
			case ESpecialPostPlayInfoToShow.TwoRunsScore: return Strings.GetString("2 Runs Score!");
			case ESpecialPostPlayInfoToShow.OneRunScores: return Strings.GetString("1 Run Scores!");
			case ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly: return Strings.GetString("Sacrifice Fly, 1 Run Scores!");
			case ESpecialPostPlayInfoToShow.RunnerToSecond: return Strings.GetString("Runner to Second");
			case ESpecialPostPlayInfoToShow.RunnerToThird: return Strings.GetString("Runner to Third");
			case ESpecialPostPlayInfoToShow.AllRunnersAdvance: return Strings.GetString("Runners Advance");
			case ESpecialPostPlayInfoToShow.BasesLoaded: return Strings.GetString("Bases Loaded");
			case ESpecialPostPlayInfoToShow.RunnersHold: return Strings.GetString("Runners Hold");
			case ESpecialPostPlayInfoToShow.TriplePlay: return Strings.GetString("Triple Play!");
			case ESpecialPostPlayInfoToShow.DoublePlay: return Strings.GetString("Double Play!");
			case ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome: return Strings.GetString("Double Play, but a Run Scores");
			case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond: return Strings.GetString("Fielder's Choice, Out at Second");
			case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome: return Strings.GetString("Fielder's Choice, but a Run Scores");
			case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThird: return Strings.GetString("Fielder's Choice, Out at Third");
			case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThirdButRunComesHome: return Strings.GetString("Fielder's Choice, but a Run Scores");
			case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtHome: return Strings.GetString("Fielder's Choice, Out at Home");
			case ESpecialPostPlayInfoToShow.SafeOnSteal: return Strings.GetString("Safe!");
			case ESpecialPostPlayInfoToShow.OutOnSteal: return Strings.GetString("Thrown Out!");
			case ESpecialPostPlayInfoToShow.SafeOnPickoff: return Strings.GetString("Safe on the Pickoff");
			case ESpecialPostPlayInfoToShow.OutOnPickoff: return Strings.GetString("Out on the Pickoff");
			case ESpecialPostPlayInfoToShow.BalkOnPickoff: return Strings.GetString("Runners Advance on the Balk");
		}
		return string.Empty;
	}
}
