/*
 * Finds a bonus-game opponent: it asks the matchmaking service for players whose score equals the
 * user's, drops the user, and writes a randomly chosen one into the shared StartGameParams before
 * finishing. Failures set the params' error fields and terminate instead.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Picks a random opponent for a bonus (simulation) game among the players whose division rank
/// matchmaking score equals the user's.
/// </summary>
public class FindRandomOpponentAction : GameAction
{
	
	private StartGameParams _pars;
	
	public FindRandomOpponentAction (StartGameParams pars)
	{
		this._pars = pars;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		long score = AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore();
		
		// Min and max are both the user's score, so only exact matches come back, at most 20 of
		// them.
		Telbeto.Instance.GetMatchmakingPlayers(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID, score, score, 20, this.OnGetMatchmakingPlayers);
	}
	
	private void OnGetMatchmakingPlayers(GetMatchmakingPlayersMessage message)
	{
		List<zenmetor.Telbeto.PlayerInfo> candidates = new List<zenmetor.Telbeto.PlayerInfo>();
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			// A failed request leaves the list empty, so it falls into the not-found branch below.
			candidates = message.response.players.FindAll(item => item.playerId != AppManager.Instance.StorageManager.UserData.ID);
		}
		
		if(candidates.Count > 0) {
			// The int Random.Range excludes its upper bound, so with 3 candidates the index is 0,
			// 1 or 2.
			zenmetor.Telbeto.PlayerInfo opponent = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			_pars.OpponentID = opponent.playerId;
			_pars.OpponentNickName = opponent.nickName;
			
			this.Finish();
		}
		else {
			UnityEngine.Debug.Log("No opponent found for a bonus game");
			
			_pars.Error = true;
			_pars.ErrorDescription = "No opponent found";
			
			this.Terminate();
		}
	}
}
