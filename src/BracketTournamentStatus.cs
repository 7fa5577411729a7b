/*
 * Works out the user's tournament state from stored user data, checking in priority order: not in
 * a tournament, a reward ready to collect, a current-round game that still exists in the game
 * list, and otherwise a game that needs creating.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BracketTournamentStatus
{
	public static EBracketTournamentStatus GetBracketTournamentStatus()
	{       
		EBracketTournamentStatus result;
		
		// First check if the user is in a tournament at all
		if( !AppManager.Instance.StorageManager.UserData.IsUserCurrentlyInTournament() )
		{
			result = EBracketTournamentStatus.NotInTournament;
		}
		else if( AppManager.Instance.StorageManager.UserData.BracketTournamentData.CanCollectRewardNow  )
		{
			result = EBracketTournamentStatus.ReadyToCollectReward;
		}
		else
		{
			result = EBracketTournamentStatus.NeedGameCreated;
			BracketTournamentRoundData roundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex( AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex );
			// A missing round, a GameID of "-1" or an ID not found in the game list all leave the
			// result at NeedGameCreated.
			if(roundData != null && roundData.GameID != "-1")
			{
				GameMetaData gbData = AppManager.Instance.StorageManager.UserData.GameList.Get( roundData.GameID );
				if(gbData != null)
				{
					// game already exists
					result = EBracketTournamentStatus.GameInProgress;
				}
			}	
			
		}
		
		return result;
	}
}
