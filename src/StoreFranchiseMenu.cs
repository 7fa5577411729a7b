/*
 * Builds the franchise players store page: a header, a coin counter, the user's owned franchise
 * players, a slots row while free slots remain, then the players available to buy. Refresh
 * rebuilds the whole table, and the coin and slot rows are kept in fields so OnEnter can update
 * their counts without rebuilding. OnEnter also works out whether the user now has enough
 * franchise coins for the first configured player and rebuilds the list when that differs from the
 * previous entry. Buying through a free agent row adds the player to the roster, rebuilds the
 * table and saves the roster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class StoreFranchiseMenu : ShellMenu
{
    /// <summary>
    /// Replaced on each Refresh; OnEnter reads them to update the counts shown.
    /// </summary>
    private FranchiseCoinsItem coinsItem;
    private FranchiseSlotsInfo slotsItem;

    /// <summary>
    /// Whether the user could afford the first configured player at the last OnEnter; starts false,
    /// so the first entry with enough coins causes a rebuild.
    /// </summary>
    private bool menuShowingFranchisePlayerCoinsCurrently;
    /// <summary>
    /// Stays false until Init has built the table, then stays true, so OnEnter rebuilds only after
    /// Init has run.
    /// </summary>
    private bool checkIfMenusUsingWrongCurrency = false;

    public UIVTable table;

    public GameObject draftPicksHeaderPrefab;

	public GameObject freeAgentItemPrefab;
	public GameObject storePlayerPrefab;
	public GameObject ownedPlayerPrefab;
	public GameObject coinsCountPrefab;
    public GameObject slotsPrefab;
	public GameObject helpItem;

    public override void Init()
    {
        base.Init();
        table.Init();
        Refresh();

        checkIfMenusUsingWrongCurrency = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        if (coinsItem != null)
        {
	        coinsItem.UpdateCount();
        }

		if (slotsItem != null)
		{
			slotsItem.UpdateCount();
		}
		
		// Once the user has a franchise player the help indicator is hidden on entry.
		if (AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFranchisePlayer)
			RefreshHelpItem();
        //are we using the right currency to show these menu items?
        bool showFranchisePlayerCoins = false;
        if (AppManager.Instance.StorageManager.Configuration.FranchisePlayers.Items.Length > 0)
        {
            // The first configured player is looked up by its own ID and its coin price is used as
            // the threshold.
            FranchisePlayer lowestStarPlayer =
                AppManager.Instance.StorageManager.Configuration.FranchisePlayers.GetByID(
                    AppManager.Instance.StorageManager.Configuration.FranchisePlayers.Items[0].ID);
            int priceOfLowestStarPlayer = lowestStarPlayer.PriceCoins;

            ConsumablesOwned cons = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;

            // For example, with a price of 10 and 12 coins owned, the flag becomes true; with 9
            // coins owned it stays false.
            if (cons.HowManyOwned("Franchise Player Coin") >= priceOfLowestStarPlayer)
            {
                showFranchisePlayerCoins = true;
            }
        }

        // Rebuilds only when affordability changed since the last entry, such as the user going
        // from 9 to 12 coins.
        if (checkIfMenusUsingWrongCurrency && showFranchisePlayerCoins != menuShowingFranchisePlayerCoinsCurrently)
        {
            Refresh();
        }
        menuShowingFranchisePlayerCoinsCurrently = showFranchisePlayerCoins;
        checkIfMenusUsingWrongCurrency = true;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void Refresh()
    {
        table.Clear();
        table.SetScrollY(0.0f);

		RefreshHelpItem();

		AddHeader(Zenmetor.Localization.Strings.GetString("Franchise Players"));
		
		AddCoinsItem();

        FranchiseRosterData roster = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;

        FranchisePlayers franchisePlayers = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;

        for (int i = 0; i < roster.Players.Count; i++)
        {
            AddOwnedPlayer(roster.Players[i]);
        }

        // There is one hard currency cost per slot, so the slots row shows while the roster is
        // smaller than that array; with 2 owned and 3 costs it is shown.
        if (roster.Players.Count < franchisePlayers.HardCurrencyCost.Length)
        {
			AddSlotsItem();
        }

        AddHeader(Zenmetor.Localization.Strings.GetString("Available Players"));

        List<FranchisePlayer> storePlayers = franchisePlayers.GetFranchisePlayersToShowInStoreForThisUser();

        for (int i = 0; i < storePlayers.Count; i++)
        {
            // Only the first available player may carry the help indicator.
            AddStorePlayer(storePlayers[i], (i == 0));
        }	
    }

	private void RefreshHelpItem()
	{
		if (helpItem != null)
		{
			helpItem.SetActive(false);
		}
	}

	void AddHeader(string title)
	{
		GameObject go = (GameObject)Instantiate(draftPicksHeaderPrefab);
		if (go != null)
		{
			table.AddItem(go);			
			DraftPicksHeader draftPicksHeader = go.GetComponent<DraftPicksHeader>();			
			draftPicksHeader.Set(title);
			SetForwardEventsTarget(go, table.gameObject);
		}
	}

    void AddFreeAgentItem(string playerId)
    {
        GameObject go = (GameObject)Instantiate(freeAgentItemPrefab);
        if (go != null)
        {
	        FreeAgentNewItem freeAgentNewItem = go.GetComponent<FreeAgentNewItem>();
			if (freeAgentNewItem != null)
			{
				freeAgentNewItem.Set(playerId, AddFranchisePlayer);
	            table.AddItem(go);
	            SetForwardEventsTarget(go, table.gameObject);
			}	        
        }
    }


	void AddOwnedPlayer(FranchiseRosterPlayer player)
	{
		GameObject go = (GameObject)Instantiate(ownedPlayerPrefab);
		if( go != null )
		{
			FranchisePlayerItem franchisePlayerItem = go.GetComponent<FranchisePlayerItem>();
			if(franchisePlayerItem != null)
			{
				franchisePlayerItem.Set(player);
				table.AddItem(go);
				SetForwardEventsTarget( go, table.gameObject );
			}
		}
	}

	void AddStorePlayer(FranchisePlayer player, bool bMayDisplayHelpIndicator)
	{
		GameObject go = (GameObject)Instantiate(storePlayerPrefab);
		if( go != null )
		{
			FranchisePlayerItem franchisePlayerItem = go.GetComponent<FranchisePlayerItem>();
			if(franchisePlayerItem != null)
			{
				franchisePlayerItem.Set(player);
				table.AddItem(go);
				SetForwardEventsTarget( go, table.gameObject );
			}

			// The indicator is placed on this row only when the user needs franchise help and this
			// is the first store row; the shared indicator is reused by reparenting it and zeroing
			// its position.
			bool fpHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedFranchisePlayerHelp();
			if (fpHelp && bMayDisplayHelpIndicator)
			{
				if (helpItem == null)
				{
					helpItem = ShellManager.Instance.SetupHelpItem(franchisePlayerItem.HelpItemLocation);
				}
				else
				{
					helpItem.transform.parent = franchisePlayerItem.HelpItemLocation;
					helpItem.transform.localPosition = Vector3.zero;
				}
				helpItem.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Row callback: the player is appended to the roster, then the table is rebuilt so the new
    /// player shows, then the roster is saved.
    /// </summary>
    void AddFranchisePlayer(PlayerData player, ECurrencyType currency)
    {

        FranchiseRosterData roster = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
        roster.Players.Add(new FranchiseRosterPlayer(player.ID, 5));

        Refresh();

        AppManager.Instance.StorageManager.SaveUserAttribute(roster);
    }

	void AddCoinsItem()
    {
		GameObject go = (GameObject)Instantiate(coinsCountPrefab);
		if( go != null )
		{
			table.AddItem(go);
			SetForwardEventsTarget( go, table.gameObject );
			
			coinsItem = go.GetComponent<FranchiseCoinsItem>();
			
			if (coinsItem != null)
			{
				coinsItem.UpdateCount();
			}
		}
    }	
	
    void AddSlotsItem()
    {
        GameObject go = (GameObject)Instantiate(slotsPrefab);
        if (go != null)
        {
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);

            slotsItem = go.GetComponent<FranchiseSlotsInfo>();
            
            if (slotsItem != null)
            {
	            slotsItem.UpdateCount();
            }
        }
    }	
}
