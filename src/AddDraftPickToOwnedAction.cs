/*
 * Grants a draft pick to the signed-in user by adding it to the local UserData inventory a chosen
 * number of times, then saving the whole inventory to the Telbeto player attributes. Start changes
 * local state and sends the request. OnSaveAttributes then either finishes, or undoes the local
 * additions and terminates. Only after that does it report the outcome to the optional callback.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class AddDraftPickToOwnedAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private DraftPick _dp;
	
	/// <summary>
	/// Number of copies of _dp to add. The shorter constructor uses 1. Zero or a negative value
	/// adds nothing but still sends the save.
	/// </summary>
	private int _quantity;
	
	public AddDraftPickToOwnedAction (DraftPick dp, System.Action<bool> callback = null)
	{
		this._callback = callback;
		
		this._dp = dp;
		
		this._quantity = 1;
	}
	
	public AddDraftPickToOwnedAction (DraftPick dp, int quantity, System.Action<bool> callback)
	{
		this._callback = callback;
		
		this._dp = dp;
		
		this._quantity = quantity;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		// Without a login the action terminates before touching UserData and never calls the
		// callback.
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new List<zenmetor.Telbeto.PlayerAttribute>();
		
		for(int i = 0; i < this._quantity; i++) {
			// Copies are added before the attribute is built because DraftPicksOwnedAttribute
			// reads the current UserData; with a quantity of 3 the list grows by three entries.
			AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(this._dp);
		}
		
		zenmetor.Telbeto.PlayerAttribute draftPickInventoryPlayerAttribute = TelbeToAttribute.DraftPicksOwnedAttribute(AppManager.Instance.StorageManager.UserData);
		playerAttributes.Add(draftPickInventoryPlayerAttribute);
				
		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, playerAttributes, this.OnSaveAttributes);
	}
	
	private void OnSaveAttributes (zenmetor.Telbeto.SetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			this.Finish();
		}
		else {
			// Rollback calls Remove once per copy added, so a quantity of 3 makes three Remove
			// calls.
			for(int i = 0; i < this._quantity; i++) {
				AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Remove(this._dp);
			}
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
