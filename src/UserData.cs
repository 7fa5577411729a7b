/*
 * Holds one user's saved state: currencies, purchases, rosters, progression, lifetime stats, game
 * and league lists and tournament brackets, mapped to XML through XmlSerializer attributes.
 * Besides storing data, UserData answers gameplay questions: whether a new game of each kind may
 * start, which tutorial hint to show, and what matchmaking score to use. Several of these checks
 * read the live record at AppManager.Instance.StorageManager.UserData rather than this instance,
 * so they assume this object is that stored record. The file also defines the opponent snapshot
 * used to seed a bracket tournament, and the lifetime-stats and progression sub-records.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Serialization;
using zenmetor.Telbeto;

/// <summary>
/// Root save record; XmlSerializer needs the public parameterless constructor below, then
/// overwrites any property present in the XML.
/// </summary>
[System.Serializable]
public class UserData
{
    /// <summary>
    /// Builds a fresh user with empty sub-records. RosterData, BracketTournamentData,
    /// PitchingRotationData and FreeAgentData are not created here and stay null until assigned or
    /// loaded.
    /// </summary>
    public UserData()
    {
        InactivePlayers = new InactivePlayers();

        UpgradesOwned = new UpgradesOwned();
		Gameplan = new Gameplan();
        ConsumablesOwned = new ConsumablesOwned();
		UserStatData = new UserStatData();
		UserProgressionData = new UserProgressionData();
        UserAchievementData = new UserAchievementData();

        UniformsOwned = new UniformsOwned();

        DraftPicksOwned = new DraftPicksOwned();

		//I know this preempts the field initialization, but just to be safe...
		SoftCurrency = 0;		
		HardCurrency = 0;

        CanRate = true;


        UserABTestGroups = new UserABTestGroups();

        // MiscUserData must be created before the flag assignments below, which would otherwise
        // dereference null.
        MiscUserData = new MiscUserData();
        
        LeaderboardRewardsClaimed = new LeaderboardRewardsClaimed();

        UserTieredSpendingData = new UserTieredSpendingData();

        FranchiseRosterData = new FranchiseRosterData();

        // Resets every purchase flag to false and every counter to zero;
        // StoreFranchisePlayersFirstIndex is the one field started at -1 instead.
        MiscUserData.AwardedFirstFranchiseCoin = false;
        MiscUserData.HasGottenFranchisePlayer = false;

        MiscUserData.StarterPackPurchased = false;
        MiscUserData.SemiProPackPurchased = false;
        MiscUserData.ProPackPurchased = false;
        MiscUserData.WhalePackPurchased = false;
        MiscUserData.MVPPackPurchased = false;
        MiscUserData.HOFPackPurchased = false;
        MiscUserData.LegendPackPurchased = false;
        MiscUserData.MiniPackPurchased = false;
        MiscUserData.MultiDraftPickPackPurchased = false;
        MiscUserData.BoostPackPurchased = false;
        MiscUserData.BullpenPackPurchased = false;
        MiscUserData.StartingRotationPackPurchased = false;
        MiscUserData.PennantRacePackPurchased = false;

        MiscUserData.MountainOfGoldPurchased = false;
        MiscUserData.TonOfGoldPurchased = false;
        MiscUserData.PileOfGoldPurchased = false;
        MiscUserData.HeapOfGoldPurchased = false;
        MiscUserData.StackOfGoldPurchased = false;

        MiscUserData.LoginBonusDaysSoFar = 0;

        MiscUserData.StoreFranchisePlayersFirstIndex = -1;

        MiscUserData.PersonalTieredSpenderEventID = null;

        MiscUserData.FirstFewDraftPickCounter = 0;

        MiscUserData.FirstFewHardCurrencyDraftPickCounter = 0;
    }

    /// <summary>
    /// Sets only ID and Name. Sub-records such as InactivePlayers, UpgradesOwned and MiscUserData
    /// stay null here, so IsPlayerOwned and the help checks need them assigned first. The stats,
    /// game, league and nudge collections are still non-null because their field initializers run
    /// for every constructor.
    /// </summary>
    public UserData( zenmetor.Telbeto.PlayerInfo playerInfo )
    {
        ID = playerInfo.playerId;
        Name = playerInfo.nickName;
    }

    #region Simple Properties
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("SoftCurrency")]
    public long SoftCurrency { get; set; }

    [XmlAttribute("HardCurrency")]
    public long HardCurrency { get; set; }

    [XmlAttribute("HasMonetizedCount")]
    public long HasMonetizedCount { get; set; }

    [XmlAttribute("IAPAmountSpentInCents")]
    public long IAPAmountSpentInCents { get; set; }

    /// <summary>
    /// The raw name is the serialized value; the Name property below wraps it and is not itself
    /// mapped to XML.
    /// </summary>
    [XmlAttribute("Name")]
    public string _Name { get; set; }					//automatically save property

    /// <summary>
    /// Reading Name goes through CustomAndroidUtils.HashNameFix whenever that singleton exists, so
    /// the value read back can differ from the value last assigned. When the singleton is missing,
    /// the stored value is returned as is.
    /// </summary>
    public string Name {
        get { 
            if (CustomAndroidUtils.Instance != null) {
                return CustomAndroidUtils.Instance.HashNameFix(_Name);
            }

            return _Name;               //can't use automatic property to get
        }
        set {
            _Name = value;
        }
    }
    
    [XmlElement("RosterData")]
    public RosterData RosterData { get; set; }

    [XmlElement("FranchiseRosterData")]
    public FranchiseRosterData FranchiseRosterData { get; set; }

    [XmlElement("UpgradesOwned")]
    public UpgradesOwned UpgradesOwned { get; set; }

    [XmlElement("DraftPicksOwned")]
    public DraftPicksOwned DraftPicksOwned { get; set; }
    
    [XmlElement("Gameplan")]
    public Gameplan Gameplan { get; set; }

    [XmlElement("UserStatData")] 
	public UserStatData UserStatData { get; set; }
    
    [XmlElement("UserProgressionData")]
    public UserProgressionData UserProgressionData { get; set; }

    [XmlElement("UserAchievementData")]
    public UserAchievementData UserAchievementData { get; set; }

    [XmlElement("CanRate")] 
	public bool CanRate { get; set; }

    [XmlElement("BracketTournamentData")]
    public BracketTournamentData BracketTournamentData { get; set; }

    /// <summary>
    /// Replaces any earlier bracket with a new one built from the given entrants. Each entrant is
    /// scored, the entrants are sorted by rising score, and one round is added per entrant in that
    /// order. The fixed arrays hold four entrants, so the list is expected to have at most four.
    /// </summary>
    public void InitBracketTournamentData(string id, List<UserDataForTournament> userDataForTournament)
    {
        BracketTournamentData = new BracketTournamentData();
        BracketTournamentData.BracketTournamentId = id;
        BracketTournamentData.Rounds = new List<BracketTournamentRoundData>();
        BracketTournamentData.Complete = false;
        BracketTournamentData.RoundIndex = 0;
        BracketTournamentData.CanCollectRewardNow = false;
        BracketTournamentData.PostTourneyMenuDismissed = false;

        int numUsers = userDataForTournament.Count;

        // Parallel arrays: index i of the rating array belongs to index i of the entrant array,
        // and the sort swaps both together to keep them aligned.
        float[] userDataForTournamentStarRating = new float[4];
        UserDataForTournament[] eachUserDataForTournament = new UserDataForTournament[4];


        //sort for rankings
        for (int i = 0; i < numUsers; i++)
        {
            eachUserDataForTournament[i] = userDataForTournament[i];

            // Only the upgrades term is scaled by 0.33, by operator precedence. For example,
            // batting 4, pitching 3 and upgrades 6 give 4 + 3 + 1.98 = 8.98.
            userDataForTournamentStarRating[i] = eachUserDataForTournament[i].RosterData.GetBattingOverallStarRatings() 
                                        + eachUserDataForTournament[i].RosterData.GetPitchingOverallStarRatings() 
                                        + eachUserDataForTournament[i].UpgradesOwned.GetUpgradesOverallRatings() * 0.33f;
        }

        // Exchange sort into ascending order: a slot swaps whenever a later entrant has a lower
        // rating. For example, ratings 3, 1, 2 end as 1, 2, 3, so round 0 is against the
        // lowest-rated opponent.
        for (int i = 0; i < numUsers - 1; i++)
        {
            for (int j = i + 1; j < numUsers; j++)
            {
                if (userDataForTournamentStarRating[i] > userDataForTournamentStarRating[j])
                {
                    UserDataForTournament temp = eachUserDataForTournament[i];
                    eachUserDataForTournament[i] = eachUserDataForTournament[j];
                    eachUserDataForTournament[j] = temp;

                    float ftemp = userDataForTournamentStarRating[i];
                    userDataForTournamentStarRating[i] = userDataForTournamentStarRating[j];
                    userDataForTournamentStarRating[j] = ftemp;
                }
            }
        }

        for (int i = 0; i < numUsers; i++)
        {
            BracketTournamentRoundData round = new BracketTournamentRoundData();
            round.Wins = 0;
            round.Losses = 0;
            round.OpponentId = eachUserDataForTournament[i].ID;
            round.OpponentName = eachUserDataForTournament[i].Name;
            round.RosterData = eachUserDataForTournament[i].RosterData;
            // The opponent's uniform is resolved from configuration by ID at setup time; the other
            // opponent fields take the entrant's objects directly.
            round.OpponentUniform =  AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID( eachUserDataForTournament[i].ActiveUniformID );
            round.OpponentUpgradesOwned = eachUserDataForTournament[i].UpgradesOwned;
            round.OpponentGameplan = eachUserDataForTournament[i].Gameplan;
            round.OpponentUserProgressionData = eachUserDataForTournament[i].UserProgressionData;
            // RoundIndex follows the sorted order, so round numbers rise with opponent rating.
            round.RoundIndex = i;
            round.GameID = "-1"; //no gameid yet

            BracketTournamentData.Rounds.Add(round);
        }
    }

    public bool IsUserCurrentlyInTournament()
    {
        bool isUserCurrentlyInTournament = false;

        // A null bracket means no tournament was ever set up; an existing bracket counts only
        // while Complete is false.
        if( BracketTournamentData != null && BracketTournamentData.Complete == false )
        {
            isUserCurrentlyInTournament = true;
        }

        return isUserCurrentlyInTournament;
    }

    public bool IsUserCurrentlyInLeagueThatIsntCompleteYet()
    {
        bool isUserCurrentlyInLeagueThatIsntCompleteYet = false;

        // True as soon as one league reports itself incomplete. A null or empty league list gives
        // false.
        if( LeagueList != null && LeagueList.ToList().Count > 0 )
        {
            List<LeagueData> leagueDataList = LeagueList.ToList();
            foreach( LeagueData leagueData in leagueDataList )
            {
                if( !leagueData.IsLeagueComplete() )
                {
                    isUserCurrentlyInLeagueThatIsntCompleteYet = true;
                    break;
                }
            }
        }

        return isUserCurrentlyInLeagueThatIsntCompleteYet;
    }
    
    public bool ShouldUserHaveOptionToJoinTournamentFromMainMenu()
    {
        bool shouldUserHaveOptionToJoinTournamentFromMainMenu = false;

        // All conditions must hold: progression present, rank past the first two divisions, no
        // open tournament, no unfinished league, and not in the playoffs.
        if( UserProgressionData != null && 
            UserProgressionData.DivisionRank > 1 && //not just players who are monetizing, put restriction that user must have at least been through 2 regular seasons and playoffs once
            !IsUserCurrentlyInTournament() && 
            !IsUserCurrentlyInLeagueThatIsntCompleteYet() && 
            !UserProgressionData.CurrentlyInPlayoffs  )
        {
            shouldUserHaveOptionToJoinTournamentFromMainMenu = true;   
        }

        return shouldUserHaveOptionToJoinTournamentFromMainMenu;
    }

    [XmlElement("AgainstTeamStats")] 
    public Stats AgainstTeamStats {
        get { return _AgainstTeamStats; }
        set { _AgainstTeamStats = value; }
    }
    /// <summary>
    /// The field initializers give these stats containers and lists a non-null default before any
    /// constructor body runs.
    /// </summary>
    Stats _AgainstTeamStats = new Stats();
    
    [XmlElement("ForTeamStats")]
    public Stats ForTeamStats {
        get { return _ForTeamStats; }
        set { _ForTeamStats = value; }
    }
    Stats _ForTeamStats = new Stats();

    [XmlElement("PlayerStats")]
    public DictionaryOfStats PlayerStats {
        get { return _PlayerStats; }
        set { _PlayerStats = value; }
    }
    DictionaryOfStats _PlayerStats = new DictionaryOfStats();

    [XmlElement("GameList")]
    public GameList GameList {
        get { return _GameList; }
        set { _GameList = value; }
    }
    GameList _GameList = new GameList();

    [XmlElement("LeagueList")]
    public LeagueList LeagueList {
        get { return _LeagueList; }
        set { _LeagueList = value; }
    }
    LeagueList _LeagueList = new LeagueList();

    [XmlElement("PitchingRotationData")]
    public PitchingRotationData PitchingRotationData { get; set; }

    [XmlElement("InactivePlayers")]
    public InactivePlayers InactivePlayers { get; set; }

    [XmlElement("FreeAgentData")]
    public FreeAgentData FreeAgentData { get; set; }
	
    [XmlElement("ConsumablesOwned")]
    public ConsumablesOwned ConsumablesOwned { get; set; }
    
    [XmlElement("UniformsOwned")]
    public UniformsOwned UniformsOwned { get; set; }

    [XmlElement("ActiveUniformID")]
    public string ActiveUniformID { get; set; }
    
    [XmlElement("UserABTestGroups")]
    public UserABTestGroups UserABTestGroups { get; set; }

    [XmlElement("LeaderboardRewardsClaimed")]
    public LeaderboardRewardsClaimed LeaderboardRewardsClaimed { get; set; }
    
    [XmlElement("MiscUserData")]
    public MiscUserData MiscUserData { get; set; }

    [XmlElement("UserTieredSpendingData")]
    public UserTieredSpendingData UserTieredSpendingData { get; set; }
    
    /// <summary>
    /// Getter looks the uniform up in configuration each time. The setter stores only the ID, and
    /// assigning null throws because value.ID is read.
    /// </summary>
    public Uniform ActiveUniform {
        get { return AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(ActiveUniformID); }
        set { ActiveUniformID = value.ID; }
    }

	[XmlElement("Nudges")] 
	public List<string> Nudges = new List<string>();

	/// <summary>
	/// Added to the matchmaking score by GetRandomMatchScore and GetBonusGameMatchScore.
	/// </summary>
	public const int KOREA_MATCH_SCORE_OFFSET = 500;
	public const int JAPAN_MATCH_SCORE_OFFSET = 600;
	public const int CHEATER_MATCH_SCORE_OFFSET = 750;

    public bool WantsToPlay { get; set; }

    public bool TelbetoInitialized { get; set; }

    /// <summary>
    /// Set to true to suppress the draft pick hint in DoesUserNeedDraftPickHelp without changing
    /// any saved progress.
    /// </summary>
    public bool bTemporarilyDisableDraftPickHelp = false;
    
    /// <summary>
    /// Caps on games of each kind that may be active at once, checked by the AllowedToStart
    /// methods.
    /// </summary>
    public const int MAX_SIMULTANEOUS_ACTIVE_RANDOM_OPPONENT_GAMES = 20;
    private const int MAX_SIMULTANEOUS_ACTIVE_SIM_GAMES = 1;
    private const int MAX_SIMULTANEOUS_ACTIVE_PLAYOFF_GAMES = 1;

    #endregion
    
    #region Complex Properties
    
    /// <summary>
    /// Requires the tutorial to have been tried. It then counts active random-opponent games in the
    /// stored user's game list and allows a new one only below 20, so the 20th active game blocks
    /// the next.
    /// </summary>
    public bool AllowedToStartRandomOpponentGame()
    {
        bool bAllowed = false;

        if (UserStatData.HasTriedTutorial == true)
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> allGamesFiltered = allGames.FindAll(x => x.ActiveRandomOpponentGame());

            if (allGamesFiltered.Count < MAX_SIMULTANEOUS_ACTIVE_RANDOM_OPPONENT_GAMES)
            {
                bAllowed = true;
            }
        }

        return bAllowed;
    }

    /// <summary>
    /// Sim games are blocked during the playoffs, and at most one may be active, so any active sim
    /// game blocks another.
    /// </summary>
    public bool AllowedToStartSimGame()
    {
        bool bAllowed = false;

        if (UserStatData.HasTriedTutorial == true && UserProgressionData.CurrentlyInPlayoffs == false) //can't be in playoffs to start sim games
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> allGamesFiltered = allGames.FindAll(x => x.ActiveSimGame());

            if (allGamesFiltered.Count < MAX_SIMULTANEOUS_ACTIVE_SIM_GAMES)
            {
                bAllowed = true;
            }
        }

        return bAllowed;
    }


    /// <summary>
    /// The reverse of the sim rule: a playoff game may start only while CurrentlyInPlayoffs is
    /// true, and only when none is already active.
    /// </summary>
    public bool AllowedToStartPlayoffGame()
    {
        bool bAllowed = false;

        if (UserStatData.HasTriedTutorial == true && UserProgressionData.CurrentlyInPlayoffs )
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> allGamesFiltered = allGames.FindAll(x => x.ActivePlayoffGame());

            if (allGamesFiltered.Count < MAX_SIMULTANEOUS_ACTIVE_PLAYOFF_GAMES)
            {
                bAllowed = true;
            }
        }

        return bAllowed;
    }

    /// <summary>
    /// Draft pick hint: the user has played at least one inning, is in division 0, owns a draft
    /// pick, and the hint is not disabled. Franchise player help takes priority and suppresses this
    /// hint while it applies.
    /// </summary>
    public bool DoesUserNeedDraftPickHelp()
    {
        bool bRetVal = false;

        if( UserStatData.InningsPlayed > 0 && !DoesUserNeedFranchisePlayerHelp() && UserProgressionData.DivisionRank == 0 && DoesUserOwnAnyDraftPicks() && !bTemporarilyDisableDraftPickHelp )
            bRetVal = true;

        return bRetVal;
    }

    /// <summary>
    /// Checks configured draft picks by sort index from 1 up to the configured count, skips indices
    /// that return null, and stops at the first pick the stored user owns. No configured picks
    /// gives false.
    /// </summary>
    public bool DoesUserOwnAnyDraftPicks()
    {
        bool bRetVal = false;

        DraftPicks draftPicks = AppManager.Instance.StorageManager.Configuration.DraftPicks;
        {
            DraftPick dp;
            int nDraftPicks = draftPicks.Items.Length;
            for( int nIndex = 1; nIndex <= nDraftPicks; nIndex++ )
            {
                dp = draftPicks.GetBySortIndex( nIndex );
                if( dp != null && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes( dp ) > 0 )
                {
                    bRetVal = true;
                    break;
                }
            }
        }

        return bRetVal;
    }

    /// <summary>
    /// Franchise player hint: the user has played, has never received a franchise player, and holds
    /// at least one "Franchise Player Coin" consumable.
    /// </summary>
    public bool DoesUserNeedFranchisePlayerHelp()
    {
        bool bRetVal = false;

        if( UserStatData.InningsPlayed > 0 && MiscUserData.HasGottenFranchisePlayer == false && ConsumablesOwned.HowManyOwned( "Franchise Player Coin" ) > 0 )
            bRetVal = true;

        return bRetVal;
    }

    /// <summary>
    /// Bonus game hint, shown only when neither the draft pick nor the franchise hint applies and a
    /// "Bonus Game" consumable is owned. A user who never tried a bonus game always qualifies.
    /// </summary>
    public bool DoesUserNeedBonusGameHelp()
    {
        bool bRetVal = false;

        if( UserStatData.InningsPlayed > 0 && DoesUserNeedDraftPickHelp() == false && DoesUserNeedFranchisePlayerHelp() == false && ConsumablesOwned.HowManyOwned( "Bonus Game" ) > 0 )
        {
            if( UserStatData.HasTriedABonusGame == false )
                bRetVal = true;
            else
            {
                // After a first bonus game, the hint returns only in division 0 when a sim game
                // may start, no game awaits the user's turn, and more than two await the opponent.
                // For example, 0 your-turn and 3 their-turn games qualify; 2 their-turn games do
                // not.
                if( UserProgressionData.DivisionRank == 0 && AllowedToStartSimGame() == true )
                {
                    List<GameMetaData> allGames = GameList.ToList();
                    List<GameMetaData> yourTurnGames = allGames.FindAll( x => x.YourTurnGame() );
                    List<GameMetaData> theirTurnGames = allGames.FindAll( x => x.TheirTurnGame() );
                    if( yourTurnGames.Count == 0 && theirTurnGames.Count > 2 )
                        bRetVal = true;
                }
            }
        }

        return bRetVal;
    }

    public bool DoesUserNeedMatchMeHelp()
    {
        bool bRetVal = false;

        // Match-me hint: the user has tried the tutorial but played no innings, no game setup is
        // in progress, and the stored game list is empty.
        if( UserStatData.InningsPlayed == 0 && UserStatData.HasTriedTutorial == true && AppManager.Instance.SettingUpGame == false )
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            if( allGames.Count == 0 )
                bRetVal = true;
        }

        return bRetVal;
    }

    public bool DoesUserNeedChangeNameHelp()
    {
        bool bRetVal = false;

        // Lowest priority of the hints before achievements. It applies only when the bonus game,
        // draft pick, match-me and franchise hints are all inactive and more than five innings
        // have been played.
        if( DoesUserNeedBonusGameHelp() == false && DoesUserNeedDraftPickHelp() == false && DoesUserNeedMatchMeHelp() == false && DoesUserNeedFranchisePlayerHelp() == false && UserStatData.InningsPlayed > 5 )
        {
            if( UserProgressionData.DivisionRank == 0 && UserStatData.HasChangedHisName == false )
            {
                bRetVal = true;
            }
            else if (AppManager.Instance.StorageManager.UserData.Name.Length > 4 && AppManager.Instance.StorageManager.UserData.Name.Substring(0, 5).ToUpper().Equals("GUEST"))
            {
                bRetVal = true;
            }
        }

        return bRetVal;
    }

    public bool DoesUserNeedCollectAchievementsHelp()
    {
        bool bRetVal = false;

        // Shown only when every other hint is inactive. Since && binds tighter than ||, the test
        // is (division 0 and any uncollected) or more than four uncollected. For example, division
        // 2 with 3 uncollected gives false, and with 5 gives true.
        if( DoesUserNeedDraftPickHelp() == false && DoesUserNeedBonusGameHelp() == false && DoesUserNeedMatchMeHelp() == false && DoesUserNeedChangeNameHelp() == false && DoesUserNeedFranchisePlayerHelp() == false)
        {
            int nUncollected = Achievements.HowManyDoesUserHaveUncollected();
            if(  AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0 && nUncollected > 0  ||  nUncollected > 4 )
                bRetVal = true;
        }

        return bRetVal;
    }

    /// <summary>
    /// Matchmaking score: the division rank, plus 600 for locale "ja" or 500 for "ko", plus 750
    /// when the user is flagged as a cheater. For example, rank 2 in "ja" while flagged gives 2 +
    /// 600 + 750 = 1352. Locale matching is exact, so other locale strings add nothing.
    /// </summary>
    public int GetRandomMatchScore()
    {
        int rankingVariability = UserProgressionData.DivisionRank;

        if (Zenmetor.Localization.Strings.Locale.Equals("ja"))
        {
            rankingVariability += JAPAN_MATCH_SCORE_OFFSET;
        }
        else if (Zenmetor.Localization.Strings.Locale.Equals("ko"))
        {
            rankingVariability += KOREA_MATCH_SCORE_OFFSET;
        }

        if (MiscUserData.FlaggedAsCheater)
        {
            rankingVariability += CHEATER_MATCH_SCORE_OFFSET;
        }

        return rankingVariability;
    }

    /// <summary>
    /// Same offsets as GetRandomMatchScore, but any argument other than -1 replaces the division
    /// rank as the base. For example, an override of 3 in "ko" while unflagged gives 503.
    /// </summary>
    public int GetBonusGameMatchScore(int iOverrideMatchScore = -1)
    {
        int rankingVariability = UserProgressionData.DivisionRank;

        if (iOverrideMatchScore != -1)
            rankingVariability = iOverrideMatchScore;

        if (Zenmetor.Localization.Strings.Locale.Equals("ja"))
        {
            rankingVariability += JAPAN_MATCH_SCORE_OFFSET;
        }
        else if (Zenmetor.Localization.Strings.Locale.Equals("ko"))
        {
            rankingVariability += KOREA_MATCH_SCORE_OFFSET;
        }

        if (MiscUserData.FlaggedAsCheater)
        {
            rankingVariability += CHEATER_MATCH_SCORE_OFFSET;
        }

        return rankingVariability;
    }

    /// <summary>
    /// Franchise players count only when requested and when the franchise roster exists. Active
    /// roster and inactive players are always checked, so both must be non-null.
    /// </summary>
    public bool IsPlayerOwned(string ID, bool CheckFranchisePlayersToo = false)
    {
        if( CheckFranchisePlayersToo && FranchiseRosterData != null )
        {
            foreach( FranchiseRosterPlayer trp in FranchiseRosterData.Players )
            {
                if( trp.ID == ID )
                    return true;
            }
        }

        return (RosterData.Contains(ID) || InactivePlayers.PlayerIds.Contains(ID));
    }

    /// <summary>
    /// Drops per-player stats for players the user no longer owns, under any roster including the
    /// franchise one, who also played too little of the team's season to keep them. Owned players
    /// and IDs unknown to PlayerDataList are always kept. Saves only when at least one entry was
    /// removed.
    /// </summary>
    public void UpdateStatsToRemoveOldPlayers()
    {
        DictionaryOfStats playerStats = PlayerStats;
        bool bMadeChanges = false;

        if (playerStats != null && playerStats.Items != null)
        {
            int playerStatsCount;
            int iGameStat;
            int iGamesStartedStat;
            int iTeamGamesPlayed;
            string strID;
            PlayerData playerData;

            // The team's games played is the yardstick every player's threshold is compared
            // against.
            iTeamGamesPlayed = ForTeamStats.Get(EStats.GamesPlayed);

            playerStatsCount = PlayerStats.Items.Count;
            // Walks the entries from the last index down to the first while entries may be removed
            // along the way.
            for (int nIndex = playerStatsCount - 1; nIndex >= 0; nIndex--)
            {
                strID = PlayerStats.Items.ElementAt(nIndex).Key;

                if (IsPlayerOwned(strID, true) == false)
                {
                    playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

                    if (playerData != null)
                    {
                        bool bKeepPlayerStats = false;
                        iGameStat = PlayerStats.Get(strID, EStats.GamesPlayed);

                        if (playerData.IsBatter() == true)
                        {
                            // Batters keep their stats with appearances in at least half the
                            // team's games. For example, with 40 team games a batter needs 20.
                            if (iGameStat + iGameStat >= iTeamGamesPlayed)
                            {
                                bKeepPlayerStats = true;
                            }
                        }
                        else
                        {
                            //pitchers
                            iGamesStartedStat = PlayerStats.Get(strID, EStats.GamesStarted);
                            // Pitchers keep their stats with appearances in a quarter of the
                            // team's games, or starts in a twelfth of them. With 40 team games, 10
                            // appearances or 4 starts suffice (4 × 12 = 48), but 3 starts do not
                            // (36).
                            if (iGameStat * 4 >= iTeamGamesPlayed)
                            {
                                bKeepPlayerStats = true;
                            }
                            else
                            if (iGamesStartedStat * 12 >= iTeamGamesPlayed)
                            {
                                bKeepPlayerStats = true;
                            }
                        }

                        // Only players failing every threshold are removed.
                        if (bKeepPlayerStats == false)
                        {
                            // Removal is by key, so the index loop continues with the remaining
                            // lower indices.
                            PlayerStats.Items.Remove(strID);
                            bMadeChanges = true;
                        }
                    }
                }
            }
        }

        if (bMadeChanges == true)
            AppManager.Instance.StorageManager.SaveUserStatsData(null);
    }

    /// <summary>
    /// A franchise player counts as active while GamesLeft is above zero; a missing franchise
    /// roster gives false.
    /// </summary>
    public bool DoesUserHaveActiveFranchisePlayers()
    {
        bool bRetVal = false;

        if( FranchiseRosterData != null )
        {
            foreach( FranchiseRosterPlayer trp in FranchiseRosterData.Players )
            {
                if( trp.GamesLeft > 0 )
                {
                    bRetVal = true;
                    break;
                }
            }
        }

        return bRetVal;
    }

    /// <summary>
    /// Both steps always run: the player is placed on the roster, and then removed from the
    /// franchise roster. The result is true if either step reports true, and newRosterPos comes
    /// from the roster step.
    /// </summary>
    public bool AddNewlyAcquiredPlayerToTeam( string strID, out ERosterPositionType newRosterPos )
    {
        bool bRetVal = RosterData.ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense( strID, out newRosterPos );
        bool bRetVal2 = FranchiseRosterData.RemovePlayerFromFranchiseRoster( strID );

        return (bRetVal || bRetVal2);
    }

    #endregion
}




/// <summary>
/// Snapshot of one tournament entrant, with exactly the fields InitBracketTournamentData reads to
/// rate the entrant and fill a round.
/// </summary>
public class UserDataForTournament
{
    public RosterData RosterData { get; set; }
    public UpgradesOwned UpgradesOwned { get; set; }
    public string ActiveUniformID { get; set; }
    public Gameplan Gameplan { get; set; }
    public UserProgressionData UserProgressionData { get; set; }

    public string ID;
    public string Name;

    public UserDataForTournament() { }

    public UserDataForTournament(string ID, string Name, RosterData RosterData, UpgradesOwned UpgradesOwned, string ActiveUniformID, Gameplan Gameplan, UserProgressionData UserProgressionData)
    {
        this.ID = ID;
        this.Name = Name;
        this.RosterData = RosterData;
        this.UpgradesOwned = UpgradesOwned;
        this.ActiveUniformID = ActiveUniformID;
        this.Gameplan = Gameplan;
        this.UserProgressionData = UserProgressionData;

    }
}


/// <summary>
/// A nested class in UserData that encapsulates the User's lifetime stats.
/// </summary>
[System.Serializable]
[XmlTypeAttribute("UserStatData")] 
public class UserStatData : Serializable<UserStatData>
{
	/// <summary>
	/// Parameterless constructor for serialization. HeadToHeadStats is not created here, so it
	/// stays null until assigned or loaded.
	/// </summary>
	public UserStatData() {}

    /// <summary>
    /// Number of regular season overall wins.
    /// </summary>
	[XmlAttributeAttribute("OverallWins")] 
	public int OverallWins { get; set; }

    /// <summary>
    /// Number of regular season overall losses.
    /// </summary>
	[XmlAttributeAttribute("OverallLosses")] 
	public int OverallLosses { get; set; }

    /// <summary>
    /// Number of regular season streak.
    /// </summary>
	[XmlAttributeAttribute("OverallStreak")] 
	public int OverallStreak { get; set; }

    /// <summary>
    /// Number of lifetime inning's played.
    /// </summary>
	[XmlAttributeAttribute("InningsPlayed")] 
	public int InningsPlayed { get; set; }

    /// <summary>
    /// Has the user tried the tutorial?
    /// </summary>
	[XmlAttributeAttribute("HasTriedTutorial")] 
	public bool HasTriedTutorial { get; set; }

    /// <summary>
    /// Has the user tried a bonus game?
    /// </summary>
    [XmlAttributeAttribute("HasTriedABonusGame")]
    public bool HasTriedABonusGame { get; set; }

    /// <summary>
    /// Has the user ever opened a draft pick he bought with premium currency?
    /// </summary>
    [XmlAttributeAttribute("HasOpenedAPremiumCurrencyDraftPick")]
    public bool HasOpenedAPremiumCurrencyDraftPick { get; set; }

    /// <summary>
    /// Has the user ever changed his name from "Guest"?
    /// </summary>
    [XmlAttributeAttribute("HasChangedHisName")]
    public bool HasChangedHisName { get; set; }

    /// <summary>
    /// Number of public league championships won.
    /// </summary>
	[XmlAttributeAttribute("PublicLeagueChampionships")] 
	public int PublicLeagueChampionships { get; set; }

    /// <summary>
    /// Number of private league championships won.
    /// </summary>
	[XmlAttributeAttribute("PrivateLeagueChampionships")] 
	public int PrivateLeagueChampionships { get; set; }

    /// <summary>
    /// Number of leaderboard tournament championships won.
    /// </summary>
	[XmlAttributeAttribute("LeaderboardTournamentChampionships")] 
	public int LeaderboardTournamentChampionships { get; set; }

    /// <summary>
    /// Stored as an XML attribute, like the other counters in this record.
    /// </summary>
    [XmlAttributeAttribute("BracketPlayoffChampionships")] 
	public int BracketPlayoffChampionships { get; set; }
    
	/// <summary>
	/// Each entry is written as a repeated HeadToHeadStat element rather than inside a wrapping
	/// list element.
	/// </summary>
	[XmlElement("HeadToHeadStat")] 
	public List<HeadToHeadStat> HeadToHeadStats { get; set; }

	[XmlAttributeAttribute("HasReceivedFacebookReward")] 
	public bool HasReceivedFacebookReward { get; set; }
}

/// <summary>
/// A nested class in UserData that encapsulates the User's progression, tiering, and ranking.
/// </summary>
[System.Serializable]
[XmlTypeAttribute("UserProgressionData")] 
public class UserProgressionData : Serializable<UserProgressionData>
{
	/// <summary>
	/// Parameterless constructor for serialization; every field starts at its default, so
	/// DivisionRank starts at 0, the first division.
	/// </summary>
	public UserProgressionData() {}

    /// <summary>
    /// What is user's DivisionRank ( called Rookie League, etc ), zero based index, currently 0-4 only ( there's only 5 divisions right now ).
    /// </summary>
	[XmlAttributeAttribute("DivisionRank")] 
	public int DivisionRank { get; set; }

    /// <summary>
    /// The number of division wins the user has obtained.
    /// </summary>
	[XmlAttributeAttribute("DivisionWins")] 
	public int DivisionWins { get; set; }

    /// <summary>
    /// Is the user currently in the playoffs?
    /// </summary>
	[XmlAttributeAttribute("CurrentlyInPlayoffs")] 
	public bool CurrentlyInPlayoffs { get; set; }

    /// <summary>
    /// The number of playoff wins the user has obtained.
    /// </summary>
	[XmlAttributeAttribute("PlayoffWins")] 
	public int PlayoffWins { get; set; }

    /// <summary>
    /// The number of playoff losses the user has obtained.
    /// </summary>
	[XmlAttributeAttribute("PlayoffLosses")] 
	public int PlayoffLosses { get; set; }

    /// <summary>
    /// What's the highest the user has ever gotten. DivisionRank won't go down when you lose playoffs so HighestDivisionRank can keep track of that.
    /// </summary>
	[XmlAttributeAttribute("HighestDivisionChampionships")] 
	public int HighestDivisionChampionships { get; set; }

    /// <summary>
    /// Did the user just made playoffs (between games, Main Menu screen after the last game of the Regular Season)?
    /// </summary>
	[XmlAttributeAttribute("JustMadePlayoffs")] 
	public bool JustMadePlayoffs { get; set; }

    /// <summary>
    /// Did the user just win playoffs and got promoted?
    /// </summary>
	[XmlAttributeAttribute("JustWonPlayoffsAndGotPromoted")] 
	public bool JustWonPlayoffsAndGotPromoted { get; set; }

    /// <summary>
    /// What was the DivisionRank for the users last playoff win. We need this when JustWonPlayoffsAndGotPromoted is false because the resulting DivisionRank will have changed at that point.
    /// </summary>
	[XmlAttributeAttribute("DivisionRankForMostRecentPlayoffWin")] 
	public int DivisionRankForMostRecentPlayoffWin { get; set; }

    /// <summary>
    /// Did the user just win playoffs for the division he's been kicking butt in for so long?
    /// </summary>
	[XmlAttributeAttribute("JustWonPlayoffsForHighestDivChampionship")] 
	public bool JustWonPlayoffsForHighestDivChampionship { get; set; }

    /// <summary>
    /// Did the user just lose in the playoffs?
    /// </summary>
	[XmlAttributeAttribute("JustLostPlayoffs")] 
	public bool JustLostPlayoffs { get; set; }
}
