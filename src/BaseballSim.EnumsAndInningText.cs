using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Values follow declaration order from HomeRun = 0, so inserting a member renumbers every
	/// later one. None sits apart at -1.
	/// </summary>
	public enum EHitResult
	{
		None = -1,
		
		HomeRun,
		HomeRunWeak,
		Triple,
		DoubleRunnersScore,
		Double,
		DoubleRunnersTwoBases,
		SingleRunnersTwoBases,
		Single,
		SingleRunnersOneBase,		
		Popout,
		Foulout,
		
		Lineout,
		LineoutPossibleExtraOuts,
		
		FlyOutAllRunnersTag,
		FlyOutRunnerOnThirdTags,		
		FlyOut,
		
		FlyOutRunnersHold,
		
		GroundOutPossibleDP,
		GroundOutPossibleFieldersChoice,
		GroundOutRunnersAdvance,
		
		ErrorOneBaseOnPopUp,
		ErrorOneBaseOnFlyBall,
		ErrorTwoBasesOnFlyBall,
		ErrorOneBaseOnGrounderField,
		ErrorOneBaseOnGrounderThrow,
		
		Walk,
		Strikeout,
		Foul,        
		
		SafeGoingForExtraBase,
		OutGoingForExtraBase,		
		SafeOnSteal,
		OutOnSteal,
		
		BuntPopout,
		FoulBunt,
		SingleOnBunt,
		InfieldSingle,
		SacrificeBuntRunnersAdvance,
		PoorBuntLeadRunnerOut,
		InfieldInGrounderLeadRunnerOut,		
		
		SafeOnPickoff,
		OutOnPickoff,
		WildPitch,
		PassedBall,
		HitByPitch,
		InfieldSingleInHole,
		
		SingleAndError,          
		BalkOnPickoff,
	};
		
	public enum EContactType
	{
		GoodContact, //Your basic ball that has been hit properly
		WeakContact, //A ball that has been topped or poorly on the bat
		WeakPopFly,  //An appropriately hit high fly ball that doesn't go far at all
  		WeakGrounder, //A grounder that is hit at a very bad angle 
  		FoulTip, //An appropriately hit foul tip
        None, //Nothing special here
	};
	
	public enum EPitcherFatigue
	{
		Strong,
		Tiring,
		Fading,		
		Drained,
		Exhausted,
		Dying,		
	};
	
	public enum EAtBatExpectedStyle
	{
		Walk,
		Strikeout,
		AlmostWalk,
		AlmostStrikeout,
		Normal,
		None,
		DontKnow = None,
	};
	
	public enum ESpecialPostPlayInfoToShow
	{
		None,
		GrandSlam,
		ThreeRunsScore,
		TwoRunsScore,
		OneRunScores,
		OneRunScoresOnSacFly,
		RunnerToSecond,
		RunnerToThird,
		AllRunnersAdvance,
		BasesLoaded,
		RunnersHold,
		TriplePlay,
		DoublePlay,
		DoublePlayButRunComesHome,
		FieldersChoiceOutAtSecond,
		FieldersChoiceOutAtSecondButRunComesHome,
		FieldersChoiceOutAtThird,
		FieldersChoiceOutAtThirdButRunComesHome,
		FieldersChoiceOutAtHome,
		SafeOnSteal,
		OutOnSteal,
		SafeOnPickoff,
		OutOnPickoff,
		BalkOnPickoff,
	};
	
	public enum YesNoAlmostButNo
	{
		Yes,
		No,
		AlmostButNo,
	};
	
	/// <summary>
	/// Returns a one-line note on the pitcher's outing. It is empty mid-inning or when no rule
	/// below matches. On game over only a complete game is reported.
	/// </summary>
	public string GetEndOfInningTextAboutOverallPitchingPerformance(bool bGameIsOver, bool bInningIsComplete, int iDeltaScoreIncoming)
	{
		TeamData pitchingTeamData = null;
		
		string strReturn = string.Empty;
		// Game over takes precedence over inning complete. The winning side's pitcher is reported,
		// and the home pitcher on a tie.
		if (bGameIsOver)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
			{
				pitchingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{	
				pitchingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
			}
		}
		else if (bInningIsComplete)
		{
			// Top and End halves report the visiting pitcher.
			if ((AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) || (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End))
			{
				pitchingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{
				pitchingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
			}
		}
		else //we are in the middle of the inning
		{			
			return strReturn;
		}
		
		string strPitcherID = pitchingTeamData.Pitcher;
		DictionaryOfStats currentStats = pitchingTeamData.PlayerStats;		
		
		int iOutsRecorded = currentStats.Get(strPitcherID, EStats.OutsPitched);
		int iWalks = currentStats.Get(strPitcherID, EStats.PitchingWalks);
		int iHitsAllowed = currentStats.Get(strPitcherID, EStats.PitchingHitsAllowed);
		int iStrikeouts = currentStats.Get(strPitcherID, EStats.PitchingStrikeouts);	
		int iRuns = currentStats.Get(strPitcherID, EStats.EarnedRuns);		
		string strPitcherLastName = string.Empty;
		string strTeamName = pitchingTeamData.Name;
		
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPitcherID);
		// An unknown ID leaves the last name empty, and the note is still formatted with it.
		if (playerData != null)
		{				
			strPitcherLastName = playerData.Lastname;						
		}
		
		
		if (bGameIsOver)
		{
			int iCompleteGames = currentStats.Get(strPitcherID, EStats.CompleteGames);
			//unless they pitched one inning as a mop up man, a complete game will either be a no hitter, a shutout, or a complete game
			if (iCompleteGames > 0)
			{
				int iShutouts = currentStats.Get(strPitcherID, EStats.Shutouts);					
				// The no-hitter is checked first, so the shutout branches only ever see one or
				// more hits.
				if (iHitsAllowed == 0)
				{
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} pitched a no-hitter for {1}!"), strPitcherLastName, strTeamName);
				}
				else if (iShutouts > 0)
				{
					// Only 1 to 5 hits reach here, since 0 was taken by the no-hitter branch.
					if (iHitsAllowed < 6)
					{
						//lets use localization rather than pluralization script text, it can handle 0, 2, 66 hits...
						strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} pitched a {2}-hit shutout!"), strTeamName, strPitcherLastName, iHitsAllowed);
					}
					else
					{
						strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} pitched a shutout for {1}!"), strPitcherLastName, strTeamName);						
					}
				}
				else if (iStrikeouts > 7)
				{
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} struck out {1} for {2}!"), strPitcherLastName, iStrikeouts, strTeamName);
				}
				else
				{
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} pitched a complete game!"), strTeamName, strPitcherLastName);
				}						
			}
		}
		else //I need a pitcher that has pitched a few innings
		{
			// This needs at least 9 outs, three full innings. Branches are tried in order and only
			// the first match is used.
			if (iOutsRecorded > 8)
			{
				// Whole innings by integer division, e.g. 14 outs gives 4.
				int iInnings = iOutsRecorded / 3;
				if (iHitsAllowed == 0)
				{
					//well there is a catch, the no hitter has to remain until the end
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has allowed no hits through {2}"), strTeamName, strPitcherLastName, iInnings);
				}
				else if ((iRuns == 0) && (iHitsAllowed + iWalks) < iInnings && iInnings > 4)
				{
					// This needs more than 4 scoreless innings with fewer hits plus walks than
					// innings, e.g. at most 4 over 5.
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has pitched extremely well for {1}"), strPitcherLastName, strTeamName);
				}
				else if (iRuns < 2 && iInnings > 5 && iHitsAllowed <= iInnings && iDeltaScoreIncoming < 4)
				{
					// This needs six or more innings, at most one run and no more hits than
					// innings. The struggling note after it needs more than 5 runs, or more than 4
					// runs and more than one per inning before the seventh. Most notes are dropped
					// once iDeltaScoreIncoming is 4 or more.
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has pitched well for {1}"), strPitcherLastName, strTeamName);
				}
				else if (((iRuns > iInnings && iRuns > 4 && iInnings < 7) || (iRuns > 5)) && iDeltaScoreIncoming < 4)
				{
					//we want to see him struggle a bit to put this in
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has struggled for {1}"), strPitcherLastName, strTeamName);				
				}
				else if (iStrikeouts > 5 && iStrikeouts > iInnings && (iStrikeouts > 9 || iDeltaScoreIncoming < 4))
				{
					// This needs more than 5 strikeouts and more than one per inning. Ten or more
					// skip the iDeltaScoreIncoming gate.
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has struck out {2} so far!"), strTeamName, strPitcherLastName, iStrikeouts);
				}
				else if (iWalks > 2 && iWalks > iInnings/2 && iDeltaScoreIncoming < 4)
				{
					// iInnings/2 is integer division, so over 7 innings it takes at least 4 walks.
					strReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has been wild so far"), strTeamName, strPitcherLastName);
				}
			}
		}
		
		return strReturn;
	}
}
