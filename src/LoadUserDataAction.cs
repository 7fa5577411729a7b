/*
 * Fetches every attribute of the logged-in player and copies each one it finds onto the UserData
 * object that StorageManager holds, changing that object in place instead of replacing it. ID and
 * name come from the login's player info, not from attributes. Each key is looked up by its enum
 * name and converted by its own rule: bool.Parse, long.Parse, plain text or XML deserialization.
 * The callback gets false only when the response status is not success; a value that fails to
 * parse throws out of the handler before Finish and before the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Reads the player's attributes back into the storage manager's user data, under the same keys
/// TelbeToAttribute and SaveUserAttribute write them. A missing attribute keeps the default that
/// UserData's constructor set.
/// </summary>
public class LoadUserDataAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public LoadUserDataAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		Debug.Log("Loading user data...");
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// The reply comes back in OnGetAttributes.
		Telbeto.Instance.GetAttributes(Telbeto.Instance.playerInfo.playerId, this.OnGetAttributes);
	}
	
	private void OnGetAttributes(GetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			// Every change goes to this shared object, so code already holding UserData sees it,
			// and any field with no stored attribute keeps the value the object already had.
			UserData userData = AppManager.Instance.StorageManager.UserData;
			List<PlayerAttribute> attributes = message.response.attributes;
			string value;
			
			// Written on every successful reply, even one with no attributes.
			userData.ID = Telbeto.Instance.playerInfo.playerId;
			userData.Name = Telbeto.Instance.playerInfo.nickName;
			
			value = Value(attributes, ETelbeToPlayerAttributeKey.TelbetoInitialized);
			// Flags are stored as text such as "True"; anything other than true or false in any
			// case throws FormatException.
			if(value != null) userData.TelbetoInitialized = bool.Parse(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.Roster);
			// Roster, team, owned items and stats are all stored as XML and go through FromXML of
			// the matching type.
			if(value != null) userData.RosterData = Serializable<RosterData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.FranchiseRosterData);
			if(value != null) userData.FranchiseRosterData = Serializable<FranchiseRosterData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.InactivePlayers);
			if(value != null) userData.InactivePlayers = Serializable<InactivePlayers>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.PitchingRotationData);
			if(value != null) userData.PitchingRotationData = Serializable<PitchingRotationData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.FreeAgentData);
			if(value != null) userData.FreeAgentData = Serializable<FreeAgentData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UpgradesOwned);
			if(value != null) userData.UpgradesOwned = Serializable<UpgradesOwned>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.GameplanData);
			if(value != null) userData.Gameplan = Serializable<Gameplan>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.ConsumablesOwned);
			if(value != null) userData.ConsumablesOwned = Serializable<ConsumablesOwned>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UniformsOwned);
			if(value != null) userData.UniformsOwned = Serializable<UniformsOwned>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.ActiveUniformID);
			// The uniform ID is kept as plain text, with no XML around it.
			if(value != null) userData.ActiveUniformID = value;
			value = Value(attributes, ETelbeToPlayerAttributeKey.DraftPicksOwned);
			if(value != null) userData.DraftPicksOwned = Serializable<DraftPicksOwned>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UserStatData);
			if(value != null) userData.UserStatData = Serializable<UserStatData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UserProgressionData);
			if(value != null) userData.UserProgressionData = Serializable<UserProgressionData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UserAchievementData);
			if(value != null) userData.UserAchievementData = Serializable<UserAchievementData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.AgainstTeamStats);
			// Two keys deserialize into the same Stats type, so the key alone decides which of the
			// two properties gets the value.
			if(value != null) userData.AgainstTeamStats = Serializable<Stats>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.ForTeamStats);
			if(value != null) userData.ForTeamStats = Serializable<Stats>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.PlayerStats);
			if(value != null) userData.PlayerStats = Serializable<DictionaryOfStats>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.BracketTournamentData);
			if(value != null) userData.BracketTournamentData = Serializable<BracketTournamentData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.CanRate);
			if(value != null) userData.CanRate = bool.Parse(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.ABTestGroups);
			if(value != null) userData.UserABTestGroups = Serializable<UserABTestGroups>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.LeaderboardRewardsClaimed);
			if(value != null) userData.LeaderboardRewardsClaimed = Serializable<LeaderboardRewardsClaimed>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.MiscUserData);
			if(value != null) userData.MiscUserData = Serializable<MiscUserData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData);
			// The key's name and the property's name differ here; only the key links this property
			// to the stored value.
			if(value != null) userData.UserTieredSpendingData = Serializable<UserTieredSpendingData>.FromXML(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.UserHasMonetized);
			// This is a count, not a flag: a stored "3" becomes 3; text that is not a whole number
			// throws FormatException.
			if(value != null) userData.HasMonetizedCount = long.Parse(value);
			value = Value(attributes, ETelbeToPlayerAttributeKey.AmountUserHasSpentInIAP);
			// An amount in cents, so a stored "499" becomes 499.
			if(value != null) userData.IAPAmountSpentInCents = long.Parse(value);
			
			Debug.Log("Loaded user data for " + userData.ID);
			
			this.Finish();
		}
		else {
			// The response's own description is logged so the failure can be told apart in the
			// log.
			Debug.Log("Error loading user data: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		// Runs after Finish or Terminate, with the same success value on both paths.
		if(this._callback != null) {
			this._callback(success);
		}
	}
	
	// The stored value as text: XML for data objects, the plain value for flags, counts and IDs.
	private string Value(List<PlayerAttribute> attributes, ETelbeToPlayerAttributeKey key)
	{
		// Enum ToString gives the member's name, so renaming a key member changes the attribute
		// name being looked up.
		PlayerAttribute attribute = attributes.Find(item => item.name == key.ToString());
		
		if(attribute == null || attribute.value == null) {
			return null;
		}
		
		// XML attributes are returned as text and parsed by the caller; flag and count values are
		// parsed there too.
		return attribute.value.ToString();
	}
}
