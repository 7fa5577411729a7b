/*
 * Fills a post-game prize dialog from the values passed to Setup and runs a stored action when OK
 * is pressed. Each prize icon is shown or hidden by its own flag, so any number of icons can be
 * visible together, including none. OKButtonAction runs the action given to Setup, then dismisses
 * the dialog through its controller.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class DialogPostGamePrize : UIDialog
{
	public UILabel ButtonOKLabel;

	public UILabel OverallTitleLabel;

	public UILabel PrizeTitleLabel;

	public UILabel PrizeTextLabel;

	public GameObject HardCurrencyPrizeIcon;

	public GameObject SoftCurrencyPrizeIcon;

	public GameObject BonusGamePrizeIcon;

	public GameObject IceWrapPrizeIcon;

	public GameObject EnergyBarPrizeIcon;

	public GameObject FranchisePlayerCoinPrizeIcon;

	public GameObject NumberOnePickPrizeIcon;

	public GameObject FirstRoundPickPrizeIcon;

	public GameObject SecondRoundPickPrizeIcon;

	public GameObject LateRoundPickPrizeIcon;

	public UILabel StatusLine1Label;

	public UILabel StatusLine2Label;

	public UILabel StatusLine3Label;

	/// <summary>
	/// Action set by Setup and invoked when OK is pressed.
	/// </summary>
	private Action buttonAction;

	/// <summary>
	/// Every target is null-checked, so a prefab may omit any label or icon and the matching
	/// argument is then ignored. The OK label text always comes from the localized "OK" string, not
	/// from a parameter.
	/// </summary>
	public void Setup(string overallTitle, string prizeTitle, string prizeText, bool bPrizeHardCurrency, bool bPrizeSoftCurrency, bool bBonusGame, bool bIceWrap, bool bEnergyBar, bool bFranchisePlayerCoin, bool bNumberOnePick, bool bFirstRoundPick, bool bSecondRoundPick, bool bLateRoundPick, string status1Str, string status2Str, string status3Str, Action _okButtonAction)
	{
		if (ButtonOKLabel != null)
		{
			ButtonOKLabel.text = Strings.GetString("OK");
		}
		if (OverallTitleLabel != null)
		{
			OverallTitleLabel.text = overallTitle;
		}
		if (PrizeTitleLabel != null)
		{
			PrizeTitleLabel.text = prizeTitle;
		}
		if (PrizeTextLabel != null)
		{
			PrizeTextLabel.text = prizeText;
		}
		// Flags are applied one to one, so a dialog reused with new flags turns off icons that an
		// earlier call showed.
		if (HardCurrencyPrizeIcon != null)
		{
			HardCurrencyPrizeIcon.SetActive(bPrizeHardCurrency);
		}
		if (SoftCurrencyPrizeIcon != null)
		{
			SoftCurrencyPrizeIcon.SetActive(bPrizeSoftCurrency);
		}
		if (BonusGamePrizeIcon != null)
		{
			BonusGamePrizeIcon.SetActive(bBonusGame);
		}
		if (IceWrapPrizeIcon != null)
		{
			IceWrapPrizeIcon.SetActive(bIceWrap);
		}
		if (EnergyBarPrizeIcon != null)
		{
			EnergyBarPrizeIcon.SetActive(bEnergyBar);
		}
		if (FranchisePlayerCoinPrizeIcon != null)
		{
			FranchisePlayerCoinPrizeIcon.SetActive(bFranchisePlayerCoin);
		}
		if (NumberOnePickPrizeIcon != null)
		{
			NumberOnePickPrizeIcon.SetActive(bNumberOnePick);
		}
		if (FirstRoundPickPrizeIcon != null)
		{
			FirstRoundPickPrizeIcon.SetActive(bFirstRoundPick);
		}
		if (SecondRoundPickPrizeIcon != null)
		{
			SecondRoundPickPrizeIcon.SetActive(bSecondRoundPick);
		}
		if (LateRoundPickPrizeIcon != null)
		{
			LateRoundPickPrizeIcon.SetActive(bLateRoundPick);
		}
		if (StatusLine1Label != null)
		{
			StatusLine1Label.text = status1Str;
		}
		if (StatusLine2Label != null)
		{
			StatusLine2Label.text = status2Str;
		}
		if (StatusLine3Label != null)
		{
			StatusLine3Label.text = status3Str;
		}
		// Stored for OKButtonAction; a null action still lets OK close the dialog.
		buttonAction = _okButtonAction;
	}

	/// <summary>
	/// The action runs before Dismiss, so it sees the dialog still open; with no controller the
	/// dialog stays up after the action.
	/// </summary>
	public void OKButtonAction()
	{
		if (buttonAction != null)
		{
			buttonAction();
		}
		if (controller)
		{
			controller.Dismiss();
		}
	}
}
