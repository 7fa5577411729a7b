/*
 * Runs the entry actions for each gameplay state when GameplayManager moves to a new state.
 * SetState records the previous state, stores the new one, and then does that state's one-time
 * setup: rolling pre-pitch events, counting balls and strikes, starting crowd and announcer
 * sounds, or opening a HUD popup whose button callbacks carry the flow onward. Most cases read and
 * write shared game data through AppManager.Instance.ActiveGame and its Scoreboard. They hand
 * simulation decisions to baseballSim and on-field motion to fieldingManager. Several fields set
 * here are read by later states, such as the per-pitch flags read in STATE_POST_PITCH and the
 * extra-base runner data read in STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE and STATE_END_OF_PLAY. A
 * few cases call SetState again before returning, so the inner transition runs and notifies
 * listeners before the outer call raises OnStateChange last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public partial class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Performs one transition: the new state is stored first, the entry actions for that state run
	/// next, and the change is announced last. Cases that open a popup pass callbacks that take the
	/// flow onward once the user chooses, so most states do their work here once and then wait.
	/// </summary>
	private void SetState( int newState )
	{
		// The previous state is captured before the field is overwritten so it can be passed to
		// OnStateChange at the end; when a case calls SetState recursively, the field ends up
		// holding the inner state while this call still reports its own newState and oldState.
		int oldState = state;
		state = newState;

        // The exit button is enabled only while one of these five dialog states is current and
        // disabled on every other transition, so each call leaves the button in a known setting.
        if ( state == STATE_SHOW_PITCHER_INFO || state == STATE_SHOW_BATTER_INFO || state == STATE_SHOW_CHOOSE_STRATEGY_DIALOG || state == STATE_SHOW_PINCH_HITTER_SELECTION || state == STATE_SHOW_PINCH_RUNNER_SELECTION )
		{
			HUDController.Instance.EnableOrDisableExitButton( true );
		}
		else
		{
			HUDController.Instance.EnableOrDisableExitButton( false );
		}


		switch( state )
		{
			case STATE_PRE_PITCH:
				// Entering pre-pitch clears every per-pitch swing flag so STATE_POST_PITCH only
				// sees what happened on the coming pitch; a bSwungTooEarly left from an earlier
				// pitch would otherwise add the wrong hint under a strike call.
				Reset();
				didSwing = false;
				didHit = false;
				didBackAway = false;
                didHitByPitch = false;
                alreadyStartedBuntAnimation = false;
                bSwungAtBadPitch = false;
                bSwungTooEarly = false;
                bSwungTooLate = false;

                // Practice swings are off during the tutorial and on otherwise; the pending flags
                // and delay are cleared in both cases so a swing queued before this pitch does not
                // carry over.
                if ( AppManager.Instance.ActiveGame.IsTutorial == false )
                {
                    practiceSwingEnabled = true;
                }
                else
                {
                    practiceSwingEnabled = false;
                }

                practiceSwingPending = false;
                tapHomePlatePending = false;
                practiceSwingDelay = 0.0f;

                // The pitcher first picks a normal pitch type and target using the user's innings
                // played; the branches below may then replace it for a wild pitch, passed ball or
                // hit-by-pitch, and further down for a pitchout or intentional walk.
                fieldingManager.Pitcher.determinePitchTypeAndTarget( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed );

                // Local flags hold this pitch's scripted events, and the matching fields are reset
                // too so a pitchout or walk from the previous pitch cannot leak into this one.
                bool pitcherWantsWildPitch = false;
                bool pitcherWantsPassedBall = false;
                isPitchout = false;
                isIntentionalWalk = false;
                isHitByPitch = false;
                isHitAndRun = false;

                // Scripted events are rolled only outside the tutorial, so tutorial pitches keep
                // the pitch chosen above unless the tap prompt changes the timing.
                if ( AppManager.Instance.ActiveGame.IsTutorial == false )
                {
                    isIntentionalWalk = baseballSim.ShouldThePitcherTryToIntentionallyWalkThisHitter( fieldingManager.Pitcher.Data, fieldingManager.Batter.Data ); 

                    // Wild pitch, passed ball and pitchout are considered only on a 0-0 count with
                    // no intentional walk and no steal in progress, and they are tried in that
                    // order, so at most one of the three is chosen per pitch.
                    if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && !isIntentionalWalk && !isStealing )
                    {
                        if ( baseballSim.ShouldThePitcherThrowAWildPitch( fieldingManager.Pitcher.Data ) )
                        {
                            pitcherWantsWildPitch = true;
                            fieldingManager.Pitcher.OverridePitchTypeAndTargetForWildPitch( fieldingManager.Batter );
                        }
                        else if ( baseballSim.ShouldTheCatcherAllowAPassedBall() )
                        {
                            pitcherWantsPassedBall = true;
                            fieldingManager.Pitcher.OverridePitchTypeAndTargetForPassedBall( fieldingManager.Batter );
                        }
                        else if ( baseballSim.ShouldTheDefenseThrowAWastedPitchout( false ) )
                        {
                            isPitchout = true;
                        }
                    }

                    // A hit-by-pitch is rolled only when no other scripted event is set, since its
                    // pitch override would replace the target chosen for that event; isHitAndRun
                    // was cleared above, so the remaining flags decide.
                    if ( isIntentionalWalk == false && isPitchout == false && pitcherWantsWildPitch == false && pitcherWantsPassedBall == false && isHitAndRun == false && isStealing == false && isBunting == false )
                    {
                        if ( baseballSim.ShouldBatterBeHitByAPitch( fieldingManager.Pitcher.Data, false ) )
                        {
                            isHitByPitch = true;
                            fieldingManager.Pitcher.OverridePitchTypeAndTargetForHitByPitch( fieldingManager.Batter );
                        }
                    }
                }
                else
                {
                    // In the tutorial the tap-to-hit prompt is armed only on the first step at a
                    // 0-0 count; this case never clears the flag, so once set it stays set until
                    // other code clears it.
                    if ( AppManager.Instance.ActiveGame.TutorialStep == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 )
                    {
                        bTellingBatterToTapToHit = true;
                    }
                }

                // The pre-pitch wait is chosen by the checks below in order, and each later match
                // overwrites the earlier one, so the steal and tutorial values win over the foul
                // and 0-0 values.
                prePitchTime = STANDARD_PRE_PITCH_TIME;

                if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 )
                {
                    prePitchTime = EXTENDED_PRE_PITCH_TIME;
                }
                
                // bExtendPrePitchTime is a one-shot request: it lengthens only this pitch's wait
                // and is cleared at once.
                if ( bExtendPrePitchTime == true )
                {
                    prePitchTime = EXTENDED_PRE_PITCH_TIME;
                    bExtendPrePitchTime = false;
                }

                // A foul or steal-attempt result left from the previous play lengthens the wait,
                // and the stored result is then reset so it counts only once and cannot affect
                // this pitch's later checks.
                if ( baseballSim.IsHitResultAFoul() )
                {
                    prePitchTime = EXTENDED_PRE_PITCH_TIME;
                    baseballSim.ResetHitResult();
                }

                if ( baseballSim.IsHitResultAStealAttempt() )
                {
                    prePitchTime = SUPER_EXTENDED_PRE_PITCH_TIME;
                    baseballSim.ResetHitResult();
                }

                
                // With a steal under way the runner's outcome is decided now, before the pitch is
                // thrown, and the wait is set to the longest value.
                if ( IsStealing == true )
                {
                    prePitchTime = SUPER_EXTENDED_PRE_PITCH_TIME;

                    baseballSim.DetermineIfRunnerStealsSafely();

					// A caught stealer becomes a pickoff out 20% of the time, but only with a
					// runner on first and second base empty. When that roll or base check fails, a
					// separate 20% roll marks the pitch as a pitchout instead. With a lone runner
					// on first this gives about 20% pickoff, 16% pitchout and 64% plain steal out.
					if ( baseballSim.hitResult == BaseballSim.EHitResult.OutOnSteal )
					{
						if ( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.2f && AppManager.Instance.ActiveGame.ManOnBase( 1 ) && !AppManager.Instance.ActiveGame.ManOnBase( 2 ) )
						{
							isPickoff = true;
							baseballSim.hitResult = BaseballSim.EHitResult.OutOnPickoff;
						}
						else if ( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.2f )
						{
							isPitchout = true;
						}
					}
                }
                else if ( pitcherWantsWildPitch == true )
                {
                    // Both flags were rolled only when no steal was in progress, so they never
                    // compete with the steal branch above; here they are written into hitResult
                    // for the pitch.
                    baseballSim.hitResult = BaseballSim.EHitResult.WildPitch;
                }
                else if ( pitcherWantsPassedBall == true )
                {
                    baseballSim.hitResult = BaseballSim.EHitResult.PassedBall;
                }
                else if ( baseballSim.hitResult != BaseballSim.EHitResult.WildPitch 
                       && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall 
                       && baseballSim.ShouldUserGetChoiceForSteal() == true
                       && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 
                       && AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) )
                {
                    // The user's own pickoff check needs the steal choice, a 0-0 count, first base
                    // occupied, second base empty, and a hitResult that is not already a wild
                    // pitch or passed ball. The 0.2 start value is always overwritten by the speed
                    // bands below.
                    float fPickoffChance = 0.2f;
                    int iSpeedRating = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst ).SpeedRating;
                    // Runner speed below 4 gives 5%, 4 to 6 gives 12.5%, and 7 or more gives
                    // 22.5%; a runner with speed 5 is therefore picked off and sent back safely on
                    // about one pitch in eight.
                    if ( iSpeedRating < 4 )
                    {
                        fPickoffChance = 0.05f;
                    }
                    else if ( iSpeedRating < 7 )
                    {
                        fPickoffChance = 0.125f;
                    }
                    else
                    {
                        fPickoffChance = 0.225f;
                    }

                    // A balk is tried only after the pickoff roll fails, with a 3.5% chance when
                    // the sim reports a possible balk; both outcomes set isPickoff, and
                    // STATE_PICKOFF_ATTEMPT reads the stored hitResult to move the runner.
                    if ( UnityEngine.Random.Range( 0.0f, 1.0f ) < fPickoffChance )
                    {
                        isPickoff = true;
                        baseballSim.hitResult = BaseballSim.EHitResult.SafeOnPickoff;
                    }
                    else if ( baseballSim.IsThisAPossibleBalkSituation() && UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.035f )
                    {
                        isPickoff = true;
                        baseballSim.hitResult = BaseballSim.EHitResult.BalkOnPickoff;
                    }
                }

                // Pitchouts and intentional walks replace whatever pitch was chosen above with a
                // medium-height fastball thrown wide.
                if ( isPitchout == true || isIntentionalWalk == true )
                {
                    PlayerData pitchoutBatterData = fieldingManager.Batter.Data;
                    PlayerData pitchoutPitcherData = fieldingManager.Pitcher.Data;
                    EHorizontalTarget pitchoutHorizontalTarget;
                    // A right-handed batter, or a switch hitter facing a left-handed pitcher, gets
                    // PitchoutRight; every other batter gets PitchoutLeft, including a switch
                    // hitter facing a right-hander.
                    if ( pitchoutBatterData.Handedness == EHandedness.Right || ( pitchoutBatterData.Handedness == EHandedness.Both && pitchoutPitcherData.Handedness == EHandedness.Left ) )
                    {
                        pitchoutHorizontalTarget = EHorizontalTarget.PitchoutRight;
                    }
                    else
                    {
                        pitchoutHorizontalTarget = EHorizontalTarget.PitchoutLeft;
                    }

                    fieldingManager.Pitcher.currentHorizontalTarget = pitchoutHorizontalTarget;

                    fieldingManager.Pitcher.currentVerticalTarget = EVerticalTarget.Medium;

                    fieldingManager.Pitcher.currentPitch = EPitchType.Fastball;
                }

                // The tutorial prompt check comes last, so its wait time overrides every value set
                // above.
                if( bTellingBatterToTapToHit == true )
                {
                    HUDController.Instance.ShowPlayResult( Strings.GetString( "Tap Anywhere to Hit!" ) );

                    prePitchTime = TUTORIAL_FIRST_PITCH_EXTENDED_PRE_PITCH_TIME;
                }

                // The background crowd starts before each pitch at a volume computed for the
                // current game situation.
                float fCrowdVolume = ComputePrePlayCrowdVolume();
				soundManager.StartBackgroundCrowd(fCrowdVolume);
				break;

			case STATE_PITCHER_WINDING_UP:
                // The countdown to release starts here, and practice swings are turned off so no
                // swing can be queued during the windup.
                timeRemainingTilPitcherReleasesPitch = PITCHER_WINDUP_TIL_RELEASE_TIME;

                practiceSwingEnabled = false;
                practiceSwingPending = false;

				break;

			case STATE_PICKOFF_ATTEMPT:
                // Only the safe and balk outcomes send the runner back here; an OutOnPickoff
                // result takes neither branch.
                HUDController.Instance.DimScoreboard( true );

                if ( baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff )
				{
					fieldingManager.SendRunnerBackSafelyOnPickoffThrow();
				}
                else if ( baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff )
                {
                    fieldingManager.SendRunnerBackSafelyOnBalkPickoffThrow();
                }

                preCutToBaseTime = 0.25f;
				break;

			case STATE_PITCH_IN_THE_AIR:
				// The pitch uses targetTrajectory, targetTime and the rotation values prepared
				// before this state. The ball is released and launched before its spin is set, and
				// pitchStartTime records the launch moment.
				fieldingManager.Ball.EnableTrail( true );
				fieldingManager.Pitcher.ReleaseBall();
				fieldingManager.LaunchBall( targetTrajectory, targetTime );
				fieldingManager.Ball.SetRotation( targetRotationAxis, targetRotationSpeed );
				pitchStartTime = Time.time;

                // Pitchouts and intentional walks get a small label while the ball is in the air;
                // isPitchout is checked first, so a pitch that is both shows only the pitchout
                // label.
                if ( isPitchout == true )
                {
                    string text = Strings.GetString( "Pitchout!" );
                    HUDController.Instance.ShowSmallText( text, false );
                }
                else if ( isIntentionalWalk == true )
                {
                    string text = Strings.GetString( "Intentional Walk" );
                    HUDController.Instance.ShowSmallText( text, false );
                }

				break;

			case STATE_SHOW_PITCHER_INFO:
				// Locals declared in one switch section stay in scope for the whole switch, so
				// teamName here and several locals below are reused by later cases, which must
				// assign them before reading.
				string teamName;
				TeamData team;
				// In the top half the home team's pitcher is shown; in every other half the
				// visiting team's pitcher is shown.
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				{
					teamName = AppManager.Instance.ActiveGame.HomeTeam.Name;
					team = AppManager.Instance.ActiveGame.HomeTeam;
				}
				else
				{
					teamName = AppManager.Instance.ActiveGame.VisitingTeam.Name;
					team = AppManager.Instance.ActiveGame.VisitingTeam;
				}

				PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID( team.Pitcher );
				// DismissPitcherPopup continues the flow after the user closes the dialog.
				HUDController.Instance.ShowPitcherInfoDialogCentered( pitcherData, team, new Action(DismissPitcherPopup) );

				break;

			case STATE_DECIDE_RUNNER_EXTRA_BASE:
				// The four text slots hold, in order, the status line formatted with the runner's
				// last name, the speed line formatted with name and speed rating, and the go and
				// stay button labels.
				string text13 = string.Empty;
				string text14 = string.Empty;
				string text15 = string.Empty;
				string text16 = string.Empty;
				string runnerExtraBaseChoicesTitle = string.Empty;
				string runnerExtraBaseChoicesSubtitle = string.Empty;
				string runnerLastName = string.Empty;
				int iRunnerSpeed = 0;
				// For a single the lead runner decides: a runner on third (any ID other than "-1")
				// is asked about going home, otherwise the runner on second is asked about third.
				// iBasesGainedByRunnersBeforeExtraBaseChoice is kept for the camera tracking in
				// STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE.
				if ( baseballSim.hitResult == BaseballSim.EHitResult.Single )
				{
					runnerExtraBaseChoicesTitle = Strings.GetString( "Single" );

					iBasesGainedByRunnersBeforeExtraBaseChoice = 1;

					if ( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" )
					{
						text13 = Strings.GetString( "{0} is rounding 3rd..." );
						text14 = Strings.GetString( "{0} Speed: {1}" );
						playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird );
						text15 = Strings.GetString( "Go Home!" );
						text16 = Strings.GetString( "Stay at 3rd!" );
					}
					else
					{
						text13 = Strings.GetString( "{0} is rounding 2nd..." );
						text14 = Strings.GetString( "{0} Speed: {1}" );
						playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond );
						text15 = Strings.GetString( "Go to 3rd!" );
						text16 = Strings.GetString( "Stay at 2nd!" );
					}

					runnerLastName = playerRunnerForDecision.Lastname;
					iRunnerSpeed = playerRunnerForDecision.SpeedRating;
				}
				else if ( baseballSim.hitResult == BaseballSim.EHitResult.Double )
				{
					// On a double the deciding runner is always the one recorded on third, and two
					// bases are counted as already gained.
					text13 = Strings.GetString( "{0} is rounding 3rd..." );
					text14 = Strings.GetString( "{0} Speed: {1}" );
					runnerExtraBaseChoicesTitle = Strings.GetString( "Double" );

					iBasesGainedByRunnersBeforeExtraBaseChoice = 2;

					playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird );
					text15 = Strings.GetString( "Go Home!" );
					text16 = Strings.GetString( "Stay at 3rd!" );

					runnerLastName = playerRunnerForDecision.Lastname;
					iRunnerSpeed = playerRunnerForDecision.SpeedRating;
				}
				else
				{
					// Any other result is handled as a fly out with a tag-up choice: no bases have
					// been gained yet, and the runner on third is preferred over the runner on
					// second, as in the single case.
					runnerExtraBaseChoicesTitle = Strings.GetString( "Fly Out" );

					iBasesGainedByRunnersBeforeExtraBaseChoice = 0;

					if ( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" )
					{
						playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird );
						text15 = Strings.GetString( "Go Home!" );
						text16 = Strings.GetString( "Stay at 3rd!" );
					}
					else
					{
						playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond );
						text15 = Strings.GetString( "Go to 3rd!" );
						text16 = Strings.GetString( "Stay at 2nd!" );
					}

					runnerLastName = playerRunnerForDecision.Lastname;

					text13 = Strings.GetString( "{0} is ready to tag up..." );
					text14 = Strings.GetString( "{0} Speed: {1}" );
					iRunnerSpeed = playerRunnerForDecision.SpeedRating;
				}

               
                // Both texts are formatted after the branches, so each branch only picks templates
                // and a runner; the go and stay callbacks carry the user's choice forward.
                string extraBaseChoicesDetails = string.Format( text13, runnerLastName );
                string extraBaseChoicesRunnerSpeed = string.Format( text14, runnerLastName, iRunnerSpeed );
                HUDController.Instance.ShowRunnerExtraBaseChoicesPopup( runnerExtraBaseChoicesTitle, extraBaseChoicesDetails, extraBaseChoicesRunnerSpeed, text15, text16 ,
                                                                        new Action( DecideRunnerGoChoiceAndUpdateStates ), new Action( DecideRunnerStayChoice ) );
				break;

			case STATE_SHOW_BATTER_INFO:
				// A new at-bat clears the bunt flag and re-enables practice swings, here without
				// the tutorial check used in pre-pitch.
				Reset();
                isBunting = false;
                practiceSwingEnabled = true;
				practiceSwingPending = false;
                // Random.Range with int arguments excludes the upper bound, so this draws 0 to 19
                // and the batter taps home plate on 4 of the 20 values, a 20% chance.
                if ( UnityEngine.Random.Range( 0, 20 ) <= 3 )
                {
                    fieldingManager.MakeBatterTapHome();
                }

				RosterData battingTeamRosterData;
				int battingTeamDataIndex = -1;
				DictionaryOfStats battingTeamStats;
				List<String> batTeamFranchisePlayersInGame = null;
				// In the top half the visitors bat. The next batter slot, roster, game stats and
				// franchise list are read from the batting side, and the franchise list stays null
				// when that team has none.
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				{
					teamName = AppManager.Instance.ActiveGame.VisitingTeam.Name;
					battingTeamDataIndex = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
					battingTeamRosterData = AppManager.Instance.ActiveGame.VisitingTeam.RosterData;
					battingTeamStats = AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats;
					if ( AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null )
					{
						batTeamFranchisePlayersInGame = AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame;
					}
				}
				else
				{
					teamName = AppManager.Instance.ActiveGame.HomeTeam.Name;
					battingTeamDataIndex = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
					battingTeamRosterData = AppManager.Instance.ActiveGame.HomeTeam.RosterData;
					battingTeamStats = AppManager.Instance.ActiveGame.HomeTeam.PlayerStats;
					if ( AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame != null )
					{
						batTeamFranchisePlayersInGame = AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame;
					}
                }

                string playerOnBaseString = AppManager.Instance.ActiveGame.MenOnBaseStringID();

				// The batter's position is found by walking the roster positions from Catcher
				// through LeftField and stopping at the first whose ID matches the batter; if none
				// matches, the loop ends one step past LeftField and that value is passed on.
				PlayerData battingTeamBatterData = fieldingManager.Batter.Data;
				ERosterPositionType batterPosition = ERosterPositionType.Catcher;
				for ( ; batterPosition <= ERosterPositionType.LeftField; ++batterPosition )
				{
					if ( battingTeamRosterData.GetID( batterPosition ) == battingTeamBatterData.ID )
					{
						break;
					}
				}
				// The second stats source is the local user's player stats, taken whichever team
				// is batting.
				DictionaryOfStats battingTeamDataOfStats = AppManager.Instance.StorageManager.UserData.PlayerStats;

                bool isOpposingPitcherALefty = fieldingManager.Pitcher.Data.Handedness == EHandedness.Left;

                // A batter counts as a franchise player only when the batting team has a franchise
                // list that contains the batter's ID.
                bool isFranchisePlayer = false;
                if ( batTeamFranchisePlayersInGame != null )
                {
                    isFranchisePlayer = batTeamFranchisePlayersInGame.Contains( battingTeamBatterData.ID );
                }

                bool shouldShowGoodOrBadPitchupNoteForOpposingPitcher = baseballSim.ShouldShowGoodOrBadBatterPitchupMatchupNoteForThisPlay( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed, battingTeamBatterData, fieldingManager.Pitcher.Data );

                // NextBatterSlot is zero-based, so one is added for the lineup number shown; slot
                // 0 appears as batter 1.
                HUDController.Instance.ShowBatterInfoDialogCentered( battingTeamBatterData, battingTeamDataIndex + 1, batterPosition, battingTeamStats, battingTeamDataOfStats, isOpposingPitcherALefty, 
                                                                     shouldShowGoodOrBadPitchupNoteForOpposingPitcher, fieldingManager.Pitcher.Data, isFranchisePlayer, new Action( DismissBatterPopup ) );

				// The positioning message and organ rally run after the dialog opens, here and
				// again in the strategy dialog case.
				DisplayInfieldPositioningMessageIfAppropriate();
				PlayOrganRallyIfAppropriate();
				break;

            case SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP:
                // The title for each tutorial step depends on Outs: a positive count picks one
                // title and zero picks the other. Outs are cleared further down, after every title
                // has read the old value.
                Reset();
                isBunting = false;

				int iTutorialStep = AppManager.Instance.ActiveGame.TutorialStep;
                string tutTitle;
                string tutText;
				if ( iTutorialStep == 0 )
                {
                    if ( AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 )
                    {
                        tutTitle = Strings.GetString( "Learn to Hit:" );
                    }
                    else
                    {
                        tutTitle = Strings.GetString( "Welcome!  Learn to Play:" );
                    }
                    tutText = Strings.GetString( "Tap Anywhere to Hit" );
				}
                else if ( iTutorialStep == 1 )
				{
                    if ( AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 )
                    {
                        tutTitle = Strings.GetString( "Learn Balls and Strikes:" );
                    }
                    else
                    {
                        tutTitle = Strings.GetString( "Nice Hit!  Now:" );
                    }
                    tutText = Strings.GetString( "Be Patient: Only Swing at Strikes!" );
				}
                else if ( iTutorialStep == 2 )
				{
                    // Step 2 also requires that the last result was not FlyOutRunnersHold before
                    // using its first title.
                    if ( AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 && baseballSim.hitResult != BaseballSim.EHitResult.FlyOutRunnersHold )
                    {
                        tutTitle = Strings.GetString( "Final Lesson:" );
                    }
                    else
                    {
                        tutTitle = Strings.GetString( "Good Swing!  Finally:" );
                    }
                    tutText = Strings.GetString( "Lay Off Curves then Crush a Fastball!" );

					// Reaching step 2 marks the tutorial as tried and saves user stats silently,
					// then restarts the login bonus from the current date with zero days counted
					// and saves that data too.
					AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedTutorial = true;
					SaveUserStatsToServerSilent();

					AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime = AppManager.Instance.StorageManager.CurrentDateTime();
                    AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar = 0;
                    AppManager.Instance.StorageManager.SaveMiscUserData();
                }
                else
                {
					// Any step past 2 reports tutorial completion to analytics, fades the
					// background crowd to zero and plays a big cheer.
					GameAnalytics.ReportTutorialCompleted();

                    tutTitle = Strings.GetString( "Great Job, You're Ready!" );
					tutText = Strings.GetString( "Play Games against Friends!\nBuild a Championship Team!" );
                    soundManager.SetBackgroundCrowdVolumeGradual( 0.0f, false );
                    soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 0.6f );
				}

                // Outs are reset so the next tutorial step begins with none.
                if ( AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 )
                {
                    AppManager.Instance.ActiveGame.Scoreboard.Outs = 0;
                }

                HUDController.Instance.ShowTutorialPopup( tutTitle, tutText, new Action( DismissTutorialPopup ) );
                break;

            case SHOW_TUTORIAL_TRY_AGAIN_DIALOG:
                // The retry hint follows the current tutorial step: steps 0 and 1 have their own
                // text and every later step uses the last one.
                int iTutorialStepPopupRequested = AppManager.Instance.ActiveGame.TutorialStep;

                string tutTitle2 = Strings.GetString( "Try Again:" );
                string tutText2;
                if ( iTutorialStepPopupRequested == 0 )
                {
                    tutText2 = Strings.GetString( "Time Your Swing" );
                }
                else if ( iTutorialStepPopupRequested == 1 )
                {
                    tutText2 = Strings.GetString( "Don't Swing at Everything" );
                }
                else
                {
                    tutText2 = Strings.GetString( "Wait for Your Pitch" );
                }
                HUDController.Instance.ShowTutorialPopup( tutTitle2, tutText2, new Action( DismissTutorialTryAgainPopup ) );
                break;


            case STATE_SHOW_CHOOSE_STRATEGY_DIALOG:
				// As in the batter info case, the batter taps home plate on 4 of 20 draws.
				Reset();
				if ( UnityEngine.Random.Range( 0, 20 ) <= 3 )
				{
					fieldingManager.MakeBatterTapHome();
				}

				// The bunt flag is cleared only on a 0-0 count, so a bunt chosen earlier in the
				// at-bat stays active for later pitches until the count resets.
				if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 )
				{
					isBunting = false;
				}

				PlayerData batterdata = fieldingManager.Batter.Data;
				PlayerData baseRunnerData;
				string sPlayerOnBaseAbrv;
				string pinchRunnerAbrvName;
				int iBatterBuntPower;
				// iRunnerSpeed was declared in an earlier case and is set here before the branches
				// assign it.
				iRunnerSpeed = 0;

                bool isStealOrPickoffOption = false;
                bool isBuntOption = false;

                // When a steal or pinch-runner choice is offered, the runner shown is the one on
                // second if occupied, otherwise the one on first; that runner's Firstname must be
                // non-empty because its first character is used as the initial.
                if ( baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchRunner() )
                {
                    isStealOrPickoffOption = true;
                    if ( AppManager.Instance.ActiveGame.ManOnBase( 2 ) == true )
                    {
                        baseRunnerData = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond );
                        sPlayerOnBaseAbrv = Strings.GetString( "Man on 2nd:" );
                    }
                    else
                    {
                        baseRunnerData = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst );
                        sPlayerOnBaseAbrv = Strings.GetString( "Man on 1st:" );
                    }

                    pinchRunnerAbrvName = string.Format( Strings.GetString( "{0}. {1}" ), baseRunnerData.Firstname[0], baseRunnerData.Lastname );
                    iRunnerSpeed = baseRunnerData.SpeedRating;
                }
                else
                {
                    // Without a runner choice the base label falls back to the game's men-on-base
                    // string, and the runner name and speed are blanked.
                    isStealOrPickoffOption = false;
                    pinchRunnerAbrvName = string.Empty;
                    iRunnerSpeed = 0;
                    sPlayerOnBaseAbrv = AppManager.Instance.ActiveGame.MenOnBaseStringID();
                }

                // The bunt rating is derived from the batter's power and speed only when a bunt
                // choice is offered; it is 0 otherwise.
                if ( baseballSim.ShouldUserGetChoiceForBunt() )
                {
                    isBuntOption = true;
                    iBatterBuntPower = baseballSim.GetBuntRatingFromPowerAndSpeed( batterdata.PowerRating, batterdata.SpeedRating );
                }
                else
                {
                    isBuntOption = false;
                    iBatterBuntPower = 0;
                }

                string batterAbrvName = string.Format(Strings.GetString( "{0} {1}" ), batterdata.Firstname, batterdata.Lastname);

				int iBatterHittingRating = batterdata.HittingRating;
				int iBatterPowerRating = batterdata.PowerRating;
				int iBatterSpeedRating = batterdata.SpeedRating;

				// battingTeamDataIndex, the franchise list and isFranchisePlayer are assigned in
				// this case from the batting side because variables declared in other cases are
				// unassigned when this case runs.
				battingTeamDataIndex = -1;

				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				{
                    battingTeamDataIndex = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
                    if ( AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null )
                    {
                        batTeamFranchisePlayersInGame = AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame;
                    }
                    else
                    {
                        batTeamFranchisePlayersInGame = null;
                    }
				}
				else
				{
					battingTeamDataIndex = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
                    if ( AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame != null )
                    {
                        batTeamFranchisePlayersInGame = AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame;
                    }
                    else
                    {
                        batTeamFranchisePlayersInGame = null;
                    }
                }

                if ( batTeamFranchisePlayersInGame != null )
                {
                    isFranchisePlayer = batTeamFranchisePlayersInGame.Contains( batterdata.ID );
                }
                else
                {
                    isFranchisePlayer = false;
                }

                // The four ShouldUserGetChoice results are queried again as the final arguments,
                // separately from isStealOrPickoffOption and isBuntOption above; each button gets
                // its own callback.
                HUDController.Instance.ShowChooseStrategyDialog(
                    batterdata, batterAbrvName, battingTeamDataIndex + 1,
                    iBatterHittingRating, iBatterPowerRating, iBatterSpeedRating,
                    isBuntOption,
                    iBatterBuntPower,
                    sPlayerOnBaseAbrv,
                    isStealOrPickoffOption, pinchRunnerAbrvName, iRunnerSpeed,
                    isFranchisePlayer,
                    Strings.GetString( "HitAway" ), new Action( HitAwayAction ),
                    Strings.GetString( "Steal" ), new Action( StealAction ),
                    Strings.GetString( "Bunt" ), new Action( BuntAction ),
                    Strings.GetString( "Pinch Hit" ), new Action( PinchHitAction ), new Action( PinchRunAction ),
                    baseballSim.ShouldUserGetChoiceForSteal(), baseballSim.ShouldUserGetChoiceForBunt(), baseballSim.ShouldUserGetChoiceForPinchHitter(), baseballSim.ShouldUserGetChoiceForPinchRunner() );

                DisplayInfieldPositioningMessageIfAppropriate();
                PlayOrganRallyIfAppropriate();
                break;

			case STATE_SHOW_END_OF_INNING:
                // The game is stored and the team pitcher is credited with the inning before any
                // sound plays or the half changes, so the saved data and fatigue count cover the
                // finished half.
                StoreGameSilent( false );
                baseballSim.CreditTeamPitcherWithInningPitchedForFatigueComputation();

                // An inning counts as amazing when it had no hits, no runs and fewer than four
                // logged plays, such as three plays in a row.
                bool isAmazingInning = false;
                if ( AppManager.Instance.ActiveGame.CurrentInningLog.HitsCount == 0 && AppManager.Instance.ActiveGame.CurrentInningLog.RunsCount == 0 )
                {
                    if ( AppManager.Instance.ActiveGame.CurrentInningLog.Plays.Count < 4 )
                    {
                        isAmazingInning = true;
                    }
                }
                soundManager.PlayAnnouncerThatsTheInning( isAmazingInning, Vector3.zero );

                // The crowd reacts only when runs scored. iBattingTeamdeficit holds the batting
                // team's margin after those runs: visiting minus home in the top half, home minus
                // visiting otherwise.
                int iCurrentInningRuns = AppManager.Instance.ActiveGame.CurrentInningLog.RunsCount;
                if ( iCurrentInningRuns > 0 )
                {
                    int iBattingTeamdeficit;
                    if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top ) // going to become bottom
                    {
                        iBattingTeamdeficit = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                    }
                    else
                    {
                        iBattingTeamdeficit = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                    }

                    // A non-negative margin no larger than the runs scored means the batting team
                    // tied or went ahead in this inning, and the cheer grows with bigger rallies
                    // or later innings. Visitors scoring 3 in the top to lead 4 to 2 have margin
                    // 2; 3 is at least 2 and more than 2, so the cheer plays at 1.0.
                    if ( iBattingTeamdeficit >= 0 && iCurrentInningRuns >= iBattingTeamdeficit )
                    {
                        if ( iCurrentInningRuns > 2 || AppManager.Instance.ActiveGame.Scoreboard.Inning > 6 )
                        {
                            soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 1.0f );
                        }
                        else if ( AppManager.Instance.ActiveGame.Scoreboard.Inning > 3 )
                        {
                            soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 0.75f );
                        }
                        else
                        {
                            soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 0.4f );
                        }
                    }
                    else if ( iCurrentInningRuns > 2 )
                    {
                        // A team that added to an existing lead or stayed behind gets 0.5 for
                        // three or more runs and 0.25 for fewer; leading 6 to 1 after scoring one
                        // run gives margin 5, so the 0.25 cheer plays.
                        soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 0.5f );
                    }
                    else
                    {
                        soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.5f, 0.25f );
                    }
                }

                // Leaderboard entries are updated from the finished inning's log before the crowd
                // fades.
                UpdateLeaderboardEntriesForUserRunsAndHits( AppManager.Instance.ActiveGame.CurrentInningLog );

                soundManager.SetBackgroundCrowdVolumeGradual( 0.0f, false );
                // The camera is frozen only if it is not already, and runner tracking is reset
                // with it so the next half starts with no tracked runner.
                if ( cameraManager.state != CameraManager.State.Freeze )
                {
                    cameraManager.SwitchToFreezeMode();
				
                    bCameraTrackingRunner = false;
                    
                    iIndexRunnerCameraTracking = 0;
                }

                fieldingManager.SendAllPlayersToBenchesForEndOfInning();
                // Adding one to the enum moves InningHalf to its next declared value; the popup
                // text below formats that new value, not the finished one.
                AppManager.Instance.ActiveGame.Scoreboard.InningHalf = AppManager.Instance.ActiveGame.Scoreboard.InningHalf + 1;

                string scoreboardInningOrdinal = StringUtils.Ordinalize( AppManager.Instance.ActiveGame.Scoreboard.Inning );
                string inningFormat = Strings.GetString( "{0} of {1}" );
                string inningString = string.Format( inningFormat, AppManager.Instance.ActiveGame.Scoreboard.InningHalf, scoreboardInningOrdinal );
                HUDController.Instance.ShowEndOfInningPopup( AppManager.Instance.ActiveGame.VisitingTeam.Name, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors,
                                                            AppManager.Instance.ActiveGame.HomeTeam.Name, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors,
                                                            inningString, new Action( DismissEndOfInningPopup ) );
                break;

            case STATE_SHOW_START_OF_INNING:
                // Game data is refreshed first so the checks below see any changed user data.
                UpdateGameDataAsNeededIfUserDataHasChanged();

                // InningsPlayed grows only while below the tracking limit and only from a clean
                // start of inning, with no outs, a 0-0 count and empty bases, so a start-of-inning
                // reached with outs, a count or runners does not add to the total.
                if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < ENOUGH_INNINGS_PLAYED_TO_NOT_TRACK_FURTHER 
                    && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 
                    && ( !AppManager.Instance.ActiveGame.ManOnBase( 1 ) && !AppManager.Instance.ActiveGame.ManOnBase( 2 ) && !AppManager.Instance.ActiveGame.ManOnBase( 3 ) ) )
                {
                    AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed++;
                    SaveUserStatsToServerSilent();
                }

                // The auto-sim request is cleared for each new half inning. A simulated half goes
                // straight to STATE_DO_SIMULATION_FOR_HALF_INNING through a nested SetState, whose
                // listeners are notified before this call's own notification.
                bUserWantsToAutoSimOneTurn = false;
				if ( ShouldHalfInningBeSimulated( AppManager.Instance.ActiveGame.Scoreboard.Inning, AppManager.Instance.ActiveGame.Scoreboard.InningHalf ) )
				{
					SetState( STATE_DO_SIMULATION_FOR_HALF_INNING );
				}
				else
				{
					// When franchise player games still need deducting, the popup's dismiss
					// callback does that first; otherwise it only dismisses.
					if ( bNeedToDeductFranchisePlayerGamesRemainingOnStartInning )
					{
						HUDController.Instance.ShowStartOfInningPopup( new Action( UpdateFranchisePlayerGamesRemainingThenDismissStartOfInningPopup ) );
					}
					else
					{
	               		HUDController.Instance.ShowStartOfInningPopup( new Action(DismissStartOfInningPopup) );
					}
				}
				break;


            case STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE:
				// if the user has any ice wraps, then we'll ask if they want to use or not use an ice wrap.

				if ( AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned( CONSUMABLE_CATEGORY_ICE_WRAP ) > 0 )
				{
					HUDController.Instance.ShowFirstTurnPopup( true, new Action( UseIceWrap ), new Action( DismissStartOfGamePopup ) );
				}
				else
				{
					// With no wraps owned the same popup opens with false, and its accept button
					// leads to the ice wrap purchase offer instead of using one; the decline
					// button dismisses the popup in both cases.
					HUDController.Instance.ShowFirstTurnPopup( false, new Action( TransitionToDoYouWantToBuyAnIceWrap ), new Action( DismissStartOfGamePopup ) );
				}
                break;

            case STATE_SHOW_HANDICAP_CHOICE:
                // Only the size of the rank gap matters, so it is made non-negative: visiting rank
                // 5 and home rank 2 give 3, as do 2 and 5.
                int iHandicapDivRankDiff = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank - AppManager.Instance.ActiveGame.HomeTeamDivisionRank;
                if ( iHandicapDivRankDiff < 0 )
                {
                    iHandicapDivRankDiff = -iHandicapDivRankDiff;
                }
                HUDController.Instance.ShowHandicapChoicePopup( iHandicapDivRankDiff, new Action( EnableHandicap ), new Action( DismissHandicapPopup ) );
                break;

            case SHOW_GAME_LENGTH_CHOICE:
                bool bEnableShortGameButton = true;
                bool bEnableLongGameButton = true;

				// A user at division rank 0 cannot pick the long game; simulation matchups then
				// override both flags so only the long game is offered whatever the rank.
				if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0 )
				{
					bEnableLongGameButton = false;
				}
				else
				{
                	bEnableLongGameButton = true;
				}

				if ( AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation 
				        || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation
						|| AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
				{
					bEnableShortGameButton = false;
					bEnableLongGameButton = true;
				}

                HUDController.Instance.ShowChooseGameLengthPopup( bEnableShortGameButton, bEnableLongGameButton, new Action( OnShortGameSelected ), new Action( OnFullGameSelected ) );
                break;

            case STATE_SHOW_MATCHUP_SCREEN:
                HUDController.Instance.ShowMatchupPopup( new Action( OnAutoMatchupComplete ), true );
                break;

            case STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP:
                string doYouWantToBuyIceWrapString = Strings.GetString( "You currently don't have any Ice Wraps!" );
                bool useGoldNotCash2;
                // Any currency other than SOFT is shown as gold. The two flags after it are false
                // and true here and true and false in the energy bar offer.
                if ( buySingleConsumableCurrency == ECurrencyType.SOFT )
                {
                    useGoldNotCash2 = false;
                }
                else
                {
                    useGoldNotCash2 = true;
                }

				HUDController.Instance.ShowDoYouWantToBuyInGameFlowPopup( doYouWantToBuyIceWrapString, buySingleConsumableCost, useGoldNotCash2, false, true, new Action( PurchaseAndUseIceWrap ), new Action( TransitionToShowStartOfGameIceWrapChoice ) );
                break;

			case STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME:
				bool bUseGoldNotCash;
				int iCostOfContinuing;

				// The cost comes back through the out parameter and the return value says whether
				// it is hard currency, both for the current round of the tournament the user is
				// registered in.
				BracketTournament tournaments = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID( AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId );

				bUseGoldNotCash = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound( tournaments, out iCostOfContinuing );

				HUDController.Instance.ShowDoYouWantToRestartATournamentGame( Strings.GetString( "Try Again?" ), Strings.GetString( "Stay in the Tournament and restart this game!" ), Strings.GetString( "No Thanks!" ), iCostOfContinuing, bUseGoldNotCash, new Action( TryToRestartTournamentGame ), new Action( DontRestartTournamentGame ) );
				break;

            case STATE_SHOW_DO_YOU_WANT_A_REMATCH:
                string doYouWantARematchDialogTitle = Strings.GetString( "Start a Rematch ?" );
                string doYouWantARematchDialogText1 = Strings.GetString( "Yes!" );
                string doYouWantARematchDialogText2 = Strings.GetString( "Not Now" );
                // Declining a rematch moves to the not-your-turn flow.
                HUDController.Instance.Show2ChoicesPopup( doYouWantARematchDialogTitle, doYouWantARematchDialogText1, doYouWantARematchDialogText2, new Action( CreateARematch ), new Action( TransitionToNotYourTurn ) );
                break;

            case STATE_NOT_YOUR_TURN:
                HUDController.Instance.ShowNotYourTurnPopup( new Action( DismissNotYourTurnPopup ), bOverrideInningLogText );
                break;


			case STATE_SHOW_PITCHING_CHANGE_CONFIRMATION:
				PlayerData newPitcherData;
				// In the middle half the visiting team's pitcher is reported as the new one; in
				// every other half the home team's pitcher is.
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle )
				{
					newPitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.VisitingTeam.Pitcher );
				}
				else
				{
					newPitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.HomeTeam.Pitcher );
				}
				string newPitcherConfirmationText = Strings.GetString( "{0} is now pitching" );
				HUDController.Instance.ShowNewPitcherPopup( string.Format( newPitcherConfirmationText, newPitcherData.Lastname ), newPitcherData.ID, new Action( DismissPitchingChangeConfirmationPopup ) );
				break;

            case STATE_SHOW_RUNNER_CHANGE_CONFIRMATION:
                // The pinch-runner confirmation reuses the pitcher popup and the text variable
                // declared in the previous case; a runner on first is reported ahead of one on
                // second.
                PlayerData newPinchRunnerData;
                if ( AppManager.Instance.ActiveGame.ManOnBase(1) )
                {
                    newPinchRunnerData = AppManager.Instance.ActiveGame.PlayerOnFirstData;
                    newPitcherConfirmationText = Zenmetor.Localization.Strings.GetString( "{0} is now on First Base" );
                }
                else
                {
                    newPinchRunnerData = AppManager.Instance.ActiveGame.PlayerOnSecondData;
                    newPitcherConfirmationText = Zenmetor.Localization.Strings.GetString( "{0} is now on Second Base" );
                }

                HUDController.Instance.ShowNewPitcherPopup( string.Format( newPitcherConfirmationText, newPinchRunnerData.Lastname ), newPinchRunnerData.ID, new Action( DismissPinchRunnerChangeConfirmationPopup ) );
                break;

            case STATE_END_OF_CURRENT_SESSION:
                // Ending the session saves the game to the server; no popup is opened here.
                StoreGameToServer();
                break;

            case STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION:
                // STATE_POST_PITCH opens this popup when a bunting batter reaches two strikes.
                string takingBuntOffString = Strings.GetString( "\n2 Strikes\n\nBatter is no longer bunting" );
                HUDController.Instance.ShowTextPopup( takingBuntOffString, new Action( DismissTakingOffBuntConfirmationPopup ) );
                break;

			case STATE_SHOW_PITCHER_STATUS:
				PlayerData pitcherData2;
				TeamData teamMaybeChangingPitchers;

				// The middle half reads the visiting team's pitcher and any other half the home
				// team's, matching the pitching change confirmation.
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle )
				{
					pitcherData2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.VisitingTeam.Pitcher );
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.VisitingTeam;
				}
				else
				{
					pitcherData2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.HomeTeam.Pitcher );
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.HomeTeam;
				}
				string messageChangePitcher = String.Empty;
				// Fatigue is reported first when present, then struggling, and otherwise the
				// pitcher is described as strong.
				if ( baseballSim.IsPitcherOnTeamFatiguing( teamMaybeChangingPitchers ) )
				{
					messageChangePitcher = string.Format( Strings.GetString( "{0}: {1}" ), pitcherData2.Lastname, baseballSim.GetPitcherFatigueLevelString( teamMaybeChangingPitchers ) );
				}
				else if ( baseballSim.IsPitcherOnTeamStruggling( teamMaybeChangingPitchers ) )
				{
                    messageChangePitcher = string.Format( Strings.GetString("{0} is struggling" ), pitcherData2.Lastname );
				}
				else
				{
                    messageChangePitcher = string.Format( Strings.GetString( "{0} is still strong" ), pitcherData2.Lastname );
                }

                // The two reliever candidates decide whether a change is possible: when both IDs
                // are null the popup gets a null change action. Energy bar ownership separately
                // picks between using one and being offered one to buy.
                string pitcherChange1ID = baseballSim.GetIDForChangePitcher( true );
                string pitcherChange2ID = baseballSim.GetIDForChangePitcher( false );
                if ( pitcherChange1ID != null || pitcherChange2ID != null )
                {
                    if ( AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned( CONSUMABLE_CATEGORY_ENERGY_BAR ) > 0 )
                    {
                        HUDController.Instance.ShowChangePitcherPopup( pitcherData2, teamMaybeChangingPitchers, messageChangePitcher, true, new Action( ChangePitcherAction ), new Action( ChangePitcherUseEnergyBar ), new Action( ChangePitcherKeepGoing ) );
                    }
                    else
                    {
                        HUDController.Instance.ShowChangePitcherPopup( pitcherData2, teamMaybeChangingPitchers, messageChangePitcher, false, new Action( ChangePitcherAction ), new Action( TransitionToDoYouWantToBuyAnEnergyBar ), new Action( ChangePitcherKeepGoing ) );
                    }
                }
                else
                {
                    if ( AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned( CONSUMABLE_CATEGORY_ENERGY_BAR ) > 0 )
                    {
                        HUDController.Instance.ShowChangePitcherPopup( pitcherData2, teamMaybeChangingPitchers, messageChangePitcher, true, null, new Action( ChangePitcherUseEnergyBar ), new Action( ChangePitcherKeepGoing ) );
                    }
                    else
                    {
                        HUDController.Instance.ShowChangePitcherPopup( pitcherData2, teamMaybeChangingPitchers, messageChangePitcher, false, null, new Action( TransitionToDoYouWantToBuyAnEnergyBar ), new Action( ChangePitcherKeepGoing ) );
                    }
                }
				break;

            case STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR:
                string doyouWantToBuyEnergyBarString = Strings.GetString( "You currently don't have any Energy Bars!" );
                bool useGoldNotCash;
                if ( buySingleConsumableCurrency == ECurrencyType.SOFT )
                {
                    useGoldNotCash = false;
                }
                else
                {
                    useGoldNotCash = true;
                }

                HUDController.Instance.ShowDoYouWantToBuyInGameFlowPopup( doyouWantToBuyEnergyBarString, buySingleConsumableCost, useGoldNotCash, true, false, new Action( ChangePitcherPurchaseAndUseEnergyBar ), new Action( TransitionToShowPitcherStatus ) );
                break;

			case STATE_SHOW_PITCHER_SELECTION:
				// A reliever slot stays null when no candidate ID is returned, and the popup
				// receives it as null.
				PlayerData currentPitcher;
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle )
				{
                    currentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.VisitingTeam.Pitcher );
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.VisitingTeam;
				}
				else
				{
                    currentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.HomeTeam.Pitcher );
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.HomeTeam;
				}

				PlayerData nextPitcher1 = null;
				string new1ID = baseballSim.GetIDForChangePitcher( true );
				if ( new1ID != null )
				{
					nextPitcher1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( new1ID );
				}

				PlayerData nextPitcher2 = null;
				string new2ID = baseballSim.GetIDForChangePitcher( false );
				if ( new2ID != null )
				{
					nextPitcher2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( new2ID );
				}

                // The fatiguing and the default branch both format the fatigue level string; only
                // a struggling pitcher gets the fixed text.
                string changePitcherOptionFatigueString;
				if ( baseballSim.IsPitcherOnTeamFatiguing( teamMaybeChangingPitchers ) )
				{
                    changePitcherOptionFatigueString = string.Format( Strings.GetString("is {0}"), baseballSim.GetPitcherFatigueLevelString( teamMaybeChangingPitchers ) );
				}
				else if ( baseballSim.IsPitcherOnTeamStruggling( teamMaybeChangingPitchers ) )
				{
                    changePitcherOptionFatigueString = Strings.GetString( "is struggling" );
				}
				else
				{
                    changePitcherOptionFatigueString = string.Format( Strings.GetString("is {0}"), baseballSim.GetPitcherFatigueLevelString( teamMaybeChangingPitchers ) );
				}

				HUDController.Instance.ShowChangePitcherSelectionPopup( currentPitcher, teamMaybeChangingPitchers, changePitcherOptionFatigueString, nextPitcher1, nextPitcher2,
                                                                        new Action( ChangePitcherSelectionChoice1 ), new Action( ChangePitcherSelectionChoice2 ), new Action( ChangePitcherSelectionKeepGoing ) );
				break;

			case STATE_SHOW_PINCH_HITTER_SELECTION:
				// The variable named for pitching changes is reused to hold the batting team: the
				// visitors in the top half, the home team otherwise.
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				{
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.VisitingTeam;
				}
				else
				{
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.HomeTeam;
				}

				// The current hitter is the player at NextBatterSlot in the team's batting order.
				PlayerData currentHitter = AppManager.Instance.StorageManager.PlayerDataList.getByID( teamMaybeChangingPitchers.BattingOrder[teamMaybeChangingPitchers.NextBatterSlot] );

                // Each of the three subs is kept only if the sim allows it as a pinch hitter for
                // this batter; rejected subs are set to null.
                string sub1ID = teamMaybeChangingPitchers.RosterData.Sub1;
                if ( !baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter( sub1ID, teamMaybeChangingPitchers ) )
				{
					sub1ID = null;
				}

				string sub2ID = teamMaybeChangingPitchers.RosterData.Sub2;
				if ( !baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter( sub2ID, teamMaybeChangingPitchers ) )
				{
					sub2ID = null;
				}

				string sub3ID = teamMaybeChangingPitchers.RosterData.Sub3;
				if ( !baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter( sub3ID, teamMaybeChangingPitchers ) )
				{
					sub3ID = null;
				}

                // pinchHitter1 takes the first eligible sub in order 1, 2, 3, and that sub's ID is
                // cleared so it cannot also fill the second slot; pinchHitter2 takes the next
                // remaining one. With sub1 rejected and subs 2 and 3 eligible, the slots get sub2
                // and sub3. Both are fields, so the picks outlive this call.
                pinchHitter1 = null;
                if ( sub1ID != null )
                {
                    pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub1ID );
                    sub1ID = null;
                }
                else if ( sub2ID != null )
                {
                    pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub2ID );
                    sub2ID = null;
                }
                else if ( sub3ID != null )
                {
                    pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub3ID ); ;
                    sub3ID = null;
                }

				// The second slot is filled only when the first one was, so a single eligible sub
				// always appears in the first slot.
				pinchHitter2 = null;
				if ( pinchHitter1 != null )
				{
					if ( sub2ID != null )
					{
						pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub2ID );
					}
					else if ( sub3ID != null )
					{
						pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub3ID );
					}
				}

                HUDController.Instance.ShowChangePinchHitterSelectionPopup( currentHitter, pinchHitter1, pinchHitter2, new Action( ChangePinchHitterSelectionChoice1 ), new Action( ChangePinchHitterSelectionChoice2 ), new Action( ChangePinchHitterSelectionKeepGoing ), true );
				break;

			case STATE_SHOW_PINCH_RUNNER_SELECTION:
				if ( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				{
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.VisitingTeam;
				}
				else
				{
					teamMaybeChangingPitchers = AppManager.Instance.ActiveGame.HomeTeam;
				}

                // The runner shown is the one on first when occupied, otherwise the one on second,
                // and that runner's speed is passed to each eligibility check.
                PlayerData currentRunner;
				if ( AppManager.Instance.ActiveGame.ManOnBase(1) )
                {
                    currentRunner = AppManager.Instance.ActiveGame.PlayerOnFirstData;
                }
                else
                {
                    currentRunner = AppManager.Instance.ActiveGame.PlayerOnSecondData;
                }

                int runnerSpeed = currentRunner.SpeedRating;

				sub1ID = teamMaybeChangingPitchers.RosterData.Sub1;
				if ( !baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner( sub1ID, teamMaybeChangingPitchers, runnerSpeed ) )
				{
					sub1ID = null;
				}

				sub2ID = teamMaybeChangingPitchers.RosterData.Sub2;
				if ( !baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner( sub2ID, teamMaybeChangingPitchers, runnerSpeed ) )
				{
					sub2ID = null;
				}

				sub3ID = teamMaybeChangingPitchers.RosterData.Sub3;
				if ( !baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner( sub3ID, teamMaybeChangingPitchers, runnerSpeed ) )
				{
					sub3ID = null;
				}

				// The same first-then-next selection as for pinch hitters fills the pinchHitter1
				// and pinchHitter2 fields, and the same popup opens with false as its last
				// argument and the pinch-runner callbacks.
				pinchHitter1 = null;
				if ( sub1ID != null )
				{
					pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub1ID );
					sub1ID = null;
				}
				else if ( sub2ID != null )
				{
					pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub2ID );
					sub2ID = null;
				}
				else if ( sub3ID != null )
				{
					pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub3ID ); ;
					sub3ID = null;
				}

				pinchHitter2 = null;
				if ( pinchHitter1 != null )
				{
					if ( sub2ID != null )
					{
						pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub2ID );
					}
					else if ( sub3ID != null )
					{
						pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( sub3ID );
					}
				}

				HUDController.Instance.ShowChangePinchHitterSelectionPopup( currentRunner, pinchHitter1, pinchHitter2, new Action( ChangePinchRunnerSelectionChoice1 ), new Action( ChangePinchRunnerSelectionChoice2 ), new Action( ChangePinchHitterSelectionKeepGoing ), false );
				break;

			case STATE_SHOW_DEBUG_INFO:
				// The template has seventeen placeholders, 0 through 16, filled in argument order.
				// The expected-hits value is a floating-point division, so a zero
				// TotalOutsAverageUsed yields infinity or NaN rather than an exception.
				string debugInfoText = "Debug: K/BB Cred V: {0}/{1} H: {2}/{3}\nPulls: {4}/{5}  Push: {6}/{7}  Weak {8}/{9}\nHits Expected: {10}  Actual {11}\nBB Exp {12} Actl {13} / H {14}  2B {15}  HR {16}";
				string debugMessage = String.Format( debugInfoText, AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits, AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits, AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits, AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits,
									AppManager.Instance.ActiveGame.Scoreboard.HitsOnPulledBalls, AppManager.Instance.ActiveGame.Scoreboard.BallPulledFair, AppManager.Instance.ActiveGame.Scoreboard.HitsOnPushedBalls, AppManager.Instance.ActiveGame.Scoreboard.BallPushedFair,
									AppManager.Instance.ActiveGame.Scoreboard.WeakContactHits, AppManager.Instance.ActiveGame.Scoreboard.WeakContacts,
									( AppManager.Instance.ActiveGame.Scoreboard.TotalBattingAverageUsed * 52.0f ) / AppManager.Instance.ActiveGame.Scoreboard.TotalOutsAverageUsed,
									AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits,
									AppManager.Instance.ActiveGame.Scoreboard.ExpectedWalks, AppManager.Instance.ActiveGame.Scoreboard.Walks, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits,
									AppManager.Instance.ActiveGame.Scoreboard.Doubles, AppManager.Instance.ActiveGame.Scoreboard.HRs );

                HUDController.Instance.ShowTextPopup( debugMessage, new Action( DismissDebugInfoPopup ) );
				break;

            case STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS:
                // The reward flag is cleared as the reward is shown; the popup's first line is
                // just the win or loss message.
                bRewardJustDetermined = false;

				bool isUserWinner = AppManager.Instance.ActiveGame.DidCurrentUserWon();
                string gamePrizePopupLine1;
                string gamePrizePopupLine2Base;
                string gamePrizePopupLine2Second;
                bool isHardCurrency = false;
                bool isSoftCurrency = false;
                bool isEnergyBar = false;
                bool isBonusGame = false;
				bool isIceWrap = false;
                bool isFranchisePlayerCoin = false;
                bool number1DraftPick = false;
                bool firstRoundDraftPick = false;
                bool secondRoundDraftPick = false;
                bool lateRoundDraftPick = false;
                if ( isUserWinner )
                {
                    gamePrizePopupLine1 = Strings.GetString( "You Won!" );
                }
                else
                {
                    gamePrizePopupLine1 = Strings.GetString( "You Lost" );
                }

                // Each reward type sets one matching flag for the popup and its second line:
                // currency rewards show only the quantity, other types a fixed name, and any
                // unlisted type an empty string.
                if ( reward != RewardType.None )
				{
                    gamePrizePopupLine2Base = Strings.GetString( "You Earned a Prize:" );

					switch ( reward )
					{
						case RewardType.SoftCurrency:
                            // Concatenating with string.Empty turns the int quantity into its
                            // decimal text, so 250 becomes "250".
                            gamePrizePopupLine2Second = string.Empty + iRewardQuantity;
                            isSoftCurrency = true;
							break;
						case RewardType.HardCurrency:
                            gamePrizePopupLine2Second = string.Empty + iRewardQuantity;
                            isHardCurrency = true;
							break;
						case RewardType.Number1DraftPick:
                            gamePrizePopupLine2Second = Strings.GetString("A Number 1 Draft Pick" );
                            number1DraftPick = true;
                            break;
						case RewardType.FirstRoundDraftPick:
                            gamePrizePopupLine2Second = Strings.GetString("A First Round Draft Pick" );
                            firstRoundDraftPick = true;
							break;
						case RewardType.SecondRoundDraftPick:
                            gamePrizePopupLine2Second = Strings.GetString("A Second Round Draft Pick" );
                            secondRoundDraftPick = true;
							break;
						case RewardType.LateRoundDraftPick:
                            gamePrizePopupLine2Second = Strings.GetString("A Late Round Draft Pick" );
                            lateRoundDraftPick = true;
							break;
						case RewardType.EnergyBar:
                            gamePrizePopupLine2Second = Strings.GetString("An Energy Bar" );
                            isEnergyBar = true;
							break;
						case RewardType.BonusGame:
                            gamePrizePopupLine2Second = Strings.GetString("A Bonus Game" );
                            isBonusGame = true;
							break;
						case RewardType.IceWrap:
                            gamePrizePopupLine2Second = Strings.GetString("An Ice Wrap" );
                            isIceWrap = true;
							break;
						case RewardType.FranchisePlayerCoin:
                            gamePrizePopupLine2Second = Strings.GetString("A Franchise Player Coin" );
                            isFranchisePlayerCoin = true;
							break;
						default:
							gamePrizePopupLine2Second = string.Empty;
							break;
					}
				}
				else
				{
                    gamePrizePopupLine2Base = Strings.GetString("Sorry! You Did Not Earn a Prize." );
                    gamePrizePopupLine2Second = string.Empty;
				}

				// The user's division is looked up by rank and supplies the playoff targets and
				// the division name used below.
				UserProgressionData currentUserProgressionData = AppManager.Instance.StorageManager.UserData.UserProgressionData;
				ProgressionDivision progressionDivisionOfUser = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank( currentUserProgressionData.DivisionRank );

				string gamePrizePopupLine3;
				string gamePrizeResultPopupLine4a;

                bool isVisitingTeam = AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam();
                
                // The third line names the matchup type for playoff, tournament and league games;
                // other games show division status only after a win.
                if ( AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation )
				{
                    gamePrizePopupLine3 = Strings.GetString( "This Was a Playoff Game!" );
                }
                else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation )
				{
                    gamePrizePopupLine3 = Strings.GetString( "This was a Tournament Game!" );
				}
				else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
				{
                    gamePrizePopupLine3 = Strings.GetString( "This was a League Game!" );
				}
				else
				{
					if ( isUserWinner )
					{
						// A win while in the playoffs, but not just qualified, says so. Otherwise
						// it is a division win when the user's rank is no greater than the
						// opponent's, with the opponent chosen by whether the user is the visiting
						// team: a user ranked 3 beating a rank 3 or rank 5 team qualifies, beating
						// a rank 2 team does not.
						if ( currentUserProgressionData.CurrentlyInPlayoffs && !currentUserProgressionData.JustMadePlayoffs )
						{
                            gamePrizePopupLine3 = Strings.GetString( "You are already in the Playoffs" );
                        }
                        else if ( ( isVisitingTeam && AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank <= AppManager.Instance.ActiveGame.HomeTeamDivisionRank )
						          || ( isVisitingTeam == false && AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank <= AppManager.Instance.ActiveGame.VisitingTeamDivisionRank ) )
						{
                            gamePrizePopupLine3 = Strings.GetString( "You Got a Division Win!" );
                        }
                        else
						{
                            gamePrizePopupLine3 = Strings.GetString( "This Was Not a Division Game" );
                        }
                    }
                    else
					{
						gamePrizePopupLine3 = string.Empty;
					}
				}

                string gamePrizeResultPopupLine5a;
				// For tournaments the fourth line follows RoundIndex after a win: 4, 3 and 2 each
				// have their own message, and any other value moves on to round 2. A loss always
				// reports elimination, and tournament and league games leave the fifth line empty.
				if ( AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation )
				{
                    if ( isUserWinner )
                    {
                        int iCurrentTournamentRound = AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;

                        if ( iCurrentTournamentRound == 4 )
                        {
                            gamePrizeResultPopupLine4a = Strings.GetString( "You have won the Tournament Championship!" );
                        }
						else if ( iCurrentTournamentRound == 3 )
                        {
                            gamePrizeResultPopupLine4a = Strings.GetString( "You are going to the Finals!" );
                        }
                        else if ( iCurrentTournamentRound == 2 )
                        {
                            gamePrizeResultPopupLine4a = Strings.GetString( "You will now advance to the Semi-Finals!" );
                        }
						else
						{
							gamePrizeResultPopupLine4a = Strings.GetString( "You will now move on to Round 2!" );
						}
                    }
                    else
                    {
                        gamePrizeResultPopupLine4a = Strings.GetString( "You have been eliminated from the Tournament" );
					}
					gamePrizeResultPopupLine5a = string.Empty;
				}
				else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
				{
					gamePrizeResultPopupLine4a = string.Empty;
					gamePrizeResultPopupLine5a = string.Empty;
				}
				else if ( currentUserProgressionData.JustLostPlayoffs )
				{
                    gamePrizeResultPopupLine4a = Strings.GetString( "You Lost the Playoffs" );

					// Wins still needed are the division target minus current division wins; any
					// value of 1 or less, including zero or negative, shows the single-win
					// message.
					int iPlayoffWinsLeftToPlayInBestOf = progressionDivisionOfUser.WinsToReachPlayoffs - currentUserProgressionData.DivisionWins;
					if ( iPlayoffWinsLeftToPlayInBestOf > 1 )
					{
                        string sOneWinTillNextTryCountString = Strings.GetString( "Win {0} Division Games to qualify again!" );
                        gamePrizeResultPopupLine5a = string.Format( sOneWinTillNextTryCountString, iPlayoffWinsLeftToPlayInBestOf );
					}
					else
					{
                        gamePrizeResultPopupLine5a = Strings.GetString( "Win 1 Division Game to qualify again!" );
					}
				}
				else if ( currentUserProgressionData.JustMadePlayoffs )
				{
                    string sOneWinForPlayoffsString = Strings.GetString( "You Made the {0} Playoffs!" );
                    gamePrizeResultPopupLine4a = string.Format( sOneWinForPlayoffsString, Strings.GetString( progressionDivisionOfUser.Name ) );

 
                    // Series length is shown as best N of 2N minus 1, so a target of 4 wins reads
                    // as best 4 of 7; a target of 1 gets the one-game wording.
                    if ( progressionDivisionOfUser.WinsToCompletePlayoffs == 1 )
					{
                        gamePrizeResultPopupLine5a = Strings.GetString( "It will be a One Game Playoff" );
                    }
                    else
					{
                        string sPlayoffsBesOfString = Strings.GetString( "It will be Best-{0}-of-{1} Games" );
                        gamePrizeResultPopupLine5a = string.Format( sPlayoffsBesOfString, progressionDivisionOfUser.WinsToCompletePlayoffs, progressionDivisionOfUser.WinsToCompletePlayoffs + progressionDivisionOfUser.WinsToCompletePlayoffs - 1 );
                    }
                }
                else if ( currentUserProgressionData.CurrentlyInPlayoffs )
                {
					if ( progressionDivisionOfUser.WinsToCompletePlayoffs == 1 )
					{
                        gamePrizeResultPopupLine4a = Strings.GetString( "It is a One Game Playoff" );
                        gamePrizeResultPopupLine5a = string.Empty;
                    }
                    else
					{
                        string sInPlayoffsBestOf = Strings.GetString( "The Playoffs are Best-{0}-of-{1} Games" );
                        gamePrizeResultPopupLine4a = string.Format( sInPlayoffsBestOf, progressionDivisionOfUser.WinsToCompletePlayoffs, progressionDivisionOfUser.WinsToCompletePlayoffs + progressionDivisionOfUser.WinsToCompletePlayoffs - 1 );
						// The series line compares playoff wins and losses. A leader with more
						// than one win shows both counts, with None for a zero; a 1-0 or 0-1
						// series uses the fixed text; ties above one game show the shared count;
						// 1-1 has its own text; 0-0 shows nothing.
						if ( currentUserProgressionData.PlayoffWins > currentUserProgressionData.PlayoffLosses )
						{
							if ( currentUserProgressionData.PlayoffWins > 1 )
							{
                                string sPlayoffsLeadOne = Strings.GetString( "You Lead, {0} Games to {1}" );

                                if ( currentUserProgressionData.PlayoffLosses == 0 )
								{
                                    gamePrizeResultPopupLine5a = string.Format( sPlayoffsLeadOne, currentUserProgressionData.PlayoffWins, Strings.GetString( "None" ) );
                                }
                                else
								{
                                    gamePrizeResultPopupLine5a = string.Format( sPlayoffsLeadOne, currentUserProgressionData.PlayoffWins, currentUserProgressionData.PlayoffLosses );
                                }
                            }
                            else
							{
                                gamePrizeResultPopupLine5a = Strings.GetString( "You Lead, 1 Game to None" );
                            }
						}
						else if ( currentUserProgressionData.PlayoffLosses > currentUserProgressionData.PlayoffWins )
						{
							if ( currentUserProgressionData.PlayoffLosses > 1 )
							{
                                string sPlayoffsTrailOne = Strings.GetString( "You're Down, {0} Games to {1}" );
                                if ( currentUserProgressionData.PlayoffWins == 0 )
								{
                                    gamePrizeResultPopupLine5a = string.Format( sPlayoffsTrailOne, currentUserProgressionData.PlayoffLosses, Strings.GetString( "None" ) );
                                }
                                else
								{
                                    gamePrizeResultPopupLine5a = string.Format( sPlayoffsTrailOne, currentUserProgressionData.PlayoffLosses, currentUserProgressionData.PlayoffWins );
                                }
                            }
                            else
							{
                                gamePrizeResultPopupLine5a = Strings.GetString( "You're Down, 1 Game to None" );
                            }
						}
						else if ( currentUserProgressionData.PlayoffLosses > 1 )
						{
                            string sPlayoffsTiedManyToManyOpt1 = Strings.GetString( "It's Tied, {0} Games Each" );
                            gamePrizeResultPopupLine5a = string.Format( sPlayoffsTiedManyToManyOpt1, currentUserProgressionData.PlayoffLosses );
                        }
						else if ( currentUserProgressionData.PlayoffLosses == 1 )
						{
                            gamePrizeResultPopupLine5a = Strings.GetString( "It's Tied, 1 Game Each" );
                        }
						else
						{
							gamePrizeResultPopupLine5a = string.Empty;
						}
					}
				}
				else
				{
                    // Outside the playoffs the fourth line gives the division's win target and the
                    // fifth the user's current division wins, with separate wording for exactly
                    // one win and nothing for zero.
                    string sMakePlayoffsString = Strings.GetString( "Win {0} Games to Reach the {1} Playoffs!" );
                    gamePrizeResultPopupLine4a = string.Format( sMakePlayoffsString, progressionDivisionOfUser.WinsToReachPlayoffs, Strings.GetString( progressionDivisionOfUser.Name ) );
                    if ( currentUserProgressionData.DivisionWins > 1 )
                    {
                        string sCurrentWinsString = Strings.GetString( "You have {0} {1} Wins!" );
                        gamePrizeResultPopupLine5a = string.Format( sCurrentWinsString, currentUserProgressionData.DivisionWins, Strings.GetString( progressionDivisionOfUser.Name ) );
                    }
                    else if ( currentUserProgressionData.DivisionWins == 1 )
                    {
                        string sCurrentWinsString = Strings.GetString( "You have 1 {0} Win!" );
                        gamePrizeResultPopupLine5a = string.Format( sCurrentWinsString, Strings.GetString( progressionDivisionOfUser.Name ) );
                    }
					else
					{
						gamePrizeResultPopupLine5a = string.Empty;
					}
				}

				HUDController.Instance.ShowPostGamePrizePopup( gamePrizePopupLine1, gamePrizePopupLine2Base, gamePrizePopupLine2Second,
                                                               isHardCurrency, isSoftCurrency, isBonusGame, isIceWrap, isEnergyBar, isFranchisePlayerCoin, number1DraftPick, firstRoundDraftPick, secondRoundDraftPick, lateRoundDraftPick,
                                                               gamePrizePopupLine3, gamePrizeResultPopupLine4a, gamePrizeResultPopupLine5a, new Action( DismissGamePrizeAndProgressionInfoPopup ) );
				break;

			case STATE_SHOW_PROGRESSION_CHAMPIONSHIP_AND_REWARDS:
                // The top division's champion gets a repeat message; any other playoff winner gets
                // a promotion line naming the division at the user's current DivisionRank.
                if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship )
                {
                    gamePrizePopupLine1 = Strings.GetString( "You Won the Championship!" );
                    gamePrizePopupLine3 = Strings.GetString( "Now try to do it again!" );
                }
                else
                {
                    gamePrizePopupLine1 = Strings.GetString("You Won the Playoffs!");
                    string promotionText = Strings.GetString( "You have been Promoted to: {0}" );
                    ProgressionDivision divisionPromoted = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank );
                    gamePrizePopupLine3 = string.Format( promotionText, Strings.GetString(divisionPromoted.Name) );
				}
                
                gamePrizePopupLine2Base = Strings.GetString( "You Earned These Prizes:" );

				string reward1Name = string.Empty;
				string reward2Name = string.Empty;
				string reward3Name = string.Empty;
				string reward4Name = string.Empty;
				// Slots 1 to 3 hold the championship rewards saved in
				// DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS. Slot 4 holds the normal end-of-game reward.
				for ( int i = 1; i <= 4; i++ )
				{
					int quantity;
					RewardType rewardType;
					if ( i <= 1 )
					{
						rewardType = progressionReward1;
						quantity = iProgressionReward1Quantity;
					}
					else if ( i == 2 )
					{
						rewardType = progressionReward2;
						quantity = iProgressionReward2Quantity;
					}
					else if ( i == 3 )
					{
						rewardType = progressionReward3;
						quantity = iProgressionReward3Quantity;
					}
					else
					{
						rewardType = reward;
						quantity = iRewardQuantity;
					}
					
					// Each slot's type becomes display text: currencies show only the quantity,
					// listed item types a fixed name, and any type not listed, such as None,
					// leaves the slot empty.
					string rewardName = string.Empty;
					switch ( rewardType )
					{
						case RewardType.SoftCurrency:
							rewardName = string.Empty + quantity;
							break;
						case RewardType.HardCurrency:
							rewardName = string.Empty + quantity;
							break;
						case RewardType.Number1DraftPick:
							rewardName = Strings.GetString("A Number 1 Draft Pick" );
							break;
						case RewardType.FirstRoundDraftPick:
							rewardName = Strings.GetString("A First Round Draft Pick" );
							break;
						case RewardType.SecondRoundDraftPick:
							rewardName = Strings.GetString("A Second Round Draft Pick" );
							break;
						case RewardType.LateRoundDraftPick:
							rewardName = Strings.GetString("A Late Round Draft Pick" );
							break;
						case RewardType.EnergyBar:
							rewardName = Strings.GetString("An Energy Bar" );
							break;
						case RewardType.BonusGame:
							rewardName = Strings.GetString("An Bonus Game" );
							break;
						case RewardType.IceWrap:
							rewardName = Strings.GetString("An Ice Wrap" );
							break;
						case RewardType.FranchisePlayerCoin:
							rewardName = Strings.GetString("A Franchise Player Coin" );
							break;
					}

					if ( i <= 1 )
					{
						reward1Name = rewardName;
					}
					else if ( i == 2 )
					{
						reward2Name = rewardName;
					}
					else if ( i == 3 )
					{
						reward3Name = rewardName;
					}
					else
					{
						reward4Name = rewardName;
					}
				}

				// Names and raw reward types are both passed in slot order, with the normal game
				// reward in the fourth slot.
				HUDController.Instance.ShowPostLevelUpPrizePopup( gamePrizePopupLine1, gamePrizePopupLine3, gamePrizePopupLine2Base, reward1Name, progressionReward1, reward2Name, progressionReward2, reward3Name, progressionReward3, reward4Name, reward, new Action( DismissPostLevelUpProgressionRewardsInfoPopup ) );
                break;

			case 12:
				// End-of-game player stats are updated only when neither team's post-game user
				// data update flag is set; this case checks soundManager for null before each use.
				if ( !AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate && !AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate )
				{
					baseballSim.UpdateEndOfGamePlayerStats();
				}

				if ( soundManager != null )
				{
					soundManager.PlayAnnouncerThatsTheGame( Vector3.zero );
				}

				// The user's team is found by comparing the visiting team's user ID with the local
				// user's ID; a tie is not a win, so a tied game plays the boo.
				bool didUserWinGame = false;
				if ( AppManager.Instance.ActiveGame.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID )
				{
					if ( AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore )
					{
						didUserWinGame = true;
					}
				}
				else if ( AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore )
				{
					didUserWinGame = true;
				}

				if ( soundManager != null )
				{
					if ( didUserWinGame )
					{
						soundManager.PlayLongPostPlayStinger( Vector3.zero );
						soundManager.PlayAudioSource( AudioCrowdSmallCheer, 1.0f, 1.0f );
					}
					else
					{
						soundManager.PlayAudioSource( AudioCrowdBoo, 1.0f, 1.0f );
					}
					soundManager.SetBackgroundCrowdVolumeGradual( 0.0f, false );
				}

				HUDController.Instance.ShowEndOfGamePopup( didUserWinGame, AppManager.Instance.ActiveGame.VisitingTeam.Name, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors,
				                                           AppManager.Instance.ActiveGame.HomeTeam.Name, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors,
				                                           new Action( DismissEndOfGamePopup ) );
				break;

            case STATE_UPDATE_PROGRESSION_DATA_FOR_USER:
                bool useServerForUserProgression;
                // Each matchup type updates its own progression data, and the returned flag
                // decides whether a server save starts. When it is false the network progress is
                // shown and UserProgressionSaveComplete is called directly with true, so the flow
                // moves on without a save.
                if ( AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation )
                {
                    useServerForUserProgression = AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser( AppManager.Instance.ActiveGame );
                }
				else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
				{
					useServerForUserProgression = AppManager.Instance.GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser( AppManager.Instance.ActiveGame, false );
				}
                else
                {
                    useServerForUserProgression = AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser( AppManager.Instance.ActiveGame );
                }

				if ( useServerForUserProgression )
				{
					if ( AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation )
					{
						SaveUserBracketPlayoffToServer();
					}
					else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
					{
						SaveLeagueInfoForLeagueAndLocalUserToServer( AppManager.Instance.ActiveGame.LeagueID );
					}
                    else
                    {
                        SaveUserProgressionToServer();

						// The level-up analytics event is sent only on the normal progression
						// path, after its save has been started.
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted )
						{
							GameAnalytics.ReportProgressionLevelUp();
						}
                    }
				}
				else
				{
					HUDController.Instance.ShowNetworkProgress();
					UserProgressionSaveComplete( true );
				}
				break;

			case DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS:
                // The three championship slots are rolled separately, with quantities stored in
                // fields that STATE_SHOW_PROGRESSION_CHAMPIONSHIP_AND_REWARDS reads as slots 1 to
                // 3; each is reported to analytics before the save.
                progressionReward1 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin( 1, out iProgressionReward1Quantity );
                progressionReward2 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin( 2, out iProgressionReward2Quantity );
                progressionReward3 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin( 3, out iProgressionReward3Quantity );

                GameAnalytics.ReportRewardEarned( progressionReward1, iProgressionReward1Quantity );
                GameAnalytics.ReportRewardEarned( progressionReward2, iProgressionReward2Quantity );
                GameAnalytics.ReportRewardEarned( progressionReward3, iProgressionReward3Quantity );

                UpdateAndSaveUserDataProgressionLevelUpRewardsToServer( true );
                break;

			case STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS:
				// Stats are updated before achievements are checked, and both happen before the
				// server save.
				AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser( AppManager.Instance.ActiveGame );

				UpdateUserAchievementsAsAppropriate( true );
				
				SaveUserStatsToServer();
				break;

			case STATE_UPDATE_USER_REWARDS:
                // A tie counts as a loss for the user here, the same as in the end-of-game popup.
                bool userWon;
                if ( AppManager.Instance.StorageManager.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID )
                {
                    if ( AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore )
                    {
                        userWon = true;
                    }
                    else
                    {
                        userWon = false;
                    }
                }
                else
                {
                    if ( AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore )
                    {
                        userWon = true;
                    }
                    else
                    {
                        userWon = false;
                    }
                }

                // League and tournament games first try the payoff mapping from their config. The
                // fallback to the general end-of-game reward checks the reward field as it stands,
                // so it runs when the mapping returned None, or when no mapping was tried and the
                // field already held None.
                if ( AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation )
                {
                    LeagueData userLeague = AppManager.Instance.StorageManager.UserData.LeagueList.Get( AppManager.Instance.ActiveGame.LeagueID );
                    if ( userLeague != null )
                    {
                        LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID( userLeague.LeagueTypeId );
                        if ( leagueConfig != null )
                        {
                            reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueOrTourneyGame( userWon, leagueConfig.EndOfGameRewardPayoffMappingWin, leagueConfig.EndOfGameRewardPayoffMappingLoss, out iRewardQuantity );
                        }
                    }
                    if ( reward == RewardType.None )
                    {
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame( userWon, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity );
                    }
                }
                else if ( AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation )
                {
                    BracketTournamentData bracketTourney = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
                    if ( bracketTourney != null )
                    {
                        BracketTournament bracketConfig = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID( bracketTourney.BracketTournamentId );
                        if ( bracketConfig != null )
                        {
                            reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueOrTourneyGame( userWon, bracketConfig.EndOfGameRewardPayoffMappingWin, bracketConfig.EndOfGameRewardPayoffMappingLoss, out iRewardQuantity );
                        }
                    }
                    if ( reward == RewardType.None )
                    {
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame( userWon, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity );
                    }
                }
                else
				{
					reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame( userWon, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity );
				}

                // The chosen reward and quantity are reported before the user data is updated and
                // saved.
                GameAnalytics.ReportRewardEarned( reward, iRewardQuantity );
                
				UpdateAndSaveUserDataForRewardTypeToServer();
                break;

            case STATE_SHOW_UPDATED_SCORE:
                string inningOrdinalString = StringUtils.Ordinalize( AppManager.Instance.ActiveGame.Scoreboard.Inning );
                string scoreString;
                string leadOrTieString;
                string firstSecondString;
                // When scores differ, the leader's name and score come first, so the line reads 5
                // - 3 whichever side leads; in a tie both values are equal, so the visiting score
                // fills both slots.
                if ( AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore != AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore )
				{
                    firstSecondString = Strings.GetString( "{0} now leads:" );
                    string leadString;
                    int currentLeadPoints;
                    int currentDeficitPoints;
                    if ( AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore )
					{
                        leadString = AppManager.Instance.ActiveGame.VisitingTeam.Name;
                        currentLeadPoints = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                        currentDeficitPoints = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
					}
					else
					{
                        leadString = AppManager.Instance.ActiveGame.HomeTeam.Name;
                        currentLeadPoints = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
						currentDeficitPoints = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
					}

                    leadOrTieString = string.Format( firstSecondString, leadString );

                    firstSecondString = Strings.GetString( "{0} - {1}" );
                    scoreString = string.Format( firstSecondString, currentLeadPoints, currentDeficitPoints );
				}
				else
				{
                    leadOrTieString = Strings.GetString( "It's all tied up!" );

                    firstSecondString = Strings.GetString( "{0} - {1}" );
                    scoreString = string.Format( firstSecondString, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore );
				}

                // The inning label formats the InningHalf enum value with the ordinal inning, as
                // in the end-of-inning popup.
                firstSecondString = Strings.GetString( "{0} of {1}" );
                firstSecondString = string.Format( firstSecondString, AppManager.Instance.ActiveGame.Scoreboard.InningHalf, inningOrdinalString );

                HUDController.Instance.ShowUpdatedScorePopup( leadOrTieString, scoreString, firstSecondString, new Action<ControlStateController>( DismissUpdatedScorePopup ) );
                break;

			case STATE_PRE_AT_BAT:
				// The sim's expected at-bat style, which STATE_POST_PITCH reads on strikes, is
				// computed here from pitcher, batter and the user's innings played.
				baseballSim.ComputeAndSetAtBatExpectedStyle( fieldingManager.Pitcher.Data, fieldingManager.Batter.Data, AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed );
				break;

			case STATE_POST_PITCH:
				// The catcher catches the pitch unless the result is a wild pitch or passed ball.
				HUDController.Instance.playerInfo.ShowSpeedInfo( fSpeedCurrentPitch );

				if ( baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall )
				{
					fieldingManager.HaveCatcherCatchPitch();
				}

				// The crowd volume, pitch target and runner count are captured once and drive
				// every crowd reaction below.
				float fCrowdVolumePitchCall = soundManager.CrowdCurrentVolume();
				EHorizontalTarget basicHorizTarget = fieldingManager.Pitcher.currentHorizontalTarget;
				EVerticalTarget basicVertTarget = fieldingManager.Pitcher.currentVerticalTarget;

				int iNumMenOnBase = 0;
				if ( AppManager.Instance.ActiveGame.ManOnBase(1) )
				{
					iNumMenOnBase++;
				}
				if ( AppManager.Instance.ActiveGame.ManOnBase(2) )
				{
					iNumMenOnBase++;
				}
				if ( AppManager.Instance.ActiveGame.ManOnBase(3) )
				{
					iNumMenOnBase++;
				}

				// bTwoOrMoreMenOnBase is true with runners on at least two of the three bases.
				bool bTwoOrMoreMenOnBase = iNumMenOnBase > 1;

				if ( WasPitchAStrike() )
				{
					AppManager.Instance.ActiveGame.Scoreboard.Strikes++;

                    soundManager.PlayUmpStrikeAfterBriefDelay( AppManager.Instance.ActiveGame.Scoreboard.Strikes, Vector3.zero );

					// Strike text is shown only when no steal is on and the pitch is not a wild
					// pitch or passed ball; the count change and ump call above happen in every
					// case.
					if ( !IsStealing && baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall )
					{
						if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 )
						{
							if ( WasItAFoulTip() )
							{
								HUDController.Instance.ShowText( Strings.GetString( "Foul Tip!\nStrike 1!" ),  new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
							else
							{
								string strikeText = Strings.GetString( "Strike!" );
                                // Hints are added only for users below the beginner innings
                                // threshold or in the tutorial; early is checked before late and
                                // late before a bad pitch, so at most one hint line is added.
                                if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD || AppManager.Instance.ActiveGame.IsTutorial )
                                {
	                                if ( bSwungTooEarly )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Swung Too Early" );
	                                }
	                                else if ( bSwungTooLate )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Swung Too Late" );
	                                }
	                                else if ( bSwungAtBadPitch )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Wait For a Good Pitch" );
	                                }
								}

								HUDController.Instance.ShowText( Strings.GetString( strikeText ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}

						}
						else if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 )
						{
							// A bunting batter reaching two strikes triggers a nested SetState to
							// the bunt-off popup instead of strike text; afterwards this case
							// still runs the two-strike crowd reaction below.
							if ( IsBunting )
							{
								SetState( STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION );
							}
							else if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 )
                            {
								HUDController.Instance.ShowText( Strings.GetString( "Strike!\nFull Count!" ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
							else if ( WasItAFoulTip() )
							{
                                HUDController.Instance.ShowText( Strings.GetString( "Foul Tip!\nStrike 2!" ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
							else
							{
								string strikeText = Strings.GetString( "Strike 2!" );
                                if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD || AppManager.Instance.ActiveGame.IsTutorial )
                                {
	                                if ( bSwungTooEarly )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Swung Too Early" );
	                                }
	                                else if ( bSwungTooLate )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Swung Too Late" );
	                                }
	                                else if ( bSwungAtBadPitch )
	                                {
	                                    strikeText += "\n" + Strings.GetString( "Wait For a Good Pitch" );
	                                }
								}

								HUDController.Instance.ShowText( Strings.GetString( strikeText ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
						}
						else
						{
							// The third strike forces and stores a strikeout result before sounds
							// play; a called third strike away from the medium-center target also
							// draws a boo.
							baseballSim.ForceHitResultToStrikeout();
							StoreGameHitResult();
							soundManager.PlayAudioSource( AudioCrowdGroan, 0.2f, fCrowdVolumePitchCall * 2.0f );

							if ( !DidBatterSwingAndMiss () )
							{
								if ( basicVertTarget != EVerticalTarget.Medium || basicHorizTarget != EHorizontalTarget.Center )
								{
									soundManager.PlayAudioSource( AudioCrowdBoo, 0.3f, fCrowdVolumePitchCall );
								}
							}

							fieldingManager.MakePitcherHappy();
							fieldingManager.StartBaserunnersAfterStrikeout();
						}

						// On strike one, a loud crowd, two or more runners, or a called strike
						// after more than one ball gives a half-volume groan. Otherwise a swinging
						// miss groans only after more than one ball on a pitch with vertical
						// target Out and an off-center horizontal target, and a called strike off
						// the middle boos above 0.25 volume or sounds surprised at or below it.
						if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 )
						{
							if ( fCrowdVolumePitchCall > 0.4f || bTwoOrMoreMenOnBase || ( AppManager.Instance.ActiveGame.Scoreboard.Balls > 1 && !DidBatterSwingAndMiss() ) )
							{
								soundManager.PlayAudioSource( AudioCrowdGroan, 0.2f, fCrowdVolumePitchCall * 0.5f );
							}
							else if ( DidBatterSwingAndMiss() )
							{
								if ( AppManager.Instance.ActiveGame.Scoreboard.Balls > 1 && basicVertTarget == EVerticalTarget.Out && basicHorizTarget != EHorizontalTarget.Center )
								{
									soundManager.PlayAudioSource( AudioCrowdGroan, 0.2f, fCrowdVolumePitchCall * 0.75f );
								}
							}
							else if ( !DidBatterSwingAndMiss() )
							{
								if ( basicVertTarget != EVerticalTarget.Medium || basicHorizTarget != EHorizontalTarget.Center )
								{
									if ( fCrowdVolumePitchCall > 0.25f )
									{
										soundManager.PlayAudioSource( AudioCrowdBoo, 0.5f, fCrowdVolumePitchCall );
									}
									else
									{
										soundManager.PlayAudioSource( AudioCrowdSurprise, 0.5f, fCrowdVolumePitchCall );
									}
								}
							}
						}
						else if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 )
						{
							// Strike two builds three flags and plays at most one sound, checked
							// in the order groan, surprise, boo. A called strike off center sets
							// groan 40% of the time and surprise otherwise; a called strike on the
							// medium-center target with no balls sets boo. Boo is also set by a
							// crowd above 0.5, two or more runners, or a 20% roll.
							bool crowdBoo = false;
							bool crowdSurprise = false;
							bool crowdGroan = false;

							if ( !DidBatterSwingAndMiss () )
							{
								if ( basicVertTarget != EVerticalTarget.Medium || basicHorizTarget != EHorizontalTarget.Center )
								{
									float fBRNG = UnityEngine.Random.Range( 0.0f, 1.0f );
									if ( fBRNG < 0.4f )
									{
										crowdGroan = true;
									}
									else
									{
										crowdSurprise = true;
									}
								}
								else
								{
									if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 )
									{
										crowdBoo = true;
									}
								}
							}

							if ( fCrowdVolumePitchCall > 0.5f || bTwoOrMoreMenOnBase )
							{
								crowdBoo = true;
							}
							else if ( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.2f )
							{
								crowdBoo = true;
							}

							// The groan flag plays the boo clip at 1.25 times the crowd volume,
							// and the boo flag plays the groan clip at half the volume with a 0.25
							// floor.
							if ( crowdGroan )
							{
								float vol = fCrowdVolumePitchCall * 1.25f;
								soundManager.PlayAudioSource( AudioCrowdBoo, 0.5f, vol );
							}
							else if ( crowdSurprise )
							{
								// Surprise volume is the crowd volume plus 0.2, raised to 0.55
								// when that sum is under 0.35: a volume of 0.1 gives 0.3 and so
								// 0.55, while 0.2 gives 0.4 and is kept.
								float vol = fCrowdVolumePitchCall + 0.2f;
								if ( vol < 0.35f )
								{
									vol = 0.55f;
								}
								soundManager.PlayAudioSource( AudioCrowdSurprise, 0.5f, vol );
							}
							else if ( crowdBoo )
							{
								float vol = fCrowdVolumePitchCall * 0.5f;
								if ( vol < 0.25f )
								{
									vol = 0.25f;
								}
								soundManager.PlayAudioSource( AudioCrowdGroan, 0.2f, vol );
							}
						}
					}

					// This check runs on every strike but considers a change only at three balls
					// with fewer than three strikes, so a strikeout is left alone.
					if ( baseballSim.atBatExpectedStyle == BaseballSim.EAtBatExpectedStyle.Walk )
					{
						if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 && AppManager.Instance.ActiveGame.Scoreboard.Strikes < 3 )
						{
							// last shot, let's make this one hard to wait for to give the user a chance to keep the inning going by being more patient
							baseballSim.ConsiderChangingAtBatTypeWalkToAlmostWalkToKeepUserHonest();
						}
					}
				}
				else
				{
					// Ball text follows the same rule as strikes: shown only without a steal, wild
					// pitch or passed ball, with a location hint for beginners and tutorial users.
					AppManager.Instance.ActiveGame.Scoreboard.Balls++;

                    soundManager.PlayUmpBallAfterBriefDelay( AppManager.Instance.ActiveGame.Scoreboard.Balls, Vector3.zero );

					if ( !IsStealing && baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall )
					{
						string ballText;
                        if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 1 )
						{
							ballText = Strings.GetString( "Ball" );
                            if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD || AppManager.Instance.ActiveGame.IsTutorial )
                            {
                                ballText += "\n" + GetWherePitchMissedString();
							}

                            HUDController.Instance.ShowText( ballText, new Action<ControlStateController>( OnPostPitchTextDone ) );
							
						}
                        else if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 2 )
						{
                            ballText = Strings.GetString( "Ball 2" );
                            if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD || AppManager.Instance.ActiveGame.IsTutorial )
                            {
								ballText += "\n" + GetWherePitchMissedString();
							}

                            HUDController.Instance.ShowText( ballText, new Action<ControlStateController>( OnPostPitchTextDone ) );
						}
                        else if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 )
						{
							// At three balls, the 3-0 and full counts get fixed text, and only the
							// one-strike count gets the location hint.
							if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 )
							{
								HUDController.Instance.ShowText( Strings.GetString( "Ball!\n3-0 Count!" ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
							else if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 )
							{
								HUDController.Instance.ShowText( Strings.GetString( "Ball 3!\nFull Count!" ), new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
							else
							{
                                ballText = "Ball 3";
                                if ( AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < BEGINNING_PLAYER_SHOW_HINTS_INNINGS_THRESHOLD || AppManager.Instance.ActiveGame.IsTutorial )
                                {
									ballText += "\n" + GetWherePitchMissedString();
								}

                                HUDController.Instance.ShowText( ballText, new Action<ControlStateController>( OnPostPitchTextDone ) );
							}
						}
						else
						{
							// Ball four forces and stores a walk result. An intentional walk draws
							// a boo mixed with a cheer, while any other walk gets a louder cheer
							// and makes the pitcher unhappy; runners start in both cases.
							baseballSim.ForceHitResultToWalk();
							StoreGameHitResult();

                            if ( isIntentionalWalk == true )
                            {
								soundManager.PlayAudioSource( AudioCrowdBoo, 0.2f, fCrowdVolumePitchCall * 2.0f );
								soundManager.PlayAudioSource( AudioCrowdMediumCheer, 0.2f, fCrowdVolumePitchCall * 0.75f );
                            }
							else
							{
								soundManager.PlayAudioSource( AudioCrowdMediumCheer, 0.2f, fCrowdVolumePitchCall * 1.2f );
								fieldingManager.MakePitcherUnhappy();
							}

							fieldingManager.StartBaserunnersAfterWalk( false, 0.6f );
						}

						// For balls one to three during an intentional walk, the boo volume is
						// random up to 0.45 per ball and then raised to 35% of the current crowd
						// volume if lower, so at two balls it is drawn between 0 and 0.9 before
						// that floor.
						if ( AppManager.Instance.ActiveGame.Scoreboard.Balls < 4 )
						{
                            float crowdBooVol;

                            if ( isIntentionalWalk == true )
                            {
                                crowdBooVol = UnityEngine.Random.Range( 0.0f, 0.45f * AppManager.Instance.ActiveGame.Scoreboard.Balls );
                                if ( crowdBooVol < soundManager.CrowdCurrentVolume() * 0.35f )
                                {
                                    crowdBooVol = soundManager.CrowdCurrentVolume() * 0.35f;
                                }
                                soundManager.PlayAudioSource( AudioCrowdBoo, 0.2f, crowdBooVol );
                            }
                            else
							{
								bool crowdGroan = false;
                                bool crowdSurprise = false;

                                // With two strikes and fewer than three balls, any pitch whose
                                // vertical target is neither Low nor Out draws a surprise at 1.5
                                // times the crowd volume, and the groan logic is skipped.
                                if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 && AppManager.Instance.ActiveGame.Scoreboard.Balls < 3 )
                                {
                                    if ( basicVertTarget == EVerticalTarget.Medium || ( basicVertTarget != EVerticalTarget.Low && basicVertTarget != EVerticalTarget.Out ) )
                                    {
                                        crowdSurprise = true;
                                        crowdBooVol = soundManager.CrowdCurrentVolume() * 1.5f;
                                        soundManager.PlayAudioSource( AudioCrowdSurprise, 0.2f, crowdBooVol );
                                    }
                                }
                                
                                if ( !crowdSurprise )
                                {
                                    // Otherwise the groan depends on the ball count: ball one
                                    // needs a crowd above 0.75 or two or more runners; ball two
                                    // needs a loud crowd, no strikes or two runners, then a crowd
                                    // above 0.25 at one strike, then a 33% roll; ball three always
                                    // groans, louder at 0 or 2 strikes. The groan flag plays the
                                    // small cheer clip.
                                    crowdBooVol = fCrowdVolumePitchCall * 0.5f;

                                    if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 1 )
                                    {
                                        if ( fCrowdVolumePitchCall > 0.75f || bTwoOrMoreMenOnBase )
                                        {
                                            crowdGroan = true;
                                            crowdBooVol = fCrowdVolumePitchCall * 0.5f;
                                        }
                                    }
                                    else if ( AppManager.Instance.ActiveGame.Scoreboard.Balls == 2 )
                                    {
                                        if ( fCrowdVolumePitchCall > 0.75f || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 || bTwoOrMoreMenOnBase )
                                        {
                                            crowdGroan = true;
                                            crowdBooVol = fCrowdVolumePitchCall * 0.75f;
                                        }
                                        else if ( fCrowdVolumePitchCall > 0.25f && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 )
                                        {
                                            crowdGroan = true;
                                            crowdBooVol = fCrowdVolumePitchCall * 0.5f;
                                        }
                                        else if ( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.33f )
                                        {
                                            crowdGroan = true;
                                            crowdBooVol = fCrowdVolumePitchCall * 0.3f;
                                        }
                                    }
                                    else
                                    {
                                        crowdGroan = true;
                                        if ( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 )
                                        {
                                            crowdBooVol = fCrowdVolumePitchCall * 1.5f;
                                        }
                                        else
                                        {
                                            crowdBooVol = fCrowdVolumePitchCall * 0.8f;
                                        }
                                    }

                                    if ( crowdGroan )
                                    {
                                        soundManager.PlayAudioSource( AudioCrowdSmallCheer, 0.2f, crowdBooVol );
                                    }
                                }
                            }
						}
					}	
				}
				break;

			case STATE_HIT_IN_THE_AIR:
				// Elapsed ball time is read before the hit physics are applied and written back
				// afterwards, so the ball's clock continues from the same moment instead of
				// restarting.
				float timeExisted = fieldingManager.Ball.CurrentTime() - hitBallTime;
                baseballSim.DetermineHitBallPhysicsFromHitResultThenLaunchBall( hitPosition, hitDirection, hitAngle, out targetRotationAxis, out targetRotationSpeed );
				fieldingManager.Ball.SetCurrentTime( timeExisted );
				fieldingManager.Ball.SetRotation( targetRotationAxis, targetRotationSpeed );

				// A wide foul that will not be caught skips fielders, runners and camera
				// following; batter and pitcher play their miss reactions instead.
				if ( !IsHitAWideFoulThatWontBeCaught() )
				{
					fieldingManager.Batter.OnHit();
					fieldingManager.Pitcher.OnHit();
					fieldingManager.StartFieldersAfterBallHit();
					fieldingManager.StartBaserunnersAfterBallHit();
					// The rotating camera is used only when the sim allows it and the hit angle is
					// near a field corner; both camera modes get the wall position for the final
					// hit angle.
					if ( baseballSim.bAllowCameraToRotate && IsCameraRelativeHitAngleNearCornersOfField() )
					{
						cameraManager.FollowBallWithCameraRotating( fieldingManager.Ball, fieldingManager.GetWallPosAndHeight( baseballSim.fFinalHitAngleUsed ), baseballSim.fCameraRelativeHitAngle, baseballSim.bAllowCameraToPullBackFartherThanNormalOnWideRotate );
					}
					else
					{
						cameraManager.FollowBall( fieldingManager.Ball, fieldingManager.GetWallPosAndHeight( baseballSim.fFinalHitAngleUsed ) );
					}
				}
				else
				{
					fieldingManager.Batter.OnMiss();
					fieldingManager.Pitcher.OnMiss();
				}

                // The fielded-or-caught flag is reset for the new ball in play.
                bBallFieldedOrCaught = false;

                soundManager.PlayHitBall( fieldingManager.Ball.CurrentPosition(), baseballSim.WasMostRecentContactHitWell(), baseballSim.WasMostRecentContactHitPoorly() );

                bool groanOrSurprise;
                // The new background level is the pre-play volume plus a change computed from the
                // hit, and the out flag tells the sound manager whether that change is a groan or
                // surprise.
                float newCrowdVol = ComputePrePlayCrowdVolume() + ComputeHitBallBackgroundCrowdVolumeChange( out groanOrSurprise );
				soundManager.SetBackgroundCrowdVolumeGradual( newCrowdVol, groanOrSurprise );

				if ( baseballSim.hitResult == BaseballSim.EHitResult.Popout || baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout )
				{
					Vector3 hitLandingPt = fieldingManager.Ball.CurrentLandingPoint();
					// A popout landing within 125 units of the origin adds a groan; comparing the
					// squared length against 125 squared avoids a square root.
					if ( hitLandingPt.sqrMagnitude < ( 125.0f * 125.0f ) )
					{
						soundManager.PlayAudioSource( AudioCrowdGroan, 0.15f, soundManager.CrowdCurrentVolume() * 2.25f );
					}
				}
				break;

			case STATE_HIT_FIELDED_IN_OUTFIELD:
				if ( !baseballSim.IsPlayOverHitFieldedInOutfield() )
				{
                }
				break;

            case STATE_HIT_LANDS:
				fieldingManager.LetRunnersKnowThatHitBallLanded();
				// Extra-base hits get the announcer and a big cheer; singles get a small cheer,
				// with a different first numeric argument when FieldingManager.bSingleIsAGrounder
				// marks a plain single as a grounder.
				if ( baseballSim.hitResult == BaseballSim.EHitResult.Triple
				    || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore 
				    || baseballSim.hitResult == BaseballSim.EHitResult.Double
				    || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases )
				{
					soundManager.PlayAnnouncerItsAHitAfterBriefDelay( Vector3.zero );
					soundManager.PlayAudioSource( AudioCrowdBigCheer, 0.05f, 0.75f );
				}
				else if ( baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases
				         || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase
				         || baseballSim.hitResult == BaseballSim.EHitResult.Single )
				{
					if ( baseballSim.hitResult == BaseballSim.EHitResult.Single && FieldingManager.bSingleIsAGrounder )
					{
						soundManager.PlayAudioSource( AudioCrowdSmallCheer, 1.1f, 0.5f );
					}
					else
					{
						soundManager.PlayAudioSource( AudioCrowdSmallCheer, 0.05f, 0.5f );
					}
				}
				break;

			case STATE_HIT_CAUGHT_ON_FLY:
                soundManager.PlayUmpOutAfterBriefDelay( Vector3.zero );

				// The crowd reacts to a catch when it is loud, there are two outs, the ball was a
				// lineout, or on a 20% roll. The volume is half the crowd level, tripled for
				// lineouts or well hit balls, with surprise for lineouts and a groan otherwise.
				if ( soundManager.CrowdCurrentVolume() > 0.45f || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts || UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.2f )
				{
					float crowdVol = soundManager.CrowdCurrentVolume() * 0.5f;
					if ( baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts || baseballSim.WasMostRecentContactHitWell() )
					{
						crowdVol *= 3.0f;
					}

					if ( baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts )
					{
						soundManager.PlayAudioSource( AudioCrowdSurprise, 0.05f, crowdVol );
					}
					else
					{
						soundManager.PlayAudioSource( AudioCrowdGroan, 0.05f, crowdVol );
					}
				}

				// The easy-play call needs a routine fly with runners holding, no outs, empty
				// bases and a 30% roll.
				bool isEasyEasyPlay = baseballSim.hitResult == BaseballSim.EHitResult.FlyOutRunnersHold 
                                   && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0
                                   && !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3)
                                   && UnityEngine.Random.Range( 0f, 1f ) < 0.3f;
				if ( isEasyEasyPlay )
				{
					soundManager.PlayAnnouncerEasyPlayAfterBriefDelay( Vector3.zero );
				}

                fieldingManager.LetRunnersKnowThatHitBallWasCaughtOnTheFly();

                // With fewer than two outs and iFieldingPlayerWithBall above 5, infielders are
                // moved off the runners' paths with a value chosen by whether the play is over and
                // by the lead runner's base.
                if ( AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && iFieldingPlayerWithBall > 5 )
                {
                    if ( baseballSim.IsPlayOverBallCaughtOnFly() )
                    {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths( 0.9f );
                    }
                    else if ( AppManager.Instance.ActiveGame.ManOnBase( 3 ) )
                    {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths( 0.4f );
                    }
                    else if ( AppManager.Instance.ActiveGame.ManOnBase( 2 ) )
                    {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths( 1.9f );
                    }
                    else if ( AppManager.Instance.ActiveGame.ManOnBase( 1 ) )
                    {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths( 2.4f );
                    }
				}

                // If the play continues, fielders restart from the catching player; otherwise the
                // camera freezes.
                if ( !baseballSim.IsPlayOverBallCaughtOnFly() )
                {
                    fieldingManager.RestartFieldersWhenBallCaughtOnFly( iFieldingPlayerWithBall );
                }
                else
                {
					cameraManager.SwitchToFreezeMode();
				}
				break;

			case STATE_FIELDED_BALL_AT_FIRST_BASE:
                // Each fielded-at-base state plays the ump call and crowd reaction for its base,
                // then restarts fielders from iFieldingPlayerWithBall unless the play is over;
                // home is passed as base 4.
                PlayUmpSafeOrOutCallAsNeededWhenBallAtBase( 1 );
				PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase( 1 );

                if ( !baseballSim.IsPlayOverWhenBallAtBase(1) ) 
				{
                	fieldingManager.RestartFieldersWhenBallAtBase( 1, iFieldingPlayerWithBall );
				}
                break;
			case STATE_FIELDED_BALL_AT_SECOND_BASE:
                PlayUmpSafeOrOutCallAsNeededWhenBallAtBase( 2 );
				PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase( 2 );

                if ( !baseballSim.IsPlayOverWhenBallAtBase(2) ) 
				{
                	fieldingManager.RestartFieldersWhenBallAtBase( 2, iFieldingPlayerWithBall );
				}
                break;
			case STATE_FIELDED_BALL_AT_THIRD_BASE:
                PlayUmpSafeOrOutCallAsNeededWhenBallAtBase( 3 );
				PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase( 3 );

                if ( !baseballSim.IsPlayOverWhenBallAtBase(3) ) 
				{
                	fieldingManager.RestartFieldersWhenBallAtBase( 3, iFieldingPlayerWithBall );
				}
                break;
			case STATE_FIELDED_BALL_AT_HOME:
                PlayUmpSafeOrOutCallAsNeededWhenBallAtBase( 4 );
				PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase( 4 );

                if ( !baseballSim.IsPlayOverWhenBallAtBase(4) ) 
				{
                	fieldingManager.RestartFieldersWhenBallAtBase( 4, iFieldingPlayerWithBall );
				}
                break;

			case STATE_HIT_FIELDED_IN_INFIELD:
                // Fielders restart after a grounder only when the play is not over; a very hard
                // grounder out also draws a surprise slightly above the current crowd volume.
                if ( !baseballSim.IsPlayOverHitFieldedInInfield() )
                {
	                fieldingManager.StartFieldersAfterGrounderFielded( iFieldingPlayerWithBall );
                }

                if ( baseballSim.bGroundOutHitVeryHard )
                {
					soundManager.PlayAudioSource( AudioCrowdSurprise, 0.05f, soundManager.CrowdCurrentVolume() + 0.15f );
                }
				break;

			case STATE_REACT_TO_FLY_BALL_ERROR:
				// For a fly ball error, runners are told the ball landed before fielders restart,
				// unlike the grounder or throwing error case below.
				fieldingManager.LetRunnersKnowThatHitBallLanded();
                fieldingManager.RestartFieldersAfterFlyBallError( iFieldingPlayerWithBall );
                soundManager.PlayAnnouncerOhMy( Vector3.zero, true );
				HaveCrowdReactToError( false );
				break;

			case STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR:
                fieldingManager.RestartFieldersAfterGrounderOrThrowingError( iFieldingPlayerWithBall );
				soundManager.PlayAnnouncerOhMy( Vector3.zero, true );
				HaveCrowdReactToError( false );
				break;

			case STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE:

				break;

			case STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE:
                // Steals get the steal camera-cut time, a close-play delay and the critical runner
                // to follow; extra-base plays get the delay and a tracking index; all other plays
                // get the normal camera cut with no delay.
                if ( isStealing == true )
				{
					inPlayCameraCutToRunnerTime = STEAL_PRE_CAMERA_CUT_TIME;
					bDelayRunnerCompleteToEndOfPlayDueToClosePlay = true;
					fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE;
					bNeedInPlayCameraCutToRunner = true;
                    iKeyRunnerCameraShouldFollow = baseballSim.GetIndexForCriticalRunnerThatCameraShouldFollow();
				}
				else if ( baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || baseballSim.hitResult == BaseballSim.EHitResult.OutGoingForExtraBase )
				{
                    bDelayRunnerCompleteToEndOfPlayDueToClosePlay = true;
                    fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE;

					// The tracking index subtracts the bases already gained from the decision
					// runner's base: after a double with a man on third, 3 minus 2 gives 1; after
					// a fly out with a runner on second only, 2 minus 0 gives 2.
					if ( AppManager.Instance.ActiveGame.ManOnBase(3) )
					{
						iIndexRunnerCameraTracking = 3 - iBasesGainedByRunnersBeforeExtraBaseChoice;
					}
					else
					{
						iIndexRunnerCameraTracking = 2 - iBasesGainedByRunnersBeforeExtraBaseChoice;
					}
				}
				else
				{
					inPlayCameraCutToRunnerTime = IN_PLAY_PRE_CAMERA_CUT_TO_RUNNER_TIME;
					bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;
					bNeedInPlayCameraCutToRunner = true;
                    iKeyRunnerCameraShouldFollow = baseballSim.GetIndexForCriticalRunnerThatCameraShouldFollow();
				}
				break;


			case STATE_SHOW_RATE_DIALOG:
				// When AJavaTools.Properties.IsBuildTStore() is true, the rate flow completes at
				// once without showing the dialog.
				if ( AJavaTools.Properties.IsBuildTStore() )
				{
					CompleteRateAction();
				}
				else
				{
					HUDController.Instance.ShowRateGameDialog(new Action(RateAction), new Action(RateAskMeLaterAction), new Action(RateNoThanksAction));
				}
				break;

			case STATE_END_OF_PLAY:
				// End of play turns off the ball trail and sets the end-of-play and camera-cut
				// timers; the foul check below shortens the first and cancels the cut.
				fieldingManager.Ball.EnableTrail( false );

                ballLandTime = END_OF_PLAY_STATE_TIME;

				postPlayCameraCutTime = END_OF_PLAY_PRE_CAMERA_CUT_TIME;

				bConsiderEndOfPlayCameraCut = true;
                bool manOnSecondOnDPPlay = false;

                // For an extra-base decision, didRunsScore stays true if it was already set, and
                // the game status is updated either way. A safe runner plays the scoring or
                // non-scoring crowd and stinger, and an out plays the crowd for one retired
                // runner.
                if ( baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || baseballSim.hitResult == BaseballSim.EHitResult.OutGoingForExtraBase )
				{
					if ( didRunsScore )
					{
						baseballSim.UpdateGameStatusAtEndOfPlay( fieldingManager.Batter.Data );
					}
					else
					{
                        didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay( fieldingManager.Batter.Data );
					}

					if ( baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase )
					{
						if ( didRunsScore )
						{
							PlayPostPlayCrowdSoundsAndAdjustVolume( baseballSim.hitResult, 1, 0 );
							PlayPostPlayStingerIfAppropriate( 2, 0 );
						}
						else
						{
							PlayPostPlayCrowdSoundsAndAdjustVolume( baseballSim.hitResult, 0, 0 );
							PlayPostPlayStingerIfAppropriate( 0, 0 );
						}
					}
					else
					{
						PlayPostPlayCrowdSoundsAndAdjustVolume( baseballSim.hitResult, 0, 1 );
					}
				}
				else 
				{
					// Score and outs are captured before UpdateGameStatusAtEndOfPlay so this
					// play's runs and outs can be derived; the double-play grounder check also
					// reads outs and first base before the update changes them.
					int combinedScoreBefore = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
					int outsBefore = AppManager.Instance.ActiveGame.Scoreboard.Outs;
                    bool isPlayADoublePlayGrounder = false;
                    if ( baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleDP && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase( 1 ) )
					{
                        isPlayADoublePlayGrounder = true;
					}

					didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay( fieldingManager.Batter.Data );

					int combinedScoreAfter;
					if ( didRunsScore )
					{
						// Runs scored are the rise in combined score, so 3 + 2 before and 5 + 2
						// after gives 2; when no runs scored the value is 0.
						combinedScoreAfter = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - combinedScoreBefore;
					}
					else
					{
						combinedScoreAfter = 0;
					}
					// Outs added by this play; more than one selects the double-play display
					// further down.
					int newlyRetiredRunners = AppManager.Instance.ActiveGame.Scoreboard.Outs - outsBefore;

                    PlayPostPlayAnnouncerSound( baseballSim.hitResult, combinedScoreAfter, isPlayADoublePlayGrounder, newlyRetiredRunners );
                    PlayPostPlayCrowdSoundsAndAdjustVolume( baseballSim.hitResult, combinedScoreAfter, newlyRetiredRunners );
                    PlayPostPlayStingerIfAppropriate( combinedScoreAfter, newlyRetiredRunners );

					if ( newlyRetiredRunners > 1 )
					{
						manOnSecondOnDPPlay = true;
					}
				}

				// Result has a segment which displayes a result such as "homerun, ground out, popout..."

                string result = baseballSim.DetermineHitResultStringToShow();

                // The inning log entry is updated after the game status update above and after the
                // result string is built.
                baseballSim.UpdateInningLogLastFewPlaysEntry( fieldingManager.Batter.Data );

                // A foul shortens the end-of-play time, skips the camera cut and plays the foul
                // call.
                if ( baseballSim.IsHitResultAFoul() )
                {
                    ballLandTime = END_OF_PLAY_STATE_FOUL_BALL_TIME;
                    bConsiderEndOfPlayCameraCut = false;

                    soundManager.PlayUmpFoulAfterBriefDelay( Vector3.zero );
                }

                // Display effects are chosen in priority order: a fair home run, fair hits,
                // errors, a double play, any other play that scored, then strikeouts, walks and
                // plain results.
                if ( ( baseballSim.hitResult == BaseballSim.EHitResult.HomeRun || baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak )
                     && !baseballSim.IsHitResultAFoul() )
                {
                    HUDController.Instance.ShowPlayResultForHomeRunWithEffects( result, fieldingManager.Batter.Data );
                }
                else if ( ( baseballSim.hitResult == BaseballSim.EHitResult.Triple || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases
                         || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase || baseballSim.hitResult == BaseballSim.EHitResult.Single )
                         && !baseballSim.IsHitResultAFoul() )
                {
                    // A hit that scored runs uses the run-scored effect; otherwise the hit is
                    // classed for its effect, and one that is neither a single nor a double
                    // variant is a triple, the only other result in this branch.
                    if ( didRunsScore )
					{
						HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects( result, fieldingManager.Batter.Data );
                    }
                    else
                    {
						bool isSingleVariant = ( baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases
						                        || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase
						                        || baseballSim.hitResult == BaseballSim.EHitResult.Single );
						bool isDoubleVariant = ( baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases );
						bool isTriple = !isSingleVariant && !isDoubleVariant;
						
						HUDController.Instance.ShowPlayResultForSingleDoubleOrTripleWithEffects( result, isSingleVariant, isDoubleVariant, isTriple, fieldingManager.Batter.Data );
                    }
                }
                else if ( baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp 
                       || baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderField 
                       || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow || baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError )
                {
                    if ( didRunsScore )
                    {
						HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects( result, fieldingManager.Batter.Data );
                    }
                    else
                    {
                        HUDController.Instance.ShowPlayResultForErrorWithEffects( result );
                    }
                }
                else if ( manOnSecondOnDPPlay )
				{
                    HUDController.Instance.ShowPlayResultForDoublePlayWithEffects( result );
				}
				else if ( didRunsScore )
                {
					HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects( result, fieldingManager.Batter.Data );
				}
                else
				{
					if ( baseballSim.hitResult == BaseballSim.EHitResult.Strikeout )
					{
						HUDController.Instance.ShowPlayResultForStrikeoutWithEffects( result );
					}
					else if ( baseballSim.hitResult == BaseballSim.EHitResult.Walk )
					{
						HUDController.Instance.ShowPlayResultForWalkWithEffects( result );
					}
					else
					{
						HUDController.Instance.ShowPlayResult( result );
					}
                }

                // At most one note is chosen, in order: offense upgrade, defense upgrade,
                // offensive player rating, then the opposing pitcher's rating for the style of the
                // pitch just thrown, read from TrajectoryManager.pitchData by the pitch enum
                // value; nothing is shown when none applies.
                string appropriateNoteString = string.Empty;
                int iLastPlayInningsPlayed = AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed;
                if ( baseballSim.ShouldShowOffenseUpgradePromptForThisPlay( iLastPlayInningsPlayed, didRunsScore, playerRunnerForDecision ) )
                {
                    appropriateNoteString = baseballSim.GetUpgradePromptStringForThisPlay( 0 );
                }
                else
                {
                    int iRecommendedDefenseIndex;
                    if ( baseballSim.ShouldShowDefenseUpgradePromptForThisPlay( iLastPlayInningsPlayed, didRunsScore, out iRecommendedDefenseIndex ) )
                    {
                        appropriateNoteString = baseballSim.GetUpgradePromptStringForThisPlay( iRecommendedDefenseIndex );
                    }
                    else
                    {
                        int iOffensePlayerRatingIndex;
						PlayerData offensePlayerData;
                        if ( baseballSim.ShouldShowOffensivePlayerRatingPromptForThisPlay( iLastPlayInningsPlayed, didRunsScore, out iOffensePlayerRatingIndex, out offensePlayerData ) )
                        {
							appropriateNoteString = baseballSim.GetPlayerRatingPromptStringForThisPlay( iOffensePlayerRatingIndex, offensePlayerData );
                        }
                        else if ( baseballSim.ShouldShowOpposingPitcherPlayerRatingPromptForThisPlay( iLastPlayInningsPlayed, TrajectoryManager.pitchData[(int)fieldingManager.Pitcher.currentPitch].pitchStyle, out iOffensePlayerRatingIndex, out offensePlayerData ) )
						{
							appropriateNoteString = baseballSim.GetPlayerRatingPromptStringForThisPlay( iOffensePlayerRatingIndex, offensePlayerData );
						}
                    }
                }

                if ( appropriateNoteString != string.Empty )
				{
					HUDController.Instance.ShowSmallText( appropriateNoteString, false );
				}
				break;			
		}


		// let listeners know the state has changed
        if ( OnStateChange != null )
        {
            // Listeners get the requested new state and the state before this call, after all
            // entry actions, including any nested transitions, have run.
            OnStateChange.Invoke( newState, oldState );
        }
	}

}
