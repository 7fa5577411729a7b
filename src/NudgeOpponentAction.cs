using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Reminds the opponent of a game that it is their move, with a push notification sent through the
/// custom game server. A nudged game is remembered in the user's nudge list.
/// </summary>
public class NudgeOpponentAction : GameAction
{
	
	private GameMetaData _gameMetaData;
	
	private System.Action<bool> _callback;
	
	public NudgeOpponentAction (GameMetaData gameMetaData, System.Action<bool> callback)
	{
		this._gameMetaData = gameMetaData;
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
		
		AppManager.Instance.StorageManager.NudgeInProgress = true;
		
		UserData userData = AppManager.Instance.StorageManager.UserData;
		SendTurnPushNotificationRequest request = new SendTurnPushNotificationRequest(
			this._gameMetaData.OpponentID(userData.ID),
			string.Format(Zenmetor.Localization.Strings.GetString("{0} is waiting for your move!"), userData.Name));
		
		Telbeto.Instance.CustomGameServerMessage(request.ToString(), TelbetoStorageManager.CGS_ID, this.OnNudge, 0f);
	}
	
	private void OnNudge(CustomGameServerMessageMessage message)
	{
		bool success = true;
		
		AppManager.Instance.StorageManager.NudgeInProgress = false;
		
		if(message.response.status == zenmetor.Telbeto.TelbetoResponseStatus.REQUEST_SUCCESSFULL) {
			AppManager.Instance.StorageManager.UserData.Nudges.Add(this._gameMetaData.ID);
			
			this.Finish();
		}
		else {
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
