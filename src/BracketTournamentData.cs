/*
 * Tracks the user's progress through one bracket tournament and runs reward collection as a chain
 * of saves. The reward player is added to the inactive list and the team, the roster is saved,
 * then this object is saved, and only after that does the caller's callback run. A failed step
 * shows a network retry that repeats only that step, and the collection flags are rolled back when
 * the roster save fails.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[XmlType("BracketTournamentData")]
[Serializable]
public class BracketTournamentData : Serializable<BracketTournamentData>
{
	/// <summary>
	/// Stored on the first call that passes a non-null callback and kept for retries, which call
	/// without one; it is never cleared.
	/// </summary>
	private System.Action<bool> _callback;

	/// <summary>
	/// Not serialised; the reward player already added locally while its roster save is pending.
	/// </summary>
	private string _pendingRewardPlayerID;
	
	#region Attributes
	[XmlAttribute("BracketTournamentId")]
	public string BracketTournamentId { get; set; }
	
	[XmlElement("Rounds")]
	public List<BracketTournamentRoundData> Rounds { get; set; }

	[XmlAttribute("Complete")]
	public bool Complete { get; set; }
	
	[XmlAttribute("RoundIndex")]
	public int RoundIndex { get; set; }
	
	[XmlAttribute("CanCollectRewardNow")]
	public bool CanCollectRewardNow { get; set; }
	
	[XmlAttribute("PostTourneyMenuDismissed")]
	public bool PostTourneyMenuDismissed { get; set; }
	#endregion

	/// <summary>
	/// Matches on each round's RoundIndex, not its position in the list, and returns the first
	/// match or null.
	/// </summary>
	public BracketTournamentRoundData GetRoundDataFromIndex(int i)
	{
		BracketTournamentRoundData roundToReturn = null;
		foreach(BracketTournamentRoundData data in Rounds)
		{
			if(data.RoundIndex == i)
			{
				roundToReturn = data;
				break;
			}
		}
		return roundToReturn;
	}

	public string CollectRewardPlayer(System.Action<bool> callbackFunc = null)
	{
		// "-1" is returned whenever collection is not allowed right now, including a repeat tap
		// while a save is running, because the flags below change before the save starts.
		string rewardPlayerID = "-1";
		if(callbackFunc != null)
		{
			_callback = callbackFunc;
		}

		if( CanCollectRewardNow && !Complete )
		{
			CanCollectRewardNow = false;
			Complete = true;
			ERosterPositionType eRosterPositionType = ERosterPositionType.Inactive;
			// The player is chosen and added only once per collection; a retry after a failed
			// roster save reuses the pending ID instead of adding another copy.
			if( _pendingRewardPlayerID == null )
			{
				BracketTournament tournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(BracketTournamentId);
				rewardPlayerID = tournament.GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster();
				AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add( rewardPlayerID );
				AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam( rewardPlayerID, out eRosterPositionType );
				_pendingRewardPlayerID = rewardPlayerID;
			}
			else
			{
				rewardPlayerID = _pendingRewardPlayerID;
			}
			AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData( true, CollectPlayerCallback );	
			NetworkPopupsManager.Instance.ShowNetworkProgress();
		}
		return rewardPlayerID;
	}
	
	/// <summary>
	/// The tournament data is saved only after the roster save succeeds. On failure the flags are
	/// restored and a retry saves the same reward player again.
	/// </summary>
	private void CollectPlayerCallback( bool bSuccess )
	{
		if( bSuccess )
		{
			_pendingRewardPlayerID = null;
			SaveBracketTournamentData();
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			CanCollectRewardNow = true;
			Complete = false;
			NetworkPopupsManager.Instance.ShowNetworkRetry( CollectRewardPlayerAgain );
		}		
	}
	
	private void CollectRewardPlayerAgain()
	{
		CollectRewardPlayer();
	}

	private void SaveBracketTournamentData()
	{
		AppManager.Instance.StorageManager.SaveUserAttribute< BracketTournamentData >( this, BracketTournamentSaveCompleteCallback );
	}
	
	/// <summary>
	/// A failed save retries only this object's save, because the roster save has already
	/// succeeded; the caller's callback runs only on success.
	/// </summary>
	private void BracketTournamentSaveCompleteCallback( bool bSuccess )
	{
		if( bSuccess )
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			
			if( _callback != null )
			{
				_callback( bSuccess );
			}
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			NetworkPopupsManager.Instance.ShowNetworkRetry( SaveBracketTournamentData );
		}		
	}
}
