/*
 * Picks crowd, organ, stinger and umpire sounds from the current hit result and game situation. It
 * also handles the application pause and quit callbacks, replays a saved hit result back into the
 * game state, and awards end-of-inning currency and achievements. It updates leaderboards, places
 * franchise players into a game roster, and looks up tournament replay fees. Most methods read
 * AppManager.Instance.ActiveGame and baseballSim.hitResult. PlayPostPlayStingerIfAppropriate and
 * PlayOrganRallyIfAppropriate share bRestrictOrganCheerForNextBatter: when a stinger plays, the
 * flag is set, and the next organ check only clears it and returns, so one batter gets no organ
 * cue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Sorts the current hit result into runner safe, runner out, or neither, and plays the umpire
    /// call that matches. Any result not listed in the switch leaves both flags false, so no umpire
    /// call plays.
    /// </summary>
    private void PlayUmpRunnerSafeOrOutAsNeededFollowingKeyRunnerGettingToBase()
    {
        bool bRunnerOut = false;
        bool bRunnerSafe = false;

        switch(baseballSim.hitResult)
        {
        case BaseballSim.EHitResult.SafeGoingForExtraBase:
        case BaseballSim.EHitResult.SafeOnSteal:
        case BaseballSim.EHitResult.SafeOnPickoff:
            bRunnerSafe = true;
            break;
        case BaseballSim.EHitResult.OutGoingForExtraBase:
        case BaseballSim.EHitResult.OutOnSteal:
        case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
        case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
        case BaseballSim.EHitResult.OutOnPickoff:
            bRunnerOut = true;
            break;
        }

        if(bRunnerSafe)
        {
            soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
        }
        else if(bRunnerOut)
        {
            soundManager.PlayUmpHesOutAfterBriefDelay(Vector3.zero);
        }
    }

    float ComputePrePlayCrowdVolume()
    {
        float fVolume = 0.1f;
        bool bPlayoffGame = false;

        if(AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation
            || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
        {
            bPlayoffGame = true;
            fVolume = 0.6f;
        }

        // This differential is always visitors minus home, whichever team is batting. A positive
        // value means the visitors lead, and -2 means the home team leads by two.
        int iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
        int iInning = AppManager.Instance.ActiveGame.Scoreboard.Inning;

        int iManOnBase;

        // Only second and third base count here, so the value runs from 0 to 2 and a runner on
        // first changes nothing.
        if(AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            iManOnBase = 2;
        }
        else if(AppManager.Instance.ActiveGame.ManOnBase(3) || AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            iManOnBase = 1;
        }
        else
        {
            iManOnBase = 0;
        }

        int iManOnScoringPosition;

        // Third base counts once more, so second only gives 1, third only gives 2, and both give
        // 3.
        if(AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            iManOnScoringPosition = iManOnBase + 1;
        }
        else
        {
            iManOnScoringPosition = iManOnBase;
        }

        int iOuts = AppManager.Instance.ActiveGame.Scoreboard.Outs;

        // From the 7th inning on: a tie adds 0.5, a one-run game adds 0.35, a home lead of exactly
        // two adds 0.2, and a margin above three either way subtracts 0.5. Differentials of 2, 3
        // and -3 are left unchanged.
        if(iInning > 6)
        {
            if(iRunDifferential == 0)
            {
                fVolume += 0.5f;
            }
            else if(iRunDifferential == 1 || iRunDifferential == -1)
            {
                fVolume += 0.35f;
            }
            else if(iRunDifferential == -2)
            {
                fVolume += 0.2f;
            }
            else if(iRunDifferential > 3 || iRunDifferential < -3)
            {
                fVolume -= 0.5f;
            }

            // Innings 9–10 add 0.2, innings 11–12 subtract 0.15, and the 13th inning and later
            // subtract 0.5.
            if(iInning > 8 && iInning < 11)
            {
                fVolume += 0.2f;
            }
            else if(iInning > 10)
            {
                if(iInning > 12)
                {
                    fVolume -= 0.5f;
                }
                else
                {
                    fVolume -= 0.15f;
                }
            }
        }
        else
        {
            // Before the 7th, a margin of three or more scales the volume down instead of
            // subtracting. A home lead of four or more multiplies by 0.2, and any other such
            // margin multiplies by 0.5. Example: 0.1 becomes 0.02 here and is raised back to 0.1
            // by the clamp below.
            if(iRunDifferential > 2 || iRunDifferential < -2)
            {
                if(iRunDifferential < -3)
                {
                    fVolume *= 0.2f;
                }
                else
                {
                    fVolume *= 0.5f;
                }
            }
        }

        // Applies in the first inning, or in any inning before the 7th when the score is within
        // one run.
        if(iInning == 1 || (iRunDifferential < 2 && iRunDifferential > - 2 && iInning < 7))
        {
            fVolume += 0.2f;
        }

        //adding volume for the on base condition
        if(iManOnScoringPosition > 0)
        {
            // The first matching branch wins. Example: visitors down two with runners on second
            // and third gives -2 + 2 = 0, adding 0.6. Visitors down two with a runner on third
            // only gives -2 + 1 = -1 in the first test but -2 + 2 = 0 in the second, adding 0.5.
            if(iRunDifferential <= 0 && iManOnBase > 0 && iRunDifferential + iManOnBase >= 0)
            {
                fVolume += 0.6f;
            }
            else if(iRunDifferential <= 0 && iRunDifferential + iManOnScoringPosition >= 0)
            {
                fVolume += 0.5f;
            }
            else if(iManOnBase > 0 && iOuts == 2)
            {
                fVolume += 0.4f;
            }
            else if(iManOnBase > 0)
            {
                fVolume += 0.3f;
            }
            else if(iOuts == 2)
            {
                fVolume += 0.2f;
            }
            else
            {
                fVolume += 0.1f;
            }
        }

        // Clamps the volume to 0.1–0.75 before the playoff floor. That leaves playoff and
        // tournament simulations in the 0.4–0.75 range.
        if(fVolume > 0.75f)
        {
            fVolume = 0.75f;
        }
        else if(fVolume < 0.1f)
        {
            fVolume = 0.1f;
        }

        //if the game is a Playoff Sim we bump the min vol up to 40%
        if(bPlayoffGame && fVolume < 0.4f)
        {
            fVolume = 0.4f;
        }

        return fVolume;
    }

    /// <summary>
    /// Maps the hit result to a target crowd level from 0 to 1, plus whether it should rise
    /// quickly. Only the 1.0 and 0.75 outcomes set the quick ramp, and any result not listed falls
    /// to the default of 0.
    /// </summary>
    float ComputeHitBallBackgroundCrowdVolumeChange(out bool bRampUpQuickly)
    {
        float fVolume = 0;
        // The out parameter must be set on every path. Starting it at false means groups that
        // never touch it report a slow ramp.
        bRampUpQuickly = false;

        switch(baseballSim.hitResult)
        {
        case BaseballSim.EHitResult.HomeRun:
        case BaseballSim.EHitResult.Triple:
        case BaseballSim.EHitResult.DoubleRunnersScore:
        case BaseballSim.EHitResult.Double:
        case BaseballSim.EHitResult.DoubleRunnersTwoBases:
        case BaseballSim.EHitResult.FlyOutAllRunnersTag:
            fVolume = 1;
            bRampUpQuickly = true;
            break;

        case BaseballSim.EHitResult.SingleRunnersTwoBases:
        case BaseballSim.EHitResult.Lineout:
        case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
            fVolume = 0.75f;
            bRampUpQuickly = true;
            break;

        case BaseballSim.EHitResult.Single:
            fVolume = 0.5f;
            break;

        case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
        case BaseballSim.EHitResult.FlyOut:
            // Fly outs depend on contact quality. Well-hit balls get full volume with a fast ramp,
            // and weak ones get the same 0.5 as an ordinary single.
            if(baseballSim.WasMostRecentContactHitWell())
            {
                fVolume = 1.0f;
                bRampUpQuickly = true;
            }
            else
            {
                fVolume = 0.5f;
            }
            break;

        case BaseballSim.EHitResult.HomeRunWeak:
        case BaseballSim.EHitResult.GroundOutPossibleDP:
        case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
        case BaseballSim.EHitResult.GroundOutRunnersAdvance:
        case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
        case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
        case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
        case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
        case BaseballSim.EHitResult.SingleOnBunt:
        case BaseballSim.EHitResult.InfieldSingle:
        case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
        case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
        case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
        case BaseballSim.EHitResult.InfieldSingleInHole:
        case BaseballSim.EHitResult.SingleAndError:
            fVolume = 0.5f;
            bRampUpQuickly = false;
            break;

        case BaseballSim.EHitResult.SingleRunnersOneBase:
        case BaseballSim.EHitResult.Popout:
        case BaseballSim.EHitResult.Foulout:
        case BaseballSim.EHitResult.FlyOutRunnersHold:
        case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
        case BaseballSim.EHitResult.BuntPopout:
            fVolume = 0.35f;
            break;

        default:
            fVolume = 0;
            break;
        }

        return fVolume;
    }

    /// <summary>
    /// Quitting goes through the pause handler with isPaused true, so it also flips pState and may
    /// show the pause dialog.
    /// </summary>
    void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

    /// <summary>
    /// Unity calls this with true when the app is suspended and false when it resumes. pState flips
    /// on every call, whatever isPaused is. The outfit coroutine and the network popup therefore
    /// alternate from call to call, not by pause direction. The pause dialog shows only when
    /// pausing and only in states that AllowPause accepts. Resuming refreshes the player textures.
    /// </summary>
    public void OnApplicationPause(bool isPaused)
    {
        ADebug.Log("QMT --> pState is: " + pState);
        if(!pState)
        {
            // The coroutine runs on this MonoBehaviour, so Unity stops it if this object is
            // disabled or destroyed.
            StartCoroutine(AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfInning(AppManager.Instance.ActiveGame));
        }
        else // we just exited a pause OR a network loading screen...
        {
            if(NetworkPopupsManager.Instance != null)
            {
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                NetworkPopupsManager.Instance.ChangeBackground(true);
            }
        }

        // The flip comes after the branch above, so that branch acts on the value from before this
        // call.
        pState = !pState;

        if(isPaused)
        {
            if(AllowPause())
            {
                HUDController.Instance.ShowPauseDialog(OnPauseDialogDismissed);
            }
        }
        else
        {
            // The resume path checks AppManager and OutfitManager for null before refreshing
            // textures for the active game.
            if(AppManager.Instance != null && AppManager.Instance.OutfitManager != null)
            {
                AppManager.Instance.OutfitManager.RefreshPlayerTextures(AppManager.Instance.ActiveGame);
            }
        }
    }

    /// <summary>
    /// Passed to ShowPauseDialog as the dismissal callback. It does nothing, so play resumes with
    /// no extra work here.
    /// </summary>
    private void OnPauseDialogDismissed()
    {
    }

    /// <summary>
    /// Pausing is allowed only when the state field holds one of the four listed values. Every
    /// other state blocks the pause dialog.
    /// </summary>
    public bool AllowPause()
    {
        switch(state)
        {
        case 0:
        case 2:
        case 9:
        case 46:
            return true;

        default:
            return false;
        }
    }

    /// <summary>
    /// Replays a saved hit result into the simulation. It sets hitResult, resolves the batter from
    /// the team at bat, and restores runner and base data for some base-running results. It then
    /// updates the end-of-play status and inning log, ends the play through
    /// HandleHitBallPlayEnd(true), and reports the result. A saved result of None or Foul skips all
    /// of this and moves to the start-of-inning state.
    /// </summary>
    public void UpdateGameDataPerPreviouslySavedHitResult()
    {
        if(AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.None
            && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul)
        {
            baseballSim.hitResult = AppManager.Instance.ActiveGame.SavedHitResult;

            PlayerData batterData;

            // In the top half the visitors bat. The batter is the player ID at the team's
            // NextBatterSlot in its batting order, resolved through PlayerDataList.
            if(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
            }
            else
            {
                batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
            }

            // Only these five base-running results restore runner and base information before the
            // end-of-play update. Every other result uses the current base state as it is.
            switch(baseballSim.hitResult)
            {
            case BaseballSim.EHitResult.SafeGoingForExtraBase:
            case BaseballSim.EHitResult.OutGoingForExtraBase:
            case BaseballSim.EHitResult.SafeOnSteal:
            case BaseballSim.EHitResult.OutOnSteal:
            case BaseballSim.EHitResult.OutOnPickoff:
                baseballSim.RestoreRunnerAndBaseInfoForHitResult();
                break;

            default:
                break;
            }

            didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay(batterData);

            baseballSim.UpdateInningLogLastFewPlaysEntry(batterData);

            // didRunsScore is cleared right after the inning log entry is updated, so it is false
            // again before HandleHitBallPlayEnd runs.
            didRunsScore = false;

            // LastInningLog is assigned after the entry for this play has been written.
            AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;

            HandleHitBallPlayEnd(true);

            GameAnalytics.ReportPlayResult(baseballSim.hitResult);
        }
        else
        {
            SetState(STATE_SHOW_START_OF_INNING);
        }
    }

    /// <summary>
    /// Pays soft currency only in matchups that are not one of the four simulation types. The
    /// amount is the inning payout of the division found by the user's DivisionRank. It is applied
    /// as a SOFT delta, reported, and kept in iEndOfInningSoftCurrencyEarned. When nothing is paid,
    /// that field keeps its previous value.
    /// </summary>
    public void AwardUserEndOfInningCurrencyIfAppropriate()
    {
        GameData gameData = AppManager.Instance.ActiveGame;

        if(gameData.Matchup != MatchType.PlayoffSimulation && gameData.Matchup != MatchType.Simulation
            && gameData.Matchup != MatchType.TournamentSimulation && gameData.Matchup != MatchType.LeagueSimulation)
        {
            UserProgressionData upd = AppManager.Instance.StorageManager.UserData.UserProgressionData;

            ProgressionDivision pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(upd.DivisionRank);

            int iSoftCurrencyAward = pd.SoftCurrencyInningPayout;
            AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, iSoftCurrencyAward, null);
            GameAnalytics.ReportEndOfInningSoftCurrencyEarned(iSoftCurrencyAward);
            iEndOfInningSoftCurrencyEarned = iSoftCurrencyAward;
        }
    }

    public void PlayOrganRallyIfAppropriate()
    {
        // A stinger from the previous play sets this flag, which suppresses exactly one organ
        // check and is then cleared.
        if(bRestrictOrganCheerForNextBatter)
        {
            bRestrictOrganCheerForNextBatter = false;
            return;
        }

        bool bCrowdLooksForRally = false;
        bool bCloseGameNecessitatingComebackRun = false;
        bool bCheer = false;
        bool bForceCheer = false;
        bool bLastChanceRally = false;

        //A zero (no) outs state means that a rally has surely just begun
        if(AppManager.Instance.ActiveGame.Scoreboard.Outs == 0)
        {
            bCrowdLooksForRally = true;
        }

        if(AppManager.Instance.ActiveGame.ManOnBase(1))
        {
            bCheer = true;
        }

        if(AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            bForceCheer = true;
        }

        // Unlike the pre-play crowd volume, this differential is measured from the batting team's
        // side, so a negative value means the team at bat trails.
        int iRunDifferential;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore
                - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
        }
        else
        {
            iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore
                - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
        }
        //The game is close enough for the inning that the crowd wants a comeback
        if ((AppManager.Instance.ActiveGame.Scoreboard.Inning > 3 && iRunDifferential == 0)
            || AppManager.Instance.ActiveGame.Scoreboard.Inning > 5 && iRunDifferential < 2 && iRunDifferential > -2
            || AppManager.Instance.ActiveGame.Scoreboard.Inning > 6 && iRunDifferential < 3 && iRunDifferential > -3
            || AppManager.Instance.ActiveGame.Scoreboard.Inning > 8 && iRunDifferential < 3 && iRunDifferential > -5)
        {
            bCloseGameNecessitatingComebackRun = true;
        }

        // Example: 9th inning, batting team down three, two outs. The 9th-inning clause counts -3
        // as close, and the differential is negative with two outs, so this is a last-chance
        // rally.
        if(bCloseGameNecessitatingComebackRun && iRunDifferential < 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning > 8
            && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
        {
            bLastChanceRally = true;
        }

        /* Simulated matches, and other matches with a lopsided score before the sixth inning,
		* roll random chances that hold back the crowd unless the game is close.
		*/
        if(AppManager.Instance.ActiveGame.Matchup == MatchType.Simulation
            || AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation
            || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation
            || AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation
            || (iRunDifferential > 2 || iRunDifferential < -3) && AppManager.Instance.ActiveGame.Scoreboard.Inning < 6)
        {
            // Close games skip every random suppression below, so their rally flags stay as set
            // above.
            if(!bCloseGameNecessitatingComebackRun)
            {
                //After the first inning the crowd often stops looking for a rally,
                //more often when the batting team is not behind
                if(iRunDifferential >= 0 && UnityEngine.Random.Range(0f, 1f) < 0.65f
                    || iRunDifferential < 0 && UnityEngine.Random.Range(0f, 1f) < 0.4f)
                {
                    if(AppManager.Instance.ActiveGame.Scoreboard.Inning > 1)
                    {
                        bCrowdLooksForRally = false;
                    }
                }

                //The cheer for a man on first is often dropped,
                //more often when the batting team is not behind
                if(iRunDifferential >= 0 && UnityEngine.Random.Range(0f, 1f) < 0.5f
                    || iRunDifferential < 0 && UnityEngine.Random.Range(0f, 1f) < 0.3f)
                {
                    bCheer = false;
                }

                //The batting team is ahead, so the cheer for men in scoring position is sometimes dropped
                if(iRunDifferential > 0 && UnityEngine.Random.Range(0f, 1f) < 0.35f)
                {
                    bForceCheer = false;
                }
            }
        }

        // Close games, or runners on second or third, take this branch. Rally-going plays when
        // runners are on second or third, in a close game with no outs, on a last-chance rally, or
        // on a 25% roll. Otherwise rally-start plays. If no cue flag is set at all, rally-start
        // plays only on a 20% roll or with two outs.
        if(bCloseGameNecessitatingComebackRun || bForceCheer)
        {
            if(bCheer || bForceCheer || bCrowdLooksForRally || bLastChanceRally)
            {
                if(bForceCheer || bCloseGameNecessitatingComebackRun && bCrowdLooksForRally
                    || UnityEngine.Random.Range(0f, 1f) < 0.25f || bLastChanceRally)
                {
                    soundManager.PlayRallyGoing(Vector3.zero);
                }
                else
                {
                    soundManager.PlayRallyStart(Vector3.zero, true);
                }
            }
            else if(UnityEngine.Random.Range(0f, 1f) < 0.2f || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
            {
                soundManager.PlayRallyStart(Vector3.zero, true);
            }
        }
        else if(bCheer && UnityEngine.Random.Range(0f,1f) < 0.6f || bCrowdLooksForRally)
        {
            soundManager.PlayRallyStart(Vector3.zero, AppManager.Instance.ActiveGame.Scoreboard.Inning < 3);
        }
    }

    /// <summary>
    /// Runs either the end-of-game or the end-of-inning achievement update, depending on
    /// bEndOfGame. Both paths write strEndOfInningAwardAchieved and iAchievementCount. The user
    /// counts as the home side only when HomeTeam.UserID matches the user's ID, and otherwise as
    /// the visitors.
    /// </summary>
    public void UpdateUserAchievementsAsAppropriate(bool bEndOfGame)
    {
        bool bIsPlayerTeamHome;

        if(AppManager.Instance.ActiveGame.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID)
        {
            bIsPlayerTeamHome = true;
        }
        else
        {
            bIsPlayerTeamHome = false;
        }

        bool bThereArePendingAchievements = false;

        if(bEndOfGame)
        {
            bThereArePendingAchievements = Achievements.UpdateUserAchievementDataAtEndOfGame(AppManager.Instance.ActiveGame, bIsPlayerTeamHome, out strEndOfInningAwardAchieved, out iAchievementCount);
        }
        else
        {
            bThereArePendingAchievements = Achievements.UpdateAllUserAchievementLevelsAtEndOfInning(AppManager.Instance.ActiveGame, bIsPlayerTeamHome, out strEndOfInningAwardAchieved, out iAchievementCount);
        }

        if(bThereArePendingAchievements)
        {
            //I'm calling the silent save b/c we don't have any way
            //to dismiss the title screen once its up if the game is ended
            //and the server save has a failure.
            SaveUserAchievementDataToServerSilent();
        }
    }

    /// <summary>
    /// Chooses between a long and a short organ stinger after a play. Run count sets the first
    /// choice, the hit result then raises or lowers it, and extra-base choices, pickoff-safe and
    /// foul results cancel it. Nothing plays once the side is retired or the play made two or more
    /// outs. Playing either stinger sets the flag that skips the next organ rally check.
    /// </summary>
    private void PlayPostPlayStingerIfAppropriate(int iRunsOnPlay, int iOutsOnPlay)
    {
        if(AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && iOutsOnPlay < 2)
        {
            bool bRunOrWalkLeadsToQuickSideChange = false;
            bool bBaseHit = false;

            int iRunDifferential;

            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore
                    - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
            }
            else
            {
                iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore
                    - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
            }

            if(iRunsOnPlay > 1)
            {
                bRunOrWalkLeadsToQuickSideChange = true;
            }
            else if(iRunsOnPlay == 1)
            {
                bBaseHit = true;
                
                // A single run that leaves the batting team tied or up by one is raised from the
                // short stinger to the long one.
                if(iRunDifferential == 0 || iRunDifferential == 1)
                {
                    bBaseHit = false;
                    bRunOrWalkLeadsToQuickSideChange = true;
                }
            }
            else if(iOutsOnPlay == 0)
            {
                // With no runs and no outs on the play, the short stinger needs at least two
                // occupied bases. For example, runners on first and second after a walk give iMen
                // 2.
                int iMen = 0;

                if(AppManager.Instance.ActiveGame.ManOnBase(1))
                {
                    ++iMen;
                }

                if(AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    ++iMen;
                }

                if(AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    ++iMen;
                }

                if(iMen > 1)
                {
                    bBaseHit = true;
                }
            }

            // Home runs and triples always pick the long stinger, unless the cancel check below
            // clears it.
            if(baseballSim.hitResult == BaseballSim.EHitResult.HomeRun || baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak
                || baseballSim.hitResult == BaseballSim.EHitResult.Triple)
            {
                bRunOrWalkLeadsToQuickSideChange = true;
                bBaseHit = false;
            }
            else if(baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double
                || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases)
            {
                if(iRunDifferential <= 1 && iRunDifferential >= -1)
                {
                    bRunOrWalkLeadsToQuickSideChange = true;
                    bBaseHit = false;
                }
                else if(!bRunOrWalkLeadsToQuickSideChange)
                {
                    if(bBaseHit)
                    {
                        bRunOrWalkLeadsToQuickSideChange = true;
                        bBaseHit = false;
                    }
                    else
                    {
                        bBaseHit = true;
                    }
                }
            }
            else if(baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp
                || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall
                || baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall
                || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderField
                || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow
                || baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError
                || isIntentionalWalk)
            {
                // Errors and intentional walks lower the choice one level: long becomes short and
                // short becomes none.
                if(bRunOrWalkLeadsToQuickSideChange)
                {
                    bRunOrWalkLeadsToQuickSideChange = false;
                    bBaseHit = true;
                }
                else if(bBaseHit)
                {
                    bBaseHit = false;
                }
            }
            else if(baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase
                || baseballSim.hitResult == BaseballSim.EHitResult.Single)
            {
                // Singles add the short stinger only when nothing is chosen yet and the batting
                // team leads by at most one run.
                if(!bRunOrWalkLeadsToQuickSideChange && !bBaseHit
                    && iRunDifferential <= 1)
                {
                    bBaseHit = true;
                }
            }

            // When the user is about to choose on an extra base, or after a pickoff-safe or foul
            // result, both flags are cleared and no stinger plays.
            if(baseballSim.ShouldUserGetChoiceForExtraBase(iRunsOnPlay > 0)
                || baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff || baseballSim.hitResult == BaseballSim.EHitResult.Foul)
            {
                bRunOrWalkLeadsToQuickSideChange = false;
                bBaseHit = false;
            }

            if(bRunOrWalkLeadsToQuickSideChange)
            {
                soundManager.PlayLongPostPlayStinger(Vector3.zero);
                bRestrictOrganCheerForNextBatter = true;
            }
            else if(bBaseHit)
            {
                soundManager.PlayShortPostPlayStinger(Vector3.zero);
                bRestrictOrganCheerForNextBatter = true;
            }
        }
    }

    /// <summary>
    /// Only inning logs whose BattingTeamID equals the user's ID count. Users not flagged as
    /// cheaters add the inning's hits and runs. Flagged users, when CGSEnabled is false, have their
    /// Runs and Hits entries removed if the inning had any. Flagged users with CGSEnabled true get
    /// neither.
    /// </summary>
    private static void UpdateLeaderboardEntriesForUserRunsAndHits(InningLogEntry inningLog)
    {
        //If a run or hit tally was accumulated by the user's team
        //add it to the leaderboard entries
        if(inningLog.BattingTeamID != null && AppManager.Instance.StorageManager.UserData.ID.Equals(inningLog.BattingTeamID))
        {
            if(!AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater)
            {
                AppManager.Instance.StorageManager.AddToLeaderboardEntry(inningLog.HitsCount, inningLog.RunsCount, 0 /* No time stat for this metric */, null);
            }

            //Wipe from leaderboards
            if(AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater && !AppManager.Instance.TelbetoStatus.CGSEnabled)
            {
                if(inningLog.RunsCount > 0)
                {
                    AppManager.Instance.StorageManager.RemoveLeaderboardEntry(ELeaderboardType.Runs, null);
                }

                if(inningLog.HitsCount > 0)
                {
                    AppManager.Instance.StorageManager.RemoveLeaderboardEntry(ELeaderboardType.Hits, null);
                }
            }
        }
    }

    /// <summary>
    /// Clears the flag along with the HUD text, so the dismissal is not repeated on a later check.
    /// </summary>
    private void DismissDefendingPositioningMessage()
    {
        HUDController.Instance.DismissSmallTextManually();
        bNeedToDismissDefendingPositioningMessage = false;
    }

    /// <summary>
    /// Places each franchise player with games left into the game roster, displacing whoever holds
    /// the chosen slot. It returns retRosterData, which starts as origRosterData. A null
    /// franchiseRosterData returns it untouched. The optional list collects the IDs of franchise
    /// players that got a usable slot.
    /// </summary>
    public RosterData InsertFranchiseRosterDataPlayersIntoTeamRosterForGame(FranchiseRosterData franchiseRosterData, RosterData origRosterData, List<string> franchisePlayersInGameRoster)
    {
        //Do nothing if there's no data
        RosterData retRosterData = origRosterData;

        if(franchiseRosterData != null)
        {

            //Using a bit of a brute force approach here.
            //Loop through franchise roster and see if a franchise player
            //is already in the team's roster for the game.

            //If so, do nothing and continue the loop.

            //If not, find the most reasonable slot for that franchise player
            //and force-insert them, kicking the previous player out of their
            //slot and then finding a new slot for that player in turn.

            //Declare some vars used in the loop
            string ID, otherID;
            bool success;
            ERosterPositionType targetPos, pos;

            foreach(FranchiseRosterPlayer frp in franchiseRosterData.Players)
            {
                if(frp.GamesLeft > 0)
                {
                    ID = frp.ID;
                    // A position of Inactive means the player is not in the game roster, so only
                    // those players are placed.
                    pos = retRosterData.GetPosition(ID);

                    //Player is not in the roster, try adding them
                    if(pos == ERosterPositionType.Inactive)
                    {
                        //Get the most reasonble slot for this player
                        targetPos = retRosterData.GetMostReasonableRosterSlotForPlayer(ID);

                        //The slot is a legitimate one for the player,
                        //mark this franchise player as in the game
                        if(targetPos != ERosterPositionType.Inactive)
                        {
                            // The ID is recorded as soon as a usable slot is found, before
                            // ReplaceWithFranchisePlayer is attempted.
                            if(franchisePlayersInGameRoster != null)
                            {
                                franchisePlayersInGameRoster.Add(ID);
                            }
                        }


                        // Displacement chain: each successful replacement evicts that slot's
                        // previous occupant, whose ID becomes the next one to place. Example: the
                        // franchise player takes slot S1 from A, A takes S2 from B, and B gets
                        // Inactive, which ends the chain. A failed replacement also ends it.
                        while(targetPos != ERosterPositionType.Inactive)
                        {
                            //Get the instance of the player we're going to bump out of
                            //their current spot in the roster in order to plug in
                            //the franchise player
                            otherID = retRosterData.GetID(targetPos);

                            //Try to add this franchise player at the desired position
                            success = retRosterData.ReplaceWithFranchisePlayer(ID, targetPos);

                            //If we successfully put this franchise player into a new
                            //slot, the former player from that slot has now become re-homeless
                            //and loop back up to find a new slot for them.
                            if(success)
                            {
                                ID = otherID;
                                //Get that player a new slot
                                targetPos = retRosterData.GetMostReasonableRosterSlotForPlayer(ID);
                            }
                            else
                            {
                                //The player could not be placed in that slot
                                break;
                            }
                        }
                    }
                }
            }
        }

        return retRosterData;
    }

    /// <summary>
    /// RoundIndex 0–3 selects the round 1, round 2, semifinal or final fee, and any other index
    /// uses the final fee. The price comes back through iPrice. The return is true only when the
    /// round's currency type string equals "HARD" exactly, since string.Equals compares
    /// case-sensitively.
    /// </summary>
    private bool GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(BracketTournament btourn, out int iPrice)
    {
        bool bGemNotCoin = false;
        switch(AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex)
        {
        case 0:
            iPrice = btourn.Round1ReplayFeeAmount;
            bGemNotCoin = btourn.Round1ReplayFeeCurrencyType.Equals("HARD");
            break;
        case 1:
            iPrice = btourn.Round2ReplayFeeAmount;
            bGemNotCoin = btourn.Round2ReplayFeeCurrencyType.Equals("HARD");
            break;
        case 2:
            iPrice = btourn.SemiFinalsReplayFeeAmount;
            bGemNotCoin = btourn.SemiFinalsReplayFeeCurrencyType.Equals("HARD");
            break;
        case 3:
            iPrice = btourn.FinalsReplayFeeAmount;
            bGemNotCoin = btourn.FinalsReplayFeeCurrencyType.Equals("HARD");
            break;
        default:
            iPrice = btourn.FinalsReplayFeeAmount;
            bGemNotCoin = btourn.FinalsReplayFeeCurrencyType.Equals("HARD");
            break;
        }

        return bGemNotCoin;
    }
}
