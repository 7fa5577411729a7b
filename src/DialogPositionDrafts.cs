/*
 * Lists the position-based draft picks in sort order in a scrolling table under a header, and
 * wraps runs of picks that are on sale and not yet owned between sale top and bottom brackets.
 * Refresh rebuilds the whole table; Init prepares the table once and calls it, and Update calls it
 * again when the active sale ends. Choosing any pick only closes the dialog.
 */
using System;
using UnityEngine;

public class DialogPositionDrafts : UIDialog
{
    public UILabel labelTitle;
    public GameObject cancelButton;
    public UIVTable table;
    public GameObject draftPicksHeaderPrefab;
    public GameObject positionDraftItemPrefab;
    public GameObject saleTopBracketPrefab;
    public GameObject saleBottomBracketPrefab;

    private DraftPick _draftPickToBuy;
    /// <summary>
    /// True when any sale was active at the last Refresh; Update polls only while it is set.
    /// </summary>
    private bool _bSaleCurrent = false;

    public void Init()
    {
        table.Init();
        Refresh();
    }

    public void Refresh()
    {
        table.Clear();
        table.SetScrollY(0);//Refreshing means we need to kill the last known location so we don't end up "scrolled" all the way down to the last item

        DraftPicks positionalDraftPicks = AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks;
        int numPicks = positionalDraftPicks.Items.Length;

        if (labelTitle != null)
        {
            labelTitle.text = Zenmetor.Localization.Strings.GetString("DRAFT BY POSITION");
        }

        if (cancelButton != null)
        {
            cancelButton.SetActive(true);
        }

        // The header is only added when there is at least one pick.
        if (numPicks > 0)
            AddDraftPickHeader(Zenmetor.Localization.Strings.GetString("AVAILABLE POSITIONS"));

        // Bracket state: top pending while waiting for the first qualifying pick, bottom pending
        // while a bracketed run is open.
        bool bAddTopBracketPending = false;
        bool bAddBottomBracketPending = false;
        //Do we need to do a sale
        ItemSale ids = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        _bSaleCurrent = false;
        if (ids != null)
        {
            _bSaleCurrent = true;
            // Brackets only appear when the active sale covers draft picks; any other sale still
            // sets _bSaleCurrent.
            if (ids.DraftPick)
            {
                bAddTopBracketPending = true;
            }
        }

        // Assumes sort indexes run from 1 to the pick count; an index with no pick is skipped.
        // Example: A and B on sale and unowned, C not, D on sale and unowned give top, A, B,
        // bottom, C, top, D, bottom.
        for (int i = 1; i <= numPicks; i++)
        {
            DraftPick dp = positionalDraftPicks.GetBySortIndex(i);
            if(dp != null)
            {
                if (bAddTopBracketPending)
                {
                    if (dp.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp) == 0)
                    {
                        AddSaleTopBracket(string.Format(Zenmetor.Localization.Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"), ids.MaxPercentOff));
                        bAddTopBracketPending = false;
                        bAddBottomBracketPending = true;
                    }
                }
                else if (bAddBottomBracketPending)
                {
                    // A pick that is off sale or already owned closes the run, with the bracket
                    // placed before it; top becomes pending again so a later run can open a new
                    // bracket.
                    if (!dp.IsCurrentlyOnSale() || AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp) > 0)
                    {
                        AddSaleBottomBracket(ids.SaleEndDate);
                        bAddTopBracketPending = true;
                        bAddBottomBracketPending = false;
                    }
                }
                
                AddPositionalDraftPickItem(dp);
            }
        }

        // Closes a run that reaches the end of the list.
        if (bAddBottomBracketPending)
        {
            AddSaleBottomBracket(ids.SaleEndDate);
            bAddBottomBracketPending = false;
        }
    }

    void AddDraftPickHeader(string title)
    {
        GameObject itemObj = (GameObject)Instantiate(draftPicksHeaderPrefab);
        if (itemObj != null)
        {
            table.AddItem(itemObj, null);

            DraftPicksHeader headerItem = itemObj.GetComponent<DraftPicksHeader>();
            headerItem.Set(title);

            // Passes the table object as the target for the item's forwarded events.
            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }


    void AddPositionalDraftPickItem(DraftPick dp)
    {
        GameObject itemObj = (GameObject)Instantiate(positionDraftItemPrefab);
        if (itemObj != null)
        {
            PositionDraftItem item = itemObj.GetComponent<PositionDraftItem>();
            item.Set(dp, OnDraftPickBuy, OnDraftPickOpen, OnDraftPickInfo);

            table.AddItem(itemObj, null);

            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    /// <summary>
    /// The top bracket carries the discount text; the bottom bracket carries the sale end time.
    /// </summary>
    void AddSaleTopBracket(string strText)
    {
        GameObject itemObj = (GameObject)Instantiate(saleTopBracketPrefab);
        if (itemObj != null)
        {
            table.AddItem(itemObj, null);
            SaleTopItem item = itemObj.GetComponent<SaleTopItem>();
            item.Set(strText);
            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    void AddSaleBottomBracket(DateTime saleEndDateTime)
    {
        GameObject itemObj = (GameObject)Instantiate(saleBottomBracketPrefab);
        if (itemObj != null)
        {
            table.AddItem(itemObj, null);
            SaleBottomItem item = itemObj.GetComponent<SaleBottomItem>();
            item.Set(saleEndDateTime);
            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    public void CancelAction()
    {
        // Without a controller neither the sound nor the dismiss happens.
        if (controller)
        {
            AppManager.Instance.GameSoundManager.PlayUISlide();
            controller.Dismiss();
        }
    }

    /// <summary>
    /// Each of the three item actions only closes the dialog; the pick argument is not used.
    /// </summary>
    void OnDraftPickInfo(DraftPick dp)
    {
        Close();
    }

    void OnDraftPickBuy(DraftPick dp)
    {
        Close();
    }

    void OnDraftPickOpen(DraftPick dp)
    {
        Close();
    }

    public void Update()
    {
        //Refresh the contents of the dialog if we are doing stuff behind the scenes
        if(_bSaleCurrent)
        {
            ItemSale ids = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
            //ids == null means no sales are currently active, so refresh
            if (ids == null)
            {
                // Refresh resets _bSaleCurrent and it stays false while no sale is active, so the
                // rebuild happens once per ended sale.
                Refresh();
            }
        }
    }
}
