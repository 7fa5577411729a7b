/*
 * Changes one of the user's two currencies by a signed amount on the Telbeto service and mirrors
 * the change in local UserData once the server accepts it. The service receives the enum's integer
 * value, and the optional callback hears the outcome after Finish or Terminate.
 */
using System;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public enum ECurrencyType
{
	/// <summary>
	/// Declaration order fixes the values sent to the service: HARD is 0 and SOFT is 1.
	/// </summary>
	HARD,
	SOFT
}

public class ApplyCurrencyDeltaAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private ECurrencyType _type;
	
	private int _delta;
	
	public ApplyCurrencyDeltaAction (ECurrencyType type, int delta, System.Action<bool> callback = null)
	{	
		this._callback = callback;
		
		this._type = type;
		this._delta = delta;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		Debug.Log("Applying currency delta...");
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		// Local balances stay untouched until the reply, so a failure leaves them as they were.
		Telbeto.Instance.ApplyCurrencyDelta((int)this._type, this._delta, this.ApplyCurrencyDeltaCallback);
	}

	private void ApplyCurrencyDeltaCallback(ApplyCurrencyDeltaMessage message)
	{
		bool success = false;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			Debug.Log("Applying delta to currency type " + this._type + " amount " + this._delta);
			
			if(ECurrencyType.HARD == this._type) {
				// A delta of -10 lowers HardCurrency by 10.
				AppManager.Instance.StorageManager.UserData.HardCurrency += this._delta;
			}
			else if(ECurrencyType.SOFT == this._type) {
				AppManager.Instance.StorageManager.UserData.SoftCurrency += this._delta;
			}
			
			Debug.Log("Successfully applied currency delta.");
			
			success = true;
			
			this.Finish();
		}
		else {
			Debug.Log("Error appying currency delta: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
