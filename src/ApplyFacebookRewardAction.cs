/*
 * Gives the user a draft pick as a reward and marks the reward as received, saving both changes to
 * Telbeto in one SetAttributes request. Start changes UserData first and builds each attribute
 * from the updated data. OnSaveFBReward finishes or terminates and then reports to the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class ApplyFacebookRewardAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private DraftPick _dp;
	
	public ApplyFacebookRewardAction (DraftPick dp, System.Action<bool> callback)
	{
		this._callback = callback;
		
		this._dp = dp;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new List<zenmetor.Telbeto.PlayerAttribute>();
		
		// draft pick store
		AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(this._dp);
				
		zenmetor.Telbeto.PlayerAttribute draftPickInventoryPlayerAttribute = TelbeToAttribute.DraftPicksOwnedAttribute(AppManager.Instance.StorageManager.UserData);
		playerAttributes.Add(draftPickInventoryPlayerAttribute);
		
		// fb reward flag
		AppManager.Instance.StorageManager.UserData.UserStatData.HasReceivedFacebookReward = true;
		
		// Built after the flag is set, so the serialized stat data carries
		// HasReceivedFacebookReward as true.
		zenmetor.Telbeto.PlayerAttribute fbRewardPlayerAttribute = TelbeToAttribute.UserStatDataAttribute(AppManager.Instance.StorageManager.UserData);
		playerAttributes.Add(fbRewardPlayerAttribute);

		// save attributes
		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, playerAttributes, this.OnSaveFBReward);
	}
	
	private void OnSaveFBReward (zenmetor.Telbeto.SetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			this.Finish();
		}
		else {			
			// This branch does not undo the local changes, so UserData keeps the added pick and
			// the set flag.
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
