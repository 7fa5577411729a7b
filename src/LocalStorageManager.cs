/*
 * Offline, in-memory storage backend. It loads configuration, a player list, a bad-words list and
 * a debug user list from asset bundles, then answers account, matchmaking, purchase and save
 * requests by working on those objects directly. Matchmaking methods put each new game into a
 * private list, and later lookups search that list; game metadata goes into the users' game lists.
 * Purchases change the current UserData in place, and many charges go through ApplyCurrencyDelta.
 * Save calls persist nothing and report success. LoadConfigurationData must run before any user
 * lookup, because it fills UserDataList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using Random = UnityEngine.Random;

public class LocalStorageManager : BaseStorageManager
{
  /// <summary>
  /// Waiting list of user ID strings for random matching. The non-generic queue stores plain
  /// objects, so FindRandomMatch casts each dequeued entry back to String.
  /// </summary>
  private Queue	MatchQueue	= new Queue();
  /// <summary>
  /// Each game this class creates is appended here, and this class never removes one.
  /// LoadActiveGame, ExpireGame and RefreshGameList search it by game ID or team user ID.
  /// </summary>
  private List<GameData>	LocalGameData = new List<GameData>();
  /// <summary>
  /// A single comma is used to split the bad-words text. Entries are not trimmed, so "a, b" yields
  /// "a" and " b".
  /// </summary>
  private static char[] separator = new char[] { ',' };
  public RosterDataList DefaultRosterDataList;
  
  /// <summary>
  /// Debug user records filled by LoadConfigurationData. Every lookup by ID or name below reads
  /// from this list.
  /// </summary>
  public UserDataList UserDataList
  {
    get;
    set;
  }
  
  /// <summary>
  /// Starts as NotInitialized; only InitForEditor moves the state forward.
  /// </summary>
  public LocalStorageManager()
  {
    State = StorageManagerState.NotInitialized;
  }
  
  /// <summary>
  /// The state reads TaskInProgress until the last line sets it to Ready. Configuration must load
  /// first, because LoadLocalUserData reads UserDataList. The loaded user's currencies, consumables
  /// and uniforms are then replaced with new-user defaults.
  /// </summary>
  private void InitForEditor()
  {
    Debug.Log("LocalStorageManager - Initialize");
    State = StorageManagerState.TaskInProgress;
    
    LoadConfigurationData();
    // Must follow LoadConfigurationData, which fills UserDataList.
    LoadLocalUserData("ALSTAR");
      
    // Overwrites whatever currency the debug record held with the configured new-user defaults.
    UserData.HardCurrency = Configuration.NewUserDefaults.DefaultHardCurrency;
    UserData.SoftCurrency = Configuration.NewUserDefaults.DefaultSoftCurrency;

    UserData.ConsumablesOwned = new ConsumablesOwned();
    // One random default uniform is both owned and made active, so the active ID refers to an
    // owned uniform.
    Uniform newUserRandomDefaultUniform = Configuration.Uniforms.PickRandomDefault();
    UserData.UniformsOwned = new UniformsOwned();
    UserData.UniformsOwned.Items.Add(newUserRandomDefaultUniform.ID);
    UserData.ActiveUniformID = newUserRandomDefaultUniform.ID;
    
    State = StorageManagerState.Ready;
  }
  
  /// <summary>
  /// Does no loading itself. The coroutine ends after its single yield and leaves State unchanged.
  /// </summary>
  public override IEnumerator Init()
  {
    // This is needed so this looks like a coroutine
    yield return null;
  }
  
  /// <summary>
  /// Loads four assets in turn, and each one is optional. A missing asset leaves its property at
  /// its previous value instead of clearing it. Each XML asset is deserialized from a read-only
  /// MemoryStream over the asset's bytes.
  /// </summary>
  public void LoadConfigurationData()
  {
    // String.Format with no arguments returns the path unchanged, and the same holds for the paths
    // below.
    String configurationAssetPath = String.Format("Assets/Configs/XML/Configuration.xml");
    TextAsset configurationAsset = Zenmetor.AssetBundles.AssetBundles.Load(configurationAssetPath) as TextAsset;
    if (configurationAsset != null)
    {
      MemoryStream configurationStream = new MemoryStream(configurationAsset.bytes, false);
      XmlSerializer configurationSerializer = new XmlSerializer(typeof(Configuration));
      Configuration = configurationSerializer.Deserialize(configurationStream) as Configuration;
      configurationStream.Close();
    }
    
    String dataListAssetPath = String.Format("Assets/Configs/XML/PlayerDataList.xml");
    TextAsset dataListAsset = Zenmetor.AssetBundles.AssetBundles.Load(dataListAssetPath) as TextAsset;
    if (dataListAsset != null)
    {
      MemoryStream dataListStream = new MemoryStream(dataListAsset.bytes, false);
      XmlSerializer dataListSerializer = new XmlSerializer(typeof(PlayerDataList));
      PlayerDataList = dataListSerializer.Deserialize(dataListStream) as PlayerDataList;
      dataListStream.Close();
    }
    
    String badWordsAssetPath = String.Format("Assets/Configs/BadWordsList.txt");
    TextAsset badWordsListAsset = Zenmetor.AssetBundles.AssetBundles.Load(badWordsAssetPath) as TextAsset;
    
    if (badWordsListAsset != null)
    {
      // Splits on the comma only, so newlines and spaces stay part of the words.
      BadWords = badWordsListAsset.text.Split(separator);
    }
    // Loaded last; LoadUserData and every user lookup depend on this list.
    String userDataAssetPath = String.Format("Assets/Configs/XML/DebugUserDataList.xml");
    TextAsset userDataListAsset = Zenmetor.AssetBundles.AssetBundles.Load(userDataAssetPath) as TextAsset;
    if (userDataListAsset != null)
    {
      MemoryStream userDataListStream = new MemoryStream(userDataListAsset.bytes, false);
      XmlSerializer userDataListSerializer = new XmlSerializer(typeof(UserDataList));
      UserDataList = userDataListSerializer.Deserialize(userDataListStream) as UserDataList;
      userDataListStream.Close();      
    }
  } 
  
  public override void Update()
  {
  }
  
  /// <summary>
  /// Switches the current user to the record with this ID and clears its WantsToPlay flag, so the
  /// switched-in user does not start out waiting for a random match.
  /// </summary>
  public void LoadUserData(String ID)
  {
    UserData = UserDataList.getByID(ID);
    UserData.WantsToPlay = false;
  }
  
  /// <summary>
  /// Renames in memory only and reports success with no error list.
  /// </summary>
  public override void ChangeNickname(String newNickname, Action<Boolean, List<string>> callback)
  {
    UserData.Name = newNickname;

    if(callback != null)
      callback(true, null);
  }
  
  /// <summary>
  /// If an ID is waiting in MatchQueue, the current user is paired with that user. The game goes
  /// into both users' game lists and into LocalGameData, and the callback receives it. Otherwise
  /// the current user is queued and marked as wanting to play, and the callback receives null.
  /// </summary>
  public override void FindRandomMatch(Action<GameData> callback)
  {
    if(MatchQueue.Count > 0)
    {
      String opponentID = (String)MatchQueue.Dequeue();
      // Both participants are looked up in UserDataList so that each one's own GameList receives
      // the metadata.
      UserData meData = UserDataList.getByID(UserData.ID);
      UserData oppData = UserDataList.getByID(opponentID);

      GameData newGame = AppManager.Instance.GameManager.CreateGame(MatchType.RandomOpponent,
        meData.ID, meData.Name, meData.RosterData, meData.FranchiseRosterData, meData.UpgradesOwned, meData.Gameplan, meData.ActiveUniform, meData.UserProgressionData,
        oppData.ID, oppData.Name, oppData.RosterData, oppData.FranchiseRosterData, oppData.UpgradesOwned, oppData.Gameplan, oppData.ActiveUniform, oppData.UserProgressionData, null, DateTime.MaxValue);

      meData.GameList.AddOrUpdate(newGame.ToMetaData());
      oppData.GameList.AddOrUpdate(newGame.ToMetaData());
      
      // After a pairing the current user is queued again, so the next call finds them waiting.
      MatchQueue.Enqueue(UserData.ID);
      LocalGameData.Add(newGame);  // flagged for bug - for use of Friend Mode
      
      if(callback != null)
        callback(newGame);
    }
    else
    {
      MatchQueue.Enqueue(UserData.ID);
      UserData.WantsToPlay = true;
      
      if(callback != null)
        callback(null);
    }
  }
  
  /// <summary>
  /// Picks a random simulated opponent among other users with the same DivisionRank as the current
  /// user. It builds a Simulation game with parts simulated and returns it inside StartGameParams.
  /// </summary>
  public override void StartSimGame(Boolean full, Action<StartGameParams> callback)
  {
    List<int> activePlayers = new List<int>();
    for (int i = 0; i < UserDataList.Users.Length; i++)
    {
      // Candidates are other users in the same division rank as the current user; if there are
      // none, an error is reported through the callback.
      if ((UserDataList.Users[i].UserProgressionData.DivisionRank == AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank) &&
          (UserDataList.Users[i].ID != AppManager.Instance.StorageManager.UserData.ID)) 
      {
        activePlayers.Add(i);
      }
    }
    
    int currentActivePlayers = activePlayers.Count;
    if (currentActivePlayers == 0)
    {
      if(callback != null)
      {
        StartGameParams errorParams = new StartGameParams();
        errorParams.Error = true;
        errorParams.ErrorDescription = "Cannot find a simulated opponent in the same division";
        callback(errorParams);
      }
      return;
    }
    // Random.Range with int arguments excludes the upper bound. With 3 candidates the index is 0,
    // 1 or 2.
    int rndIndex = UnityEngine.Random.Range(0, currentActivePlayers);

    UserData simData = UserDataList.Users[activePlayers[rndIndex]];
    
    // The simulated user fills the first team slot with a null franchise roster. The current user
    // takes the second slot with full data.
    GameData newGame = AppManager.Instance.GameManager.CreateGame(MatchType.Simulation,
      simData.ID, simData.Name, simData.RosterData, null, simData.UpgradesOwned, simData.Gameplan, simData.ActiveUniform, simData.UserProgressionData,
      UserData.ID, UserData.Name, UserData.RosterData, UserData.FranchiseRosterData, UserData.UpgradesOwned, UserData.Gameplan, UserData.ActiveUniform, UserData.UserProgressionData, null, DateTime.MaxValue);
    newGame.SimulatePartsOfGame = true;
    // A short game flags the quick bonus length and jumps the scoreboard to the ninth inning.
    if (!full)
    {
      newGame.QuickBonusGameLength = true;
      newGame.Scoreboard.Inning = InGame.NINTH_INNING;
    }

    // Only the current user's game list is updated; the simulated user's record is left as it was.
    UserData.GameList.AddOrUpdate(newGame.ToMetaData());
    
    LocalGameData.Add(newGame);
    
    StartGameParams sgparams = new StartGameParams();
    sgparams.GameData = newGame;
    if(callback != null)
      callback(sgparams);
  }
  
  /// <summary>
  /// The caller builds the game. This method only records its metadata on the current user and
  /// stores it for later lookup.
  /// </summary>
  public override void StartPlayoffGame(GameData newGame, Action<GameData> callback)
  {
    UserData.GameList.AddOrUpdate(newGame.ToMetaData());
    
    LocalGameData.Add(newGame);
    
    if(callback != null)
      callback(newGame);
  }
  
  public override void StartTournamentGame(GameData newGame, Action<GameData> callback)
  {
    UserData.GameList.AddOrUpdate(newGame.ToMetaData());
    LocalGameData.Add(newGame);
    if(callback != null)
      callback(newGame);
  }
  
  /// <summary>
  /// Creates a Friend game against the user whose name matches. If no name matches, it reports an
  /// error through the callback, or returns silently when no callback is given.
  /// </summary>
  public override void NicknameMatch(String nickname, Action<StartGameParams> callback)
  {
    StartGameParams startGameParams = new StartGameParams();
    UserData meData = UserDataList.getByID(UserData.ID);
    UserData oppData = UserDataList.getByName(nickname);
    
    if(oppData == null)
    {
      if(callback != null)
      {
        startGameParams.Error = true;
        startGameParams.ErrorDescription = "Cannot find user with nickname " + nickname;
        callback(startGameParams);
      }
      return;
    }

    GameData newGame = AppManager.Instance.GameManager.CreateGame(MatchType.Friend,
      meData.ID, meData.Name, meData.RosterData, meData.FranchiseRosterData, meData.UpgradesOwned, meData.Gameplan, meData.ActiveUniform, meData.UserProgressionData,
      oppData.ID, oppData.Name, oppData.RosterData, oppData.FranchiseRosterData, oppData.UpgradesOwned, oppData.Gameplan, oppData.ActiveUniform, oppData.UserProgressionData, null, DateTime.MaxValue);

    meData.GameList.AddOrUpdate(newGame.ToMetaData());
    oppData.GameList.AddOrUpdate(newGame.ToMetaData());
    
    // The opponent's waiting flag is cleared once the game exists.
    oppData.WantsToPlay = false;
    LocalGameData.Add(newGame);  // flagged for bug - for use of Friend Mode
    
    startGameParams.GameData = newGame;

    if(callback != null)
      callback(startGameParams);
  }
  
  /// <summary>
  /// Works like NicknameMatch but finds the opponent by ID. It also attaches the league ID and
  /// expiry time to the game.
  /// </summary>
  public override void CreateLeagueGameWithOpponentIDForGivenLeagueID(String strOpponentID, String strLeagueID, String strOpponentLeagueName, DateTime dateTimeLeagueExpires, Action<StartGameParams> callback)
  {
    StartGameParams startGameParams = new StartGameParams();
    UserData meData = UserDataList.getByID(UserData.ID);
    UserData oppData = UserDataList.getByID(strOpponentID);
    
    if(oppData == null)
    {
      if(callback != null)
      {
        startGameParams.Error = true;
        startGameParams.ErrorDescription = "Cannot find user with id " + strOpponentID;
        callback(startGameParams);
      }
      return;
    }

    // The league display name wins whenever it is non-null, even when empty. Only null falls back
    // to the opponent's own name.
    String opponentName = strOpponentLeagueName ?? oppData.Name;
    GameData newGame = AppManager.Instance.GameManager.CreateGame(MatchType.Friend,
      meData.ID, meData.Name, meData.RosterData, meData.FranchiseRosterData, meData.UpgradesOwned, meData.Gameplan, meData.ActiveUniform, meData.UserProgressionData,
      oppData.ID, opponentName, oppData.RosterData, oppData.FranchiseRosterData, oppData.UpgradesOwned, oppData.Gameplan, oppData.ActiveUniform, oppData.UserProgressionData,
      strLeagueID, dateTimeLeagueExpires);

    // Only the current user's game list receives this league game.
    meData.GameList.AddOrUpdate(newGame.ToMetaData());
    LocalGameData.Add(newGame);  // flagged for bug - for use of Friend Mode
    
    startGameParams.GameData = newGame;

    if(callback != null)
      callback(startGameParams);
  }
  
  /// <summary>
  /// Clears NudgeInProgress and nothing else; the callback is not invoked.
  /// </summary>
  public override void NudgeOpponent(GameMetaData gameMetaData, Action<Boolean> callback)
  {
    Debug.Log("Nudging opponent... not implemented in local environment");
    NudgeInProgress = false;
  }
  
  /// <summary>
  /// Creates a Rematch game from both users' current data, records it in both game lists, and
  /// reports true.
  /// </summary>
  public override void Rematch(String opponentId, Action<Boolean> callback)
  {
    UserData meData = UserDataList.getByID(UserData.ID);
    UserData oppData = UserDataList.getByID(opponentId);
    
    GameData newGame = AppManager.Instance.GameManager.CreateGame(MatchType.Rematch,
      meData.ID, meData.Name, meData.RosterData, meData.FranchiseRosterData, meData.UpgradesOwned, meData.Gameplan, meData.ActiveUniform, meData.UserProgressionData,
      oppData.ID, oppData.Name, oppData.RosterData, oppData.FranchiseRosterData, oppData.UpgradesOwned, oppData.Gameplan, oppData.ActiveUniform, oppData.UserProgressionData, null, DateTime.MaxValue);

    meData.GameList.AddOrUpdate(newGame.ToMetaData());
    oppData.GameList.AddOrUpdate(newGame.ToMetaData());
    
    LocalGameData.Add(newGame);  // flagged for bug - for use of Friend Mode
    
    if(callback != null)
      callback(true);
  }

  /// <summary>
  /// Reports an error, but only when a callback is supplied; the Facebook variant below behaves the
  /// same way.
  /// </summary>
  public override void EmailMatch(String email, Action<StartGameParams> callback)
  {
    StartGameParams startGameParams = new StartGameParams();
    
    if(callback != null)
    {
      startGameParams.Error = true;
      startGameParams.ErrorDescription = "Email match is not implemented in the local build";
      callback(startGameParams);
    }
  }

  public override void FacebookMatch(String facebookId, Action<StartGameParams> callback)
  {
    StartGameParams startGameParams = new StartGameParams();
    
    if(callback != null)
    {
      startGameParams.Error = true;
      startGameParams.ErrorDescription = "Facebook match is not implemented in the local build";
      callback(startGameParams);
    }
  }
  
  public override StorageManagerLoginType GetLoginType()
  {
    return StorageManagerLoginType.Local;
  }
  
  public override string GetLoggedInEmailAddress()
  {
    return String.Empty;
  }
  
  /// <summary>
  /// Local data lives only in memory. This and the other Save methods below persist nothing and
  /// report success when given a callback.
  /// </summary>
  public override void SaveRosterData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }

  public override void SaveActiveUniform(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void SaveInactivePlayersData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void SaveUserStatsData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }

  public override void SaveIAPAmountSpent(Action<Boolean> callback)
  {
    // no-op
    if(callback != null)
      callback(true);
  }

  public override void SaveUserProgressionData(Action<Boolean> callback)
  {
    // no-op
    if(callback != null)
      callback(true);
  }
  
  public override void SaveUserAchievementData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  /// <summary>
  /// Rebuilds the current user's game list from LocalGameData. It keeps games where the user is the
  /// home team, plus games where the user is the visiting team and SimulatePartsOfGame is false.
  /// RefreshNeeded is set only after the callback has run.
  /// </summary>
  public override void RefreshGameList(Action<Boolean> callback)
  {
    List<GameData> resultList = LocalGameData.FindAll(item => {
      return item.HomeTeam.UserID == UserData.ID ||
      (item.VisitingTeam.UserID == UserData.ID && !item.SimulatePartsOfGame);});
    
    // A fresh GameList replaces the old one, so entries for games not in LocalGameData are
    // dropped.
    UserData.GameList = new GameList();
    foreach(GameData gameData in resultList)
    {
      UserData.GameList.Add(gameData.ToMetaData());
    }
    
    if(callback != null)
      callback(true);
    
    RefreshNeeded = true;
  }
  
  /// <summary>
  /// Asks the shell's pitchers and batters menus to refresh from the current data.
  /// </summary>
  public void RefreshDealsMenusForLocalStorageChangingUser()
  {
    ShellManager.Instance.teamPitchersMenu.Refresh();
    ShellManager.Instance.teamBattersMenu.Refresh();
  }
  
  /// <summary>
  /// Clears the waiting flag but leaves the user's ID in MatchQueue, so a later FindRandomMatch can
  /// still dequeue it.
  /// </summary>
  public override void CancelRandomMatching(Action<Boolean> callback)
  {
    UserData.WantsToPlay = false;
    
    if(callback != null)
      callback(true);
  }
  
  public override void LoadActiveGame(GameMetaData gameMetaData, Action<bool> callback)
  {
    // List.Find returns null when no game has the ID. ActiveGame can then become null while the
    // callback still receives true.
    AppManager.Instance.ActiveGame = LocalGameData.Find(item => item.ID == gameMetaData.ID);
    
    if(callback != null)
      callback(true);
  }
  
  public override void SaveActiveGame(Action<bool> callback)
  {
    // Stamps the active game with local time; ActiveGame must be non-null here.
    AppManager.Instance.ActiveGame.LastUpdatedTime = CurrentDateTime();
      
    if(callback != null)
      callback(true);
  }

  public override void SaveActiveGameHitResult(Action<bool> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void SaveFreeAgentData(Action<bool> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void LoadFreeAgentData(Action<bool> callback)
  {
    if(callback != null)
      callback(true);
  }

  /// <summary>
  /// The price is deducted through ApplyCurrencyDelta with no callback. A refused deduction goes
  /// unnoticed, and the pick is added regardless. Hard-currency prices are also passed to the
  /// tiered spending tracker.
  /// </summary>
  public override void BuyDraftPick(DraftPick draftPick, Action<bool> callback)
  {
    // handle SC, HC
    ApplyCurrencyDelta(draftPick.PriceCurrencyType, (-1) * draftPick.GetPriceForUser(), null);

    // update parm, potentially get needed roster data changes
    AddDraftPickToOwned(draftPick, null);

    if (draftPick.PriceCurrencyType == ECurrencyType.HARD)
    {
      AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(draftPick.GetPriceForUser());
    }
    
    if(callback != null)
      callback(true);
  }
  
  public override void SaveDraftPicksOwned(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void AddDraftPickToOwned(DraftPick dp, Action<bool> callback)
  {
    // Adds the pick through the application's storage manager instead of this instance's UserData
    // field.
    AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(dp);
    if (callback != null)
      callback(true);
  }
  
  public override void SaveConsumablesOwned(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void RegisterEmailPlayer(String email, String password, Action<Boolean> callback)
  {
    // Unlike most methods here, the callback is invoked without a null check, so callers must pass
    // one; LoginEmailPlayer below behaves the same way.
    callback(true);
  }
  
  public override void LoginEmailPlayer(String email, String password, Action<Boolean> callback)
  {
    callback(true);
  }
  
  public override void EmailLogout()
  {
    
  }
  
  public override void FacebookLogout()
  {
    
  }
  
  public override string LoginStatus()
  {
    return "Offline";
  }
  
  public override void SavePitchingRotationData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }
  
  public override void SaveUpgradesData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }

  public override void SaveGameplanData(Action<Boolean> callback)
  {
    if(callback != null)
      callback(true);
  }

  public override void SetCurrencies(int hard, int soft, Action<Boolean> callback)
  {
    // no-op
    if(callback != null)
      callback(true);
  }

  public override void GetCurrencies(Action<Boolean> callback)
  {
    // no-op
    if(callback != null)
      callback(true);
  }
  
  /// <summary>
  /// Adds Quantity copies of the category's consumable, then charges either the in-flow alternate
  /// price or the normal price. The alternate price is used only when requested and positive. For
  /// example, with the flag set and an alternate price of 0, the normal price is charged. The
  /// charge result is not checked, and the callback always gets Success.
  /// </summary>
  public override void BuyConsumablePack(ConsumablePack consumablePack, Action<StorageManagerReturnCode> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false)
  {
    int quantity = consumablePack.Quantity;
    Consumable c = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(consumablePack.Category);
    for (int i = 0; i < quantity; i++)
    {
      // The same looked-up Consumable is added once per unit, so a pack of 3 adds three entries.
      UserData.ConsumablesOwned.Items.Add(c);
    }
    if (bUseInFlowAlternatePrice && consumablePack.GetInFlowAlternativePriceForUser() > 0)
    {
      ApplyCurrencyDelta(consumablePack.InFlowAlternatePriceCurrencyType, (-1) * consumablePack.GetInFlowAlternativePriceForUser(), null);
      if (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD)
      {
        AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(consumablePack.GetInFlowAlternativePriceForUser());
      }
    }
    else
    {
      ApplyCurrencyDelta(consumablePack.PriceCurrencyType, (-1) * consumablePack.GetPriceForUser(), null);
      if (consumablePack.PriceCurrencyType == ECurrencyType.HARD)
      {
        AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(consumablePack.GetPriceForUser());
      }
    }
    // Logs the whole consumable inventory after every purchase.
    Debug.Log("Current list of consumables in user inventory");
    foreach (Consumable co in UserData.ConsumablesOwned.Items)
    {
      Debug.Log(" - " + co.Category);
    }
    if (callback != null)
      callback(StorageManagerReturnCode.Success);
  }
  
  /// <summary>
  /// The Boolean picks hard or soft currency. The price is deducted through ApplyCurrencyDelta, and
  /// Success is reported whatever the outcome.
  /// </summary>
  public override void BuyTournamentGameRestart(Int32 iPrice, Boolean bHardCurrency, Action<StorageManagerReturnCode> callback)
  {
    ECurrencyType currencyType;
    if (bHardCurrency)
    {
      currencyType = ECurrencyType.HARD;
    }
    else
    {
      currencyType = ECurrencyType.SOFT;
    }
    ApplyCurrencyDelta(currencyType, (-1) * iPrice, null);
    
    if (callback != null)
      callback(StorageManagerReturnCode.Success);
  }
  
  /// <summary>
  /// Ownership is granted before the charge, and the charge result is not checked. The price comes
  /// from the configured cost for the uniform's type, not from the uniform itself.
  /// </summary>
  public override void BuyUniform(Uniform u, Action<bool> callback)
  {
    // first add the uniform to the inventory
    UserData.UniformsOwned.Items.Add(u.ID);

    // then adjust currency
    UniformCost cost = Configuration.UniformCosts.GetByType(u.Type);
    ECurrencyType currencyType = cost.PriceCurrencyType;
    
    ApplyCurrencyDelta(currencyType, (-1) * cost.GetPriceForUser(), null);

    if (currencyType == ECurrencyType.HARD)
    {
      AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(cost.GetPriceForUser());
    }
    if(callback != null)
      callback(true);
  }

  public override void UseConsumable(String category, Action<Boolean> callback)
  {
    // The success flag comes straight from ConsumablesOwned.Use for this category.
    Boolean success = UserData.ConsumablesOwned.Use(category);
    
    if (callback != null)
    {
      callback(success);
    }
  }

  /// <summary>
  /// Grants players, adds and removes draft picks, then subtracts both prices. Each new player ID
  /// goes onto the inactive list and is passed to AddNewlyAcquiredPlayerToTeam. The position that
  /// method returns is not used here.
  /// </summary>
  public override void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, Int32 priceSC, Int32 priceHC, Action<Boolean> callback)
  {
    if (playersToAdd != null)
    {
      for(int i=0; i < playersToAdd.Count; i++)
      {
        PlayerData player = playersToAdd[i];
        UserData.InactivePlayers.PlayerIds.Add(player.ID);
        ERosterPositionType pos;
        UserData.AddNewlyAcquiredPlayerToTeam(player.ID, out pos);
      }
    }
    if (draftPicksToAdd != null)
    {
      for(int i=0; i < draftPicksToAdd.Count; i++)
      {
        UserData.DraftPicksOwned.Items.Add(draftPicksToAdd[i]);
      }
    }
    if (draftPicksToRemove != null)
    {
      for(int i=0; i < draftPicksToRemove.Count; i++)
      {
        // Picks are removed by ID through Pop.
        UserData.DraftPicksOwned.Pop(draftPicksToRemove[i].ID);
      }
    }
    // Prices are subtracted directly, skipping ApplyCurrencyDelta's positive-balance check, so a
    // balance can reach zero or go below it.
    UserData.SoftCurrency -= priceSC;
    UserData.HardCurrency -= priceHC;
    // Called even when priceHC is 0.
    AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(priceHC);

    if (callback != null)
      callback(true);
  }
  
  /// <summary>
  /// Raises the category's upgrade level by one and charges the cost configured for the new level.
  /// For example, at level 2 the level-3 entry is charged: the user price in hard currency, or the
  /// plain price in soft currency. The level is set before the charge, and the charge result is not
  /// checked.
  /// </summary>
  public override void PurchaseUpgrade (EUpgradeCategory category, ECurrencyType currencyType, Action<Boolean> callback)
  {
    UpgradesOwned upgradesOwned = UserData.UpgradesOwned;
    
    int currentLevel = upgradesOwned.GetUpgradeLevel (category);
    int newLevel = currentLevel + 1;
    
    Upgrade upgrade = Configuration.Upgrades.GetByCategory(category);
    UpgradeCost cost = Configuration.UpgradeCosts.GetByLevel(newLevel);

    upgradesOwned.SetUpgradeLevel(category, newLevel);

    
    ApplyCurrencyDelta(currencyType, (currencyType == ECurrencyType.HARD) ? (-1) * cost.GetHardCurrencyPriceForUser() : (-1) * cost.SoftCurrencyPrice, null);

    if (currencyType == ECurrencyType.HARD)
    {
      AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(cost.GetHardCurrencyPriceForUser());
    }
    if(callback != null)
      callback(true);
  }
  
  public override void PurchaseFranchiseSlot(Action<Boolean> callback)
  {
    FranchiseRosterData frd = UserData.FranchiseRosterData;
    FranchisePlayers fp = Configuration.FranchisePlayers;

    // Slot costs form an array indexed by the number of slots already unlocked. For example, with
    // 2 unlocked and five entries, the check uses entry 2. On success UnlockedSlots becomes 3, and
    // analytics logs entry 2 as FP_SLOT_3. Once UnlockedSlots reaches the array length, or hard
    // currency is below the next cost, the callback gets false.
    if(frd.UnlockedSlots < fp.HardCurrencyCost.Length)
    {
        if(UserData.HardCurrency >= fp.HardCurrencyCost[frd.UnlockedSlots])
        {
            frd.UnlockedSlots++;

            // report to analytics
            var newFranchiseSlotHardCost = fp.HardCurrencyCost[frd.UnlockedSlots - 1];
            var itemName = "FP_SLOT_" + frd.UnlockedSlots;
            var itemGroup = "FP_Slot";

            GameAnalytics.ReportCurrencySpentOnAnItem(true, newFranchiseSlotHardCost, itemName, itemGroup);
  
            if(callback != null)
                callback(true);
        }
        else
        {
            if(callback != null)
                callback(false);
        }
    }   
    else
    {
        if(callback != null)
            callback(false);
    }
  }

  /// <summary>
  /// Checks how many "Franchise Player Coin" consumables are owned, then calls Use once per coin of
  /// price. For example, a price of 3 calls Use three times. It then adds a franchise roster entry
  /// with the player's games, or adds those games to an existing entry's GamesLeft. With too few
  /// coins it shows the shell's dialog when a shell exists, and reports false.
  /// </summary>
  public override void PurchaseFranchisePlayerForCoins(FranchisePlayer player, Action<Boolean> callback)
  {
    ConsumablesOwned co = UserData.ConsumablesOwned;

    var priceInCoins = player.PriceCoins;
    if(priceInCoins <= co.HowManyOwned("Franchise Player Coin"))
    {      
      // purchase player
      for(int i = 0; i < priceInCoins; ++i)
      {
        co.Use("Franchise Player Coin");
      }

      // update account values
      FranchiseRosterPlayer frp = UserData.FranchiseRosterData.GetByID(player.ID);
      if ( frp == null )
      {
        UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
      }
      else
      {
        frp.GamesLeft += player.Games;
      }

      // buying a franchise player means the user has gotten one
      UserData.MiscUserData.HasGottenFranchisePlayer = true;

      // report to analytics
      GameAnalytics.ReportConsumableUsed(false, false, false, true);
      GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(player.ID);
  
      if (callback != null)
          callback(true);
    }
    else
    {
      Debug.Log("NOT ENOUGH COINS");
      if(ShellManager.Instance != null)
      {
        ShellManager.Instance.ShowNotEnoughFranchiseCoinsDialog();
      }
      
      if (callback != null)
          callback(false);
    }
  }

  /// <summary>
  /// Same flow as the coin purchase, but it checks and deducts hard currency directly. A balance
  /// equal to the price is enough and ends at zero.
  /// </summary>
  public override void PurchaseFranchisePlayerForCurrency(FranchisePlayer player, Action<Boolean> callback)
  {
    var priceInHC = player.PriceHC;
    if(priceInHC <= UserData.HardCurrency)
    {      
      UserData.HardCurrency -= priceInHC;

      // update account values
      FranchiseRosterPlayer frp = UserData.FranchiseRosterData.GetByID(player.ID);
      if ( frp == null )
      {
        UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
      }
      else
      {
        frp.GamesLeft += player.Games;
      }

      // report to analytics
      GameAnalytics.ReportCurrencySpentOnAnItem(true, priceInHC, player.ID, "Franchise Player");
      GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(player.ID);
  
      if (callback != null)
          callback(true);
    }
    else
    {
      Debug.Log("NOT ENOUGH HC");
      if(ShellManager.Instance != null)
      {
        ShellManager.Instance.ShowNotEnoughCurrencyDialog(false, null);
      }
      
      if (callback != null)
          callback(false);
    }
  }
  
  public override void ApplyFacebookReward(DraftPick dp, Action<Boolean> callback)
  {
    // Only the reward flag is set; the draft pick argument is not applied.
    UserData.UserStatData.HasReceivedFacebookReward = true;
    
    if (callback != null)
      callback(true);
  }
  
    public override void MarkUserAsCannotRate(Action<bool> callback)
    {
        UserData.CanRate = false;

        if (callback != null)
        {
            callback(true);
        }
    }

  public override void SaveABTestGroupInfo(Action<Boolean> callback)
  {
    if (callback != null)
      callback(true);
  }

  public override void SaveMiscUserData(Action<Boolean> callback)
  {
    if (callback != null)
      callback(true);
  }
    
  public override void SaveUserTieredSpendingData(Action<Boolean> callback)
  {
    if (callback != null)
      callback(true);
  }

  /// <summary>
  /// Holds the single pending callback between the combined save and TieredSpendingSuccess. A
  /// second call before the frame passes overwrites it, so only the latest callback fires.
  /// </summary>
  private Action<Boolean> tieredSpendingCallback = null;
 
  /// <summary>
  /// Persists nothing. With a callback, success is deferred by one frame through an ActionSequence,
  /// so it arrives after the caller returns. With a null callback nothing is scheduled. The Boolean
  /// argument has no effect here.
  /// </summary>
  public override void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(Boolean bSaveUserTieredSpendingData, Action<Boolean> callback)
  {
    if (callback != null)
    {
      tieredSpendingCallback = callback;
      ActionSequence s = new ActionSequence();
      // need to do this second call via an actionsequence, since doing it synchronously makes the callers api call
      // logic blow up on itself!
      s.Add(new ActionWait1Frame());
      s.Add(new ActionCall(TieredSpendingSuccess));
      s.Start();
    }
  }

  // this is sync in local-storage, but need to make it look async
  private void TieredSpendingSuccess()
  {
    if (tieredSpendingCallback != null)
    {
      tieredSpendingCallback(true);
      // Clearing the field after the call keeps a later sequence from calling the same callback
      // twice.
      tieredSpendingCallback = null;
    }
  }
  
  public override void SaveLeaderboardRewardsClaimed(Action<Boolean> callback)
  {
    if (callback != null)
      callback(true);
  }

  public override void ConvertHardCurrency(HardToSoftConversionPack pack, Action<Boolean> callback)
  {
    // The pack is refused only when hard currency is below its cost; an exact balance passes. For
    // example, 50 hard with a cost of 50 and a soft amount of 1000 leaves 0 hard and adds 1000
    // soft.
    if (UserData.HardCurrency < pack.HardCost)
    {
      if (callback != null)
        callback(false);
    }
    else
    {
      UserData.HardCurrency -= pack.HardCost;
      UserData.SoftCurrency += pack.SoftAmount;
      
      if (callback != null)
        callback(true);
    }
  }

  public override void FacebookConnect(System.Action postConnectAction)
  {
    Debug.Log("Facebook is not supported in local environment");
  }
  
  public override void ExpireGame(GameMetaData gameMetaData, Action<Boolean> callback)
  {
    // If no game has the ID, Find returns null and null is passed to ExpireGameForOpponent.
    GameData game = LocalGameData.Find(item => item.ID == gameMetaData.ID);
    AppManager.Instance.GameManager.ExpireGameForOpponent(game);

    if(callback != null)
      callback(true);
  }
    
  /// <summary>
  /// A change is applied only if the resulting balance stays above zero. For example, with 100
  /// soft, a delta of -99 leaves 1 and is applied, while -100 would leave 0 and is refused with the
  /// balance unchanged. A currency type other than hard or soft changes nothing yet still reports
  /// true. The callback, if given, runs before this method returns.
  /// </summary>
  public override void ApplyCurrencyDelta(ECurrencyType type, Int32 delta, Action<Boolean> callback, Boolean suppressCurrencyFailDialog = false)
  {
    bool bApplied = true;
    if (type == ECurrencyType.HARD)
    {
        if(UserData.HardCurrency + delta > 0)
        {
            UserData.HardCurrency += delta;
        }
        else
        {
            bApplied = false;
        }
    }
    else if (type == ECurrencyType.SOFT)
    {
        if(UserData.SoftCurrency + delta > 0)
        {
            UserData.SoftCurrency += delta;
        }
        else
        {
            bApplied = false;
        }
    }
    
    if (callback != null)
      callback(bApplied);
  }

  public override void CheckIfUserHasEnoughCurrency(Int32 soft, Int32 hard, Action successCallback, Action failCallback)
  {
    // Both amounts must be covered, and equal balances pass. For example, 10 hard and 0 soft
    // against a request of 10 hard and 1 soft calls failCallback.
    if ((UserData.HardCurrency < hard) || (UserData.SoftCurrency < soft))
    {
      if (failCallback != null)
        failCallback();
    }
    else
    {
      if (successCallback != null)
        successCallback();
    }
  }

  /// <summary>
  /// Unlike LoadUserData, this leaves WantsToPlay as loaded.
  /// </summary>
  private void LoadLocalUserData(String ID)
  {
    UserData = UserDataList.getByID(ID);
  }

  public override DateTime CurrentDateTime()
  {
    // Local machine time, used here for game and league timestamps.
    return DateTime.Now;
  }
  
  public override RewardData AwardReward(RewardData reward, Action<Boolean> callback)
  {
    // Grants nothing, returns null and does not invoke the callback.
    return null;
  }
  
  public override void AwardSpecialtyPack(SpecialtyPack pack, Action<Boolean> callback)
  {
    // Handles each item by its Type string. Four consumable types map to configured categories and
    // get Quantity copies. "DraftPick" looks the pick up by the item's ID, and the currency types
    // add Quantity directly. Unknown types are logged and skipped. No callback is invoked.
    foreach (SpecialtyPackItem item in pack.Items)
    {
      if (item.Type == "BonusGame")
      {
        // save it in consumable inventory
        // do not call use-consumable, which would bump the consumable usage count
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Bonus Game");
        for (int i = 0; i < item.Quantity; i++)
        {
          UserData.ConsumablesOwned.Items.Add(con);
        }
      }
      else if (item.Type == "EnergyBar")
      {
        // save it in consumable inventory
        // do not call use-consumable, which would bump the consumable usage count
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Energy Bar");
        for (int i = 0; i < item.Quantity; i++)
        {
          UserData.ConsumablesOwned.Items.Add(con);
        }
      }
      else if (item.Type == "IceWrap")
      {
        // save it in consumable inventory
        // do not call use-consumable, which would bump the consumable usage count
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Ice Wrap");
        for (int i = 0; i < item.Quantity; i++)
        {
          UserData.ConsumablesOwned.Items.Add(con);
        }
      }
      else if (item.Type == "FranchisePlayerCoin")
      {
        // save it in consumable inventory
        // do not call use-consumable, which would bump the consumable usage count
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Franchise Player Coin");
        for (int i = 0; i < item.Quantity; i++)
        {
          UserData.ConsumablesOwned.Items.Add(con);
        }
      }
      else if (item.Type == "DraftPick")
      {
        // save it in draft pick inventory
        DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(item.ID);
        for (int i = 0; i < item.Quantity; i++)
        {
          AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(dp);
        }
      }
      else if (item.Type == "HardCurrency")
      {
        UserData.HardCurrency += item.Quantity;
      }
      else if (item.Type == "SoftCurrency")
      {
        UserData.SoftCurrency += item.Quantity;
      }
      else
      {
        Debug.LogError("Unknown item type in a specialty pack.  Skipping: " + item.Type);
      }
    }

    // set flags accordingly
    AppManager.Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterSpecialtyPackPurchase(pack);
    
    // 1 because we are awarding whatever was purchased
    AppManager.Instance.StorageManager.UserData.HasMonetizedCount += 1;
  }
  
  public override void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback)
  {
    // Logs only and does not invoke the callback; the two leaderboard methods below behave the
    // same way.
    Debug.Log("Leaderboards are not implemented");
  }
  
  public override void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, System.Action<LeaderboardData> callback)
  {
    Debug.Log("GetLeaderboardEntries is not implemented");
  }
  
  public override void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, System.Action<bool> callback)
  {
    Debug.Log("GetLeaderboardEntries is not implemented");
  }

  /// <summary>
  /// Takes four consecutive users from everyone except the current user, starting at a random
  /// offset. Random.Range excludes its upper bound. For example, with 10 other users the start is 0
  /// to 5, and the chosen indices run from start to start plus 3. GetRange throws if fewer than
  /// four users remain. The callback must not be null.
  /// </summary>
  public override void GetOpponentsForTournament(BracketTournament bracketTournament, System.Action<List<UserDataForTournament>> callback)
  {
    
    // pick a random set of 4 from the userList, adding it to the data
    List<UserData> tournamentUsers = new List<UserData>(UserDataList.Users).FindAll(i=> i.ID != UserData.ID);
    int count = tournamentUsers.Count();
    int start = UnityEngine.Random.Range(0, count - 4);
    List<UserData> tournamentUsers4 = tournamentUsers.GetRange(start, 4);
  
    List<UserDataForTournament> savedUserDataForTournamentList = new List<UserDataForTournament>();
    foreach (UserData user in tournamentUsers4)
    {
      UserDataForTournament u = new UserDataForTournament(user.ID, user.Name, user.RosterData, user.UpgradesOwned, user.ActiveUniformID, user.Gameplan, user.UserProgressionData);
      savedUserDataForTournamentList.Add(u);
    }
    callback(savedUserDataForTournamentList);
  }
  
  public override void ForgotEmailPassword(string email, Action<bool, string, string> callback)
  {
    Debug.Log("ForgotEmailPassword is not implemented in local storage manager");
  }

  public override void UpdateEmailPassword(string email, string oldPassword, string newPassword, Action<bool, string> callback)
  {
    Debug.Log("UpdateEmailPassword is not implemented in local storage manager");
  }

  public override void SendTurnPushNotification(string recepientId, string message, bool forNewGame, Action<bool> callback)
  {
    Debug.Log("SendTurnPushNotification is not implemented in local storage manager");
  }
  
  public override void SaveUserAttribute<T>(Serializable<T> attribute, Action<bool> callback)
  {
    // Reports success without storing anything; the single-player tournament chain below ends
    // here.
    if (callback != null)
      callback(true);
  }

  // single player tournament

  public override void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback)
  {
    // The bracket is always filled with the same four fixed debug users in this order, and each
    // must exist in UserDataList.
    List<UserDataForTournament> savedUserDataForTournamentList = new List<UserDataForTournament>();

    UserData user = UserDataList.getByID("Jax111");
    savedUserDataForTournamentList.Add(new UserDataForTournament(user.ID, user.Name, user.RosterData, user.UpgradesOwned, user.ActiveUniformID, user.Gameplan, user.UserProgressionData));

    user = UserDataList.getByID("Birm111");
    savedUserDataForTournamentList.Add(new UserDataForTournament(user.ID, user.Name, user.RosterData, user.UpgradesOwned, user.ActiveUniformID, user.Gameplan, user.UserProgressionData));

    user = UserDataList.getByID("NO111");
    savedUserDataForTournamentList.Add(new UserDataForTournament(user.ID, user.Name, user.RosterData, user.UpgradesOwned, user.ActiveUniformID, user.Gameplan, user.UserProgressionData));

    user = UserDataList.getByID("Clem111");
    savedUserDataForTournamentList.Add(new UserDataForTournament(user.ID, user.Name, user.RosterData, user.UpgradesOwned, user.ActiveUniformID, user.Gameplan, user.UserProgressionData));

    // Last step of the chain: passes the SaveUserAttribute result to the caller.
    Action<bool> saveUserAttributeDelegate = (bool success) =>
    {
      if (callback != null)
        callback(success);
    };

    // the entry fee result is ignored in local storage
    Action<bool> applyCurrencyDeltaDelegate = (bool success) =>
    {
      UserData.InitBracketTournamentData(bracketTournament.ID, savedUserDataForTournamentList);
      SaveUserAttribute<BracketTournamentData>(UserData.BracketTournamentData, saveUserAttributeDelegate);
    };

    // The entry fee currency is parsed from its string name, so a name missing from ECurrencyType
    // makes Enum.Parse throw. ApplyCurrencyDelta runs the delegate before it returns. The bracket
    // data is therefore set up and saved synchronously, ending in the caller's callback.
    ECurrencyType currencyType = (ECurrencyType)Enum.Parse(typeof(ECurrencyType), bracketTournament.EntryFeeCurrencyType);
    ApplyCurrencyDelta(currencyType, (-1) * bracketTournament.EntryFeeAmount, applyCurrencyDeltaDelegate);
  }

  /// <summary>
  /// Builds a league record with fixed ID "1" that holds only the current user. The entry fee is
  /// taken from the league config for the chosen currency. For example, HARD with a hard fee of 0
  /// ends at 0, because the soft branch requires SOFT. The record is a local that is not stored or
  /// passed on, no currency is deducted, and the callback just gets true.
  /// </summary>
  public override void JoinLeague(string LeagueTypeId, ECurrencyType currencyType, string strBucket, System.Action<bool> callback)
  {
    //////MOCK IT//////
    LeagueData myNewLeagueData = new LeagueData();
    myNewLeagueData.LeagueId = "1";
    myNewLeagueData.LeagueTypeId = LeagueTypeId;
    myNewLeagueData.LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();    
    LeagueUserData leagueUserData = new LeagueUserData();
    leagueUserData.ID = AppManager.Instance.StorageManager.UserData.ID;
    leagueUserData.Name = AppManager.Instance.StorageManager.UserData.Name;
    leagueUserData.PrimaryDarkColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor;
    leagueUserData.PrimaryLightColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor;
    leagueUserData.RewardCollected = false;
    leagueUserData.JoinedLeagueTime = CurrentDateTime();
    leagueUserData.LastUpdateTime = CurrentDateTime();
    leagueUserData.CurrencyTypeEntry = currencyType;
    LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
    if (leagueConfig != null)
    {
      if ((currencyType == ECurrencyType.HARD) && (leagueConfig.EntryFeeHardCurrency > 0))
      {
        leagueUserData.EntryFeeAmount = leagueConfig.EntryFeeHardCurrency;
      }
      else if ((currencyType == ECurrencyType.SOFT) && (leagueConfig.EntryFeeSoftCurrency > 0))
      {
        leagueUserData.EntryFeeAmount = leagueConfig.EntryFeeSoftCurrency;
      }
      else
      {
        leagueUserData.EntryFeeAmount = 0;
      }
    }
    else
    {
      leagueUserData.EntryFeeAmount = 0;
    }
    myNewLeagueData.LeagueUserDataDictionary.Add(AppManager.Instance.StorageManager.UserData.ID, leagueUserData);

    if (callback != null)
      callback(true);
  }

  public override void RemoveFromLeague(LeagueData leagueData, System.Action<bool> callback)
  {
    if (callback != null)
      callback(true);
  }

  public override void UpdateLeagueUserData(LeagueData LeagueData, System.Action<bool> callback)
  {
    LeagueUserData leagueUserData;
    // Stamps the current user's entry if present. The callback gets true whether or not the user
    // was found.
    bool success = LeagueData.LeagueUserDataDictionary.TryGetValue(UserData.ID, out leagueUserData);
    if (success)
    {
      leagueUserData.LastUpdateTime = CurrentDateTime();
    }

    if (callback != null)
      callback(true);
  }

  public override void RefreshLeagues(System.Action<bool> callback)
  {
    if (callback != null)
      callback(true);
  }
  
  public override void AcceptGameInvites()
  {
  }
}
