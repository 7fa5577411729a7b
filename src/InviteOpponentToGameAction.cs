using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Invites the opponent into the new game's group. The opponent's client accepts game invites when
/// it refreshes, and from then on the game is in both users' lists.
/// </summary>
public class InviteOpponentToGameAction : GameAction
{
	
	private StartGameParams _pars;
	
	public InviteOpponentToGameAction (StartGameParams pars)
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
		
		Telbeto.Instance.SendJoinGroupInvite(_pars.GameData.ID, _pars.OpponentID, this.OnSendJoinGroupInvite);
	}
	
	private void OnSendJoinGroupInvite(SendJoinGroupInviteMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			UnityEngine.Debug.Log("Invited " + _pars.OpponentID + " to game " + _pars.GameData.ID);
			
			this.Finish();
		}
		else {
			_pars.Error = true;
			_pars.ErrorDescription = "Could not invite opponent";
			
			this.Terminate();
		}
	}
}
