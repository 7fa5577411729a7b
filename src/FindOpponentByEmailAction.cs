using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by e-mail address and puts the opponent in the params.
/// </summary>
public class FindOpponentByEmailAction : GameAction
{
	
	private string _email;
	
	private StartGameParams _pars;
	
	private System.Action<StartGameParams> _failureCallback;
	
	public FindOpponentByEmailAction (string email, StartGameParams pars, System.Action<StartGameParams> failureCallback)
	{
		this._email = email;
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
		criteria.Add(this._email);
		
		Telbeto.Instance.SearchForPlayers(PlayerCredentialType.EMAIL, criteria, 1, this.OnSearchForPlayers, 0f);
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
			_pars.ErrorDescription = "Cannot find user with email " + this._email;
			
			this.Terminate();
			
			if(this._failureCallback != null) {
				this._failureCallback(_pars);
			}
		}
	}
}
