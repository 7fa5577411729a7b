/*
 * Checks whether the user has an entry on the RANDOM_MATCH leaderboard and records the answer in
 * UserData.WantsToPlay. One request is sent for the user's ID. The reply sets the flag, finishes
 * or terminates, and reports the request's success to the optional callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

public class CheckIfUserIsWaitingForAMatchAction : GameAction
{
	System.Action<bool> _callback;
	
	public CheckIfUserIsWaitingForAMatchAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		List<string> entityIds = new List<string>();
		entityIds.Add(AppManager.Instance.StorageManager.UserData.ID);
				
		Telbeto.Instance.GetLeaderboardEntries("RANDOM_MATCH", entityIds, zenmetor.Telbeto.EntityType.PLAYER, OnGetLeaderboardEntries);
	}
	
	private void OnGetLeaderboardEntries(zenmetor.Telbeto.GetLeaderboardEntriesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			// Any entry counts as waiting. The callback's value reflects only whether the request
			// succeeded, not whether the user was waiting.
			if(message.response.entries.Count > 0) {
				// user was previously waiting for match
				AppManager.Instance.StorageManager.UserData.WantsToPlay = true;
			}
			else {
				// user wasn't waiting for match
				AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
			}
			
			success = true;
			
			this.Finish();
		}
		else {
			success = false;
			
			// On failure WantsToPlay keeps its previous value.
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
