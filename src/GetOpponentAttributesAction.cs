using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Reads the opponent's attributes into the params for CreateGameFromAttributesAction. An opponent
/// without a saved roster can't be played and fails the step.
/// </summary>
public class GetOpponentAttributesAction : GameAction
{
	
	private StartGameParams _pars;
	
	public GetOpponentAttributesAction (StartGameParams pars)
	{
		this._pars = pars;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Debug.Log("Getting opponent attributes for " + _pars.OpponentID);
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		Telbeto.Instance.GetAttributes(_pars.OpponentID, this.OnGetAttributes);
	}
	
	private void OnGetAttributes(GetAttributesMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status &&
		   message.response.attributes.Exists(item => item.name == ETelbeToPlayerAttributeKey.Roster.ToString())) {
			_pars.OpponentAttributes = message.response.attributes;
			// Rematch and league games know only the opponent's ID.
			if(_pars.OpponentNickName == null) {
				_pars.OpponentNickName = message.response.playerInfo.nickName;
			}
			
			this.Finish();
		}
		else {
			_pars.Error = true;
			_pars.ErrorDescription = "Cannot load opponent " + _pars.OpponentID;
			
			this.Terminate();
		}
	}
}
