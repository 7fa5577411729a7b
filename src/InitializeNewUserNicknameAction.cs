using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Gives a user who has no nickname yet a "Guest" name. A taken name is retried once with the
/// server's first suggestion. A user who already has a name passes straight through.
/// </summary>
public class InitializeNewUserNicknameAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private string _name;
	
	private bool _retried;
	
	public InitializeNewUserNicknameAction (System.Action<bool> callback)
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
		
		if(false == string.IsNullOrEmpty(AppManager.Instance.StorageManager.UserData._Name)) {
			this.Finish();
			
			if(this._callback != null) {
				this._callback(true);
			}
			
			return;
		}
		
		this._name = "Guest" + UnityEngine.Random.Range(10000, 100000);
		
		Debug.Log("Initializing new user nickname: " + this._name);
		
		Telbeto.Instance.ChangeNickName(AppManager.Instance.StorageManager.UserData._Name, this._name, Handle_ChangeNickName);
	}
	
	private void Handle_ChangeNickName(bool success, List<string> suggestedNames)
	{
		if(success) {
			AppManager.Instance.StorageManager.UserData.Name = this._name;
			
			this.Finish();
		}
		else if(false == this._retried && suggestedNames != null && suggestedNames.Count > 0) {
			this._retried = true;
			this._name = suggestedNames[0];
			
			Telbeto.Instance.ChangeNickName(AppManager.Instance.StorageManager.UserData._Name, this._name, Handle_ChangeNickName);
			
			return;
		}
		else {
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
