using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by nickname and puts the opponent in the params.
/// </summary>
public class FindOpponentByNicknameAction : GameAction
{
	
	private string _nickname;
	
	private StartGameParams _pars;
	
	private System.Action<bool> _failureCallback;
	
	public FindOpponentByNicknameAction (string nickname, StartGameParams pars, System.Action<bool> failureCallback)
	{
		this._nickname = nickname;
		this._pars = pars;
		this._failureCallback = failureCallback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		List<string> criteria = new List<string>();
		criteria.Add(this._nickname);
		
		Telbeto.Instance.SearchForPlayers(PlayerCredentialType.NICKNAME, criteria, 1, this.OnSearchForPlayers, 0f);
	}
	
	private void OnSearchForPlayers(SearchForPlayersMessage message)
	{
		// The user can't be their own opponent, so finding only themselves counts as not found.
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status && message.response.players.Count > 0 &&
		   message.response.players[0].playerId != AppManager.Instance.StorageManager.UserData.ID) {
			zenmetor.Telbeto.PlayerInfo opponent = message.response.players[0];
			_pars.OpponentID = opponent.playerId;
			_pars.OpponentNickName = opponent.nickName;
			
			this.Finish();
		}
		else {
			_pars.Error = true;
			_pars.ErrorDescription = "Cannot find user with nickname " + this._nickname;
			
			this.Terminate();
			
			if(this._failureCallback != null) {
				this._failureCallback(false);
			}
		}
	}
}
