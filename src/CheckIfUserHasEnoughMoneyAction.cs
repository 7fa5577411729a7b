/*
 * Fetches the user's currency balances from Telbeto and checks them against required soft and hard
 * amounts. Each balance goes through CheckCurrency, which fires the matching not-enough callback
 * on a shortfall. The action finishes only when every returned balance passes, and terminates
 * otherwise.
 */
using System;

using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class CheckIfUserHasEnoughMoneyAction : GameAction
{
	public System.Action notEnoughSCCallback;
	public System.Action notEnoughHCCallback;
	/// <summary>
	/// Required soft and hard currency amounts.
	/// </summary>
	private int sc, hc;

	public CheckIfUserHasEnoughMoneyAction (int sc, int hc, System.Action notEnoughSCCallback, System.Action notEnoughHCCallback)
	{
		this.notEnoughSCCallback = notEnoughSCCallback;
		this.notEnoughHCCallback = notEnoughHCCallback;

		this.sc = sc; // required tokens
		this.hc = hc;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		Debug.Log("Getting user currencies...");
	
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
			Debug.Log("Successfully got currencies.");
			
			success = true;
			
			var currencies = message.response.currencies;
			foreach(var c in currencies) Debug.Log("Currency: " + c.type + " " + c.value);
			// Only one or two balances are accepted, and any other count terminates with no
			// callback. Checking stops at the first shortfall: with sc=100 and a SOFT balance of
			// 80 listed first, only the soft callback fires and the second balance is never
			// checked.
			if (currencies.Count == 2) {
				if (!CheckCurrency(currencies[0])) { this.Terminate(); return; }
				if(!CheckCurrency(currencies[1])) { this.Terminate(); return; }
			}
			else if (currencies.Count == 1) {
				if (!CheckCurrency(currencies[0])) { this.Terminate(); return; }
			}
			else { this.Terminate(); return; }

			// we checked all currencies, user has enough
			this.Finish();
		}
		else {
			Debug.Log("Error getting currencies: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
	}
	
	private bool CheckCurrency(Currency c)
	{
		// A balance equal to the requirement passes; only a smaller one fails.
		if (c.type == (int)ECurrencyType.HARD) {
			if (c.value < this.hc) {
				if (this.notEnoughHCCallback != null)
					this.notEnoughHCCallback();
				return false;
			}
		} else if (c.type == (int)ECurrencyType.SOFT) {
			if (c.value < this.sc) {
				if (this.notEnoughSCCallback != null)
					this.notEnoughSCCallback();
				return false;
			}
		} else {
			Debug.Log("Unknown currency: " + c.type + " amount: " + c.value);
		}

		return true; // we have enough
	}
}
