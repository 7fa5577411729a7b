/*
 * Fills a sale popup from an ItemSale and routes the player to the matching store screen. Set must
 * run first: it saves the sale and its end time, and it works out whether regular and positional
 * draft picks are on sale. ViewPressed later reads those two flags. Only one item panel is
 * switched on at a time, chosen in a fixed order. Update then redraws the countdown every frame
 * from the saved end time.
 */
using UnityEngine;
using System;

public class DialogMerchOnSale : UIDialog 
{
	public UILabel		TitleLabel;
	public UILabel 		OnSaleItemLabel;
	public UILabel		DiscountLabel;

	public GameObject	DraftPicks;
	public GameObject	PositionDraftPicks;
	public GameObject	AllDraftPicks;
	public GameObject	Upgrades;
	public GameObject 	Consumables;
	public GameObject	ThreePlayers;
	public GameObject	Uniforms;

	public FreeAgentNewItem	ThreePlayerPackPlayer1;
	public FreeAgentNewItem	ThreePlayerPackPlayer2;
	public FreeAgentNewItem	ThreePlayerPackPlayer3;

	public UILabel descriptionLabel;
	public UILabel viewLabel;
	public UILabel timeRemainingLabel;

	/// <summary>
	/// Set writes both fields. Before Set runs, _saleEndTime is default(DateTime), so the remaining
	/// time is negative and the countdown label stays empty.
	/// </summary>
	public ItemSale		_itemSale;
	public DateTime		_saleEndTime;

	/// <summary>
	/// Set computes these two flags and ViewPressed reads them. They pick one of the three draft
	/// pick panels and decide which draft pick screen opens.
	/// </summary>
	private bool 		_bRegularDraftPicksOnSale = false;
	private bool		_bPositionalDraftPicksOnSale = false;

	public DialogMerchOnSale()
	{
	}

	public void Set(ItemSale itemSale)
	{
		bool bTimeRunningOut = false;
		
		_itemSale = itemSale;
		_saleEndTime = itemSale.SaleEndDate;

		// SaleIsAlmostOver only swaps the title text; the panels and the countdown do not depend
		// on it.
		if (itemSale.SaleIsAlmostOver() == true)
			bTimeRunningOut = true;		
		
		if (TitleLabel != null)
		{	
			if (bTimeRunningOut == true)
				TitleLabel.text = Zenmetor.Localization.Strings.GetString("TIME IS RUNNING OUT!");
			else
				TitleLabel.text = Zenmetor.Localization.Strings.GetString("SALE!!");
		}

		// The headline checks categories in the order draft pick, upgrade, consumable, uniform.
		// Any other case, including a sale with none of these flags set, falls through to the
		// 3-player pack text.
		if (OnSaleItemLabel != null)
		{
			if (itemSale.DraftPick == true)
			{
				OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString("DRAFT PICKS ON SALE!");
			}
			else if (itemSale.Upgrade == true)
			{
				OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString("UPGRADES ON SALE!");
			}
			else if (itemSale.Consumable == true)
			{
				OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString("BOOSTS ON SALE!");
			}
			else if (itemSale.Uniform == true)
			{
				OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString("UNIFORMS ON SALE!");
			}
			else
			{
				OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString("3-PLAYER PACKS ON SALE!");
			}
		}

		if (DiscountLabel != null)
		{
			// The localized pattern must keep the {0} slot for MaxPercentOff, for example 40 gives
			// "UP TO 40% OFF!".
			DiscountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("UP TO {0}% OFF!"),itemSale.MaxPercentOff);
		}

		// The flags are reset on each call, so reusing the dialog for a non-draft sale leaves no
		// stale draft pick state.
		_bRegularDraftPicksOnSale = false;
		_bPositionalDraftPicksOnSale = false;

		// Each scan stops at the first pick that is on sale; it only needs to know whether any
		// pick is.
		if (itemSale.DraftPick == true)
		{
			foreach (DraftPick pick in AppManager.Instance.StorageManager.Configuration.DraftPicks.Items)
			{
				if (pick.IsCurrentlyOnSale() == true)
				{
					_bRegularDraftPicksOnSale = true;
					break;
				}
			}

			foreach (DraftPick posPick in AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks.Items)
			{
				if (posPick.IsCurrentlyOnSale() == true)
				{
					_bPositionalDraftPicksOnSale = true;
					break;
				}
			}
		}

		// Once a panel has been shown, every later panel is switched off. The priority is
		// DraftPicks, PositionDraftPicks, AllDraftPicks, Consumables, Upgrades, ThreePlayers,
		// Uniforms. This differs from the headline, which checks upgrades before consumables: a
		// sale flagged for both gets the upgrades headline but the consumables panel.
		bool bShownItem = false;

		if (DraftPicks != null)
		{
			// The three draft pick panels cover the flag combinations regular-only,
			// positional-only and both. If neither flag is set, none of them shows.
			if (_bRegularDraftPicksOnSale == true && _bPositionalDraftPicksOnSale == false)
			{	
				DraftPicks.SetActive(true);
				bShownItem = true;
			}
			else
			{
				DraftPicks.SetActive(false);
			}
		}

		if (PositionDraftPicks != null)
		{
			if (_bRegularDraftPicksOnSale == false && _bPositionalDraftPicksOnSale == true && bShownItem == false)
			{	
				PositionDraftPicks.SetActive(true);
				bShownItem = true;
			}
			else
			{
				PositionDraftPicks.SetActive(false);
			}
		}

