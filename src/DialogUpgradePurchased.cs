/*
 * Fills in the dialog shown after an upgrade purchase and offers the next level of the same
 * upgrade. Set reads the owned level and the upgrade's configuration, then writes the labels. It
 * shows only the icon for the category and picks which buy buttons appear from the next level's
 * prices. Set must run before the button handlers, because BuyAgainHardAction and
 * BuyAgainSoftAction buy whatever category it stored. A successful repeat purchase asks
 * ShellManager for a new dialog for the same category and closes this one, so the new dialog runs
 * with the raised level.
 */
using UnityEngine;
using Zenmetor.Localization;
using System;

/// <summary>
/// Dialog that gets displayed to show the user what upgrade they purchased.
/// </summary>
public class DialogUpgradePurchased : UIDialog
{
	public UILabel _title;
	public UILabel _youGot;
	public UILabel _itemInfo;
	public UILabel _buyAgainFullButton;
	public UILabel _buyAgainTwoHalfButtons;
	public UILabel _fullButtonHardCurrencyCost;
	public UILabel _halfButtonHardCurrencyCost;
	public UILabel _halfButtonSoftCurrencyCost;

	public GameObject IconBaseCoach;
	public GameObject IconCatcherArm;
	public GameObject IconHittingCoach;
	public GameObject IconPitchingCoach;
	public GameObject IconInfieldHands;
	public GameObject IconOutfieldHands;
	public GameObject IconOutfieldArms;
	public GameObject IconPitchCalling;
	public GameObject IconTrainer;

	public GameObject BuyNextHardOnlyButton;
	public GameObject BuyNextHardHalfButton;
	public GameObject BuyNextSoftHalfButton;

	public GameObject OKButton;
	public GameObject CancelButton;

	/// <summary>
	/// Kept from Set so the buy-again handlers and OnPurchaseFinished know which upgrade to buy and
	/// show again.
	/// </summary>
	public EUpgradeCategory category;

