using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Writes every game of the list back to its group. The step finishes once all replies are in,
/// and terminates if any save failed.
/// </summary>
public class SaveGameDataAction : GameAction
{
	
	private List<GameData> _games;
	
	private int _pending;
	
	private bool _failed;
	
	public SaveGameDataAction (List<GameData> games)
	{
		this._games = games;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		if(this._games.Count == 0) {
			this.Finish();
			
			return;
		}
		
		this._pending = this._games.Count;
		foreach(GameData gameData in this._games) {
			Telbeto.Instance.SetGroupAttributes(gameData.ID, SaveActiveGameAction.GameAttributes(gameData), this.SetGroupAttributesCallback);
		}
	}
	
	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS != message.response.status) {
			this._failed = true;
		}
		
		this._pending--;
		if(this._pending > 0) {
			return;
		}
		
		if(this._failed) {
			UnityEngine.Debug.Log("Could not save game(group)");
			
			this.Terminate();
		}
		else {
			this.Finish();
		}
	}
}
