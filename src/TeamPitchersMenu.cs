/*
 * Fills the team menu with the pitching staff: a starters heading with five starting slots, then a
 * relievers heading with five relief slots. An inactive heading follows, and its rows are only
 * queued here; the base menu appends them as the user scrolls.
 */
using Zenmetor.Localization;
using Zenmetor.RuntimeContent;
using UnityEngine;

public class TeamPitchersMenu : TeamMenu
{
    public override void Init()
    {
        base.Init();

        // Runs after the base Init has already built the list, and mirrors the mode into the shell
        // manager.
        State = TeamActiveMode.MODE_ROSTERS;
        ShellManager.Instance.currentTeamMenu = State;
    }

    public override void OnEnter() {
        base.OnEnter();
    }

    public override void Refresh() {
        RosterData roster = AppManager.Instance.StorageManager.UserData.RosterData;

        selectedPlayerID = null;

        // Clears every row and returns to the top, so rows from an earlier refresh never linger.
        table.Clear();
        table.SetScrollY(0);

        AddRosterTitle(Strings.GetString("STARTERS"));

        AddNewRosterItem(roster.GetID(ERosterPositionType.SP1));
        AddNewRosterItem(roster.GetID(ERosterPositionType.SP2));
        AddNewRosterItem(roster.GetID(ERosterPositionType.SP3));
        AddNewRosterItem(roster.GetID(ERosterPositionType.SP4));
        AddNewRosterItem(roster.GetID(ERosterPositionType.SP5));

        AddRosterTitle(Strings.GetString("RELIEVERS"));

        AddNewRosterItem(roster.GetID(ERosterPositionType.LongRelief));
        AddNewRosterItem(roster.GetID(ERosterPositionType.RP1));
        AddNewRosterItem(roster.GetID(ERosterPositionType.RP2));
        AddNewRosterItem(roster.GetID(ERosterPositionType.SetupMan));
        AddNewRosterItem(roster.GetID(ERosterPositionType.Closer));

        // Inactive players.
        AddRosterTitle(Strings.GetString("INACTIVE"));

        // Emptied first so IDs from the previous refresh are not queued twice.
        this.mSuitableInactivePlayers.Clear();

        // Need to append all possible players to "mSuitablePlayers" such that we later
        // append a few players at a time to make the player experience more reflective of what's actually
        // going on.
        foreach(string playerId in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds) {
            PlayerData currentPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
            // Only non-batters are queued, so the inactive section lists pitchers alone.
            if(!currentPlayer.IsBatter()) {
                this.mSuitableInactivePlayers.AddLast(playerId);
            }
        }
    }
}