		if (AllDraftPicks != null)
		{
			if (_bRegularDraftPicksOnSale == true && _bPositionalDraftPicksOnSale == true && bShownItem == false)
			{	
				AllDraftPicks.SetActive(true);
				bShownItem = true;
			}
			else
			{
				AllDraftPicks.SetActive(false);
			}
		}

		if (Consumables != null)
		{
			if (bShownItem == false && itemSale.Consumable == true)
			{
				Consumables.SetActive(true);
				bShownItem = true;
			}
			else
			{
				Consumables.SetActive(false);
			}
		}

		if (Upgrades != null)
		{
			if (itemSale.Upgrade == true && bShownItem == false)
			{
				Upgrades.SetActive(true);
				bShownItem = true;
			}
			else
			{
				Upgrades.SetActive(false);
			}
		}

		if (ThreePlayers != null)
		{
			if (itemSale.ThreePlayerPack == true && bShownItem == false)
			{
				ThreePlayers.SetActive(true);
				bShownItem = true;
			}
			else
			{
				ThreePlayers.SetActive(false);
			}
		}

		// The players are filled from the first player pack that is on sale, whatever panel was
		// chosen above. If no pack is on sale, the three player items keep their previous
		// contents.
		if (itemSale.ThreePlayerPack == true)
		{
			PlayerPack pack = null;

			foreach (PlayerPack p in AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items)
			{
				if (p.IsCurrentlyOnSale() == true)
				{
					pack = p;
					break;
				}
			}

			if (pack != null)
			{
				if (ThreePlayerPackPlayer1 != null)
				{
					// Indexes 0 to 2 are used, so the chosen pack must hold at least three
					// players.
					ThreePlayerPackPlayer1.Set(pack.Players[0].PlayerID, null);
				}

				if (ThreePlayerPackPlayer2 != null)
				{
					ThreePlayerPackPlayer2.Set(pack.Players[1].PlayerID, null);
				}

				if (ThreePlayerPackPlayer3 != null)
				{
					ThreePlayerPackPlayer3.Set(pack.Players[2].PlayerID, null);
				}
			}
		}

		if (Uniforms != null)
		{
			if (itemSale.Uniform == true && bShownItem == false)
			{
				Uniforms.SetActive(true);
				bShownItem = true;
			}
			else
			{
				Uniforms.SetActive(false);
			}
		}

		// Uniform sales and the fallback case both clear the description.
		if (descriptionLabel != null)
		{
			if (itemSale.DraftPick == true)
			{
				descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Get Better Players Now!");
			}
			else if (itemSale.Upgrade == true)
			{
				descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Get More From Your Players!");
			}
			else if (itemSale.Consumable == true)
			{
				descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Improve Your Experience!");
			}
			else if (itemSale.Uniform == true)
			{
				descriptionLabel.text = string.Empty;
			}
			else
			{
				descriptionLabel.text = string.Empty;
			}
		}

		if (viewLabel != null)
		{
			viewLabel.text = Zenmetor.Localization.Strings.GetString("VIEW");
		}
	
		if (timeRemainingLabel != null)
		{
			// The countdown is filled right away so it does not show blank until the next Update.
			timeRemainingLabel.text = GetTimeRemainingLabel();
		}
	}

	/// <summary>
	/// Runs every frame while the dialog is active, so the countdown ticks down and is cleared once
	/// the sale ends.
	/// </summary>
	void Update()
	{
		if (timeRemainingLabel != null)
		{
			timeRemainingLabel.text = GetTimeRemainingLabel();
		}
	}

	string GetTimeRemainingLabel()
	{
		string label = null;

		// The sale end time is compared with StorageManager's clock, not the device clock. If the
		// result is zero or negative, the label is an empty string.
		TimeSpan remaining = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
		if (remaining > TimeSpan.Zero)
		{
			label = string.Format(Zenmetor.Localization.Strings.GetString("SALE ENDS IN: {0}"),StringUtils.GetTimeRemainingLabel(remaining));
		}
		else
		{
			label = string.Empty;
		}

		return label;
	}

	public void	CancelPressed()
	{
		if (controller)
			controller.Dismiss();
	}

	/// <summary>
	/// The checks run in the order draft pick, consumable, upgrade, uniform, 3-player pack. The
	/// first category that is set picks the screen, and the dialog is dismissed afterwards in every
	/// case.
	/// </summary>
	public void	ViewPressed()
	{
		if (_itemSale.DraftPick == true)
		{
			// When both kinds of draft pick are on sale, the regular draft pick screen wins. When
			// a draft pick sale has neither flag set, no screen opens but the dialog still closes.
			if (_bRegularDraftPicksOnSale == true)
			{
				ShellManager.Instance.DraftPicksPressed();
			}
			else if (_bPositionalDraftPicksOnSale == true)
			{
				ShellManager.Instance.ShowPositionDraftPicksDialog();
			}
		}
		else if (_itemSale.Consumable == true)
		{
			ShellManager.Instance.ConsumablesPressed();
		}
		else if (_itemSale.Upgrade == true)
		{
			ShellManager.Instance.StoreUpgradesPressed();
		}
		else if (_itemSale.Uniform == true)
		{
			ShellManager.Instance.StoreUniformsPressed();
		}
		else if (_itemSale.ThreePlayerPack == true)
		{
			ShellManager.Instance.ShowThreePlayerPacksDialog();
		}

		if (controller)
			controller.Dismiss();
	}
}
