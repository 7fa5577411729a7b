/*
 * Defines the fixed achievement table and checks it against stored user stats and the current
 * game, raising each achievement's unlocked level in user storage when a threshold is newly
 * reached. The inning pass covers only achievements flagged bCheckAfterEveryInning and saves
 * achievement data once if any level rose. The end-of-game pass covers every entry and makes no
 * save call. Both passes use GetUpdatedLevelForUserAchievement, which picks a value for each
 * achievement type, reports it to Android game services and maps it onto the bronze, silver and
 * gold thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Achievements
{
	/// <summary>
	/// Twenty-one entries, seven per category, with sort indexes 0 to 6 in each category and
	/// thresholds rising from bronze to gold. Here each ID equals its list position, but storage is
	/// keyed by ID, so IDs must stay unique and unchanged once user data exists.
	/// </summary>
	private static List< Achievement > achievements = new List< Achievement >()
	{
		new Achievement( 0, "Wins",							EAchievements.TotalUserWins,						3, 6, 10, false, EAchSortCategory.Beginner, 0 ),

		new Achievement( 1, "Games Played",					EAchievements.TotalUserGamesPlayed,					5, 15, 25, false, EAchSortCategory.Beginner, 1 ),

		new Achievement( 2, "Hits in a Game",				EAchievements.TotalTeamHitsInAGame,					8, 12, 15, true, EAchSortCategory.Beginner, 2 ),

		new Achievement( 3, "Homers in a Game",				EAchievements.TotalTeamHRsInAGame,					1, 2, 3, true, EAchSortCategory.Beginner, 3 ),

		new Achievement( 4, "Runs in a Game",				EAchievements.TotalTeamRunsInAGame,					5, 7, 10, true, EAchSortCategory.Beginner, 4 ),

		new Achievement( 5, "Walks in a Game",				EAchievements.TotalTeamWalksInAGame,				2, 4, 8, true, EAchSortCategory.Beginner, 5 ),

		new Achievement( 6, "Total Shutouts",				EAchievements.TotalUserTeamPitchingShutouts,		1, 4, 10, false, EAchSortCategory.Beginner, 6 ),

		new Achievement( 7, "Wins",							EAchievements.TotalUserWins,						20, 40, 75, false, EAchSortCategory.Advanced, 0 ),

		new Achievement( 8, "Homers in a Game",				EAchievements.TotalTeamHRsInAGame,					4, 5, 6, true, EAchSortCategory.Advanced, 1 ),

		new Achievement( 9, "Steals in a Game",				EAchievements.TotalTeamSBsInAGame,					2, 5, 8, true, EAchSortCategory.Advanced, 2 ),

		new Achievement( 10, "Total Triples",				EAchievements.TotalUserTeamTriples,					10, 25, 50, true, EAchSortCategory.Advanced, 3 ),

		new Achievement( 11, "Total Sacrifices",			EAchievements.TotalUserTeamSacrifices,				50, 100, 250, true, EAchSortCategory.Advanced, 4 ),

		new Achievement( 12, "Total Complete Games",		EAchievements.TotalUserTeamCompleteGames,			25, 50, 100, false, EAchSortCategory.Advanced, 5 ),

		new Achievement( 13, "Longest Win Streak",			EAchievements.LongestUserWinStreak,					4, 7, 10, false, EAchSortCategory.Advanced, 6 ),

		new Achievement( 14, "Wins",						EAchievements.TotalUserWins,						100, 175, 250, false, EAchSortCategory.Expert, 0 ),

		new Achievement( 15, "Hits by one Player",			EAchievements.CareerHitsByAPlayer,					50, 100, 250, true, EAchSortCategory.Expert, 1 ),

		new Achievement( 16, "Homers by one Player",		EAchievements.CareerHRsByAPlayer,					25, 50, 100, true, EAchSortCategory.Expert, 2 ),

		new Achievement( 17, "RBIs by one Player",			EAchievements.CareerRBIsByAPlayer,					50, 100, 200, true, EAchSortCategory.Expert, 3 ),

		new Achievement( 18, "Strikeouts by one Pitcher",	EAchievements.CareerPitchingStrikeoutsByAPlayer,	50, 100, 250, true, EAchSortCategory.Expert, 4 ),

		new Achievement( 19, "Total Shutouts",				EAchievements.TotalUserTeamPitchingShutouts,		25, 50, 100, true, EAchSortCategory.Expert, 5 ),

		new Achievement( 20, "Total Outfield Assists",		EAchievements.TotalUserTeamOutfieldAssists,			40, 75, 150, true, EAchSortCategory.Expert, 6 ),
	};
	
	/// <summary>
	/// Static initialisers run in textual order, so Items and MAX_ACHIEVEMENTS must stay below the
	/// list; Items refers to the same list object.
	/// </summary>
	public static List< Achievement > Items = achievements;
	
	/// <summary>
	/// Captured once at type initialisation, so entries added to the list later are not visited by
	/// any loop here.
	/// </summary>
	public static int MAX_ACHIEVEMENTS = achievements.Count;
	
	#region class methods

    /// <summary>
    /// Runs at the end of each inning: only flagged achievements are checked, with this game's
    /// stats counted in. strAchievement ends as the NameID of the last raised achievement in list
    /// order and iCount as the number raised; they stay null and 0 when nothing rose.
    /// </summary>
    public static bool UpdateAllUserAchievementLevelsAtEndOfInning( GameData gameData, bool bUserIsHomeTeam, out string strAchievement, out int iCount )
    {
	    bool bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement = false;
        EUserAchievementLevel eUserAchievementLevel;
        EUserAchievementLevel eUserAchievementLevelPreUnlock;
        strAchievement = null;
        iCount = 0;
	
	    for ( int i = 0; i < MAX_ACHIEVEMENTS; i++ )
	    {
			if ( achievements[ i ].bCheckAfterEveryInning )
			{
				eUserAchievementLevelPreUnlock = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked( achievements[ i ].ID );
		    	eUserAchievementLevel = GetUpdatedLevelForUserAchievement( achievements[ i ], gameData, bUserIsHomeTeam, true );
		
		    	// Levels are compared as integers, so this relies on the enum values rising from
		    	// None to Gold. A level never goes down, and a jump from None straight to Gold
		    	// counts once.
		    	if ( ( int )eUserAchievementLevel > ( int )eUserAchievementLevelPreUnlock )
		    	{
					AppManager.Instance.StorageManager.UserData.UserAchievementData.SetLevelUnlocked( achievements[ i ].ID, eUserAchievementLevel );
			    	bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement = true;
					strAchievement = achievements[ i ].NameID;
					iCount += 1;
				}
		  	}
	    }
	
	    if ( bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement )
	    {
	        // One save for the whole pass, with no completion callback, and only when at least one
	        // level rose.
	        AppManager.Instance.StorageManager.SaveUserAchievementData( null );
	    }
	    
	    return bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement;
	}
	
    /// <summary>
    /// Checks every achievement with bGameInProgress false, so cumulative types read stored totals
    /// only and the career types get null team data. The outputs follow the same rules as the
    /// inning pass.
    /// </summary>
    public static bool UpdateUserAchievementDataAtEndOfGame( GameData gameData, bool bUserIsHomeTeam, out string strAchievement, out int iCount )
	{
	    bool bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement = false;
	    EUserAchievementLevel eUserAchievementLevel;
	    EUserAchievementLevel eUserAchievementLevelPreUnlock;
	    strAchievement = null;
	    iCount = 0;
		
	    for ( int i = 0; i < MAX_ACHIEVEMENTS; i++ )
	    {
		    eUserAchievementLevelPreUnlock = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked( achievements[ i ].ID );
		    eUserAchievementLevel = GetUpdatedLevelForUserAchievement( achievements[ i ], gameData, bUserIsHomeTeam, false );
		
		    if ( ( int )eUserAchievementLevel > ( int )eUserAchievementLevelPreUnlock )
		    {
				AppManager.Instance.StorageManager.UserData.UserAchievementData.SetLevelUnlocked( achievements[ i ].ID, eUserAchievementLevel );
		        bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement = true;
				strAchievement = achievements[ i ].NameID;
				iCount += 1;
			}
	    }
	    
	    return bGreatestLevelUnlockedIncreasedForAtLeastOneAchievement;
	}
	
	/// <summary>
	/// Counts achievements whose unlocked level differs from their collected level; one unlocked at
	/// Silver and collected at Bronze counts once, however many levels apart they are.
	/// </summary>
	public static int HowManyDoesUserHaveUncollected()
	{
		int iCount = 0;
		
		for ( int i = 0; i < MAX_ACHIEVEMENTS; i++ )
		{
			EUserAchievementLevel eLevelUnlocked = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked( achievements[ i ].ID );
			EUserAchievementLevel eUserAchievementLevel = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelCollected( achievements[ i ].ID );
			
			if( eLevelUnlocked != eUserAchievementLevel )
			{
				iCount++;
			}
		}
		
		return iCount;
	}
	
	private static EUserAchievementLevel GetUpdatedLevelForUserAchievement( Achievement achievement, GameData gameData, bool bUserIsHomeTeam, bool bGameInProgress )
    {
        UserStatData userStatData = AppManager.Instance.StorageManager.UserData.UserStatData;
        Stats forTeamStatsTotal = AppManager.Instance.StorageManager.UserData.ForTeamStats;
        DictionaryOfStats playerStatsTotal = AppManager.Instance.StorageManager.UserData.PlayerStats;
        Stats forTeamStatsThisGame;
        TeamData teamDataForGame;

        // bUserIsHomeTeam decides which team's stats and roster in gameData count as the user's
        // for this game.
        if ( bUserIsHomeTeam )
        {
            forTeamStatsThisGame = gameData.HomeTeam.TeamStats;
            teamDataForGame = gameData.HomeTeam;
        }
        else
        {
            forTeamStatsThisGame = gameData.VisitingTeam.TeamStats;
            teamDataForGame = gameData.VisitingTeam;
        }
		
		int iUserValue = 0;
		
        // Exhaustive list of Achievement Types
        switch( achievement.Type )
        {
			#region Values Calc from User Stat Data
            case EAchievements.TotalUserWins:
                iUserValue = userStatData.OverallWins;
                break;
  
            case EAchievements.TotalUserGamesPlayed:
                // Games played is taken as wins plus losses; no other result is counted.
                iUserValue = userStatData.OverallWins + userStatData.OverallLosses;
                break;
            #endregion               

			#region Values Calc from User Stat Data - Current + User Stat Data	
            // Shutouts, like complete games below, come from stored totals only, whether or not a
            // game is in progress.
            case EAchievements.TotalUserTeamPitchingShutouts:
                iUserValue = forTeamStatsTotal.Get( EStats.Shutouts );
                break;
            
             // Turns into a CurrentGame Achievement check when in progress. May be able to actually unlock at start of game if a player on roster has a certain number of career sac flies with a team in the past?
            case EAchievements.TotalUserTeamSacrifices:
                iUserValue = forTeamStatsTotal.Get( EStats.SacrificeFlies ) + forTeamStatsTotal.Get( EStats.SacrificeBunts );
                // During a game, this game's sacrifice flies and bunts are added on top of the
                // stored totals; at the end of the game only the stored totals are used.
                if ( bGameInProgress )
                {
                    iUserValue += forTeamStatsThisGame.Get( EStats.SacrificeFlies ) + forTeamStatsThisGame.Get( EStats.SacrificeBunts );
                }
                break;
            
            case EAchievements.TotalUserTeamCompleteGames:
                iUserValue = forTeamStatsTotal.Get( EStats.CompleteGames );
                break;
                
            // Turns into a CurrentGame Achievement check when in progress. Can unlock at start of game if a player on roster has a lot of triples with a team in the past.
            case EAchievements.TotalUserTeamTriples:
                iUserValue = forTeamStatsTotal.Get( EStats.Triples );
                // Same pattern as sacrifices: this game's triples are added only while the game is
                // in progress.
                if ( bGameInProgress )
                {
                    iUserValue += forTeamStatsThisGame.Get( EStats.Triples );
                }
                break;
            
            // Turns into a CurrentGame Achievement check when in progress. May be able to actually unlock at start of game if a player on roster has a lot of cream OF outfield assists with a team in the past?
            case EAchievements.TotalUserTeamOutfieldAssists:
                iUserValue = forTeamStatsTotal.Get( EStats.OutfieldAssists );
                if ( bGameInProgress )
                {
                    iUserValue += forTeamStatsThisGame.Get( EStats.OutfieldAssists );
                }
                break;
            #endregion

            #region Values Only Calc from Current Game Stat Data - Check Achievement Mid-Game This Value 

            // Based on the last inning if checking mid-game
            case EAchievements.TotalTeamHitsInAGame:
                // The per-game types read only the current game's team stats, as they stand when
                // the check runs.
                iUserValue = forTeamStatsThisGame.Get( EStats.Hits );
                ADebug.Log( "DEV --> Total Team Hits in Game: " + iUserValue ); 
                break;
                
            // Based on the last inning if checking mid-game
            case EAchievements.TotalTeamHRsInAGame:
                iUserValue = forTeamStatsThisGame.Get( EStats.HomeRuns );
                break;
                
            // Based on the last inning if checking mid-game
            case EAchievements.TotalTeamRunsInAGame:
                iUserValue = forTeamStatsThisGame.Get( EStats.Runs );
                break;
                
            // Based on the last inning if checking mid-game
            case EAchievements.TotalTeamWalksInAGame:
                iUserValue = forTeamStatsThisGame.Get( EStats.Walks );
                break;
                
            // Based on the last inning if checking mid-game
            case EAchievements.TotalTeamSBsInAGame:
                iUserValue = forTeamStatsThisGame.Get( EStats.StolenBases );
                break;
            #endregion
                
            #region Values Calc from User Stat Data And/Or Team Info And/Or Current Game Stat Data - Unlock Based on Mid-Game Value
            case EAchievements.LongestUserWinStreak:
                iUserValue = userStatData.OverallStreak;
                break;
            #endregion  
            
			#region Values Calc from User Player Stat Data, Career Totals Are Done Via Stat Data, Current Game Season Stats Are Also Accumulated
			// Check For Milestones while in game
            case EAchievements.CareerHitsByAPlayer:
                if ( bGameInProgress )
                {
                    // During a game the user's team data for this game is passed; at the end of
                    // the game null is passed instead. The three career cases below split the same
                    // way.
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.Hits, playerStatsTotal, teamDataForGame );
                }
                else
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.Hits, playerStatsTotal, null );
                }
                break;

			// Check For Milestones while in game
            case EAchievements.CareerHRsByAPlayer:
                if ( bGameInProgress )
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.HomeRuns, playerStatsTotal, teamDataForGame );
                }
                else
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.HomeRuns, playerStatsTotal, null );
                }
                break;

			// Check For Milestones while in game
            case EAchievements.CareerRBIsByAPlayer:
                if ( bGameInProgress )
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.RBIs, playerStatsTotal, teamDataForGame );
                }
                else
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.RBIs, playerStatsTotal, null );
                }
                break;

			// Check For Milestones while in game
            case EAchievements.CareerPitchingStrikeoutsByAPlayer:
                if ( bGameInProgress )
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.PitchingStrikeouts, playerStatsTotal, teamDataForGame );
                }
                else
                {
                    iUserValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer( EStats.PitchingStrikeouts, playerStatsTotal, null );
                }
                break;
            #endregion 
            
            // Any type not listed leaves the value at 0, which reaches no level unless a threshold
            // is 0 or less.
            default:
                break;
        }
        
		// Reported on every check, inning checks included, before and whether or not a level is
		// reached.
		ASocial_Wrapper.Instance.AndroidGameServices.UpdateAchievementIncremental( achievement, iUserValue );
		
        // Checked from Gold down so the highest threshold met wins: with Beginner Wins (3/6/10), a
        // value of 7 fails Gold, meets Silver and returns Silver.
        if ( iUserValue >= achievement.iNeededForGold )
        {
            return EUserAchievementLevel.Gold;
        }
	    else if ( iUserValue >= achievement.iNeededForSilver )
        {
            return EUserAchievementLevel.Silver;
        }
	    else if ( iUserValue >= achievement.iNeededForBronze )
	    {
            return EUserAchievementLevel.Bronze;
        }
        else
        {
		    return EUserAchievementLevel.None;
        }     
	}
    #endregion
}
