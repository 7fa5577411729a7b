/*
 * Handlers in this part of GameplayManager run when popups are dismissed or choices are picked,
 * and move the gameplay state machine on by calling SetState with the next state. Most server
 * saves follow one pattern: ShowNetworkProgress, a StorageManager save with a completion callback,
 * HideNetworkProgress in that callback, then either the next state or ShowNetworkRetry with the
 * method that started the save. A tournament restart runs as a fixed chain: purchase, reset of the
 * round data, bracket save, then recreation and save of the active game under its old ID. Shared
 * state lives in AppManager.Instance.ActiveGame, StorageManager.UserData and flags on this class
 * such as bNeedToSendEndOfTurnMetric and iTutorialAttemptsOnThisStep. The silent saves pass a null
 * callback, so nothing waits for them or retries them.
 */
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;

public partial class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Takes one game off every franchise roster player who still has games left and holds a
    /// non-inactive position on the team picked below. Players who reach zero are then dropped, and
    /// the roster is saved before the start-of-inning popup closes.
    /// </summary>
    private void UpdateFranchisePlayerGamesRemainingThenDismissStartOfInningPopup()
    {
        // Set only when at least one player's GamesLeft was decremented, and it decides both the
        // pruning pass and the save.
        bool bAnyChanges = false;

        if (AppManager.Instance.StorageManager.UserData.FranchiseRosterData != null)
        {
            TeamData defenseTeam;

            // The team stored as defenseTeam is the visiting team in the top half and the home
            // team in every other half.
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                defenseTeam = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                defenseTeam = AppManager.Instance.ActiveGame.HomeTeam;
            }

            foreach (FranchiseRosterPlayer curFranchisePlayer in AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players)
            {
                // Players already at zero are skipped, so a count never goes below zero here.
                if (curFranchisePlayer.GamesLeft > 0)
                {
                    if (defenseTeam.RosterData.GetPosition(curFranchisePlayer.ID) != ERosterPositionType.Inactive)
                    {
                        curFranchisePlayer.GamesLeft--;
                        bAnyChanges = true;
                    }
                }
            }

            if (bAnyChanges)
            {
                // Walks backwards so RemoveAt does not shift entries that still have to be
                // visited. Example: a player at GamesLeft 1 who is on the roster drops to 0 above
                // and is removed here. A player who was already at 0 is removed only if some other
                // player changed in this same call.
                for (int i = AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players.Count - 1; i >= 0; i--)
                {
                    if (AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players[i].GamesLeft <= 0)
                    {
                        AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players.RemoveAt(i);
                    }
                }
            }
        }

        if (bAnyChanges)
        {
            // Save to server.
            HUDController.Instance.ShowNetworkProgress();

            // The save callback receives the success flag, but the completion handler closes the
            // popup whether the save succeeded or not.
            AppManager.Instance.StorageManager.SaveUserAttribute(AppManager.Instance.StorageManager.UserData.FranchiseRosterData, UpdateFranchisePlayerGamesRemainingComplete);
        }
        else
        {
            // No autosave needed, dismiss popup.
            UpdateFranchisePlayerGamesRemainingComplete(true);
        }
    }

    /// <summary>
    /// Called directly with true when nothing changed, or as the save callback. Clearing the flag
    /// keeps the deduction from running a second time for this inning.
    /// </summary>
    private void UpdateFranchisePlayerGamesRemainingComplete(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();
        bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;

        this.DismissStartOfInningPopup();
    }

    /// <summary>
    /// Sends the end-of-turn metric only if a turn start was reported earlier, for example after a
    /// tournament restart. It then stops gameplay and returns to the menu.
    /// </summary>
    private void DismissNotYourTurnPopup()
    {
        if (bNeedToSendEndOfTurnMetric)
        {
            GameAnalytics.ReportUserFinishingATurn(AppManager.Instance.ActiveGame);
        }

        Stop();
        Loading.LoadMenu();
    }

    /// <summary>
    /// Both pitcher checks lead to the same pitcher status state, and the relief pitcher check
    /// comes first. The debug info screen appears only at the end half of inning 4 when debug menus
    /// are on. Every other case ends the current session.
    /// </summary>
    private void DismissEndOfInningPopup()
    {
        if (baseballSim.ShouldUserGetChoiceForReliefPitcher(false))
        {
            SetState(STATE_SHOW_PITCHER_STATUS);
        }
        else if (baseballSim.ShouldUserGetChoiceForEnergyBar())
        {
            SetState(STATE_SHOW_PITCHER_STATUS);
        }
        else if (AppManager.Instance.ActiveGame.Scoreboard.Inning == 4 && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End && this.bShowDebugMenus)
        {
            SetState(STATE_SHOW_DEBUG_INFO);
        }
        else
        {
            SetState(STATE_END_OF_CURRENT_SESSION);
        }
    }

    private void KeepGoing()
    {
        SetState(STATE_END_OF_CURRENT_SESSION);
    }

    private void DismissPitchingChangeConfirmationPopup()
    {
        SetState(STATE_END_OF_CURRENT_SESSION);
    }

    /// <summary>
    /// After a pinch runner change, any remaining bunt, steal or pinch hitter choice goes to state
    /// 18, and otherwise to state 7.
    /// </summary>
    public void DismissPinchRunnerChangeConfirmationPopup()
    {
        if (baseballSim.ShouldUserGetChoiceForBunt()
                || baseballSim.ShouldUserGetChoiceForSteal()
                || baseballSim.ShouldUserGetChoiceForPinchHitter())
        {
            SetState(18);
        }
        else
        {
            SetState(7);
        }
    }

    /// <summary>
    /// Turns off bunting and makes the simulator treat the hit result as a foul before going to
    /// state 0.
    /// </summary>
    private void DismissTakingOffBuntConfirmationPopup()
    {
        isBunting = false;
        baseballSim.ForceHitResultToFoul();
        SetState(0);
    }

    /// <summary>
    /// With debug menus on, the debug screen comes first. Its own dismiss handler then makes the
    /// same completed-or-not check that the other branches make here.
    /// </summary>
    private void DismissEndOfGamePopup()
    {
        if (this.bShowDebugMenus)
        {
            SetState(STATE_SHOW_DEBUG_INFO);
        }
        else if (AppManager.Instance.ActiveGame.Complete)
        {
			GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate();
        }
        else
        {
            SetState(STATE_END_OF_CURRENT_SESSION);
        }
    }

    private void DismissDebugInfoPopup()
    {
		if (AppManager.Instance.ActiveGame.Complete)
        {
            GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate();
        }
        else
        {
            SetState(STATE_END_OF_CURRENT_SESSION);
        }
    }

    private void DismissPostLevelUpProgressionRewardsInfoPopup()
    {
        HUDController.Instance.ShowNotYourTurnPopup(DismissNotYourTurnPopup, false);
    }

    /// <summary>
    /// Checks in priority order: the rate prompt (the user won, has more than 2 overall wins, so at
    /// least 3, and can rate), then a rematch, then the offer to buy another chance after a lost
    /// tournament game, and otherwise the not-your-turn state. Only the first check that matches is
    /// used.
    /// </summary>
    private void DismissGamePrizeAndProgressionInfoPopup()
    {
        bool bShowRatePrompt = AppManager.Instance.ActiveGame.DidCurrentUserWon() && AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins > 2 && AppManager.Instance.StorageManager.UserData.CanRate;

        if (bShowRatePrompt)
        {
            SetState(STATE_SHOW_RATE_DIALOG);
        }
        else if (AppManager.Instance.ActiveGame.IsRematchAllowed())
        {
            SetState(STATE_SHOW_DO_YOU_WANT_A_REMATCH);
        }
        else if ((AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) && (!AppManager.Instance.ActiveGame.DidCurrentUserWon()))
        {
            SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME);
        }
        else
        {
            bOverrideInningLogText = false;
            SetState(STATE_NOT_YOUR_TURN);
        }

    }

    /// <summary>
    /// Looks up the bracket for the user's current tournament and asks StorageManager to buy a
    /// restart at the price for the current round. The result comes back in
    /// TournamentGameRestartPuchased.
    /// </summary>
    public void TryToRestartTournamentGame()
    {
        BracketTournament curBracket = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId);
        int cost = 0;
        bool isHardCurrency = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(curBracket, out cost);

        AppManager.Instance.StorageManager.BuyTournamentGameRestart(cost, isHardCurrency, TournamentGameRestartPuchased);
    }

    /// <summary>
    /// A success reports analytics and resets the round. Too little currency opens the hard
    /// currency purchase dialog, which always comes back to the buy-another-chance prompt. Any
    /// other failure goes straight back to that prompt.
    /// </summary>
    public void TournamentGameRestartPuchased(StorageManagerReturnCode code)
    {
        if (code == StorageManagerReturnCode.Success)
        {
            BracketTournament curBracket = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId);
            bool isHardCurrency = false;
            int cost = 0;
            // The callback does not receive the price, so it is worked out again here the same way
            // the purchase worked it out, for the analytics report.
            isHardCurrency = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(curBracket, out cost);
            GameAnalytics.ReportCurrencySpentOnAnItem(isHardCurrency, cost, "Restart", "TrnGm");

            ResetTournamentGameAndRestartIt();
        }
        else if (code == StorageManagerReturnCode.ConsumablespackFailureNotEnoughCurrency)
        {			
            HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnTournamentRestartPurchaseCurrencyComplete);
        }
        else
        {
            SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME);
        }
    }

    /// <summary>
    /// Undoes the result of the lost game in the current round: both recent scores go back to zero,
    /// one loss is removed and the tournament is no longer marked complete. Example: a round at 1
    /// loss goes back to 0 so the game can be played again.
    /// </summary>
    public void ResetTournamentGameAndRestartIt()
    {
        BracketTournamentData tData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
        BracketTournamentRoundData roundData = tData.GetRoundDataFromIndex(tData.RoundIndex);

        // Reset.
        roundData.FinalScoreUserMostRecentGame = 0;
        roundData.FinalScoreOpponentMostRecentGame = 0;
        roundData.Losses--;
        tData.Complete = false;

        // The bracket must be saved before the game is recreated. The game is recreated only in
        // the success callback of this save.
        SaveUserBracketTournamentToServerWhenGameRestartPurchased();
    }

    public void DontRestartTournamentGame()
    {
        bOverrideInningLogText = false;
        SetState(STATE_NOT_YOUR_TURN);
    }

    public void SaveUserBracketTournamentToServerWhenGameRestartPurchased()
    {
        HUDController.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.SaveUserAttribute(AppManager.Instance.StorageManager.UserData.BracketTournamentData, UserBracketTournametSaveCompleteOnGameResetPurchased);
    }

    /// <summary>
    /// On success the active game is recreated. On failure a retry calls the bracket save again,
    /// which saves the current bracket data again.
    /// </summary>
    public void UserBracketTournametSaveCompleteOnGameResetPurchased(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();

        if (bSuccess)
        {
            RecreateAndSaveGameForTournamentAfterRestartPurchased();
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(SaveUserBracketTournamentToServerWhenGameRestartPurchased);
        }
    }

    /// <summary>
    /// Builds a new tournament game from the current round's opponent data and the user's own
    /// roster, uniform and progression. It keeps the old game ID so the save replaces the earlier
    /// game instead of adding a new one.
    /// </summary>
    public void RecreateAndSaveGameForTournamentAfterRestartPurchased()
    {                     
        // Recreate and save the game as it was, off server.
        string curGameID = AppManager.Instance.ActiveGame.ID;
        UserData userData = AppManager.Instance.StorageManager.UserData;
        BracketTournamentData tData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
        BracketTournamentRoundData roundData = tData.GetRoundDataFromIndex(tData.RoundIndex);

        // Create remote game.
        GameData gameData = AppManager.Instance.GameManager.CreateGame(MatchType.TournamentSimulation, roundData.OpponentId, roundData.OpponentName, roundData.RosterData,
            null, roundData.OpponentUpgradesOwned, roundData.OpponentGameplan, roundData.OpponentUniform, roundData.OpponentUserProgressionData, userData.ID, userData.Name,
            userData.RosterData, userData.FranchiseRosterData, userData.UpgradesOwned, userData.Gameplan, userData.ActiveUniform, userData.UserProgressionData,
            null, System.DateTime.MaxValue);

        // Restarted tournament games always have SimulatePartsOfGame set.
        gameData.SimulatePartsOfGame = true;
        gameData.ID = curGameID;
		AppManager.Instance.ActiveGame = gameData;
		
		// Save game.
        HUDController.Instance.ShowNetworkProgress();
        // The dirty flag is cleared before the save is queued, the same way StoreGameToServer does
        // it.
        AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
        AppManager.Instance.StorageManager.SaveActiveGame(this.OnStoreGameAfterTourneyRestartPurchased);
    }

    /// <summary>
    /// On success it reports a turn start and sets bNeedToSendEndOfTurnMetric, so
    /// DismissNotYourTurnPopup later reports the matching turn finish. It then sets up the
    /// scoreboard for a new inning and opens the game.
    /// </summary>
    private void OnStoreGameAfterTourneyRestartPurchased(bool success)
    {
        HUDController.Instance.HideNetworkProgress();

        if (success)
        {
            GameAnalytics.ReportUserStartingATurn(AppManager.Instance.ActiveGame.ToMetaData(), AppManager.Instance.ActiveGame.QuickBonusGameLength, AppManager.Instance.ActiveGame.ShortGameLength);
            bNeedToSendEndOfTurnMetric = true;

            // Init.
            AppManager.Instance.GameManager.UpdateScoreboardForNewInning(AppManager.Instance.ActiveGame, true);

            // Start match.
            if (AppManager.Instance.ActiveGame.IsStartingPitcherSwapAllowed())
            {
                // The ice wrap choice screen comes before the matchup only when the game allows a
                // starting pitcher swap.
                SetState(STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
            }
            else
            {
                SetState(STATE_SHOW_MATCHUP_SCREEN);
            }
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(this.RecreateAndSaveGameForTournamentAfterRestartPurchased);
        }
    }

    /// <summary>
    /// Checks the post-game update flag for whichever side the current user plays. If that side's
    /// progression and stats have not been updated yet, the update state runs. Otherwise the user
    /// goes to not-your-turn.
    /// </summary>
    private void GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate()
    {
        bool bLocalUserIsVisitor = AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam();
        bool bNeedToUpdateProgressionAndStatsCurrentUsersData = false;

        if (bLocalUserIsVisitor)
        {
            if (!AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate)
            {
                bNeedToUpdateProgressionAndStatsCurrentUsersData = true;
            }
        }
        else
        {
            if (!AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate)
            {
                bNeedToUpdateProgressionAndStatsCurrentUsersData = true;
            }
        }

        if (bNeedToUpdateProgressionAndStatsCurrentUsersData)
        {
            SetState(STATE_UPDATE_PROGRESSION_DATA_FOR_USER);
        }
        else
        {
            SetState(STATE_NOT_YOUR_TURN);
        }
    }

    /// <summary>
    /// In the tutorial, reports which batter and attempt finished. Example: TutorialStep 1 on the
    /// first attempt, with iTutorialAttemptsOnThisStep 0, gives "Round_2_Batter_1" with overall
    /// step 6. Step 0 maps to 3, and every step from 2 up maps to 9.
    /// </summary>
    private void DismissBatterPopup()
    {
        if (AppManager.Instance.ActiveGame.IsTutorial)
        {
            string stepNumAndTryNum = string.Format("Round_{0}_Batter_{1}", AppManager.Instance.ActiveGame.TutorialStep + 1, iTutorialAttemptsOnThisStep + 1);

            int overallStepNum;

            if (AppManager.Instance.ActiveGame.TutorialStep == 0)
            {
                overallStepNum = 3;
            }
            else if (AppManager.Instance.ActiveGame.TutorialStep == 1)
            {
                overallStepNum = 6;
            }
            else
            {
                overallStepNum = 9;
            }

            GameAnalytics.ReportTutorialStepCompleted(stepNumAndTryNum, overallStepNum);
        }

        // Any defending positioning message still showing is closed before moving to state 8.
        if (bNeedToDismissDefendingPositioningMessage)
        {
            DismissDefendingPositioningMessage();
        }
        SetState(8);
    }

    private void DismissTutorialPopup()
    {
        // The umpire's play-ball call plays only once, on the first tutorial step with no outs.
        // The flag keeps it from playing again after a retry.
        if (AppManager.Instance.ActiveGame.TutorialStep == 0 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0 && !this.bTutorialPlayBallYelled)
        {
            bTutorialPlayBallYelled = true;
            soundManager.PlayUmpPlayBall(Vector3.zero);
        }

        // Step analytics are reported only on the first attempt, so retries after
        // DismissTutorialTryAgainPopup are not counted again.
        if (iTutorialAttemptsOnThisStep == 0)
        {
            int stepNum;
            string sName;

            switch (AppManager.Instance.ActiveGame.TutorialStep)
            {
                case 0:
                // The default case shares the step 0 branch, so any step other than 1, 2 or 3
                // reports "Welcome_Learn" with step 1.
                default:
                    {
                        sName = "Welcome_Learn";
                        stepNum = 1;
                        break;
                    }

                case 1:
                    {
                        sName = "Nice_Hit";
                        stepNum = 5;
                        break;
                    }

                case 2:
                    {
                        sName = "Good_Swing";
                        stepNum = 8;
                        break;
                    }

                case 3:
                    {
                        sName = "Great_Job";
                        stepNum = 11;
                        break;
                    }

            }

            GameAnalytics.ReportTutorialStepCompleted(sName, stepNum);
        }

        // After the last tutorial popup (step 3 or higher), gameplay stops and the menu loads.
        // Earlier steps go on to state 7.
        if (AppManager.Instance.ActiveGame.TutorialStep >= 3)
        {
            Stop();
            Loading.LoadMenu();
        }
        else
        {
            SetState(7);
        }
    }

    /// <summary>
    /// Raising the attempt count turns off first-attempt analytics in DismissTutorialPopup and
    /// shifts the attempt number in the batter analytics label.
    /// </summary>
    private void DismissTutorialTryAgainPopup()
    {
        iTutorialAttemptsOnThisStep++;

        SetState(SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP);
    }

    /// <summary>
    /// Editor gizmos shown only in play mode: the target point in white, the trajectory in red and
    /// the hit position in green when it is not zero. The blue sphere is the target box point for
    /// the current hitPosX and hitPosY.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(this.targetWorldPoint, 0.2f);

            if (targetTrajectory != null)
            {
                if (targetTrajectory.Count > 0)
                {
                    for (int i = 0; i < targetTrajectory.Count - 1; i++)
                    {
                        Gizmos.color = Color.red;
                        Gizmos.DrawSphere(targetTrajectory[i], 0.2f);

                        Gizmos.DrawLine(targetTrajectory[i], targetTrajectory[i + 1]);
                    }

                    Gizmos.DrawSphere(targetTrajectory[targetTrajectory.Count - 1], 0.2f);
                }
            }

            if (hitPosition != Vector3.zero)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(hitPosition, 0.5f);
            }

            Gizmos.color = Color.blue;
            // The hit coordinates are cast to int before the target box turns them into a world
            // point.
            Gizmos.DrawSphere(this.baseballSim.targetBox.CalculateTargetWorldPoint((int)hitPosX, (int)hitPosY), 0.3f);
        }
    }

    private void ChangePitcherAction()
    {
        SetState(STATE_SHOW_PITCHER_SELECTION);
    }

    private void ChangePitcherUseEnergyBar()
    {
        AppManager.Instance.StorageManager.UseConsumable(CONSUMABLE_CATEGORY_ENERGY_BAR, OnUseEnergyBar);
    }

    /// <summary>
    /// Buys the single-item energy bar pack and then uses the bar in the purchase callback. If no
    /// such pack is found, nothing happens and the state does not change.
    /// </summary>
    private void ChangePitcherPurchaseAndUseEnergyBar()
    {
        // Get the smallest energy bar pack, that has only one item in it.        
        ConsumablePack cpToUse = null;
		
		cpToUse = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ENERGY_BAR);
		
		if (cpToUse != null)
		{
			AppManager.Instance.StorageManager.BuyConsumablePack(cpToUse, OnBuyAnEnergyBarToUse, true, false);	
		}
    }

    /// <summary>
    /// On success the bar is used first, and the same pack is looked up again to report its price
    /// and currency type. Too little currency opens the hard currency dialog. Any other failure
    /// goes back to the energy bar offer.
    /// </summary>
    public void OnBuyAnEnergyBarToUse(StorageManagerReturnCode code)
    {
        if (code == StorageManagerReturnCode.Success)
        {
            ChangePitcherUseEnergyBar();
			
            ConsumablePack cpToUse = null;
			cpToUse = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ENERGY_BAR);							
            
			int cost = cpToUse.GetPriceForUser();
			bool isHardCurrency = cpToUse.PriceCurrencyType == ECurrencyType.HARD;
			GameAnalytics.ReportCurrencySpentOnAnItem(isHardCurrency, cost, cpToUse.Name, RewardsManager.GetInternalNameForRewardType(RewardType.EnergyBar));
        }
        else if (code == StorageManagerReturnCode.ConsumablespackFailureNotEnoughCurrency)
        {
            HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnEnergyBarPurchaseCurrencyComplete);            
        }
        else
        {
            SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR);
        }
    }

    private void OnEnergyBarPurchaseCurrencyComplete(bool success)
    {
        SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR);
    }

    private void OnTournamentRestartPurchaseCurrencyComplete(bool success)
    {
        SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME);
    }

    /// <summary>
    /// A used bar takes one inning off the current pitcher's innings pitched. The team is the
    /// visiting team when the half is Middle and the home team otherwise. The session ends whether
    /// or not the bar was used.
    /// </summary>
    public void OnUseEnergyBar(bool success)
    {
        if (success)
        {
            TeamData curTeamData;

            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
            {
                curTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                curTeamData = AppManager.Instance.ActiveGame.HomeTeam;
            }

            curTeamData.CurrentPitcherInningsPitched--;

            GameAnalytics.ReportConsumableUsed(false, true, false, false);
        }

        SetState(STATE_END_OF_CURRENT_SESSION);
    }

    private void ChangePitcherKeepGoing()
    {
        SetState(STATE_END_OF_CURRENT_SESSION);
    }

    /// <summary>
    /// Choice 1 and choice 2 differ only in the flag passed to ManualPutInNewPitcher. Both then
    /// show the pitching change confirmation.
    /// </summary>
    private void ChangePitcherSelectionChoice1()
    {
        baseballSim.ManualPutInNewPitcher(true);
        SetState(STATE_SHOW_PITCHING_CHANGE_CONFIRMATION);
    }

    private void ChangePitcherSelectionChoice2()
    {
        baseballSim.ManualPutInNewPitcher(false);
        SetState(STATE_SHOW_PITCHING_CHANGE_CONFIRMATION);
    }

    private void ChangePitcherSelectionKeepGoing()
    {
        SetState(STATE_SHOW_PITCHER_STATUS);
    }

    /// <summary>
    /// The pinch hitter joins the visiting team in the top half and the home team otherwise. The
    /// organ cheer is held back for the next batter.
    /// </summary>
    private void ChangePinchHitterSelectionChoice1()
    {
        TeamData curTeamData;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            curTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            curTeamData = AppManager.Instance.ActiveGame.HomeTeam;
        }

        baseballSim.ManualPutInPinchHitter(pinchHitter1, curTeamData);
        bRestrictOrganCheerForNextBatter = true;

        // Any remaining bunt, steal or pinch runner choice leads to state 18, and otherwise to
        // state 7, the same branching as the pinch runner confirmation.
        if (baseballSim.ShouldUserGetChoiceForBunt() 
                || baseballSim.ShouldUserGetChoiceForSteal() 
                || baseballSim.ShouldUserGetChoiceForPinchRunner())
        {
            SetState(18);
        }
        else
        {
            SetState(7);
        }
    }

    private void ChangePinchHitterSelectionChoice2()
    {
        TeamData curTeamData;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            curTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            curTeamData = AppManager.Instance.ActiveGame.HomeTeam;
        }

        baseballSim.ManualPutInPinchHitter(pinchHitter2, curTeamData);
        bRestrictOrganCheerForNextBatter = true;

        if (baseballSim.ShouldUserGetChoiceForBunt() 
                || baseballSim.ShouldUserGetChoiceForSteal() 
                || baseballSim.ShouldUserGetChoiceForPinchRunner())
        {
            SetState(18);
        }
        else
        {
            SetState(7);
        }
    }

    /// <summary>
    /// Skipping the pinch hitter still holds back the organ cheer and always goes to state 18.
    /// </summary>
    private void ChangePinchHitterSelectionKeepGoing()
    {
        bRestrictOrganCheerForNextBatter = true;
        SetState(18);
    }

    public void ChangePinchRunnerSelectionChoice1()
    {
        TeamData curTeamData;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            curTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            curTeamData = AppManager.Instance.ActiveGame.HomeTeam;
        }

        // The pinch runner comes from the pinchHitter1 field, the same field the pinch hitter
        // choice uses.
        baseballSim.ManualPutInPinchRunner(pinchHitter1, curTeamData);
        bRestrictOrganCheerForNextBatter = true;

        SetState(STATE_SHOW_RUNNER_CHANGE_CONFIRMATION);
    }

    public void ChangePinchRunnerSelectionChoice2()
    {
        TeamData curTeamData;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            curTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            curTeamData = AppManager.Instance.ActiveGame.HomeTeam;
        }

        baseballSim.ManualPutInPinchRunner(pinchHitter2, curTeamData);
        bRestrictOrganCheerForNextBatter = true;

        SetState(STATE_SHOW_RUNNER_CHANGE_CONFIRMATION);
    }

    /// <summary>
    /// Marks the game dirty on every call. Users with fewer than 2 overall wins stop here, so no
    /// hit result is stored for them and the game stays dirty.
    /// </summary>
    public void StoreGameHitResult()
    {
        AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = true;

        if (AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins < 2)
            return;

        // Save changes to game in case they sim, so that if they sim to save themselves,
        // they can pick up from here again.
        AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = true;
        // Only the stored copy changes; baseballSim.hitResult keeps its value.
        AppManager.Instance.ActiveGame.SavedHitResult = baseballSim.hitResult;
        
        // If late swing, ball was thrown behind the batter.
        if (baseballSim.fFinalHitAngleUsed < 0f || baseballSim.fFinalHitAngleUsed > 90f)
        {
            switch (baseballSim.hitResult)
            {
                // If this does not have a catcher/defender involved, it works
                // with caught behind the batter.
                case BaseballSim.EHitResult.Walk:
                case BaseballSim.EHitResult.Strikeout:
                case BaseballSim.EHitResult.SafeGoingForExtraBase:
                case BaseballSim.EHitResult.OutGoingForExtraBase:
                case BaseballSim.EHitResult.SafeOnSteal:
                case BaseballSim.EHitResult.OutOnSteal:
                case BaseballSim.EHitResult.BuntPopout:
                case BaseballSim.EHitResult.SafeOnPickoff:
                case BaseballSim.EHitResult.OutOnPickoff:
                case BaseballSim.EHitResult.WildPitch:
                case BaseballSim.EHitResult.PassedBall:
                case BaseballSim.EHitResult.Popout:
                case BaseballSim.EHitResult.Foulout:
                case BaseballSim.EHitResult.None: // Don't want to be overally paranoid
                    break;

                // Otherwise, it becomes a foul, regardless of what was predefined.
                default:
                    AppManager.Instance.ActiveGame.SavedHitResult = BaseballSim.EHitResult.Foul;
                    break;
            }
        }

        // Only a random share of hit results is saved, and the dirty flag is cleared only when
        // that save is actually sent.
        if (this.DoesItMakeSenseToTelbetoForUsToDoASilentSave())
        {
            AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
            AppManager.Instance.StorageManager.SaveActiveGameHitResult(null);
        }
    }

    /// <summary>
    /// Clears DataSavedWhenHitResultDetermined, so the stored hit result no longer describes this
    /// save. Passing true skips the random check and always saves.
    /// </summary>
    public void StoreGameSilent(bool bForceSilentSaveNoMatterWhat = false)
    {
        AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = true;
        AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = false;

        if (this.DoesItMakeSenseToTelbetoForUsToDoASilentSave() || bForceSilentSaveNoMatterWhat)
        {
            AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
            AppManager.Instance.StorageManager.SaveActiveGame(null);
        }
    }

    /// <summary>
    /// Random.Range with int bounds returns 0 to 99, so the configured value works as a percent
    /// chance. Example: 25 is true for rolls 0–24, a 25% chance. A value of 0 is never true, and
    /// 100 or more is always true.
    /// </summary>
    public bool DoesItMakeSenseToTelbetoForUsToDoASilentSave()
    {
        if (Random.Range(0, 100) < AppManager.Instance.StorageManager.Configuration.ChanceOfHitResultOrOtherSilentGameSave)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A save the user waits for, with a progress indicator. A failed save retries through this
    /// same method.
    /// </summary>
    public void StoreGameToServer()
    {
        AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = false;

        HUDController.Instance.ShowNetworkProgress();
        AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
        AppManager.Instance.StorageManager.SaveActiveGame(this.OnStoreGame);
    }

    private void OnStoreGame(bool success)
    {
        HUDController.Instance.HideNetworkProgress();

        if (success)
        {
            // Turn push notifications go out only for regular season, random opponent and rematch
            // games. They are skipped once the game is complete and both sides' post-game updates
            // are done.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.RegularSeason ||
                AppManager.Instance.ActiveGame.Matchup == MatchType.RandomOpponent ||
                AppManager.Instance.ActiveGame.Matchup == MatchType.Rematch)
            {                
				if (!AppManager.Instance.ActiveGame.Complete || 
					!AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate ||
					!AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate)
				{	
                	AppManager.Instance.StorageManager.SendTurnPushNotification(AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID),
						string.Format(Strings.GetString("Your Move with {0}!"), AppManager.Instance.StorageManager.UserData.Name), !AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate, null); 	
				}
            }
            
            // If the next half inning is simulated, the scoreboard moves on with true and
            // simulation starts. Otherwise the SimulatePartsOfGame setting picks the branch below.
            if (!SeeIfTheUpcomingHalfInningShouldBeSimulated())
            {
                if (AppManager.Instance.ActiveGame.SimulatePartsOfGame)
                {
                    // In a game with simulated parts that is not yet complete, play goes on with a
                    // new inning, and the scoreboard is updated with false.
                    if (AppManager.Instance.ActiveGame.Complete)
                    {
                        if (bRewardJustDetermined)
                        {
                            // Tournament champion or Playoff champ/promotion shows a completely different reward sequence.
                            if (ShouldUserSkipStandardRewardsSequenceForWinningAPlayoffSeries())
                            {
                                SetState(STATE_SHOW_PROGRESSION_CHAMPIONSHIP_AND_REWARDS);
                            }
                            else
                            {
                                SetState(STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS);
                            }
                        }
                        else
                        {
                            HUDController.Instance.ShowNotYourTurnPopup(DismissNotYourTurnPopup, false);
                        }
                    }
                    else
                    {
                        AppManager.Instance.GameManager.UpdateScoreboardForNewInning(AppManager.Instance.ActiveGame, false);
                        SetState(STATE_SHOW_START_OF_INNING);
                    }
                }
                else
                {
                    // Without simulated parts, the game ends the session after each save whether
                    // or not it is complete: it shows the rewards if they were just worked out,
                    // and otherwise the not-your-turn popup.
                    if (bRewardJustDetermined)
                    {
                        // Tournament champion or Playoff champ/promotion shows a completely different reward sequence.
                        if (ShouldUserSkipStandardRewardsSequenceForWinningAPlayoffSeries())
                        {
                            SetState(STATE_SHOW_PROGRESSION_CHAMPIONSHIP_AND_REWARDS);
                        }
                        else
                        {
                            SetState(STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS);
                        }
                    }
                    else
                    {
                        HUDController.Instance.ShowNotYourTurnPopup(DismissNotYourTurnPopup, false);
                    }
                }
            }
            else
            {
                AppManager.Instance.GameManager.UpdateScoreboardForNewInning(AppManager.Instance.ActiveGame, true);
                SetState(STATE_DO_SIMULATION_FOR_HALF_INNING);
            }
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(StoreGameToServer);
        }
    }

    public void SaveUserStatsToServer()
    {
        HUDController.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.SaveUserStatsData(UserStatsSaveComplete);
    }

    /// <summary>
    /// True only for playoff simulation games where the user just won the top division championship
    /// or just won and was promoted. Those cases use the championship rewards sequence.
    /// </summary>
    private bool ShouldUserSkipStandardRewardsSequenceForWinningAPlayoffSeries()
    {
        bool bSkipRewardsSequence = false;

        if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation)
        {
            if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship
                    || AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted)
            {
                bSkipRewardsSequence = true;
            }
        }

        return bSkipRewardsSequence;
    }

    /// <summary>
    /// Rewards follow only for game types that have them and only when the current user did not
    /// resign. Otherwise the session ends.
    /// </summary>
    public void UserStatsSaveComplete(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();

        if (bSuccess)
        {
            if (AppManager.Instance.RewardsManager.DoesGameTypeHaveRewards(AppManager.Instance.ActiveGame.Matchup))
            {
                if (AppManager.Instance.ActiveGame.ResignedBy != null && AppManager.Instance.ActiveGame.ResignedBy == AppManager.Instance.StorageManager.UserData.ID)
                {
                    SetState(STATE_END_OF_CURRENT_SESSION);
                }
                else
                {
                    SetState(STATE_UPDATE_USER_REWARDS);
                }
            }
            else
            {
                SetState(STATE_END_OF_CURRENT_SESSION);
            }
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(SaveUserStatsToServer);
        }
    }

    public void SaveUserProgressionToServer()
    {
        HUDController.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.SaveUserProgressionData(UserProgressionSaveComplete);
    }

    /// <summary>
    /// A championship or promotion first works out the championship rewards. Otherwise the team and
    /// player stats are updated next.
    /// </summary>
    public void UserProgressionSaveComplete(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();

        if (bSuccess)
        {
            if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted
                    || AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship)
            {
                SetState(DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS);
            }
            else
            {
                SetState(STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS);
            }
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(SaveUserProgressionToServer);
        }
    }

    public void SaveUserBracketPlayoffToServer()
    {
        HUDController.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.SaveUserAttribute(AppManager.Instance.StorageManager.UserData.BracketTournamentData, UserBracketPlayoffSaveComplete);
    }

    public void UserBracketPlayoffSaveComplete(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();

        if (bSuccess)
        {            
            SetState(STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS);
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(SaveUserBracketPlayoffToServer);
        }
    }

    /// <summary>
    /// A null argument reuses the league ID remembered from the last call. This is how the retry
    /// lambda, which passes no argument, saves the same league again.
    /// </summary>
    public void SaveLeagueInfoForLeagueAndLocalUserToServer(string LeagueID=null)
    {
        HUDController.Instance.ShowNetworkProgress();

        if (LeagueID == null)
        {
            LeagueID = this._leagueID;
        }
        this._leagueID = LeagueID;

        this._leagueDataToSave = AppManager.Instance.StorageManager.UserData.LeagueList.Get(LeagueID);

        // A league missing from the user's list takes the same path as a failed save, so the retry
        // dialog is shown.
        if (this._leagueDataToSave != null)
        {
            AppManager.Instance.StorageManager.UpdateLeagueUserData(this._leagueDataToSave, UserLeagueSaveComplete);
        }
        else
        {
            UserLeagueSaveComplete(false);
        }
    }

    public void UserLeagueSaveComplete(bool bSuccess)
    {
        HUDController.Instance.HideNetworkProgress();

        if (bSuccess)
        {
            SetState(STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS);
        }
        else
        {
            HUDController.Instance.ShowNetworkRetry(() => SaveLeagueInfoForLeagueAndLocalUserToServer());
        }
    }

    /// <summary>
    /// These silent saves show no progress indicator and pass a null callback, so their outcome is
    /// not checked here.
    /// </summary>
    public void SaveUserStatsToServerSilent()
    {
        AppManager.Instance.StorageManager.SaveUserStatsData(null);
    }

    public void SaveUserAchievementDataToServerSilent()
    {
        AppManager.Instance.StorageManager.SaveUserAchievementData(null);
    }
}
