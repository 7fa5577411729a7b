using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by one of the opponent's credentials and puts the opponent
/// in the params; the subclasses name the credential and report a failure to their caller.
/// </summary>
public abstract class FindOpponentByCredentialAction : GameAction
{
	
	private PlayerCredentialType _credentialType;
	
	private string _credential;
	
	private string _credentialName;
	
	protected StartGameParams _pars;
	
	protected FindOpponentByCredentialAction (PlayerCredentialType credentialType, string credential, string credentialName, StartGameParams pars)
	{
		this._credentialType = credentialType;
		this._credential = credential;
		this._credentialName = credentialName;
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
		
		List<string> criteria = new List<string>();
		criteria.Add(this._credential);
		
		Telbeto.Instance.SearchForPlayers(this._credentialType, criteria, 1, this.OnSearchForPlayers, 0f);
	}
	
	private void OnSearchForPlayers(SearchForPlayersMessage message)
	{
		// The user can't be their own opponent, so finding only themselves counts as not found.
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status && message.response.players.Count > 0 &&
		   message.response.players[0].playerId != AppManager.Instance.StorageManager.UserData.ID) {
			zenmetor.Telbeto.PlayerInfo opponent = message.response.players[0];
			_pars.OpponentID = opponent.playerId;
			_pars.OpponentNickName = opponent.nickName;
			OnFound();
			
			this.Finish();
		}
		else {
			_pars.Error = true;
			_pars.ErrorDescription = "Cannot find user with " + this._credentialName + " " + this._credential;
			
			this.Terminate();
			
			OnNotFound();
		}
	}
	
	protected virtual void OnFound()
	{
	}
	
	protected abstract void OnNotFound();
}
