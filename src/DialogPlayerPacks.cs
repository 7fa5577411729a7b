/*
 * Shows one player pack at a time from the configured pack list, lets the user step left or right
 * through packs that still have players available and match a category filter, and buys the shown
 * pack. Init builds the filter popup and shows the pack at the static CurrentItemIndex. The scroll
 * methods and the filter handler move that index and call UpdateCurrentItem, which also drives the
 * sale banners that Update keeps counting down. BuyPressed splits the pack into players and draft
 * picks; BuyComplete then advances to the next pack and shows one acquisition popup per bought
 * player in turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogPlayerPacks : UIDialog
{
    public UILabel DialogTitleLabel;
    public PlayerPackItem PlayerPackItem;
    public UIPopupList FilterList;
    /// <summary>
    /// Queue of players from the last purchase: BuyPressed fills it, ShowNextPlayerPopup takes from
    /// the front, and a failed purchase empties it.
    /// </summary>
    private List<PlayerData> playersToBuy = new List<PlayerData>();
    /// <summary>
    /// Static, so the shown pack position is kept across dialog instances; Init does not reset it.
    /// </summary>
    public static int CurrentItemIndex;
    private PlayerPacks packs;
    /// <summary>
    /// Selected SortCategory; null or empty means no filter.
    /// </summary>
    private string currentPackType = null;
    /// <summary>
    /// Distinct SortCategory values in first-seen pack order; entry k of FilterList.items after the
    /// leading 'All' maps to filters[k - 1].
    /// </summary>
    private List<string> filters = new List<string>();

    //Sales routines setup
    public GameObject saleLeft;
    public GameObject saleRight;
    public UILabel saleLeftLabel;
    public UILabel saleRightLabel;
    /// <summary>
    /// Set by UpdateCurrentItem from the active sale and read by GetTimeRemainingLabel for the
    /// countdown.
    /// </summary>
    private DateTime _saleEndTime;
    /// <summary>
    /// Remembered at purchase time so BuyComplete reports the pack that was bought, whatever
    /// CurrentItemIndex holds by then.
    /// </summary>
    private PlayerPack _playerPackBeingPurchased;

    public void Init()
    {
        packs = AppManager.Instance.StorageManager.Configuration.PlayerPacks;

        filters.Clear();
        // 'All' is added first so that popup index 0 means no filter, which
        // OnFilterSelectionChanged relies on.
        FilterList.items.Add(Zenmetor.Localization.Strings.GetString("All"));
        foreach (PlayerPack p in packs.Items)
        {
            if (!filters.Contains(p.SortCategory))
            {
                filters.Add(p.SortCategory);
            }
        }
        for (int i = 0; i < filters.Count; i++)
        {
            FilterList.items.Add(Zenmetor.Localization.Strings.GetString(filters[i]));
        }

        // Start unfiltered; the pack shown is whatever CurrentItemIndex already holds, with no
        // availability check.
        currentPackType = null;
        UpdateCurrentItem();
    }

    private void UpdateCurrentItem()
    {
        PlayerPackItem.Set(packs.Items[CurrentItemIndex]);

        //Process Sale routines
        if (packs.Items[CurrentItemIndex].IsCurrentlyOnSale())
        {
            // Banner text and end time come from the sale active right now, not from the pack
            // itself.
            ItemSale itemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
            _saleEndTime = itemSale.SaleEndDate;

            if (saleLeft != null)
            {
                saleLeft.SetActive(true);
                if (saleLeftLabel != null)
                {
                    saleLeftLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("PLAYER PACK SALE! UP TO {0}% OFF!"), itemSale.MaxPercentOff);
                }
            }

            if (saleRight != null)
            {
                saleRight.SetActive(true);
                if (saleRightLabel != null)
                {
                    saleRightLabel.text = GetTimeRemainingLabel();
                }
            }
        }
        else
        {
            if (saleLeft != null)
            {
                saleLeft.SetActive(false);
            }
            if (saleRight != null)
            {
                saleRight.SetActive(false);
            }
        }
    }

    private void BuyPressed()
    {
        playersToBuy.Clear();
        List<DraftPick> picksToBuy = new List<DraftPick>();

        //Show extra Players window
        Configuration config = AppManager.Instance.StorageManager.Configuration;
        UserData userData = AppManager.Instance.StorageManager.UserData;
        StoreManager storeManager = AppManager.Instance.StoreManager;
        PlayerPack currentPack = packs.Items[CurrentItemIndex];
        // Each slot yields one item: an unowned player is bought, an owned player with an unowned
        // replacement buys the replacement, otherwise the slot's draft pick is bought. Example:
        // slot one owned with no replacement gives a pick, slot two unowned gives that player,
        // slot three owned with an unowned replacement gives the replacement.
        for (int i = 0; i < currentPack.Players.Length; i++)
        {
            if (userData.IsPlayerOwned(currentPack.Players[i].PlayerID, false))
            {
                if (string.IsNullOrEmpty(currentPack.Players[i].ReplacementPlayerID) || userData.IsPlayerOwned(currentPack.Players[i].ReplacementPlayerID, false))
                {
                    DraftPick pick = AppManager.Instance.StorageManager.Configuration.GetDraftPick(currentPack.Players[i].DraftPickID);
                    picksToBuy.Add(pick);
                }
                else
                {
                    PlayerData p = AppManager.Instance.StorageManager.PlayerDataList.getByID(currentPack.Players[i].ReplacementPlayerID);
                    playersToBuy.Add(p);
                }
            }
            else
            {
                PlayerData p = AppManager.Instance.StorageManager.PlayerDataList.getByID(currentPack.Players[i].PlayerID);
                playersToBuy.Add(p);
            }
        }

        _playerPackBeingPurchased = currentPack;

        // Players and picks go together with the pack's hard-currency price for this user;
        // BuyComplete receives the result.
        AppManager.Instance.StorageManager.PurchasePlayerPack(playersToBuy, picksToBuy, null, 0, currentPack.GetHardCurrencyPriceForUser(), BuyComplete);
    }

    private void BuyComplete(bool success)
    {
        if (success)
        {
            //Track how much certain players are bought for
            if (_playerPackBeingPurchased != null)
            {                
                // The first argument is true when the pack had a nonzero hard-currency price.
                GameAnalytics.ReportCurrencySpentOnAnItem(_playerPackBeingPurchased.GetHardCurrencyPriceForUser() > 0, _playerPackBeingPurchased.GetHardCurrencyPriceForUser(), _playerPackBeingPurchased.Name, "3-Player Pack");
            }
            
            ShellManager.Instance.UpdateMenusAfterPlayerBought();
            // Moves off the bought pack to the next one with players still available before the
            // popups start.
            DoScrollRight();
            ShowNextPlayerPopup(false);
        }
        else
        {
            // Drops the queued players so no popups are shown for this attempt and the next
            // purchase starts empty.
            playersToBuy.Clear();
        }
    }

    /// <summary>
    /// Shows the first queued player and passes itself as the dialog's callback, so each dismissal
    /// shows the next one until the queue is empty; the bool argument is ignored.
    /// </summary>
    void ShowNextPlayerPopup(bool unused)
    {
        if (playersToBuy.Count > 0)
        {
            ERosterPositionType roster = AppManager.Instance.StorageManager.UserData.RosterData.GetPosition(playersToBuy[0].ID);
            ShellManager.Instance.ShowDialogPlayerAcquired(playersToBuy[0].ID, ShowNextPlayerPopup);

            // Removing after the show call keeps index 0 valid for both uses above.
            playersToBuy.RemoveAt(0);
        }
    }

    void DoScrollRight()
    {
        StoreManager sm = AppManager.Instance.StoreManager;

        // Stop marker: reaching it again means a full lap found nothing.
        int firstIndex = CurrentItemIndex;

        // The starting pack is tested last. Example with 4 packs at index 1: indexes 2, 3, 0, 1
        // are tried in that order.
        do
        {
            CurrentItemIndex++;
            if (CurrentItemIndex >= packs.Items.Length)
            {
                CurrentItemIndex = 0;
            }

            if (sm.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex])
                && (string.IsNullOrEmpty(currentPackType) || packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
            {
                break;
            }

            // A failed lap with a filter clears the filter and sets the popup to 'All', then laps
            // again unfiltered; a failed lap without a filter closes the dialog and skips
            // UpdateCurrentItem.
            if (CurrentItemIndex == firstIndex)
            {
                if (!string.IsNullOrEmpty(currentPackType))
                {
                    currentPackType = null;
                    FilterList.selection = Zenmetor.Localization.Strings.GetString("All");
                }
                else
                {
                    NoPlayersAvailable();
                    return;
                }
            }
        }
        while (true);

        UpdateCurrentItem();
    }


    /// <summary>
    /// Mirror of DoScrollRight walking downward and wrapping to the last pack; on a failed filtered
    /// lap it clears the filter but leaves the popup selection unchanged.
    /// </summary>
    void DoScrollLeft()
    {
        StoreManager sm = AppManager.Instance.StoreManager;

        int firstIndex = CurrentItemIndex;

        do
        {
            CurrentItemIndex--;
            if (CurrentItemIndex < 0)
            {
                CurrentItemIndex = packs.Items.Length - 1;
            }

            if (sm.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex])
                && (string.IsNullOrEmpty(currentPackType) || packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
            {
                break;
            }

            if (CurrentItemIndex == firstIndex)
            {
                if (!string.IsNullOrEmpty(currentPackType))
                {
                    currentPackType = null;
                }
                else
                {
                    NoPlayersAvailable();
                    return;
                }
            }
        }
        while (true);

        UpdateCurrentItem();
    }

    void OnFilterSelectionChanged(string item)
    {
        // Index 0 is 'All'; any other index maps to filters[index - 1] because of the order Init
        // built the popup in.
        int index = FilterList.items.IndexOf(item);

        switch (index)
        {
            case 0:
            {
                currentPackType = null;
                break;
            }
            default:
            {
                currentPackType = filters[index - 1];
                break;
            }
        }

        StoreManager sm = AppManager.Instance.StoreManager;
        // Only moves if the pack now shown has no available players or fails the new filter;
        // otherwise it stays in place.
        if (!sm.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex]) || (!string.IsNullOrEmpty(currentPackType) && !packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
        {
            DoScrollRight();
        }

        AppManager.Instance.GameSoundManager.PlayUIClick();

        UpdateCurrentItem();
    }

    void NoPlayersAvailable()
    {
        ShellManager.Instance.ShowNoPacksAvailablePopup();
        Close();
    }

    public void ScrollRightPressed()
    {
        lastScrollTime = Time.time;
        DoScrollRight();
    }

    public void ScrollLeftPressed()
    {
        lastScrollTime = Time.time;
        DoScrollLeft();
    }

    private string GetTimeRemainingLabel()
    {
        string saleTimeString = null;

        // Remaining time is measured against the storage manager's clock; zero or negative gives
        // an empty label. Example: 90 minutes before the end passes a 01:30:00 span to be
        // formatted.
        TimeSpan diff = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
        if (diff > TimeSpan.Zero)
        {
            saleTimeString = string.Format(Zenmetor.Localization.Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(diff));
        }
        else
        {
            saleTimeString = string.Empty;
        }

        return saleTimeString;
    }

    private float lastScrollTime;
    public void Update()
    {
        // Runs only while the right banner is shown: the countdown is refreshed every frame, and
        // once no sale is active the pack is re-evaluated so the banners can be hidden.
        if (saleRight != null && saleRight.activeSelf)
        {
            if (saleRightLabel != null)
            {
                saleRightLabel.text = GetTimeRemainingLabel();
            }

            ItemSale itemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
            if (itemSale == null)
            {
                //end of sale
                UpdateCurrentItem();
                return;
            }
        }
    }

}
