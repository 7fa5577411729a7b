using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
    public int defaultTeam = 0;
    public int defaultOpponent = 1;

    public BaseballSim baseballSim;
    public FieldingManager fieldingManager;
    public CameraManager cameraManager;
    public GameSoundManager soundManager;

    private int state;

    // How long is the players bat? This is used to fake the ball making contact with the bat
    // If you change this, you must also update the bat animation's 'x' position accordingly.
    public const float BAT_LENGTH = 7.0f;

    /// <summary>
    /// The thresholds rise in order: hints stop after 7 innings, experience begins at 18, and
    /// tracking stops at 25.
    /// </summary>
    public const int ENOUGH_INNINGS_PLAYED_TO_NOT_TRACK_FURTHER = 25;     // once they have this many innings played, they won't need to track innings played anymore
    public const int EXPERIENCED_PLAYER_INNINGS_PLAYED_THRESHOLD = 18;
    public const int BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD = 7;  // once they've played this many innings, they are no longer a beginning player

    // Game States
    public const int STATE_SHOW_PITCHER_INFO = 6;
    public const int STATE_SHOW_BATTER_INFO = 7;
    public const int STATE_SHOW_CHOOSE_STRATEGY_DIALOG = 18;     // show the bunt, steal, etc. dialog
    public const int STATE_PRE_AT_BAT = 8;
    public const int STATE_PRE_PITCH = 0;
    public const int STATE_PITCH_IN_THE_AIR = 2;
    public const int STATE_POST_PITCH = 9;
    public const int STATE_HIT_IN_THE_AIR = 3;
    public const int STATE_HIT_LANDS = 4;
    public const int STATE_DECIDE_RUNNER_EXTRA_BASE = 13;
    public const int STATE_END_OF_PLAY = 20;
    public const int STATE_SHOW_UPDATED_SCORE = 11;
    public const int STATE_SHOW_END_OF_INNING = 10;
    public const int STATE_SHOW_END_OF_GAME = 12;
    public const int STATE_SHOW_DEBUG_INFO = 14;
    public const int STATE_SHOW_PITCHER_STATUS = 15;
    public const int STATE_SHOW_PITCHER_SELECTION = 16;       // Call game give the user selection from who they want to put on from the current pitcher
    public const int STATE_SHOW_PITCHING_CHANGE_CONFIRMATION = 17;
    public const int STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION = 19;
    public const int STATE_SHOW_PINCH_HITTER_SELECTION = 21;  // lets the user select who from their team to pinch hit with instead of the current batter
    public const int STATE_END_OF_CURRENT_SESSION = 22;  // called at the end of the games current "session" i.e. the user's turn
    public const int STATE_SHOW_START_OF_INNING = 23;        //  show inning # and the full screen
    public const int STATE_HIT_CAUGHT_ON_FLY = 24;           // do camera cut to target when a ball has been caught on the fly
    public const int STATE_HIT_FIELDED_IN_INFIELD = 25;      // do a camera cut and flybys depending on the situation
    public const int STATE_HIT_FIELDED_IN_OUTFIELD = 26;     // do a camera cut and flybys depending on the situation
    public const int STATE_FIELDED_BALL_AT_FIRST_BASE = 27;  // start camera fly bys at first base 
    public const int STATE_FIELDED_BALL_AT_SECOND_BASE = 28;
    public const int STATE_FIELDED_BALL_AT_THIRD_BASE = 29;
    public const int STATE_FIELDED_BALL_AT_HOME = 30;
    public const int STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE = 31;  // used for multi play states like double play, home run, etc.
    public const int STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE = 32;   // wait for runner originally thrown to complete play before ending
    public const int STATE_REACT_TO_FLY_BALL_ERROR = 33;  // we need to wait until the misplayed ball has bounced before cutting to first base throw
    public const int STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED = 34;  // wait for the ball to be fielded after a flybal misplay that we cut away from - then we do the baserunningexceptions
    public const int STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR = 35;  // need to wait for grounder or throw to hit ground. Then start exceptions
    public const int STATE_PICKOFF_ATTEMPT = 36;   // throwing to first base to attempt a pickoff
    public const int STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS = 37;
    public const int STATE_NOT_YOUR_TURN = 38;
    public const int SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP = 39;
    public const int SHOW_TUTORIAL_TRY_AGAIN_DIALOG = 40;
    public const int STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE = 41;
    public const int STATE_DO_SIMULATION_FOR_HALF_INNING = 42;
    public const int STATE_UPDATE_USER_REWARDS = 43;
    public const int STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS = 44;
    /// <summary>
    /// A failed turn result call waits in this state and sends again once the user is back online.
    /// </summary>
    public const int STATE_WAITING_FOR_SERVER_RESPONSE = 45;    // End of turn metric, etc.   When the turn result server call goes back with an error (no network presumably) we show an error message and wait for the user to be back online.  This state waits for them to come back online and then does the call.

    public const int STATE_PITCHER_WINDING_UP = 46;

    private const int STATE_UPDATE_PROGRESSION_DATA_FOR_USER = 47;

    private const int DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS = 49;
    private const int STATE_SHOW_PROGRESSION_CHAMPIONSHIP_AND_REWARDS = 50;

    private const int STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP = 51;
    private const int STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR = 52;
    private const int STATE_SHOW_DO_YOU_WANT_A_REMATCH = 53;

    private const int STATE_SHOW_RATE_DIALOG = 54;

    private const int SHOW_GAME_LENGTH_CHOICE = 55;

    private const int STATE_SHOW_HANDICAP_CHOICE = 56;


    private const int STATE_HIT_BY_PITCH_WAIT = 57;

    private const int STATE_SHOW_MATCHUP_SCREEN = 58;

    private const int STATE_SHOW_PINCH_RUNNER_SELECTION = 59;

    private const int STATE_SHOW_RUNNER_CHANGE_CONFIRMATION = 60;

    private const int STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME = 61;

    // when an API call is still waiting to finish
    public bool IsLoading()
    {
        // This is true from construction until the end of Start, including while the team update
        // is awaited.
        return isLoading;
    }

    // Fielding variables
    public int iFieldingPlayerWithBall = -1; // no one has the ball
    public int iBaseTouchedByFielder = -1;  // no base touched
    public bool bBallFieldedOrCaught = false;  // default to false
    public bool bFielderTouchingBaseWithBall = false; // Default to false
    public bool bBallErrored = false;  // default to false
    public bool bNeedToSendEndOfTurnMetric = false;  // set to true when we first enter a session, so we can report the time it takes on server, then it will be set to false once it's reported
    private bool bOverrideInningLogText = false;

    // ends up as the index of the last runner on base internally (0-3), or zero if no runners.  Used to check if the last runner has scored at the end of every play, since the only way 2 players can score is the "who's on first" issue
    private int iLeadRunnerToCheckIfScored = 0; 

    private float DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE = 0.5f; // seconds to delay between close play and end of play state

    private float END_OF_PLAY_STATE_TIME = 2.5f;
    private float END_OF_PLAY_PRE_CAMERA_CUT_TIME = 1.0f; // how long after we reach the end of play state do we cut to the batter running?
    private float END_OF_PLAY_STATE_FOUL_BALL_TIME = 1.25f; // foul ball doesn't need as long
    private float IN_PLAY_PRE_CAMERA_CUT_TO_RUNNER_TIME = 0.75f; // how long before we go back to the runner at the end of play state do we start doing a camera cut for inplay runs, to prevent it going back too soon
    private float HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME = 0.1f; // how late into the at bat can the user tap the steal button and have it still count as a steal 
    /// <summary>
    /// This is half again as long as the stolen base throw delay. A 1.0 second delay would give 1.5
    /// seconds.
    /// </summary>
    private float STEAL_PRE_CAMERA_CUT_TIME = FieldingManager.STOLEN_BASE_THROW_DELAY * 1.5f;

    private float STANDARD_PRE_PITCH_TIME = 0.3f; // .3 seconds (by default)
    private float EXTENDED_PRE_PITCH_TIME = 1.5f;   // 1.5 seconds
    /// <summary>
    /// This currently equals EXTENDED_PRE_PITCH_TIME, so choosing between the two gives the same
    /// 1.5 second wait.
    /// </summary>
    private float SUPER_EXTENDED_PRE_PITCH_TIME = 1.5f;
    private float TUTORIAL_FIRST_PITCH_EXTENDED_PRE_PITCH_TIME = 2.5f;

    // Track if a runner has completed their run.  We need to make sure he survives a cut back to him forward toward the next base
    private bool bCameraTrackingRunner = false;
    private int iIndexRunnerCameraTracking = 0;

    private int iBasesGainedByRunnersBeforeExtraBaseChoice;

    private bool bPreFoulHitResultWasAPopup = false;

    // used in mid at bat exceptions
    private bool bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;

    public System.Action<int, int> OnStateChange;

    public static GameplayManager Instance = null;

    /// <summary>
    /// We need this to be accessible when not syncronized
    /// </summary>
    public bool IsBunting
    {
        get
        {
            return isBunting;
        }
    }

    /// <summary>
    /// We need this to be accessible when not synchronized
    /// </summary>
    public bool IsStealing
    {
        get
        {
            return isStealing;
        }
    }

    //Called Right when the manager is instantiated
    private void Awake()
    {
      // The first instance is kept. Any later one destroys its whole GameObject immediately, not
      // just this component.
      if (Instance == null)
      { 
         ADebug.Log("DEV --> We are creating a new Gameplay Instance"); 
         Instance = this;
      } 
      else
      {
        // This is DestroyImmediate, so the duplicate is gone before any of its other callbacks can
        // run.
        DestroyImmediate(this.gameObject);
      }
    }   

    bool isLoading = true;
    bool pState = true;
    IEnumerator Start()
    {
        Debug.Log("*********************** GameplayManager Start() ******************************");

        var activeGame = AppManager.Instance.ActiveGame;

        // Update all the teams on the beginning of an inning!
        if (activeGame.QuickBonusGameLength)
        {
            // Quick bonus games never start before inning 9, and short games never before inning
            // 6. This only raises the inning: a short game loaded at inning 2 moves to 6, and one
            // at inning 7 stays at 7.
            if (activeGame.Scoreboard.Inning < 9)
            {
                activeGame.Scoreboard.Inning = 9;
            }
        }
        else if (activeGame.ShortGameLength)
        {
            if (activeGame.Scoreboard.Inning < 6)
            {
                activeGame.Scoreboard.Inning = 6;
            }
        }

        // This is awaited after the inning clamp, so the team update sees the clamped inning. It
        // also finishes before the sim and fielding managers are initialised.
        yield return StartCoroutine(AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfInning(activeGame));

        soundManager = AppManager.Instance.GameSoundManager;
        // The sim and the fielding manager each hold the other, so both Init calls must run before
        // any state is entered.
        baseballSim.Init(fieldingManager);
        fieldingManager.Init(baseballSim);

        // These flags are cleared on every Start. Only the paths below that need them set them
        // again.
        bNeedToSendEndOfTurnMetric = false;
        bOverrideInningLogText = false;

        if (activeGame.IsTutorial)
        {
            // The tutorial always plays the top half, whatever half was saved.
            activeGame.Scoreboard.InningHalf = EInningHalf.Top;

            bTutorialPlayBallYelled = false;
            iTutorialAttemptsOnThisStep = 0;
            // The tutorial path never sets bNeedToSendEndOfTurnMetric, so no end-of-turn metric is
            // flagged for it.
            SetState(SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP);
        }
        else if (activeGame.Complete)  // if the game is complete we want to show the win screen if it needs to be shown - this should only happen if load or start is called while the game is complete, which is what happens when coming in from the index scene before processing winning rewards, etc.
        {
            // check if needed to send analytics about game completion
            bool bUserIsVisitingTeam = AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam();

            // Only the current user's side is checked. The opponent's post-game flag has no effect
            // here.
            bool bNeedStatsAndProgressionUpdate = false;

            if (bUserIsVisitingTeam)
            {
                if (!AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate)  // Only send stats if needed
                {
                    bNeedStatsAndProgressionUpdate = true;
                }
            }
            else
            {
                if (!AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate)  // Only send stats if needed
                {
                    bNeedStatsAndProgressionUpdate = true;
                }
            }

            if (bNeedStatsAndProgressionUpdate)
            {
                GameAnalytics.ReportUserStartingATurn(AppManager.Instance.ActiveGame.ToMetaData(), AppManager.Instance.ActiveGame.QuickBonusGameLength, AppManager.Instance.ActiveGame.ShortGameLength);   // metric for user started at a game
                // The user's own post-game update has not been done yet, so the start metric is
                // reported and the end-of-game flow runs.
                SetState(STATE_SHOW_END_OF_GAME);
            }
            else  // game is complete and not our turn (someone left and we are the winner)
            {
                SetState(STATE_NOT_YOUR_TURN);
            }
        }
        else if (activeGame.IsYourTurn())
        {
            GameAnalytics.ReportUserStartingATurn(AppManager.Instance.ActiveGame.ToMetaData(), AppManager.Instance.ActiveGame.QuickBonusGameLength, AppManager.Instance.ActiveGame.ShortGameLength);   // metric for user started at a game

            bNeedToSendEndOfTurnMetric = true;

            // A turn saved at the break hands the next half to this user.
            AppManager.Instance.GameManager.UpdateScoreboardForNewInning(activeGame, false);

             // The opening screen is chosen in priority order, and only the first that applies is
             // used. A saved hit result is resumed only when no pitcher swap, handicap or matchup
             // screen is due.
             if (activeGame.IsStartingPitcherSwapAllowed ())
             {
                SetState(STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
             }
             else if (activeGame.IsHandicapChoiceAllowed())
             {
                SetState(STATE_SHOW_HANDICAP_CHOICE);
             }
             else if (activeGame.IsAutoMatchupScreenAppropriate())
             {
                SetState(STATE_SHOW_MATCHUP_SCREEN);
             }
             else if (activeGame.DataSavedWhenHitResultDetermined)
             {
                // No SetState call happens on this path. The next state comes from the resumed hit
                // result.
                UpdateGameDataPerPreviouslySavedHitResult();
             }
             else
             {
                SetState(STATE_SHOW_START_OF_INNING);
             }
        }
        else
        {
            // Only this path sets the inning log override. Every other path leaves it false.
            bOverrideInningLogText = true;
            SetState(STATE_NOT_YOUR_TURN);
        }

        // isLoading is cleared one frame after a state has been chosen, so IsLoading() stays true
        // through that first frame.
        yield return null;
        isLoading = false;
    }
   
    public void OnDestroy()
    {
    }

    // called when leaving the game scene back to the index scene
    public void Stop()
    {
        // Fielding stops before the sounds are cleaned up. Crowd and delayed effects are cleared
        // before the remaining non-Unity effects are stopped.
        fieldingManager.Stop();

        soundManager.CleanUpCrowdAndDelayedSoundEffectsWhenGoingFromGameToMenus();
        soundManager.StopAllNonUnitySoundEffects();
    }

    // called when a new inning starts
    public void Reset()
    {
        baseballSim.Reset();
        fieldingManager.Reset();
        cameraManager.SwitchToBattingMode();

        // The highest occupied base wins. With runners on first and third this is 3, and with
        // bases empty it is 0.
        if (AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            iLeadRunnerToCheckIfScored = 3;
        }
        else if (AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            iLeadRunnerToCheckIfScored = 2;
        }
        else if (AppManager.Instance.ActiveGame.ManOnBase(1))
        {
            iLeadRunnerToCheckIfScored = 1;
        }
        else
        {
            iLeadRunnerToCheckIfScored = 0;
        }

        // Camera runner tracking never carries over into a new inning.
        bCameraTrackingRunner = false;
        iIndexRunnerCameraTracking = 0;
    }

    // the pitcher has thrown the out of his hand
    void PitcherThrewBall()
    {
        // The pitcher's arm rating is reduced by fatigue before the pitch is thrown, so a tired
        // pitcher throws with a lower rating than his data shows.
        int armRating = fieldingManager.Pitcher.Data.ArmRating;

        armRating = baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(armRating);

        // The targets are enums cast to int for ThrowPitch.
        ThrowPitch((int)fieldingManager.Pitcher.currentHorizontalTarget, (int)fieldingManager.Pitcher.currentVerticalTarget, fieldingManager.Pitcher.currentPitch, fieldingManager.Pitcher.Handedness, armRating);
        // Fielders start their steal movement at the moment of release, not at the start of the
        // windup.
        if (IsStealing)
        {
            fieldingManager.StartFieldersAtBeginningOfSteal();
        }

        // A pickoff replaces the pitch entirely. No pitch sound plays, and the state never becomes
        // STATE_PITCH_IN_THE_AIR.
        if (isPickoff)
        {
            SetState(STATE_PICKOFF_ATTEMPT);
            if (isStealing)  // if we used a 2 star steal coin powerup, we need the crowd to groan a little before the pickoff outcome is determined (when the throw from the pitcher reaches first)
            {
                soundManager.PlayAudioSource(AudioCrowdGroan, 0.25f, soundManager.CrowdCurrentVolume() + 0.3f);

                // The hit result is stored here only when a steal accompanies the pickoff.
                StoreGameHitResult();
            }
        }
        else
        {
            soundManager.PlayPitchThrown(fieldingManager.Ball.CurrentPosition());
            SetState(STATE_PITCH_IN_THE_AIR); // new state
            // If the bunt animation began before release, contact is resolved immediately after
            // the pitch leaves the hand.
            if (alreadyStartedBuntAnimation)
            {
                Hit();
            }
        }
    }

    EPitchType targetPitchType;
    Vector3 targetVelocity;
    Vector3 targetWorldPoint;
    List<Vector3> targetTrajectory;
    Vector3 targetRotationAxis;
    float targetRotationSpeed;
    float targetTime;
    float timeOffset;
    Vector3[] gravityTrajectory;
    float prePitchTime;
    float timeRemainingTilPitcherReleasesPitch;
    float pitchStartTime;
    float ballLandTime;
    float postPlayCameraCutTime;
    /// <summary>
    /// This is set when an end-of-play camera cut is pending.
    /// </summary>
    bool bConsiderEndOfPlayCameraCut = false;  // used to know there is an end of play camera cut pending, so we can be cutting to the runner back into his first base position

    // This is the time that we are going in to a camera cut for an inplay decision to be made that is shorter than the normal end of play state time.
    // We need to make sure the ball doesn't cut back to the batter/runner too soon in this case.
    float inPlayCameraCutToRunnerTime = 0.0f;

    bool bNeedInPlayCameraCutToRunner = false;
    int iKeyRunnerCameraShouldFollow;

    /// <summary>
    /// A close play holds back the end-of-play state. By default the delay is
    /// DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE, 0.5 seconds.
    /// </summary>
    bool bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;
    float fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = 0.0f;

    float preCutToBaseTime;
    bool didSwing;
    bool didHit; //We probably don't need so many states! I'm not sure. if the hit was fowl it will actually be a swing and a hit.
    bool alreadyStartedBuntAnimation;
    EHorizontalTarget hitPosX;
    EVerticalTarget hitPosY;
    float hitAngle;
    Vector3 hitPosition;
    Vector3 hitDirection;
    float hitBallTime;
    bool didBackAway; // player hit set to false if they didn't reach out and make contact
    bool didHitByPitch;
    bool practiceSwingEnabled;
    bool practiceSwingPending;
    bool tapHomePlatePending;
    float practiceSwingDelay;
    float hitByPitchTime;

    // If the user swings way too early or way too late, we use this boolean to track this that can pass along between states.
    // This is useful for the player intro stuff to know after the pitch is thrown if they swung too early or too late so we can trigger the correct intro
    bool bSwungAtBadPitch = false;
    bool bSwungTooEarly = false;
    bool bSwungTooLate = false;

    #region pitch speed calculation
    // store a local copy of the current pitch speed for use in gameplay
    float fCurrentPitchFeetPerSecondUsedInGameplay = 0.0f;

    // We found that a multiplier is the easiest way to match our visual pitch with what is passed to the gameserver for determining sim results.
    public const float GAMEPLAY_PITCH_SPEED_MULTIPLIER = 0.85f;

    // When the fielding manager calculates the animatedEventTime for the arm rating offset, this value is a factor in determining the offset
    public const float GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING = 0.02f;
    #endregion

    const float PITCHER_WINDUP_TIL_RELEASE_TIME = 0.784f;

    const float PRACTICE_SWING_DURATION = 1.5f;
    const float TAP_HOME_DURATION = 1.2f;
    const float HIT_BY_PITCH_DELAY_RIGHTY = 2.0f;
    const float HIT_BY_PITCH_DELAY_LEFTY = 2.0f;

    void StartThrowPitch()
    {   
        // PitcherThrewBall is passed as the release callback, so everything in it runs when the
        // windup reaches release.
        fieldingManager.Pitcher.StartThrowPitch(PitcherThrewBall);
        if (bTellingBatterToTapToHit)
        {
            HUDController.Instance.HidePlayResult();
            bTellingBatterToTapToHit = false;
        }

        // Swing, back-away and hit-by-pitch results from the previous pitch must be cleared before
        // the windup state begins.
        didSwing = false;
        didBackAway = false;
        didHitByPitch = false;
        SetState(STATE_PITCHER_WINDING_UP);

        if (isPickoff)
        {
            // A pickoff releases after one third of a second, sooner than the 0.784 second windup
            // of a normal pitch.
            timeRemainingTilPitcherReleasesPitch = 0.33333334f;

            // Whether this is a balk was already decided by the sim's hitResult before the throw
            // starts.
            if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff)
            {
                fieldingManager.DoBalkPickoffThrow();
            }
            else
            {
                fieldingManager.DoPickoffThrow();
            }
        }
    }


    bool bExtendPrePitchTime = false;
    bool bTellingBatterToTapToHit = false;
    bool bRestrictOrganCheerForNextBatter = false;

    PlayerData pinchHitter1;
    PlayerData pinchHitter2;

    // when tutorial users need a lot of attempts, we shorten the amount of time to wait before the pitch (to shorten each animation somewhat to help keep them focused) - once a new step starts, this goes back to 0
    bool bTutorialPlayBallYelled = false;
    int iTutorialAttemptsOnThisStep = 0;

    private bool isBunting = false;
    public bool isStealing = false;
    public bool isHitAndRun = false;
    public bool isPickoff = false;
    public bool isPitchout = false;
    public bool isIntentionalWalk = false;
    public bool isHitByPitch = false;

    public bool bThisUserSuccessfullyUsedAnIceWrap = false;

    bool didRunsScore = false;

    void OnNetworkRetry()
    {
        // I was told this logic about network reties during gameplay is copying logic from the login screen, notifying the storage manager.

        AppManager.Instance.StorageManager.State = StorageManagerState.TelbetoLoginOnly;
        NetworkPopupsManager.Instance.ShowNetworkProgress();
    }

