/*
 * Registers an already-built GameData for a playoff game as a Telbeto group. Start serializes the
 * game and its metadata to XML and sends them uncompressed under the GameMetaData and GameData
 * keys. CreateGroupCallback finishes or terminates and then reports to the optional callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

public class CreatePlayoffGameFromAttributesAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private GameData	_gameData;
	
	public CreatePlayoffGameFromAttributesAction (GameData gameData, System.Action<bool> callback = null)
	{
		this._callback = callback;
		this._gameData = gameData;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Debug.Log("Creating playoff game from game data ");
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}

		// Unlike the regular game creation, no Compressed attribute or next-turn user ID is sent,
		// and the XML is stored as is.
		List<zenmetor.Telbeto.GroupAttribute> groupAttributes = new List<zenmetor.Telbeto.GroupAttribute>();
		GroupAttribute metaDataGroup = new GroupAttribute();
		metaDataGroup.name = ETelbeToGroupAttributeKey.GameMetaData.ToString();
		metaDataGroup.value = _gameData.ToMetaData().ToXML();
		groupAttributes.Add(metaDataGroup);
		GroupAttribute gameDataGroup = new GroupAttribute();
		gameDataGroup.name = ETelbeToGroupAttributeKey.GameData.ToString();
		gameDataGroup.value = _gameData.ToXML();
		groupAttributes.Add(gameDataGroup);
		// The group is named by the game's ID and is deleted if its owner abandons it.
		Telbeto.Instance.CreateGroup(_gameData.ID, "Game", groupAttributes, true, CreateGroupRequest.OwnerAbandonBehaviour.DELETE_GROUP, this.CreateGroupCallback);

	}
	
	private void CreateGroupCallback(zenmetor.Telbeto.CreateGroupMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			UnityEngine.Debug.Log("Created game(group).");
			
			// The passed-in GameData is not changed on either outcome, so the callback's flag is
			// the only result.
			this.Finish();
		}
		else {
			
			success = false;
			
			UnityEngine.Debug.Log("Could not create game(group)");
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
