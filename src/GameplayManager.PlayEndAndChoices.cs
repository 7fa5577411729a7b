/*
 * Resolves what happens after each pitch or play and routes the user's menu choices into the
 * game's state machine through SetState. HandleHitBallPlayEnd is the central branch point for
 * user-played plays, and HandleEndOfSimulatedBatterOrOtherPlay is the one for simulated batters.
 * Both decide between end of game, end of inning, score update and the next batter, reading and
 * writing AppManager.Instance.ActiveGame and its Scoreboard. The pitch helpers judge strike versus
 * ball and describe where a pitch missed from the pitcher's current targets. The pre-game handlers
 * chain game length, ice wrap, handicap and matchup choices into the start of the inning. Several
 * handlers share class fields such as bNeedToDismissDefendingPositioningMessage, isBunting,
 * isStealing and the fielding-state fields that HandleHitBallPlayEnd resets.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public partial class GameplayManager:MonoBehaviour
{
    /// <summary>
    /// Maps the current infield defense type to localized HUD text and records in
    /// bNeedToDismissDefendingPositioningMessage whether text was shown, so the later action
    /// handlers know to dismiss it. In a tutorial game nothing is shown and the flag keeps its
    /// previous value.
    /// </summary>
    public void DisplayInfieldPositioningMessageIfAppropriate()
    {
        if( AppManager.Instance.ActiveGame.IsTutorial == false )
        {
            string messageResult;
            switch( fieldingManager.defenseTypeInfield )
            {
                case FieldingManager.DefenseType.InfieldIn:
                    messageResult = Strings.GetString( "Infield In!" );
                    break;
                
                case FieldingManager.DefenseType.DoublePlayDepth:
                    messageResult = Strings.GetString( "Infield: DP Depth" );
                    break;
                
                case FieldingManager.DefenseType.ShiftForLefty:
                    messageResult = Strings.GetString( "Infield: Shifted Right" );
                    break;
                
                case FieldingManager.DefenseType.ShiftForRighty:
                    messageResult = Strings.GetString( "Infield: Shifted Left" );
                    break;
                
                // Any defense type other than the four listed produces no message.
                default:
                    messageResult = string.Empty;
                    break;
            }

            // The empty string is the "nothing to show" marker from the default case, and in that
            // case the dismiss flag is cleared.
            if( messageResult != string.Empty )
            {
                HUDController.Instance.ShowSmallText( messageResult );
                bNeedToDismissDefendingPositioningMessage = true;
            }
            else
            {
                bNeedToDismissDefendingPositioningMessage = false;
            }
        }
    }

    /// <summary>
    /// The signature matches a ControlStateController callback, and the argument is ignored.
    /// </summary>
    public void OnPostPitchTextDone( ControlStateController notUsed )
    {
        HandlePitchEnd();
    }

    /// <summary>
    /// A pitchout goes to state 18 when any of the four bunt, steal, pinch-hitter or pinch-runner
    /// choices applies. Every other case, including any other pitch, goes to state 0.
    /// </summary>
    private void HandlePitchEnd()
    {
        if( isPitchout )
        {
            if( baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() ||
                baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner() )
            {
                SetState( 18 );
            }
            else
            {
                SetState( 0 );
            }
        }
        else
        {
            SetState( 0 );
        }
    }

    /// <summary>
    /// Rate and No Thanks both call MarkUserAsCannotRate, while Ask Me Later skips that call. All
    /// three finish through CompleteRateAction.
    /// </summary>
    private void RateAction()
    {
        AIAP_Wrapper.Instance.LaunchRateGame();
        AppManager.Instance.StorageManager.MarkUserAsCannotRate( null );
        CompleteRateAction();
    }
    
    private void RateAskMeLaterAction()
    {
        CompleteRateAction();
    }
        
    private void RateNoThanksAction()
    {
        AppManager.Instance.StorageManager.MarkUserAsCannotRate( null );
        CompleteRateAction();
    }
    
    /// <summary>
    /// Offers the rematch state when the active game allows one. Otherwise it shows the
    /// not-your-turn popup, whose dismissal goes through DismissNotYourTurnPopup.
    /// </summary>
    private void CompleteRateAction()
    {
        if( AppManager.Instance.ActiveGame.IsRematchAllowed() )
        {
            SetState( STATE_SHOW_DO_YOU_WANT_A_REMATCH );
        }
        else
        {
            HUDController.Instance.ShowNotYourTurnPopup( DismissNotYourTurnPopup, false );
        }
    }
    
    /// <summary>
    /// The catcher's throw is timed by the sim's arrival-time difference between throw and runner,
    /// and isPitchout is passed along. The result is stored before the state moves to waiting for
    /// the key runner to finish.
    /// </summary>
    private void UpdateStatesAfterPitchOnStealAttempt()
    {       
        fieldingManager.HaveCatcherThrowBallOnStealAttempt( baseballSim.GetDeltaTimeForStealingThrowToArriveVsRunner(), isPitchout );
        HUDController.Instance.DimScoreboard( true );
        
        StoreGameHitResult();
        SetState( STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE );       
    }
    
    /// <summary>
    /// Starts runners and fielders as on a steal, but no throw is made. It then plays announcer,
    /// crowd and HUD feedback that differs between wild pitch and passed ball, and stores the
    /// result before waiting on the key runner.
    /// </summary>
    private void UpdateStatesAfterWildPitchOrPassedBall()
    {
        fieldingManager.StartBaserunnersOnWildPitchOrPassedBall();
        fieldingManager.StartFieldersAtBeginningOfSteal(); // same as steal (except don't throw to somebody)
        
        HUDController.Instance.DimScoreboard( true );

        if( baseballSim.hitResult == BaseballSim.EHitResult.WildPitch )
        {           
            soundManager.PlayAnnouncerWildPitchAfterBriefDelay( Vector3.zero ); // zero is dummy value
        }
        else
        {
            soundManager.PlayAnnouncerOhMy( Vector3.zero, true ); // zero is dummy value
        }
                
        HaveCrowdReactToError();
                
        string errorString;
        if( baseballSim.hitResult == BaseballSim.EHitResult.WildPitch )
        {
            errorString = Strings.GetString( "Wild Pitch!" );
        }
        else
        {
            errorString = Strings.GetString( "Passed Ball!" );
        }
        
        HUDController.Instance.ShowSmallText( errorString, false );
        
        // Moves infielders off the runners' paths so fielders started as on a steal do not stand
        // in the way of the advancing runners.
        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths( 0.4f, -1 );        
        
        StoreGameHitResult();       
        SetState( STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE );
    }
    
    /// <summary>
    /// Resolves the user's choice to send a runner for an extra base. The sim's decision must run
    /// first, because the next line reads hitResult to learn whether the runner is safe
    /// (SafeGoingForExtraBase).
    /// </summary>
    private void DecideRunnerGoChoiceAndUpdateStates()
    {       
        baseballSim.DetermineIfRunnerMakesExtraBaseSafely( playerRunnerForDecision.SpeedRating, playerRunnerForDecision.ID, fieldingManager.Ball );

        fieldingManager.StartBaserunnerGoingForExtraBase( iBasesGainedByRunnersBeforeExtraBaseChoice, baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase );
        // Uses iBasesGainedByRunnersBeforeExtraBaseChoice and iFieldingPlayerWithBall, both set
        // earlier in the play, so the throw starts from the fielder holding the ball.
        fieldingManager.StartFieldersAndHaveFielderThrowBallOnExtraBaseAttempt( iFieldingPlayerWithBall, baseballSim.GetDeltaTimeForExtraBaseThrowToArriveVsRunner(), iBasesGainedByRunnersBeforeExtraBaseChoice );
        
        soundManager.PlayAnnouncerTheRunnerGoesAfterBriefDelay( Vector3.zero ); // zero is dummy value
                
        // Raises the crowd by a fixed 0.4 over its current level. For example, 0.5 becomes 0.9,
        // applied gradually.
        float volume = soundManager.CrowdCurrentVolume();
        float newVolume = volume + 0.4f;
        soundManager.SetBackgroundCrowdVolumeGradual( newVolume, true );
        
        // Switches the camera only if it is not already following the ball.
        if( cameraManager.state != CameraManager.State.FollowingBall )
        {
            cameraManager.SwitchBackToFollowBallMode( fieldingManager.Ball );
        }
        
        StoreGameHitResult();
        SetState( STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE );
    }
    
    /// <summary>
    /// Declining the extra base ends the play immediately with the runners where they stand.
    /// </summary>
    private void DecideRunnerStayChoice()
    {
        HandleHitBallPlayEnd();
    }
    
    /// <summary>
    /// Clears the per-play fielding fields, undims the scoreboard and branches three ways: foul,
    /// non-batted events (steal, pickoff, wild pitch, passed ball), or a ball put in play.
    /// bSpecialCaseComingOutOfMidPlaySave sends play back to the start-of-inning state instead of
    /// the usual next step.
    /// </summary>
    private void HandleHitBallPlayEnd( bool bSpecialCaseComingOutOfMidPlaySave = false )
    {
        bBallFieldedOrCaught = false;
        iFieldingPlayerWithBall = -1;
        bFielderTouchingBaseWithBall = false;
        iBaseTouchedByFielder = -1;
        bBallErrored = false;
        
        HUDController.Instance.DimScoreboard( false );
        
        // On a foul the batter stays up, so neither the batting slot nor the count is touched
        // here.
        if( baseballSim.IsHitResultAFoul() )
        {
            // A bunt foul with two strikes asks the user to confirm taking the bunt off.
            if( IsBunting && (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) )
            {
                SetState( STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION );
            }
            else if( isHitAndRun && (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1) )
            {
                // A hit-and-run foul with one strike offers state 18 only when a steal choice
                // exists and no pinch-hitter choice does.
                if( baseballSim.ShouldUserGetChoiceForSteal() && !baseballSim.ShouldUserGetChoiceForPinchHitter() )
                {
                    SetState( 18 );
                }
                else
                {
                    SetState( 0 );
                }
            }
            else
            {
                SetState( 0 );
            }
        }
        else if( baseballSim.IsHitResultAStealAttempt() || isPickoff || baseballSim.hitResult == BaseballSim.EHitResult.WildPitch || baseballSim.hitResult == BaseballSim.EHitResult.PassedBall )
        {
            // The batter stays at the plate for these events, so the batting slot is not advanced.
            // The steal and pickoff flags are cleared so they do not carry into the next pitch.
            isStealing = false;
            isPickoff = false;
            
            // Three outs means either the game is over (copy the inning log, update leaderboards,
            // mark complete, report) or the inning ends with currency and achievement updates.
            if( AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 )
            {
                if( AppManager.Instance.ActiveGame.IsGameNowOver() )
                {
                    UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
                    AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
                    AppManager.Instance.ActiveGame.MarkComplete();
                    GameAnalytics.ReportGameCompleted( AppManager.Instance.ActiveGame );
                    SetState( STATE_SHOW_END_OF_GAME );                    
                }
                else
                {
                    AwardUserEndOfInningCurrencyIfAppropriate();
                    UpdateUserAchievementsAsAppropriate( false );
                    SetState( STATE_SHOW_END_OF_INNING );
                }
            }
            else if( bSpecialCaseComingOutOfMidPlaySave )
            {
                SetState( STATE_SHOW_START_OF_INNING );
            }
            else if( baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() ||
                baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner() )
            {
                SetState( 18 );
            }
            else
            {
                SetState( 0 );
            }
        }
        else
        {
            // Hit Result was an On-the-field play
            if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
            {
                // Top half means the visiting team batted. The slot wraps within nine: slot 8
                // advances to 9, which is reset to 0.
                AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot += 1;
                if( AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot >= 9 )
                {
                    AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot = 0;
                }
            }
            else
            {
                AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot += 1;
                if( AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot >= 9 )
                {
                    AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot = 0;
                }
            }
            
            // A completed plate appearance resets the count for the next batter.
            AppManager.Instance.ActiveGame.Scoreboard.Strikes = 0;
            AppManager.Instance.ActiveGame.Scoreboard.Balls = 0;
            if( AppManager.Instance.ActiveGame.IsTutorial )
            {
                // In the tutorial, any out fails the step unless the result was FlyOutRunnersHold.
                if( (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 ) && (baseballSim.hitResult != BaseballSim.EHitResult.FlyOutRunnersHold) )
                {
                    SetState( SHOW_TUTORIAL_TRY_AGAIN_DIALOG );
                }
                else
                {
                    if( AppManager.Instance.ActiveGame.IsTutorial )
                    {
                        string step;
                        int stepNumber;
                        // Step 0 reports "MT_Player_Hits" as step 4, step 1 reports
                        // "RC_Player_Hits" as step 7, and any later step reports "MC_Player_Hits"
                        // as step 10.
                        if( AppManager.Instance.ActiveGame.TutorialStep == 0 )
                        {
                            step = "MT_Player_Hits";
                            stepNumber = 4;
                        }
                        else if( AppManager.Instance.ActiveGame.TutorialStep == 1 )
                        {
                            step = "RC_Player_Hits";
                            stepNumber = 7;
                        }
                        else
                        {
                            step = "MC_Player_Hits";
                            stepNumber = 10;
                        }

                        GameAnalytics.ReportTutorialStepCompleted( step, stepNumber );
                    }
                    
                    // Advancing the step and zeroing the attempt counter happen before the dialog
                    // for the new current step is shown.
                    AppManager.Instance.ActiveGame.TutorialStep += 1;
                    iTutorialAttemptsOnThisStep = 0;
                    
                    SetState( SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP );
                }
            }
            else
            {
                // Unlike the non-batted branch, a game-ending third out here also freezes the
                // camera, stops runner tracking and sends all players to the benches.
                if( AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 )
                {
                    if( AppManager.Instance.ActiveGame.IsGameNowOver() )
                    {
                        AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
                        UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
                        AppManager.Instance.ActiveGame.MarkComplete();
                        GameAnalytics.ReportGameCompleted( AppManager.Instance.ActiveGame );
                        cameraManager.SwitchToFreezeMode();
                        bCameraTrackingRunner = false;
                        iIndexRunnerCameraTracking = 0;
                        fieldingManager.SendAllPlayersToBenchesForEndOfInning();
                        SetState( STATE_SHOW_END_OF_GAME );
                    }
                    else
                    {
                        AwardUserEndOfInningCurrencyIfAppropriate();
                        UpdateUserAchievementsAsAppropriate( false );
                        SetState( STATE_SHOW_END_OF_INNING );
                    }
                }
                else
                {
                    // Runs scored with fewer than three outs can still end the game, since
                    // IsGameNowOver is checked here.
                    if( didRunsScore )
                    {
                        if(  AppManager.Instance.ActiveGame.IsGameNowOver() )
                        {
                            AppManager.Instance.ActiveGame.MarkComplete();
                            GameAnalytics.ReportGameCompleted( AppManager.Instance.ActiveGame );
                            // For a Walk or HomeRunWeak result the camera and players are left as
                            // they are. Every other game-ending scoring play freezes the camera
                            // and clears the field.
                            if( (baseballSim.hitResult != BaseballSim.EHitResult.Walk) &&
                                (baseballSim.hitResult != BaseballSim.EHitResult.HomeRunWeak) )
                            {
                                cameraManager.SwitchToFreezeMode();
                                bCameraTrackingRunner = false;
                                iIndexRunnerCameraTracking = 0;
                                fieldingManager.SendAllPlayersToBenchesForEndOfInning();
                            }
                            
                            AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
                            UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
                            SetState( STATE_SHOW_END_OF_GAME );
                        }
                        else
                        {
                            // When the game is not over, the updated-score popup is shown, and
                            // DismissUpdatedScorePopup checks for game over again before moving
                            // on.
                            SetState( STATE_SHOW_UPDATED_SCORE );
                        }
                    }
                    else if( bSpecialCaseComingOutOfMidPlaySave )
                    {
                        SetState( STATE_SHOW_START_OF_INNING );
                    }
                    else
                    {
                        // A normal play with no runs continues to the next batter, carrying the
                        // current inning log over as the last one.
                        TransitionToShowBatterInfoOrStrategyChoice( true );
                    }
                }
            }
        }
    }
        
    /// <summary>
    /// Handles the end of a simulated batter or other play, optionally advancing the batting slot
    /// with the same wrap at nine. Game over is checked before three outs. If neither applies, the
    /// method returns without changing state.
    /// </summary>
    private void HandleEndOfSimulatedBatterOrOtherPlay( bool bUpdateBattingOrderSlot )
    {      
        if( bUpdateBattingOrderSlot )
        {
            if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
            {
                AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot += 1;
                if( AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot >= 9 )
                {
                    AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot = 0;
                }
            }
            else
            {
                AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot += 1;
                if( AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot >= 9 )
                {
                    AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot = 0;
                }
            }
        }
        
        if( AppManager.Instance.ActiveGame.IsGameNowOver() )
        {
            AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
            UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
            
            bUserWantsToAutoSimOneTurn = false;
            
            AppManager.Instance.ActiveGame.MarkComplete();
            GameAnalytics.ReportGameCompleted( AppManager.Instance.ActiveGame );
            
            // The game is stored silently before the end-of-game state is entered.
            StoreGameSilent( true );

            SetState( STATE_SHOW_END_OF_GAME );
            
            return;
        }
        else if( AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 )
        {   
            // Essentially SEE IF THE HALF INNING IS OVER
            
            baseballSim.CreditTeamPitcherWithInningPitchedForFatigueComputation();

            AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
            UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
            
            bUserWantsToAutoSimOneTurn = false;
            
            ScoreboardData data = AppManager.Instance.ActiveGame.Scoreboard;
            // Advances the half-inning by casting the enum to int, adding one and casting back, so
            // the member order of EInningHalf matters.
            data.InningHalf = (EInningHalf) (((int) data.InningHalf ) + 1);
            
            // When a relief choice applies, the sim decides it for the user. A new pitcher also
            // refreshes the pitcher's outfit for the active game.
            if( baseballSim.ShouldUserGetChoiceForReliefPitcher( false ) )
            {
                bool bMoveIn = baseballSim.SimulateDecisionForReliefPitcherChoice();
                if( bMoveIn )
                {
                    baseballSim.ManualPutInNewPitcher( true );                     
                    AppManager.Instance.OutfitManager.UpdatePitcher( AppManager.Instance.ActiveGame );
                }
            }
            
            // The flag becomes true only when the upcoming half-inning is not to be simulated. In
            // that case the session either ends (game complete or not the user's turn) or the game
            // is sent to the server.
            bool bDoneHandlingEndOfGameOrNeedSimExplanationDialog = false;
            if( SeeIfTheUpcomingHalfInningShouldBeSimulated() == false )
            {
                bDoneHandlingEndOfGameOrNeedSimExplanationDialog = true;
            }
             
            if( bDoneHandlingEndOfGameOrNeedSimExplanationDialog)
            {
                if( AppManager.Instance.ActiveGame.Complete || (AppManager.Instance.ActiveGame.IsYourTurn() == false ) )
                {
                    SetState( STATE_END_OF_CURRENT_SESSION );                    
                }
                else
                {
                    // The waiting state is set before StoreGameToServer starts, so the game is
                    // already waiting when the store call runs.
                    SetState( STATE_WAITING_FOR_SERVER_RESPONSE );
                    StoreGameToServer();
                }
            }
            else
            {
                // When the next half-inning will be simulated, the game is stored silently and the
                // scoreboard is set up for the new inning instead.
                StoreGameSilent( false );
                AppManager.Instance.GameManager.UpdateScoreboardForNewInning( AppManager.Instance.ActiveGame, true );
            }
        }
    }
    
    /// <summary>
    /// Outside the tutorial, optionally copies the current inning log to the last one and stores
    /// the game silently. It then picks state 18 when any pre-pitch choice applies, otherwise state
    /// 7.
    /// </summary>
    private void TransitionToShowBatterInfoOrStrategyChoice( bool bShowCurrentInningLog )
    {
        if( AppManager.Instance.ActiveGame.IsTutorial == false )
        {
            if( bShowCurrentInningLog == true )
            {
                AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
            }
            
            StoreGameSilent( false );
        }
        if( baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() ||
            baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner() )
        {
            SetState( 18 );
        }
        else
        {
            SetState( 7 );
        }
    }
    
    // New determination for strike vs ball
    private bool WasPitchAStrike()
    {
        // Figure out where pitch was (in vertical and horizontal categories)
        EHorizontalTarget hTarget = fieldingManager.Pitcher.currentHorizontalTarget;
        EVerticalTarget vTarget = fieldingManager.Pitcher.currentVerticalTarget;
        
        // The sim's expected outcome for this at-bat biases the call for pitches in the zone.
        BaseballSim.EAtBatExpectedStyle eExpectation = baseballSim.atBatExpectedStyle;   
            
        if( DidBatterSwingAndMiss() == true ) // Regardless of where the pitch was, swings are strikes
        {
            return true;
        }
        
        if( (hTarget == EHorizontalTarget.Center) && (vTarget == EVerticalTarget.Medium) ) // Regardless of AB style, this is always a strike
        {
            return true;
        }
        
        // The zone here is the NearLeft, Center and NearRight columns crossed with the High,
        // Medium and Low rows. Anything else is a ball unless the batter swung and missed.
        if( (hTarget == EHorizontalTarget.NearLeft) || (hTarget == EHorizontalTarget.NearRight) || (hTarget == EHorizontalTarget.Center) )
        {
            if( (vTarget == EVerticalTarget.High) || (vTarget == EVerticalTarget.Low) || (vTarget == EVerticalTarget.Medium) )
            {
                switch( eExpectation )
                {
                    case BaseballSim.EAtBatExpectedStyle.Walk:
                        return false;
                    
                    // With three balls already, the pitch is called a strike. Otherwise it is a
                    // ball.
                    case BaseballSim.EAtBatExpectedStyle.AlmostWalk:
                        if( AppManager.Instance.ActiveGame.Scoreboard.Balls >= 3 )
                        {
                            return true;
                        }
                        
                        return false; // it's a ball
                    
                    case BaseballSim.EAtBatExpectedStyle.Strikeout:
                        return true;
                    
                    // At two strikes the pitch is called a ball, so the called third strike is not
                    // given here.
                    case BaseballSim.EAtBatExpectedStyle.AlmostStrikeout:
                        if( AppManager.Instance.ActiveGame.Scoreboard.Strikes >= 2 )
                        {
                            return false;
                        }
                        
                        return true;
                    
                    case BaseballSim.EAtBatExpectedStyle.DontKnow:
                    default:
                        // The two-strike check comes first. On a 3-2 count the pitch is a ball,
                        // and on 3-1 the three-ball check makes it a strike.
                        if( AppManager.Instance.ActiveGame.Scoreboard.Strikes >= 2 )
                        {
                            return false;
                        }
                                                
                        if( AppManager.Instance.ActiveGame.Scoreboard.Balls >= 3 )
                        {
                            return true;
                        }
                        
                        // Random.Range over floats includes both ends, so below 0.125 gives about
                        // a one-in-eight chance of a called strike.
                        float randNum = UnityEngine.Random.Range( 0.0f, 1.0f );
                        if( randNum < 0.125f )
                        {
                            return true;
                        }
                        
                        return false; // it's a ball
                }
            }
        }
                
        return false;
    }
        
    /// <summary>
    /// Builds the localized description of a missed location from the pitcher's targets. Any
    /// vertical target other than Medium is high (High or VeryHigh) or otherwise low. Any
    /// horizontal target other than Center is inside or outside, depending on handedness. Center
    /// and Medium returns the empty string.
    /// </summary>
    private string GetWherePitchMissedString()
    {
        string strReturnValue = string.Empty;
        
        bool bIsHigh = false;
        bool bIsLow = false;
        bool bIsInside = false;
        bool bIsOutside = false;
        bool bIsOnPlateButLimitedMovement = false;
        
        EHorizontalTarget targetHorizontal = fieldingManager.Pitcher.currentHorizontalTarget;
        EVerticalTarget targetVertical = fieldingManager.Pitcher.currentVerticalTarget;

        if( targetVertical != EVerticalTarget.Medium )
        {
            bIsOnPlateButLimitedMovement = true;
            if( (targetVertical == EVerticalTarget.High) || (targetVertical == EVerticalTarget.VeryHigh ) )
            {
                bIsHigh = true;
            }
            else
            {
                bIsLow = true;
            }
        }
        
        if( targetHorizontal != EHorizontalTarget.Center )
        {
            PlayerData batter = fieldingManager.Batter.Data;
            PlayerData pitcher = fieldingManager.Pitcher.Data;
            // Left-side targets are inside for a right-handed batter, or for a switch hitter
            // facing a left-handed pitcher. Right-side targets mirror this. Every other off-center
            // case counts as outside.
            if( (targetHorizontal == EHorizontalTarget.FarLeft) || (targetHorizontal == EHorizontalTarget.PitchoutLeft) || (targetHorizontal == EHorizontalTarget.NearLeft) )
            {
                if( (batter.Handedness == EHandedness.Right) || ( (batter.Handedness == EHandedness.Both) && ( pitcher.Handedness == EHandedness.Left ) ) )
                {
                    bIsInside = true;
                }
            }
            else
            {
                if( (batter.Handedness == EHandedness.Left) || ( (batter.Handedness == EHandedness.Both) && ( pitcher.Handedness == EHandedness.Right ) ) )
                {
                    bIsInside = true;
                }
            }                
            
            if( !bIsInside )
            {
                bIsOutside = true;
            }    
        }

        // Example: a FarLeft, VeryHigh target against a left-handed batter is outside and high,
        // giving "High and Away".
        if( bIsHigh )
        {
            if( bIsOutside )
            {
                strReturnValue = Strings.GetString( "High and Away" );
            }
            else if( bIsInside )
            {
                strReturnValue = Strings.GetString( "High and Inside" );
            }
            else
            {
                strReturnValue = Strings.GetString( "High" );
            }
        }
        else if( bIsLow )
        {
            if( bIsOutside )
            {
                strReturnValue = Strings.GetString( "Low and Away" );
            }
            else if( bIsInside )
            {
                strReturnValue = Strings.GetString( "Low and Inside" );
            }
            else
            {
                strReturnValue = Strings.GetString( "Low" );
            }            
        }
        else if( bIsOutside )
        {
            strReturnValue = Strings.GetString( "Outside" );
        }
        else if( bIsInside )
        {
            strReturnValue = Strings.GetString( "Inside" );
        }
        
        return strReturnValue;
    }
    
    /// <summary>
    /// A swing with no contact. Called strikes on a take do not count.
    /// </summary>
    public bool DidBatterSwingAndMiss()
    {
        return ( didSwing && !didHit );
    }
    
    /// <summary>
    /// A foul tip only counts with fewer than two strikes. At two strikes this returns false even
    /// when the sim judges the swing a foul tip.
    /// </summary>
    private bool WasItAFoulTip()
    {
        if( (DidBatterSwingAndMiss() == true) && baseballSim.WasSwingAFoulTip( bSwungTooEarly, bSwungTooLate ) ) 
        {
            if( AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2 )
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Continues without copying the current inning log to the last one.
    /// </summary>
    private void DismissPitcherPopup()
    {
        TransitionToShowBatterInfoOrStrategyChoice( false );
    }
    
    /// <summary>
    /// Rechecks for game over before continuing, so a score update that ended the game goes to the
    /// end-of-game state.
    /// </summary>
    private void DismissUpdatedScorePopup( ControlStateController unused )
    {
        if( AppManager.Instance.ActiveGame.IsGameNowOver() )
        {
            AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
            UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );
            AppManager.Instance.ActiveGame.MarkComplete();
            GameAnalytics.ReportGameCompleted( AppManager.Instance.ActiveGame );
            SetState( STATE_SHOW_END_OF_GAME );
        }
        else
        {
            TransitionToShowBatterInfoOrStrategyChoice( true );
        }
    }
        
    /// <summary>
    /// Each pre-pitch action hides the defense positioning text if it is still showing, then enters
    /// state 8. Hit Away and Bunt set bExtendPrePitchTime, while Steal sets isStealing instead.
    /// </summary>
    private void HitAwayAction()
    {
        isBunting = false;
        bExtendPrePitchTime = true;
        if( bNeedToDismissDefendingPositioningMessage )
        {
            DismissDefendingPositioningMessage();
        }
        SetState( 8 ); 
    }

    private void StealAction()
    {
        isBunting = false;
        isStealing = true;
        if( bNeedToDismissDefendingPositioningMessage )
        {
            DismissDefendingPositioningMessage();
        }
        SetState( 8 );
    }

    private void BuntAction()
    {
        isBunting = true;
        bExtendPrePitchTime = true;
        if( bNeedToDismissDefendingPositioningMessage )
        {
            DismissDefendingPositioningMessage();
        }
        SetState( 8 );
    }

    private void PinchHitAction()
    {
        if( bNeedToDismissDefendingPositioningMessage )
        {
            DismissDefendingPositioningMessage();
        }
        SetState( STATE_SHOW_PINCH_HITTER_SELECTION );
    }
    
    private void PinchRunAction()
    {
        if( bNeedToDismissDefendingPositioningMessage )
        {
            DismissDefendingPositioningMessage();
        }
        SetState( STATE_SHOW_PINCH_RUNNER_SELECTION );
    }
    
    /// <summary>
    /// Goes to the handicap choice when the game allows it, otherwise straight to the start of the
    /// inning.
    /// </summary>
    private void DismissStartOfGamePopup()
    {
        if( AppManager.Instance.ActiveGame.IsHandicapChoiceAllowed() )
        {
            SetState( STATE_SHOW_HANDICAP_CHOICE );
        }
        else
        {
            SetState( STATE_SHOW_START_OF_INNING );
        }
    }

    /// <summary>
    /// The flag is set before DismissHandicapPopup, so the analytics report there sees the handicap
    /// as chosen.
    /// </summary>
    private void EnableHandicap()
    {
        AppManager.Instance.ActiveGame.UseHandicaps = true;
        DismissHandicapPopup();
    }

    private void DismissHandicapPopup()
    {
        GameAnalytics.ReportHandicapChoice( AppManager.Instance.ActiveGame );
        SetState( STATE_SHOW_START_OF_INNING );
    }

    /// <summary>
    /// ShortGameLength is set before the analytics report so the report sees the short-game choice.
    /// </summary>
    private void OnShortGameSelected()
    {
        AppManager.Instance.ActiveGame.ShortGameLength = true;
        AppManager.Instance.ActiveGame.Scoreboard.Inning = 6; // mark that it's one less than the short game
        GameAnalytics.ReportGameLengthChosen( AppManager.Instance.ActiveGame, true );
        TransitionAfterGameLengthSelected();
    }

    private void OnFullGameSelected()
    {
        GameAnalytics.ReportGameLengthChosen( AppManager.Instance.ActiveGame, false );
        TransitionAfterGameLengthSelected();
    }

    /// <summary>
    /// Pre-game screens are tried in order: ice wrap swap, handicap choice, auto matchup, and
    /// finally start of inning. Only the first that applies is shown.
    /// </summary>
    private void TransitionAfterGameLengthSelected()
    {
        if( AppManager.Instance.ActiveGame.IsStartingPitcherSwapAllowed() )
        {
            SetState( STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE );
        }
        else if( AppManager.Instance.ActiveGame.IsHandicapChoiceAllowed() )
        {
            SetState( STATE_SHOW_HANDICAP_CHOICE );
        }
        else if( AppManager.Instance.ActiveGame.IsAutoMatchupScreenAppropriate() )
        {
            SetState( STATE_SHOW_MATCHUP_SCREEN );
        }
        else
        {
            SetState( STATE_SHOW_START_OF_INNING );            
        }
    }

    private void OnAutoMatchupComplete()
    {
        SetState( STATE_SHOW_START_OF_INNING );
    }

    /// <summary>
    /// Consuming the item completes asynchronously through OnUseIceWrap.
    /// </summary>
    private void UseIceWrap()
    {
        AppManager.Instance.StorageManager.UseConsumable(CONSUMABLE_CATEGORY_ICE_WRAP, OnUseIceWrap );
    }

    /// <summary>
    /// On success, clears the stored rotation and puts the best available rotation slot in as
    /// starter. With SimulatePartsOfGame false the visiting team gets the new pitcher and the home
    /// lineup is rebuilt against him. Otherwise the roles are reversed and the inning log's pitcher
    /// name is refreshed. Success and failure both continue through DismissStartOfGamePopup.
    /// </summary>
    private void OnUseIceWrap(bool success)
    {
        if(success)
        {
            AppManager.Instance.StorageManager.UserData.PitchingRotationData = null;

            // Best Pitching Rotation Slot
            int iBestSlot = AppManager.Instance.GameManager.GetBestAvailablePitchingRotationSlotForUser(); 

            // Set Pitching Rotation
            if( AppManager.Instance.ActiveGame.SimulatePartsOfGame == false )
            {
                AppManager.Instance.GameManager.SetStartingPitcherForTeam(   AppManager.Instance.ActiveGame.VisitingTeam, iBestSlot );
                AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher( AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeam.Pitcher );
            }
            else
            {
                AppManager.Instance.GameManager.SetStartingPitcherForTeam(   AppManager.Instance.ActiveGame.HomeTeam, iBestSlot );
                AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher( AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeam.Pitcher );
                
                if( AppManager.Instance.ActiveGame.CurrentInningLog != null )
                {
                    PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
                    AppManager.Instance.ActiveGame.CurrentInningLog.PitcherName = pitcherData.Firstname + " " + pitcherData.Lastname;
                }
            }
            
            bThisUserSuccessfullyUsedAnIceWrap = true;
            
            GameAnalytics.ReportConsumableUsed( false, false, true, false );
            
            DismissStartOfGamePopup();
        }
        else
        {
            DismissStartOfGamePopup();
        }
    }

    /// <summary>
    /// Caches the single-item price and currency in fields for the buy prompt state. If no
    /// single-item pack exists, it returns to the ice wrap choice without asking.
    /// </summary>
    private void TransitionToDoYouWantToBuyAnIceWrap()
    {
        ConsumablePack pack = null;
        pack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ICE_WRAP);
        if ( pack != null )
        {
            buySingleConsumableCost = pack.GetPriceForUser();
            buySingleConsumableCurrency = pack.PriceCurrencyType;

            SetState( STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP );
        }
        else
        {
            // skip asking if we can't buy the item
            SetState( STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE );
        }
    }

    private void TransitionToShowStartOfGameIceWrapChoice()
    {
        SetState( STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE );
    }

    private void TransitionToNotYourTurn()
    {
        SetState( STATE_NOT_YOUR_TURN );
    }

    /// <summary>
    /// Rechecks that a rematch is allowed, then requests one against the opponent of the current
    /// user's ID, with the result handled by OnRematchCreated.
    /// </summary>
    private void CreateARematch()
    {
        if(AppManager.Instance.ActiveGame.IsRematchAllowed())
        {
            HUDController.Instance.Rematch(AppManager.Instance.ActiveGame.OpponentID( AppManager.Instance.StorageManager.UserData.ID), OnRematchCreated);
        }
        else
        {
            SetState( STATE_NOT_YOUR_TURN );
        }
    }

    /// <summary>
    /// Shows success or failure text, and either way dismissing it leads to the not-your-turn
    /// state. Only success clears SettingUpGame.
    /// </summary>
    private void OnRematchCreated(bool bSuccess)
    {
        string message;
        if(bSuccess)
        {
            message = Strings.GetString( "Rematch Created!" );
            AppManager.Instance.SettingUpGame = false;
        }
        else
        {
            message = Strings.GetString( "Could not Create Rematch" );
        }

        HUDController.Instance.ShowTextPopup(message, TransitionToNotYourTurn);
    }

    /// <summary>
    /// Same pattern as the ice wrap prompt, but a missing pack falls back to the pitcher status
    /// state.
    /// </summary>
    private void TransitionToDoYouWantToBuyAnEnergyBar()
    {
        ConsumablePack pack = null;
        pack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ENERGY_BAR);
        if ( pack != null )
        {
            buySingleConsumableCost = pack.GetPriceForUser();
            buySingleConsumableCurrency = pack.PriceCurrencyType;

                SetState( STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR );
        }
        else
        {
            SetState( STATE_SHOW_PITCHER_STATUS );
        }
    }

    private void TransitionToShowPitcherStatus()
    {
        SetState( STATE_SHOW_PITCHER_STATUS );
    }

    /// <summary>
    /// Buys one ice wrap pack and uses it in OnBuyAnIceWrapToUse. Without a pack, the start-of-game
    /// flow simply continues.
    /// </summary>
    private void PurchaseAndUseIceWrap()
    {
        ConsumablePack pack = null;
        pack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ICE_WRAP);
        if ( pack != null )
        {
            AppManager.Instance.StorageManager.BuyConsumablePack(pack, OnBuyAnIceWrapToUse, true);
        }
        else
        {
            DismissStartOfGamePopup();
        }
    }

    /// <summary>
    /// On success, uses the wrap, then reports spending using the pack's current price and
    /// currency. Not enough currency opens the hard-currency purchase dialog. Any other return code
    /// goes back to the ice wrap choice.
    /// </summary>
    public void OnBuyAnIceWrapToUse(StorageManagerReturnCode code)
    {
	    if ( code == StorageManagerReturnCode.Success )
	    {
            UseIceWrap();

            ConsumablePack pack = null;
            pack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ICE_WRAP);
            int iCost = pack.GetPriceForUser();
            bool bHardCash = pack.PriceCurrencyType == ECurrencyType.HARD;

            GameAnalytics.ReportCurrencySpentOnAnItem( bHardCash, iCost, pack.Name, RewardsManager.GetInternalNameForRewardType(RewardType.IceWrap) );
	    }
        else if( code == StorageManagerReturnCode.NotEnoughCurrency )
	    {
            HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnIceWrapPurchaseCurrencyComplete);
        }
	    else
	    {
		    SetState( STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE );		
	    }
    }

    /// <summary>
    /// Whatever the purchase outcome, the flow returns to the buy prompt so the user can try again
    /// or decline.
    /// </summary>
    private void OnIceWrapPurchaseCurrencyComplete(bool success)
    {
        SetState( STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP );
    }

    /// <summary>
    /// Three outs already on the scoreboard skip straight to the end of the inning, and a simulated
    /// half-inning goes to simulation. Otherwise live play starts, with the umpire call only at the
    /// top of the first, the crowd at its computed pre-play volume, and then state 6.
    /// </summary>
    private void DismissStartOfInningPopup()
    {
        if( AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 )
        {
            bUserWantsToAutoSimOneTurn = false;
            SetState( STATE_SHOW_END_OF_INNING );
        }
        else if( ShouldHalfInningBeSimulated( AppManager.Instance.ActiveGame.Scoreboard.Inning, AppManager.Instance.ActiveGame.Scoreboard.InningHalf ) )
        {
            SetState( STATE_DO_SIMULATION_FOR_HALF_INNING );
        }
        else // actual play
        {
            if( (AppManager.Instance.ActiveGame.Scoreboard.Inning == 1) && (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top ) )
            {
                soundManager.PlayUmpPlayBall( Vector3.zero ); // zero is dummy value
            }
            
            soundManager.StartBackgroundCrowd( ComputePrePlayCrowdVolume() );
        
            SetState( 6 );
        }
    }
}
