using System;
using UnityEngine;
using Zenmetor.Localization;

public partial class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Per-frame state machine. Each case checks its conditions and calls SetState. The two checks
	/// after the switch run every frame, whatever the state.
	/// </summary>
	private void Update()
	{
		// While loading, nothing runs, not even the run-scored message and camera checks at the
		// end.
		if(isLoading)
			return;
		
		BaseStorageManager sm = AppManager.Instance.StorageManager;

		{
			// This does not return, so the state switch below still runs on a frame with a network
			// problem.
			if (sm.State == StorageManagerState.NetworkProblem)
			{
				NetworkPopupsManager.Instance.ShowNetworkRetry(OnNetworkRetry);
				AppManager.Instance.StorageManager.Stop();
				if (AllowPause())
				{
					HUDController.Instance.ShowPauseDialog(OnPauseDialogDismissed);
				}
			}

			switch (state)
			{
				/////////////////////
				case 2:
			
					// how soon after ball contact should we play the ball "hit" animation?
					if (this.fieldingManager.Ball.CurrentTime() > this.hitBallTime)
						this.fieldingManager.Batter.OnBallContact();
	
					// see if we should backaway from different pitches...
					if (!isHitByPitch && !didSwing && !didBackAway)
					{
						// Either coordinate under 25 counts as the ball being near the plate.
						// didBackAway limits the back-away to one per pitch.
						if (this.fieldingManager.Ball.transform.position.x < 25f ||
							this.fieldingManager.Ball.transform.position.z < 25f)
						{
							if (this.fieldingManager.Pitcher.currentVerticalTarget == EVerticalTarget.High ||
							    this.fieldingManager.Pitcher.currentVerticalTarget == EVerticalTarget.VeryHigh)
							{
								if (this.fieldingManager.Batter.Handedness == EHandedness.Right && this.fieldingManager.Pitcher.currentHorizontalTarget == EHorizontalTarget.Left)
								{
									didBackAway = true;
									// backaway right...
									this.fieldingManager.Batter.CrossfadeAnimation("Base.BackAwayRightStart", 0.2f);
									soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume());
								}
								else if (this.fieldingManager.Batter.Handedness == EHandedness.Left && this.fieldingManager.Pitcher.currentHorizontalTarget == EHorizontalTarget.FarRight)
								{
									didBackAway = true;
									// backaway left...
									this.fieldingManager.Batter.CrossfadeAnimation("Base.BackAwayLeftStart", 0.2f);
									soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume());
								}
							}
						}
					}
			
					// process hit by pitch...
					if (!didHitByPitch && isHitByPitch)
					{
						if (this.fieldingManager.Ball.transform.position.x < 25f ||
						    this.fieldingManager.Ball.transform.position.z < 25f)
						{
							didHitByPitch = true;
							this.fieldingManager.Batter.HitByPitch();
						}
					}
					if (didHitByPitch)
					{
						// move on once the ball reaches the plate...
						if (this.fieldingManager.Ball.transform.position.x < 1f ||
						    this.fieldingManager.Ball.transform.position.z < 1f)
						{
							baseballSim.ForceHitResultToHitByPitch();

							Vector3 hitDirection;
							float hitAngle;
							// The direction and angle passed here are fixed for hit-by-pitch. The
							// returned direction and angle are not used afterwards.
							baseballSim.DetermineHitBallPhysicsFromHitResultThenLaunchBall(this.fieldingManager.Ball.CurrentPosition(), new Vector3(1f, 0f, 1f), 45.0f, out hitDirection, out hitAngle);
							
							// delay the hit-by-pitch advance after pitch...
							if (this.fieldingManager.Batter.Handedness == EHandedness.Right)
							{
								// Both handedness branches give the same 2.0 s delay.
								hitByPitchTime = 2.0f;
							}
							else
							{
								hitByPitchTime = 2.0f;
							}
							
							// Runners start 0.6 s before the wait state expires. With 2.0 that is
							// 1.4 s after the ball reaches the plate.
							this.fieldingManager.StartBaserunnersAfterWalk(true, hitByPitchTime - 0.6f);
							soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
							soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, soundManager.CrowdCurrentVolume());

							SetState(GameplayManager.STATE_HIT_BY_PITCH_WAIT);
						}
					}
					
					// if ball is live, then switch to normal ball fielding onward play...
					if (didHit && this.fieldingManager.Ball.CurrentTime() > this.hitBallTime)
						SetState(3);
				
					// if ball goes foul, switch to immediate end of play...
					if (this.fieldingManager.Ball.transform.position.x < -25.0f ||
					    this.fieldingManager.Ball.transform.position.z < -25.0f)
					{
						// Contact is forced here because the ball can pass -25 before the
						// hitBallTime check above has played it.
						this.fieldingManager.Batter.OnBallContact();			
						SetState(9);
					}
				break;
				/////////////////////
				case 0:
					// Pre-pitch countdown. The pitch is thrown when prePitchTime drops below 0,
					// after the optional practice swing and plate tap.
					prePitchTime -= Time.deltaTime;

					practiceSwingDelay -= Time.deltaTime;

					if (practiceSwingPending && practiceSwingDelay <= 0.375f)
					{
						// Keeps at least a full practice swing before the pitch. A practice swing
						// starting with 0.2 s left raises the countdown to
						// PRACTICE_SWING_DURATION.
						if (prePitchTime < PRACTICE_SWING_DURATION)
						{
							prePitchTime = PRACTICE_SWING_DURATION;
						}
						fieldingManager.MakeBatterPracticeSwing();
						practiceSwingDelay = PRACTICE_SWING_DURATION;
						practiceSwingPending = false;
						tapHomePlatePending = true;
					}
					
					if (prePitchTime < 0.375f)
					{
						practiceSwingEnabled = false;
						if (tapHomePlatePending)
						{
							fieldingManager.MakeBatterTapAfterPractice();
							tapHomePlatePending = false;
							// The tap restarts the countdown at TAP_HOME_DURATION. Clearing
							// tapHomePlatePending means a second drop below 0.375 only lets the
							// pitch proceed.
							prePitchTime = TAP_HOME_DURATION;
						}
					}
					
					if (prePitchTime < 0f)
					{
						StartThrowPitch();
					}
				break;
				/////////////////////
				case 46:
					timeRemainingTilPitcherReleasesPitch -= Time.deltaTime;
					
					if (IsStealing)
					{
						// if release the ball, then see if we need to eg. advance runners...
						if (timeRemainingTilPitcherReleasesPitch+Time.deltaTime > HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME &&
						    timeRemainingTilPitcherReleasesPitch <= HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME)
						{
							// The first argument is true only for SafeOnSteal. The second is true
							// for SafeOnSteal or OutOnPickoff.
							fieldingManager.StartBaserunnerOnSteal(baseballSim.hitResult == BaseballSim.EHitResult.SafeOnSteal,
							                                       baseballSim.hitResult == BaseballSim.EHitResult.SafeOnSteal || baseballSim.hitResult == BaseballSim.EHitResult.OutOnPickoff);

							// announcer calls the runner going...
							soundManager.PlayAnnouncerTheRunnerGoesAfterBriefDelay(Vector3.zero);

							// also try to force the crowd volume up to give the sense of more excitement...
							float currVol = soundManager.CrowdCurrentVolume();
							// The crowd volume rises by 0.4 above its current level, applied
							// gradually.
							float finalVolume = currVol + 0.4f;
							soundManager.SetBackgroundCrowdVolumeGradual(finalVolume, true);
						}
					}
					else
					{
						// 3-2 forced baserunner...
						if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 &&
						    (AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 &&
						 	AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2))
						{
							// Called on every frame in this state while the count is 3-2 with 2
							// outs, not just once.
							fieldingManager.StartForcedBaserunnersRunningOnPitchWhen3And2With2Outs();
						}
					}
				break;
				/////////////////////
				case 8:
					// State 8 lasts exactly one frame before returning to the pre-pitch state.
					SetState(0);
				break;
				/////////////////////
				case 3:	// every frame until ball lands...
					// Priority is fielded or caught, then errored, then landed. Each flag is
					// cleared when it is consumed, so it acts once.
					if (bBallFieldedOrCaught)	// if ball fielded... play ending for catch, dive, catch...
					{
						bBallFieldedOrCaught = false;
						SetState(GameplayManager.STATE_HIT_CAUGHT_ON_FLY);
					}
					else if (bBallErrored)	// if ball errored...
					{
						bBallErrored = false;
						SetState(GameplayManager.STATE_REACT_TO_FLY_BALL_ERROR);
					}
					else if (this.fieldingManager.Ball.HasLanded()) // Else if ball has landed, then simply determine HitResult and go to the result state...
					{
						// Wall-fair balls skip both override checks and keep the current hit
						// result.
						if (this.fieldingManager.Ball.Status == BallStatus.WallFair)
						{
						}
						else if (!this.fieldingManager.Ball.IsLandingPositionFair())	// see if foul overrides should be considered...
						{
							if (!baseballSim.ShouldWeOverrideAFoulLandingSpotOnAGrounder(this.fieldingManager.Ball))
							{
								HaveCrowdReactToInitialHitResultGoingFoul(baseballSim.hitResult, baseballSim.fFinalHitAngleUsed);
								
								// Set for every landing kept as foul here. Case 4 reads it and
								// clears it to stop all fielders. A fair landing overridden to
								// foul below does not set it.
								bPreFoulHitResultWasAPopup = true;
								baseballSim.ForceHitResultToFoul();
								// update stored result if cloud data was written before hit result was decided
								if (AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul)
									StoreGameHitResult();
							}
						}
						else	// ball landed in fair territory...
						{
							// A fair grounder landing can still be turned into a foul. The stored
							// result is rewritten only if it was saved before the result was
							// decided and is not already Foul.
							if(baseballSim.ShouldWeOverrideAFairLandingSpotOnAGrounder(this.fieldingManager.Ball))	// overrides to test...
							{
								// either oscillating ball, or probably due to poor initial no-bounce grounder contact point...
								baseballSim.ForceHitResultToFoul();
								// update stored result if cloud data was written before hit result was decided
								if (AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul)
									StoreGameHitResult();
							}
						}
						
						SetState(4);
					}
				break;
				/////////////////////
				case 4:	// play to conclude the batted ball execution - do this before running to first once we hit the ball
					// for a home run, go to a normalized ball tracking camera...
					if (this.fieldingManager.Ball.Status == BallStatus.HomeRun ||
					    this.fieldingManager.Ball.Status == BallStatus.HomeRunDouble ||
					    this.fieldingManager.Ball.Status == BallStatus.OverWallFoul ||
					    this.fieldingManager.Ball.Status == BallStatus.WallFoul)
					{
						// These checks are not exclusive. The foul, fielded or errored, and
						// home-run branches below can all call SetState in the same frame, in that
						// order.
						cameraManager.SwitchToFreezeMode();
					}
					else if (this.fieldingManager.Ball.Status == BallStatus.WallFair)
					{
						if (IsCameraRelativeHitAngleNearCornersOfField())
							cameraManager.SwitchToFreezeButRotateToKeepBallOnScreen();
						else
							cameraManager.SwitchToFreezeMode();
					}
					
					// if the hit went foul, end the play...
					if (baseballSim.hitResult == BaseballSim.EHitResult.Foul)
					{
						if (bPreFoulHitResultWasAPopup)
						{
							fieldingManager.StopAllFieldersImmediately();
							bPreFoulHitResultWasAPopup = false;
						}
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					
					// note major difference in behavior for players who fields the baseball or the ball goes foul...
					if (bBallFieldedOrCaught)
					{
						bBallFieldedOrCaught = false;
						// Fielder indices below 6 go to the infield-fielded state (25); 6 and
						// above go to the outfield state.
						if (iFieldingPlayerWithBall < 6)
						{
							SetState(25);
						}
						else
						{
							SetState(GameplayManager.STATE_HIT_FIELDED_IN_OUTFIELD);
						}
					}
					else if (bBallErrored)
					{
						bBallErrored = false;
						SetState(GameplayManager.STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR);
					}
					
					// on a home run, move the infielders out of the runners' paths and end the play...
					if (baseballSim.hitResult == BaseballSim.EHitResult.HomeRun ||
					    baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak)
					{
						fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_HIT_CAUGHT_ON_FLY:
					if (baseballSim.IsPlayOverBallCaughtOnFly() == true)
					{
						// if the ball gets tossed back in, freeze the camera...
						if (fieldingManager.TossBallInFromOutfieldIfApprpriateAfterDelay(iFieldingPlayerWithBall) == true)
						{
							cameraManager.SwitchToFreezeMode();
							bCameraTrackingRunner = false;
							iIndexRunnerCameraTracking = 0;
						}

						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver())	// if play isn't over, but a runner must complete...
					{
						// goto the compelte state...
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else	// if play is going to continue, in any case head to fielding state...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_REACT_TO_FLY_BALL_ERROR:
				// Both error states last one frame. Run-scored messages can still fire during that
				// frame, since both appear in the list below.
				case GameplayManager.STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR:
					SetState(GameplayManager.STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED);
				break;
				/////////////////////
				case GameplayManager.STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED:
					// If the play is neither over nor waiting on a runner, the flag is cleared and
					// this state keeps waiting for the next fielding event.
					if (bBallFieldedOrCaught)
					{
						bBallFieldedOrCaught = false;
						
						if (this.baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError)
						{
							if (this.baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp)
								fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, iFieldingPlayerWithBall);
							else
								fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
						}
						
						if (baseballSim.IsPlayOverErroredBallRetrieved() == true)
						{
							SetState(GameplayManager.STATE_END_OF_PLAY);
						}
						else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
						{
							SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
						}
					}
				break;
				/////////////////////
				case GameplayManager.STATE_HIT_FIELDED_IN_OUTFIELD:
					if (baseballSim.IsPlayOverHitFieldedInOutfield() == true)
					{
						// A plain Single clears the infielders only when first and second are both
						// empty.
						if (this.baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases ||
						    (this.baseballSim.hitResult == BaseballSim.EHitResult.Single &&
						     !AppManager.Instance.ActiveGame.ManOnBase(1) &&
						     !AppManager.Instance.ActiveGame.ManOnBase(2)))
						{
							fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
						}
						
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
					{
						if (this.baseballSim.hitResult == BaseballSim.EHitResult.Triple ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases ||
						    (this.baseballSim.hitResult == BaseballSim.EHitResult.Double && !AppManager.Instance.ActiveGame.ManOnBase(1)) ||
						    this.baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases)
						{
							fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
						}
						
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case 25:
					if (baseballSim.IsPlayOverHitFieldedInInfield() == true)
					{
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					else if (bFielderTouchingBaseWithBall == true)	// see if the ball has reached base...
					{
						bFielderTouchingBaseWithBall = false;
						
						// Bases 1 to 3 map to their own states. Any other value, including 0, is
						// treated as home.
						if (iBaseTouchedByFielder == 1)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_FIRST_BASE);
						}
						else if (iBaseTouchedByFielder == 2)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_SECOND_BASE);
						}
						else if ( iBaseTouchedByFielder == 3)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_THIRD_BASE);
						}
						else 	// otherwise go home/plate...
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_HOME);
						}
					}
					else	// haven't reached base - wait for the next fielding play...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case 36:
					preCutToBaseTime -= Time.deltaTime;
					if (preCutToBaseTime <= 0.0f)
					{
						cameraManager.SwitchToBaseCloseup(1);
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE:
					if (bFielderTouchingBaseWithBall)	// see if the ball has reached base...
					{
						bFielderTouchingBaseWithBall = false;

						if (iBaseTouchedByFielder == 1)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_FIRST_BASE);
						}
						else if (iBaseTouchedByFielder == 2)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_SECOND_BASE);
						}
						else if ( iBaseTouchedByFielder == 3)
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_THIRD_BASE);
						}
						else 	// otherwise go home/plate...
						{
							SetState(GameplayManager.STATE_FIELDED_BALL_AT_HOME);
						}
					}
					// break out of waiting if the ball was errored...
					else if (bBallErrored == true)
					{
						bBallErrored = false;

						SetState(GameplayManager.STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE:	// on this state a batter or other runner is definitely moving while main ball tossing moves on...
					// consider the needed in-play camera cut to the runner...
					if (bNeedInPlayCameraCutToRunner == true)
					{
						inPlayCameraCutToRunnerTime -= Time.deltaTime;
						if (inPlayCameraCutToRunnerTime <= 0.0f)
						{
							// && binds tighter than ||, so this reads (not stealing and not a
							// pickoff) or a balk on a pickoff. A balk therefore gets a
							// runner-follow camera even during a pickoff, while other steals and
							// pickoffs get a base close-up.
							if (isStealing == false && isPickoff == false || baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff)
							{
								// Index 0 is the batter. Any value other than 0, 1 or 2 follows
								// the third-base runner and records index 3.
								if (iKeyRunnerCameraShouldFollow == 0)
								{
									cameraManager.FollowPlayer(fieldingManager.Batter);
									bCameraTrackingRunner = true;
									iIndexRunnerCameraTracking = 0;
								}
								else if (iKeyRunnerCameraShouldFollow == 1)
								{
									cameraManager.FollowPlayer(fieldingManager.FirstBaseRunner);
									bCameraTrackingRunner = true;
									iIndexRunnerCameraTracking = 1;
								}
								else if (iKeyRunnerCameraShouldFollow == 2)
								{
									cameraManager.FollowPlayer(fieldingManager.SecondBaseRunner);
									bCameraTrackingRunner = true;
									iIndexRunnerCameraTracking = 2;
								}
								else
								{
									cameraManager.FollowPlayer(fieldingManager.ThirdBaseRunner);
									bCameraTrackingRunner = true;
									iIndexRunnerCameraTracking = 3;
								}
							}
							else
							{
								iIndexRunnerCameraTracking = iKeyRunnerCameraShouldFollow;
								
								// A runner tracked from index 2 gets the third-base close-up.
								// Every other index gets second base.
								if (iIndexRunnerCameraTracking == 2)
								{
									cameraManager.SwitchToBaseCloseup(3);
								}
								else
								{
									cameraManager.SwitchToBaseCloseup(2);
								}
							}
							
							// The cut happens once. Because this is an else-if, the safe/out check
							// waits until the next frame.
							bNeedInPlayCameraCutToRunner = false;
							inPlayCameraCutToRunnerTime = 0.0f;
						}
					}
					// move beyond wait state when runner is safe/out...
					else if ((iIndexRunnerCameraTracking == 0 && fieldingManager.Batter.IsImportant == false) ||
				        	 (iIndexRunnerCameraTracking == 1 && fieldingManager.FirstBaseRunner.IsImportant == false) ||
				        	 (iIndexRunnerCameraTracking == 2 && fieldingManager.SecondBaseRunner.IsImportant == false) ||
					         (iIndexRunnerCameraTracking == 3 && fieldingManager.ThirdBaseRunner.IsImportant == false))
					{
						// note there's an issue with runners of other bases visible in tag-out cameras - keep camera on batter on tags...
						if (baseballSim.WasPlayJustATagOut() == true &&
						    cameraManager.state != CameraManager.State.Freeze &&
						    baseballSim.hitResult != BaseballSim.EHitResult.OutGoingForExtraBase)
						{
							// The freeze is skipped when the camera is already frozen and on
							// OutGoingForExtraBase.
							cameraManager.SwitchToFreezeMode();
							bCameraTrackingRunner = false;
							iIndexRunnerCameraTracking = 0;
						}
						
						// delay runner-complete if there's a close play going...
						if (bDelayRunnerCompleteToEndOfPlayDueToClosePlay == true)
						{
							// The timer only counts down while at least one full frame remains.
							// Otherwise it is cleared, and the play ends on the following frame.
							// Example: 0.05 with deltaTime 0.033 leaves 0.017; the next frame
							// clears it, and the frame after that reaches END_OF_PLAY.
							if (fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay >= Time.deltaTime)
							{
								fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay -= Time.deltaTime;
							}
							else
							{
								bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;
								fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = 0.0f;
							}
						}
						else
						{
							// The umpire call comes before the state change so it plays for the
							// finished runner.
							PlayUmpRunnerSafeOrOutAsNeededFollowingKeyRunnerGettingToBase();
						
							// crowd cheers a balk...
							if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff)
							{
								// The cheer plays at 1.0 above the current crowd volume.
								soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, soundManager.CrowdCurrentVolume() + 1.0f);
							}
							
							SetState(GameplayManager.STATE_END_OF_PLAY);
						}
					}
				break;
				/////////////////////
				case GameplayManager.STATE_FIELDED_BALL_AT_FIRST_BASE:
					// if play over when touched at 1st, set us up for the end-of-play state...
					if (baseballSim.IsPlayOverWhenBallAtBase(1) == true)
					{
						// if the ball gets tossed around the infield, freeze the camera...
						if (fieldingManager.StartToTossBallAroundInfieldIfApprpriateAfterDelay(iFieldingPlayerWithBall) == true)
						{
							cameraManager.SwitchToFreezeMode();
							bCameraTrackingRunner = false;
							iIndexRunnerCameraTracking = 0;
						}

						if (baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff)
						{
							soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
							// 30% chance of the announcer line. The crowd reacts with surprise 75%
							// of the time and boos otherwise.
							if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
								soundManager.PlayAnnouncerHeGetsBackAfterBriefDelay(Vector3.zero);
							if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.75f)
								soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume() + 0.2f);
							else
								soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, soundManager.CrowdCurrentVolume() + 0.2f);	
						}
						
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					// handle runner needing to beat ball to base...
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
					{
						if (isPickoff)
						{
							if (baseballSim.hitResult == BaseballSim.EHitResult.OutOnPickoff)
							{
								fieldingManager.DoPickoffRelayThrowToNailRunnerAtSecond();
							}
							else if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff)
							{
								soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
								soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
								soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume() + 1.0f);
								soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, soundManager.CrowdCurrentVolume() + 1.0f);
								
								// The English text is the lookup key for the localized string.
								HUDController.Instance.ShowText(Strings.GetString("Balk Called!"), null);
							}
						}
						
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else	// otherwise the play continues...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_FIELDED_BALL_AT_SECOND_BASE:
					// if play over when touched at 2nd, set us up for the end-of-play state...
					if (baseballSim.IsPlayOverWhenBallAtBase(2) == true)
					{
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					// handle runner needing to beat ball to base...
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
					{
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else	// otherwise the play continues...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_FIELDED_BALL_AT_THIRD_BASE:
					// if play over when touched at 3rd, set us up for the end-of-play state...
					if (baseballSim.IsPlayOverWhenBallAtBase(3) == true)
					{
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					// handle runner needing to beat ball to base...
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
					{
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else	// otherwise the play continues...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_FIELDED_BALL_AT_HOME:
					// if play over when touched at home, set us up for the end-of-play state...
					if (baseballSim.IsPlayOverWhenBallAtBase(4) == true)
					{
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					// handle runner needing to beat ball to base...
					else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver() == true)
					{
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
					else	// otherwise the play continues...
					{
						SetState(GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
					}
				break;
				/////////////////////
				case 42:
					// consider runners following runner-extra-base and/or steal...
					PlayerData currBatterPlayerData, currPitcherPlayerData;
					TeamData pitchingTeam;
					if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
					{
						// The batter comes from the batting team's order at NextBatterSlot. The
						// pitcher comes from the other team.
						currBatterPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
						currPitcherPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
						pitchingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
					}
					else
					{
						currBatterPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
						currPitcherPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
						pitchingTeam = AppManager.Instance.ActiveGame.HomeTeam;
					}

					if (baseballSim.ShouldUserGetChoiceForExtraBase(didRunsScore) == true)
					{
						// check decision by current batter...
						bool bGoForIt = false;
						// If the runner holds, a normal at-bat is simulated in the same frame. The
						// false/true argument separates an extra-base or steal outcome from an
						// at-bat.
						bGoForIt = baseballSim.SimulateDecisionForRunnerExtraBaseChoice();

						if (bGoForIt == true)
						{
							didRunsScore = baseballSim.SimulateRunnerExtraBase(currBatterPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(false);
						}
						else
						{
							didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(currBatterPlayerData, currPitcherPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(true);
						}
					}
					else if (baseballSim.ShouldUserGetChoiceForSteal() == true ||
					         baseballSim.ShouldUserGetChoiceForPinchHitter() == true ||
					         baseballSim.ShouldUserGetChoiceForBunt() == true)
					{
						// check possible sim-char-results...
						bool bStealIt = false;
						// Each Should… query runs again here. Steal wins over pinch hit, and pinch
						// hit wins over bunt.
						if (baseballSim.ShouldUserGetChoiceForSteal() == true)
						{
							bStealIt = baseballSim.SimulateDecisionForStealChoice(currBatterPlayerData);
						}
						
						bool bPinchHit = false;
						string currBatterPlayerDataID;
						if (baseballSim.ShouldUserGetChoiceForPinchHitter() == true)
						{
							currBatterPlayerDataID = baseballSim.SimulateDecisionForPinchHitterChoice(pitchingTeam);
							// "-1" is the value meaning no pinch hitter was chosen.
							if (currBatterPlayerDataID != "-1")
								bPinchHit = true;
						}
						
						bool bBunt = false;
						if (baseballSim.ShouldUserGetChoiceForBunt() == true)
						{
							bBunt = baseballSim.SimulateDecisionForBuntChoice(currBatterPlayerData);
						}
						
						if (bStealIt == true)	// NOTE we are OVERRIDING potential bunt or pinch hit results, for sure...
						{
							didRunsScore = baseballSim.SimulateSteal(currBatterPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(false);
						}
						else if (bPinchHit == true)
						{
							// If this second call returns "-1", the at-bat still runs with the
							// original batter.
							currBatterPlayerDataID = baseballSim.SimulateDecisionForPinchHitterChoice(pitchingTeam);	// be sure to do it again now we've decided to pinch...
							if (currBatterPlayerDataID != "-1")
							{
								currBatterPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(currBatterPlayerDataID);
								baseballSim.ManualPutInPinchHitter(currBatterPlayerData, pitchingTeam);
							}
							
							didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(currBatterPlayerData, currPitcherPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(true);
						}
						else if (bBunt == true)
						{
							didRunsScore = baseballSim.SimulateBuntForBatterAndPitcher(currBatterPlayerData, currPitcherPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(true);
						}
						else
						{
							didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(currBatterPlayerData, currPitcherPlayerData);
							
							HandleEndOfSimulatedBatterOrOtherPlay(true);
						}
					}
					else
					{
						// and let's do a proper at bat...
						didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(currBatterPlayerData, currPitcherPlayerData);

						HandleEndOfSimulatedBatterOrOtherPlay(true);
					}
				break;
				/////////////////////
				case GameplayManager.STATE_END_OF_PLAY:
					// check if the user gets a choice for an extra base...
					if (baseballSim.ShouldUserGetChoiceForExtraBase(didRunsScore) == true)
					{
						HUDController.Instance.HidePlayResult();

						// Zeroing the land timer and saving silently before the decision state
						// keeps the play from ending normally in the meantime.
						ballLandTime = 0.0f;
						StoreGameSilent(false);
						SetState(GameplayManager.STATE_DECIDE_RUNNER_EXTRA_BASE);
					}
					else
					{
						if (bConsiderEndOfPlayCameraCut == true)
						{
							// The post-play camera cut fires at most once per play, when its own
							// countdown reaches zero.
							postPlayCameraCutTime -= Time.deltaTime;
							if (postPlayCameraCutTime <= 0.0f)
							{
								DoPostPlayCameraCutIfApplicable();
								bConsiderEndOfPlayCameraCut = false;
							}
						}
						
						// The play result stays on screen until this countdown reaches zero.
						// Analytics are reported after the play-end handling.
						ballLandTime -= Time.deltaTime;
						if (ballLandTime <= 0.0f)
						{
							HUDController.Instance.HidePlayResult();
							
							HandleHitBallPlayEnd(false);
							
							GameAnalytics.ReportPlayResult(baseballSim.hitResult);
						}
					}
				break;
				/////////////////////
				case 9:
					// Order is strikeout or walk, then steal, then wild pitch or passed ball. If
					// none applies, this state makes no change this frame.
					if (baseballSim.IsHitResultAStrikeoutOrWalk() == true)
					{
						// let strikeout or walk animation follow through...
						if (baseballSim.hitResult == BaseballSim.EHitResult.Walk)
						{
							if (AppManager.Instance.ActiveGame.ManOnBase(1) ||
							    AppManager.Instance.ActiveGame.ManOnBase(2) ||
							    AppManager.Instance.ActiveGame.ManOnBase(3))
							{
								// The scoreboard is dimmed on a walk only when some base is
								// occupied.
								HUDController.Instance.DimScoreboard(true);
							}
						}
						
						SetState(GameplayManager.STATE_END_OF_PLAY);
					}
					else if (IsStealing)
					{
						UpdateStatesAfterPitchOnStealAttempt();
					}
					else if (baseballSim.hitResult == BaseballSim.EHitResult.WildPitch ||	// else advance runners due to wild pitch, passed ball...
					         baseballSim.hitResult == BaseballSim.EHitResult.PassedBall)
					{
						UpdateStatesAfterWildPitchOrPassedBall();
					}
				break;
				/////////////////////
				case GameplayManager.STATE_HIT_BY_PITCH_WAIT:
					// continue along to the wait-state, which will continue to-first...
					hitByPitchTime -= Time.deltaTime;
					// Setting the cut flag makes the key-runner state run its camera-cut countdown
					// before checking the runner.
					if (hitByPitchTime < 0.0f)
					{
						cameraManager.FollowPlayer(fieldingManager.Batter);
						bNeedInPlayCameraCutToRunner = true;
						SetState(GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
					}
				break;
			}
		}
		
		// check if we should show a message about a runner scoring...
		CheckIfWeShouldShowARunnerScoresMessage();
		
		// consider turning ball camera back on in response to runner's score...
		IfCameraFollowingBaserunnerWhoScoresFreezeCamera();
	}

	/// <summary>
	/// Shows one run-scored message per call, for the lead runner being tracked. It then moves the
	/// tracking down to the next occupied base; 0 ends the checks.
	/// </summary>
	public void CheckIfWeShouldShowARunnerScoresMessage()
	{
		// Skipped when the camera is already following the lead runner being checked.
		if (cameraManager.state == CameraManager.State.FollowingBall ||
		    cameraManager.state == CameraManager.State.Freeze ||
		    cameraManager.state == CameraManager.State.FreezeButRotateToKeepBallOnScreen ||
		    (cameraManager.state == CameraManager.State.FollowingPlayer
		     && iIndexRunnerCameraTracking != iLeadRunnerToCheckIfScored)
		    )
		{
			switch (state)
			{
					// states in which runners may still be advancing...
				case GameplayManager.STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED:
				case GameplayManager.STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR:
				case GameplayManager.STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE:
				case GameplayManager.STATE_REACT_TO_FLY_BALL_ERROR:
				case 25:
				case GameplayManager.STATE_HIT_FIELDED_IN_OUTFIELD:
				case GameplayManager.STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE:
				case GameplayManager.STATE_FIELDED_BALL_AT_FIRST_BASE:
				case GameplayManager.STATE_FIELDED_BALL_AT_SECOND_BASE:
				case GameplayManager.STATE_FIELDED_BALL_AT_THIRD_BASE:
				case GameplayManager.STATE_FIELDED_BALL_AT_HOME:
				case 4:
					if (baseballSim.ShouldWeShowARunScoresMessageForBaserunner(iLeadRunnerToCheckIfScored) == true)
					{
						string scoredMessage;
						string scorerLastName;

						// The name is read from the scoreboard's base slot, so it must still hold
						// the scorer when this runs.
						if (iLeadRunnerToCheckIfScored == 3)
						{
							scorerLastName = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
							scoredMessage = string.Format(Strings.GetString("{0} scores from 3rd!"), scorerLastName);

							// check the next lead runner...
							if (AppManager.Instance.ActiveGame.ManOnBase(2))
								iLeadRunnerToCheckIfScored = 2;
							else if (AppManager.Instance.ActiveGame.ManOnBase(1))
								iLeadRunnerToCheckIfScored = 1;
							else
								iLeadRunnerToCheckIfScored = 0;
						}
						else if (iLeadRunnerToCheckIfScored == 2)
						{
							scorerLastName = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
							scoredMessage = string.Format(Strings.GetString("{0} scores from 2nd!"), scorerLastName);

							// check the next lead runner...
							if (AppManager.Instance.ActiveGame.ManOnBase(1))
								iLeadRunnerToCheckIfScored = 1;
							else
								iLeadRunnerToCheckIfScored = 0;
						}
						else	// 1
						{
							scorerLastName = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).Lastname;
							scoredMessage = string.Format(Strings.GetString("{0} scores from 1st!"), scorerLastName);

							iLeadRunnerToCheckIfScored = 0;
						}

						HUDController.Instance.ShowSmallText(scoredMessage, false);
					}
				break;
				default:
				break;
			}
		} 
	}
	
}