#region delegates & accessors

    public System.Action OnSwing;  // we use this for reaction shots
    public System.Action OnHit;  // we use this for reaction shots

    public float fSpeedCurrentPitch;

    public bool bUserWantsToAutoSimOneTurn = false;

    PlayerData playerRunnerForDecision;

    int iRewardQuantity;
    /// <summary>
    /// RewardType.None here does not mean nothing was earned. It also covers supply drop and dice
    /// rewards, which are handled elsewhere.
    /// </summary>
    RewardType reward = RewardType.None;  // this is whatever reward we got, RewardType.None if we are switching to supply drops or dice rewards, which are handled outside of the Consumable or Progression systems
    
    bool bRewardJustDetermined = false;

    RewardType progressionReward1 = RewardType.None;
    RewardType progressionReward2 = RewardType.None;
    RewardType progressionReward3 = RewardType.None;

    int iProgressionReward1Quantity = 0;
    int iProgressionReward2Quantity = 0;
    int iProgressionReward3Quantity = 0;

    // used in mid at bat exceptions to save the progression reward we are allowed and the quantity, after determining which one to reward them
    private const int MIN_PROGRESSION_REWARD_INDEX = 1;
    /// <summary>
    /// Progression reward indexes run from 1 to 3 and match progressionReward1 to
    /// progressionReward3 and their quantities.
    /// </summary>
    private const int MAX_PROGRESSION_REWARD_INDEX = 3;

    /// <summary>
    /// A value of 0 lies below MIN_PROGRESSION_REWARD_INDEX, so it names no progression reward
    /// slot.
    /// </summary>
    int iProgressionRewardToSaveNext = 0;

