/*
 * Holds one game's summary as XML attributes and classifies it from the current user's side: whose
 * turn it is, whether it belongs in history, whether it is active for a given match type, and
 * whether it should be deleted or expired. Every check compares the stored home and visiting user
 * IDs, the per-side post-game-update flags, Complete and ResignedBy against
 * AppManager.Instance.StorageManager.UserData.ID, so that user data must be loaded before any
 * check runs. The Active*Game checks and the expiry checks build on YourTurnGame and
 * TheirTurnGame. The team-name getters pass the stored names through
 * CustomAndroidUtils.Instance.HashNameFix whenever that instance exists.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[XmlTypeAttribute("GameMetaData")]
public partial class GameMetaData : Serializable<GameMetaData>
{
    public GameMetaData()
    {
    }

    [XmlAttributeAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// The serializer reads and writes _VisitingTeamName directly. VisitingTeamName wraps it, so
    /// HashNameFix is applied only on read and never to the stored value.
    /// </summary>
    [XmlAttributeAttribute("VisitingTeamName")]
    public string _VisitingTeamName { get; set; }
    public string VisitingTeamName
    {
        get {
            if (CustomAndroidUtils.Instance != null) {
                return CustomAndroidUtils.Instance.HashNameFix(_VisitingTeamName);
            } else {
                return _VisitingTeamName;
            }
        }
        set { _VisitingTeamName = value; }
    }
    
    [XmlAttributeAttribute("VisitingTeamUserID")]
    public string VisitingTeamUserID { get; set; }

    [XmlAttributeAttribute("VisitingTeamPrimaryDarkColor")]
    public string VisitingTeamPrimaryDarkColor { get; set; }

    [XmlAttributeAttribute("VisitingTeamPrimaryLightColor")]
    public string VisitingTeamPrimaryLightColor { get; set; }

    [XmlAttributeAttribute("RestrictGameFromShowingUpInHistoryMenu")]
    public bool RestrictGameFromShowingUpInHistoryMenu { get; set; }

    /// <summary>
    /// This uses the same split as the visiting name: the raw value is stored, and HashNameFix is
    /// applied only in the getter.
    /// </summary>
    [XmlAttributeAttribute("HomeTeamName")]
    public string _HomeTeamName { get; set; }
    public string HomeTeamName
    {
        get {
            if (CustomAndroidUtils.Instance != null) {
                return CustomAndroidUtils.Instance.HashNameFix(_HomeTeamName);
            } else {
                return _HomeTeamName;
            }
        }
        set { _HomeTeamName = value; }
    }


	[XmlAttributeAttribute("HomeTeamUserID")]
	public string HomeTeamUserID { get; set; }

    [XmlAttributeAttribute("HomeTeamPrimaryDarkColor")]
    public string HomeTeamPrimaryDarkColor { get; set; }

    [XmlAttributeAttribute("HomeTeamPrimaryLightColor")]
    public string HomeTeamPrimaryLightColor { get; set; }

    [XmlAttributeAttribute("Complete")]
    public bool Complete { get; set; }

    [XmlAttributeAttribute("LastUpdatedTime")]
    public System.DateTime LastUpdatedTime { get; set; }

    [XmlAttributeAttribute("ResignedBy")]
    public string ResignedBy { get; set; }

    /// <summary>
    /// This flag is set per side once that side's user has collected the post-game update.
    /// YourTurnGame, NeedsDeletion, HistoryGame and ClaimedReward read it.
    /// </summary>
    [XmlAttributeAttribute("VisitingTeamUserDataPostGameUpdate")]
    public bool VisitingTeamUserDataPostGameUpdate { get; set; }

    [XmlAttributeAttribute("HomeTeamUserDataPostGameUpdate")]
    public bool HomeTeamUserDataPostGameUpdate { get; set; }

    [XmlAttributeAttribute("WinnerID")]
    public string WinnerID { get; set; }

    /// <summary>
    /// It is compared with the current user's ID to split unfinished games into YourTurnGame and
    /// TheirTurnGame.
    /// </summary>
    [XmlAttributeAttribute("UserNextTurnID")]
    public string UserNextTurnID { get; set; }

    [XmlAttributeAttribute("Matchup")]
    public MatchType Matchup { get; set; }

    [XmlAttributeAttribute("LeagueID")]
    public string LeagueID { get; set; }

    [XmlAttributeAttribute("DateTimeAutoExpire")]
    public DateTime DateTimeAutoExpire { get; set; }

    [XmlAttributeAttribute("NeedToExpireFor")]
    public string NeedToExpireFor { get; set; }

    [XmlAttributeAttribute("InningHalf")]
    public EInningHalf InningHalf { get; set; }

    [XmlAttributeAttribute("Inning")]
    public int Inning { get; set; }

    [XmlAttributeAttribute("VisitingTeamDivisionRank")]
    public int VisitingTeamDivisionRank { get; set; }

    [XmlAttributeAttribute("HomeTeamDivisionRank")]
    public int HomeTeamDivisionRank { get; set; }

	/// <summary>
	/// Debug summary that includes only IDs, inning state and the history flag, not names or
	/// scores.
	/// </summary>
	public string ToString()
	{
        string s = "ID:" + ID + 
            " HomeTeam:" + HomeTeamUserID + 
            " VisitingTeam:" + VisitingTeamUserID + 
            " Inning:" + Inning + 
            " InningHalf:" + InningHalf +
            "RestrictGameFromShowingUpInHistoryMenu:" + RestrictGameFromShowingUpInHistoryMenu;
        return s;
	}

    /// <summary>
    /// A finished game stays your turn until the current user has collected its post-game update,
    /// unless that user resigned before either side collected. An unfinished game is your turn when
    /// UserNextTurnID is the current user's ID. Example: the game is Complete, the user is home,
    /// both flags are false and ResignedBy is null, so it returns true.
    /// </summary>
    public bool YourTurnGame()
    {
        if (Complete)
        { // complete
            // if it's complete and the user has collected the rewards for it, then it's no longer YourTurn
            if (HomeTeamUserDataPostGameUpdate && HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
            {
                return false;
            }
            if (VisitingTeamUserDataPostGameUpdate && VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
            {
                return false;
            }

            if (!HomeTeamUserDataPostGameUpdate && !VisitingTeamUserDataPostGameUpdate && ResignedBy != null && AppManager.Instance.StorageManager.UserData.ID.Equals(ResignedBy))
            {
                // if it's complete and the user has resigned, then it's not the user's turn, the opponent wins without your collection.
                return false;
            }
            return true;
        }
        else
        {
            return (UserNextTurnID == AppManager.Instance.StorageManager.UserData.ID);
        }
    }

    /// <summary>
    /// For finished games this is true only in the resignation case: neither side has collected and
    /// the current user resigned. A finished game the user has already collected is therefore
    /// neither your turn nor theirs. An unfinished game is theirs whenever UserNextTurnID differs
    /// from the user's ID, including when UserNextTurnID is null.
    /// </summary>
    public bool TheirTurnGame()
    {
        if (Complete)
        { // complete
            if (!HomeTeamUserDataPostGameUpdate && !VisitingTeamUserDataPostGameUpdate && ResignedBy != null && AppManager.Instance.StorageManager.UserData.ID.Equals(ResignedBy))
            {
                // if it's complete and the user has resigned, then it's not the user's turn, the opponent wins without your collection.
                return true;
            }
            return false;
        }
        else
        {
            return (UserNextTurnID != AppManager.Instance.StorageManager.UserData.ID);
        }
    }

    /// <summary>
    /// This looks only at Complete and Matchup. ActiveRandomOpponentGame differs because it also
    /// counts finished games that are still awaiting collection.
    /// </summary>
    public bool ActiveRandomGame()
    {
        bool bResult = false;
        if (!Complete && Matchup == MatchType.RandomOpponent)
        {
            bResult = true;
        }
        return bResult;
    }

    /// <summary>
    /// A null date never deletes. Otherwise the game must be complete, either older than ten days
    /// before the given date or hidden from history, and collected by the current user on the side
    /// they played. Example: with a date on day 20 and LastUpdatedTime on day 5, day 5 is before
    /// day 10, so the age test passes.
    /// </summary>
    public bool NeedsDeletion(DateTime? dateTime)
    {
        if (dateTime.HasValue)
        {
            if (Complete)
            {
                if (LastUpdatedTime < dateTime.Value.AddDays(-10) || RestrictGameFromShowingUpInHistoryMenu)
                {
                    if ((VisitingTeamUserDataPostGameUpdate && AppManager.Instance.StorageManager.UserData.ID.Equals(VisitingTeamUserID))
                     || (HomeTeamUserDataPostGameUpdate && AppManager.Instance.StorageManager.UserData.ID.Equals(HomeTeamUserID)))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only games waiting on the opponent can expire. Random-opponent games expire 18 hours after
    /// LastUpdatedTime and every other match type after 3 days, both measured against
    /// StorageManager.CurrentDateTime. A finished game the current user resigned also counts as
    /// their turn, so it is held to the same thresholds.
    /// </summary>
    public bool ShouldExpireForOpponent()
    {
        if (TheirTurnGame())
        {
            if (Matchup == MatchType.RandomOpponent)
            {
                if (AppManager.Instance.StorageManager.CurrentDateTime().Subtract(LastUpdatedTime) >= System.TimeSpan.FromHours(18))
                {
                    return true;
                }
            }
            else
            {
                if (AppManager.Instance.StorageManager.CurrentDateTime().Subtract(LastUpdatedTime) >= System.TimeSpan.FromDays(3))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// This uses the same age test as ShouldExpireForOpponent, but with a one-day threshold and no
    /// match-type distinction.
    /// </summary>
    public bool OpponentHasntPlayedForAtLeastADay()
    {
        bool bResult = false;
        if (TheirTurnGame())
        {
            if (AppManager.Instance.StorageManager.CurrentDateTime().Subtract(LastUpdatedTime) >= System.TimeSpan.FromDays(1))
            {
                bResult = true;
            }
        }
        return bResult;
    }

    /// <summary>
    /// A game belongs in history once it is complete, collected by the current user on their own
    /// side, and not restricted from the history menu. &amp;&amp; binds tighter than ||, so each
    /// ID-and-flag pair is grouped before the outer conditions apply.
    /// </summary>
    public bool HistoryGame()
    {
        return (VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID && VisitingTeamUserDataPostGameUpdate || HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID && HomeTeamUserDataPostGameUpdate) && Complete && !RestrictGameFromShowingUpInHistoryMenu;

    }

    /// <summary>
    /// Each Active*Game check treats a game as active when it is either side's turn, which includes
    /// finished games not yet collected, and then filters by Matchup.
    /// </summary>
    public bool ActiveRandomOpponentGame()
    {
        if (YourTurnGame() || TheirTurnGame())
        {
            if (Matchup == MatchType.RandomOpponent)
            {
                return true;
            }
        }
        return false;
    }
    public bool ActiveSimGame()
    {
        if (YourTurnGame() || TheirTurnGame())
        {
            if (Matchup == MatchType.Simulation)
            {
                return true;
            }
        }
        return false; ;
    }

    public bool ActivePlayoffGame()
    {
        if (YourTurnGame() || TheirTurnGame())
        {
            if (Matchup == MatchType.PlayoffSimulation)
            {
                return true;
            }
        }
        return false;
    }

    public bool ActiveTournamentGame()
    {
        if (YourTurnGame() || TheirTurnGame())
        {
            if (Matchup == MatchType.TournamentSimulation)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A null strLeagueID matches any league; otherwise LeagueID must be equal to it.
    /// </summary>
    public bool ActiveLeagueGame(string strLeagueID = null)
    {
        if (YourTurnGame() || TheirTurnGame())
        {
            if (Matchup == MatchType.LeagueSimulation)
            {
                if (strLeagueID == null || strLeagueID == LeagueID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only tutorial, random-opponent and rematch games allow a rematch; every other MatchType
    /// returns false.
    /// </summary>
    public bool IsRematchAllowed()
    {
        if (Matchup == MatchType.TutorialSimulation || Matchup == MatchType.RandomOpponent || Matchup == MatchType.Rematch)
        {
            return true;
        }
        return false;
    }

    public bool Won(string ID)
    {
        if (WinnerID == ID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The side is chosen by comparing the current user's ID with HomeTeamUserID. Any other user,
    /// including one not in this game, reads the visiting flag.
    /// </summary>
    public bool ClaimedReward(string ID)
    {
        if (AppManager.Instance.StorageManager.UserData.ID.Equals(HomeTeamUserID))
        {
            return HomeTeamUserDataPostGameUpdate;
        }
        else
        {
            return VisitingTeamUserDataPostGameUpdate; ;
        }
    }

    /// <summary>
    /// Any myID that is not the home ID yields the home ID, so an ID belonging to neither team
    /// still returns the home team.
    /// </summary>
    public string OpponentID(string myID)
    {
        if (myID == HomeTeamUserID)
        {
            return VisitingTeamUserID;
        }
        else
        {
            return HomeTeamUserID;
        }
    }
}
