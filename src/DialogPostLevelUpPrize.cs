/*
 * Shows a level-up dialog with a title, one status line and four prize slots, each with its own
 * text and its own set of ten reward icons. Unlike the post-game dialog, each slot takes a single
 * RewardType rather than one flag per icon. Within a slot, only the icon whose type equals that
 * slot's reward is turned on, and the rest are turned off. OK runs the action given to Setup and
 * then dismisses the dialog.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class DialogPostLevelUpPrize : UIDialog
{
	public UILabel ButtonOKLabel;

	public UILabel OverallTitleLabel;

	public UILabel StatusLine1Label;

	public UILabel PrizesTitleLabel;

	/// <summary>
	/// Text for prize slot 1, set from prize1Text; slots 2 to 4 follow the same layout.
	/// </summary>
	public UILabel Prize1TextLabel;

	/// <summary>
	/// Slot-1 icons. Each of the four slots has the same ten icons, one for each RewardType value
	/// tested in Setup.
	/// </summary>
	public GameObject Prize1HardCurrencyIcon;

	public GameObject Prize1SoftCurrencyIcon;

	public GameObject Prize1BonusGameIcon;

	public GameObject Prize1IceWrapIcon;

	public GameObject Prize1EnergyBarIcon;

	public GameObject Prize1FranchisePlayerCoinIcon;

	public GameObject Prize1NumberOnePickIcon;

	public GameObject Prize1FirstRoundPickIcon;

	public GameObject Prize1SecondRoundPickIcon;

	public GameObject Prize1LateRoundPickIcon;

	public UILabel Prize2TextLabel;

	public GameObject Prize2HardCurrencyIcon;

	public GameObject Prize2SoftCurrencyIcon;

	public GameObject Prize2BonusGameIcon;

	public GameObject Prize2IceWrapIcon;

	public GameObject Prize2EnergyBarIcon;

	public GameObject Prize2FranchisePlayerCoinIcon;

	public GameObject Prize2NumberOnePickIcon;

	public GameObject Prize2FirstRoundPickIcon;

	public GameObject Prize2SecondRoundPickIcon;

	public GameObject Prize2LateRoundPickIcon;

	public UILabel Prize3TextLabel;

	public GameObject Prize3HardCurrencyIcon;

	public GameObject Prize3SoftCurrencyIcon;

	public GameObject Prize3BonusGameIcon;

	public GameObject Prize3IceWrapIcon;

	public GameObject Prize3EnergyBarIcon;

	public GameObject Prize3FranchisePlayerCoinIcon;

	public GameObject Prize3NumberOnePickIcon;

	public GameObject Prize3FirstRoundPickIcon;

	public GameObject Prize3SecondRoundPickIcon;

	public GameObject Prize3LateRoundPickIcon;

	public UILabel Prize4TextLabel;

	public GameObject Prize4HardCurrencyIcon;

	public GameObject Prize4SoftCurrencyIcon;

	public GameObject Prize4BonusGameIcon;

	public GameObject Prize4IceWrapIcon;

	public GameObject Prize4EnergyBarIcon;

	public GameObject Prize4FranchisePlayerCoinIcon;

	public GameObject Prize4NumberOnePickIcon;

	public GameObject Prize4FirstRoundPickIcon;

	public GameObject Prize4SecondRoundPickIcon;

	public GameObject Prize4LateRoundPickIcon;

	/// <summary>
	/// Set by Setup and run by OKButtonAction before the dialog closes.
	/// </summary>
	private Action buttonAction;

	/// <summary>
	/// Every slot is handled the same way: its text label first, then its ten icons compared
	/// against its reward. Example: reward2 equal to RewardType.IceWrap leaves only
	/// Prize2IceWrapIcon active among the slot-2 icons. A reward that matches none of the ten types
	/// leaves every icon in that slot hidden. Any icon or label not assigned in the prefab is
	/// skipped.
	/// </summary>
	public void Setup(string overallTitle, string status1Str, string prizesTitle, string prize1Text, RewardType reward1, string prize2Text, RewardType reward2, string prize3Text, RewardType reward3, string prize4Text, RewardType reward4, Action _okButtonAction)
	{
		// The OK label always comes from the localized "OK" string, not from a parameter.
		if (ButtonOKLabel != null)
		{
			ButtonOKLabel.text = Strings.GetString("OK");
		}
		if (OverallTitleLabel != null)
		{
			OverallTitleLabel.text = overallTitle;
		}
		if (PrizesTitleLabel != null)
		{
			PrizesTitleLabel.text = prizesTitle;
		}
		if (Prize1TextLabel != null)
		{
			Prize1TextLabel.text = prize1Text;
		}
		// Slot 1: each icon's active state is the test reward1 == its type. An icon shown by an
		// earlier Setup call is therefore turned off again when the reward differs.
		if (Prize1BonusGameIcon != null)
		{
			Prize1BonusGameIcon.SetActive(reward1 == RewardType.BonusGame);
		}
		if (Prize1IceWrapIcon != null)
		{
			Prize1IceWrapIcon.SetActive(reward1 == RewardType.IceWrap);
		}
		if (Prize1EnergyBarIcon != null)
		{
			Prize1EnergyBarIcon.SetActive(reward1 == RewardType.EnergyBar);
		}
		if (Prize1FranchisePlayerCoinIcon != null)
		{
			Prize1FranchisePlayerCoinIcon.SetActive(reward1 == RewardType.FranchisePlayerCoin);
		}
		if (Prize1NumberOnePickIcon != null)
		{
			Prize1NumberOnePickIcon.SetActive(reward1 == RewardType.Number1DraftPick);
		}
		if (Prize1FirstRoundPickIcon != null)
		{
			Prize1FirstRoundPickIcon.SetActive(reward1 == RewardType.FirstRoundDraftPick);
		}
		if (Prize1SecondRoundPickIcon != null)
		{
			Prize1SecondRoundPickIcon.SetActive(reward1 == RewardType.SecondRoundDraftPick);
		}
		if (Prize1LateRoundPickIcon != null)
		{
			Prize1LateRoundPickIcon.SetActive(reward1 == RewardType.LateRoundDraftPick);
		}
		if (Prize1HardCurrencyIcon != null)
		{
			Prize1HardCurrencyIcon.SetActive(reward1 == RewardType.HardCurrency);
		}
		if (Prize1SoftCurrencyIcon != null)
		{
			Prize1SoftCurrencyIcon.SetActive(reward1 == RewardType.SoftCurrency);
		}
		// Slot 2 follows the same pattern, keyed on reward2.
		if (Prize2TextLabel != null)
		{
			Prize2TextLabel.text = prize2Text;
		}
		if (Prize2BonusGameIcon != null)
		{
			Prize2BonusGameIcon.SetActive(reward2 == RewardType.BonusGame);
		}
		if (Prize2IceWrapIcon != null)
		{
			Prize2IceWrapIcon.SetActive(reward2 == RewardType.IceWrap);
		}
		if (Prize2EnergyBarIcon != null)
		{
			Prize2EnergyBarIcon.SetActive(reward2 == RewardType.EnergyBar);
		}
		if (Prize2FranchisePlayerCoinIcon != null)
		{
			Prize2FranchisePlayerCoinIcon.SetActive(reward2 == RewardType.FranchisePlayerCoin);
		}
		if (Prize2NumberOnePickIcon != null)
		{
			Prize2NumberOnePickIcon.SetActive(reward2 == RewardType.Number1DraftPick);
		}
		if (Prize2FirstRoundPickIcon != null)
		{
			Prize2FirstRoundPickIcon.SetActive(reward2 == RewardType.FirstRoundDraftPick);
		}
		if (Prize2SecondRoundPickIcon != null)
		{
			Prize2SecondRoundPickIcon.SetActive(reward2 == RewardType.SecondRoundDraftPick);
		}
		if (Prize2LateRoundPickIcon != null)
		{
			Prize2LateRoundPickIcon.SetActive(reward2 == RewardType.LateRoundDraftPick);
		}
		if (Prize2HardCurrencyIcon != null)
		{
			Prize2HardCurrencyIcon.SetActive(reward2 == RewardType.HardCurrency);
		}
		if (Prize2SoftCurrencyIcon != null)
		{
			Prize2SoftCurrencyIcon.SetActive(reward2 == RewardType.SoftCurrency);
		}
		// Slot 3 follows the same pattern, keyed on reward3.
		if (Prize3TextLabel != null)
		{
			Prize3TextLabel.text = prize3Text;
		}
		if (Prize3BonusGameIcon != null)
		{
			Prize3BonusGameIcon.SetActive(reward3 == RewardType.BonusGame);
		}
		if (Prize3IceWrapIcon != null)
		{
			Prize3IceWrapIcon.SetActive(reward3 == RewardType.IceWrap);
		}
		if (Prize3EnergyBarIcon != null)
		{
			Prize3EnergyBarIcon.SetActive(reward3 == RewardType.EnergyBar);
		}
		if (Prize3FranchisePlayerCoinIcon != null)
		{
			Prize3FranchisePlayerCoinIcon.SetActive(reward3 == RewardType.FranchisePlayerCoin);
		}
		if (Prize3NumberOnePickIcon != null)
		{
			Prize3NumberOnePickIcon.SetActive(reward3 == RewardType.Number1DraftPick);
		}
		if (Prize3FirstRoundPickIcon != null)
		{
			Prize3FirstRoundPickIcon.SetActive(reward3 == RewardType.FirstRoundDraftPick);
		}
		if (Prize3SecondRoundPickIcon != null)
		{
			Prize3SecondRoundPickIcon.SetActive(reward3 == RewardType.SecondRoundDraftPick);
		}
		if (Prize3LateRoundPickIcon != null)
		{
			Prize3LateRoundPickIcon.SetActive(reward3 == RewardType.LateRoundDraftPick);
		}
		if (Prize3HardCurrencyIcon != null)
		{
			Prize3HardCurrencyIcon.SetActive(reward3 == RewardType.HardCurrency);
		}
		if (Prize3SoftCurrencyIcon != null)
		{
			Prize3SoftCurrencyIcon.SetActive(reward3 == RewardType.SoftCurrency);
		}
		// Slot 4 follows the same pattern, keyed on reward4.
		if (Prize4TextLabel != null)
		{
			Prize4TextLabel.text = prize4Text;
		}
		if (Prize4BonusGameIcon != null)
		{
			Prize4BonusGameIcon.SetActive(reward4 == RewardType.BonusGame);
		}
		if (Prize4IceWrapIcon != null)
		{
			Prize4IceWrapIcon.SetActive(reward4 == RewardType.IceWrap);
		}
		if (Prize4EnergyBarIcon != null)
		{
			Prize4EnergyBarIcon.SetActive(reward4 == RewardType.EnergyBar);
		}
		if (Prize4FranchisePlayerCoinIcon != null)
		{
			Prize4FranchisePlayerCoinIcon.SetActive(reward4 == RewardType.FranchisePlayerCoin);
		}
		if (Prize4NumberOnePickIcon != null)
		{
			Prize4NumberOnePickIcon.SetActive(reward4 == RewardType.Number1DraftPick);
		}
		if (Prize4FirstRoundPickIcon != null)
		{
			Prize4FirstRoundPickIcon.SetActive(reward4 == RewardType.FirstRoundDraftPick);
		}
		if (Prize4SecondRoundPickIcon != null)
		{
			Prize4SecondRoundPickIcon.SetActive(reward4 == RewardType.SecondRoundDraftPick);
		}
		if (Prize4LateRoundPickIcon != null)
		{
			Prize4LateRoundPickIcon.SetActive(reward4 == RewardType.LateRoundDraftPick);
		}
		if (Prize4HardCurrencyIcon != null)
		{
			Prize4HardCurrencyIcon.SetActive(reward4 == RewardType.HardCurrency);
		}
		if (Prize4SoftCurrencyIcon != null)
		{
			Prize4SoftCurrencyIcon.SetActive(reward4 == RewardType.SoftCurrency);
		}
		// This dialog has only one status line, set after all four prize slots.
		if (StatusLine1Label != null)
		{
			StatusLine1Label.text = status1Str;
		}
		// Stored last; a null action still lets OK close the dialog.
		buttonAction = _okButtonAction;
	}

	/// <summary>
	/// Runs the stored action if there is one, then dismisses through the controller; with no
	/// controller the dialog stays up after the action.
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
