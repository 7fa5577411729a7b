/*
 * Start fills any missing roster or active uniform in the local user data and then sends every
 * user attribute in one save request. The reply handler sets the local initialized flag only when
 * the save succeeds, ends the action and reports to the callback. The initialized flag on the user
 * data is the state shared with the new-user currency step.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Sets up a new user's team (a copy of the configured starting roster, one random default uniform
/// owned and worn) and saves every attribute together with the initialized flag. A user whose
/// attributes are already initialized passes straight through.
/// </summary>
public class InitializeNewUserAttributesAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public InitializeNewUserAttributesAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		// Without a login the action ends at once, and the callback is not called.
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		UserData userData = AppManager.Instance.StorageManager.UserData;
		
		// TelbetoInitialized is set only after a successful save. A user whose earlier save failed
		// therefore goes through the whole setup again on the next run.
		if(userData.TelbetoInitialized) {
			this.Finish();
			
			if(this._callback != null) {
				this._callback(true);
			}
			
			return;
		}
		
		Debug.Log("Initializing new user attributes...");
		
		Configuration configuration = AppManager.Instance.StorageManager.Configuration;
		
		// A copy, so the user's changes never reach the configured roster.
		if(userData.RosterData == null) {
			userData.RosterData = Serializable<RosterData>.FromXML(configuration.TutorialUserData.RosterData.ToXML());
		}
		
		// A user who already has an active uniform keeps it, and no default is added to the owned
		// list.
		if(string.IsNullOrEmpty(userData.ActiveUniformID)) {
			Uniform newUserRandomDefaultUniform = configuration.Uniforms.PickRandomDefault();
			userData.UniformsOwned.Items.Add(newUserRandomDefaultUniform.ID);
			userData.ActiveUniformID = newUserRandomDefaultUniform.ID;
		}
		
		// The initialized flag goes in the same request as the data it marks, not in a later one.
		List<PlayerAttribute> playerAttributes = new List<PlayerAttribute>();
		playerAttributes.Add(TelbeToAttribute.RosterAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.InactivePlayersAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.FranchiseRosterDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.UpgradesAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.GameplanAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.ConsumablesAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.UniformsOwnedAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.ActiveUniformAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.DraftPicksOwnedAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.UserStatDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.UserProgressionDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.UserAchievementDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.CanRateAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.ABTestGroupsAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.MiscUserDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.LeaderboardRewardsClaimedAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.SaveUserTieredSpendingDataAttribute(userData));
		playerAttributes.Add(TelbeToAttribute.InitializedAttribute());
		
		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, playerAttributes, this.OnSaveAttributes);
	}
	
	private void OnSaveAttributes (zenmetor.Telbeto.SetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			AppManager.Instance.StorageManager.UserData.TelbetoInitialized = true;
			
			this.Finish();
		}
		else {
			// The roster and uniform filled in during Start stay in the local user data, while the
			// flag stays unset.
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
