/*
 * Builds the store's scrolling list of draft picks, trades, position drafts and free agents,
 * choosing the sections by displayType. Refresh clears the table and rebuilds every row from
 * configuration and user data. The Add* helpers each create one row and forward its events to the
 * table. A free agent purchase saves the chosen player and currency in fields, pays through
 * PurchasePlayerPack, then PlaceFreeAgentOnRoster reports analytics and OnDraftPickOpenComplete
 * shows the result using that saved player. A single help indicator is hidden on each refresh and
 * then moved onto the first draft pick row that asks for help.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class StoreDraftPicksMenu : ShellMenu
{
    /// <summary>
    /// Selects the sections Refresh builds: All shows both the draft pick and the free agent
    /// sections, and each other value shows only its own section.
    /// </summary>
    public enum EMenuDisplayType
    {
        All,
        DraftPicks,
        FreeAgents,
    };

    public EMenuDisplayType displayType;

    public GameObject draftPickNewItemPrefab;
    public GameObject freeAgentNewItemPrefab;

    public GameObject tradeNewItemPrefab;

    public GameObject playerPacksItemPrefab;

    public GameObject positionDraftItemPrefab;

    public GameObject draftPicksHeaderPrefab;

    public GameObject saleTopBracketPrefab;
    public GameObject saleBottomBracketPrefab;

    public UIVTable table;

    /// <summary>
    /// Set by OnFreeAgentItemClick and read later by the purchase callbacks, so these hold the
    /// purchase in progress between the click and the asynchronous result.
    /// </summary>
    private PlayerData _playerToBuy;
    private ECurrencyType _playerToBuyCurrencyType;
    private ERosterPositionType _rosterPos;

    /// <summary>
    /// One shared help indicator that is reparented between rows rather than created per row; it is
    /// null until the first draft pick row needs help.
    /// </summary>
    public GameObject helpItem;

    public override void Init()
    {
        base.Init();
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

    void Update()
    {
       
    }

    /// <summary>
    /// Rows are appended in the order they should appear, so the order of the blocks below is the
    /// on-screen order.
    /// </summary>
    public override void Refresh()
    {
        table.Clear();
        table.SetScrollY(0.0f);
        UserData userData = AppManager.Instance.StorageManager.UserData;
        UserTieredSpendingEventData userTieredSpendingEventData = userData.UserTieredSpendingData.GetVisibleForRightNow();

        if (userTieredSpendingEventData != null)
        {
            AddFanRewardsItem(userTieredSpendingEventData);
        }

        if (displayType == EMenuDisplayType.All || displayType == EMenuDisplayType.DraftPicks)
        {
            DraftPicks draftPicks = AppManager.Instance.StorageManager.Configuration.DraftPicks;
            int count = draftPicks.Items.Length;
            if (count > 0)
            {
                // The header appears only when at least one draft pick is configured.
                AddHeader(Zenmetor.Localization.Strings.GetString("DRAFT PICKS"));
            }

            if (helpItem != null)
            {
                // Hidden before the rows are rebuilt so it stays hidden unless AddDraftPickItem
                // places it on a new row.
                helpItem.SetActive(false);
            }

            // Passed through each AddDraftPickItem call, which returns false after placing the
            // indicator, so at most one row gets it.
            bool mayDisplayDraftPickHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedDraftPickHelp();

            ItemSale activeItemSale =
                AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();

            bool showSaleTopBracket = false;
            bool showSaleBottomBracket = false;

            // Sale brackets are tracked only when a sale covering draft picks is active; otherwise
            // both flags stay false, so activeItemSale is never read while null.
            if (activeItemSale != null && activeItemSale.DraftPick)
            {
                showSaleTopBracket = true;
            }

            // Sort indexes start at 1, so the loop runs 1..count inclusive; a missing index
            // returns null and is skipped.
            for (int i = 1; i <= count; i++)
            {
                DraftPick dp = draftPicks.GetBySortIndex(i);
                if (dp != null)
                {
                    //add the brackets
                    if (showSaleTopBracket)
                    {
                        if (dp.IsCurrentlyOnSale() &&
                            AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp) == 0)
                        {
                            AddSaleTopBracket(
                                string.Format(Zenmetor.Localization.Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"),
                                    activeItemSale.MaxPercentOff));

                            showSaleTopBracket = false;
                            showSaleBottomBracket = true;
                        }
                    }
                    else if (showSaleBottomBracket)
                    {
                        // The bottom bracket is added before the current pick, so a pick that ends
                        // the run is placed outside the brackets.
                        if (!dp.IsCurrentlyOnSale() ||
                            AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp) > 0)
                        {
                            AddSaleBottomBracket(activeItemSale.SaleEndDate);

                            // Re-arms the top bracket so a later run of on-sale picks gets its own
                            // pair.
                            showSaleTopBracket = true;
                            showSaleBottomBracket = false;
                        }
                    }

                    mayDisplayDraftPickHelp = AddDraftPickItem(dp, mayDisplayDraftPickHelp);
                }
            }

            // Closes a bracket still open when the last pick was on sale and unowned.
            if (showSaleBottomBracket)
            {
                AddSaleBottomBracket(activeItemSale.SaleEndDate);
                showSaleBottomBracket = false;
            }

            // Picks the tradeable pick with the highest TradeForPickEquivalentPlayerStarValue; the
            // strict comparison keeps the earliest pick on a tie, and nothing is shown when no
            // pick can be traded.
            DraftPick highestTradeForWorthDP = null;
            foreach (DraftPick dp in AppManager.Instance.StorageManager.Configuration.DraftPicks.Items)
            {
                if (AppManager.Instance.StoreManager.CanUserTradeForDraftPicks(dp))
                {
                    if (highestTradeForWorthDP == null)
                    {
                        highestTradeForWorthDP = dp;
                    }
                    else if (dp.TradeForPickEquivalentPlayerStarValue > highestTradeForWorthDP.TradeForPickEquivalentPlayerStarValue)
                    {
                        highestTradeForWorthDP = dp;
                    }
                }               
            }

            if (highestTradeForWorthDP != null)
            {
                AddHeader(Zenmetor.Localization.Strings.GetString("TRADES"));
                AddTradeForDraftPickItem(highestTradeForWorthDP);
            }

            AddPositionalDrafts();
        }

        if (displayType == EMenuDisplayType.All || displayType == EMenuDisplayType.FreeAgents)
        {
            List<string> freeAgentIds = AppManager.Instance.StoreManager.GetFreeAgentIds();
            // The header depends only on free agents; the player packs row below can still appear
            // when the list is empty.
            if (freeAgentIds.Count > 0)
            {
                AddHeader(Zenmetor.Localization.Strings.GetString("FREE AGENTS"));
            }

            if (AppManager.Instance.StorageManager.Configuration.PlayerPacks != null &&
                AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items != null &&
                AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items.Length > 0)
            {
                AddPlayerPacksItem();
            }

            foreach (string playerId in freeAgentIds)
            {
                AddFreeAgentItem(playerId);
            }
        }
    }

    /// <summary>
    /// Returns the updated help flag: it becomes false once this row shows the indicator, and
    /// otherwise is handed back unchanged for the next row.
    /// </summary>
    bool AddDraftPickItem(DraftPick dp, bool bMayDisplayDraftPickHelp)
    {
        bool mayDisplayDraftPickHelp = bMayDisplayDraftPickHelp;

        GameObject go = (GameObject) Instantiate(draftPickNewItemPrefab);
        if (go != null)
        {
            DraftPickNewItem draftPickNewItem = go.GetComponent<DraftPickNewItem>();
            // Set reports whether this row wants the help indicator; the indicator is placed only
            // if no earlier row has taken it.
            bool bHelpDisplayed = draftPickNewItem.Set(dp);
            if (bHelpDisplayed && bMayDisplayDraftPickHelp)
            {
                if (helpItem == null)
                {
                    helpItem = ShellManager.Instance.SetupHelpItem(draftPickNewItem.DraftPickLocation);
                }
                else
                {
                    helpItem.transform.parent = draftPickNewItem.DraftPickLocation;
                    // Zeroing the local position after reparenting puts the reused indicator at
                    // the new row's anchor instead of its old offset.
                    helpItem.transform.localPosition = Vector3.zero;
                }
                helpItem.SetActive(true);
                mayDisplayDraftPickHelp = false;
            }
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);
        }

        return mayDisplayDraftPickHelp;
    }

    void AddPositionalDrafts()
    {
        DraftPicks draftPicks = AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks;
        int count = draftPicks.Items.Length;

        // Unlike the draft picks header, this header is added even when no position-based picks
        // are configured.
        AddHeader(Zenmetor.Localization.Strings.GetString("DRAFT BY POSITION"));

        for (int i = 1; i <= count; i++)
        {
            DraftPick dp = draftPicks.GetBySortIndex(i);
            if (dp != null)
            {
                AddPositionalDraftPickItem(dp);
            }
        }
    }

    void AddPositionalDraftPickItem(DraftPick dp)
    {
        GameObject go = (GameObject) Instantiate(positionDraftItemPrefab);
        if (go != null)
        {
            PositionDraftItem positionDraftItem = go.GetComponent<PositionDraftItem>();
            // Only the draft pick is supplied; the other three arguments are passed as null.
            positionDraftItem.Set(dp, null, null, null);
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    void AddTradeForDraftPickItem(DraftPick dp)
    {
        GameObject go = (GameObject)Instantiate(tradeNewItemPrefab);
        if (go != null)
        {
            TradeNewItem tradeNewItem = go.GetComponent<TradeNewItem>();
            // The trade row gets the current number of inactive players and OnDraftPickTradeFor as
            // its click handler.
            tradeNewItem.Set(dp, OnDraftPickTradeFor, AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count);
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    void AddPlayerPacksItem()
    {
        GameObject go = (GameObject) Instantiate(playerPacksItemPrefab);
        if (go != null)
        {
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);
            // The true argument also finds inactive children; every button is pointed at this menu
            // so its messages reach handlers here, such as ThreePlayerSetsInfoPressed.
            UIButtonMessageWithParam[] items = go.GetComponentsInChildren<UIButtonMessageWithParam>(true);
            for (int i = 0; i < items.Length; ++i)
            {
                items[i].target = gameObject;
            }
        }
    }

    /// <summary>
    /// Opens the draft pick popup only when the store reports players available for this pick,
    /// otherwise shows the no-players popup.
    /// </summary>
    void OnDraftPickOpen(DraftPick dp)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
        {
            parent.ShowDraftPickPopup(dp, true);
        }
        else
        {
            parent.ShowNoPlayersAvailablePopup();
        }
    }

    public void OnDraftPickTradeFor(DraftPick dp)
    {
        //cheat, when you click on a "trade-for-draft-pick" item, you get ALL inactive real players back,
        //though the UI doesn't currently state that.  This is to essentially duplicate the previous
        //code flow that worked so the new free agent purchasing flow doesn't muck it up.
        int playerCountBefore = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count;
        // Removes from the end backward so each RemoveAt index stays valid as the list shrinks.
        for (int i = playerCountBefore - 1; i >= 0; --i)
        {
            AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.RemoveAt(i);
        }
        AppManager.Instance.StorageManager.UserData.UpdateStatsToRemoveOldPlayers();

        // The pick is added to the owned picks before OnDraftPickOpen, so the popup opens a pick
        // the user already holds.
        AppManager.Instance.StorageManager.AddDraftPickToOwned(dp, null);

        OnDraftPickOpen(dp);
    }

    /// <summary>
    /// Hides the network progress and updates menus whatever the result; the acquired dialog uses
    /// the player saved by OnFreeAgentItemClick.
    /// </summary>
    public void OnDraftPickOpenComplete(bool success)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        ShellManager.Instance.UpdateMenusAfterPlayerBought();
        if (success)
        {
            ShellManager.Instance.ShowDialogPlayerAcquired(_playerToBuy.ID, OnNotificationClose);
        }
    }

    public void OnNotificationClose(bool success)
    {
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

    void AddSaleTopBracket(string strText)
    {
        GameObject go = (GameObject)Instantiate(saleTopBracketPrefab);
        if (go != null)
        {
            table.AddItem(go);
            SaleTopItem saleTopItem = go.GetComponent<SaleTopItem>();
            saleTopItem.Set(strText);
            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    void AddSaleBottomBracket(DateTime saleEndDateTime)
    {
        GameObject go = (GameObject)Instantiate(saleBottomBracketPrefab);
        if (go != null)
        {
            table.AddItem(go);
            SaleBottomItem saleBottomItem = go.GetComponent<SaleBottomItem>();
            saleBottomItem.Set(saleEndDateTime);
            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    void AddFreeAgentItem(string playerId)
    {
        GameObject go = (GameObject)Instantiate(freeAgentNewItemPrefab);
        if (go != null)
        {
            FreeAgentNewItem freeAgentNewItem = go.GetComponent<FreeAgentNewItem>();
            if (freeAgentNewItem != null)
            {
                freeAgentNewItem.Set(playerId, OnFreeAgentItemClick);
                table.AddItem(go);
                SetForwardEventsTarget(go, table.gameObject);
            }
        }
    }

    /// <summary>
    /// Only one price is charged: for HARD the soft amount is 0, otherwise the hard amount is 0.
    /// For example, with a hard price of 50 and a soft price of 2000, a HARD purchase passes soft 0
    /// and hard 50.
    /// </summary>
    public void OnFreeAgentItemClick(PlayerData player, ECurrencyType type)
    {
        Debug.Log("Buying Free Agent");

        _playerToBuy = player;
        _playerToBuyCurrencyType = type;

        FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(player);

        List<PlayerData> players = new List<PlayerData>();
        players.Add(_playerToBuy);

        if (type == ECurrencyType.HARD)
            AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, 0, cost.HardCurrencyPrice, PlaceFreeAgentOnRoster);
        else
            AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, cost.SoftCurrencyPrice, 0, PlaceFreeAgentOnRoster);
    }

    /// <summary>
    /// The row comes from the parent menu; it is initialized with the event data only if it carries
    /// a TieredSpenderItem.
    /// </summary>
    void AddFanRewardsItem(UserTieredSpendingEventData utsed)
    {
        GameObject go = parent.CreateFullFanRewardsItem();
        if (go != null)
        {
            table.AddItem(go);
            SetForwardEventsTarget(go, table.gameObject);

            TieredSpenderItem tieredSpenderItem = go.GetComponent<TieredSpenderItem>();
            if (tieredSpenderItem != null)
            {
                tieredSpenderItem.Init(utsed);
            }
        }
    }

    /// <summary>
    /// Callback from PurchasePlayerPack; analytics are reported only on success, but the completion
    /// step runs in both cases.
    /// </summary>
    public void PlaceFreeAgentOnRoster(bool bSuccess)
    {
        if (bSuccess)
        {
            bool bCurrencyIsHard;
            // The cost is looked up again here, and the price is chosen by the currency type saved
            // at click time.
            FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(_playerToBuy);
            int currencyAmount;
            if (_playerToBuyCurrencyType == ECurrencyType.HARD)
            {
                bCurrencyIsHard = true;
                currencyAmount = cost.HardCurrencyPrice;
            }
            else
            {
                bCurrencyIsHard = false;
                currencyAmount = cost.SoftCurrencyPrice;
            }

            // report the currency spent
            string itemId = string.Format("{0} Stars", cost.Stars);
            // The item id comes from the star count, so a 3-star player is reported as "3 Stars".
            GameAnalytics.ReportCurrencySpentOnAnItem(bCurrencyIsHard, currencyAmount, itemId, "Free Agent");
        }

        OnDraftPickOpenComplete(bSuccess);
    }


    public void ThreePlayerSetsInfoPressed()
    {

        parent.ShowThreePlayerPacksDialog();
    }
}
