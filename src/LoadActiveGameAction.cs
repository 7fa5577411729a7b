/*
 * Asks for the group attributes of the game named by the metadata's ID, rebuilds a GameData from
 * them and, when that works, stores it as AppManager's active game before finishing. The
 * Compressed attribute decides which data key is read and whether its value is decompressed from
 * bytes or taken as text. The two static builders are shared, and LoadGameDataAction uses
 * GameDataFromAttributes too. The callback gets true only when a game was rebuilt.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Loads a game's group attributes and makes the game the active one. A game is stored either
/// compressed (Compressed true, GameMetaDataCompressed/GameDataCompressed) or as plain XML
/// (GameMetaData/GameData), as the create actions wrote it.
/// </summary>
public class LoadActiveGameAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private GameMetaData _gameMetaData;
	
	public LoadActiveGameAction (GameMetaData gameMetaData, System.Action<bool> callback)
	{
		this._callback = callback;
		this._gameMetaData = gameMetaData;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Debug.Log("Loading active game " + _gameMetaData.ID);
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// The reply comes back in GetGroupAttributesCallback; nothing is loaded until then.
		Telbeto.Instance.GetGroupAttributes(_gameMetaData.ID, this.GetGroupAttributesCallback);
	}
	
	private void GetGroupAttributesCallback(GetGroupAttributesMessage message)
	{
		bool success = true;
		GameData gameData = null;
		
		// A failed status and a reply without the expected data attribute both leave gameData null
		// and take the same failure path.
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			gameData = GameDataFromAttributes(message.response.attributes);
		}
		
		if(gameData != null) {
			// Set before the callback runs, so a callback that reads ActiveGame sees the new game.
			AppManager.Instance.ActiveGame = gameData;
			
			this.Finish();
		}
		else {
			UnityEngine.Debug.Log("Could not load game(group) " + _gameMetaData.ID);
			
			success = false;
			
			this.Terminate();
		}
		
		// Runs after Finish or Terminate, for both outcomes.
		if(this._callback != null) {
			this._callback(success);
		}
	}
	
	public static GameData GameDataFromAttributes(List<GroupAttribute> attributes)
	{
		// For example, a Compressed value of "True" makes this read GameDataCompressed and
		// decompress its bytes; a missing Compressed attribute reads GameData as plain text.
		bool compressed = IsCompressed(attributes);
		string xml = Xml(attributes, compressed ? ETelbeToGroupAttributeKey.GameDataCompressed : ETelbeToGroupAttributeKey.GameData, compressed);
		
		if(xml == null) {
			return null;
		}
		
		GameData gameData = Serializable<GameData>.FromXML(xml);
		// The flag stays on the object, so the game carries the form it was stored in.
		gameData.Compressed = compressed;
		return gameData;
	}
	
	public static GameMetaData GameMetaDataFromAttributes(List<GroupAttribute> attributes)
	{
		bool compressed = IsCompressed(attributes);
		string xml = Xml(attributes, compressed ? ETelbeToGroupAttributeKey.GameMetaDataCompressed : ETelbeToGroupAttributeKey.GameMetaData, compressed);
		
		if(xml == null) {
			return null;
		}
		
		return Serializable<GameMetaData>.FromXML(xml);
	}
	
	private static bool IsCompressed(List<GroupAttribute> attributes)
	{
		GroupAttribute compressedAttribute = attributes.Find(item => item.name == ETelbeToGroupAttributeKey.Compressed.ToString());
		// bool.Parse ignores case ("true" and "True" both work) and throws FormatException on any
		// other text.
		return compressedAttribute != null && bool.Parse(compressedAttribute.value.ToString());
	}
	
	private static string Xml(List<GroupAttribute> attributes, ETelbeToGroupAttributeKey key, bool compressed)
	{
		GroupAttribute attribute = attributes.Find(item => item.name == key.ToString());
		
		if(attribute == null || attribute.value == null) {
			return null;
		}
		
		// A compressed value must be a byte array, or the cast throws InvalidCastException.
		return compressed ? DataCompression.DecompressString((byte[])attribute.value) : attribute.value.ToString();
	}
}
