using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a class that acts as a base for a Storage manager class
/// </summary>
public abstract class BaseStorageManager
{
    /// <summary>
    /// Gets or sets a value indicating whether refresh is needed.
    /// </summary>
    /// <value><c>true</c> if refresh is needed; otherwise, <c>false</c>.</value>
    private bool _RefreshNeeded = false;
    /// <summary>
    /// Gets or sets a value indicating whether refresh is requested.
    /// </summary>
    /// <value><c>true</c> if refresh is requested; otherwise, <c>false</c>.</value>
    private bool _RefreshRequested;

    /// <summary>
    /// Represents an initalization method
    /// </summary>
    /// <returns>An IEnumerator</returns>
    public abstract IEnumerator Init();

    /// <summary>
    /// Represents an Update method
    /// </summary>
    public abstract void Update();

    /// <summary>
    /// Represents a method that changes the nickname associated with this user to a new nickname
    /// </summary>
    /// <param name="newNickname">is the new requested nickname</param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void ChangeNickname(string newNickname, Action<bool, List<string>> callback);

    /// <summary>
    /// Represents a method that saves roster usage data
    /// </summary>
    /// <param name="callback"></param>
    public abstract void SaveRosterData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves 'user favorite team' stats
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void SaveUserStatsData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves how much the user has spent in IAPs throughout their lifetime
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void SaveIAPAmountSpent(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the user's progression data
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void SaveUserProgressionData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the user's achievement data
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void SaveUserAchievementData(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to find a random match
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void FindRandomMatch(Action<GameData> callback);

    /// <summary>
    /// Represents a method that cancels random matching
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void CancelRandomMatching(Action<bool> callback);

    /// <summary>
    /// Represents a method that finds a match against someone with the specified nickname
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void NicknameMatch(string nickname, Action<StartGameParams> callback);

    /// <summary>
    /// Represents a method that creates a league game between the user and an opponent for a given leagueID
    /// </summary>
    /// <param name="strOpponentID"></param>
    /// <param name="strLeagueID"></param>
    /// <param name="callback"></param>
    public abstract void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID, string strOpponentLeagueName, DateTime dateTimeLeagueExpires, Action<StartGameParams> callback);

    /// <summary>
    /// Represents a method that finds a match against someone with the specified email
    /// </summary>
    /// <param name="email"></param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void EmailMatch(string email, Action<StartGameParams> callback);

    /// <summary>
    /// Represents a method that finds a match against someone with the specified facebook id
    /// </summary>
    /// <param name="facebookId"></param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void FacebookMatch(string facebookId, Action<StartGameParams> callback);

    /// <summary>
    /// Represents a method that refreshes a game lists
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void RefreshGameList(Action<bool> callback);

    /// <summary>
    /// Represents a method that loads the information for a game specified by the game meta data
    /// </summary>
    /// <param name="gameMetaData"></param>
    /// <param name="callback"></param>
    public abstract void LoadActiveGame(GameMetaData gameMetaData, Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the state of the current active game
    /// </summary>
    abstract public void SaveActiveGame(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the hit result of the current active game
    /// </summary>
    abstract public void SaveActiveGameHitResult(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to register a email player with the provided credentials
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void RegisterEmailPlayer(string email, string password, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to login the email player with the provided credentials
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void LoginEmailPlayer(string email, string password, Action<bool> callback);

    /// <summary>
    /// Represents a method to log out a player logged in through email
    /// </summary>
    public abstract void EmailLogout();

    /// <summary>
    /// Represents a method to get the login status of the user
    /// </summary>
    /// <returns></returns>
    public abstract string LoginStatus();

    /// <summary>
    /// Represents a method that saves this user's pitching rotation data
    /// </summary>
    /// <param name="callback">is the action to perform when this completes</param>
    public abstract void SavePitchingRotationData(Action<bool> callback);

    /// <summary>
    /// Represents a method that sets the current currency values for the user on the server
    /// </summary>
    /// <param name="hard">is the new hard currency value</param>
    /// <param name="soft">is the new soft currency value</param>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void SetCurrencies(int hard, int soft, Action<bool> callback);

    /// <summary>
    /// Represents a method that gets the current currency values for the user on the server
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void GetCurrencies(Action<bool> callback);

    /// <summary>
    /// Represents a method that applies the specified currency delta to the user on the server
    /// </summary>
    /// <param name="type">is the type of currency being applied</param>
    /// <param name="delta">is the amount of the delta to apply (positive to increment, negative to decrement)</param>
    public abstract void ApplyCurrencyDelta(ECurrencyType type, int delta, Action<bool> callback, bool suppressCurrencyFailDialog = false);

    /// <summary>
    /// Represents a method that checks to see if a player has enough money
    /// </summary>
    /// <param name="soft">Soft Currency Amount</param>
    /// <param name="hard">Hard Currency Amount</param>
    /// <param name="successCallback">Called when Enough Money</param>
    /// <param name="failCallback">Called when Not Enough Money</param>
    public abstract void CheckIfUserHasEnoughCurrency(int soft, int hard, Action successCallback, Action failCallback);

    /// <summary>
    /// Represents a method that attempts to buys an additional franchise slot for the user
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void PurchaseFranchiseSlot(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to add the specified player to the user's Franchise Roster while decrementing the user's coins
    /// </summary>
    /// <param name="player">The FranchisePlayer to add to the Franchise Roster</param>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void PurchaseFranchisePlayerForCoins(FranchisePlayer player, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to add the specified player to the user's Franchise Roster while decrementing the user's hard and soft currency
    /// </summary>
    /// <param name="player">The FranchisePlayer to add to the Franchise Roster</param>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void PurchaseFranchisePlayerForCurrency(FranchisePlayer player, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to load free agent data for the user
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void LoadFreeAgentData(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to save free agent data for the user
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void SaveFreeAgentData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves inactive players data
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void SaveInactivePlayersData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves 'upgrades owned' data
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void SaveUpgradesData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves 'gameplan' data
    /// </summary>
    /// <param name="callback">is the callback function for when the server returns the response to this call</param>
    public abstract void SaveGameplanData(Action<bool> callback);

    /// <summary>
    /// Represents a method that buys a consumable pack
    /// </summary>
    /// <param name="consumablePack">is the consumable pack to buy</param>
    /// <param name="callback">is the call back function when the server has responded</param>
    /// <param name="bSupressIAPPopup">if this is true, it won't pop up an IAP explanation if the user tries to use a conumable and doesn't have enough money and needs to buy more</param>
    /// <param name="bUseInFlowAlternatePrice">if this is true, uses the in flow alternate hardcurrency price</param>
    public abstract void BuyConsumablePack(ConsumablePack consumablePack, Action<StorageManagerReturnCode> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false);

    /// <summary>
    /// Represents a method that uses a consumable by category
    /// </summary>
    /// <param name="category">is the consumable category to be used</param>
    /// <param name="callback">is the call back function when the server has responded</param>
    public abstract void UseConsumable(string category, Action<bool> callback);

    /// <summary>
    /// Represents a method that buys a tournament game restart
    /// </summary>
    /// <param name="iPrice">is the price of the restart</param>
    /// <param name="bHardCurrency">if this is true, then the next param is the hard currency price, otherwise soft</param>
    /// <param name="callback">is the call back function when the server has responded</param>
    public abstract void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, Action<StorageManagerReturnCode> callback);

    /// <summary>
    /// Represents a method that buys a player pack
    /// </summary>
    /// <param name="playersToAdd"></param>
    /// <param name="draftPicksToAdd"></param>
    /// <param name="draftPicksToRemove"></param>
    /// <param name="priceSC"></param>
    /// <param name="priceHC"></param>
    /// <param name="callback"></param>
    public abstract void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, int priceSC, int priceHC, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to purchase an upgrade
    /// </summary>
    /// <param name="category">is the category of the requested upgrade to purchase</param>
    /// <param name="currencyType">is the currency type of the upgrade that is being fetched</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to apply the facebook reward incentive
    /// </summary>
    /// <param name="dp">The Draft Pick for the player to add as a result of the reward</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void ApplyFacebookReward(DraftPick dp, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to buy the specified uniform
    /// </summary>
    /// <param name="uniform">is the requested uniform to buy</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void BuyUniform(Uniform uniform, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to save this user's active uniform to the server
    /// </summary>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void SaveActiveUniform(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to create a rematch against the specified opponent id
    /// </summary>
    /// <param name="opponentId">is the id of the opponent against whom to create the rematch</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void Rematch(string opponentId, Action<bool> callback);

    /// <summary>
    /// Represents a method that starts a sim game where only the last 3 innings are calculated
    /// </summary>
    /// <param name="full">indicates whether or not to start a SIM game where all innings are calculated</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void StartSimGame(bool full, Action<StartGameParams> callback);

    /// <summary>
    /// Starts a new playoff game
    /// </summary>
    /// <param name="newGame">game to start</param>
    /// <param name="callback">call back for server</param>
    public abstract void StartPlayoffGame(GameData newGame, Action<GameData> callback);

    /// <summary>
    /// Represents a method that attempts to start a new tournament game
    /// </summary>
    /// <param name="newGame">is the game to start</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void StartTournamentGame(GameData newGame, Action<GameData> callback);

    /// <summary>
    /// Represents a method that attempts to save the draft picks owned for this user
    /// </summary>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void SaveDraftPicksOwned(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to add a drafts pick to owned for this user
    /// </summary>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void AddDraftPickToOwned(DraftPick dp, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to save the consumables owned for this user
    /// </summary>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void SaveConsumablesOwned(Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to buy a draft pick
    /// </summary>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void BuyDraftPick(DraftPick draftPick, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to convert a user's soft currency to hard currency
    /// </summary>
    /// <param name="pack">The pack to buy which contains the soft amount the user should have and the hard amount the user will have</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void ConvertHardCurrency(HardToSoftConversionPack pack, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to expire a given game because a player has not taken turn in a certain amount of time
    /// </summary>
    /// <param name="gameMetaData">The game meta data for the game to expire</param>
    /// <param name="callback">is the callback function to be executed when the current server request is handled</param>
    public abstract void ExpireGame(GameMetaData gameMetaData, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to connect to the user's facebook account.  The callback acts as a way to allow 
    /// for an action to be made after the connection action (e.g. create a new account since the inital step is to check on the
    /// server for an account for this user)
    /// </summary>
    public abstract void FacebookConnect(Action postConnectAction);

    /// <summary>
    /// Represents a method that attempts to logout this user from facebook
    /// </summary>
    public abstract void FacebookLogout();

    /// <summary>
    /// Represents a method that attempts to nudge the opponent of the game specified by the game meta data
    /// </summary>
    public abstract void NudgeOpponent(GameMetaData gameMetaData, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to get the login type for the user
    /// </summary>
    public abstract StorageManagerLoginType GetLoginType();

    /// <summary>
    /// Represents a method that gets the email adddress of the current zenmetor.io player, if that person is a email.io player
    /// </summary>
    public abstract string GetLoggedInEmailAddress();

    /// <summary>
    /// Represents a method that marks the current user as can't rate
    /// </summary>
    public abstract void MarkUserAsCannotRate(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the AB test group info
    /// </summary>
    public abstract void SaveABTestGroupInfo(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves misc user data
    /// </summary>
    public abstract void SaveMiscUserData(Action<bool> callback = null);

    /// <summary>
    /// Represents a method that saves the tiered spending data
    /// </summary>
    public abstract void SaveUserTieredSpendingData(Action<bool> callback);

    /// <summary>
    /// Represents a method that saves the roster, inactive players and franchise roster data, and optionally the tiered spending data
    /// </summary>
    public abstract void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bool bSaveUserTieredSpendingData, Action<bool> callback);

    /// <summary>
    /// Represents a method that saves leaderboard rewards claimed
    /// </summary>
    public abstract void SaveLeaderboardRewardsClaimed(Action<bool> callback);

    /// <summary>
    /// Represents a method that gets the current date time
    /// </summary>
    public abstract DateTime CurrentDateTime();

    /// <summary>
    /// Represents a method that awards a reward
    /// </summary>
    /// <param name="reward"></param>
    /// <param name="callback"></param>
    public abstract RewardData AwardReward(RewardData reward, Action<bool> callback);

    /// <summary>
    /// Represents a method that awards a specialty pack
    /// </summary>
    /// <param name="pack"></param>
    /// <param name="callback"></param>
    public abstract void AwardSpecialtyPack(SpecialtyPack pack, Action<bool> callback);

    /// <summary>
    /// Represents a method that adds hits, runs, wins to the user's leaderboard entry, if any
    /// </summary>
    /// <param name="hits"></param>
    /// <param name="runs"></param>
    /// <param name="wins"></param>
    /// <param name="callback"></param>
    public abstract void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback);

    /// <summary>
    /// Represents a method that gets leaderboard entries
    /// </summary>
    /// <param name="callback"></param>
    public abstract void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback);

    /// <summary>
    /// Represents a method that removes the user from a leaderboard
    /// </summary>
    /// <param name="leaderboardType"></param>
    /// <param name="callback"></param>
    public abstract void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action<bool> callback);

    /// <summary>
    /// Represents a method that gets the opponents for a given bracket tournament
    /// </summary>
    /// <param name="bracketTournament"></param>
    /// <param name="callback"></param>
    public abstract void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback);

    /// <summary>
    /// Represents a method that will reset the password and send an email to the client with the temporary password
    /// </summary>
    /// <param name="email"></param>
    /// <param name="callback"></param>
    public abstract void ForgotEmailPassword(string email, Action<bool, string, string> callback);

    /// <summary>
    /// Represents a method that will update the password of the user
    /// </summary>
    /// <param name="email"></param>
    public abstract void UpdateEmailPassword(string email, string oldPassword, string newPassword, Action<bool, string> callback);

    /// <summary>
    /// Represents a method that will send a push notification through the server
    /// </summary>
    public abstract void SendTurnPushNotification(string recepientId, string message, bool forNewGame, Action<bool> callback);

    /// <summary>
    /// Represents a method that will save a generic attribute through the server
    /// </summary>
    public abstract void SaveUserAttribute<T>(Serializable<T> attribute, Action<bool> callback)
        where T : Serializable<T>;

    /// <summary>
    /// Starts a Single Player Bracket Tournament
    /// </summary>
    /// <param name="bracketTournament"></param>
    /// <param name="callback"></param>
    public abstract void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to join a league
    /// </summary>
    /// <param name="LeagueTypeId"></param>
    /// <param name="currencyType"></param>
    /// <param name="strBucket"></param>
    /// <param name="callback"></param>
    public abstract void JoinLeague(string LeagueTypeId, ECurrencyType currencyType, string strBucket, Action<bool> callback);

    /// <summary>
    /// Represents a method that attempts to remove the user from the given league
    /// </summary>
    /// <param name="leagueData"></param>
    /// <param name="callback"></param>
    public abstract void RemoveFromLeague(LeagueData leagueData, Action<bool> callback);

    /// <summary>
    /// Represents a method that updates the data for this user in the given league
    /// </summary>
    /// <param name="LeagueData"></param>
    /// <param name="callback"></param>
    public abstract void UpdateLeagueUserData(LeagueData LeagueData, Action<bool> callback);

    /// <summary>
    /// Represents a method that refreshes leagues data (scores, expirations, etc.)
    /// </summary>
    /// <param name="callback"></param>
    public abstract void RefreshLeagues(Action<bool> callback);
    
    /// <summary>
    /// Represents a method that accepts game invites
    /// </summary>
    public abstract void AcceptGameInvites();
    /// <summary>
    /// Stops the storage manager
    /// </summary>
    public void Stop()
    {
        // Only the state is changed here. Any loop driven by Update has to check State itself.
        State = StorageManagerState.Stop;
    }

    /// <summary>
    /// Gets or sets a value indicating whether refresh is needed.
    /// </summary>
    /// <value><c>true</c> if refresh is needed; otherwise, <c>false</c>.</value>
    public bool RefreshNeeded
    {
        // The getter consumes the flag: the first read after it is set returns true and clears it,
        // so only one caller sees each request.
        get
        {
            if (_RefreshNeeded)
            {
                _RefreshNeeded = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        set
        {
            _RefreshNeeded = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether refresh is requested.
    /// </summary>
    /// <value><c>true</c> if refresh is requested; otherwise, <c>false</c>.</value>
    public bool RefreshRequested
    {
        // Same read-once behaviour as RefreshNeeded: reading true also resets the flag.
        get
        {
            if (_RefreshRequested)
            {
                _RefreshRequested = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        set
        {
            _RefreshRequested = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether refresh in progress.
    /// </summary>
    /// <value><c>true</c> if refresh in progress; otherwise, <c>false</c>.</value>
    public bool RefreshInProgress { set; get; }

    /// <summary>
    /// Gets or sets a value indicating whether we are in the process of a nudge.
    /// </summary>
    /// <value><c>true</c> if nudge in progress; otherwise, <c>false</c>.</value>
    public bool NudgeInProgress { set; get; }

    /// <summary>
    /// Gets or sets the state of the storage manager
    /// </summary>
    /// <value>The state.</value>
    public StorageManagerState State { set; get; }

    /// <summary>
    /// Gets or sets the state description of the state that the storage manager is in
    /// </summary>
    /// <value>The state description.</value>
    public string StateDescription { set; get; }

    /// <summary>
    /// Gets or sets the player data list.
    /// </summary>
    /// <value>The player data list.</value>
    public PlayerDataList PlayerDataList { set; get; }

    
    public UserData UserData { set; get; }


    public string[] BadWords { set; get; }

    /// <summary>
    /// Gets or sets the configuration.
    /// </summary>
    /// <value>The configuration.</value>
    public Configuration Configuration { set; get; }

    /// <summary>
    /// The sale packs win only while the current time falls inside their start and end dates, both
    /// ends inclusive. Otherwise the regular packs are returned.
    /// </summary>
    public SoftCurrencyPacks GetSoftCurrencyPacks()
    {
        // CurrentDateTime is called once per bound, so the two comparisons can use slightly
        // different times.
        if (this.Configuration.SoftCurrencyPacksSale != null &&
            this.Configuration.SoftCurrencyPacksSale.SaleStartDate <= this.CurrentDateTime() &&
            this.Configuration.SoftCurrencyPacksSale.SaleEndDate >= this.CurrentDateTime())
        {
            return (this.Configuration.SoftCurrencyPacksSale);
        }

        return (this.Configuration.SoftCurrencyPacks);
    }

    /// <summary>
    /// Same sale-window rule as GetSoftCurrencyPacks, applied to the hard currency packs.
    /// </summary>
    public HardCurrencyPacks GetHardCurrencyPacks()
    {
        if(this.Configuration.HardCurrencyPacksSale != null &&
            this.Configuration.HardCurrencyPacksSale.SaleStartDate <= this.CurrentDateTime() &&
            this.Configuration.HardCurrencyPacksSale.SaleEndDate >= this.CurrentDateTime())
        {
            Debug.Log("Found hard currency packs on sale");
            return (this.Configuration.HardCurrencyPacksSale);
        }
        
        Debug.Log("Using standard hard currency packs");
        return (this.Configuration.HardCurrencyPacks);
    }
}
