/*
 * Fetches the user's hard and soft currency balances from the game server and copies them into the
 * local user data. Start sends the request. The response handler copies the values, finishes or
 * terminates the action, and then reports the outcome to the callback.
 */
using System;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class GetCurrenciesAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public GetCurrenciesAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		Debug.Log("Getting user currencies...");
	
		// Without a login the action ends before any request is sent, and the callback is never
		// called.
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		Telbeto.Instance.GetCurrencies(this.GetCurrenciesCallback);
	}

	private void GetCurrenciesCallback(GetCurrenciesMessage message)
	{
		bool success = false;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			// A currency the server does not list keeps its local value.
			foreach(Currency c in message.response.currencies) {
				if(c.type == (int)ECurrencyType.HARD) {
					AppManager.Instance.StorageManager.UserData.HardCurrency = c.value;
				}
				else if(c.type == (int)ECurrencyType.SOFT) {
					AppManager.Instance.StorageManager.UserData.SoftCurrency = c.value;
				}
			}
			
			Debug.Log("Successfully got currencies.");
			
			success = true;
			
			this.Finish();
		}
		else {
			Debug.Log("Error getting currencies: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		// The callback runs only after Finish or Terminate, so the action has already ended when
		// the caller hears the result.
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
