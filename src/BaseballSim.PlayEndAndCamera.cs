/*
 * Decides, from the current hitResult plus the game's outs, count and occupied bases, when an
 * animated play counts as finished, which runner, base or camera state to show afterwards, and
 * whether a run-scores message appears. It also rolls the random chances for wild pitches, hit
 * batters, passed balls and pitchouts, makes the intentional-walk choice, and scores a roster's
 * static strength. The instance methods hold no state of their own. They read
 * AppManager.Instance.ActiveGame and fieldingManager on every call, so their answers follow the
 * base and score state at that moment. The play-over checks each cover one event (ball at a base,
 * fly catch, outfield or infield fielding, errored ball retrieved), and a result no check accepts
 * keeps the play running.
 */
using UnityEngine;
using System;

public partial class BaseballSim : MonoBehaviour {

	/// <summary>
	/// Base numbers run 1–3, with 4 as the base after third, as the lead-runner and extra-base
	/// branches show. Any hitResult not listed reaches default and returns false.
	/// </summary>
	public bool IsPlayOverWhenBallAtBase(int iBase) {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.LineoutPossibleExtraOuts:
			// With one out, a throw to any occupied base ends the lineout double play. Example:
			// one out, runner on 2nd, ball arrives at base 2, so the result is true.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1) {
				if (iBase == 1 && AppManager.Instance.ActiveGame.ManOnBase(1)) {
					// Second out catch - runner off 1st has not made it to 2nd yet
					bReturn = true;
				} else if (iBase == 2 && AppManager.Instance.ActiveGame.ManOnBase(2)) {
					// Second out catch - runner off 2nd could get there
					bReturn = true;
				} else if (iBase == 3 && AppManager.Instance.ActiveGame.ManOnBase(3)) {
					bReturn = true;
				}
			} else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0) {
				// With no outs and first occupied, base 1 ends the play only when first holds the
				// lone runner. Base 2 or 3 ends it only if that base is occupied.
				if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
					if (iBase == 1) {
						if (!AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3)
							&& iBase == 1) {
							bReturn = true;
						}
					} else if (iBase == 2) {
						if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
							bReturn = true;
						}
					} else if (iBase == 3) {
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							bReturn = true;
						}
					}
				} else {
					// Without a runner on first, third takes priority when 2nd and 3rd are both
					// occupied. Example: with that occupancy, a ball at 2 gives false and a ball
					// at 3 gives true.
					if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.ManOnBase(3)) {
						if (iBase == 3) {
							bReturn = true;
						}
					} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
						if (iBase == 2) {
							bReturn = true;
						}
					} else if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						if (iBase == 3) {
							bReturn = true;
						}
					}
				}
			}
			// With two outs neither branch matches, so this returns false;
			// IsPlayOverBallCaughtOnFly ends that case at the catch.
			break;
		case EHitResult.GroundOutPossibleDP:
			// With two outs the ball reaching any base ends the play. Otherwise only arrival at
			// first does, so a force at second carries on to first.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
				bReturn = true;
			} else {
				if (iBase == 1) {
					bReturn = true;
				}
			}
			break;
		case EHitResult.GroundOutPossibleFieldersChoice:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
				bReturn = true;
			} else {
				if (iBase == 1) {
					bReturn = true;
				} else if (iBase == 2) {
					// At second the play ends only when the fielder will not relay to first. That
					// choice uses no random roll; it depends on batter speed, inning number and
					// outs.
					if (!ShouldFielderThrowThroughFromSecondToFirstOnPossibleFieldersChoice()) {
						bReturn = true;
					}
				}
			}
			break;
		// These results end on the first arrival at any base.
		case EHitResult.SacrificeBuntRunnersAdvance:
		case EHitResult.SafeOnPickoff:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.GroundOutRunnersAdvance:
			bReturn = true;
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
			// The play ends where the lead forced runner is heading: bases loaded means 4, first
			// and second means 3, first only means 2. Any other occupancy returns false for every
			// base.
			if (iBase == 4) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2)
					&& AppManager.Instance.ActiveGame.ManOnBase(3)) {
					bReturn = true;
				}
			} else if (iBase == 3) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2)
					&& !AppManager.Instance.ActiveGame.ManOnBase(3)) {
					bReturn = true;
				}
			} else if (iBase == 2) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2)
					&& !AppManager.Instance.ActiveGame.ManOnBase(3)) {
					bReturn = true;
				}
			}
			break;
		case EHitResult.OutGoingForExtraBase:
			// A runner on third is checked first and ends the play at 4. Otherwise a runner on
			// second ends it at 3. With only first occupied, no base ends it.
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				if (iBase == 4) {
					bReturn = true;
				}
			} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				if (iBase == 3) {
					bReturn = true;
				}
			}
			break;
		case EHitResult.OutOnSteal:
			// The runner from second is taken as the one caught at third when present; otherwise
			// it is the runner from first caught at second.
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				if (iBase == 3) {
					bReturn = true;
				}
			} else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				if (iBase == 2) {
					bReturn = true;
				}
			}
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Returns whether catching the ball on the fly ends the play. Unlisted results return false.
	/// </summary>
	public bool IsPlayOverBallCaughtOnFly() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.Popout:
		case EHitResult.Foulout:
		case EHitResult.Lineout:
		case EHitResult.BuntPopout:
			bReturn = true;
			break;
		case EHitResult.FlyOut:
		case EHitResult.FlyOutRunnersHold:
			bReturn = true;
			break;
		case EHitResult.FlyOutAllRunnersTag:
			// Tag-up flyouts end at the catch only when two outs already show, or when no runner
			// is on base who could tag.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2
				|| (!AppManager.Instance.ActiveGame.ManOnBase(1)
					&& !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))) {
				bReturn = true;
			}
			break;
		case EHitResult.FlyOutRunnerOnThirdTags:
			// Only the runner on third matters here, so runners on 1st or 2nd alone still let the
			// catch end the play.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || !AppManager.Instance.ActiveGame.ManOnBase(3)) {
				bReturn = true;
			}
			break;
		// Same rule as FlyOutAllRunnersTag; when it fails, IsPlayOverWhenBallAtBase decides where
		// the play ends.
		case EHitResult.LineoutPossibleExtraOuts:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2
				|| (!AppManager.Instance.ActiveGame.ManOnBase(1)
					&& !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))) {
				bReturn = true;
			}
			break;
		default:
			break;
		}
		
		return bReturn;
	}
		
	/// <summary>
	/// Hits whose runners take extra bases return false here, so those plays keep going after the
	/// outfielder picks up the ball.
	/// </summary>
	public bool IsPlayOverHitFieldedInOutfield() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
			bReturn = true;
			break;
		case EHitResult.SingleRunnersTwoBases:
			// Ends at the pickup only when 1st and 2nd are both empty.
			if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bReturn = true;
			}
			break;
		case EHitResult.Double:
			// A Double ends at the pickup only with a runner on first.
			if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				bReturn = true;
			}
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			// Both two-base error results end at the pickup only with second empty.
			if (!AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bReturn = true;
			}
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Lists the results whose end waits on a runner finishing his advance rather than on the ball
	/// alone; every other result returns false.
	/// </summary>
	public bool DoesPlayNeedRunnerToCompleteBeforeItsOver() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.Triple:
		case EHitResult.DoubleRunnersScore:
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
		case EHitResult.OutOnPickoff:
		case EHitResult.WildPitch:
		case EHitResult.PassedBall:
		case EHitResult.SingleAndError:
		case EHitResult.BalkOnPickoff:
		case EHitResult.ErrorTwoBasesOnFlyBall:
			bReturn = true;
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Returns 0 by default, and also explicitly for the two double results. Values 1–3 are set
	/// only when ManOnBase of the same number is true, with BalkOnPickoff as the one exception.
	/// </summary>
	public int GetIndexForCriticalRunnerThatCameraShouldFollow() {
		int iReturn = 0;
		
		switch (this.hitResult) {
		case EHitResult.SingleRunnersTwoBases:
			// The runner from second is preferred over the runner from first.
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iReturn = 2;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iReturn = 1;
			}
			break;
		case EHitResult.DoubleRunnersScore:
			if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iReturn = 1;
			}
			break;
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
			iReturn = 0;
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iReturn = 2;
			}
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
		case EHitResult.WildPitch:
		case EHitResult.PassedBall:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
			// The lead runner is picked in the order third, second, first; with empty bases the
			// result stays 0.
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iReturn = 3;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iReturn = 2;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iReturn = 1;
			}
			break;
		case EHitResult.SafeOnSteal:
		case EHitResult.OutOnSteal:
		case EHitResult.SafeOnPickoff:
		case EHitResult.OutOnPickoff:
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iReturn = 2;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iReturn = 1;
			}
			break;
		case EHitResult.BalkOnPickoff:
			// Set to 1 without checking whether first is occupied.
			iReturn = 1;
			break;
		default:
			break;
		}

		return iReturn;
	}
	
	public bool IsPlayOverHitFieldedInInfield() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
			bReturn = true;
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Single-base errors always end once the ball is retrieved. The two-base error results end
	/// only with second empty, matching IsPlayOverHitFieldedInOutfield.
	/// </summary>
	public bool IsPlayOverErroredBallRetrieved() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
			bReturn = true;
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			if (!AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bReturn = true;
			}
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// None and every unlisted result hand back camStateCurrent unchanged.
	/// </summary>
	public CameraManager.State GetPostPlayCameraStateToShow(CameraManager.State camStateCurrent) {
		CameraManager.State camReturn = camStateCurrent;
		
		switch (this.hitResult) {
		case EHitResult.None:
		default:
			break;
		case EHitResult.HomeRun:
		case EHitResult.HomeRunWeak:
		case EHitResult.Triple:
		case EHitResult.DoubleRunnersScore:
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.SingleAndError:
		case EHitResult.BalkOnPickoff:
			camReturn = CameraManager.State.FollowingPlayer;
			break;
		case EHitResult.Walk:
		case EHitResult.HitByPitch:
			// A walk or hit batter follows a player only when 2nd and 3rd are occupied and
			// fieldingManager reports the runners from 1st and 2nd as active. Example: bases
			// loaded with both active gives FollowingPlayer; with 3rd empty the camera is kept.
			if (AppManager.Instance.ActiveGame.ManOnBase(2) && fieldingManager.IsRunnerActiveFromBase(1)
				&& AppManager.Instance.ActiveGame.ManOnBase(3) && fieldingManager.IsRunnerActiveFromBase(2)) {
				camReturn = CameraManager.State.FollowingPlayer;
			}
			break;
		case EHitResult.Popout:
		case EHitResult.Lineout:
		case EHitResult.LineoutPossibleExtraOuts:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
		case EHitResult.FlyOut:
		case EHitResult.FlyOutRunnersHold:
		case EHitResult.GroundOutPossibleDP:
		case EHitResult.GroundOutPossibleFieldersChoice:
		case EHitResult.GroundOutRunnersAdvance:
		case EHitResult.BuntPopout:
		case EHitResult.SacrificeBuntRunnersAdvance:
			// Out plays switch to a base close-up only while fewer than three outs show and some
			// base is occupied. A fielder's-choice grounder also needs a runner on third.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)
					|| AppManager.Instance.ActiveGame.ManOnBase(3)) {
					if (this.hitResult != EHitResult.GroundOutPossibleFieldersChoice
						|| AppManager.Instance.ActiveGame.ManOnBase(3)) {
						camReturn = CameraManager.State.BaseCloseUp;
					}
				}
			}
			break;
		}
		
		return camReturn;
	}
	
	/// <summary>
	/// bDidRunsScore only affects walks and hit batters; every other result ignores it.
	/// </summary>
	public int GetIndexOfBaserunnerToFollowPostPlay(bool bDidRunsScore) {
		int iReturn = 0;
		
		switch (this.hitResult) {
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			// For two-base advances the value is 1 when third was occupied, otherwise 0.
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iReturn = 1;
			}
			break;
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
			// Single-type results give 2 with a runner on third, 1 with second occupied and third
			// empty, and 0 otherwise.
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iReturn = 2;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iReturn = 1;
			}
			break;
		case EHitResult.Walk:
		case EHitResult.HitByPitch:
			// If runs scored on the walk, 3 is returned whatever the bases hold.
			if (bDidRunsScore) {
				iReturn = 3;
			} else if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2)) {
				// With 2nd and 3rd occupied, the value is 2 when the runner from second is active
				// and 1 when he is not.
				if (fieldingManager.IsRunnerActiveFromBase(2)) {
					iReturn = 2;
				} else {
					iReturn = 1;
				}
			} else {
				if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
					iReturn = 1;
				}
			}
			break;
		case EHitResult.BalkOnPickoff:
			iReturn = 1;
			break;
		default:
			break;
		}
		
		return iReturn;
	}
	
	/// <summary>
	/// The highest occupied base of third and second is chosen. If neither is occupied, 1 is
	/// returned even when first is empty.
	/// </summary>
	public int GetIndexOfBaseCloseupToShowPostPlay() {
		int iReturn = 1;
		
		if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
			iReturn = 3;
		} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
			iReturn = 2;
		}
		
		return iReturn;
	}
	
	/// <summary>
	/// lastBaseTouched == 4 marks a runner who has crossed the plate. The runner from third is
	/// excluded on plays that put the lead runner out. An iRunner outside 1–3 returns false.
	/// </summary>
	public bool ShouldWeShowARunScoresMessageForBaserunner(int iRunner) {
		bool bReturn = false;
		
		if (iRunner == 3) {
			if (fieldingManager.ThirdBaseRunner.lastBaseTouched == 4
				&& this.hitResult != EHitResult.OutGoingForExtraBase
				&& this.hitResult != EHitResult.InfieldInGrounderLeadRunnerOut
				&& this.hitResult != EHitResult.PoorBuntLeadRunnerOut) {
				bReturn = true;
			}
		} else if (iRunner == 2) {
			if (fieldingManager.SecondBaseRunner.lastBaseTouched == 4) {
				bReturn = true;
			}
		} else if (iRunner == 1) {
			if (fieldingManager.FirstBaseRunner.lastBaseTouched == 4) {
				bReturn = true;
			}
		}
		
		// If we have two outs ignore any runners... unless their hit is guarenteed to score the run
		if (bReturn) {
			// With two outs only the listed results keep the message. Example: a Single with two
			// outs and a runner scoring gives true, while GroundOutRunnersAdvance gives false.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
				bReturn = false;
				switch (this.hitResult) {
				case EHitResult.Triple:
				case EHitResult.DoubleRunnersScore:
				case EHitResult.Double:
				case EHitResult.DoubleRunnersTwoBases:
				case EHitResult.SingleRunnersTwoBases:
				case EHitResult.Single:
				case EHitResult.SingleRunnersOneBase:
				case EHitResult.ErrorOneBaseOnPopUp:
				case EHitResult.ErrorOneBaseOnFlyBall:
				case EHitResult.ErrorTwoBasesOnFlyBall:
				case EHitResult.ErrorOneBaseOnGrounderField:
				case EHitResult.ErrorOneBaseOnGrounderThrow:
				case EHitResult.Walk:
				case EHitResult.HitByPitch:
				case EHitResult.InfieldSingleInHole:
				case EHitResult.SingleAndError:
				case EHitResult.SingleOnBunt:
				case EHitResult.InfieldSingle:
					bReturn = true;
					break;
				default:
					break;
				}
			} else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1
				&& this.hitResult == EHitResult.GroundOutPossibleDP) {
				// With one out, a possible double-play grounder with a man on first suppresses the
				// message.
				if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
					bReturn = false;
				}
			} else if (this.hitResult == EHitResult.LineoutPossibleExtraOuts) {
				// Reached only when outs are not two, so a lineout with extra outs never shows the
				// message at 0 or 1 out.
				bReturn = false;
			} else if (this.hitResult == EHitResult.SafeGoingForExtraBase
					   || this.hitResult == EHitResult.OutGoingForExtraBase) {
				// Specialized code determines and shows who has scored if someone scored on this kind of play.
				// There is also a check for multiple runners scoring on a single play.
				bReturn = false;
			}
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Pickoff, steal and extra-base outs always count as tag outs.
	/// </summary>
	public bool WasPlayJustATagOut() {
		bool bReturn = false;
		
		switch (this.hitResult) {
		case EHitResult.OutOnPickoff:
		case EHitResult.OutGoingForExtraBase:
		case EHitResult.OutOnSteal:
			bReturn = true;
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
			// A lead-runner out counts as a tag when third is occupied without the bases being
			// loaded, or when second is occupied with first empty. Bases loaded or first alone
			// returns false.
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				if (!AppManager.Instance.ActiveGame.ManOnBase(1) || !AppManager.Instance.ActiveGame.ManOnBase(2)) {
					bReturn = true;
				}
			}
			if (AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(1)) {
				bReturn = true;
			}
			break;
		default:
			break;
		}
		
		return bReturn;
	}
	
	public bool DoesCurrentBatterHaveAverageOrWorseSpeed() {
		int iCurrentBatterSpeed;
		int iIndex;
		PlayerData player;
		
		// The batting team is chosen by half inning: visitors bat in the top and the home team in
		// the bottom. Its NextBatterSlot indexes BattingOrder.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
			iIndex = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
			player = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iIndex]);
		} else {
			iIndex = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
			player = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iIndex]);
		}
		
		iCurrentBatterSpeed = player.SpeedRating;
		// A SpeedRating below 6 counts as average or worse. Example: 5 gives true, 6 gives false.
		if (iCurrentBatterSpeed < 6) {
			return true;
		}
		
		return false;
	}
	
	public bool ShouldFielderThrowThroughFromSecondToFirstOnPossibleFieldersChoice() {
		// The fielder relays to first when the batter is slow or the inning number is even, and
		// only with fewer than two outs. Example: inning 4, one out, fast batter gives true.
		if (DoesCurrentBatterHaveAverageOrWorseSpeed() || AppManager.Instance.ActiveGame.Scoreboard.Inning % 2 == 0) {
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) {
				return true;
			}
		}
		return false;
	}
	
	public bool ShouldThePitcherTryToIntentionallyWalkThisHitter(PlayerData playerDataPitcher, PlayerData playerDataBatter) {
		bool bReturn = false;
		
		// A walk is only considered with first base open and a runner on 2nd or 3rd.
		if (!AppManager.Instance.ActiveGame.ManOnBase(1)) {
			if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)) {
				// Differential
				int iDiff;
				
				// BatterOnDeck
				int iBatterOnDeckIndex;
				PlayerData playerOnDeck;
				
				// Intentional Walks Frequency
				Gameplan.EFrequency eFreqIW;
				
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
					// Batter's Team is Visiting Team - Pitch to Batter On Deck
					iBatterOnDeckIndex = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot + 1;
					// The order has nine slots, so slot 8 plus one wraps to 0.
					if (iBatterOnDeckIndex >= 9) {
						iBatterOnDeckIndex = 0;
					}
					playerOnDeck = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iBatterOnDeckIndex]);
					
					// iDiff is the batting team's lead, positive when it is ahead. The walk
					// frequency comes from the fielding team's Gameplan.
					iDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
					eFreqIW = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.IntentionalWalks;
				} else {
					// Batter's Team is Home Team - Pitch to Batter On Deck
					iBatterOnDeckIndex = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot + 1;
					if (iBatterOnDeckIndex >= 9) {
						iBatterOnDeckIndex = 0;
					}
					playerOnDeck = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iBatterOnDeckIndex]);
					
					iDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
					eFreqIW = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.IntentionalWalks;
				}
				
				// These defaults apply to any frequency other than the three handled below.
				int iMinimumInningToConsider = 7;
				int iMaximumDiffToConsider = 3;
				bool bNeedPitcherToBePitchingLongRelief = false;
				if (eFreqIW == Gameplan.EFrequency.Rare) {
					// Don't let pitchers do stuff automatically, since
					// they might want to challenge opposing hitters
					iMinimumInningToConsider = 9;
					iMaximumDiffToConsider = 1;
					bNeedPitcherToBePitchingLongRelief = false;
				} else if (eFreqIW == Gameplan.EFrequency.Lots) {
					// Allow challenging of batters on deck instead of pitching to regular batters
					iMinimumInningToConsider = 5;
					iMaximumDiffToConsider = 4;
					bNeedPitcherToBePitchingLongRelief = true;
				} else if (eFreqIW == Gameplan.EFrequency.Extreme) {
					// Sack a player if you must
					iMinimumInningToConsider = 1;
					iMaximumDiffToConsider = 6;
					bNeedPitcherToBePitchingLongRelief = true;
				}
				
				if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= iMinimumInningToConsider) {
					// The bounds are strict: with a maximum of 3, only leads from -2 to 2 pass.
					if (iDiff < iMaximumDiffToConsider && iDiff > -iMaximumDiffToConsider) {		
						int iBatterHitting;
						int iBatterPower;
						int iBatterHitting_OnDeck;
						int iBatterPower_OnDeck;
						int iDifferenceCalculated;
						int iRunnersOnBase;
						int iDifferenceNeeded;
						
						iBatterHitting = playerDataBatter.HittingRating;
						iBatterPower = playerDataBatter.PowerRating;
						iBatterHitting_OnDeck = playerOnDeck.HittingRating;
						iBatterPower_OnDeck = playerOnDeck.PowerRating;

						// An opposite-handed matchup adds 2 to hitting and 1 to power.
						if (playerDataPitcher.Handedness != playerDataBatter.Handedness) {
							iBatterHitting += 2;
							iBatterPower++;
						}
						if (playerDataPitcher.Handedness != playerOnDeck.Handedness) {
							iBatterHitting_OnDeck += 2;
							iBatterPower_OnDeck++;
						}
						
						// Hitting counts double. Example: batter 8 hitting and 7 power against an
						// on-deck 5 and 4, same hands, gives (8-5)*2 + (7-4) = 9.
						iDifferenceCalculated = (iBatterHitting - iBatterHitting_OnDeck) * 2;
						iDifferenceCalculated += (iBatterPower - iBatterPower_OnDeck);
						
						iRunnersOnBase = 0;
						if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
							iRunnersOnBase++;
						}
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							iRunnersOnBase++;
						}
						
						// With no outs, only frequencies that set
						// bNeedPitcherToBePitchingLongRelief get a threshold below 200.
						if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0) {
							if (bNeedPitcherToBePitchingLongRelief) {
								iDifferenceNeeded = 13;
								if (iRunnersOnBase > 0) {
									// iRunnersOnBase is always at least 1 here. A tie in the 9th
									// or later gives 9, then the late-and-close cut makes it 5.
									if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDiff == 0) {
										iDifferenceNeeded = 9;
									}
								}
								if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDiff <= 2 && iDiff >= -2) {
									iDifferenceNeeded -= 4;
								}
							} else {
								iDifferenceNeeded = 200;
							}
						} else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1) {
							// With one out and runners on both 2nd and 3rd, a lead of 2 or less
							// lowers the threshold to 9.
							if (iRunnersOnBase == 2 && iDiff <= 2) {
								iDifferenceNeeded = 9;
							} else if (iRunnersOnBase == 1 && AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDiff == 0) {
								iDifferenceNeeded = 9;
							} else {
								iDifferenceNeeded = 13;
							}
							if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDiff <= 2 && iDiff >= -2) {
								iDifferenceNeeded -= 4;
							}
						} else {
							// With two outs the threshold is 7 within one run and 11 otherwise,
							// minus 2 in the 9th or later when within two runs.
							if (iDiff < 2 && iDiff > -2) {
								iDifferenceNeeded = 7;
							} else {
								iDifferenceNeeded = 11;
							}
							if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDiff <= 2 && iDiff >= -2) {
								iDifferenceNeeded -= 2;
							}
						}
						
						// Compare to dynamic score differential... lots of factors
						if (iDifferenceCalculated > iDifferenceNeeded) {
							// Strictly greater is needed: a difference of 9 against a threshold of
							// 9 does not walk.
							bReturn = true;
						}
					}
				}
			}
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Does the pitcher throw a wild pitch?
	/// </summary>
	/// <returns>
	/// true if Wild Pitch
	/// </returns>
	public bool ShouldThePitcherThrowAWildPitch(PlayerData pitcher) {
		bool bReturn = false;
		
		// Rolled only on a 0-0 count with a runner on first or second and third empty.
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0) {
			if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)) {
				if (!AppManager.Instance.ActiveGame.ManOnBase(3)) {
					int iControlRating = pitcher.ControlRating;
					// After the fatigue adjustment the rating is clamped to at least 1, which caps
					// the chance at 4.5%.
					iControlRating = GetModifiedControlRatingDueToCurrentPitcherFatigue(iControlRating);
					if (iControlRating < 1) {
						iControlRating = 1;
					}
					// The base chance is 2.5% at control 5, moving 0.5% per point. Example:
					// control 2 gives 4%, control 9 gives 0.5%, and control 10 or more gives 0 or
					// less, so it never happens.
					float fControlRatingUsed = 0.025f;
					if (iControlRating < 5) {
						fControlRatingUsed += (5 - iControlRating) * 0.005f;
					} else if (iControlRating > 5) {
						fControlRatingUsed -= (iControlRating - 5) * 0.005f;
					}
					float fChance = UnityEngine.Random.Range(0f, 1f);
					if (fChance < fControlRatingUsed) {
						bReturn = true;
					}
				}
			}
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// Does the batter get hit by the pitch?
	/// </summary>
	/// <returns>
	/// True if hit by pitch
	/// </returns>
	public bool ShouldBatterBeHitByAPitch(PlayerData pitcher, bool bSim = false) {
		bool bReturn = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && !AppManager.Instance.ActiveGame.ManOnBase(3)) {
			// bSim lets the roll happen whatever atBatExpectedStyle is.
			if (atBatExpectedStyle == EAtBatExpectedStyle.Normal || bSim) {
				int iControlRating = pitcher.ControlRating;
				iControlRating = GetModifiedControlRatingDueToCurrentPitcherFatigue(iControlRating);
				if (iControlRating < 1) {
					iControlRating = 1;
				}
				// The base is 5.5%, plus 0.8% per point below 5 and minus 2% per point above.
				// Example: control 1 gives 8.7%, control 7 gives 1.5%, and control 8 or more goes
				// negative, so it never happens.
				float fControlRatingUsed = 0.055f;
				if (iControlRating < 5) {
					fControlRatingUsed += (5 - iControlRating) * 0.008f;
				} else if (iControlRating > 5) {
					fControlRatingUsed -= (iControlRating - 5) * 0.02f;
				}
				float fChance = UnityEngine.Random.Range(0f, 1f);
				if (fChance < fControlRatingUsed) {
					bReturn = true;
				}
			}
		}

		return bReturn;
	}
	
	/// <summary>
	/// Did the catcher let a ball through him?
	/// </summary>
	/// <returns>
	/// true if Passed Ball
	/// </returns>
	public bool ShouldTheCatcherAllowAPassedBall() {
		bool bReturn = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0) {
			if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)) {
				if (!AppManager.Instance.ActiveGame.ManOnBase(3)) {
					// IF THERE ARE RUNNERS ON FIRST OR SECOND
					float fChance = UnityEngine.Random.Range(0f, 1f);
					// A fixed 0.5% chance, with no catcher rating involved.
					double fPassedBallChance = 0.005;
					if (fChance < fPassedBallChance) {
						bReturn = true;
					}
				}
			}
		}
		
		return bReturn;
	}
	
	public bool ShouldTheDefenseThrowAWastedPitchout(bool bIsStealing) {
		bool bReturn = false;
		
		// The && chain short-circuits, so the first-base runner is looked up only after
		// ManOnBase(1) passes. The 10% roll is drawn only when every other condition holds.
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0
			&& !bIsStealing
			&& AppManager.Instance.ActiveGame.ManOnBase(1) && ShouldUserGetChoiceForSteal()
			&& AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).SpeedRating >= 7
			&& UnityEngine.Random.Range(0f, 1f) < 0.10f) {
			bReturn = true;
		}
		
		return bReturn;
	}
	
	/********************************************/
	/********* STATIC TEAM STRENGTH *************/
	/********************************************/
	public static float GetTeamStrengthForGivenTeam(RosterData rosterData, UpgradesOwned upgradesOwned) {
		
		// Each player adds 4 × OverallRating² × a slot weight. Example: a starting position player
		// rated 7 adds 4*49*10 = 1960.
		float fTotalStrength;
		float fStarterBaseStrength;
		float fReliefBaseStrength;
		float fStarterPPStrength;
		float fReliefPPStrength;
		float fStrengthFromUpgrades;
		
		// Offset Ratings Based on Position
		// Position Starters
		float fPositionStarterOffset = 10f;
		float fBenchOffset = 2f;
		float fSPOffset = 10f;
		float fSetupCloserOffset = 10f;
		float fReliefOffset = 6f;
		// Upgrades
		float fPerUpgradeOffset = 20f;
		
		fStarterBaseStrength = 0f;
		// The loops step through ERosterPositionType ranges, so they depend on the enum's declared
		// order: Catcher..RF, Sub1..Sub4, SP1..SP4 and LongRelief..Closer.
		ERosterPositionType i = ERosterPositionType.Catcher;
		for (; i <= ERosterPositionType.RF; i++) {
			string idPosition = rosterData.GetID(i);
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(idPosition);
			float fValue = 4 * (playerData.OverallRating * playerData.OverallRating) * fPositionStarterOffset;
			fStarterBaseStrength += fValue;
		}
		
		fStarterPPStrength = 0f;
		i = ERosterPositionType.Sub1;
		for (; i <= ERosterPositionType.Sub4; i++) {
			string idPosition = rosterData.GetID(i);
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(idPosition);
			// A bench player rated 7 adds 4*49*2 = 392.
			float fValue = 4 * (playerData.OverallRating * playerData.OverallRating) * fBenchOffset;
			fStarterPPStrength += fValue;
		}
		
		fReliefBaseStrength = 0f;
		i = ERosterPositionType.SP1;
		// Starters SP1–SP4 are summed into fReliefBaseStrength with weight 10.
		for (; i <= ERosterPositionType.SP4; i++) {
			string idPosition = rosterData.GetID(i);
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(idPosition);
			float fValue = 4 * (playerData.OverallRating * playerData.OverallRating) * fSPOffset;
			fReliefBaseStrength += fValue;
		}
		
		fReliefPPStrength = 0f;
		i = ERosterPositionType.LongRelief;
		for (; i <= ERosterPositionType.Closer; i++) {
			string idPosition = rosterData.GetID(i);
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(idPosition);
			float fValue;
			// Setup man and closer use weight 10; the other slots in this range use 6.
			if (i == ERosterPositionType.SetupMan || i == ERosterPositionType.Closer) {
				fValue = 4 * (playerData.OverallRating * playerData.OverallRating) * fSetupCloserOffset;
			} else {
				fValue = 4 * (playerData.OverallRating * playerData.OverallRating) * fReliefOffset;
			}
			fReliefPPStrength += fValue;
		}
		
		fStrengthFromUpgrades = 0f;
		// Every upgrade category from PitchingCoach up to Total_Count - 1 counts. Example: level 3
		// adds 4*9*20 = 720.
		for (EUpgradeCategory up = EUpgradeCategory.PitchingCoach; up <= EUpgradeCategory.Total_Count - 1; up++) {
			int iLevel = upgradesOwned.GetUpgradeLevel(up);
			float fValue = 4 * (iLevel * iLevel) * fPerUpgradeOffset;
			fStrengthFromUpgrades += fValue;
		}
		
		fTotalStrength = fStarterBaseStrength + fStarterPPStrength + fReliefBaseStrength + fReliefPPStrength + fStrengthFromUpgrades;
		
		return fTotalStrength;
	}
}
