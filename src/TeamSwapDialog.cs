/*
 * Dialog that lists the players eligible to take a given player's roster slot and performs the
 * swap the user taps. Set shows the chosen player in a fixed header row, sorts the eligible IDs by
 * star ranking into a queue and adds the first ten rows; Update appends two more whenever the list
 * is scrolled near its end. Swap changes the stored roster, either trading with the inactive list
 * or exchanging two slots, then saves it. When the save completes, the dialog reports both IDs to
 * the caller's callback and dismisses itself.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using Zenmetor.RuntimeContent;
using UnityEngine;

public class TeamSwapDialog : UIDialog
{
    /// <summary>
    /// Distance from the table's scroll bottom at which Update appends more queued rows.
    /// </summary>
    private const int INACTIVE_PLAYER_ADDITION_THREHSOLD = 500;

    public UIVTable table;
    public GameObject rosterItemPrefab;
    public GameObject rosterTitlePrefab;
    public GameObject rosterItemForSwap;

    /// <summary>
    /// Player whose slot the dialog is filling; written by Set and read by Swap and OnRosterSwap.
    /// </summary>
    private string _playerId;
    private int selectedCol;
    private int selectedSel;
    /// <summary>
    /// Player tapped in the list, kept for the callback that runs after the save completes.
    /// </summary>
    private string withPlayerId;
    private Action<string, string> _callbackAction;

    /// <summary>
    /// Eligible IDs not yet shown, best star ranking first.
    /// </summary>
    protected Queue<string> mSuitablePlayers = new Queue<string>();

    public void Set(string playerId, Action<string, string> callbackAction)
    {
        _playerId = playerId;
        _callbackAction = callbackAction;

        RosterData roster = AppManager.Instance.StorageManager.UserData.RosterData;

        table.Clear();

        ERosterPositionType currentPos = roster.GetPosition(playerId);

        SetRosterItemForSwap(playerId);

        AddRosterTitle("Tap Player Below To Swap");

        List<string> rosterPlayerIDs;
        // For an inactive player the eligible list is requested with that player's ID; for any
        // other slot it is requested by position alone with a null ID.
        if(currentPos == ERosterPositionType.Inactive) {
            rosterPlayerIDs = roster.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(currentPos, playerId);
        }
        else {
            rosterPlayerIDs = roster.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(currentPos, null);
        }

        rosterPlayerIDs.Sort(new ShellManager.SortByStarRankingPlayerIdComparer());

        this.mSuitablePlayers.Clear();
        foreach(string playerID in rosterPlayerIDs) {
            this.mSuitablePlayers.Enqueue(playerID);
        }

        // Ten rows are built up front; Update adds the rest as the user scrolls.
        AppendPlayersToRoster(10);
    }

    public void Update()
    {
        if(this.mSuitablePlayers.Count > 0 &&
            this.table.GetScrollY() >= (this.table.GetScrollBottom() - INACTIVE_PLAYER_ADDITION_THREHSOLD)) {
            AppendPlayersToRoster(2);
        }
    }

    /// <summary>
    /// Dequeues up to totalToAdd IDs and stops early when the queue is empty.
    /// </summary>
    private void AppendPlayersToRoster(uint totalToAdd)
    {
        for(int i = 0; this.mSuitablePlayers.Count > 0 && i < totalToAdd; ++i) {
            string playerToAdd = this.mSuitablePlayers.Dequeue();
            AddNewRosterItem(playerToAdd);
        }
    }

    protected void AddNewRosterItem(string playerId) {
        GameObject anInstance = (GameObject)Instantiate(rosterItemPrefab);
        if (anInstance != null) {
            TeamRosterItem anItem = anInstance.GetComponent<TeamRosterItem>();

            // Rows get a null info callback, which hides their info button; tapping a row calls
            // Swap with that row's ID.
            anItem.Set(playerId, Swap, null, Refresh);

            table.AddItem(anInstance, playerId);
            SetForwardEventsTarget(anInstance, table.gameObject);
        }
    }

    /// <summary>
    /// Fills the fixed header row with the player being replaced; that row is not added to the
    /// table.
    /// </summary>
    protected void SetRosterItemForSwap(string playerId) {
        if (rosterItemForSwap != null) {
            TeamRosterItem anItem = rosterItemForSwap.GetComponent<TeamRosterItem>();

            anItem.Set(playerId, Swap, null, Refresh);
        }
    }

    private void AddRosterTitle(string title) {
        GameObject anInstance = (GameObject)Instantiate(rosterTitlePrefab);
        if (anInstance != null) {
            TeamRosterSectionTitleItem anItem = anInstance.GetComponent<TeamRosterSectionTitleItem>();

            anItem.Set(title);
            anItem.titleLabel.transform.localPosition = new Vector3(-163, 1, -5);

            table.AddItem(anInstance, string.Empty);
            SetForwardEventsTarget(anInstance, table.gameObject);
        }
    }

    /// <summary>
    /// Opens the info dialog with the caller's callback, then dismisses this dialog.
    /// </summary>
    private void Info(string playerID)
    {
        Debug.Log("Info pressed: " + playerID);

        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
        ShellManager.Instance.ShowPlayerInfoDialog(playerData, _callbackAction);

        if(controller) 
		{
            controller.Dismiss();
        }
    }

    private void Refresh()
    {
        
    }

    private void Swap(string withPlayerId)
    {
        this.withPlayerId = withPlayerId;

        PlayerData playerToSwap = AppManager.Instance.StorageManager.PlayerDataList.getByID(_playerId);
        PlayerData playerToSwapWith = AppManager.Instance.StorageManager.PlayerDataList.getByID(withPlayerId);

        RosterData roster = AppManager.Instance.StorageManager.UserData.RosterData;

        // Both positions are read before the roster changes, since the swap below moves them.
        ERosterPositionType posOne = roster.GetPosition(playerToSwap.ID);
        ERosterPositionType posTwo = roster.GetPosition(playerToSwapWith.ID);

        // Swap with Inactive if applicable
        if (posOne == ERosterPositionType.Inactive &&
            posTwo != ERosterPositionType.Inactive)
        {
            // The replaced player is inactive, so it takes the chosen player's slot through the
            // inactive swap, and the inactive list is saved.
            AppManager.Instance.StorageManager.UserData.RosterData.SwapWithInactive(playerToSwap.ID, posTwo);
            AppManager.Instance.StorageManager.SaveInactivePlayersData(null);
        }
        else if (posTwo == ERosterPositionType.Inactive &&
                 posOne != ERosterPositionType.Inactive)
        {
            // Mirror case: the chosen player is inactive and takes the replaced player's slot.
            AppManager.Instance.StorageManager.UserData.RosterData.SwapWithInactive(playerToSwapWith.ID, posOne);
            AppManager.Instance.StorageManager.SaveInactivePlayersData(null);
        }
        else
        {
            // Swap actual roster positions
            AppManager.Instance.StorageManager.UserData.RosterData.Swap(posOne, posTwo);
        }

        // The roster is saved in every branch, and OnRosterSwap runs when the save completes.
        AppManager.Instance.StorageManager.SaveRosterData(OnRosterSwap);
    }

    /// <summary>
    /// Plays the slide sound and dismisses the dialog without changing the roster.
    /// </summary>
    private void CancelAction()
    {
        Debug.Log("Cancelling...");
        AppManager.Instance.GameSoundManager.PlayUISlide();

        if(controller) 
		{
            controller.Dismiss();
        }
    }

    /// <summary>
    /// The callback gets the replaced ID first and the chosen ID second, matching the original and
    /// new parameters of SwapPlayers; the dialog then dismisses.
    /// </summary>
    private void OnRosterSwap(bool success)
    {
        Debug.Log("Roster players are swapped.");

        if (_callbackAction != null)
        {
            _callbackAction(_playerId, withPlayerId);
        }

        if(controller) 
		{
            controller.Dismiss();
        }
    }

    /// <summary>
    /// Unlike the menu's version, this skips inactive children when looking for forwarders.
    /// </summary>
    private void SetForwardEventsTarget(GameObject original, GameObject target) {
        UIForwardEvents[] theEvents = original.GetComponentsInChildren<UIForwardEvents>();
        for (int i = 0; i < theEvents.Length; i++) {
            theEvents[i].target = target;
        }
    }
}
