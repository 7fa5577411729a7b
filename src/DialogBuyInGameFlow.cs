/*
 * Offers the player a purchase. Setup writes the message, the main price with a hard- or
 * soft-currency icon, an optional alternate price and the item icons, and stores three callbacks.
 * Each button handler runs its callback if one was given and then dismisses the dialog, so the
 * dialog closes whichever choice is made.
 */
using System;
using UnityEngine;

public class DialogBuyInGameFlow : UIDialog 
{
	public UILabel textLabel;
	public UILabel buyChoiceLabel;
	public UILabel priceLabel;
	public UILabel orLabel;
	public UILabel altPriceLabel;
	public GameObject hardCurrencyIcon;
	public GameObject softCurrencyIcon;
	public GameObject altPriceButton;
	public GameObject altPriceHardCurrencyIcon;
	public GameObject altPriceSoftCurrencyIcon;
	public GameObject bonusGameIcon;
	public GameObject energyBarIcon;
	public GameObject iceWrapIcon;

	private Action buyChoiceAction;
	private Action cancelChoiceAction;
	private Action buyAlternateChoiceAction;

	/// <summary>
	/// The alternate callback defaults to null; if it is left unset, the alternate button still
	/// dismisses the dialog.
	/// </summary>
	public void Setup(string text, int price, bool bHardCurrency, int altPrice, bool bAltPriceHardCurrency, bool bBonusGame, bool bEnergyBar, bool bIceWrap, Action _buyChoiceAction, Action _cancelChoiceAction, Action _buyAlternateChoiceAction = null) {
		if(this.textLabel != null) {
			this.textLabel.text = text;
		}
		
		if(this.buyChoiceLabel != null) {
			this.buyChoiceLabel.text = Zenmetor.Localization.Strings.GetString("Buy One Now!");
		}
		
		if(this.priceLabel != null) {
			this.priceLabel.text = price.ToString();
		}
		
		if(this.hardCurrencyIcon != null) {
			// The two currency icons are set as opposites, so exactly one shows when both are
			// assigned.
			hardCurrencyIcon.SetActive(bHardCurrency);
		}
		
		if(this.softCurrencyIcon != null) {
			softCurrencyIcon.SetActive(!bHardCurrency);
		}
		
		// An alternate price of 0 or less hides the alternate button and blanks the separator. A
		// price of 25 shows the button with its own currency icon, chosen the same way as the main
		// price's.
		if(altPrice > 0) {
			if(this.orLabel != null) {
				this.orLabel.text = Zenmetor.Localization.Strings.GetString("- Or -");
			}

			if(this.altPriceButton != null) {
				altPriceButton.SetActive(true);
			}

			if(this.altPriceLabel != null) {
				this.altPriceLabel.text = altPrice.ToString();
			}

			if(this.altPriceHardCurrencyIcon) {
				altPriceHardCurrencyIcon.SetActive(bAltPriceHardCurrency);
			}
			if(this.altPriceSoftCurrencyIcon) {
				altPriceSoftCurrencyIcon.SetActive(!bAltPriceHardCurrency);
			}
		}
		else {
			if(this.orLabel != null) {
				this.orLabel.text = string.Empty;
			}

			if(this.altPriceButton != null) {
				altPriceButton.SetActive(false);
			}
		}

		// Each item icon follows its own flag, so several can be shown together.
		if(bonusGameIcon != null) {
			bonusGameIcon.SetActive(bBonusGame);
		}

		if(energyBarIcon != null) {
			energyBarIcon.SetActive(bEnergyBar);
		}

		if(iceWrapIcon != null) {
			iceWrapIcon.SetActive(bIceWrap);
		}
		
		buyChoiceAction = _buyChoiceAction;
		cancelChoiceAction = _cancelChoiceAction;
		buyAlternateChoiceAction = _buyAlternateChoiceAction;
	}
	
	public void BuyChoiceAction() {
		if (buyChoiceAction != null) {
			buyChoiceAction();
		}
		
		if(controller) {
			controller.Dismiss();
		}
	}

	public void BuyAlternateChoiceAction () {
		if (buyAlternateChoiceAction != null) {
			buyAlternateChoiceAction();
		}
		
		if(controller) {
			controller.Dismiss();
		}
	}

	public void CancelChoiceAction () {
		if (cancelChoiceAction != null) {
			cancelChoiceAction();
		}
		
		if(controller) {
			controller.Dismiss();
		}
	}
}
