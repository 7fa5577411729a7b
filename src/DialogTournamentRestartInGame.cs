/*
 * Asks whether to restart a tournament game for a price in hard or soft currency, and runs the
 * matching stored callback before dismissing itself.
 */
using System;
using UnityEngine;
							
public class DialogTournamentRestartInGame : UIDialog
{	
	public	UILabel		titleTextLabel;
	public	UILabel		promptTextLabel;
	public	UILabel		declineTextLabel;
	public	GameObject	hardCurrencyButton;
	public	GameObject	softCurrencyButton;
	public	UILabel		priceHCLabel;
	public	UILabel		priceSCLabel;
	
	Action				restartGameAction;
	Action				dontRestartGameAction;
	
	public void Setup(string titleText, string promptText, string declineText, int price, bool bHardCurrency, Action _restartGameAction, Action _dontRestartGameAction)
	{	
		if( titleTextLabel != null )
		{
			titleTextLabel.text = titleText;
		}
		if( promptTextLabel != null )
		{
			promptTextLabel.text = promptText;
		}
		if( declineTextLabel != null )
		{
			declineTextLabel.text = declineText;
		}
		// Only the label for the chosen currency gets the price; the other is blanked. With price
		// 50 and bHardCurrency false, priceSCLabel reads 50 and priceHCLabel is empty.
		if( priceHCLabel != null)
		{
			if (bHardCurrency)
			{
				priceHCLabel.text = price.ToString();
			}
			else
			{
				priceHCLabel.text = string.Empty;
			}
		}
		if( priceSCLabel != null)
		{
			if (!bHardCurrency)
			{
				priceSCLabel.text = price.ToString();
			}
			else
			{
				priceSCLabel.text = string.Empty;
			}
		}
		// The two buttons are toggled opposite each other, so only the one matching the currency
		// shows.
		if( hardCurrencyButton != null )
		{
			hardCurrencyButton.SetActive(bHardCurrency);
		}
		if( softCurrencyButton != null )
		{
			softCurrencyButton.SetActive(!bHardCurrency);
		}
		// Callbacks may be null; each handler checks before invoking.
		restartGameAction = _restartGameAction;
		dontRestartGameAction = _dontRestartGameAction;
	}
	
	public void RestartGameAction()
	{
		if( this.restartGameAction != null )
		{
			this.restartGameAction();
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}

	public void DontRestartGameAction()
	{
		if( this.dontRestartGameAction != null )
		{
			this.dontRestartGameAction();
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
}
