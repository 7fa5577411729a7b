using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Loads one game from its group and appends it to the caller's list, which a later step of the
/// same sequence changes and saves.
/// </summary>
public class LoadGameDataAction : GameAction
{
	
	private GameMetaData _gameMetaData;
	
	private List<GameData> _games;
	
	public LoadGameDataAction (GameMetaData gameMetaData, List<GameData> games)
	{
		this._gameMetaData = gameMetaData;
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
		
		Telbeto.Instance.GetGroupAttributes(_gameMetaData.ID, this.GetGroupAttributesCallback);
	}
	
	private void GetGroupAttributesCallback(GetGroupAttributesMessage message)
	{
		GameData gameData = null;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			gameData = LoadActiveGameAction.GameDataFromAttributes(message.response.attributes);
		}
		
		if(gameData != null) {
			this._games.Add(gameData);
			
			this.Finish();
		}
		else {
			UnityEngine.Debug.Log("Could not load game(group) " + _gameMetaData.ID);
			
			this.Terminate();
		}
	}
}
