/*
 * Writes the configured starting hard and soft balances to the game server for a user who is not
 * yet initialized. The local balances are set only once the server accepts them. The amounts are
 * kept in fields between Start and the reply, so the handler stores exactly the values that were
 * sent.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

/// <summary>
/// Sets a new user's balances to the configured new-user defaults. A user whose attributes are
/// already initialized passes straight through.
/// </summary>
public class InitializeNewUserCurrenciesAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private int _hard;
	
	private int _soft;
	
	public InitializeNewUserCurrenciesAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		// Without a login the action ends before any request, and the callback is not called.
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		// This reads the same flag that the new-user attribute step sets on a successful save.
		// Once that step has saved, this one is skipped, so balances are only set if this step
		// runs before it.
		if(AppManager.Instance.StorageManager.UserData.TelbetoInitialized) {
			this.Finish();
			
			if(this._callback != null) {
				this._callback(true);
			}
			
			return;
		}
		
		Debug.Log("Initializing new user currencies...");
		
		this._hard = (int)AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultHardCurrency;
		this._soft = (int)AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultSoftCurrency;
		
		List<Currency> currencies = new List<Currency>();
		
		Currency hardCurrency = new Currency();
		hardCurrency.type = CurrencyType.HARD;
		hardCurrency.value = this._hard;
		currencies.Add(hardCurrency);
		
		Currency softCurrency = new Currency();
		softCurrency.type = CurrencyType.SOFT;
		softCurrency.value = this._soft;
		currencies.Add(softCurrency);
		
		Telbeto.Instance.SetCurrencies(currencies, this.SetCurrenciesCallback);
	}
	
	private void SetCurrenciesCallback(SetCurrenciesMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			AppManager.Instance.StorageManager.UserData.HardCurrency = this._hard;
			AppManager.Instance.StorageManager.UserData.SoftCurrency = this._soft;
			
			this.Finish();
		}
		else {
			// The local balances stay as they were, and the callback is told false.
			Debug.Log("Error initializing currencies: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
