/*
 * Saves the active game to the service as group attributes and, on success, refreshes the user's
 * local game list. Start checks the login, stamps the update time and sends the attributes built
 * by GameAttributes. The reply callback finishes or terminates the step, then reports the outcome.
 * SaveGameDataAction and SaveHitResultAction reuse GameAttributes for their own group writes.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Stamps the active game with the current time and writes it back to its group, in the same
/// compressed or plain form it was created in. The user's game list gets the new meta data.
/// </summary>
public class SaveActiveGameAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public SaveActiveGameAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Debug.Log("Saving active game ... ");
		
		// Without a login the step ends here and the callback is not invoked, so a caller gets no
		// result on this path.
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		GameData gameData = AppManager.Instance.ActiveGame;
		// Stamped before GameAttributes runs, so the serialized game and the meta data built from
		// it both carry the new time.
		gameData.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();
		
		Telbeto.Instance.SetGroupAttributes(gameData.ID, GameAttributes(gameData), this.SetGroupAttributesCallback);
	}
	
	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			UnityEngine.Debug.Log("Saved game(group).");
			
			// The local list changes only after the service confirms, so a failed save leaves it
			// as it was.
			AppManager.Instance.StorageManager.UserData.GameList.AddOrUpdate(AppManager.Instance.ActiveGame.ToMetaData());
			
			this.Finish();
		}
		else {
			success = false;
			
			UnityEngine.Debug.Log("Could not save game(group)");
			
			this.Terminate();
		}
		
		// Runs after Finish or Terminate; a null callback is accepted.
		if(this._callback != null) {
			this._callback(success);
		}
	}
	
	/// <summary>
	/// The group attributes of a game, under the keys LoadActiveGameAction reads.
	/// </summary>
	public static List<GroupAttribute> GameAttributes(GameData gameData)
	{
		GameMetaData gameMetaData = gameData.ToMetaData();
		List<GroupAttribute> groupAttributes = new List<GroupAttribute>();
		
		GroupAttribute isCompressedGroup = new GroupAttribute();
		isCompressedGroup.name = ETelbeToGroupAttributeKey.Compressed.ToString();
		isCompressedGroup.value = gameData.Compressed;
		groupAttributes.Add(isCompressedGroup);
		
		GroupAttribute metaDataGroup = new GroupAttribute();
		GroupAttribute gameDataGroup = new GroupAttribute();
		// One flag picks both key names and whether the XML is compressed, so the stored
		// Compressed value always matches the form of the two payloads.
		if(gameData.Compressed) {
			metaDataGroup.name = ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString();
			metaDataGroup.value = DataCompression.CompressString(gameMetaData.ToXML());
			gameDataGroup.name = ETelbeToGroupAttributeKey.GameDataCompressed.ToString();
			gameDataGroup.value = DataCompression.CompressString(gameData.ToXML());
		}
		else {
			metaDataGroup.name = ETelbeToGroupAttributeKey.GameMetaData.ToString();
			metaDataGroup.value = gameMetaData.ToXML();
			gameDataGroup.name = ETelbeToGroupAttributeKey.GameData.ToString();
			gameDataGroup.value = gameData.ToXML();
		}
		groupAttributes.Add(metaDataGroup);
		groupAttributes.Add(gameDataGroup);
		
		GroupAttribute userNextTurnIDGroup = new GroupAttribute();
		userNextTurnIDGroup.name = ETelbeToGroupAttributeKey.NextTurnUserId.ToString();
		userNextTurnIDGroup.value = gameMetaData.UserNextTurnID;
		groupAttributes.Add(userNextTurnIDGroup);
		
		return groupAttributes;
	}
}
