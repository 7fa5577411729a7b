/*
 * Builds a scrolling roster list in a vertical table and lets the user swap players between its
 * rows. Subclasses fill the table in Refresh, adding title rows and player rows through the
 * protected helpers and queuing inactive player IDs in mSuitableInactivePlayers. Update then
 * drains that queue two rows at a time whenever the view is scrolled near the bottom. Each player
 * row is bound to Swap, Info and Refresh; Swap hands off to the shell manager, which later calls
 * SwapPlayers with both IDs so the two rows exchange players and play their swap animations.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using Zenmetor.RuntimeContent;
using UnityEngine;

public class TeamMenu : ShellMenu
{
    /// <summary>
    /// Holds every title and player row; Init initialises it before Refresh adds anything.
    /// </summary>
    public UIVTable table;
    public GameObject rosterItemPrefab;
    public GameObject rosterTitlePrefab;

    /// <summary>
    /// Reset to null each time a subclass rebuilds the list.
    /// </summary>
    protected string selectedPlayerID;
    protected int selectedCol;
    protected int selectedSel;

    /// <summary>
    /// Distance from the table's scroll bottom, in the table's scroll units, at which Update starts
    /// appending queued rows.
    /// </summary>
    private const int INACTIVE_PLAYER_ADDITION_THREHSOLD = 500;
    /// <summary>
    /// Inactive player IDs not yet shown as rows, in display order; rows are taken from the front
    /// by scrolling, or by ID when a queued player is swapped in.
    /// </summary>
    protected LinkedList<string> mSuitableInactivePlayers = new LinkedList<string>();

    /// <summary>
    /// The table must be initialised before Refresh, which clears it and adds rows.
    /// </summary>
    public override void Init()
    {
        base.Init();

        table.Init();

		Refresh();
    }

    public override void OnEnter() {
        base.OnEnter();
    }

    public override void OnExit() {
        base.OnExit();
    }

    /// <summary>
    /// Runs each frame: while IDs remain queued and the scroll position is within the threshold of
    /// the bottom, two more rows are appended. For example, with a scroll bottom of 2000, appending
    /// starts once the scroll Y reaches 1500 and repeats each frame until the bottom moves away or
    /// the queue empties.
    /// </summary>
    public void Update()
    {
        if(this.mSuitableInactivePlayers.Count > 0 &&
            this.table.GetScrollY() >= (this.table.GetScrollBottom() - INACTIVE_PLAYER_ADDITION_THREHSOLD)) {
            AppendInactivePlayers(2);
        }
    }

    /// <summary>
    /// Gives a queued inactive player its row right away, so SwapPlayers can find that row before
    /// scrolling has reached it; an ID that is not queued changes nothing.
    /// </summary>
    public void AddInactivePlayerToRoster(string playerId)
    {
        LinkedListNode<string> nodeFoundForPlayer = this.mSuitableInactivePlayers.Find(playerId);

        if(nodeFoundForPlayer == null) {
            return;
        }

        AddNewRosterItem(nodeFoundForPlayer.Value);
        // Removing the found node avoids a second search and keeps scrolling from appending the
        // same player again.
        this.mSuitableInactivePlayers.Remove(nodeFoundForPlayer);
    }

    /// <summary>
    /// Takes up to totalToAdd IDs from the front of the queue and stops early if it runs out; with
    /// one ID left and totalToAdd 2, one row is added.
    /// </summary>
    private void AppendInactivePlayers(uint totalToAdd)
    {
        for(int i = 0; this.mSuitableInactivePlayers.Count > 0 && i < totalToAdd; ++i) {
            string playerToAdd = this.mSuitableInactivePlayers.First.Value;
            this.mSuitableInactivePlayers.RemoveFirst();
            AddNewRosterItem(playerToAdd);
        }
    }

    /// <summary>
    /// Registers the row in the table under the player ID, so it can later be found and re-keyed by
    /// that ID, and binds it to this menu's swap, info and refresh handlers.
    /// </summary>
    protected void AddNewRosterItem(string playerId) {
        GameObject anInstance = (GameObject)Instantiate(rosterItemPrefab);
        if (anInstance != null) {
            table.AddItem(anInstance, playerId);
            TeamRosterItem anItem = anInstance.GetComponent<TeamRosterItem>();

            anItem.Set(playerId, Swap, Info, Refresh);

            // Points the row's event forwarders, including those on inactive children, at the
            // table so input on the row reaches the table.
            SetForwardEventsTarget(anInstance, table.gameObject);
        }
    }

    protected void AddRosterTitle(string title) {
        GameObject anInstance = (GameObject)Instantiate(rosterTitlePrefab);
        if (anInstance != null) {
            // Title rows are keyed by an empty ID, so a lookup by player ID never finds them.
            table.AddItem(anInstance, string.Empty);
            TeamRosterSectionTitleItem anItem = anInstance.GetComponent<TeamRosterSectionTitleItem>();

            anItem.Set(title);

            SetForwardEventsTarget(anInstance, table.gameObject);
        }
    }

    /// <summary>
    /// Asks the shell manager to start a swap for this player, with SwapPlayers as the completion
    /// callback, and records the current team menu mode there.
    /// </summary>
    protected void Swap(string playerID) {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        Debug.Log("Swapping player: " + playerID);

        ShellManager.Instance.TeamSwapPressed(playerID, SwapPlayers);
        ShellManager.Instance.currentTeamMenu = State;
    }

    /// <summary>
    /// Runs once a swap completes. It rebinds the two table rows to each other's player and re-keys
    /// them in the table. It then lays two temporary rows over them that animate away and destroy
    /// themselves.
    /// </summary>
    protected void SwapPlayers(string originalPlayerID, string newPlayerID) {
        // Ensure the swapped cell is in view so the animation is visible to the user.
        this.table.EnsureItemInBounds(originalPlayerID);

        // Swapping a player with itself only scrolls the row into view; no sound or animation
        // plays.
        if (originalPlayerID.Equals(newPlayerID)) return;
        AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);

        // If we are swapping an inactive player in (by chance) into the active roster,
        // be sure to update the owned inactive players lists by removing the new player and
        // putting the original player in.
        this.AddInactivePlayerToRoster(newPlayerID);

        // IMPORTANT: do not change the order of the following operations
        // or the UIVTable gets confused.
        GameObject originalPlayerCellInstance = this.table.GetItemInstance(originalPlayerID);
        // The row that showed the original player now shows the new one and replays its swap-in
        // animation from a dismissed state.
        if(originalPlayerCellInstance != null) {
            TeamRosterItem item = originalPlayerCellInstance.GetComponent<TeamRosterItem>();
            item.Set(newPlayerID, Swap, Info, Refresh);
            item.SwapInAnimationController.DismissImmediate();
            item.SwapInAnimationController.BringIn();
        }

        // This row exists only if the new player is already listed; otherwise only the original
        // row changes.
        GameObject newPlayerCellInstance = this.table.GetItemInstance(newPlayerID);
        if(newPlayerCellInstance != null) {
            TeamRosterItem item2 = newPlayerCellInstance.GetComponent<TeamRosterItem>();
            item2.Set(originalPlayerID, Swap, Info, Refresh);
            item2.SwapOutAnimationController.DismissImmediate();
            item2.SwapOutAnimationController.BringIn();
        }

        // Re-keys the table after both rows are rebound, so later lookups by either ID find the
        // row that now shows that player.
        this.table.SwapItemId(originalPlayerID, newPlayerID);

        // A temporary copy showing the outgoing player sits over the original row. It has no
        // handlers, so it cannot start a swap, and its dismiss ends in OnSwapAnimDone, which
        // destroys it.
        GameObject originalPlayerSwapInTempInstance = (GameObject)Instantiate(rosterItemPrefab);
        if(originalPlayerSwapInTempInstance != null) {
            originalPlayerSwapInTempInstance.transform.position = originalPlayerCellInstance.transform.position;
            TeamRosterItem item = originalPlayerSwapInTempInstance.GetComponent<TeamRosterItem>();
            item.Set(originalPlayerID, null, null, null);
            item.SwapInAnimationController.BringInImmediate();
            item.SwapInAnimationController.OnDismissComplete += this.OnSwapAnimDone;
            item.SwapInAnimationController.Dismiss();
        }

        // The second temporary copy is made only when the new player's row exists.
        GameObject newPlayerSwapOutTempInstance = newPlayerCellInstance != null ? (GameObject)Instantiate(rosterItemPrefab) : null;
        if(newPlayerSwapOutTempInstance != null) {
            newPlayerSwapOutTempInstance.transform.position = newPlayerCellInstance.transform.position;
            TeamRosterItem item = newPlayerSwapOutTempInstance.GetComponent<TeamRosterItem>();
            item.Set(newPlayerID, null, null, null);
            item.SwapOutAnimationController.BringInImmediate();
            item.SwapOutAnimationController.OnDismissComplete += this.OnSwapAnimDone;
            item.SwapOutAnimationController.Dismiss();
        }
    }

    /// <summary>
    /// Destroys the temporary row that owns the finished controller, so each copy made in
    /// SwapPlayers cleans itself up.
    /// </summary>
    protected void OnSwapAnimDone(ControlStateController control) {
        Destroy(control.gameObject);
    }

    /// <summary>
    /// Passes SwapPlayers to the info dialog, so a swap started from there updates these rows the
    /// same way.
    /// </summary>
    protected void Info(string playerID) {
        Debug.Log("Info pressed: " + playerID);
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
        ShellManager.Instance.ShowPlayerInfoDialog(playerData, SwapPlayers);
    }

    /// <summary>
    /// Discards the current view by rebuilding the whole list.
    /// </summary>
    protected void Cancel() {
        Refresh();
    }

    protected void SetForwardEventsTarget(GameObject original, GameObject target) {
        UIForwardEvents[] theEvents = original.GetComponentsInChildren<UIForwardEvents>(true);
        for (int i = 0; i < theEvents.Length; i++) {
            theEvents[i].target = target;
        }
    }
}