#endregion

    /// <summary>
    /// Setting this doesn't actually need to sync with other clients
    /// because there's no really reason this needs to be a synchronized
    /// value.
    /// </summary>
    public int iEndOfInningSoftCurrencyEarned = 0;
    public string strEndOfInningAwardAchieved = "";
    public int iAchievementCount = 0;

    ECurrencyType buySingleConsumableCurrency = ECurrencyType.SOFT;
    int buySingleConsumableCost = 0;

    // used to store whether defense can shackle if they are worried about positioning
    private bool bNeedToDismissDefendingPositioningMessage = false;

    /// <summary>
    /// These category names are matched as exact strings, so spelling and case must stay as
    /// written.
    /// </summary>
    public const string CONSUMABLE_CATEGORY_ENERGY_BAR = "Energy Bar";
    public const string CONSUMABLE_CATEGORY_BONUS_GAME = "Bonus Game";
    public const string CONSUMABLE_CATEGORY_ICE_WRAP = "Ice Wrap";
    public const string CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN = "Franchise Player Coin";  // This is never used, since franchise player packs have their own way of buying them in the shop

    public AudioSource AudioBackgroundCrowd;
    public AudioSource AudioCrowdBigCheer;
    public AudioSource AudioCrowdMediumCheer;
    public AudioSource AudioCrowdSmallCheer;
    public AudioSource AudioCrowdBoo;
    public AudioSource AudioCrowdGroan;
    public AudioSource AudioCrowdSurprise;

    /// <summary>
    /// Store our debug states
    /// </summary>
    private bool bShowDebugMenus;

    private LeagueData _leagueDataToSave;
    private string _leagueID;
}
