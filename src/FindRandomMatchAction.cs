using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Random matchmaking through the RANDOM_MATCH leaderboard, which lists the users waiting for an
/// opponent. A waiting user with the same random match score is taken off the list and a game
/// against them is created; the callback gets that game. With nobody to play, the user is put on
/// the list and the callback gets null.
/// </summary>
public class FindRandomMatchAction : GameAction
{
	
	private System.Action<GameData> _callback;
	
	private StartGameParams _pars;
	
	public FindRandomMatchAction (System.Action<GameData> callback)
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
		
		// No entity list: every entry of the leaderboard.
		Telbeto.Instance.GetLeaderboardEntries(MarkUserAsWantsToPlayAction.RANDOM_MATCH_LEADERBOARD, null, zenmetor.Telbeto.EntityType.PLAYER, OnGetLeaderboardEntries);
	}
	
	private void OnGetLeaderboardEntries(zenmetor.Telbeto.GetLeaderboardEntriesMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS != message.response.status) {
			Fail();
			
			return;
		}
		
		string myID = AppManager.Instance.StorageManager.UserData.ID;
		int myScore = AppManager.Instance.StorageManager.UserData.GetRandomMatchScore();
		RankedLeaderboardEntry opponentEntry = message.response.entries.Find(item => item.entityId != myID && item.score == myScore);
		
		if(opponentEntry == null) {
			UnityEngine.Debug.Log("No one is waiting for a match, waiting for an opponent.");
			
			new MarkUserAsWantsToPlayAction(true, false, OnMarkUserAsWaiting).Start();
			
			return;
		}
		
		this._pars = new StartGameParams();
		this._pars.MatchType = MatchType.RandomOpponent;
		this._pars.OpponentID = opponentEntry.entityId;
		
		// Taking the opponent off the list first keeps another user from matching them too.
		Telbeto.Instance.RemoveLeaderboardEntry(MarkUserAsWantsToPlayAction.RANDOM_MATCH_LEADERBOARD, opponentEntry.entityId, OnRemoveOpponentEntry);
	}
	
	private void OnMarkUserAsWaiting(bool success)
	{
		if(success) {
			this.Finish();
			
			if(this._callback != null) {
				this._callback(null);
			}
		}
		else {
			Fail();
		}
	}
	
	private void OnRemoveOpponentEntry(RemoveLeaderboardEntryMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS != message.response.status) {
			Fail();
			
			return;
		}
		
		ActionSequence actionSequence = new ActionSequence();
		actionSequence.OnTerminate += OnSequenceTerminate;
		if(AppManager.Instance.StorageManager.UserData.WantsToPlay) {
			actionSequence.Add(new MarkUserAsWantsToPlayAction(false, false, null));
		}
		actionSequence.Add(new GetOpponentAttributesAction(this._pars));
		actionSequence.Add(new CreateGameFromAttributesAction(this._pars, null));
		actionSequence.Add(new InviteOpponentToGameAction(this._pars));
		actionSequence.Add(new ActionTrigger(OnGameReady));
		actionSequence.Start();
	}
	
	private bool OnGameReady()
	{
		UnityEngine.Debug.Log("Found random match against " + this._pars.OpponentID);
		
		this.Finish();
		
		if(this._callback != null) {
			this._callback(this._pars.GameData);
		}
		
		return true;
	}
	
	private void OnSequenceTerminate(GameAction action)
	{
		Fail();
	}
	
	// Failures reach the caller as null too, so its progress popup is always taken down.
	private void Fail()
	{
		this.Terminate();
		
		if(this._callback != null) {
			this._callback(null);
		}
	}
}
