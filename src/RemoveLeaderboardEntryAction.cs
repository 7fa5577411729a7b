/*
 * Asks the server to delete the user's entry from one leaderboard, then reports the outcome. Start
 * chooses the board's scope from its type and builds its name through LeaderboardName.
 * OnRemoveLeaderboardEntry finishes or terminates the action, then calls the callback. When not
 * logged in, the action terminates and the callback is never called.
 */
using System;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Removes the user's entry from the current leaderboard of the given type, the one
/// AddToLeaderboardEntryAction adds to: hits daily, runs weekly, wins all time.
/// </summary>
public class RemoveLeaderboardEntryAction : BaseLeaderboardAction
{
	
	private System.Action<bool> _callback;
	
	private ELeaderboardType _leaderboardType;
	
	public RemoveLeaderboardEntryAction (ELeaderboardType leaderboardType, System.Action<bool> callback)
	{
		this._callback = callback;
		
		this._leaderboardType = leaderboardType;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// AllTime is the default, so any type other than Hits or Runs gets the all-time board.
		ELeaderboardScope leaderboardScope = ELeaderboardScope.AllTime;
		if(ELeaderboardType.Hits == this._leaderboardType) {
			leaderboardScope = ELeaderboardScope.Daily;
		}
		else if(ELeaderboardType.Runs == this._leaderboardType) {
			leaderboardScope = ELeaderboardScope.Weekly;
		}
		
		string leaderboardName = LeaderboardName(this._leaderboardType, leaderboardScope, ELeaderboardRecency.Current);
		// The entry is keyed by the stored user ID.
		Telbeto.Instance.RemoveLeaderboardEntry(leaderboardName, AppManager.Instance.StorageManager.UserData.ID, this.OnRemoveLeaderboardEntry);
	}
	
	private void OnRemoveLeaderboardEntry(RemoveLeaderboardEntryMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			Debug.Log("Removed leaderboard entry: " + this._leaderboardType);
			
			this.Finish();
		}
		else {
			// On a failed status the action terminates and the callback receives false.
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
