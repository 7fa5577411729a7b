using Facebook.MiniJSON;
using Zenmetor;
using Zenmetor.CustomAndroid;
using Zenmetor.SoundManager;
using Metrics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenmetor.Plugins.ASocial.PlayGameServices;
using Zenmetor.Plugins.AMiscUtils.Json;
using Zenmetor.Plugins.AMiscUtils;

/// <summary>
/// Singleton set in Awake and reached by other classes through Instance. Each ShellMenu carries its
/// own header, subHeader, headerIndex, subHeaderIndex and sideMenuIndex, and SetActiveMenu reads
/// these to decide which headers to show and which tabs to highlight.
/// </summary>
public class ShellManager : MonoBehaviour
{
    /// <summary>
    /// Orders player IDs by OverallRating from highest to lowest, looking up each ID in the shared
    /// player data list on every comparison. Equal ratings compare as 0, and List.Sort is not
    /// stable, so players with the same rating have no fixed order after sorting.
    /// </summary>
    public class SortByStarRankingPlayerIdComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            PlayerData plx = AppManager.Instance.StorageManager.PlayerDataList.getByID(x);
            PlayerData ply = AppManager.Instance.StorageManager.PlayerDataList.getByID(y);
            if (plx.OverallRating == ply.OverallRating)
            {
                return 0;
            }
            // Returning -1 for the higher rating puts it first. For example, x rated 85 and y
            // rated 70 gives -1, so x sorts ahead of y, and swapping them gives 1.
            if (plx.OverallRating > ply.OverallRating)
            {
                return -1;
            }
            return 1;
        }
    }

    /// <summary>
    /// Parent for every dialog created here; each Show method reparents the new object under this
    /// transform and resets its local position, rotation and scale so it sits at the root's origin.
    /// </summary>
    public Transform popupsRoot;

    /// <summary>
    /// Controls the sliding secondary menu; ToggleSecondaryMenu calls Dismiss or BringIn on it and
    /// keeps SecondaryMenuOn in step with the call it made.
    /// </summary>
    public ControlStateController slidingController;
    public GameObject MainScreenMask;
    /// <summary>
    /// Holds the direction of the last toggle: ToggleSecondaryMenu dismisses when true and brings
    /// in when false, then flips it, so setting it from outside reverses the next toggle.
    /// </summary>
    public bool SecondaryMenuOn;
    /// <summary>
    /// Localized labels for the current section and screen, written by each navigation handler
    /// after it calls SetActiveMenu and by a few popup handlers; this class only writes them.
    /// </summary>
    public string SectionName;
    public string ScreenName;

    /// <summary>
    /// The menu and headers currently shown. Only SetActiveMenu assigns them, and it compares the
    /// incoming menu's header and subHeader with these to decide whether a header has to be
    /// swapped.
    /// </summary>
    private ShellMenu activeMenu;
    private ShellHeader activeHeader;
    private ShellHeader activeSubHeader;
    public int currentTeamMenu;

    /// <summary>
    /// -1 means no click has been accepted yet, which makes ProposeClick accept the first click
    /// unconditionally.
    /// </summary>
    private float lastClickTime = -1f;
    /// <summary>
    /// Seconds of real time that must pass after an accepted click before a click on a different
    /// collider is accepted.
    /// </summary>
    public float MinumumClickDelay = 0.25f;
    /// <summary>
    /// Collider of the last accepted click; a repeat click on this same non-null collider skips the
    /// delay check in ProposeClick.
    /// </summary>
    private Collider lastClickCollider;

    /// <summary>
    /// Switched on by SetActiveMenu at the start of every transition and off by Update once the
    /// active menu's controller reports Active, so menu items get no clicks while a menu moves.
    /// </summary>
    public Collider blockInputCollider;

    //Activity menus
    public CommonFooter sideMenu;
    //These menus needs to be setup via Inspector
    public ShellMenu mainMenu;  
    /// <summary>
    /// These menus are set up by Start through InitMenu, except consumablesMenu, and chosen through
    /// SetActiveMenu. InitMenu skips a null reference, but the refresh methods further down call
    /// Refresh on them without null checks.
    /// </summary>
    public ShellMenu settingsMenu;
    public ShellMenu teamPitchersMenu;
    public ShellMenu teamBattersMenu;
    /// <summary>
    /// Prefab instantiated by TeamSwapPressed for each swap request.
    /// </summary>
    public GameObject teamSwapDialog;
    public ShellMenu teamCustomizeMenu;
    public ShellMenu teamUpgradesMenu;
    public ShellMenu teamStatusMenu;
    /// <summary>
    /// Prefab instantiated by DebugPressed.
    /// </summary>
    public GameObject debugDialogPrefab;
    /// <summary>
    /// Not passed to InitMenu in Start, so it gets no anchor update or Init before
    /// ConsumablesPressed first activates it.
    /// </summary>
    public ShellMenu consumablesMenu;
    public ShellMenu draftPicksMenu;
    public ShellMenu storeUpgradesMenu;
    public ShellMenu storeUniformsMenu;
    public ShellMenu storeFranchiseMenu;
    public ShellMenu storeFreeAgentsMenu;
    public ShellMenu leaguesInProgressMenu;
    public ShellMenu leaguesStandardMenu;
    public ShellMenu leaguesQuickMenu;
    public ShellMenu competeTournamentsMenu;
    /// <summary>
    /// Shared by the Leaders button and the three Compete leaderboard buttons. Those three buttons
    /// differ only in the headerIndex they write to this menu before activating it.
    /// </summary>
    public ShellMenu leadersScreen;

    //ShellHeaders
    public ShellHeader teamHeader;
    /// <summary>
    /// Headers are linked to menus through ShellMenu.header and subHeader. A header moves in or out
    /// only when the incoming menu names a different one from the header already shown.
    /// </summary>
    public ShellHeader storeHeader;
    public ShellHeader statsHeader;
    public ShellHeader competeHeader;
    public ShellHeader leaguesSubHeader;

    //no navbar menu
    public ShellMenu commonHeader;
    /// <summary>
    /// Stats menus. Each is set up in Start and activated by the Stats handlers, and all of them
    /// are included in RefreshAll.
    /// </summary>
    public ShellMenu statsGamesMenu;
    public ShellMenu statsTeamMenu;
    public ShellMenu statsBattersMenu;
    public ShellMenu statsPitchersMenu;
    public ShellMenu statsAchievementsMenu;

    /// <summary>
    /// Dialog prefabs. Each matching Show method instantiates a new copy on every call, so calling
    /// a method twice opens two dialogs.
    /// </summary>
    public GameObject challengeUserDialogPrefab;
    public GameObject changeNicknameDialogPrefab;
    public GameObject createEmailAccountPrefab;
    public GameObject emailLoginPrefab;
    public GameObject startNewGameDialogPrefab;
    public GameObject showProgressionInfoDialogPrefab;    
    public GameObject facebookFriendSelectDialogPrefab;
    public GameObject notificationDialogPrefab;
    public GameObject notEnoughCurrencyDialogPrefab;
    public GameObject notEnoughFranchiseCoinsDialogPrefab;
    public GameObject notEnoughFranchiseSlotsDialogPrefab;
    public GameObject playerInfoDialogPrefab;
    public GameObject purchaseCurrencyDialogPrefab;
    public GameObject errorMessagePrefab;
    public GameObject draftPickDialogPrefab;
    public GameObject noPlayersAvailableDialogPrefab;
    public GameObject priorStandingsDialogPrefab;
    public GameObject consumeablePurchasedPrefab;
    public GameObject uniformPurchasedPrefab;
    public GameObject upgradePurchasedPrefab;
    public GameObject achievementRewardCollectedPrefab;
    public GameObject playerAcquiredPrefab;
    public GameObject dialog2ChoicesPrefab;
    public GameObject dialogAreYouSurePrefab;
    public GameObject dialogAboutPrefab;
    public GameObject dialogBuyInGameFlowPrefab;
    public GameObject dialogLoginStreakPrefab;
    public GameObject dialogLoginStreakEndedPrefab;
    public GameObject tieredSpenderIntroPrefab;
    public GameObject dialogMerchOnSalePrefab;
    public GameObject tieredSpenderInfoPrefab;
    public GameObject dialogLeagueUpdatePrefab;
    public GameObject helpItemPrefab;
    public GameObject dialogGetFreeStuffPrefab;
    public GameObject dialogFreeStuffAwardedPrefab;
    public GameObject dialogFBAwardPrefab;
    public GameObject dialogThreePlayerSetsPrefab;
    public GameObject dialogPositionDraftPicksPrefab;
    /// <summary>
    /// Replaced at the end of Start by a prefab loaded from Resources, so once loading finishes any
    /// Inspector value here is overwritten.
    /// </summary>
    public GameObject googleFriendSelectDialogPrefab;
    public GameObject fanRewardsFullItemPrefab;
    public GameObject fanRewardsMiniItemPrefab;
    public GameObject forgotEmailPasswordDialogPrefab;
    public GameObject changeEmailPasswordDialogPrefab;
    public GameObject dialogSinglePlayerTournamentInfoPrefab;
    public GameObject dialogNewFeaturesPrefab;
    public GameObject franchisePlayerDialogPrefab;
    public GameObject leagueInfoDialogPrefab;
    /// <summary>
    /// When assigned, SetActiveMenu writes the user's name into this label on every call, including
    /// calls that pass a null menu.
    /// </summary>
    public UILabel MenuLocation;


    /// <summary>
    /// Music instance spawned in Start and stopped in OnDestroy.
    /// </summary>
    private ISoundEffectInstance music;
    /// <summary>
    /// Static, so it keeps counting across loads of this scene within one process. Start increments
    /// it, and a value of 1 marks the first shell load, which requests the launch ad placement
    /// instead of the later-load placements.
    /// </summary>
    public static int numberOfLaunches = 0;
    /// <summary>
    /// True only for the span of the ToggleSecondaryMenu call made inside SetActiveMenu, which
    /// keeps the slide sound out of menu changes.
    /// </summary>
    private bool bSurpressSecondaryMenuSound;
    private bool facebookRewardChecked;
    /// <summary>
    /// Set by SetActiveMenu and cleared by Update once the new menu's controller is Active.
    /// </summary>
    private bool inTransition;

    /// <summary>
    /// True until the Start coroutine has finished all menu setup and startup dialog handling;
    /// IsLoading reports it.
    /// </summary>
    private bool isLoading = true;

    /// <summary>
    /// Cached results of the GetActiveForRightNow lookups. Update rechecks each one only while it
    /// is non-null, so once it becomes null it is never checked again.
    /// </summary>
    private TieredSpenderEvent _TieredSpenderEventActive;
    private ItemSale _ItemSaleActive;

    private float LEAGUE_UPDATES_INTERVAL = 30.0f; // every 30 seconds
    private float GAME_UPDATES_INTERVAL = 10.0f;   // every 10 seconds
    /// <summary>
    /// Absolute deadlines in Time.realtimeSinceStartup seconds. Start sets them and Update moves
    /// each one an interval past the current time once it has passed; for example, a check at 100.5
    /// s with the 30 s league interval sets the next league refresh to 130.5 s.
    /// </summary>
    private float nextLeagueUpdateTime;
    private float nextGameUpdateTime;

    private DraftPick rewardedDP;

    /// <summary>
    /// Set on the first StorePressed call and never cleared.
    /// </summary>
    private bool haveBeenInStore;

    /// <summary>
    /// Set by RewardUserForCurrentLoginStreakDay when the reward is a draft pick and read by
    /// LoginStreakAwardComplete, so the draft pick menus refresh after the grant only for that kind
    /// of reward.
    /// </summary>
    public bool bUpdateMenusForDraftPickAwarded;
    /// <summary>
    /// Shared by the login streak code: RewardUserForCurrentLoginStreakDay and
    /// ShowLoginStreakEndedDialog fill it, and LoginStreakAwardComplete reads it when the
    /// asynchronous grant returns. A second reward started before the first grant returns would
    /// overwrite it.
    /// </summary>
    public string strRewardQuantityAndText = string.Empty;

	/// <summary>
	/// State carried through the CollectLeagueReward callback chain. Starting a second collection
	/// before the chain ends replaces both values, and the remaining callbacks then act on the
	/// newer league.
	/// </summary>
	LeagueData leagueToCollect;
	RewardData leagueRewardToCollect;

    #region IAP Data

    /// <summary>
    /// Remembered by LoadGameForGameplay so that ReloadGameForGameplay can retry a failed load with
    /// the same metadata.
    /// </summary>
    public GameMetaData _currentMetaData = null;

    #endregion
    #region Singleton Methods
    public static ShellManager Instance = null;
    /// <summary>
    /// Keeps the first instance. Any later ShellManager destroys its whole GameObject immediately,
    /// together with every other component on that object.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }
    #endregion

    public ShellMenu ActiveMenu
    {
        get { return activeMenu; }
    }

    public bool IsLoading()
    {
        return isLoading;
    }

    //************************************************************//
    #region GameObject Methods
    IEnumerator Start()
    {
        // Start runs as a coroutine. The yield return null after each InitMenu or InitHeader call
        // spreads setup over separate frames, and isLoading stays true until the end of this
        // method.
        numberOfLaunches++;
        // Brings the sliding panel in without animation before any menu is set up.
        slidingController.BringInImmediate();

        // Sorts the inactive player ID list in place, highest OverallRating first, before any menu
        // is initialized.
        AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Sort(new SortByStarRankingPlayerIdComparer());

        InitMenu(sideMenu);
        yield return null;

        InitMenu(mainMenu);
        yield return null;

        InitMenu(leadersScreen);
        yield return null;
		
        InitMenu(teamPitchersMenu);
		yield return null;
        InitMenu(teamBattersMenu);
		yield return null;
        InitMenu(teamCustomizeMenu);
		yield return null;
        InitMenu(teamUpgradesMenu);
		yield return null;
        InitMenu(teamStatusMenu);
		yield return null;
        InitMenu(draftPicksMenu);
		yield return null;
        InitMenu(storeFreeAgentsMenu);
		yield return null;
        InitMenu(storeFranchiseMenu);
		yield return null;
        InitMenu(storeUpgradesMenu);
		yield return null;
        InitMenu(storeUniformsMenu);
		yield return null;
        InitMenu(statsGamesMenu);
		yield return null;
        InitMenu(statsTeamMenu);
		yield return null;
        InitMenu(statsBattersMenu);
		yield return null;
        InitMenu(statsPitchersMenu);
		yield return null;
        InitMenu(statsAchievementsMenu);
		yield return null;
        InitMenu(settingsMenu);
		yield return null;

        // Headers are set up after the team, store, stats and settings menus and before the league
        // and tournament menus; each ends dismissed because InitHeader dismisses it.
        InitHeader(teamHeader);
		yield return null;
        InitHeader(storeHeader);
		yield return null;
        InitHeader(statsHeader);
		yield return null;
        InitHeader(competeHeader);
		yield return null;
        InitHeader(leaguesSubHeader);
		yield return null;

        InitMenu(leaguesInProgressMenu );
		yield return null;
        InitMenu(leaguesStandardMenu );
		yield return null;
        InitMenu(leaguesQuickMenu );
		yield return null;
        InitMenu(competeTournamentsMenu);
		yield return null;

        // Seeding these caches lets Update notice the moment each event or sale stops being
        // active. If either is null here, Update never checks that one again.
        _TieredSpenderEventActive = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
        _ItemSaleActive = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();

        UserData userData = AppManager.Instance.StorageManager.UserData;

        // Makes the main menu active without a click sound. Because GamePressed passes false for
        // dontSlide, the controllers move instantly and the secondary menu is toggled without
        // sound.
        GamePressed(false);
        // activeMenu is now mainMenu, so this call needs both mainMenu and its Controller to be
        // assigned.
        activeMenu.Controller.BringInImmediate();
		yield return null;

        // First shell load in this process: the launch placement is requested only for users who
        // have tried the tutorial and either have a HasMonetizedCount of 0 or run a debug build.
        if (numberOfLaunches == 1)
        {
            if (userData != null && userData.UserStatData != null && userData.UserStatData.HasTriedTutorial)
            {
                if (userData.HasMonetizedCount == 0 ||
                    ADebug.IsBuildDebug())
                {
                    AAds_Wrapper.Instance.ShowPlacementAd("game_launch");
                }
            }
        }
        else
        {
            bool videAdShown = false;

            if (!videAdShown)
            {
                // On later loads the placement depends on monetization: a HasMonetizedCount of 0
                // or a debug build requests one placement and any other user requests the
                // alternate one.
                if (userData.HasMonetizedCount == 0 ||
                    ADebug.IsBuildDebug())
                {
                    AAds_Wrapper.Instance.ShowPlacementAd("after_inning");
                }
                else
                {
                    AAds_Wrapper.Instance.ShowPlacementAd("after_inning_vgp");
                }
            }
        }

        // start the music.
        music = SoundManager.Instance.GetEffect("MenuMusic").SpawnInstance();
        music.Play();
        bool franchiseDialogShown = false;
        // Looks for a franchise player with exactly one game left and shows at most one reminder
        // per load.
        for ( int i = 0; i < userData.FranchiseRosterData.Players.Count; ++ i ) {
            if (userData.FranchiseRosterData.Players[i].GamesLeft == 1)
            {
                // A reminder is shown when no player was recorded, when the player differs from
                // the one last reminded, or when more than an hour has passed since the last
                // reminder. For example, the same player reminded 30 minutes ago is skipped, while
                // a different player is shown at once.
                if(userData.MiscUserData.FranchisePlayerRunningOutLastID == null ||
                    userData.MiscUserData.FranchisePlayerRunningOutLastID != userData.FranchiseRosterData.Players[i].ID ||
                    (AppManager.Instance.StorageManager.CurrentDateTime() - userData.MiscUserData.FrachisePlayerRunningOutLastShown) > TimeSpan.FromHours(1.0d))
                {
                    // The dialog's close callback is UpdateMiscellaneousDialogRelatedData, so the
                    // other startup dialogs are chosen only after this one closes. The break stops
                    // the scan at the first reminder shown.
                    ShowFranchisePlayerDialog(userData.FranchiseRosterData.Players[i], UpdateMiscellaneousDialogRelatedData);
                    franchiseDialogShown = true;
                    // The player ID and the time are saved so the one-hour rule above applies on
                    // the next load.
                    userData.MiscUserData.FranchisePlayerRunningOutLastID = userData.FranchiseRosterData.Players[i].ID;
                    userData.MiscUserData.FrachisePlayerRunningOutLastShown = AppManager.Instance.StorageManager.CurrentDateTime();
                    AppManager.Instance.StorageManager.SaveMiscUserData();
                    break;
                }
            }
        }

        // With no franchise reminder, startup dialog selection runs straight away instead of
        // waiting for a dialog to close.
        if( !franchiseDialogShown ) {
            UpdateMiscellaneousDialogRelatedData();
        }

        // Timers are seeded only now, so no periodic refresh runs while the menus are being set
        // up.
        nextLeagueUpdateTime = Time.realtimeSinceStartup + LEAGUE_UPDATES_INTERVAL;
        nextGameUpdateTime = Time.realtimeSinceStartup + GAME_UPDATES_INTERVAL;

        isLoading = false;
        CustomAndroidUtils.Instance.SendQueries();
        // This Resources load replaces the serialized Google friend dialog prefab.
        googleFriendSelectDialogPrefab = Resources.Load("Android/GoogleFriends/GoogleFriendSelect") as GameObject;
    }

    /// <summary>
    /// Stops the music only when both the instance and SoundManager.Instance exist, so the stop
    /// call is skipped when the sound manager is gone.
    /// </summary>
    void OnDestroy()
    {
        if (music != null && SoundManager.Instance != null)
        {
            music.Stop();
        }
    }
    #endregion

    //*********************************************************//
    #region Init Methods
    private void InitMenu(ShellMenu menu)
    {
        // Brings the menu in instantly so its hierarchy is in place, runs and then disables its
        // anchors, calls Init, and dismisses it instantly again. The result is a laid-out menu
        // that is hidden until SetActiveMenu brings it in.
        if (menu != null)
        {
            if (menu.Controller != null)
            {
                menu.Controller.BringInImmediate();
            }

            // Anchors are updated before Init, so Init runs on the positions the anchors have just
            // computed.
            UpdateChildAnchors(menu.gameObject);
            menu.Init();
            
            if (menu.Controller != null)
            {
                menu.Controller.DismissImmediate();
            }
        }
    }

    /// <summary>
    /// Like InitMenu but without bringing the header in first; it is only dismissed after Init.
    /// </summary>
    private void InitHeader(ShellHeader menu)
    {
        if (menu != null)
        {
            UpdateChildAnchors(menu.gameObject);
            menu.Init();

            if (menu.Controller != null)
            {
                menu.Controller.DismissImmediate();
            }
        }        
    }

    /// <summary>
    /// Calls Awake and Start by hand on every UIAnchor under root, including inactive ones because
    /// of the true argument, then disables each anchor. Positions are computed once at this moment
    /// and do not follow later screen changes.
    /// </summary>
    private void UpdateChildAnchors(GameObject root)
    {
        UIAnchor[] anchors = root.GetComponentsInChildren<UIAnchor>(true);

        for (int i = 0; i < anchors.Length; i++)
        {
            anchors[i].Awake();
            anchors[i].Start();
            anchors[i].enabled = false;
        }
    }

    /// <summary>
    /// Passes false to the controller's BringInImmediate and then runs Init again on the menu.
    /// </summary>
    private void BringInImmediate(ShellMenu menu)
    {
        if (menu != null)
        {
            if (menu.Controller != null)
            {
                menu.Controller.BringInImmediate(false);
            }

            menu.Init();            
        }
    }

    private void DismissImmediate(ShellMenu menu)
    {
        if (menu != null && menu.Controller != null)
        {
            menu.Controller.DismissImmediate();
        }
    }

    /// <summary>
    /// Header counterpart of the menu helper above: moves the header in instantly and runs its Init
    /// again.
    /// </summary>
    private void BringInImmediate(ShellHeader menu)
    {
        if (menu != null)
        {
            if (menu.Controller != null)
            {
                menu.Controller.BringInImmediate(false);
            }

            menu.Init();
        }
    }

    private void DismissImmediate(ShellHeader menu)
    {
        if (menu != null && menu.Controller != null)
        {
            menu.Controller.DismissImmediate();
        }
    }
    #endregion

    //********************************************************//
    #region Update Methods
    void Update()
    {
        // Ends the transition once the active menu has no controller or its controller reports
        // Active; until then blockInputCollider stays enabled and menu items get no clicks.
        if (inTransition)
        {
            if (activeMenu.Controller == null || activeMenu.Controller.State == ControlStateController.ControlState.Active)
            {         
                inTransition = false;
                blockInputCollider.enabled = false;
            }
        }

        // Check if we have network issues.
        if ( AppManager.Instance.StorageManager.State == StorageManagerState.NetworkProblem ) {
            // Shows the retry popup and stops the storage manager. OnRetry is the retry action: it
            // sets State to TelbetoLoginOnly and shows network progress.
            NetworkPopupsManager.Instance.ShowNetworkRetry(OnRetry);
            AppManager.Instance.StorageManager.Stop();
        }

        // If we need to check for league updates do it. this keeps the lobby fresh, and can let us know when something finished.
        if ( Time.realtimeSinceStartup > nextLeagueUpdateTime) {
            // The next deadline is set from the current time rather than added to the old one, so
            // a long pause delays later refreshes instead of causing a burst of them.
            nextLeagueUpdateTime = Time.realtimeSinceStartup + LEAGUE_UPDATES_INTERVAL;
            AppManager.Instance.StorageManager.RefreshLeagues();
        }

        // If we need to query for knowledge that games have completed do it now.
        if ( Time.realtimeSinceStartup > nextGameUpdateTime ) {
            // Same scheme as the league refresh, but every 10 seconds, asking the storage manager
            // to refresh the game list.
            nextGameUpdateTime = Time.realtimeSinceStartup + GAME_UPDATES_INTERVAL;
            AppManager.Instance.StorageManager.RefreshGameList();
        }

        // While an event was active it is looked up again every frame. On the first frame the
        // lookup returns null, the user's event data is updated and the store menus refresh, and
        // the cache then stays null.
        if (_TieredSpenderEventActive != null)
        {
            _TieredSpenderEventActive = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
            if (_TieredSpenderEventActive == null)
            {
                AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEvents();
                UpdateMenusWhenTieredSpenderEventEnds();
            }
        }

        // The same check for item sales. When the sale ends, UpdateMenusWhenItemSaleEnds also
        // refreshes the uniforms store menu.
        if (_ItemSaleActive != null)
        {
            _ItemSaleActive = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
            if (_ItemSaleActive == null)
            {
                UpdateMenusWhenItemSaleEnds();
            }
        }
    }

    /// <summary>
    /// Shows the award dialog and refreshes the team and store menus only when the call succeeded
    /// and rewardedDP is set.
    /// </summary>
    private void FacebookRewardCallback(bool success)
    {
        if (success && rewardedDP != null)
        {
            ShowDialogFBAward(rewardedDP);
            UpdateMenusAfterPlayerBought();            
        }
    }

    /// <summary>
    /// Retry action wired in Update: resets the storage manager State and shows the network
    /// progress popup.
    /// </summary>
    private void OnRetry()
    {
        AppManager.Instance.StorageManager.State = StorageManagerState.TelbetoLoginOnly;
        NetworkPopupsManager.Instance.ShowNetworkProgress();
    }
    #endregion

    //********************************************************//
    #region Handle Clicking
    public bool ProposeClick(Collider collider)
    {
        // Debounce for UI clicks. A click is accepted if it is the first one, if at least
        // MinumumClickDelay seconds of real time have passed since the last accepted click, or if
        // it hits the same non-null collider as that click. With the default 0.25, a click on
        // another button 0.1 s after an accepted click is rejected, while a repeat on the same
        // button is accepted.
        bool accepted = false;
        float currentClickTime = Time.realtimeSinceStartup;
        if (lastClickTime == -1f || ((lastClickTime + MinumumClickDelay <= currentClickTime) || collider == lastClickCollider && collider != null))
        {
            accepted = true;
            // Only accepted clicks move the reference time, so a run of rejected clicks does not
            // extend the lockout.
            lastClickTime = currentClickTime;
            lastClickCollider = collider;
        }
        else
        {
            Debug.Log("This click was too fast, skipping...");
        }
        return accepted;
    }

    public void TurnOnMask()
    {
        // MainScreenMask is shown by TurnOnMask and hidden by TurnOffMask; nothing else in this
        // class changes it.
        MainScreenMask.SetActive(true);
    }

    public void TurnOffMask()
    {
        MainScreenMask.SetActive(false);
    }
    #endregion

    //***************************************************************//

    #region Menu Transition
    public void ToggleSecondaryMenu()
    {
        // The slide sound plays unless SetActiveMenu has raised the suppression flag around this
        // call.
        if (!bSurpressSecondaryMenuSound)
        {
            AppManager.Instance.GameSoundManager.PlayUISlide();
        }

        // Dismisses when the flag says the menu is on and brings it in otherwise, flipping the
        // flag each time so repeated calls alternate.
        if (SecondaryMenuOn)
        {
            slidingController.Dismiss();
            SecondaryMenuOn = false;
        }
        else
        {
            slidingController.BringIn();
            SecondaryMenuOn = true;
        }
    }

    /// <summary>
    /// Changes menus in a fixed order: exit and dismiss the old menu, bring in and enter the new
    /// one, swap the header and sub-header only if they differ, then set tab highlights and the
    /// side menu background. With dontSlide true the menu controllers animate through Dismiss and
    /// BringIn. With false they move instantly and the secondary menu is toggled without sound.
    /// </summary>
    public void SetActiveMenu(ShellMenu newActive, bool dontSlide = false)
    {
        // The location label is updated even when newActive is null, in which case the method
        // returns without changing anything else.
        if (MenuLocation != null)
        {
            MenuLocation.text = AppManager.Instance.StorageManager.UserData.Name;
        }
        if (newActive == null)
        {
            return;
        }

        // Both prevent clicks during transition, and disable the collider on input clickables so they don't get clicks.
        blockInputCollider.enabled = true;

        inTransition = true;

        if (activeMenu != null)
        {
            // The old menu gets OnExit before its controller is dismissed.
            activeMenu.OnExit();

            if (activeMenu.Controller != null)
            {
                if (dontSlide)
                {
                    activeMenu.Controller.Dismiss();
                }
                else
                {
                    activeMenu.Controller.DismissImmediate();
                }
            }
        }

        // Passing the menu that is already active still runs the full exit and enter sequence on
        // that same menu.
        activeMenu = newActive;

        if (activeMenu != null)
        {
            if (activeMenu.Controller != null)
            {
                if (dontSlide)
                {
                    activeMenu.Controller.BringIn();
                }
                else
                {
                    activeMenu.Controller.BringInImmediate();
                }
            }

            // OnEnter runs after the controller has started bringing the menu in.
            activeMenu.OnEnter();
        }

        // A header shared by two menus stays in place when moving between them; for example, if
        // the batters and pitchers menus both reference teamHeader, only the tab index changes.
        // When headers do change they always animate, whatever dontSlide is.
        if (activeHeader != activeMenu.header)
        {
            if (activeHeader != null)
            {
                activeHeader.OnExit();
                if (activeHeader.Controller != null)
                {
                    activeHeader.Controller.Dismiss();
                }
            }

            activeHeader = activeMenu.header;
            if (activeHeader != null)
            {
                activeHeader.OnEnter();
                if (activeHeader.Controller != null)
                {
                    activeHeader.Controller.BringIn();
                }
            }
        }

        // The same swap logic for the second header level, which uses its own subHeader field and
        // index.
        if (activeSubHeader != activeMenu.subHeader)
        {
            if (activeSubHeader != null)
            {
                activeSubHeader.OnExit();
                if (activeSubHeader.Controller != null)
                {
                    activeSubHeader.Controller.Dismiss();
                }
            }

            activeSubHeader = activeMenu.subHeader;
            if (activeSubHeader != null)
            {
                activeSubHeader.OnEnter();
                if (activeSubHeader.Controller != null)
                {
                    activeSubHeader.Controller.BringIn();
                }
            }

        }

        // Tab highlights are set on every call, even when the header did not change, so switching
        // between two tabs of one header still moves the highlight.
        if(activeHeader != null)
        {
            activeHeader.SetActiveTabIndex(activeMenu.headerIndex);
        }

        if (activeSubHeader != null)
        {
            activeSubHeader.SetActiveTabIndex(activeMenu.subHeaderIndex);
        }

        // The side menu background follows the new menu's sideMenuIndex.
        if (sideMenu != null)
        {
            sideMenu.SetActiveBackground(activeMenu.sideMenuIndex);
        }

        // Only top-level changes (dontSlide false) toggle the secondary menu; the suppression flag
        // keeps the slide sound silent here.
        if (!dontSlide)
        {
            bSurpressSecondaryMenuSound = true;
            ToggleSecondaryMenu();
            bSurpressSecondaryMenuSound = false;
        }
    }

    public void Refresh()
    {
        // Calls Refresh on whichever menu is active, so a menu must have been activated first.
        activeMenu.Refresh();
    }
    #endregion

    //**********************************************************************//
    #region Menu Navigation
    public void GamePressed(bool bPlaySound = true)
    {
        // The top-level buttons (Games, Settings, Team, Leaders, Compete, Store, Stats) pass false
        // for dontSlide. The tab buttons further down pass true and play a click only when their
        // menu is not already active.
        if (bPlaySound)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(mainMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Games");
        ScreenName = Zenmetor.Localization.Strings.GetString(string.Empty);
    }

    public void SettingsPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(settingsMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Settings");
        ScreenName = Zenmetor.Localization.Strings.GetString(string.Empty);
    }

    /// <summary>
    /// Opens a debug dialog under popupsRoot with an identity local transform, then calls Init and
    /// Show on its DebugDialog component.
    /// </summary>
    public void DebugPressed()
    {
        GameObject child = Instantiate(debugDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DebugDialog d = child.GetComponent<DebugDialog>();

        d.Init();

        if (d != null)
        {
            d.Show();
        }
    }

    public void AboutPressed()
    {
        // Opens the About popup and sets ScreenName; the active menu and SectionName stay as they
        // were.
        ShowAboutPopup();

        ScreenName = Zenmetor.Localization.Strings.GetString("About");
    }

    /// <summary>
    /// Enters the Team section on the batters menu, with an instant change that toggles the
    /// secondary menu.
    /// </summary>
    public void TeamPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(teamBattersMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Batters");
    }

    /// <summary>
    /// Does not set headerIndex, so the leaders screen keeps whichever index a Compete leaderboard
    /// button last wrote, or its initial value if none has.
    /// </summary>
    public void LeadersPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(leadersScreen, false);

        SectionName = Zenmetor.Localization.Strings.GetString("LEADERS");
        ScreenName = Zenmetor.Localization.Strings.GetString("Hits");
    }

    public void CompetePressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(leaguesInProgressMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Leagues");
    }

    /// <summary>
    /// Tab handlers play a click only when the tab is not already shown, but always call
    /// SetActiveMenu, which exits and re-enters even the current menu.
    /// </summary>
    public void TeamPitchersPressed()
    {
        if (activeMenu != teamPitchersMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(teamPitchersMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Pitchers");
    }

    public void TeamBattersPressed()
    {
        if (activeMenu != teamBattersMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(teamBattersMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Batters");
    }

    public void TeamUpgradesPressed()
    {
        if (activeMenu != teamUpgradesMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(teamUpgradesMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Upgrades");
    }

    /// <summary>
    /// The Uniforms tab opens teamStatusMenu.
    /// </summary>
    public void TeamUniformsPressed()
    {
        if (activeMenu != teamStatusMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(teamStatusMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Uniforms");
    }

    /// <summary>
    /// Passes playerId and callbackAction on to the swap dialog. ScreenName changes even though the
    /// active menu stays the same.
    /// </summary>
    public void TeamSwapPressed(string playerId, Action<string, string> callbackAction)
    {
        GameObject child = Instantiate(teamSwapDialog) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        TeamSwapDialog d = child.GetComponent<TeamSwapDialog>();

        d.Set(playerId, callbackAction);

        if (d != null)
        {
            d.Show();
        }

        ScreenName = Zenmetor.Localization.Strings.GetString("Swap");
    }

    public void TeamCustomizePressed()
    {
        if (activeMenu != teamCustomizeMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(teamCustomizeMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Team");
        ScreenName = Zenmetor.Localization.Strings.GetString("Customize");
    }

    /// <summary>
    /// Enters the Store section on the draft picks menu and records the first visit in
    /// haveBeenInStore.
    /// </summary>
    public void StorePressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(draftPicksMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Draft Picks");

        if (!haveBeenInStore)
        {
            haveBeenInStore = true;
        }
    }

    public void DraftPicksPressed()
    {
        if (activeMenu != draftPicksMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(draftPicksMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Draft Picks");
    }

    public void FreeAgentsPressed()
    {
        if (activeMenu != storeFreeAgentsMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(storeFreeAgentsMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Free Agents");
    }

    public void FranchisePressed()
    {
        if (activeMenu != storeFranchiseMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(storeFranchiseMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Franchise");
    }

    /// <summary>
    /// These checks compare the active menu with a given menu by reference.
    /// </summary>
    public bool IsActiveMenuDraftPicksMenu()
    {
        return (activeMenu == draftPicksMenu);
    }
    
    public bool IsActiveMenuFreeAgentsMenu()
    {
        return (activeMenu == storeFreeAgentsMenu);
    }

    public bool IsActiveMenuFranchisePlayersMenu()
    {
        return (activeMenu == storeFranchiseMenu);
    }

    public bool IsActiveMenuAchievementsMenu()
    {
        return (activeMenu == statsAchievementsMenu);
    }

    /// <summary>
    /// Puts the Store section label on the consumables menu, which Start never passes to InitMenu.
    /// </summary>
    public void ConsumablesPressed()
    {
        if (activeMenu != consumablesMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(consumablesMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Boosts");
    }

    public void StoreUpgradesPressed()
    {
        if (activeMenu != storeUpgradesMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(storeUpgradesMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Upgrades");
    }

    public void StoreUniformsPressed()
    {
        if (activeMenu != storeUniformsMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(storeUniformsMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Store");
        ScreenName = Zenmetor.Localization.Strings.GetString("Uniforms");
    }

    /// <summary>
    /// Enters the Stats section on the games menu with an instant change; StatsGamesPressed opens
    /// the same menu as a tab instead.
    /// </summary>
    public void StatsPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        SetActiveMenu(statsGamesMenu, false);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Games");
    }

    public void StatsGamesPressed()
    {
        if (activeMenu != statsGamesMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(statsGamesMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Games");
    }

    public void StatsTeamPressed()
    {
        if (activeMenu != statsTeamMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(statsTeamMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Team");
    }

    public void StatsBattersPressed()
    {
        if (activeMenu != statsBattersMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(statsBattersMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Batters");
    }

    public void StatsPitchersPressed()
    {
        if (activeMenu != statsPitchersMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(statsPitchersMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Pitchers");
    }

    public void StatsAchievementsPressed()
    {
        if (activeMenu != statsAchievementsMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(statsAchievementsMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Stats");
        ScreenName = Zenmetor.Localization.Strings.GetString("Achievements");
    }

    /// <summary>
    /// The in-progress, standard and quick league tabs all set ScreenName to the same Leagues
    /// label.
    /// </summary>
    public void CompeteLeaguesPressed()
    {
        if (activeMenu != leaguesInProgressMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(leaguesInProgressMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Leagues");
    }

    public void StandardLeaguesPressed()
    {
        if (activeMenu != leaguesStandardMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(leaguesStandardMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Leagues");
    }

    public void QuickLeaguesPressed()
    {
        if (activeMenu != leaguesQuickMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(leaguesQuickMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Leagues");
    }

    public void CompeteTournamentsPressed()
    {
        if (activeMenu != competeTournamentsMenu)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        SetActiveMenu(competeTournamentsMenu, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Tournaments");
    }

    /// <summary>
    /// The daily, weekly and all-time buttons share leadersScreen and differ only in writing
    /// headerIndex 2, 3 or 4. The index is written before SetActiveMenu, so the header tab
    /// highlighted during activation matches the button.
    /// </summary>
    public void CompeteDailyPressed()
    {
        if (activeMenu != leadersScreen)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        // eww.  Header index 2 is hard coded.
        leadersScreen.headerIndex = 2;

        SetActiveMenu(leadersScreen, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Daily");
    }

    /// <summary>
    /// Weekly variant; it writes headerIndex 3 before activating the leaders screen.
    /// </summary>
    public void CompeteWeeklyPressed()
    {
        if (activeMenu != leadersScreen)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        // eww.  Header index 3 is hard coded.
        leadersScreen.headerIndex = 3;

        SetActiveMenu(leadersScreen, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("Weekly");
    }

    /// <summary>
    /// All-time variant; it writes headerIndex 4 before activating the leaders screen.
    /// </summary>
    public void CompeteAllTimePressed()
    {
        if (activeMenu != leadersScreen)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        // eww.  Header index 4 is hard coded.
        leadersScreen.headerIndex = 4;

        SetActiveMenu(leadersScreen, true);

        SectionName = Zenmetor.Localization.Strings.GetString("Compete");
        ScreenName = Zenmetor.Localization.Strings.GetString("AllTime");
    }
    #endregion

    //***********************************************************//
    #region Popup Dialogs
    public void ShowChallengeUserDialog(DialogChallengeUser.ChallengeType challengeType)
    {
        // Dialog methods follow one pattern: instantiate the prefab, parent it under popupsRoot,
        // reset its local position, rotation and scale, fetch the dialog component, then configure
        // and show it.
        GameObject child = Instantiate(challengeUserDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogChallengeUser d = child.GetComponent<DialogChallengeUser>();

        d.Set(challengeType);

        if (d != null)
        {
            d.Show();
        }
    }

    /// <summary>
    /// postOKAction defaults to null and is handed to the dialog together with the message.
    /// </summary>
    public void ShowNotificationDialog(string message, Action<bool> postOKAction = null)
    {
        GameObject child = Instantiate(notificationDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogNotification d = child.GetComponent<DialogNotification>();
        d.Set(message, postOKAction);

        if (d != null)
        {
            d.Show();
        }
    }

    /// <summary>
    /// The title and body strings are localized here, and bHardCurrency is passed on so the dialog
    /// knows which currency is short. The hit ball sound plays with the dialog.
    /// </summary>
    public void ShowNotEnoughCurrencyDialog(bool bHardCurrency, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(notEnoughCurrencyDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        string sInsufficientFunds = Zenmetor.Localization.Strings.GetString("INSUFFICIENT FUNDS");
        string sYouNeedMore = Zenmetor.Localization.Strings.GetString("You Need More");
        DialogNotEnoughCurrency d = child.GetComponent<DialogNotEnoughCurrency>();
        d.Set(sInsufficientFunds, sYouNeedMore, bHardCurrency, postOKAction);

        if (d != null)
        {
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, false, true);
            d.Show();
        }
    }

    public void ShowErrorMessageDialog(string message, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(errorMessagePrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogErrorMessage d = child.GetComponent<DialogErrorMessage>();
        d.Set(message, postOKAction);

        if (d != null)
        {
            d.Show();
        }
    }

    /// <summary>
    /// Set, Show and the upgrade sound all run only when the component is found.
    /// </summary>
    public void ShowUpgradePurchasedDialog(EUpgradeCategory category)
    {
        GameObject child = Instantiate(upgradePurchasedPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogUpgradePurchased d = child.GetComponent<DialogUpgradePurchased>();

        if (d != null)
        {
            d.Set(category);
            d.Show();

            AppManager.Instance.GameSoundManager.PlayUIUpgrade();
        }
    }

    /// <summary>
    /// Passes the leaderboard data, type and scope to the prior standings dialog and plays the
    /// upgrade sound first.
    /// </summary>
    public void ShowPriorStandingsDialog( LeaderboardData data, ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope )
    {
        GameObject child = Instantiate(priorStandingsDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogYourPriorLeaders d = child.GetComponent<DialogYourPriorLeaders>();

        if( d != null ) {
			AppManager.Instance.GameSoundManager.PlayUIUpgrade();
			
            d.Set(data, leaderboardType, leaderboardScope);
            d.Show();
        }
    }

    /// <summary>
    /// Forwards the reward amount, the currency flag and the number of stars to show to the dialog.
    /// </summary>
    public void ShowAchievementRewardCollectedDialog( int iQuantity, bool bHardCurrency, int iStarsToShowInDialog, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(achievementRewardCollectedPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogAchievementRewardCollected dialog = child.GetComponent<DialogAchievementRewardCollected>();
        dialog.Set(iQuantity, bHardCurrency, iStarsToShowInDialog, postOKAction);

        if (dialog != null)
        {
            dialog.Show();
        }
    }

    public void ShowUniformPurchasedDialog(Uniform uniform, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(uniformPurchasedPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogUniformPurchased d = child.GetComponent<DialogUniformPurchased>();
        d.Set(uniform, postOKAction);

        if (d != null)
        {
            AppManager.Instance.GameSoundManager.PlayUIStinger();
            d.Show();
        }
    }

    /// <summary>
    /// bRewardNotPurchase tells the dialog the items were a reward rather than a purchase;
    /// ShowRewardDialog passes true.
    /// </summary>
    public void ShowConsumeablePurchasedDialog(string itemInfo, int iQuantity, bool bRewardNotPurchase, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(consumeablePurchasedPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogConsumeablePurchased d = child.GetComponent<DialogConsumeablePurchased>();
        d.Set(itemInfo, iQuantity, bRewardNotPurchase, postOKAction);

        if (d != null)
        {
            AppManager.Instance.GameSoundManager.PlayUIUpgrade();
            d.Show();
        }
    }

    /// <summary>
    /// Shows the acquired player dialog with the stinger sound; ShowRewardDialog passes a null
    /// postOKAction.
    /// </summary>
    public void ShowDialogPlayerAcquired(string playerID, Action<bool> postOKAction)
    {
        GameObject child = Instantiate(playerAcquiredPrefab) as GameObject;
		child.transform.parent = popupsRoot;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
        DialogPlayerAcquired d = child.GetComponent<DialogPlayerAcquired>();
        d.Set(playerID, postOKAction);

        if (d != null)
        {
            AppManager.Instance.GameSoundManager.PlayUIStinger();
            d.Show();
        }
    }

    /// <summary>
    /// Opens no dialog itself; it starts the ads wrapper's free credits flow.
    /// </summary>
    public void ShowDialogGetFreeStuff()
    {
        AAds_Wrapper.Instance.LaunchFreeCredits();
    }

    /// <summary>
    /// count is formatted into the localized template; for example, 25 gives "You got 25 Gold!"
    /// with the default text.
    /// </summary>
    public void ShowDialogFreeStuffAwarded(int count)
    {
        GameObject child = Instantiate(dialogFreeStuffAwardedPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogOk ftya = child.GetComponent<DialogOk>();

        if (ftya != null)
        {
            ftya.SetText(string.Format(Zenmetor.Localization.Strings.GetString("You got {0} Gold!"), count));
            ftya.Show();
        }
    }

    /// <summary>
    /// Both the template and the draft pick's Name are localized, and the name fills the template's
    /// placeholder.
    /// </summary>
    public void ShowDialogFBAward(DraftPick dp)
    {
        GameObject child = Instantiate(dialogFBAwardPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogOk fbr = child.GetComponent<DialogOk>();

        if (fbr != null)
        {
            fbr.SetText(string.Format(Zenmetor.Localization.Strings.GetString("You got {0}!"), Zenmetor.Localization.Strings.GetString(dp.Name)));
            fbr.Show();
        }
    }

    /// <summary>
    /// Set and Show run only when the prefab has a LeagueInfoDialog component.
    /// </summary>
    public void ShowLeagueDialog(LeagueData league)
    {
        GameObject child = Instantiate(leagueInfoDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        LeagueInfoDialog dialog = child.GetComponent<LeagueInfoDialog>();

        if (dialog != null)
        {
            dialog.Set(league);
            dialog.Show();
        }
    }

    /// <summary>
    /// Passes OnStartNewGame as the dialog callback, so that callback reloads the menu through
    /// Loading.LoadMenu.
    /// </summary>
    public void NewGamePressed()
    {
        ShowStartNewGameDialog(OnStartNewGame);
    }

    public void OnStartNewGame()
    {
        Loading.LoadMenu();
    }

    public void ShowStartNewGameDialog(Action callback)
    {
        GameObject child = Instantiate(startNewGameDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogStartNewGame startNewGameDialog = child.GetComponent<DialogStartNewGame>();

        if (startNewGameDialog != null)
        {
            startNewGameDialog.Setup(callback);
            startNewGameDialog.Show();
        }
    }

    /// <summary>
    /// Setup takes no arguments, so the dialog gathers its own progression data.
    /// </summary>
    public void ShowProgressionInfoDialog()
    {
        GameObject child = Instantiate(showProgressionInfoDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;        
        DialogProgressionInfo progInfoDialog = child.GetComponent<DialogProgressionInfo>();

        if (progInfoDialog != null)
        {
            progInfoDialog.Setup();
            progInfoDialog.Show();
        }        
    }

    /// <summary>
    /// callback may be null; GetGoldPressed calls this with HardCurrencyMode and no callback.
    /// </summary>
    public void ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode mode, Action<bool> callback = null)
    {
        GameObject child = Instantiate(purchaseCurrencyDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogPurchaseCurrency purchaseCurrencyDialog = child.GetComponent<DialogPurchaseCurrency>();

        if (purchaseCurrencyDialog != null)
        {
            purchaseCurrencyDialog.Setup(mode, callback, false);
            purchaseCurrencyDialog.Show();
        }
    }

    /// <summary>
    /// The first time the dialog opens, HasChangedHisName is set and the stats are saved, whether
    /// or not a new name is entered; later openings skip the save.
    /// </summary>
    public void ShowChangeNicknameDialog()
    {
        GameObject child = Instantiate(changeNicknameDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogChangeNickname changeName = child.GetComponent<DialogChangeNickname>();
        if( changeName != null ) {
            AppManager.Instance.GameSoundManager.PlayUISlide();
            changeName.Init();
            changeName.Show();
        }

        if (!AppManager.Instance.StorageManager.UserData.UserStatData.HasChangedHisName)
        {
            AppManager.Instance.StorageManager.UserData.UserStatData.HasChangedHisName = true;
            AppManager.Instance.StorageManager.SaveUserStatsData();
        }
    }

    /// <summary>
    /// The dialog's explanatory text is localized here and passed in through Set.
    /// </summary>
    public void ShowEmailRegistrationDialog()
    {
        GameObject child = Instantiate(createEmailAccountPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogCreateEmailAccount registerEmailDialog = child.GetComponent<DialogCreateEmailAccount>();
        if (registerEmailDialog != null)
        {
            registerEmailDialog.Set(Zenmetor.Localization.Strings.GetString("Create a Zenmetor Account using your e-mail ID.  This will be tied to your user data and progress so you can login and play on other devices."));
            registerEmailDialog.Show();
        }
    }
    
    /// <summary>
    /// Passes a localized prompt to the forgot password dialog.
    /// </summary>
    public void ShowForgotEmailPasswordDialog()
    {
        GameObject child = Instantiate(forgotEmailPasswordDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogForgotEmailPassword forgotPasswordDialog = child.GetComponent<DialogForgotEmailPassword>();
        if (forgotPasswordDialog != null)
        {
            forgotPasswordDialog.Set(Zenmetor.Localization.Strings.GetString("Enter email address for your account"));
            forgotPasswordDialog.Show();
        }
    }
    
    /// <summary>
    /// Opens no dialog: it switches to the tournaments tab through CompeteTournamentsPressed.
    /// </summary>
    public void ShowSinglePlayerTournamentInfoDialog()
    {
        CompeteTournamentsPressed();
    }
    
    /// <summary>
    /// ChangePasswordPressed supplies the logged-in email address, which the dialog receives with a
    /// localized title.
    /// </summary>
    public void ShowChangeEmailPasswordDialog(string email)
    {
        GameObject child = Instantiate(changeEmailPasswordDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogChangeEmailPassword changePasswordDialog = child.GetComponent<DialogChangeEmailPassword>();
        if (changePasswordDialog != null)
        {
            changePasswordDialog.Set(Zenmetor.Localization.Strings.GetString("Reset your password"), email);
            changePasswordDialog.Show();
        }
    }

	/// <summary>
	/// Loads the prefab from Resources on every call instead of keeping a serialized reference.
	/// </summary>
	public void ShowAndroidGameServicesDialog() {
		GameObject child = Instantiate(Resources.Load("Android/DialogAndroidGameServices")) as GameObject;
		child.transform.parent = popupsRoot;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		DialogAndroidGameServices dialog = child.GetComponent<DialogAndroidGameServices>();
		
		if( dialog != null ) {
			dialog.Show();
		}
	}

    /// <summary>
    /// Hands the rematch straight to the storage manager together with the caller's callback.
    /// </summary>
    public void StartRematchGame(string opponentId, Action<bool> callback)
    {
        AppManager.Instance.StorageManager.Rematch(opponentId, callback);
    }

    /// <summary>
    /// StartShortSimGame passes false and StartFullSimGame passes true as the first argument to
    /// StartSimGame; both forward the caller's callback.
    /// </summary>
    public void StartShortSimGame(Action<StartGameParams> callback)
    {
        AppManager.Instance.StorageManager.StartSimGame(false, callback);
    }

    public void StartFullSimGame(Action<StartGameParams> callback)
    {
        AppManager.Instance.StorageManager.StartSimGame(true, callback);
    }

    public void ShowEmailLoginDialog()
    {
        GameObject child = Instantiate(emailLoginPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogEmailLogin login = child.GetComponent<DialogEmailLogin>();
        if (login != null)
        {
            login.Set(Zenmetor.Localization.Strings.GetString("Login to your Zenmetor Account using your e-mail ID.  This will allow you to retrieve previous user data and progress."));
            login.Show();
        }
    }

    /// <summary>
    /// Plays the pitch sound and passes callbackAction on to the player info dialog.
    /// </summary>
    public void ShowPlayerInfoDialog(PlayerData playerData, Action<string,string> callbackAction)
    {
        GameObject child = Instantiate(playerInfoDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogPlayerInfo d = child.GetComponent<DialogPlayerInfo>();

        if (d != null)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);

            d.Set(playerData, callbackAction);
            d.Show();
        }
    }

    /// <summary>
    /// Shows network progress and then either hides it at once when the social wrapper's Facebook
    /// status is not COMPLETE, or sends the friends query. In that case the progress stays up until
    /// a friend list handler hides it.
    /// </summary>
    public void StartGameWithFacebookFriend()
    {
        Debug.Log("In StartGameWithFacebookFriend()");

        NetworkPopupsManager.Instance.ShowNetworkProgress();

        if (ASocial_Wrapper.Instance.Facebook.status != zenmetor.Telbeto.FacebookStatus.COMPLETE)
        {
            Debug.Log("XYZ --> facebook is not loggged in yet");
            NetworkPopupsManager.Instance.HideNetworkProgress();            
        }
        else
        {
            Debug.Log("XYZ --> facebook is logged in, so show the friends");
            GetFriendsAndShowDialog();
        }
    }

    /// <summary>
    /// Fetches friends only after a login result with no error; an error is just logged.
    /// </summary>
    private void OnLogin(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Could not login into facebook: " + result.Error);
        }
        else
        {
            Debug.Log("Successfully logged in to facebook.");
            GetFriendsAndShowDialog();
        }
    }

    /// <summary>
    /// Sends an FQL query for each friend's name, app-user flag, square picture and uid. The result
    /// arrives asynchronously, and PopulateFriendList reads exactly these four fields.
    /// </summary>
    private void GetFriendsAndShowDialog()
    {
        ASocial_Wrapper.Instance.Facebook.SendFQLQuery("SELECT name, is_app_user, pic_square, uid FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())");
    }
    
    /// <summary>
    /// Parses a response whose top-level "data" array holds friend objects with id, name and a
    /// nested picture.data.url. A friend counts as installed when the optional "installed" key is
    /// present, whatever its value.
    /// </summary>
    public void OnGetFacebookFriendsList(FBResult response)
    {
        Debug.Log("Received response from facebook: " + response.Text);
        if (response.Error == null)
        {
            Dictionary<string, object> responseDictionary = Json.Deserialize(response.Text) as Dictionary<string, object>;
            IList friendListJson = (responseDictionary["data"]) as IList;
            IList<FacebookFriendData> friends = new List<FacebookFriendData>();
            for ( int i = 0; i < friendListJson.Count; ++ i ) {
                IDictionary friendJson = friendListJson[i] as IDictionary;    
                IDictionary pictureField = (friendJson["picture"]) as IDictionary;
                IDictionary pictureData = (pictureField["data"]) as IDictionary;
                var avatarUrl = (string)pictureData["url"];
                
                FacebookFriendData f = new FacebookFriendData();
                f.id = (string)friendJson["id"];
                f.name = (string)friendJson["name"];
                f.pictureUrl = avatarUrl;

                if (friendJson.Contains("installed"))
                {
                    f.installed = true;
                }
                else
                {
                    f.installed = false;
                }

                friends.Add(f);
            }

            //split the list up
            IEnumerable<FacebookFriendData> friendsWhoInstalledEnum = friends.Where(t => t.installed);
            IOrderedEnumerable<FacebookFriendData> friendsWhoInstalledOrdered = friendsWhoInstalledEnum.OrderBy(t => t.name);
            IList<FacebookFriendData> friendsWhoInstalledList = friendsWhoInstalledOrdered.ToList<FacebookFriendData>();

            IEnumerable<FacebookFriendData> friendsWhoDidntInstalledEnum = friends.Where(t => t.installed == false);
            IOrderedEnumerable<FacebookFriendData> friendsWhoDidntInstalledOrdered = friendsWhoDidntInstalledEnum.OrderBy(t => t.name);
            IList<FacebookFriendData> friendsWhoDidntInstalledList = friendsWhoDidntInstalledOrdered.ToList<FacebookFriendData>();
            
            this.ShowFacebookFriendDialog(friendsWhoInstalledList, friendsWhoDidntInstalledList);
        }
        else
        {
            // The error text from the response is appended to the message shown in the
            // notification.
            ShowNotificationDialog("Could not get your friends list from facebook.  Please try again later! (" + response.Error + ")", null);
        }
        // Progress is hidden on both branches, ending the progress shown by
        // StartGameWithFacebookFriend.
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }
    
    public void ShowFacebookFriendDialog(IList<FacebookFriendData> installed, IList<FacebookFriendData> notInstalled)
    {
        GameObject child = Instantiate(facebookFriendSelectDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        FacebookFriendSelect facebookFriendSelect = child.GetComponent<FacebookFriendSelect>();

        if (facebookFriendSelect != null)
        {
            facebookFriendSelect.Set(installed, notInstalled);
            facebookFriendSelect.Show();
        }
    }

	public void FBFriendDriver(FacebookFQLQueryEventArgs args)
	{
		// Runs the list building as a coroutine so it can wait between rows.
		StartCoroutine(PopulateFriendList(args));
    }

    /// <summary>
    /// Handles the FQL result. A null args or an empty result shows a notification; otherwise each
    /// row becomes a FacebookFriendData with a 0.01 s wait after it, so a long list is built over
    /// many frames. For example, 300 friends take at least 3 seconds.
    /// </summary>
    private IEnumerator PopulateFriendList(FacebookFQLQueryEventArgs args)
    {
        // The null check on args runs first, so GetFQLQueryResult is never called on a null
        // argument.
        if (args != null && !args.GetFQLQueryResult().Equals(string.Empty))
        {
            JsonResult res = AJson.ParseString(args.GetFQLQueryResult());
            List<FacebookFriendData> friends = new List<FacebookFriendData>();
            foreach (JsonResult obj in res)
            {
                FacebookFriendData f = new FacebookFriendData();
                f.pictureUrl = (string)obj["pic_square"]; ;
                f.installed = (bool)obj["is_app_user"];
                f.name = (string)obj["name"];
                f.id = (string)obj["uid"];
                friends.Add(f);
                yield return new WaitForSeconds(0.01f);
            }
            // The same split and name sort as OnGetFacebookFriendsList, here using the is_app_user
            // flag.
            IEnumerable<FacebookFriendData> friendsWhoInstalledEnum = friends.Where(t => t.installed);
            IOrderedEnumerable<FacebookFriendData> friendsWhoInstalledOrdered = friendsWhoInstalledEnum.OrderBy(t => t.name);
            IList<FacebookFriendData> friendsWhoInstalledList = friendsWhoInstalledOrdered.ToList<FacebookFriendData>();

            IEnumerable<FacebookFriendData> friendsWhoDidntInstalledEnum = friends.Where(t => t.installed == false);
            IOrderedEnumerable<FacebookFriendData> friendsWhoDidntInstalledOrdered = friendsWhoDidntInstalledEnum.OrderBy(t => t.name);
            IList<FacebookFriendData> friendsWhoDidntInstalledList = friendsWhoDidntInstalledOrdered.ToList<FacebookFriendData>();

            ShellManager.Instance.ShowFacebookFriendDialog(friendsWhoInstalledList, friendsWhoDidntInstalledList);
        }
        else
        {
            ShellManager.Instance.ShowNotificationDialog("Could not get your friends list from facebook.  Please try again later!", null);
        }

        // Progress is hidden after either outcome.
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }

	public void ShowGoogleFriendDialog(IList<Friend> installed, IList<Friend> notInstalled) {
		GameObject child = Instantiate(googleFriendSelectDialogPrefab) as GameObject;
		child.transform.parent = popupsRoot;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		GoogleFriendSelect googleFriendSelect = child.GetComponent<GoogleFriendSelect>();
		
		if (googleFriendSelect != null) {
			googleFriendSelect.Set(installed, notInstalled);
			googleFriendSelect.Show();
		}
	}

	/// <summary>
	/// GoogleFriendsAreLoaded reads PlayGameServices.FriendsList and hides the progress that
	/// StartGameWithGoogleFriend put up.
	/// </summary>
	public void GetGoogleFriendsAndShowDialog() {
		PlayGameServices.LoadFriends();
	}

	/// <summary>
	/// Splits the loaded friends by HasAppInstalled and sorts each group by DisplayName before
	/// opening the selection dialog.
	/// </summary>
	public void GoogleFriendsAreLoaded() {
		// Split friends list into two.
		IEnumerable<Friend> friendsInstalledEnum = PlayGameServices.FriendsList.Where (f => f.HasAppInstalled);
		IOrderedEnumerable<Friend> friendsInstalledOrdered = friendsInstalledEnum.OrderBy(f => f.DisplayName);
		IList<Friend> friendsInstalledList = friendsInstalledOrdered.ToList<Friend>();
		
		IEnumerable<Friend> friendsNotInstalledEnum = PlayGameServices.FriendsList.Where (f => !f.HasAppInstalled);
		IOrderedEnumerable<Friend> friendsNotInstalledOrdered = friendsNotInstalledEnum.OrderBy(f => f.DisplayName);
		IList<Friend> friendsNotInstalledList = friendsNotInstalledOrdered.ToList<Friend>();
		
		ShowGoogleFriendDialog(friendsInstalledList, friendsNotInstalledList);
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	public void StartGameWithGoogleFriend()
    {       
        NetworkPopupsManager.Instance.ShowNetworkProgress();
		GetGoogleFriendsAndShowDialog();
    }
    #endregion

    //*********************************************************************//
    #region Facebook Methods
	
	public void GoogleConnect(bool startGameWithFriend = false)
    {
        // With startGameWithFriend, ShowFriendDialog is set on the services wrapper before signing
        // in and the network progress stays up. Otherwise sign-in starts and progress is hidden at
        // once, without waiting for the result.
        NetworkPopupsManager.Instance.ShowNetworkProgress();
		if (startGameWithFriend) {
			ASocial_Wrapper.Instance.AndroidGameServices.ShowFriendDialog = true;
			ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
			ADebug.Log("XYZ --> we just tried to sign in");
		}
		else {
			ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
    }

    /// <summary>
    /// The callback chosen decides what follows the connection: StartGameWithFacebookFriend goes on
    /// to fetch friends, while FinishFacebookConnect only hides the progress.
    /// </summary>
    public void FacebookConnect(bool startGameWithFriend = false)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        if( startGameWithFriend ) {
            AppManager.Instance.StorageManager.FacebookConnect(StartGameWithFacebookFriend);
        }
        else {
            AppManager.Instance.StorageManager.FacebookConnect(FinishFacebookConnect);
        }
    }

    private void FinishFacebookConnect()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }
    #endregion

    //******************************************************//
    #region Activity Methods

    public void RefreshMainMenu()
    {
        // Only sets RefreshNeeded on the storage manager; no menu is refreshed here.
        AppManager.Instance.StorageManager.RefreshNeeded = true;
    }

    /// <summary>
    /// Confirmation popup: the first choice ("No") has a null action and the second runs
    /// EmailLogoutUserIsSure.
    /// </summary>
    public void EmailLogout()
    {
        ShowAreYouSurePopup(Zenmetor.Localization.Strings.GetString("WARNING: Logging out will reset your progress and user data. You can restore this information by logging in with email again later. Are you sure you want to log out?"),
                               Zenmetor.Localization.Strings.GetString("No"), Zenmetor.Localization.Strings.GetString("Logout"), null, EmailLogoutUserIsSure);
    }

    public void EmailLogoutUserIsSure()
    {
        // Logs out of the email account first, then also signs out of Play Game Services when the
        // device supports it.
        AppManager.Instance.StorageManager.EmailLogout();
		if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported) {
			ASocial_Wrapper.Instance.AndroidGameServices.SignOut();
		}
    }

    public void ChangePasswordPressed()
    {
        ShowChangeEmailPasswordDialog(AppManager.Instance.StorageManager.GetLoggedInEmailAddress());
    }

    public void FacebookLogout()
    {
        // Same confirmation as EmailLogout, but the second choice runs FacebookLogoutUserIsSure.
        ShowAreYouSurePopup(Zenmetor.Localization.Strings.GetString("WARNING: Logging out will reset your progress and user data. You can restore this information by connecting with Facebook again later. Are you sure you want to log out?"),
                               Zenmetor.Localization.Strings.GetString("No"), Zenmetor.Localization.Strings.GetString("Logout"), null, FacebookLogoutUserIsSure);        
    }

    public void FacebookLogoutUserIsSure()
    {        
        AppManager.Instance.StorageManager.FacebookLogout();        
    }

    public void StartTutorialGame()
    {        
        // The tutorial user fills both sides of the match, since myUser refers to the same object.
        // The franchise roster, progression and other optional arguments are null, and the expiry
        // is DateTime.MaxValue.
        UserData tutorialUser = AppManager.Instance.StorageManager.Configuration.TutorialUserData;        
        UserData myUser = tutorialUser;

        GameData gameData = AppManager.Instance.GameManager.CreateGame(
                                    MatchType.Tutorial,
                                    tutorialUser.ID,
                                    tutorialUser.Name,
                                    tutorialUser.RosterData,
                                    null,
                                    tutorialUser.UpgradesOwned,
                                    tutorialUser.Gameplan,
                                    tutorialUser.ActiveUniform,
                                    null,
                                    myUser.ID,
                                    myUser.Name,
                                    myUser.RosterData,
                                    null,
                                    myUser.UpgradesOwned,
                                    myUser.Gameplan,
                                    myUser.ActiveUniform,
                                    null,
                                    null,
                                    DateTime.MaxValue
                                    );
        
        // I hate doing this BUT.. I just need this for right now..
        gameData.IsTutorial = true;
        // The tutorial flow starts at step 0 and the two teams get fixed localized names in place
        // of the user names.
        gameData.TutorialStep = 0;
        gameData.VisitingTeam.Name = Zenmetor.Localization.Strings.GetString("Stars");
        gameData.HomeTeam.Name = Zenmetor.Localization.Strings.GetString("Stripes");        

        // The game starts with an empty inning log.
        gameData.CurrentInningLog = new InningLogEntry();

        // ActiveGame has to be set before Loading.LoadGameplay so the gameplay scene finds this
        // game.
        AppManager.Instance.ActiveGame = gameData;
        Loading.LoadGameplay();
    }

    public void StartPlayoffGame(Action<GameData> callback)
    {
        // The playoff opponent's roster is picked by the user's current DivisionRank.
        UserData playoffOpponent = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);

        // Unlike the tutorial, both sides pass progression data and the user also passes a
        // franchise roster. SimulatePartsOfGame is set before the storage manager starts the game.
        UserData myUser = AppManager.Instance.StorageManager.UserData;

        GameData gameData = AppManager.Instance.GameManager.CreateGame(
                                    MatchType.PlayoffSimulation,
                                    playoffOpponent.ID,
                                    playoffOpponent.Name,
                                    playoffOpponent.RosterData,
                                    null,
                                    playoffOpponent.UpgradesOwned,
                                    playoffOpponent.Gameplan,
                                    playoffOpponent.ActiveUniform,
                                    playoffOpponent.UserProgressionData,
                                    myUser.ID,
                                    myUser.Name,
                                    myUser.RosterData,
                                    myUser.FranchiseRosterData,
                                    myUser.UpgradesOwned,
                                    myUser.Gameplan,
                                    myUser.ActiveUniform,
                                    myUser.UserProgressionData,
                                    null,
                                    DateTime.MaxValue
                                    );

        gameData.SimulatePartsOfGame = true;

        AppManager.Instance.StorageManager.StartPlayoffGame(gameData, callback);
    }

    public void StartBracketTournamentGame(BracketTournamentRoundData btrData, Action<GameData> callback)
    {
        UserData myUser = AppManager.Instance.StorageManager.UserData;

        // The bracket opponent's roster, upgrades, gameplan, uniform and progression all come from
        // the round data rather than a stored user.
        GameData gameData = AppManager.Instance.GameManager.CreateGame(
                                    MatchType.TournamentSimulation,
                                    btrData.OpponentId,
                                    btrData.OpponentName,
                                    btrData.RosterData,
                                    null,
                                    btrData.OpponentUpgradesOwned,
                                    btrData.OpponentGameplan,
                                    btrData.OpponentUniform,
                                    btrData.OpponentUserProgressionData,
                                    myUser.ID,
                                    myUser.Name,
                                    myUser.RosterData,
                                    myUser.FranchiseRosterData,
                                    myUser.UpgradesOwned,
                                    myUser.Gameplan,
                                    myUser.ActiveUniform,
                                    myUser.UserProgressionData,
                                    null,
                                    DateTime.MaxValue
                                    );

        gameData.SimulatePartsOfGame = true;
        // The new game's ID is written back into the round data before the storage call, so the
        // round refers to this game.
        btrData.GameID = gameData.ID;

        AppManager.Instance.StorageManager.StartTournamentGame(gameData, callback);
    }

    /// <summary>
    /// Does nothing, and never calls callback, when the league list is null, the league ID is
    /// unknown, or the league reports no next home opponent. opponentName stays null when the
    /// opponent has no league user data.
    /// </summary>
    public void CreateNextLeagueHomeGame(string strLeagueID, Action<StartGameParams> callback)
    {
        // In this function we are using local data to find the next opponent to play (create a game with).
        if (AppManager.Instance.StorageManager.UserData.LeagueList != null)
        {
            LeagueData ld = AppManager.Instance.StorageManager.UserData.LeagueList.Get(strLeagueID);
            if (ld != null)
            {
                string opponentID = ld.GetOpponentIDForUsersNextNewHomeGame();
                if (opponentID != null)
                {
                    string opponentName = null;
                    LeagueUserData opponentLUD = ld.GetLeagueUserDataForID(opponentID);
                    if (opponentLUD != null) {
						opponentName = opponentLUD.Name;
					}
                    AppManager.Instance.StorageManager.CreateLeagueGameWithOpponentIDForGivenLeagueID(opponentID, strLeagueID, opponentName, ld.ExpirationDateTime, callback);
                }
            }
        }
    }

    /// <summary>
    /// Two-choice popup; each action is passed through to the dialog, and OnClose is set to
    /// OnPopupDismiss.
    /// </summary>
    public void Show2ChoicesPopup(string text, string choice1, string choice2, Action choice1action, Action choice2action)
    {
        GameObject child = Instantiate(dialog2ChoicesPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        Dialog2Choices d = child.GetComponent<Dialog2Choices>();

        if (d != null)
        {
            d.Setup(text, choice1, choice2, choice1action, choice2action);
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    /// <summary>
    /// Same wiring as Show2ChoicesPopup, using the are-you-sure prefab; the logout methods use it
    /// with a null first action.
    /// </summary>
    public void ShowAreYouSurePopup(string text, string choice1, string choice2, Action choice1action, Action choice2action)
    {
        GameObject child = Instantiate(dialogAreYouSurePrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogAreYouSure d = child.GetComponent<DialogAreYouSure>();

        if (d != null)
        {
            d.Setup(text, choice1, choice2, choice1action, choice2action);
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    public void ShowAboutPopup()
    {
        GameObject child = Instantiate(dialogAboutPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogAbout d = child.GetComponent<DialogAbout>();

        if (d != null)
        {
            d.Setup();
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    /// <summary>
    /// Prices, currency flags and the three actions are passed straight through to the dialog's
    /// Setup.
    /// </summary>
    public void ShowBuyInGameFlowOuterShellPopup(string text, int price, bool bHardCurrency, int altPrice, bool bAltHardCurrency,
                                                    Action buyChoiceAction, Action cancelChoiceAction, Action buyAlternateChoiceAction)
    {
        GameObject child = UnityEngine.Object.Instantiate(dialogBuyInGameFlowPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogBuyInGameFlow d = child.GetComponent<DialogBuyInGameFlow>();

        if (d != null)
        {
            d.Setup(text, price, bHardCurrency, altPrice, bAltHardCurrency, true, false, false,
                        buyChoiceAction, cancelChoiceAction, buyAlternateChoiceAction);
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    /// <summary>
    /// i is the streak day from LoginBonusDaysSoFar, as passed by LoginStreakAwardComplete.
    /// </summary>
    public void ShowLoginStreakDialog(int i, string rewardNameAndQuantityText)
    {
        GameObject child = Instantiate(dialogLoginStreakPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogLoginStreak d = child.GetComponent<DialogLoginStreak>();

        if (d != null)
        {
            d.Setup(i, rewardNameAndQuantityText, null);
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    /// <summary>
    /// Looks up the configured reward for the day the streak ended and stores its text in
    /// strRewardQuantityAndText, or empties that text when the day is not configured, then shows
    /// the ended dialog with it.
    /// </summary>
    public void ShowLoginStreakEndedDialog(int iDayWhenStreakEnded)
    {
        LoginStreakDay lsd = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(iDayWhenStreakEnded);
        if (lsd != null)
        {
            RewardType rt = RewardType.Nothing;
            rt = lsd.GetRewardTypeFromReward();
            this.strRewardQuantityAndText = GetLoginStreakDayRewardText(lsd);
        }
        else
        {
            this.strRewardQuantityAndText = string.Empty;
        }

        GameObject child = Instantiate(dialogLoginStreakEndedPrefab) as GameObject;
        child.transform.parent = this.popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogLoginStreakEnded d = child.GetComponent<DialogLoginStreakEnded>();

        if (d != null)
        {
            d.Setup(iDayWhenStreakEnded, strRewardQuantityAndText, null);
            d.OnClose = OnPopupDismiss;
            d.Show();
        }
    }

    /// <summary>
    /// Wires two callbacks into the intro: GetGoldPressed opens the hard currency purchase dialog,
    /// and SeeEventPressed opens the info dialog for the given event ID.
    /// </summary>
    public void ShowTieredSpenderIntro(string strID)
    {
        GameObject child = Instantiate(tieredSpenderIntroPrefab) as GameObject;
        child.transform.parent = this.popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogTieredSpenderIntroduction d = child.GetComponent<DialogTieredSpenderIntroduction>();

        if (d != null)
        {
            d.Set(strID, GetGoldPressed, SeeEventPressed);
            d.Show();
        }
    }

    private void GetGoldPressed()
    {
        this.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, null);
    }

    /// <summary>
    /// Shows nothing when the user has no tiered spending data for that event ID.
    /// </summary>
    private void SeeEventPressed(string strEventID)
    {
        UserTieredSpendingEventData utsed = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetByID(strEventID);
        if(utsed != null)
        {
            this.ShowTieredSpenderInfo(utsed);
        }
    }

    public void ShowTieredSpenderInfo(UserTieredSpendingEventData utsed)
    {
        GameObject child = Instantiate(tieredSpenderInfoPrefab) as GameObject;
        child.transform.parent = this.popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogTieredSpenderInfo d = child.GetComponent<DialogTieredSpenderInfo>();

        if (d != null)
        {
            d.Init(utsed);
            d.Show();
        }
    }

    /// <summary>
    /// openRightAway is forwarded to Init: OnDraftPickInfo passes false, while OnDraftPickBuy and
    /// OnDraftPickOpen pass true.
    /// </summary>
    public void ShowDraftPickPopup(DraftPick dp, bool openRightAway)
    {
        GameObject child = Instantiate(draftPickDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogOpenDraftPick doc = child.GetComponent<DialogOpenDraftPick>();

        if (doc != null)
        {
            doc.Init(dp, openRightAway);
            doc.OnClose = OnPopupDismiss;

            doc.Show();
        }
    }

    /// <summary>
    /// Uses the generic OK dialog with a localized message.
    /// </summary>
    public void ShowNoPlayersAvailablePopup()
    {
        GameObject child = Instantiate(noPlayersAvailableDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogOk d = child.GetComponent<DialogOk>();

        if (d != null)
        {
            d.SetText(Zenmetor.Localization.Strings.GetString("You already have all the players you could possibly get from this draft pick! Try another type of draft pick!"));
            d.Show();
        }
    }

    /// <summary>
    /// Reuses the no-players prefab with different localized text.
    /// </summary>
    public void ShowNoPacksAvailablePopup()
    {
        GameObject child = Instantiate(noPlayersAvailableDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogOk d = child.GetComponent<DialogOk>();

        if (d != null)
        {
            d.SetText(Zenmetor.Localization.Strings.GetString("You already have all the players you could possibly get from the player packs!"));
            d.Show();
        }

    }

    /// <summary>
    /// Returns initialHelpItem unchanged when one is given, so a caller can pass back its earlier
    /// result and get no duplicate. Otherwise it creates an active help item at the local origin of
    /// transPos, or returns null when no prefab is assigned.
    /// </summary>
    public GameObject ShowHelpItem(Transform transPos, GameObject initialHelpItem)
    {
        if( initialHelpItem != null ) {
            return initialHelpItem;
        }
        else if (helpItemPrefab != null) {
            GameObject go = Instantiate(helpItemPrefab) as GameObject;
            go.transform.parent = transPos;
            go.transform.localPosition = Vector3.zero;
            go.SetActive(true);
            return go;
        }
        
        return null;
    }
    
    /// <summary>
    /// Always creates a new item when the prefab is set and does not call SetActive, so the item
    /// keeps the prefab's active state.
    /// </summary>
    public GameObject SetupHelpItem(Transform transPos)
    {
        if (helpItemPrefab != null)
        {
            GameObject go = Instantiate(helpItemPrefab) as GameObject;
            if( go != null ) {
                go.transform.parent = transPos;
                go.transform.localPosition = Vector3.zero;
            }
            return go;
        }
        
        return null;
    }

    /// <summary>
    /// Init and Show run only when the prefab has a DialogPlayerPacks component.
    /// </summary>
    public void ShowThreePlayerPacksDialog()
    {
        GameObject child = Instantiate(dialogThreePlayerSetsPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogPlayerPacks d = child.GetComponent<DialogPlayerPacks>();
        
        if (d != null)
        {
            d.Init();
            d.Show();
        }
    }

    public void ShowPositionDraftPicksDialog()
    {
        GameObject child = Instantiate(dialogPositionDraftPicksPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogPositionDrafts d = child.GetComponent<DialogPositionDrafts>();

        if (d != null)
        {
            d.Init();
            d.Show();
        }
    }

    /// <summary>
    /// Every draft pick entry point checks IsPlayersAvailableForDraftPick first and shows the
    /// no-players popup when it returns false.
    /// </summary>
    public void OnDraftPickInfo(DraftPick dp)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
        {
            ShowDraftPickPopup(dp, false);
        }
        else
        {
            ShowNoPlayersAvailablePopup();
        }
    }

    public void OnDraftPickBuy(DraftPick dp)
    {
        // A user who owns no draft picks yet gets bTemporarilyDisableDraftPickHelp set before the
        // pick dialog opens.
        if (!AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks())
        {
            AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
        }

        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
        {
            ShowDraftPickPopup(dp, true);
        }
        else
        {
            ShowNoPlayersAvailablePopup();
        }
    }

    public void OnDraftPickOpen(DraftPick dp)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp))
        {
            ShowDraftPickPopup(dp, true);
        }
        else
        {
            ShowNoPlayersAvailablePopup();
        }
    }

    public void PurchaseFranchisePlayerForCoins(FranchisePlayer player)
    {
        FranchiseRosterData franchiseRosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;

        FranchiseRosterPlayer franchiseRosterPlayer = franchiseRosterData.GetByID(player.ID);

        // A player already on the franchise roster can be bought again even when all slots are
        // full, but a new player needs Players.Count below UnlockedSlots. For example, 3 players
        // with 3 unlocked slots shows the slots dialog instead of buying.
        if(franchiseRosterPlayer == null && 
           franchiseRosterData.Players.Count >= franchiseRosterData.UnlockedSlots)
        {
            ShowNotEnoughFranchiseSlotsDialog();
        }
        else
        {
            AppManager.Instance.StorageManager.PurchaseFranchisePlayerForCoins(player, FranchisePlayerCallback);    
        }
    }
    
    public void PurchaseFranchisePlayerForCurrency(FranchisePlayer player)
    {
        FranchiseRosterData franchiseRosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
        
        FranchiseRosterPlayer franchiseRosterPlayer = franchiseRosterData.GetByID(player.ID);

        // The same slot rule as the coin purchase; only the storage manager call differs.
        if(franchiseRosterPlayer == null && 
           franchiseRosterData.Players.Count >= franchiseRosterData.UnlockedSlots)
        {
            ShowNotEnoughFranchiseSlotsDialog();
        }
        else
        {
            AppManager.Instance.StorageManager.PurchaseFranchisePlayerForCurrency(player, FranchisePlayerCallback);
        }
    }

    private void FranchisePlayerCallback(bool success)
    {
        // The franchise, draft pick and batters menus are refreshed only after a successful
        // purchase.
        if (success)
        {
            RefreshMenusAfterFranchisePlayerUpdate();
        }
    }

    public void PurchaseFranchiseSlot()
    {               
        // Slot purchases share the refresh in FranchiseSlotCallback, which also runs only on
        // success.
        AppManager.Instance.StorageManager.PurchaseFranchiseSlot(FranchiseSlotCallback);
    }

    private void FranchiseSlotCallback(bool success)
    {
        if (success)
        {
            RefreshMenusAfterFranchisePlayerUpdate();
        }
    }

    public void ShowNotEnoughFranchiseCoinsDialog()
    {
        GameObject child = Instantiate(notEnoughFranchiseCoinsDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        // Looks up the base UIDialog component, since this dialog needs no setup before Show.
        UIDialog d = child.GetComponent<UIDialog>();

        if (d != null)
        {
            d.Show();
        }
    }

    public void ShowNotEnoughFranchiseSlotsDialog()
    {
        GameObject child = Instantiate(notEnoughFranchiseSlotsDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogNotEnoughFranchiseSlots dnefs = child.GetComponent<DialogNotEnoughFranchiseSlots>();

        if (dnefs != null)
        {
            dnefs.Init();
            dnefs.Show();
        }
    }

    private void OnPopupDismiss()
    {
    }

    #endregion

    //*************************************************************//
    #region Update Menus Methods
    public void UpdateMenusAfterGamesListChange()
    {
        // Each method in this region calls Refresh on a fixed set of menus for one kind of change.
        // None of them checks for null, so every menu they list must be assigned.
        mainMenu.Refresh();
    }

    public void UpdateMenusAfterPlayerBought()
    {
        teamBattersMenu.Refresh();
        teamPitchersMenu.Refresh();
        // Runs after the team menus refresh and before the draft pick, free agent and main menus,
        // so those menus show the free agent list after the store manager has adjusted it.
        AppManager.Instance.StoreManager.EnsureFreeAgentsGoodEnough();
        draftPicksMenu.Refresh();
        storeFreeAgentsMenu.Refresh();
        mainMenu.Refresh();
    }

    public void UpdateMenusAfterPlayerCollectedInTieredSpenderEvent()
    {
        // Runs the player-bought refresh first, then adds the consumables and store upgrade menus.
        this.UpdateMenusAfterPlayerBought();
        consumablesMenu.Refresh();
        storeUpgradesMenu.Refresh();
    }

    public void UpdateMenusWhenTieredSpenderEventEnds()
    {
        // Refreshes the main menu and the store tabs that a tiered spender event affects.
        mainMenu.Refresh();
        draftPicksMenu.Refresh();
        storeFreeAgentsMenu.Refresh();
        consumablesMenu.Refresh();
        storeUpgradesMenu.Refresh();
    }

    public void UpdateMenusWhenItemSaleEnds()
    {
        // Same menus as the tiered spender refresh plus the uniforms store menu.
        mainMenu.Refresh();
        draftPicksMenu.Refresh();
        storeFreeAgentsMenu.Refresh();
        consumablesMenu.Refresh();
        storeUpgradesMenu.Refresh();
        storeUniformsMenu.Refresh();
    }

    public void UpdateMenusAfterDraftPickAwarded()
    {
        draftPicksMenu.Refresh();
        mainMenu.Refresh();
    }

    public void UpdateMenusAfterUniformBought()
    {
        teamStatusMenu.Refresh();
    }

    /// <summary>
    /// All three league menus plus the main menu; OnLeaguesRefreshed calls this at the end of
    /// reward collection.
    /// </summary>
    public void UpdateMenusAfterLeaguesListChange()
    {
        leaguesInProgressMenu.Refresh();
        leaguesStandardMenu.Refresh();
        leaguesQuickMenu.Refresh();
        mainMenu.Refresh();
    }

    public void RefreshMenusAfterUpgradePurchased()
    {
        teamUpgradesMenu.Refresh();
        storeUpgradesMenu.Refresh();
        mainMenu.Refresh();
    }

    public void UpdateMenusAfterSpecialtyPackPurchase()
    {
        // Sets the storage manager's RefreshNeeded flag and then also refreshes the draft pick and
        // main menus directly.
        RefreshMainMenu();
        draftPicksMenu.Refresh();
        mainMenu.Refresh();
    }

    public void RefreshStatsAchievementsMenu()
    {
        statsAchievementsMenu.Refresh();
    }

    public void RefreshTieredSpenderMenus()
    {
        mainMenu.Refresh();
        storeUpgradesMenu.Refresh();
        storeFreeAgentsMenu.Refresh();
        draftPicksMenu.Refresh();
        consumablesMenu.Refresh();
    }

    public void RefreshMenusAfterFranchisePlayerUpdate()
    {
        storeFranchiseMenu.Refresh();
        draftPicksMenu.Refresh();
        teamBattersMenu.Refresh();
    }

    public void RefreshMainMenuAfterUserJoinsTournament()
    {
        mainMenu.Refresh();
    }

    public void UpdateMenusAfterConsumableBought()
    {
        // not entirely necessary, currently just featured 7th inning stretch as a consumable that takes effect on the team.
        storeFranchiseMenu.Refresh();
        teamBattersMenu.Refresh();
    }

    public void RefreshCompeteTournamentsMenu()
    {
        competeTournamentsMenu.Refresh();
    }

    /// <summary>
    /// Refreshes the main, leaders, team, store and stats menus. The settings, customize,
    /// consumables, franchise, league and tournament menus are not in this list.
    /// </summary>
    public void RefreshAll()
    {
        mainMenu.Refresh();
        leadersScreen.Refresh();
        teamPitchersMenu.Refresh();
        teamBattersMenu.Refresh();
        teamUpgradesMenu.Refresh();
        teamStatusMenu.Refresh();
        draftPicksMenu.Refresh();
        storeFreeAgentsMenu.Refresh();
        storeUpgradesMenu.Refresh();
        storeUniformsMenu.Refresh();
        teamStatusMenu.Refresh();
        statsGamesMenu.Refresh();
        statsTeamMenu.Refresh();
        statsBattersMenu.Refresh();
        statsPitchersMenu.Refresh();
        statsAchievementsMenu.Refresh();
    }
    #endregion

    #region IAP Helpers

    public void StartIAPTransaction(string AppleIAPProductID)
    {
        // The in-progress popup appears only when the network popup manager exists, but the
        // transaction starts either way.
        if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Zenmetor.Localization.Strings.GetString("Purchase In Progress"));
        }

        AppManager.Instance.IAPStartTransaction(AppleIAPProductID);
    }

    #endregion

    public GameObject CreateFullFanRewardsItem()
    {
        // Returns a new fan rewards item without parenting it; the caller places it.
        // CreateMiniFanRewardsItem works the same way with the mini prefab.
        return Instantiate(fanRewardsFullItemPrefab) as GameObject;
    }

    public GameObject CreateMiniFanRewardsItem()
    {
        return Instantiate(fanRewardsMiniItemPrefab) as GameObject;
    }

    /// <summary>
    /// Picks the startup dialog in priority order: a login streak change comes first. Otherwise,
    /// after tiered spender state is updated, the order is a tiered spender intro, then the new
    /// features dialog when enabled and due, then an item sale, then a league update. At most one
    /// of these dialogs opens per call, and each records its time in MiscUserData before saving.
    /// </summary>
    public void UpdateMiscellaneousDialogRelatedData()
    {
        BaseStorageManager sm = AppManager.Instance.StorageManager;
        UserData ud = sm.UserData;
        Configuration cfg = sm.Configuration;
        
        bool bStreakEnded = false;
        int iDayWhenStreakEnded = -1;
        // CheckForLoginStreakUpdate saves its own changes. A true result means either a broken
        // streak to report or a new day to reward.
        bool bCheckingForLoginStreakEnding = CheckForLoginStreakUpdate(out bStreakEnded, out iDayWhenStreakEnded);
        if (bCheckingForLoginStreakEnding)
        {
            if (bStreakEnded)
            {
                this.ShowLoginStreakEndedDialog(iDayWhenStreakEnded);
            }
            else
            {
                this.RewardUserForCurrentLoginStreakDay();
            }
        }
        else
        {
            // Event state is updated before the checks below, and the tiered spender menus refresh
            // whenever an event is visible, whether or not a dialog follows.
            ud.UserTieredSpendingData.UpdateActiveEvents();
            if (ud.UserTieredSpendingData.GetVisibleForRightNow() != null)
            {
                RefreshTieredSpenderMenus();
            }
            string strTieredSpenderEventID = string.Empty;
            bool bCheckForTieredSpenderEvents = CheckForTieredSpenderEventDialogUpdate(out strTieredSpenderEventID);
            if (bCheckForTieredSpenderEvents)
            {
                this.ShowTieredSpenderIntro(strTieredSpenderEventID);
            }
            else if (cfg.MiscAppConfig.TSB15Available &&
                     ud.MiscUserData.TSB15DialogTime.AddHours(cfg.MiscAppConfig.TSB15DialogPeriodHours) < sm.CurrentDateTime())
            {
                this.ShowDialogNewFeatures();
                ud.MiscUserData.TSB15DialogTime = sm.CurrentDateTime();
                sm.SaveMiscUserData();
            }
            else
            {
                bool bCheckingForItemSale = CheckIfItemSaleDialogShouldBeShown();
                if (bCheckingForItemSale)
                {
                    // The active sale is looked up again; its ID and the time are saved, which
                    // drives the 12 hour rule in CheckIfItemSaleDialogShouldBeShown.
                    ItemSale itemSale = cfg.ItemSales.GetActiveForRightNow();
                    if(itemSale != null)
                    {
                        this.ShowItemSaleDialog(itemSale);
                        ud.MiscUserData.ItemSaleDialogSaleID = itemSale.ID;
                        ud.MiscUserData.ItemSaleDialogLastShown = sm.CurrentDateTime();
                        sm.SaveMiscUserData();
                    }
                }
                else
                {
                    bool bLeagueComplete = false;
                    List<LeagueGameProgressionData> leagueGamesToSayOppComplete = null;
                    string oppName = null;
                    bool bTimeRunningOut = false;
                    // The league check fills all four out values; only a true result opens the
                    // dialog and saves the time it was shown.
                    bool bCheckingForLeagueUpdate = CheckIfLeagueUpdateDialogShouldBeShown(out bLeagueComplete, out leagueGamesToSayOppComplete, out oppName, out bTimeRunningOut);
                    if (bCheckingForLeagueUpdate)
                    {
                        this.ShowLeagueUpdateDialog(bLeagueComplete, leagueGamesToSayOppComplete, oppName, bTimeRunningOut);
                        ud.MiscUserData.LeagueUpdateDialogLastShown = sm.CurrentDateTime();
                        sm.SaveMiscUserData();
                    }
                }
            }
        }        
    }
    
    /// <summary>
    /// Compares the time since LoginBonusStartTime with whole days. With LoginBonusDaysSoFar at 2,
    /// ConsecutiveDays is 3: a login 3 to 4 days after the start advances the streak to day 3, an
    /// earlier login does nothing, and 4 or more days breaks the streak.
    /// </summary>
    private bool CheckForLoginStreakUpdate(out bool bStreakEnded, out int iDayWhenStreakEnded)
    {
        bool bUpdateLoginStreak = false;
        bStreakEnded = false;
        iDayWhenStreakEnded = -1; 
        
        DateTime streakStart = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime;
        DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
        int ConsecutiveDays = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar + 1;

        // Less than ConsecutiveDays since the start returns false without saving anything.
        if (now - streakStart >= TimeSpan.FromDays(ConsecutiveDays))
        {
            if (now - streakStart < TimeSpan.FromDays(ConsecutiveDays + 1))
            {
                // ok to reward user for this day..then save it
                AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar += 1;
                bUpdateLoginStreak = true;

                //Check if we went to max day, if so go back to 0.
                if (AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar > AppManager.Instance.StorageManager.Configuration.LoginStreakDays.FinalDay())
                {
                    AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar = 0;
                    bUpdateLoginStreak = false;
                }
            }
            else
            {
                // streak has been broken
                // this means that the streak broke this day. Save this day up to the UI can display something to user.
                // inform user which day he is at..updating the stuff..
                // then also this is the time to regive the user his reward.
                if(AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar > 0)
                {
                    bStreakEnded = true;
                    // The ended day is LoginBonusDaysSoFar plus 1; for example, a user on day 3
                    // who misses a day reports day 4.
                    iDayWhenStreakEnded = ConsecutiveDays;
                    bUpdateLoginStreak = true;
                }
                // A broken streak restarts from now with a count of 0.
                AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime = now;
                AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar = 0;
            }

            // Saved whenever at least ConsecutiveDays had passed, whichever branch ran.
            AppManager.Instance.StorageManager.SaveMiscUserData();
        }

        return bUpdateLoginStreak;
    }

    /// <summary>
    /// Looks up the configured day for the new LoginBonusDaysSoFar, reports analytics and starts
    /// the matching asynchronous grant with network progress shown. LoginStreakAwardComplete later
    /// hides the progress and shows the streak dialog. A reward type outside the six listed cases
    /// starts nothing, so no dialog follows.
    /// </summary>
    public void RewardUserForCurrentLoginStreakDay()
    {
        // Both flags are reset first so nothing from an earlier reward carries over into this one.
        this.bUpdateMenusForDraftPickAwarded = false;
        this.strRewardQuantityAndText = string.Empty;

        LoginStreakDay lsd = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar);
        
        if (lsd != null)
        {
            RewardType rt = RewardType.Nothing;
            rt = lsd.GetRewardTypeFromReward();

            this.strRewardQuantityAndText = this.GetLoginStreakDayRewardText(lsd);

            GameAnalytics.ReportLoginStreak(lsd.Day);
            GameAnalytics.ReportLoginStreakRewardEarned(rt, lsd.Quantity);

            switch (rt)
            {
                case RewardType.SoftCurrency:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, lsd.Quantity, this.LoginStreakAwardComplete);
                    break;
                case RewardType.HardCurrency:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, lsd.Quantity, this.LoginStreakAwardComplete);
                    break;
                case RewardType.Number1DraftPick:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    // Draft pick rewards look up the pick by its configuration ID and set the flag
                    // that makes the award callback refresh the draft pick menus.
                    AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("NumberOneDraftPick"), this.LoginStreakAwardComplete );
                    this.bUpdateMenusForDraftPickAwarded = true;
                    break;
                case RewardType.FirstRoundDraftPick:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("FirstRoundDraftPick"), this.LoginStreakAwardComplete);
                    this.bUpdateMenusForDraftPickAwarded = true;
                    break;
                case RewardType.SecondRoundDraftPick:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("SecondRoundDraftPick"), this.LoginStreakAwardComplete);
                    this.bUpdateMenusForDraftPickAwarded = true;
                    break;
                case RewardType.LateRoundDraftPick:
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("LateRoundDraftPick"), this.LoginStreakAwardComplete);
                    this.bUpdateMenusForDraftPickAwarded = true;
                    break;
                default:
                    break;
            }
        }
    }
                
    /// <summary>
    /// Formats the quantity with an unlocalized reward label. For example, 500 soft currency gives
    /// "500 Cash", and any unlisted type gives an empty string.
    /// </summary>
    private string GetLoginStreakDayRewardText(LoginStreakDay logStreakDay)
    {
        RewardType rt = RewardType.Nothing;
        rt = logStreakDay.GetRewardTypeFromReward();
        string retVal = string.Empty;
        
        switch(rt)
        {
            case RewardType.SoftCurrency:                    
                retVal = string.Format("{0} Cash", logStreakDay.Quantity);          
                break;
            case RewardType.HardCurrency:
                retVal = string.Format("{0} Gold", logStreakDay.Quantity);
                break;
            case RewardType.Number1DraftPick:
                retVal = string.Format("{0} Number One Draft Pick", logStreakDay.Quantity);
                break;
            case RewardType.FirstRoundDraftPick:
                retVal = string.Format("{0} First Round Draft Pick", logStreakDay.Quantity);
                break;
            case RewardType.SecondRoundDraftPick:
                retVal = string.Format("{0} Second Round Draft Pick", logStreakDay.Quantity);
                break;
            case RewardType.LateRoundDraftPick:
                retVal = string.Format("{0} Late Round Draft Pick", logStreakDay.Quantity);
                break;
            default:
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Hides progress, refreshes the draft pick menus when the reward was a pick, and shows the
    /// streak dialog for the current day with the stored text. The dialog is shown for both
    /// outcomes of the grant.
    /// </summary>
    void LoginStreakAwardComplete(bool bSuccess)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (this.bUpdateMenusForDraftPickAwarded)
        {
            this.UpdateMenusAfterDraftPickAwarded();
        }

        int iCurrentDay = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar;
        this.ShowLoginStreakDialog(iCurrentDay, this.strRewardQuantityAndText);
    }

    /// <summary>
    /// Only users with a DivisionRank above 0 or a HasMonetizedCount above 0 qualify. Three checks
    /// run in order, and the first that returns true supplies eventID: a completed active event, a
    /// pending popup for an active event, then an event starting within two days.
    /// </summary>
    private bool CheckForTieredSpenderEventDialogUpdate(out string eventID)
    {
        bool bUpdateTieredSpendingEvent = false;
        eventID = string.Empty;
        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0 ||
           AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
        {
            //start with most recent active event, see if we got all its rewards. if so then we're done.
            bUpdateTieredSpendingEvent = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out eventID);

            //Second, see if we should show a tiered spender event popup that we aren't showing as complete for active event
            if (!bUpdateTieredSpendingEvent)
            {
                bUpdateTieredSpendingEvent = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.ShouldShowTieredSpenderPopupNowForActiveEvent(out eventID);
            }

            //Third option, check if an event is coming up soon that dialog e needs to be shown for.
            if (!bUpdateTieredSpendingEvent)
            {
                TieredSpenderEvent tse = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetBecomingActiveWithinNextTwoDays();
                if (tse != null)
                {
                    bUpdateTieredSpendingEvent = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.ShouldShowTieredSpenderPopupNowForUpcomingEvent(tse);
                    if (bUpdateTieredSpendingEvent)
                    {
                        // eventID takes the upcoming event's ID only when that event's popup is
                        // due.
                        eventID = tse.ID;
                    }
                }
            }
        }
        return bUpdateTieredSpendingEvent;
    }

    /// <summary>
    /// Needs an active sale and more than 12 hours since the last sale dialog. A different sale ID,
    /// or none recorded, then qualifies, while the same sale qualifies again only when
    /// SaleIsAlmostOver. For example, the same sale last shown 13 hours ago shows again only near
    /// its end.
    /// </summary>
    private bool CheckIfItemSaleDialogShouldBeShown()
    {
        bool retVal = false;

        ItemSale itemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();

        if(itemSale != null)
        {
            if (AppManager.Instance.StorageManager.CurrentDateTime() - AppManager.Instance.StorageManager.UserData.MiscUserData.ItemSaleDialogLastShown > System.TimeSpan.FromHours(12.0d))
            {
                if (AppManager.Instance.StorageManager.UserData.MiscUserData.ItemSaleDialogSaleID == null 
                    || AppManager.Instance.StorageManager.UserData.MiscUserData.ItemSaleDialogSaleID != itemSale.ID)
                {
                    retVal = true;
                }
                else
                {
                    if(itemSale.SaleIsAlmostOver())
                    {
                        retVal = true;
                    }
                }
            }
        }

        return retVal;
    }

    private void ShowItemSaleDialog(ItemSale itemSale)
    {
        if(itemSale != null)
        {
            GameObject child = Instantiate(dialogMerchOnSalePrefab) as GameObject;
            child.transform.parent = popupsRoot;
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
            DialogMerchOnSale d = child.GetComponent<DialogMerchOnSale>();
            
            if (d != null)
            {
                d.Set(itemSale);
                d.Show();
            }
        }
    }

    /// <summary>
    /// Walks every league. For started leagues it collects each opponent game against the user
    /// completed since the last league dialog, and sets time running out when the user has unplayed
    /// home games and fewer than 4 hours remain.
    /// </summary>
    public bool CheckIfLeagueUpdateDialogShouldBeShown(out bool bComplete, out List<LeagueGameProgressionData> lgpdList, out string strOppName, out bool bTimeRunningOut)
    {
        bool bUpdateLeagueDialog = false;
        bComplete = false;
        lgpdList = null;
        strOppName = null;
        bTimeRunningOut = false;

        LeagueList ll = AppManager.Instance.StorageManager.UserData.LeagueList;

        if (ll.ToList().Count > 0)
        {
            //look at expiration time to see if its before now and so its complete
            List<LeagueData> listLeagues = ll.ToList();
            foreach (LeagueData ld in listLeagues)
            {
                if (ld.IsLeagueComplete())
                {
                    // A completed league qualifies only if it expired after the last league dialog
                    // was shown and its expiry is already past.
                    if (ld.ExpirationDateTime > AppManager.Instance.StorageManager.UserData.MiscUserData.LeagueUpdateDialogLastShown &&
                        AppManager.Instance.StorageManager.CurrentDateTime() > ld.ExpirationDateTime)
                    {
                        // A missing reward or an uncollected one both qualify; the break then
                        // stops checking any later leagues.
                        if (ld.GetRewardForUser(AppManager.Instance.StorageManager.UserData.ID) == null || !ld.IsRewardCollected())
                        {
                            bUpdateLeagueDialog = true;
                            bComplete = true;
                            break;
                        }
                    }
                }
                else if (ld.LeagueStarted)
                {
                    //now see if any opponent has played us the most recent games
                    foreach (string id in ld.LeagueUserDataDictionary.Keys)
                    {
                        LeagueUserData lud = null;
                        ld.LeagueUserDataDictionary.TryGetValue(id, out lud);
                        
                        if (lud != null)
                        {
                            if (lud.ID != AppManager.Instance.StorageManager.UserData.ID)
                            {
                                foreach (LeagueGameProgressionData lgpd in lud.LeagueGameProgressionDataList)
                                {
                                    // ok from this opponent foreach of his completed games
                                    // see if any is against me and more recent than last time league state was notification was shown
                                    if (lgpd.OpponentId == AppManager.Instance.StorageManager.UserData.ID &&
                                        lgpd.CompletionTime > AppManager.Instance.StorageManager.UserData.MiscUserData.LeagueUpdateDialogLastShown)
                                    {
                                        bUpdateLeagueDialog = true;
                                        // The list is created only on the first match, so it stays
                                        // null when no opponent games are found.
                                        if (lgpdList == null)
                                        {
                                            lgpdList = new List<LeagueGameProgressionData>();
                                        }
                                        lgpdList.Add(lgpd);
                                        // strOppName is overwritten on each match, so with several
                                        // opponents it holds the last name seen in the
                                        // dictionary's order.
                                        strOppName = lud.Name;
                                    }
                                }
                            }
                            else if (lud.ID != null && lud.ID == AppManager.Instance.StorageManager.UserData.ID)
                            {
                                //So our dictionary by id includes us, so lets check if time is running out, ie expiration date btn X hours and we havent played all games in league.
                                int userNumGamesPlayed = lud.LeagueGameProgressionDataList.Count;
                                int numGamesTotal = ld.GetTotalNumberOfHomeGamesToPlayInLeague();
                                // For example, with 3 of 5 home games played and 3 hours left,
                                // time running out is set; with 5 hours left it is not.
                                if (userNumGamesPlayed < numGamesTotal && (ld.ExpirationDateTime - AppManager.Instance.StorageManager.CurrentDateTime() < TimeSpan.FromHours(4.0d)))
                                {
                                    bUpdateLeagueDialog = true;
                                    bTimeRunningOut = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Results can combine, because only the completed-league case breaks out of the loop,
        // after earlier started leagues may already have added games or set time running out.
        return bUpdateLeagueDialog;
    }

    public void ShowLeagueUpdateDialog(bool bComplete, List<LeagueGameProgressionData> lgpdList, string strOppName, bool bTimeRunningOut)
    {
        GameObject child = Instantiate(dialogLeagueUpdatePrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogLeagueUpdate d = child.GetComponent<DialogLeagueUpdate>();

        if (d != null)
        {
            d.Set(bComplete, lgpdList, strOppName, bTimeRunningOut);
            d.Show();
        }
    }

    /// <summary>
    /// A free agent reward takes priority over a consumable, and the menus refresh before the
    /// acquired dialog opens. A reward with neither ID shows nothing.
    /// </summary>
    public void ShowRewardDialog(RewardData reward)
    {
        if (!String.IsNullOrEmpty(reward.FreeAgentID))
        {
            this.UpdateMenusAfterPlayerBought();
            this.ShowDialogPlayerAcquired(reward.FreeAgentID, null /*it shows player info automatically*/);
                    }
        else if (!String.IsNullOrEmpty(reward.ConsumableID))
        {
            // looks like this is same as league rewards in shellmanager
            this.ShowConsumeablePurchasedDialog(reward.ConsumableID, reward.ConsumableCount, true, null);
        }
    }

    /// <summary>
    /// Init and Show run only when the prefab has a DialogNewFeatures component.
    /// </summary>
    public void ShowDialogNewFeatures()
    {
        GameObject child = Instantiate(dialogNewFeaturesPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogNewFeatures d = child.GetComponent<DialogNewFeatures>();
        
        if (d != null)
        {
            d.Init();
            d.Show();
        }
    }

    /// <summary>
    /// closeCallback is added to OnClose with +=; Start passes UpdateMiscellaneousDialogRelatedData
    /// here so the next startup dialog waits for this one to close.
    /// </summary>
    public void ShowFranchisePlayerDialog(FranchiseRosterPlayer player, Action closeCallback)
    {
        GameObject child = Instantiate(franchisePlayerDialogPrefab) as GameObject;
        child.transform.parent = popupsRoot;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        DialogFranchisePlayer frachisePlayerDialog = child.GetComponent<DialogFranchisePlayer>();

        if (frachisePlayerDialog != null)
        {
            frachisePlayerDialog.OnClose += closeCallback;
            frachisePlayerDialog.Init(player);
            frachisePlayerDialog.Show();
        }
    }

	public void StartNextLeagueGame(LeagueData leagueData) {
		// If we have an existing active game, open that one. otherwise show him the next one to go at.
		if (leagueData != null) {
		    // A league game already in progress is loaded first; only when none exists is a new
		    // home game created, and its callback then loads it.
		    GameMetaData gmd = AppManager.Instance.StorageManager.UserData.GameList.GetLeagueGameInProgressMetadata(leagueData.LeagueId);
            if (gmd != null)
            {
                AppManager.Instance.StorageManager.LoadActiveGame(gmd, OnLoadGameplay );
            }
            else
            {
                this.CreateNextLeagueHomeGame(leagueData.LeagueId, OnNewLeagueGameReadyToGo);
            }
        }
	}

    /// <summary>
    /// On error the method only logs the localized description; no dialog is shown and gameplay is
    /// not loaded.
    /// </summary>
    private void OnNewLeagueGameReadyToGo(StartGameParams pars)
    {
        if (pars == null)
        {
            Debug.Log("Should not happen..Top of OnLeagueGameReadyToGo.");
            return;
        }

        if (pars.Error == false)
        {
            // start the game now.
            AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(), OnLoadGameplay);
        }
        else
        {
            Debug.Log(Zenmetor.Localization.Strings.GetString(pars.ErrorDescription));
        }
    }

	/// <summary>
	/// Starts a chain: AwardReward, then OnLeagueRewardCollected marks the league collected and
	/// saves it, OnLeagueSaved refreshes the leagues, and OnLeaguesRefreshed shows the reward and
	/// refreshes the league menus.
	/// </summary>
	public void CollectLeagueReward(LeagueData leagueData) {
        leagueToCollect = leagueData;
        
        if (leagueData != null)
        {
            // When the user has no reward in this league nothing more is called, but
            // leagueToCollect still holds the league.
            leagueRewardToCollect = leagueData.GetRewardForUser(AppManager.Instance.StorageManager.UserData.ID);
            if (leagueRewardToCollect != null)
            {
                // The value returned by AwardReward replaces the stored reward, and the final
                // dialog shows that returned value.
                leagueRewardToCollect = AppManager.Instance.StorageManager.AwardReward(leagueRewardToCollect, OnLeagueRewardCollected);
            }
        }
    }
	
    private void OnLeagueRewardCollected(bool success)
    {
        // The success flag is not checked: the league is marked collected and saved whenever the
        // award callback runs.
        if (leagueToCollect != null)
        {
        	leagueToCollect.MarkRewardCollected();
        	AppManager.Instance.StorageManager.UpdateLeagueUserData(leagueToCollect,OnLeagueSaved);
        }
	}
		
	private void OnLeagueSaved(bool success)
	{
		// Leagues are refreshed only after the save completes, so the menus show the collected
		// state.
		AppManager.Instance.StorageManager.RefreshLeagues(OnLeaguesRefreshed);
	}
	
	private void OnLeaguesRefreshed(bool success)
	{
		// The reward dialog and analytics need a stored reward, but the league menus refresh in
		// every case.
		if(leagueRewardToCollect != null)
		{
			ShowRewardDialog(leagueRewardToCollect);
			GameAnalytics.ReportLeagueRewardCollected(leagueRewardToCollect);
		}
		this.UpdateMenusAfterLeaguesListChange();
	}
	
	#region Gameplay Prep
	// load game 
    public void LoadGameForGameplay(GameMetaData currentMetaData)
    {
        // Null metadata does nothing. Otherwise the metadata is stored for retries, progress is
        // shown and the game is loaded.
        if (currentMetaData != null)
        {
            this._currentMetaData = currentMetaData;
            
            // Tell the world that we wish to start a game, it requires progress while we load it so put that up.
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            
            AppManager.Instance.StorageManager.LoadActiveGame(currentMetaData, OnLoadGameplay );
        }
    }

    private void ReloadGameForGameplay()
    {
        // Retries with _currentMetaData, the metadata most recently passed to LoadGameForGameplay.
        LoadGameForGameplay(this._currentMetaData);
    }
    /// <summary>
    /// Completion handler shared by every load path here: success loads the gameplay scene, and
    /// failure shows a retry popup that calls ReloadGameForGameplay.
    /// </summary>
    public void OnLoadGameplay(bool success)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (success)
        {
            Loading.LoadGameplay();
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry(ReloadGameForGameplay);
        }
    }

    public void OnStartTournamentGame(GameData gameData)
    {
        // SettingUpTournamentGame is cleared before the null check, so it ends up false even when
        // no game came back.
        AppManager.Instance.SettingUpTournamentGame = false;

        if (gameData != null)
        {
            AppManager.Instance.StorageManager.LoadActiveGame(gameData.ToMetaData(), OnLoadGameplay);
        }
    }
    #endregion
}
