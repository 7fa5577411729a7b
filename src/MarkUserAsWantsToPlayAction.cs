/*
 * Brings the logged-in user's RANDOM_MATCH entry in line with the wanted state through a chain of
 * requests: read the user's entry, remove it if one exists, then add it with the current random
 * match score only when the user wants to play. Every path after the request is sent ends in Done,
 * which hides the optional progress popup, stores WantsToPlay only on success and then calls the
 * callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Puts the user on the RANDOM_MATCH leaderboard (waiting for a random opponent, scored with the
/// random match score) or takes the user off it. An existing entry is removed first, so the entry
/// always holds the current score.
/// </summary>
public class MarkUserAsWantsToPlayAction : GameAction
{
	public const string RANDOM_MATCH_LEADERBOARD = "RANDOM_MATCH";
	
	private bool _wantsToPlay;
	
	private bool _showNetworkProgress;
	
	private System.Action<bool> _callback;
	
	public MarkUserAsWantsToPlayAction (bool wantsToPlay, bool showNetworkProgress, System.Action<bool> callback)
	{
		this._wantsToPlay = wantsToPlay;
		this._showNetworkProgress = showNetworkProgress;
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
		
		if(this._showNetworkProgress) {
			NetworkPopupsManager.Instance.ShowNetworkProgress();
		}
		
		// The lookup asks only for this user's ID, so any returned entry means the user is already
		// listed.
		List<string> entityIds = new List<string>();
		entityIds.Add(AppManager.Instance.StorageManager.UserData.ID);
		
		Telbeto.Instance.GetLeaderboardEntries(RANDOM_MATCH_LEADERBOARD, entityIds, zenmetor.Telbeto.EntityType.PLAYER, OnGetLeaderboardEntries);
	}
	
	private void OnGetLeaderboardEntries(zenmetor.Telbeto.GetLeaderboardEntriesMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS != message.response.status) {
			Done(false);
		}
		else if(message.response.entries.Count > 0) {
			// Removing first means the delta below is applied to a new entry and not added to an
			// old one.
			Telbeto.Instance.RemoveLeaderboardEntry(RANDOM_MATCH_LEADERBOARD, AppManager.Instance.StorageManager.UserData.ID, OnRemoveLeaderboardEntry);
		}
		else {
			AddEntryIfWanted();
		}
	}
	
	private void OnRemoveLeaderboardEntry(RemoveLeaderboardEntryMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			AddEntryIfWanted();
		}
		else {
			Done(false);
		}
	}
	
	private void AddEntryIfWanted()
	{
		if(this._wantsToPlay) {
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry(RANDOM_MATCH_LEADERBOARD, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetRandomMatchScore(), OnApplyDeltaToLeaderboardEntry);
		}
		else {
			// Not wanting to play needs only the removal, or no entry at all, so this already
			// counts as success.
			Done(true);
		}
	}
	
	private void OnApplyDeltaToLeaderboardEntry(ApplyDeltaToLeaderboardEntryMessage message)
	{
		Done(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status);
	}
	
	private void Done(bool success)
	{
		if(this._showNetworkProgress) {
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
		
		if(success) {
			// The local flag changes only on success, so after a failure it still matches the last
			// state that was stored.
			AppManager.Instance.StorageManager.UserData.WantsToPlay = this._wantsToPlay;
			
			this.Finish();
		}
		else {
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
