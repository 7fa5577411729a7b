/*
 * Grants earned rewards to the user and saves them through the storage manager, cuts and freezes
 * the camera after a play, copies the user's current gameplan, upgrades, rank and roster into the
 * active game, decides which half-innings are simulated, and picks announcer, umpire and crowd
 * sounds. Reward saves are asynchronous: each path shows the network spinner and hands a
 * completion callback to the storage manager. That callback hides the spinner and then moves on,
 * to the next reward or the next gameplay state, or offers a retry that reruns the same save. The
 * three progression rewards are saved one at a time, with iProgressionRewardToSaveNext carrying
 * the position between callbacks. The camera methods share bCameraTrackingRunner and
 * iIndexRunnerCameraTracking: the cut method sets them when it starts following a runner, and the
 * freeze method reads and clears them, so the cut must run first.
 */
using System;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Grants the single session reward held in the reward field. Each reachable branch either
	/// calls RewardsSaveComplete directly with true or hands it to the storage manager as the
	/// callback, and that method hides the spinner shown here. A failed save returns here through
	/// the retry button, so the method must stay safe to run again.
	/// </summary>
	public void UpdateAndSaveUserDataForRewardTypeToServer()
	{
		HUDController.Instance.ShowNetworkProgress();
		
		switch(reward)
		{
		case RewardType.Nothing:
			RewardsSaveComplete(true);
			break;
		case RewardType.SoftCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, iRewardQuantity, RewardsSaveComplete);
			break;
		case RewardType.HardCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, iRewardQuantity, RewardsSaveComplete);
			break;
		case RewardType.Number1DraftPick:
		case RewardType.FirstRoundDraftPick:
		case RewardType.SecondRoundDraftPick:
		case RewardType.LateRoundDraftPick:
			string strPickID;
			// Maps the pick reward to the ID looked up in the configuration's draft pick list; any
			// pick type other than the first three gets the late-round ID.
			if (reward == RewardType.Number1DraftPick)
				strPickID = "NumberOneDraftPick";
			else if (reward == RewardType.FirstRoundDraftPick)
				strPickID = "FirstRoundDraftPick";
			else if (reward == RewardType.SecondRoundDraftPick)
				strPickID = "SecondRoundDraftPick";
			else
				strPickID = "LateRoundDraftPick";
			
			DraftPick draftPickToAddToUser = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID(strPickID);
			// When the configuration has no pick with that ID, nothing is granted. reward becomes
			// Nothing, so later readers of it see no reward, and the flow still completes as a
			// success.
			if (draftPickToAddToUser != null)
			{
				// The pick is added locally before the save. If the save fails,
				// TakeBackIfSaveFails removes it again before RewardsSaveComplete offers the
				// retry, so retrying adds one copy, not two.
				AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(draftPickToAddToUser);
				AppManager.Instance.StorageManager.SaveDraftPicksOwned(TakeBackIfSaveFails(AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items, draftPickToAddToUser, RewardsSaveComplete));
			}
			else
			{
				reward = RewardType.Nothing;
				RewardsSaveComplete(true);
			}
			break;
		case RewardType.EnergyBar:
		case RewardType.BonusGame:
		case RewardType.IceWrap:
		case RewardType.FranchisePlayerCoin:
			string strConsumableCategory;
			// Maps each of the four consumable rewards to its category constant.
			if (reward == RewardType.EnergyBar)
				strConsumableCategory = CONSUMABLE_CATEGORY_ENERGY_BAR;
			else if (reward == RewardType.BonusGame)
				strConsumableCategory = CONSUMABLE_CATEGORY_BONUS_GAME;
			else if (reward == RewardType.IceWrap)
				strConsumableCategory = CONSUMABLE_CATEGORY_ICE_WRAP;
			else if (reward == RewardType.FranchisePlayerCoin)
				strConsumableCategory = CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN;
			else
				break;  // Should never get here.
			
			// Same lookup, local add, take-back save and fall back to Nothing as the draft pick
			// branch, keyed by category instead of ID.
			Consumable consumableToAdd = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(strConsumableCategory);
			if (consumableToAdd != null)
			{
				AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(consumableToAdd);
				AppManager.Instance.StorageManager.SaveConsumablesOwned(TakeBackIfSaveFails(AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items, consumableToAdd, RewardsSaveComplete));
			}
			else
			{
				reward = RewardType.Nothing;
				RewardsSaveComplete(true);
			}
			break;
		// Reward types not listed complete as a success without storing anything.
		default:
			RewardsSaveComplete(true);
			break;
		}
	}
	
	/// <summary>
	/// The save callback for an item just added to an owned list: a failed save takes it out
	/// again, so a retry adds it only once.
	/// </summary>
	private static Action<bool> TakeBackIfSaveFails<T>(System.Collections.Generic.List<T> owned, T item, Action<bool> onSaved)
	{
		// The lambda closes over the list and the item, so the removal happens later, when the
		// storage callback fires.
		return bSuccess =>
		{
			// Removal runs before onSaved, so the list is already back to its old count when
			// onSaved shows the retry. List.Remove drops the first equal element, so the count is
			// restored even if an equal item was owned before.
			if (!bSuccess)
				owned.Remove(item);
			onSaved(bSuccess);
		};
	}
	
	/// <summary>
	/// Completion callback for the session reward save. Success sets bRewardJustDetermined and
	/// moves to STATE_END_OF_CURRENT_SESSION. Failure leaves the state as it is and lets the user
	/// rerun the whole reward switch, where a pick or consumable that was taken back is added
	/// again.
	/// </summary>
	public void RewardsSaveComplete(bool bSuccess)
	{
		HUDController.Instance.HideNetworkProgress();
		
		if (bSuccess)
		{
			bRewardJustDetermined = true;
			SetState(STATE_END_OF_CURRENT_SESSION);
		}
		else
		{
			HUDController.Instance.ShowNetworkRetry(UpdateAndSaveUserDataForRewardTypeToServer);
		}
	}
	
	/// <summary>
	/// Saves progression rewards 1 to 3, one per call, with iProgressionRewardToSaveNext as the
	/// cursor. Pass true to start at reward 1. The default false advances to the next reward, and
	/// UserProgressionRewardSaveComplete calls it that way after each success until reward 3 is
	/// done.
	/// </summary>
	public void UpdateAndSaveUserDataProgressionLevelUpRewardsToServer(bool bStartAtBeginningOfProgressionRewards = false)
	{
		if (bStartAtBeginningOfProgressionRewards)
		{
			iProgressionRewardToSaveNext = 1;
		}
		else
		{
			iProgressionRewardToSaveNext++;
			// The cursor is clamped at 3, so a call after the last reward saves reward 3 again
			// rather than leaving the range.
			if (iProgressionRewardToSaveNext > 3)
				iProgressionRewardToSaveNext = 3;
		}
		
		RewardType userProgressionRewardToSaveNext;
		int iUserProgressionRewardToSaveAmount;
		// The cursor selects which of the three reward and quantity field pairs to save; any value
		// outside 1 to 3 falls to the default and uses reward 1.
		switch(iProgressionRewardToSaveNext)
		{
		case 1:
		default:
			userProgressionRewardToSaveNext = progressionReward1;
			iUserProgressionRewardToSaveAmount = iProgressionReward1Quantity;
			break;
		case 2:
			userProgressionRewardToSaveNext = progressionReward2;
			iUserProgressionRewardToSaveAmount = iProgressionReward2Quantity;
			break;
		case 3:
			userProgressionRewardToSaveNext = progressionReward3;
			iUserProgressionRewardToSaveAmount = iProgressionReward3Quantity;
			break;
		}
		
		// Shown once per reward; UserProgressionRewardSaveComplete hides it before the next call
		// shows it again.
		HUDController.Instance.ShowNetworkProgress();
		
		switch(userProgressionRewardToSaveNext)
		{
		// A Nothing reward completes synchronously, so the next reward is saved from inside this
		// same call stack.
		case RewardType.Nothing:
			UserProgressionRewardSaveComplete(true);
			break;
		case RewardType.SoftCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, iUserProgressionRewardToSaveAmount, UserProgressionRewardSaveComplete);
			break;
		case RewardType.HardCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, iUserProgressionRewardToSaveAmount, UserProgressionRewardSaveComplete);
			break;
		case RewardType.Number1DraftPick:
		case RewardType.FirstRoundDraftPick:
		case RewardType.SecondRoundDraftPick:
		case RewardType.LateRoundDraftPick:
			string strPickID;
			if (userProgressionRewardToSaveNext == RewardType.Number1DraftPick)
				strPickID = "NumberOneDraftPick";
			else if (userProgressionRewardToSaveNext == RewardType.FirstRoundDraftPick)
				strPickID = "FirstRoundDraftPick";
			else if (userProgressionRewardToSaveNext == RewardType.SecondRoundDraftPick)
				strPickID = "SecondRoundDraftPick";
			else
				strPickID = "LateRoundDraftPick";
			
			// Same pick lookup, local add and take-back save as the session reward, reporting to
			// UserProgressionRewardSaveComplete instead.
			DraftPick draftPickToAddToUser = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID(strPickID);
			if (draftPickToAddToUser != null)
			{
				AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(draftPickToAddToUser);
				AppManager.Instance.StorageManager.SaveDraftPicksOwned(TakeBackIfSaveFails(AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items, draftPickToAddToUser, UserProgressionRewardSaveComplete));
			}
			else
			{
				userProgressionRewardToSaveNext = RewardType.Nothing;
				UserProgressionRewardSaveComplete(true);
			}
			break;
		case RewardType.EnergyBar:
		case RewardType.BonusGame:
		case RewardType.IceWrap:
		case RewardType.FranchisePlayerCoin:
			string strConsumableCategory;
			if (userProgressionRewardToSaveNext == RewardType.EnergyBar)
				strConsumableCategory = CONSUMABLE_CATEGORY_ENERGY_BAR;
			else if (userProgressionRewardToSaveNext == RewardType.BonusGame)
				strConsumableCategory = CONSUMABLE_CATEGORY_BONUS_GAME;
			else if (userProgressionRewardToSaveNext == RewardType.IceWrap)
				strConsumableCategory = CONSUMABLE_CATEGORY_ICE_WRAP;
			else if (userProgressionRewardToSaveNext == RewardType.FranchisePlayerCoin)
				strConsumableCategory = CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN;
			else
				break;  // Should never get here.
			
			// Consumable rewards follow the same pattern; a missing consumable counts as a
			// success, so the chain goes on to the next reward.
			Consumable consumableToAdd = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(strConsumableCategory);
			if (consumableToAdd != null)
			{
				AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(consumableToAdd);
				AppManager.Instance.StorageManager.SaveConsumablesOwned(TakeBackIfSaveFails(AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items, consumableToAdd, UserProgressionRewardSaveComplete));
			}
			else
			{
				userProgressionRewardToSaveNext = RewardType.Nothing;
				UserProgressionRewardSaveComplete(true);
			}
			break;
		// Unlisted reward types count as saved, so the chain is not stopped.
		default:
			UserProgressionRewardSaveComplete(true);
			break;
		}
	}
	
	/// <summary>
	/// Completion callback for each progression reward. Worked chain: starting sets the cursor to
	/// 1; success at 1 calls the save again, which moves it to 2; success at 2 moves it to 3;
	/// success at 3 sets STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS.
	/// </summary>
	public void UserProgressionRewardSaveComplete(bool bSuccess)
	{
		HUDController.Instance.HideNetworkProgress();
		
		if (bSuccess)
		{
			if (iProgressionRewardToSaveNext < 3) // Attempt to save the next user progression reward, if there is one...
			{
				UpdateAndSaveUserDataProgressionLevelUpRewardsToServer();
			}
			else
			{
				SetState(STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS);
			}
		}
		else
		{
			// Server error. Try again...
			iProgressionRewardToSaveNext--;
			// The cursor was just stepped back by one, and the retry calls the save with the
			// default false, which steps it forward again, so the same reward is tried once more.
			// For example, failing on reward 2 turns 2 into 1, and the retry advances it back to
			// 2. Rewards already saved are not repeated. The lambda is needed to supply that
			// default argument.
			HUDController.Instance.ShowNetworkRetry(() => UpdateAndSaveUserDataProgressionLevelUpRewardsToServer());
		}
	}
	
	// CAMERA FUNCTIONS (THESE MUST BE CALLED IN THE UPDATE AND BEFORE ANIMATIONS MOVE THE PLAYERS OR THE BALL)
	public void DoPostPlayCameraCutIfApplicable()
	{
		// Asks the simulation which camera mode fits the finished play and cuts only when it
		// differs from the current mode. Calling this every frame therefore makes no further
		// change once the cut is done.
		CameraManager.State postPlayCameraStateToUse = baseballSim.GetPostPlayCameraStateToShow(cameraManager.state);
		
		if (postPlayCameraStateToUse != cameraManager.state)
		{
			// Tracking is cleared on every cut, so
			// IfCameraFollowingBaserunnerWhoScoresFreezeCamera acts only after the FollowingPlayer
			// branch below sets it again.
			bCameraTrackingRunner = false;		// Default to not following a runner.
			iIndexRunnerCameraTracking = 0;
			
			switch(postPlayCameraStateToUse)
			{
			case CameraManager.State.Batting:
				cameraManager.SwitchToBattingMode();
				break;
			case CameraManager.State.FollowingBall:
				cameraManager.FollowBall(fieldingManager.Ball, fieldingManager.GetWallPosAndHeight(baseballSim.fFinalHitAngleUsed));
				break;
			case CameraManager.State.FollowingPlayer:
				// Runner index from the simulation: 0 is the batter, and 1 and 2 are the runners
				// on first and second. Any other value follows the third base runner and records
				// 3, and the freeze check reads that recorded index later.
				int indexOfBaserunnerToFollow = baseballSim.GetIndexOfBaserunnerToFollowPostPlay(didRunsScore);
				if (indexOfBaserunnerToFollow == 0)
				{
					cameraManager.FollowPlayer(fieldingManager.Batter);
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 0;				// Batter/Runner To First.
				}
				else if (indexOfBaserunnerToFollow == 1)
				{
					cameraManager.FollowPlayer(fieldingManager.FirstBaseRunner);
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 1;				// Runner On First.
				}
				else if (indexOfBaserunnerToFollow == 2)
				{
					cameraManager.FollowPlayer(fieldingManager.SecondBaseRunner);
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 2;				// Runner On Second.
				}
				else
				{
					cameraManager.FollowPlayer(fieldingManager.ThirdBaseRunner);
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 3;				// Runner On Third.
				}
				break;
			case CameraManager.State.InField:
				// InField and BaseCloseUp both take the base index the simulation picks.
				// iIndexOfBaseCloseupToShow is declared in this section and reused in the next,
				// which works because case sections share one scope.
				int iIndexOfBaseCloseupToShow = baseballSim.GetIndexOfBaseCloseupToShowPostPlay();
				cameraManager.SwitchToInField(iIndexOfBaseCloseupToShow);
				break;
			case CameraManager.State.BaseCloseUp:
				iIndexOfBaseCloseupToShow = baseballSim.GetIndexOfBaseCloseupToShowPostPlay();
				cameraManager.SwitchToBaseCloseup(iIndexOfBaseCloseupToShow);
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Freezes the camera once the runner it follows has lastBaseTouched equal to 4, then clears
	/// tracking so the freeze happens only once. It reads the index set by
	/// DoPostPlayCameraCutIfApplicable: 3, 2 and 1 pick the runner on that base, and any other
	/// value, 0 included, picks the batter.
	/// </summary>
	public void IfCameraFollowingBaserunnerWhoScoresFreezeCamera()
	{
		if (bCameraTrackingRunner)
		{
			bool bFreezeCameraBecauseBaserunnerIsHome = false;
			
			if (iIndexRunnerCameraTracking == 3)
			{
				if (fieldingManager.ThirdBaseRunner.lastBaseTouched == 4)
					bFreezeCameraBecauseBaserunnerIsHome = true;
			}
			else if (iIndexRunnerCameraTracking == 2)
			{
				if (fieldingManager.SecondBaseRunner.lastBaseTouched == 4)
					bFreezeCameraBecauseBaserunnerIsHome = true;
			}
			else if (iIndexRunnerCameraTracking == 1)
			{
				if (fieldingManager.FirstBaseRunner.lastBaseTouched == 4)
					bFreezeCameraBecauseBaserunnerIsHome = true;
			}
			else // Batter.
			{
				if (fieldingManager.Batter.lastBaseTouched == 4)
					bFreezeCameraBecauseBaserunnerIsHome = true;
			}
			
			if (bFreezeCameraBecauseBaserunnerIsHome)
			{
				cameraManager.SwitchToFreezeMode();
				
				bCameraTrackingRunner = false;		// Done tracking.
				iIndexRunnerCameraTracking = 0;
			}
		}
	}
	
	/// <summary>
	/// Copies changes the user made outside the game into the active game's visiting team during
	/// the top half and its home team otherwise, then stores the game silently if anything changed.
	/// Gameplan, upgrades and division rank are checked on every call. Roster, franchise players
	/// and batting order are handled only on the first call for that side, tracked by the
	/// FirstTurnUpdate flags on the active game.
	/// </summary>
	private void UpdateGameDataAsNeededIfUserDataHasChanged()
	{
		TeamData teamDataToUpdateAsNeeded;
		bool bGameDataUserTeamUpdateOccurredAlreadyAtToppOfCurrentInning;
		bool bNeedToStoreGameAfterTeamUpdate = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			if (AppManager.Instance.ActiveGame.SimulatePartsOfGame)  // If simulating only parts of game, force on down to end of inning no matter what, and wait for the very first time this game is loaded entirely in the BOTTOM half to check for game data updates.
			{
				// With partial simulation, the top half only marks the visiting side as updated,
				// once, and returns before any syncing.
				if (AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate == false)
				{
					AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate = true;
					StoreGameSilent();  // Store without callback so user is not interrupted by a network spinner in the middle of a game.
				}
				return;
			}
				
			teamDataToUpdateAsNeeded = AppManager.Instance.ActiveGame.VisitingTeam;
			bGameDataUserTeamUpdateOccurredAlreadyAtToppOfCurrentInning = AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate;
			// An ice wrap used by this user forces a store while the first-turn sync for the
			// visiting side has not happened yet.
			if (bThisUserSuccessfullyUsedAnIceWrap && !bGameDataUserTeamUpdateOccurredAlreadyAtToppOfCurrentInning)
			{
				bNeedToStoreGameAfterTeamUpdate = true;  // Need to store game after team update is finished.
			}
		}
		else
		{
			// Middle and End also land here, so the home team is chosen whenever the half is not
			// Top.
			teamDataToUpdateAsNeeded = AppManager.Instance.ActiveGame.HomeTeam;
			bGameDataUserTeamUpdateOccurredAlreadyAtToppOfCurrentInning = AppManager.Instance.ActiveGame.HomeTeamUserDataFirstTurnUpdate;
		}
		
		// This check and the two below replace the game-side value with the user's and mark a
		// store only when the two differ. Once the first-turn sync is done, a call with nothing
		// changed stores nothing.
		if (!Gameplan.AreTwoGameplansTheSame(teamDataToUpdateAsNeeded.Gameplan, AppManager.Instance.StorageManager.UserData.Gameplan))
		{
			teamDataToUpdateAsNeeded.Gameplan = AppManager.Instance.StorageManager.UserData.Gameplan;
			bNeedToStoreGameAfterTeamUpdate = true;
		}
		
		if (!UpgradesOwned.AreTwoSetsOfUpgradeLevelsTheSame(teamDataToUpdateAsNeeded.UpgradesOwned, AppManager.Instance.StorageManager.UserData.UpgradesOwned))
		{
			teamDataToUpdateAsNeeded.UpgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
			bNeedToStoreGameAfterTeamUpdate = true;
		}
		
		// Update user progression data as needed...
		if (teamDataToUpdateAsNeeded == AppManager.Instance.ActiveGame.VisitingTeam)
		{
			if (AppManager.Instance.ActiveGame.VisitingTeamDivisionRank != AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank)
			{
				AppManager.Instance.ActiveGame.VisitingTeamDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
				bNeedToStoreGameAfterTeamUpdate = true;
			}
		}
		else
		{
			if (AppManager.Instance.ActiveGame.HomeTeamDivisionRank != AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank)
			{
				AppManager.Instance.ActiveGame.HomeTeamDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
				bNeedToStoreGameAfterTeamUpdate = true;
			}
		}
		
		if (!bGameDataUserTeamUpdateOccurredAlreadyAtToppOfCurrentInning)
		{
			// When the rosters differ, only lineup, subs and relief pitchers are copied from user
			// data, and the batting order is rebuilt against the other team's pitcher.
			if (!RosterData.AreTwoRostersOtherThanStartingPitchersTheSame(teamDataToUpdateAsNeeded.RosterData, AppManager.Instance.StorageManager.UserData.RosterData))
			{
				RosterData.CopyRosterLineupSubsAndReliefPitchers(AppManager.Instance.StorageManager.UserData.RosterData, teamDataToUpdateAsNeeded.RosterData);
				
				// Have to manually set batting order in this case, because there is no opposing pitcher.
				string strOpposingPitcher;
				// The opposing pitcher is the home team's in the top half and the visiting team's
				// otherwise, the reverse of the team being updated.
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
					strOpposingPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
				else
					strOpposingPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher(teamDataToUpdateAsNeeded, strOpposingPitcher);
			}
			
			// Franchise players are inserted into the roster this team plays with.
			// FranchisePlayersInGame is passed when the team already has that list, and null
			// otherwise.
			if (AppManager.Instance.StorageManager.UserData.DoesUserHaveActiveFranchisePlayers())
			{
				if (teamDataToUpdateAsNeeded.FranchisePlayersInGame != null)
				{
					teamDataToUpdateAsNeeded.RosterData = InsertFranchiseRosterDataPlayersIntoTeamRosterForGame(AppManager.Instance.StorageManager.UserData.FranchiseRosterData, teamDataToUpdateAsNeeded.RosterData, teamDataToUpdateAsNeeded.FranchisePlayersInGame);
				}
				else
				{
					teamDataToUpdateAsNeeded.RosterData = InsertFranchiseRosterDataPlayersIntoTeamRosterForGame(AppManager.Instance.StorageManager.UserData.FranchiseRosterData, teamDataToUpdateAsNeeded.RosterData, null);
				}

				// Need to deduct 1 game from active franchise players that are in the game that are on YOUR team only.
				bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = true;

				// Also need to recalculate team data again, because the franchise players just inserted into the roster may displace other players that are ranked higher in performance.
				string strOpposingPitcher;
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
					strOpposingPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
				else
					strOpposingPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher(teamDataToUpdateAsNeeded, strOpposingPitcher);					
			}
			
			// Marking the side as updated keeps the roster and franchise steps from running again
			// for it; the store below saves that flag with the game.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate = true;
			else
				AppManager.Instance.ActiveGame.HomeTeamUserDataFirstTurnUpdate = true;
			
			bNeedToStoreGameAfterTeamUpdate = true;
		}
		
		if (bNeedToStoreGameAfterTeamUpdate)
		{
			// The store runs at most once per call, after all changes are made.
			StoreGameSilent(true);
		}
	}
	
	/// <summary>
	/// Returns false for a completed game. With partial simulation, every top half is simulated and
	/// a bottom half only when the user asked to auto-sim a turn; without it, only the user's
	/// request counts.
	/// </summary>
	public bool ShouldHalfInningBeSimulated(int iInning, EInningHalf inningHalf)
	{
		bool bResult = false;
		
		if (!AppManager.Instance.ActiveGame.Complete)
		{
			if (AppManager.Instance.ActiveGame.SimulatePartsOfGame)
			{
				// New rule 12-3-2012 simulate parts of game always sims the top half.)
				if (inningHalf == EInningHalf.Top)
					bResult = true;
				else if (bUserWantsToAutoSimOneTurn)
					bResult = true;
			}
			else
			{
				if (bUserWantsToAutoSimOneTurn)
					bResult = true;
			}
		}
		
		return bResult;
	}
	
    // Have to cehck the upcoming half-inning because of logistical issues where things
    // need to be read or updated depending on if the game will be simmed.
    public bool SeeIfTheUpcomingHalfInningShouldBeSimulated()
    {
        bool result = false;
        
        // Top and Bottom return false; only the gaps between halves look ahead. Middle checks the
        // bottom of the same inning, and End checks the top of the next one, so the End of inning
        // 4 asks about the top of 5.
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
        {
            result = ShouldHalfInningBeSimulated(AppManager.Instance.ActiveGame.Scoreboard.Inning, EInningHalf.Bottom);
        }
        else if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
        {
            result = ShouldHalfInningBeSimulated(AppManager.Instance.ActiveGame.Scoreboard.Inning + 1, EInningHalf.Top);
        }
        
        return result;
    }
	
	/// <summary>
	/// True only when the final hit angle is at or beyond -25 or 115 and the result is not a popout
	/// or bunt popout. A Lineout at 120 gives true; a Popout at 120, or any result at 30, gives
	/// false.
	/// </summary>
	private bool IsHitAWideFoulThatWontBeCaught()
	{
		if ((baseballSim.fFinalHitAngleUsed > -25.0f && baseballSim.fFinalHitAngleUsed < 115.0f) || baseballSim.hitResult == BaseballSim.EHitResult.Popout || baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Corners are camera-relative angles above 85 or below 5; exactly 85 or 5 counts as not near a
	/// corner.
	/// </summary>
	private bool IsCameraRelativeHitAngleNearCornersOfField()
	{
		if (baseballSim.fCameraRelativeHitAngle > 85.0f || baseballSim.fCameraRelativeHitAngle < 5.0f)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Name displays stay unchanged while the state is the updated-score, end-of-inning or
	/// end-of-game state.
	/// </summary>
	public bool ShouldPlayerBatterOrPlayerPitcherNameDisplaysBeUpdated()
	{
		if (state == STATE_SHOW_UPDATED_SCORE || state == STATE_SHOW_END_OF_GAME || state == STATE_SHOW_END_OF_INNING)
			return false;
		
		return true;
	}
	
	#region Sound Effect Functions
	/// <summary>
	/// Picks at most one announcer call, always positioned at Vector3.zero. A run-count call comes
	/// first, then the double play call, then a call chosen by hit result.
	/// </summary>
	private void PlayPostPlayAnnouncerSound(BaseballSim.EHitResult hitResult, int iRunsThatScored, bool bDoublePlaySoundNeeded, int iOutsOnPlay)
	{
		Vector3 vUsePosIn3DSpaceOfAnnouncer = Vector3.zero;

		// GroundOutRunnersAdvance and HomeRunWeak skip the run-count call. A weak home run that scores runs
		// falls through to the home run or grand slam call below. The double play call plays only
		// when no run-count branch was taken.
		if (iRunsThatScored > 0 && hitResult != BaseballSim.EHitResult.GroundOutRunnersAdvance && hitResult != BaseballSim.EHitResult.HomeRunWeak)
		{
			// Only 1, 2 or 3 runs have a run-count call. With 4 runs this branch plays nothing,
			// and the switch below is not reached.
			if (iRunsThatScored == 1)
			{
				soundManager.PlayAnnouncerOneRunScores(vUsePosIn3DSpaceOfAnnouncer);
			}
			else if (iRunsThatScored == 2)
			{
				soundManager.PlayAnnouncerTwoRunsScore(vUsePosIn3DSpaceOfAnnouncer);
			}
			else if (iRunsThatScored == 3)
			{
				soundManager.PlayAnnouncerThreeRunsScore(vUsePosIn3DSpaceOfAnnouncer);
			}
		}
		else if (bDoublePlaySoundNeeded)
		{
			soundManager.PlayAnnouncerDoublePlay(vUsePosIn3DSpaceOfAnnouncer);
		}
		else
		{
			// Results not listed, plain fly outs and ground outs among them, play no call.
			switch(hitResult)
			{
			case BaseballSim.EHitResult.HomeRun:
			case BaseballSim.EHitResult.HomeRunWeak:
				if (iRunsThatScored == 4)
					soundManager.PlayAnnouncerGrandSlam(vUsePosIn3DSpaceOfAnnouncer);
				else
					soundManager.PlayAnnouncerHomeRun(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.Triple:
				soundManager.PlayAnnouncerTriple(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.DoubleRunnersScore:
			case BaseballSim.EHitResult.Double:
			case BaseballSim.EHitResult.DoubleRunnersTwoBases:
				soundManager.PlayAnnouncerDouble(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.SingleRunnersTwoBases:
			case BaseballSim.EHitResult.Single:
			case BaseballSim.EHitResult.SingleRunnersOneBase:
			case BaseballSim.EHitResult.SingleOnBunt:
			case BaseballSim.EHitResult.InfieldSingle:
			case BaseballSim.EHitResult.InfieldSingleInHole:
				soundManager.PlayAnnouncerSingle(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
			case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
			case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
			case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
			case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
			case BaseballSim.EHitResult.SingleAndError:
				soundManager.PlayAnnouncerError(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
				// A line out with extra outs gets a call only when the play made more than one
				// out.
				if (iOutsOnPlay > 1)
					soundManager.PlayAnnouncerWhatAPlay(vUsePosIn3DSpaceOfAnnouncer);
				break;
			case BaseballSim.EHitResult.BuntPopout:
			case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
			case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
				soundManager.PlayAnnouncerOhMy(vUsePosIn3DSpaceOfAnnouncer, false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Plays at most one crowd reaction clip, then always retargets the background crowd volume.
	/// The target starts at half the pre-play volume, and many branches replace it with the clip
	/// volume.
	/// </summary>
	private void PlayPostPlayCrowdSoundsAndAdjustVolume(BaseballSim.EHitResult hitResult, int iRunsThatScored, int iOutsOnPlay)
	{
		float fProposedNewVolume = ComputePrePlayCrowdVolume() * 0.5f;
		float fCurrentVolume = soundManager.CrowdCurrentVolume();
		bool bTransitionVolumeFast = false;
		
		// Run cheers need fewer than two outs on the play. GroundOutRunnersAdvance and HomeRunWeak
		// are kept out even when runs score and go to the switch below. Four runs match no branch
		// here and keep the default target.
		if (iRunsThatScored > 0 && hitResult != BaseballSim.EHitResult.GroundOutRunnersAdvance && hitResult != BaseballSim.EHitResult.HomeRunWeak && iOutsOnPlay < 2)
		{
			if (iRunsThatScored == 1)
			{
				// 11-25-2012 - Set volume no matter what for cheer, to 0.6f if needed.
				float crowdVolume;
				// One or two runs cheer at the current volume with a floor of 0.6: a current
				// volume of 0.4 plays at 0.6, and 0.8 stays 0.8.
				if (fCurrentVolume < 0.6f)
					crowdVolume = 0.6f;
				else
					crowdVolume = fCurrentVolume;
				
				fProposedNewVolume = crowdVolume;
				soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.1f, crowdVolume);
			}
			else if (iRunsThatScored == 2)
			{
				// 11-25-2012 - Set volume no matter what for cheer, to 0.6f if needed.
				float crowdVolume;
				if (fCurrentVolume < 0.6f)
					crowdVolume = 0.6f;
				else
					crowdVolume = fCurrentVolume;
				fProposedNewVolume = crowdVolume;
				soundManager.PlayAudioSource(AudioCrowdMediumCheer, 0.1f, crowdVolume);
			}
			else if (iRunsThatScored == 3)
			{
				// 11-25-2012 - Set volume no matter what for cheer, to 1.0f if needed.
				float crowdVolume = 1.0f;
				// Three runs always cheer at full volume.
				fProposedNewVolume = crowdVolume;
				soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, crowdVolume);
			}
		}
		else
		{
			// Reached when no run cheer applies; a play with more than one out boos at the current
			// volume, with a floor of 0.6.
			if (iOutsOnPlay > 1)
			{
				// 11-25-2012 - Set volume no matter what for boo, to 0.6f if needed
				float crowdVolume;
				if (fCurrentVolume < 0.6f)
					crowdVolume = 0.6f;
				else
					crowdVolume = fCurrentVolume;
				fProposedNewVolume = crowdVolume;
				soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, crowdVolume);
			}
			else
			{
				switch(hitResult)
				{
				case BaseballSim.EHitResult.HomeRun:
				case BaseballSim.EHitResult.HomeRunWeak:
				case BaseballSim.EHitResult.Triple:
					// The floor here is 0.85, and bTransitionVolumeFast makes the background
					// follow quickly. crowdVolume is declared in this section but is in scope for
					// the whole switch, and each later section assigns it before use.
					float crowdVolume;
					// 11-25-2012 - Set volume no matter what for cheer, to 0.75f if needed.
					if (fCurrentVolume < 0.85f)
						crowdVolume = 0.85f;
					else
						crowdVolume = fCurrentVolume;
					
					fProposedNewVolume = crowdVolume;
					bTransitionVolumeFast = true;
					soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, crowdVolume);
					break;
				case BaseballSim.EHitResult.DoubleRunnersScore:
				case BaseballSim.EHitResult.Double:
				case BaseballSim.EHitResult.DoubleRunnersTwoBases:
				case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
				case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
				case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
				case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
				case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
				case BaseballSim.EHitResult.SafeGoingForExtraBase:
				case BaseballSim.EHitResult.SafeOnSteal:
				case BaseballSim.EHitResult.SingleOnBunt:
				case BaseballSim.EHitResult.InfieldSingle:
				case BaseballSim.EHitResult.InfieldSingleInHole:
				case BaseballSim.EHitResult.SingleAndError:
					// 11-25-2012 - Set volume no matter what for cheer, to 0.5f if needed.
					if (fCurrentVolume < 0.75f)
						crowdVolume = 0.5f;
					else
						crowdVolume = fCurrentVolume * 0.6f;
					
					// The lines above give 0.5 when the current volume is under 0.75, else 60
					// percent of it: a current volume of 0.6 gives 0.5, and 0.9 gives 0.54.
					fProposedNewVolume = crowdVolume;
					float fTimeToWait = 0.1f;
					// Safe on an extra base or a steal waits 0.5 instead of 0.1 before the cheer.
					if (hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || hitResult == BaseballSim.EHitResult.SafeOnSteal)
						fTimeToWait += 0.4f;
					soundManager.PlayAudioSource(AudioCrowdMediumCheer, fTimeToWait, crowdVolume);
					break;
				case BaseballSim.EHitResult.SingleRunnersTwoBases:
					// Cheers only when ManOnBase(3) is true, with no delay and a floor of 0.5.
					if (AppManager.Instance.ActiveGame.ManOnBase(3))
					{
						// 11-25-2012 - Set volume no matter what for cheer, to 0.5f if needed.
						if (fCurrentVolume < 0.5f)
							crowdVolume = 0.5f;
						else
							crowdVolume = fCurrentVolume;

						fProposedNewVolume = crowdVolume;
						soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.0f, crowdVolume);
					}
					break;
				case BaseballSim.EHitResult.GroundOutRunnersAdvance:
					// Cheers only when ManOnBase(3) is true and the scoreboard shows exactly one
					// out, delayed by END_OF_PLAY_PRE_CAMERA_CUT_TIME, with a floor of 0.35.
					if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
					{
						// 11-25-2012 - Set volume no matter what for cheer, to 0.35f if needed.
						if (fCurrentVolume < 0.35f)
							crowdVolume = 0.35f;
						else
							crowdVolume = fCurrentVolume;
						
						fProposedNewVolume = crowdVolume;
						soundManager.PlayAudioSource(AudioCrowdSmallCheer, END_OF_PLAY_PRE_CAMERA_CUT_TIME, crowdVolume);
					}
					break;
				case BaseballSim.EHitResult.FlyOutAllRunnersTag:
					// Cheers only with fewer than three outs on the scoreboard and a man on base 2
					// or 3, with a floor of 0.35.
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
					{
						if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
						{
							// 11-25-2012 - Set volume no matter what for cheer, to 0.35f if needed.
							if (fCurrentVolume < 0.35f)
								crowdVolume = 0.35f;
							else
								crowdVolume = fCurrentVolume;

							fProposedNewVolume = crowdVolume;
							soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.0f, crowdVolume);
						}
					}
					break;
				case BaseballSim.EHitResult.WildPitch:
				case BaseballSim.EHitResult.PassedBall:
					// 11-25-2012 - Set volume no matter what for cheer, to 0.2f if needed.
					if (fCurrentVolume < 0.5f)
						crowdVolume = 0.2f;
					else
						crowdVolume = fCurrentVolume * 0.25f;
					
					// The lines above give 0.2 when the current volume is under 0.5, else a
					// quarter of it: a current volume of 0.8 gives 0.2, and 0.6 gives 0.15.
					fProposedNewVolume = crowdVolume;
					soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.1f, crowdVolume);
					break;
				case BaseballSim.EHitResult.BuntPopout:
				case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
				case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
				case BaseballSim.EHitResult.OutOnPickoff:
					// 11-25-2012 - Set volume no matter what for cheer, to 0.75f if needed.
					if (fCurrentVolume < 0.75f)
						crowdVolume = 0.75f;
					else
						crowdVolume = fCurrentVolume;
					
					// The boo has a floor of 0.75 but is not copied to fProposedNewVolume, so the
					// background still moves to half the pre-play volume.
					soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, crowdVolume);
					break;
				case BaseballSim.EHitResult.OutGoingForExtraBase:
				case BaseballSim.EHitResult.OutOnSteal:
					// 11-25-2012 - Set volume no matter what for cheer, to 0.5f if needed.
					if (fCurrentVolume < 0.5f)
						crowdVolume = 0.5f;
					else
						crowdVolume = fCurrentVolume;
					
					// Same as the boo above: the groan has a floor of 0.5, and the background
					// target keeps its default.
					soundManager.PlayAudioSource(AudioCrowdGroan, 0.1f, crowdVolume);
					break;
				}
			}
		}
		
		// Runs on every path, including results with no clip, so the background always heads to
		// the chosen target.
		soundManager.SetBackgroundCrowdVolumeGradual(fProposedNewVolume, bTransitionVolumeFast);
	}
	
	/// <summary>
	/// Groans when a hit starts heading foul. Angles below -12 or above 102 get nothing unless
	/// bunting. Otherwise the current volume is doubled inside -2 to 92 or when bunting, multiplied
	/// by 1.3 inside -5 to 95, and halved beyond that. A current volume of 0.4 gives 0.52 at an
	/// angle of 93 and 0.2 at 100.
	/// </summary>
	private void HaveCrowdReactToInitialHitResultGoingFoul(BaseballSim.EHitResult hitResult, float fHitAngle)
	{
		float fCrowdCurrentVolume = soundManager.CrowdCurrentVolume();
		
		if (fHitAngle < -12.0f || fHitAngle > 102.0f)  // Most are caught above 100, but some will slip by and hit the wall or nearly reach the wall, also gives a little leeway for below 0.
		{
			if (!isBunting)  // Special case: Bunt ball this way happens all the time, so code below will handle it.
				return;
		}
		
		if ((fHitAngle > -2.0f && fHitAngle < 92.0f) || isBunting)
		{
			fCrowdCurrentVolume *= 2.0f;
		}
		else if (fHitAngle > -5.0f && fHitAngle < 95.0f)
		{
			fCrowdCurrentVolume *= 1.3f;
		}
		else
		{
			fCrowdCurrentVolume *= 0.5f;
		}
		
		// Bunts always groan; otherwise only the listed results do, and results not listed stay
		// silent.
		if (isBunting)
		{
			soundManager.PlayAudioSource(AudioCrowdGroan, 0.05f, fCrowdCurrentVolume);
		}
		else
		{
			switch(hitResult)
			{
			case BaseballSim.EHitResult.HomeRun:
			case BaseballSim.EHitResult.HomeRunWeak:
			case BaseballSim.EHitResult.Triple:
			case BaseballSim.EHitResult.DoubleRunnersScore:
			case BaseballSim.EHitResult.Double:
			case BaseballSim.EHitResult.DoubleRunnersTwoBases:
			case BaseballSim.EHitResult.SingleRunnersTwoBases:
			case BaseballSim.EHitResult.Single:
			case BaseballSim.EHitResult.SingleRunnersOneBase:
			case BaseballSim.EHitResult.Popout:
			case BaseballSim.EHitResult.Lineout:
			case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
			case BaseballSim.EHitResult.FlyOutAllRunnersTag:
			case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
			case BaseballSim.EHitResult.FlyOut:
			case BaseballSim.EHitResult.FlyOutRunnersHold:
			case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
			case BaseballSim.EHitResult.SingleAndError:
				soundManager.PlayAudioSource(AudioCrowdGroan, 0.05f, fCrowdCurrentVolume);
				break;
			}
		}
	}
	
	/// <summary>
	/// Plays the umpire's call when the ball arrives at base iBase. Line outs with extra outs,
	/// double-play and runners-advance grounders, and sacrifice bunts always call out. A
	/// fielder's-choice grounder with fewer than two outs and a man on first calls out at base 2,
	/// safe at base 1, and nothing at other bases; otherwise it calls out. Other results make no
	/// call.
	/// </summary>
	private void PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(int iBase)
	{
		bool bCallOut = false;
		bool bCallSafe = false;
		switch(baseballSim.hitResult)
		{
		case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
			bCallOut = true;
			break;
		case BaseballSim.EHitResult.GroundOutPossibleDP:
		case BaseballSim.EHitResult.GroundOutRunnersAdvance:
		case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
			bCallOut = true;
			break;
		case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase(1))  // If it's second out and the bases load, ignore the runner out at second and play normal out call.
			{
				if (iBase == 2)
				{
					bCallOut = true;
				}
				else if (iBase == 1)
				{
					bCallSafe = true;
				}
			}
			else
			{
				bCallOut = true;
			}
			break;
		}
		
		if (bCallSafe == true)
		{
			soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
		}
		else if (bCallOut == true)
		{
			soundManager.PlayUmpOutAfterBriefDelay(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Crowd counterpart of the umpire call above, using the same result and base cases. At most
	/// one flag is set, so at most one clip plays, after fDelayTime.
	/// </summary>
	private void PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(int iBase)
	{
		float fVolume = 0.0f;
		bool bPlayGroanOnOut = false;
		bool bPlayBooOnOut = false;
		bool bPlayCheerOnSafe = false;
		bool bPlayWhoaOnEquivocal = false;
		float fDelayTime = 0.05f;
		switch(baseballSim.hitResult)
		{
		// A line out with extra outs boos at full volume, whatever the current level.
		case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
			bPlayBooOnOut = true;
			fVolume = 1.0f;
			break;
		case BaseballSim.EHitResult.GroundOutPossibleDP:
		case BaseballSim.EHitResult.GroundOutRunnersAdvance:
			bPlayGroanOnOut = true;
			fVolume = soundManager.CrowdCurrentVolume() * 0.5f;
			break;
		case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
			bPlayCheerOnSafe = true;
			fVolume = soundManager.CrowdCurrentVolume();
			break;
		case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase(1))  // If it's second out and the bases load, ignore the runner out at second and play normal out call.
			{
				if (iBase == 2)
				{
					bPlayGroanOnOut = true;
					fVolume = soundManager.CrowdCurrentVolume();
				}
				else if (iBase == 1)
				{
					// At base 1, Random.Range over 0 to 1 gives a cheer about three times in four
					// and a surprised reaction otherwise, at half the current volume and with a
					// longer 0.4 delay.
					float fGroanOrCheerOrWhatOnBases = UnityEngine.Random.Range(0.0f, 1.0f);
					fVolume = soundManager.CrowdCurrentVolume() * 0.5f;
					if (fGroanOrCheerOrWhatOnBases < 0.75f)
						bPlayCheerOnSafe = true;
					else
						bPlayWhoaOnEquivocal = true;
					fDelayTime = 0.40f;
				}
			}
			else
			{
				bPlayGroanOnOut = true;
				fVolume = soundManager.CrowdCurrentVolume();
			}
			break;
		}
		
		if (bPlayGroanOnOut == true)
		{
			soundManager.PlayAudioSource(AudioCrowdGroan, fDelayTime, fVolume);
		}
		else if (bPlayBooOnOut == true)
		{
			soundManager.PlayAudioSource(AudioCrowdBoo, fDelayTime, fVolume);
		}
		else if (bPlayCheerOnSafe == true)
		{
			soundManager.PlayAudioSource(AudioCrowdSmallCheer, fDelayTime, fVolume);
		}
		else if (bPlayWhoaOnEquivocal == true)
		{
			soundManager.PlayAudioSource(AudioCrowdSurprise, fDelayTime, fVolume);
		}
	}
	
	/// <summary>
	/// Plays a surprised crowd reaction 0.25 after the error. The wild pitch or passed ball case
	/// raises the clip volume by 0.25 and leaves the background alone. Other errors push the
	/// background quickly to twice the clip volume: a current volume of 0.3 plays at 0.3 and
	/// targets 0.6.
	/// </summary>
	private void HaveCrowdReactToError(bool bSpecialCaseForWildPitchOrPassedBall = false)
	{
		float fVolume = soundManager.CrowdCurrentVolume();
		if (bSpecialCaseForWildPitchOrPassedBall)
		{
			fVolume += 0.25f;
		}
		
		soundManager.PlayAudioSource(AudioCrowdSurprise, 0.25f, fVolume);
		
		if (!bSpecialCaseForWildPitchOrPassedBall)
			soundManager.SetBackgroundCrowdVolumeGradual(fVolume * 2.0f, true);
	}
	#endregion
}
