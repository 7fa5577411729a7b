/*
 * Sets the user's level in one upgrade category and saves the whole upgrade set to Telbeto as a
 * player attribute. Start writes the level to UserData before building the attribute so that the
 * saved data includes it. OnSaveUpgradesData finishes or terminates and then reports to the
 * optional callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class ApplyUpgradeLevelAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private EUpgradeCategory _category;
	
	private int _level;
	
	public ApplyUpgradeLevelAction (EUpgradeCategory category, int level, System.Action<bool> callback = null)
	{
		this._callback = callback;
		
		this._category = category;
		
		this._level = level;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		UpgradesOwned upgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
				
		// The new level is applied locally before the request and is not reverted if the save
		// fails.
		upgradesOwned.SetUpgradeLevel(this._category, this._level);
		
		List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new List<zenmetor.Telbeto.PlayerAttribute>();
		
		zenmetor.Telbeto.PlayerAttribute upgradesPlayerAttribute = TelbeToAttribute.UpgradesAttribute(AppManager.Instance.StorageManager.UserData);
		playerAttributes.Add(upgradesPlayerAttribute);
				
		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, playerAttributes, this.OnSaveUpgradesData);
	}
	
	private void OnSaveUpgradesData (zenmetor.Telbeto.SetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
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
