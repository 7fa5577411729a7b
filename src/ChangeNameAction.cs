/*
 * Asks Telbeto to change the user's nickname and, on success, stores the new name in UserData. The
 * callback receives the service's success flag and its list of suggested names.
 */
using System;
using System.Collections.Generic;

using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class ChangeNameAction : GameAction
{
	
	private string _name;
	
	private System.Action<bool,List<string>> _callback;
	
	public ChangeNameAction (string name, System.Action<bool, List<string>> callback)
	{
		this._name = name;
		
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// A null or empty name terminates the action without calling the callback.
		if(false == string.IsNullOrEmpty(this._name)){
			Telbeto.Instance.ChangeNickName(AppManager.Instance.StorageManager.UserData._Name, this._name, Handle_ChangeNickName);
		}
		else {
			LoggerSingleton<TelbeToLogger>.Warn("Invalid name provided!");
			this.Terminate();
		}
	}
	
	private void Handle_ChangeNickName(bool success, List<string> suggestedNames)
	{
		if (success) {
			AppManager.Instance.StorageManager.UserData.Name = this._name;
			// Unlike the other actions, this one invokes the callback before Finish or Terminate.
			this._callback (success, suggestedNames);
			this.Finish();
		} else {
			this._callback (success, suggestedNames);
			this.Terminate();
		}
	}
}
