using System.Collections.Generic;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour {
	public void ThrowPitch(int targetX, int targetY, EPitchType type, EHandedness hand, int iArmRating) {
		// Ensure the batter's bat is in the proper location before throwing a pitch
		fieldingManager.Batter.InitBatPosition();
		
		// Retrieve the release position on release of the pitch from the Pitcher
		Vector3 releasePosition = fieldingManager.Pitcher.GetReleasePosition();
		// Retrieve the pitch type specific "curve multiplier" that pitcher defines from its archetype data
		float pitcherCurveMultiplier = fieldingManager.Pitcher.GetCurveMultiplier();
		
		// Store the target ball type (for later use when determining contact)
		targetPitchType = type;
		// Calculate the target location of the ball using the targetBox with the given target X, Y location
		targetWorldPoint = baseballSim.targetBox.CalculateTargetWorldPoint(targetX, targetY);

		// Calculate the pitch speed for the given pitch type and arm rating
		fSpeedCurrentPitch = baseballSim.CalculatePitchSpeedForPitchTypeAndArmRating(targetPitchType, iArmRating);

		float pitchSpeedKph = 1.4666667f * fSpeedCurrentPitch;
		
		// Adjust pitch speed based on Arm Rating, No longer want the gameplay pitch speed to match pitch calculator at max arm rating.
		// Keep the pitching speed in the between "bad" and "great" speeds at any arm rating, so subtract the average rating 5 from the AR, and use that as the adjustment.
		float fArmRatingAdjustedGameplayPitchSpeedMultiplier = (GAMEPLAY_PITCH_SPEED_MULTIPLIER  + (iArmRating - 5) * GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING);

		// Early divisions (rank below 2) with arm rating above 4 subtract 7 instead of 5, slowing
		// the pitch by two offset steps. Arm 8 gives (8 - 7) rather than (8 - 5).
		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 2 && iArmRating > 4) {
			fArmRatingAdjustedGameplayPitchSpeedMultiplier = (GAMEPLAY_PITCH_SPEED_MULTIPLIER  + (iArmRating - 7) * GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING);	
		}
		
		// Create a new container for the trajectory calculation results
		targetTrajectory = new List<Vector3>();
		
		TrajectoryManager.CalculateTrajectory(targetTrajectory, ref targetTime, releasePosition, targetWorldPoint, targetPitchType, pitcherCurveMultiplier, pitchSpeedKph * fArmRatingAdjustedGameplayPitchSpeedMultiplier);

		// Spin uses the unadjusted speed, unlike the trajectory.
		TrajectoryManager.GetSpinAngularVelocityForPitch(targetPitchType, pitchSpeedKph, hand, out targetRotationAxis, out targetRotationSpeed);
		
		// Must equal the speed passed to the trajectory, or Hit's early/late timing won't match
		// the ball's flight.
		fCurrentPitchFeetPerSecondUsedInGameplay = pitchSpeedKph * fArmRatingAdjustedGameplayPitchSpeedMultiplier;
	}
	
	// Called by the user through player input action
	public void Hit() {
		if (didSwing) {
			return;
		}
		
		if (didBackAway) {
			return;
		}
		
		if (didHitByPitch) {
			return;
		}
		
		// A practice swing never sets didSwing, so a real swing stays possible. It queues only
		// while the delay is under 0.75.
		if (practiceSwingEnabled) {
			if (practiceSwingDelay < 0.75f) {
				practiceSwingPending = true;	
			}			
			
			return;
		}
		
		didSwing = true;
		
		if (isBunting) {
			if (!alreadyStartedBuntAnimation) {
				fieldingManager.Batter.StartBunt();
			}
			// A bunt before the pitch starts the animation once and clears didSwing, so a later
			// Hit can still resolve contact.
			if (state == 0 || state == STATE_PITCHER_WINDING_UP) {
				alreadyStartedBuntAnimation = true;
				didSwing = false;
				return;
			}
		} else {
			fieldingManager.Batter.StartSwing();	
		}
		
		if (state == 2) {
			didHit = baseballSim.CalculateBatBallCollision(fieldingManager.Ball, fieldingManager.Batter.Bat, ref hitBallTime, ref hitAngle, ref hitPosition, ref hitDirection);
			if (didHit) {
				hitPosX = baseballSim.targetBox.GetHorizontalPos(hitPosition);
				hitPosY = baseballSim.targetBox.GetVerticalPos(hitPosition);
				// A geometric collision can still be ruled a miss here.
				didHit = baseballSim.DetrmineContactType(hitPosX, hitPosY, hitAngle, fieldingManager.Pitcher.Data, fieldingManager.Batter.Data);
				if (didHit) {
					HUDController.Instance.DimScoreboard(true);
					
					if (AppManager.Instance.ActiveGame.IsTutorial) {
						baseballSim.DetermineTutorialHitResult(AppManager.Instance.ActiveGame.TutorialStep);
					} else {
						baseballSim.DetermineHitResult(fieldingManager.Pitcher.Data, fieldingManager.Batter.Data, hitAngle, AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed, (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed > BaseballSim.ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD));
						StoreGameHitResult();
					}
				} else {
					EHorizontalTarget hTarget = fieldingManager.Pitcher.currentHorizontalTarget;
					EVerticalTarget vTarget = fieldingManager.Pitcher.currentVerticalTarget;
					// Outside horizontal targets 1 to 3, or any vertical target but Medium, counts
					// as chasing a bad pitch.
					if ((int)hTarget < 1 || (int)hTarget > 3 || vTarget != EVerticalTarget.Medium) {
						bSwungAtBadPitch = true;
					}
				}
			} else {
				// Ball distance at mid-swing: under 60.5 feet means it hadn't arrived. For
				// example, 132 ft/s × 0.4 s = 52.8 feet, which is too early.
				float currentPitchTime = fieldingManager.Ball.CurrentTime() + fieldingManager.Batter.Bat.Duration * 0.5f;
				float currentBallDistance = fCurrentPitchFeetPerSecondUsedInGameplay * currentPitchTime;
				if (currentBallDistance < 60.5f) {
					bSwungTooEarly = true;
				} else {
					bSwungTooLate = true;
				}
				
			}
		}
		if (!didHit) {
			fieldingManager.Batter.OnMiss();
			fieldingManager.Pitcher.OnMiss();
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) {
				fieldingManager.MakePitcherHappy();
			}
		}
	}
}
