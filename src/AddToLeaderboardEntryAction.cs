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
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			Debug.Log("Updated leaderboard: " + message.response.leaderboardName);
			
			success = true;
			
			this.Finish();
		}
		else {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