	public void Set( 
		EUpgradeCategory category )
	{
		this.category = category;
		
		UpgradesOwned upgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
		
		Upgrade upgrade = upgrades.GetByCategory( category );
		// The level is read after the purchase, so it is the level just bought, and the buy-next
		// offer is one above it.
		int level = upgradesOwned.GetUpgradeLevel( category );

		if ( _title != null )
		{ 
			_title.text = Strings.GetString( "UPGRADE PURCHASED!" );
		}

		if ( _youGot != null )
		{
			_youGot.text = Strings.GetString( "You Got:" );
		}

		if ( _itemInfo != null )
		{
			string itemInfo = Strings.GetString( "{0} \n Level {1}" );
			// The localized template is filled and then the whole result is upper-cased, so the
			// template's word for level is capitalised too, and level 3 reads as LEVEL 3 after the
			// line break.
			_itemInfo.text = string.Format( itemInfo, Strings.GetString( upgrade.Name ), level ).ToUpper();
		}
	
		// Every icon is hidden first so that one left on by an earlier Set does not stay visible
		// beside the new one; the switch below then turns on only the matching icon.
		if( IconBaseCoach != null )
		{
			IconBaseCoach.SetActive( false );
		}
		if( IconCatcherArm != null )
		{
			IconCatcherArm.SetActive( false );
		}
		if( IconHittingCoach != null )
		{
			IconHittingCoach.SetActive( false );
		}
		if( IconPitchingCoach != null )
		{
			IconPitchingCoach.SetActive( false );
		}
		if( IconInfieldHands != null )
		{
			IconInfieldHands.SetActive( false );
		}
		if( IconOutfieldHands != null )
		{
			IconOutfieldHands.SetActive( false );
		}
		if( IconOutfieldArms != null )
		{
			IconOutfieldArms.SetActive( false );
		}
		if( IconPitchCalling != null )
		{
			IconPitchCalling.SetActive( false );
		}
		if( IconTrainer != null )
		{
			IconTrainer.SetActive( false );
		}

		// A category without a case here leaves all icons hidden.
		switch ( category )
		{
			case EUpgradeCategory.PitchingCoach:
			if( IconPitchingCoach != null )
			{
				IconPitchingCoach.SetActive( true );
			}
			break;
			case EUpgradeCategory.HittingCoach:
				if( IconHittingCoach != null )
				{
					IconHittingCoach.SetActive( true );
				}
				break;
		case EUpgradeCategory.BaseCoach:
			if( IconBaseCoach != null )
			{
				IconBaseCoach.SetActive( true );
			}
			break;
		case EUpgradeCategory.Trainer:
			if( IconTrainer != null )
			{
				IconTrainer.SetActive( true );
			}
			break;
		case EUpgradeCategory.PitchCalling:
			if( IconPitchCalling != null )
			{
				IconPitchCalling.SetActive( true );
			}
			break;
		case EUpgradeCategory.CatcherArm:
			if( IconCatcherArm != null )
			{
				IconCatcherArm.SetActive( true );
			}
			break;
		case EUpgradeCategory.InfieldHands:
			if( IconInfieldHands != null )
			{
				IconInfieldHands.SetActive( true );
			}
			break;
		case EUpgradeCategory.OutfieldHands:
			if( IconOutfieldHands != null )
			{
				IconOutfieldHands.SetActive( true );
			}
			break;
		case EUpgradeCategory.OutfieldArms:
			if( IconOutfieldArms != null )
			{
				IconOutfieldArms.SetActive( true );
			}
			break;
		}

		// Cancel is shown in both the buy-next layout and the max-level layout.
		if ( CancelButton != null )
		{
			CancelButton.SetActive( true );
		}

		int maxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();

		// Example: with level 3 and a max of 5, the dialog offers level 4; at level 5 it takes the
		// else branch, hides every buy button and shows OK.
		if( level < maxLevel )
		{
			int nextLevelNumber = level + 1;
			
			UpgradeCost nextLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel( nextLevelNumber );
			
			// A soft price above zero means the next level can be bought with either currency, so
			// the two half-width buttons are used; otherwise only the full-width hard-currency
			// button is shown.
			if( nextLevel.SoftCurrencyPrice > 0 )
			{
				if( BuyNextHardOnlyButton != null )
				{
					BuyNextHardOnlyButton.SetActive(false);
				}
				if( BuyNextHardHalfButton != null )
				{
					BuyNextHardHalfButton.SetActive(true);
				}
				if( BuyNextSoftHalfButton != null )
				{
					BuyNextSoftHalfButton.SetActive(true);
				}


				if ( _buyAgainTwoHalfButtons != null )
				{ 
					_buyAgainTwoHalfButtons.text = string.Format( Strings.GetString( "Buy Level {0} Now!" ), nextLevelNumber );
				}
				if ( _halfButtonHardCurrencyCost != null )
				{ 
					// The hard price comes from GetHardCurrencyPriceForUser, while the soft price
					// is the raw SoftCurrencyPrice value.
					_halfButtonHardCurrencyCost.text = nextLevel.GetHardCurrencyPriceForUser().ToString();
				}
				if ( _halfButtonSoftCurrencyCost != null )
				{ 
					_halfButtonSoftCurrencyCost.text = nextLevel.SoftCurrencyPrice.ToString();
				}


				// Labels of the hidden layout are blanked so text from an earlier Set is not left
				// on them.
				if ( _buyAgainFullButton != null )
				{ 
					_buyAgainFullButton.text = string.Empty;
				}
				if ( _fullButtonHardCurrencyCost != null )
				{ 
					_fullButtonHardCurrencyCost.text = string.Empty;
				}
			}
			else
			{
				if( BuyNextHardOnlyButton != null )
				{
					BuyNextHardOnlyButton.SetActive(true);
				}
				if( BuyNextHardHalfButton != null )
				{
					BuyNextHardHalfButton.SetActive(false);
				}
				if( BuyNextSoftHalfButton != null )
				{
					BuyNextSoftHalfButton.SetActive(false);
				}

				
				if ( _buyAgainFullButton != null )
				{ 
					_buyAgainFullButton.text = string.Format( Strings.GetString( "Buy Level {0} Now!" ), nextLevelNumber );
				}
				if ( _fullButtonHardCurrencyCost != null )
				{ 
					_fullButtonHardCurrencyCost.text = nextLevel.GetHardCurrencyPriceForUser().ToString();
				}
				
				
				if ( _buyAgainTwoHalfButtons != null )
				{ 
					_buyAgainTwoHalfButtons.text = string.Empty;
				}
				if ( _halfButtonHardCurrencyCost != null )
				{ 
					_halfButtonHardCurrencyCost.text = string.Empty;
				}
				if ( _halfButtonSoftCurrencyCost != null )
				{ 
					_halfButtonSoftCurrencyCost.text = string.Empty;
				}
			}

			// OK is hidden while a next level is on offer, so the user leaves through Cancel or a
			// purchase.
			if( OKButton != null )
			{
				OKButton.SetActive(false);
			}
		}
		else
		{
			if( BuyNextHardOnlyButton != null )
			{
				BuyNextHardOnlyButton.SetActive(false);
			}
			if( BuyNextHardHalfButton != null )
			{
				BuyNextHardHalfButton.SetActive(false);
			}
			if( BuyNextSoftHalfButton != null )
			{
				BuyNextSoftHalfButton.SetActive(false);
			}

			if( OKButton != null )
			{
				OKButton.SetActive(true);
			}
			
			if ( _buyAgainFullButton != null )
			{ 
				_buyAgainFullButton.text = string.Empty;
			}
			if ( _buyAgainTwoHalfButtons != null )
			{ 
				_buyAgainTwoHalfButtons.text = string.Empty;
			}
			if ( _halfButtonHardCurrencyCost != null )
			{ 
				_halfButtonHardCurrencyCost.text = string.Empty;
			}
			if ( _halfButtonSoftCurrencyCost != null )
			{ 
				_halfButtonSoftCurrencyCost.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Refreshes the menus before closing so they reflect the upgrade just bought.
	/// </summary>
	public void OKAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		ShellManager.Instance.RefreshMenusAfterUpgradePurchased();

		Close();
	}

	public void BuyAgainHardAction()
	{
		AppManager.Instance.StorageManager.PurchaseUpgrade( category, ECurrencyType.HARD, OnPurchaseFinished );
	}

	public void BuyAgainSoftAction()
	{
		AppManager.Instance.StorageManager.PurchaseUpgrade( category, ECurrencyType.SOFT, OnPurchaseFinished );
	}
	
	/// <summary>
	/// On failure nothing happens and this dialog stays open. On success a new dialog for the same
	/// category opens before this one closes, showing the raised level and the next offer.
	/// </summary>
	public void OnPurchaseFinished( bool success )
	{
		if ( success )
		{
			ShellManager.Instance.ShowUpgradePurchasedDialog( category );

			Close();
		}
	}
}
