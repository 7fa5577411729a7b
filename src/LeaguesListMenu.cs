/*
 * Shows the leagues the user may join and handles paying to join them. Refresh walks every
 * configured league and keeps those that match leagueCategory and are allowed for the user's
 * division rank. Each kept league gets a LeagueItem row set from its type ID, and that ID is also
 * the payload of the row's buttons. The join handlers look the config up again and check the fee
 * and balance, then call either JoinLeague or the not-enough-currency dialog. The metric fields
 * are written just before JoinLeague and read in JoinLeagueCallback, so they hold the most recent
 * join attempt.
 */
using System;
using UnityEngine;

public class LeaguesListMenu : ShellMenu 
{
	/// <summary>
	/// Null or empty shows every category; otherwise a league is kept only when its Category equals
	/// this string exactly, using string.Equals, which is ordinal and case-sensitive.
	/// </summary>
	public string leagueCategory;
	public UIVTable table;
	public GameObject headerPrefab;
	public GameObject leagueItemPrefab;

	//*** Private members
	//used to report currency spent metrics
	ECurrencyType _currencyTypeUserPaidForMetric;
	int _iEntryFeePaidForMetric;
	string _leagueNameForMetric;

	public override void Init()
	{
		base.Init();

		//initialize the table
		table.Init();

		Refresh();
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public override void Refresh()
	{
		base.Refresh();

		table.Clear();
		
		LeagueConfigs leagueConfigs = AppManager.Instance.StorageManager.Configuration.LeagueConfigs;

		for (int i = 0; i < leagueConfigs.Leagues.Count; i++)
		{
			if(string.IsNullOrEmpty(leagueCategory) || leagueCategory.Equals(leagueConfigs.Leagues[i].Category))
			{
				// A league stays listed while the user's DivisionRank is at most its
				// MaxProgressionDivisionAllowed, so rank 3 shows a league with limit 5 but hides
				// one with limit 2.
				if(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank <= leagueConfigs.Leagues[i].MaxProgressionDivisionAllowed)
				{
					AddLeagueItem(leagueConfigs.Leagues[i].ID);
				}
			}
		}
	}

	private void AddLeagueItem(string leagueTypeID)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(leagueItemPrefab);
		if (obj != null)
		{
			table.AddItem(obj, leagueTypeID);
			
			LeagueItem item = obj.GetComponent<LeagueItem>();
			if(item != null)
			{
				item.Set(leagueTypeID);
			}

			//set the buttons forward events and message targets
			SetForwardEventsTarget(obj, table.gameObject);
			ShellMenu.SetButtonMessageTarget(obj, this.gameObject, leagueTypeID);
		}
	}

	private void JoinSoftPressed(object leagueType)
	{
		string leagueTypeId = (string)leagueType;
		
		if(!string.IsNullOrEmpty(leagueTypeId))
		{
			Debug.Log("JOIN SOFT " + leagueType);
			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueTypeId);

			// A zero soft fee makes this press do nothing, so a soft join is possible only for
			// leagues that set a positive soft fee; the hard path has the same rule.
			if(leagueConfig != null && leagueConfig.EntryFeeSoftCurrency > 0)
			{
				//verify that the user has enough currency to join this league
				if(AppManager.Instance.StorageManager.UserData.SoftCurrency >= leagueConfig.EntryFeeSoftCurrency)
				{
					//randomly determine the user's bucket
					string bucketId = LeagueData.GetBucketForUser();
					
					//remember these for reporting metrics
					_currencyTypeUserPaidForMetric = ECurrencyType.SOFT;
					_iEntryFeePaidForMetric = leagueConfig.EntryFeeSoftCurrency;
					_leagueNameForMetric = leagueConfig.Name;

					//join the league				
					AppManager.Instance.StorageManager.JoinLeague(leagueTypeId, ECurrencyType.SOFT, bucketId, JoinLeagueCallback);
				}
                else
                {
                        // Passes false here, where the hard path passes true, with ShowStoreSoft
                        // as the follow-up that opens the soft-currency purchase dialog.
                        ShellManager.Instance.ShowNotEnoughCurrencyDialog(false, ShowStoreSoft);
                }
			}
		}
	}

	private void JoinHardPressed(object leagueType)
	{
		string leagueTypeId = (string)leagueType;
		
		if(!string.IsNullOrEmpty(leagueTypeId))
		{
			Debug.Log("JOIN HARD " + leagueType);
			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueTypeId);
			
			if(leagueConfig != null && leagueConfig.EntryFeeHardCurrency > 0)
			{
				//verify that the user has enough currency to join this league
				if(AppManager.Instance.StorageManager.UserData.HardCurrency >= leagueConfig.EntryFeeHardCurrency)
				{
					//randomly determine the user's bucket
					string bucketId = LeagueData.GetBucketForUser();
					
					//remember these for reporting metrics
					_currencyTypeUserPaidForMetric = ECurrencyType.HARD;
					_iEntryFeePaidForMetric = leagueConfig.EntryFeeHardCurrency;
					_leagueNameForMetric = leagueConfig.Name;
					
					//join the league				
					AppManager.Instance.StorageManager.JoinLeague(leagueTypeId, ECurrencyType.HARD, bucketId, JoinLeagueCallback);
				}
                else
                {
                    // Hard currency
                    if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
                    {
                        // The placement ad is shown before the dialog only when HasMonetizedCount
                        // is zero or the build is a debug build.
                        AAds_Wrapper.Instance.ShowPlacementAd("insufficient_funds_hc");
                    }
                        ShellManager.Instance.ShowNotEnoughCurrencyDialog(true, ShowStoreHard);
                }
			}
		}
	}

    /// <summary>
    /// The success flag is ignored, so the store dialog opens whatever value arrives.
    /// </summary>
    void ShowStoreSoft(bool success)
    {
        ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, null);
    }

    void ShowStoreHard(bool success)
    {
        ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, null);
    }

	/// <summary>
	/// A failed join changes nothing on screen. On success, the menus are rebuilt for the new
	/// league list, the user is taken to their leagues, and the spend is reported from the stored
	/// metric fields.
	/// </summary>
	public void JoinLeagueCallback(bool bSuccess)
	{
		//return to the current league menu
		if(bSuccess)
		{
            ShellManager.Instance.UpdateMenusAfterLeaguesListChange();
            ShellManager.Instance.CompeteLeaguesPressed();

			// The first argument is true only for hard-currency joins, so a soft join reports
			// false.
			GameAnalytics.ReportCurrencySpentOnAnItem(_currencyTypeUserPaidForMetric == ECurrencyType.HARD, 
			                                          _iEntryFeePaidForMetric, 
			                                          _leagueNameForMetric, 
			                                          "League");
		}
	}
}
