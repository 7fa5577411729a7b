/*
 * Adds hit, run and win increments to the user's daily hits, weekly runs and all-time wins
 * leaderboards, sending one Telbeto delta request per positive stat. Start counts the requests in
 * _pending before sending any of them. Every reply goes through the same handler, which decrements
 * the count and records any failure in _failed. When the last reply arrives, the handler finishes
 * or terminates and passes !_failed to the callback.
 */
using System;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class AddToLeaderboardEntryAction : BaseLeaderboardAction
{
	
	private System.Action<bool> _callback;
	
	private int _hits;
	
	private int _runs;
	
	private int _wins;
	
	private int _pending;
	
	/// <summary>
	/// Once any reply fails this stays true, so one failure fails the whole action even if later
	/// replies succeed.
	/// </summary>
	private bool _failed;
	
	public AddToLeaderboardEntryAction (int hits, int runs, int wins, System.Action<bool> callback)
	{
		this._callback = callback;
		
		this._hits = hits;
		this._runs = runs;
		this._wins = wins;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		string leaderboardName;
		
		// Stats that are zero or negative are skipped; hits=5, runs=0, wins=2 gives _pending=2, so
		// the handler completes on the second reply.
		this._pending = (this._hits > 0 ? 1 : 0) + (this._runs > 0 ? 1 : 0) + (this._wins > 0 ? 1 : 0);
		
		// With nothing to send, the action finishes at once and reports true.
		if(this._pending == 0) {
			this.Finish();
			if(this._callback != null) {
				this._callback(true);
			}
			return;
		}
		
		if(this._hits > 0) {
			leaderboardName = LeaderboardName(ELeaderboardType.Hits, ELeaderboardScope.Daily, ELeaderboardRecency.Current);
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry(leaderboardName, AppManager.Instance.StorageManager.UserData.ID, this._hits, this.OnApplyDeltaToLeaderboardEntry);
		}
		
		if(this._runs > 0) {
			leaderboardName = LeaderboardName(ELeaderboardType.Runs, ELeaderboardScope.Weekly, ELeaderboardRecency.Current);
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry(leaderboardName, AppManager.Instance.StorageManager.UserData.ID, this._runs, this.OnApplyDeltaToLeaderboardEntry);
		}
		
		if(this._wins > 0) {
			leaderboardName = LeaderboardName(ELeaderboardType.Wins, ELeaderboardScope.AllTime, ELeaderboardRecency.Current);
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry(leaderboardName, AppManager.Instance.StorageManager.UserData.ID, this._wins, this.OnApplyDeltaToLeaderboardEntry);
		}
	}
	
	private void OnApplyDeltaToLeaderboardEntry(ApplyDeltaToLeaderboardEntryMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			Debug.Log("Updated leaderboard: " + message.response.leaderboardName);
		}
		else {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			
			this._failed = true;
		}
		
		this._pending--;
		
		// Earlier replies return here; only the last one decides between Finish and Terminate and
		// invokes the callback.
		if(this._pending > 0) {
			return;
		}
		
		if(this._failed) {
			this.Terminate();
		}
		else {
			this.Finish();
		}
		
		if(this._callback != null) {
			this._callback(!this._failed);
		}
	}
}
