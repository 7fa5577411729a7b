/*
 * Fetches every attribute of the logged-in player and, when one is stored under the FreeAgentData
 * key, replaces the user data's free agent list with the deserialized copy. The callback reports
 * whether the request succeeded, not whether a list was found.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Reads the free agent list attribute back into user data. With no saved list the local data is
/// left as it is.
/// </summary>
public class LoadFreeAgentDataAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public LoadFreeAgentDataAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// Only the current player's ID is asked for; OnGetAttributes handles the reply.
		Telbeto.Instance.GetAttributes(Telbeto.Instance.playerInfo.playerId, this.OnGetAttributes);
	}
	
	private void OnGetAttributes(GetAttributesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			PlayerAttribute freeAgentAttribute = message.response.attributes.Find(item => item.name == ETelbeToPlayerAttributeKey.FreeAgentData.ToString());
			
			if(freeAgentAttribute != null) {
				// The whole object is replaced, not merged with the local list.
				AppManager.Instance.StorageManager.UserData.FreeAgentData = Serializable<FreeAgentData>.FromXML(freeAgentAttribute.value.ToString());
			}
			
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
