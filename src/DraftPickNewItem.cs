/*
 * Fills one draft-pick store row from a DraftPick and the user's owned count, and sends its
 * buttons to popups. Set chooses buy mode when none of the pick is owned and open mode otherwise,
 * stores the pick and the mode in fields, turns on one category icon, and fills the labels and
 * button visuals for that mode. ClickAction and InfoAction read those fields, so Set must run
 * before either of them. Every path ends in the same player-availability check, which shows either
 * the draft-pick popup or a no-players popup.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DraftPickNewItem : MonoBehaviour  {

	public UILabel abbreviation;
	public UILabel name;
	public UILabel description;
	public UILabel price;

	public GameObject BuyButtonBlue;
	public GameObject BuyButtonGreen;
	public GameObject HardCurrencyIcon;
	public GameObject SoftCurrencyIcon;

	private DraftPick _dp;
	/// <summary>
	/// True when the user owns none of the current pick; Set writes it and ClickAction reads it to
	/// choose buying over opening.
	/// </summary>
	private bool buyMode = false;
	
	public Transform DraftPickLocation;
	public GameObject numberOnePickIcon;
	public GameObject firstRoundPickIcon;
	public GameObject secondRoundPickIcon;
	public GameObject lateRoundPickIcon;
	public GameObject positionalPickIcon;
	
	/// <summary>
	/// Returns true in open mode (at least one owned) and false in buy mode; each view object is
	/// optional and is skipped when unassigned.
	/// </summary>
	public bool Set(DraftPick dp)
	{
		int ownedCount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp);
		if(ownedCount == 0)
		{
			buyMode = true;
		}
		else
		{
			buyMode = false;
		}
		
		_dp = dp;
		if(name != null)
		{
			name.text = Strings.GetString(dp.Name).ToUpper();
		}
		if(abbreviation != null)
		{
			abbreviation.text = dp.Abbreviation;
		}
		
		// Set by whichever fixed-ID icon turns on; an ID that matches none of the four, or a row
		// with none of those icons assigned, falls through to the positional icon.
		bool pickMatchFound = false;
		
		if(numberOnePickIcon != null)
		{
			numberOnePickIcon.SetActive(dp.ID == "NumberOneDraftPick");
			if (numberOnePickIcon.activeSelf) 
			{
				pickMatchFound = true;
			}
		}
		if(firstRoundPickIcon != null)
		{
			firstRoundPickIcon.SetActive(dp.ID == "FirstRoundDraftPick");
			if (firstRoundPickIcon.activeSelf) 
			{
				pickMatchFound = true;
			}
		}
		if(secondRoundPickIcon != null)
		{
			secondRoundPickIcon.SetActive(dp.ID == "SecondRoundDraftPick");
			if (secondRoundPickIcon.activeSelf) 
			{
				pickMatchFound = true;
			}
		}
		if(lateRoundPickIcon != null)
		{	
			lateRoundPickIcon.SetActive(dp.ID == "LateRoundDraftPick");
			if (lateRoundPickIcon.activeSelf) 
			{
				pickMatchFound = true;
			}
		}
		if(positionalPickIcon != null)
		{
			// If no matches found, use the positional pick item
			positionalPickIcon.SetActive(!pickMatchFound);
		}
		
		if (buyMode)
		{
			if(description != null)
			{
				description.text = Strings.GetString(dp.Description);
			}
			if(price != null)
			{
				price.text = dp.GetPriceForUser().ToString();
			}
			// Any currency type other than SOFT is treated as hard and gets the green button with
			// the hard-currency icon.
			if(dp.PriceCurrencyType == ECurrencyType.SOFT)
			{
				if(BuyButtonBlue != null)
				{
					if(SoftCurrencyIcon != null)
					{
						SoftCurrencyIcon.SetActive(true);
					}
					BuyButtonBlue.SetActive(true);
				}
				if(BuyButtonGreen != null)
				{
					BuyButtonGreen.SetActive(false);
				}
			}
			else
			{
				if(BuyButtonGreen != null)
				{
					if(HardCurrencyIcon != null)
					{
						HardCurrencyIcon.SetActive(true);
					}
					BuyButtonGreen.SetActive(true);
				}
				if(BuyButtonBlue != null)
				{
					BuyButtonBlue.SetActive(false);
				}
			}
			return false;
		}
		else
		{
			// In open mode the price label shows an Open caption and the description shows the
			// owned count, e.g. 3 owned fills the localized "{0} Owned" format with 3; the blue
			// button is reused without its currency icon.
			if(price != null)
			{
				price.text = Strings.GetString("Open");
			}
			if(description != null)
			{
				description.text = string.Format(Strings.GetString("{0} Owned"), ownedCount);
			}
			if(BuyButtonBlue != null)
			{
				if(SoftCurrencyIcon != null)
				{
					SoftCurrencyIcon.SetActive(false);
				}
				BuyButtonBlue.SetActive(true);
			}
			if(BuyButtonGreen != null)
			{
				if(HardCurrencyIcon != null)
				{
					HardCurrencyIcon.SetActive(false);
				}
				BuyButtonGreen.SetActive(false);
			}
			return true;
		}
	}
	
	public void ClickAction()
	{
		if(buyMode)
		{
			OnDraftPickBuy(_dp);
		}
		else
		{
			OnDraftPickOpen(_dp);
		}
	}

	public void InfoAction()
	{
		OnDraftPickInfo(_dp);
	}

	/// <summary>
	/// Runs the same availability check as buying and opening, but passes false as the popup's
	/// second argument.
	/// </summary>
	private void OnDraftPickInfo(DraftPick dp)
	{
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
		{
			ShellManager.Instance.ShowDraftPickPopup(dp, false);
		}
		else
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup();
		}
	}
	
	/// <summary>
	/// When the user owns no draft picks at all, a draft-pick help flag on the user data is set
	/// before the popup opens.
	/// </summary>
	private void OnDraftPickBuy(DraftPick dp)
	{
		if (!AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks())
		{
			AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
		}
		
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
		{
			ShellManager.Instance.ShowDraftPickPopup(dp, true);
		}
		else
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup();
		}
	}
	
	/// <summary>
	/// Opens the same popup with the same argument as buying; only the help-flag step in
	/// OnDraftPickBuy differs.
	/// </summary>
	private void OnDraftPickOpen(DraftPick dp)
	{
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
		{
			ShellManager.Instance.ShowDraftPickPopup(dp, true);
		}
		else
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup();
		}
	}
}
