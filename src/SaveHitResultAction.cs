using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Silent mid-turn save of the active game, made once a hit result is known, so a game left at
/// that point resumes with the same result. The game's update time is not touched.
/// </summary>
public class SaveHitResultAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public SaveHitResultAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		GameData gameData = AppManager.Instance.ActiveGame;
		
		Telbeto.Instance.SetGroupAttributes(gameData.ID, SaveActiveGameAction.GameAttributes(gameData), this.SetGroupAttributesCallback);
	}
	
	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			this.Finish();
		}
		else {
			success = false;
			
			UnityEngine.Debug.Log("Could not save hit result");
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
