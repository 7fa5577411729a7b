/*
 * Keeps the top bar in step with stored user data on every frame once storage is Ready: currency
 * balances, the current section name in upper case and one help marker on the menu navigation
 * button. The marker is shown only when a pending help step matches the current section and the
 * secondary menu is on. Both buy methods gate on ProposeClick, report the click to analytics, play
 * a slide sound and open the purchase dialog in hard currency mode.
 */
using System;
using Labs.WSA.Data;
using UnityEngine;

public class CommonHeader : ShellMenu
{
	public UILabel SoftCurrency;
	public UILabel HardCurrency;
	public UILabel SectionName;
	public Transform MenuNavButtonHelpLocation;

	GameObject helpItem;

	void Update()
	{
		if(AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
		{
			UserData userData = AppManager.Instance.StorageManager.UserData;

			if(userData != null)
			{
				if(SoftCurrency != null)
				{
					SoftCurrency.text = userData.SoftCurrency.ToString();
				}
				if(HardCurrency != null)
				{
					HardCurrency.text = userData.HardCurrency.ToString();
				}
				if(SectionName != null && ShellManager.Instance.SectionName != null)
				{
					SectionName.text = ShellManager.Instance.SectionName.ToUpper();
				}
			}
			// The marker is created once, here rather than in Init, on the first frame that
			// storage is Ready.
			if(helpItem == null)
			{
				helpItem = ShellManager.Instance.SetupHelpItem(MenuNavButtonHelpLocation);
			}

			// Null data only skips the currency labels above, but the help checks below need it,
			// so the frame stops here.
			if(userData == null)
				return;

			//store help icon on hamburger menu
			//draft-a-player help
			bool mustPerformDraftPickHelp = userData.DoesUserNeedDraftPickHelp();
			//franchise player help
			bool mustPerformFranchisePlayerHelp = userData.DoesUserNeedFranchisePlayerHelp();
			//change user name
			bool mustPerformChangeNameHelp = userData.DoesUserNeedChangeNameHelp();
			//collect achievements help
			bool mustPerformCollectAchievementsHelp = userData.DoesUserNeedCollectAchievementsHelp();
			//bonus game help
			bool mustPerformBonusGameHelp = userData.DoesUserNeedBonusGameHelp();
			// Conditions are checked in priority order against the section. For example,
			// bonus-game help shows the marker only in Store with the secondary menu on, while
			// achievements help applies in any section except Stats. In every other case the
			// marker is hidden.
			if(mustPerformBonusGameHelp && ShellManager.Instance.SectionName == "Store" && ShellManager.Instance.SecondaryMenuOn)
			{
				if(helpItem != null)
					helpItem.SetActive(true);
			}
			else if((mustPerformDraftPickHelp || mustPerformFranchisePlayerHelp) && ShellManager.Instance.SectionName == "Games" && ShellManager.Instance.SecondaryMenuOn)
			{
				if(helpItem != null)
					helpItem.SetActive(true);
			}
			else if(mustPerformChangeNameHelp && ShellManager.Instance.SectionName == "Games" && ShellManager.Instance.SecondaryMenuOn)
			{
				if(helpItem != null)
					helpItem.SetActive(true);
			}
			else if( mustPerformCollectAchievementsHelp && ShellManager.Instance.SectionName != "Stats" && ShellManager.Instance.SecondaryMenuOn)
			{
				if(helpItem != null)
					helpItem.SetActive(true);
			}
			else
			{
				if(helpItem != null)
					helpItem.SetActive(false);
			}
		}
	}

	public void BuyHardCurrency()
	{
		if( ShellManager.Instance.ProposeClick( gameObject.collider ) == false )
			return;
		
		GameAnalytics.ReportAddCurrencyButtonClicked();
		AppManager.Instance.GameSoundManager.PlayUISlide();
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
	}	
	
	public void BuySoftCurrency()
	{
		if( ShellManager.Instance.ProposeClick( gameObject.collider ) == false )
			return;
		
		GameAnalytics.ReportAddCurrencyButtonClicked();
		AppManager.Instance.GameSoundManager.PlayUISlide();
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
	}
}
