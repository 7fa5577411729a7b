/*
 * Turns the outcome already stored in hitResult into one batted ball, launches it, and gives the
 * caller spin values for it. Error outcomes are first mapped onto ordinary ones. One switch then
 * picks, per outcome, a spray angle, a ground distance, a target height and a flight time,
 * checking them against fielder angles, distances and reach times so the play that follows can
 * match the outcome. Many cases also tell FieldingManager which fielders pursue, field or feign
 * before fieldingManager.LaunchBallAfterHit runs. Afterwards the class fields for camera angle,
 * contact quality and hard grounders are rewritten, so code reading them must run after this call.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// fBallSpeed is used as a ground distance, not a speed: the target point is the direction
	/// times fBallSpeed, and fFlightTime is fBallSpeed divided by a speed. fMinSpeedMPH mostly
	/// holds that speed. The incoming v3HitDirection is rebuilt from the jittered angle before it
	/// is first read, and spinRotationAxis and spinRotationSpeed are filled only at the very end,
	/// from the vector LaunchBallAfterHit returns.
	/// </summary>
	public void DetermineHitBallPhysicsFromHitResultThenLaunchBall( Vector3 v3BallStartPos, Vector3 v3HitDirection, float fHitAngle, out Vector3 spinRotationAxis, out float spinRotationSpeed  )
	{
		Vector3 v3HitTarget              = new Vector3();
		// Both camera flags are set back to true on every call. Later steps may turn them off
		// again: short pop-ups and bunt pop-ups clear the rotate flag, and poor contact clears the
		// pull-back flag.
		bAllowCameraToRotate             = true;
		bAllowCameraToPullBackFartherThanNormalOnWideRotate = true;
		float fMinSpeedMPH, fMaxSpeedMPH, fDist, fFlightTime, fRoll;
		int iFielderNum, iFielderNumL, iFielderNumInfield;
		float fTWait1SMin, fTWait1SMax, fMinTimeNeededForFielder;
		bool bMakeItMilder;
		Vector3 v3IntersectedSpot, v3WallPosAndHeight;
		float fTimeNeededForBallToGetToSpot, fMinTimeNeededForFieldersFeigning, fAngleDiff;
	
		// hitResultUsed is a local copy, so error outcomes can be remapped without touching
		// hitResult. Several branches and the closing flag logic still read hitResult itself, and
		// the FlyOutRunnersHold case may rewrite it.
		EHitResult hitResultUsed         = hitResult;
		float fBallSpeed;
		// By default the spray angle is jittered by a uniform draw in -8..+8 degrees around the
		// incoming hit angle.
		float fAngleBuffer               = 8.0f;
		float fMinAngle                  = 0 - fAngleBuffer;
		float fMaxAngle                  = 0 + fAngleBuffer;
		
		//correct for center field wall angle issues
		if( fHitAngle < 0.0f && fHitAngle > fMinAngle )
		{
			// Example: a hit angle of -3 gives min = 3 - 5 = -2 and max = 8 - 2 = 6, so the final
			// angle lands in -5..3 instead of -11..5.
			fMinAngle = 0 - fHitAngle - 5.0f;
			fMaxAngle = fMaxAngle     + fMinAngle;
		}
		else if( fHitAngle > 90.0f && fHitAngle < (90.0f + fMaxAngle) )
		{
			// Example: a hit angle of 93 gives max = -3 + 5 = 2 and min = 2 - 8 = -6, so the final
			// angle lands in 87..95 instead of 85..101.
			fMaxAngle = 0 - (fHitAngle - 90.0f) + 5.0f;
			fMinAngle = fMaxAngle    + fMinAngle;
		}
		
		if( AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) &&
			AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && fHitAngle > 75.0f && fHitAngle < 95.0f )
		{
			// This applies with runners on first and second, fewer than two outs and an angle of
			// 75..95. Example: an angle of 80 keeps the default ±8 window, which becomes -28..-12,
			// so the ball ends up at 52..68 degrees.
			if( hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice || hitResult == EHitResult.GroundOutRunnersAdvance)
			{
				//weak contact to middle, may be pulled foul, so make it even weaker contact up the middle here
				fMinAngle -= 20.0f;
				// The shift is based on the unremapped hitResult, so it runs before the error
				// conversions below.
				fMaxAngle -= 20.0f;
			}
		}

		// fFinalHitAngleUsed is a class field. Cases below may move it again, and the final
		// direction, target, camera angle and spin side are all built from its last value.
		float fAngleModification         = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
		fFinalHitAngleUsed               = fHitAngle + fAngleModification;
		// With Euler(0, -angle, 0) applied to Vector3.right, the result is (cos angle, 0, sin
		// angle). Angle 0 points along +x, 45 gives about (0.707, 0, 0.707), and 90 points along
		// +z.
		v3HitDirection                   = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
		
		//convert any errors to normal results on client to avoid weird things
		if( hitResultUsed == EHitResult.ErrorOneBaseOnPopUp )
		{
			hitResultUsed = EHitResult.Popout;
		}
		else if( hitResultUsed == EHitResult.ErrorOneBaseOnFlyBall )
		{
			// A one-base fly-ball error becomes a fly out or a fly out with runners holding, with
			// even odds.
			fRoll                   = UnityEngine.Random.Range( 0.0f, 1.0f );
			if( fRoll < 0.5f )
			{
				hitResultUsed       = EHitResult.FlyOut;
			}
			else
			{
				hitResultUsed       = EHitResult.FlyOutRunnersHold;
			}
		}
		else if( hitResultUsed == EHitResult.ErrorTwoBasesOnFlyBall )
		{
			// A two-base fly-ball error becomes an all-runners-tag fly out 20% of the time and a
			// runner-on-third-tags fly out otherwise.
			fRoll                   = UnityEngine.Random.Range( 0.0f, 1.0f );
			if( fRoll < 0.2f )
			{
				hitResultUsed       = EHitResult.FlyOutAllRunnersTag;
			}
			else
			{
				hitResultUsed       = EHitResult.FlyOutRunnerOnThirdTags;
			}
		}
		else if( hitResultUsed == EHitResult.ErrorOneBaseOnGrounderField )
		{
			//in the interim, just give them a runner advance play since we don't know how to show the error's effect on the play yet
			hitResultUsed          = EHitResult.GroundOutPossibleDP;
		}
		else if( hitResultUsed == EHitResult.ErrorOneBaseOnGrounderThrow )
		{
			hitResultUsed          = EHitResult.GroundOutRunnersAdvance;
		}
		
		// Every case, including the default, assigns both fBallSpeed and fFlightTime. The code
		// after the switch divides one by the other and builds the target from them, and C# will
		// not compile a path that leaves either one unset.
		switch(hitResultUsed)
		{
		case EHitResult.None:
		case EHitResult.BalkOnPickoff:
		default:
			// This is a fallback for outcomes with no batted ball. It gives a random ground roll
			// of 10..200 with a flight time of 1.5 plus 1..3.
			fBallSpeed              = UnityEngine.Random.Range( 10.0f, 200.0f );
			v3HitTarget.y           = 0;
			fFlightTime             = 1.5f + UnityEngine.Random.Range( 1.0f, 3.0f ); break;
		case EHitResult.HomeRun:
		case EHitResult.HomeRunWeak:
			// A weak home run between 20 and 70 degrees has a 60% chance of being pushed 25
			// degrees away from 45. Example: 50 becomes 75, and 30 becomes 5.
			if( hitResultUsed == EHitResult.HomeRunWeak )
			{
				if( fFinalHitAngleUsed > 20.0f && fFinalHitAngleUsed < 70.0f )
				{
					if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.60f )
					{
						if( fFinalHitAngleUsed > 45.0f )
						{
							fAngleModification = 25.0f;
						}
						else
						{
							fAngleModification = -25.0f;
						}
						
						fFinalHitAngleUsed      += fAngleModification;
						v3HitDirection           = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}

			// The returned vector is used with x and z as the wall position along this angle and y
			// as the wall height there.
			v3WallPosAndHeight                    = fieldingManager.GetWallPosAndHeight( fFinalHitAngleUsed );
			
			// In this case fRoll holds an extra fraction of the wall distance. It stays zero
			// unless the ball is a pulled full home run.
			fRoll                                 = 0.0f;

			if( hitResultUsed == EHitResult.HomeRunWeak )
			{
				//need to have a fly ball or else it automatically goes foul!
				v3HitTarget.y   = v3WallPosAndHeight.y + 2.0f;//make it barely past the fence small homerun
			}
			else
			{
				if( bBallPulled == true )
				{
					// A pulled full home run raises the target height above the wall and the extra
					// carry fraction according to the batter's power rating.
					int iPullPowerRating = fieldingManager.Batter.Data.PowerRating;
					float fPullHeightExtra = 8.0f;
					float fPullAddedBaseChance = 0.035f;
					// Power ratings 7..9 give higher arcs and longer carry. Any other rating keeps
					// 8 ft of height and the 0.035 fraction.
					if( iPullPowerRating == 7 )
					{
						fPullHeightExtra = 14.0f;
						fPullAddedBaseChance = 0.08f;
					}
					else if( iPullPowerRating == 8 )
					{
						fPullHeightExtra = 20.0f;
						fPullAddedBaseChance = 0.13f;
					}
					else if( iPullPowerRating == 9 )
					{
						fPullHeightExtra = 26.0f;
						fPullAddedBaseChance = 0.20f;
					}

					// Between 35 and 55 degrees the extra height is halved. Example: rating 9
					// gives 26, which becomes 13, so the height above the wall is drawn from
					// 2..13.
					if( fFinalHitAngleUsed > 35.0f && fFinalHitAngleUsed < 55.0f )
					{
						fPullHeightExtra   *= 0.5f;
					}

					// Example: rating 8 away from that 35..55 band draws 2..20 above the wall for
					// height and 0..0.13 as the extra distance fraction used below.
					v3HitTarget.y           = v3WallPosAndHeight.y + UnityEngine.Random.Range( 2.0f, fPullHeightExtra );
					fRoll                   = UnityEngine.Random.Range( 0.0f, fPullAddedBaseChance );
				}
				else
				{		
					// An unpulled full home run clears the wall by only 2..5.
					v3HitTarget.y           = v3WallPosAndHeight.y + UnityEngine.Random.Range( 2.0f, 5.0f );
				}
			}
			
			Vector3 v3DistVec        = new Vector3();
			v3DistVec.x              = v3WallPosAndHeight.x;
			v3DistVec.y              = 0;
			v3DistVec.z              = v3WallPosAndHeight.z;
			float fExtraHeight       = ( v3HitTarget.y - v3WallPosAndHeight.y );
			// fHRDist is the horizontal wall distance plus four times the clearance. Example: a
			// wall 400 away and a target 10 above the wall height gives 440.
			fHRDist   = v3DistVec.magnitude + ( fExtraHeight * 4.0f );
			// Lower speeds mean a longer flight time for the same distance. Weak home runs draw
			// 40..75 and full ones 85..140; the pulled range is higher in each pair.
			if( hitResultUsed == EHitResult.HomeRunWeak )
			{
				if( bBallPulled == true )
				{
					fMinSpeedMPH = UnityEngine.Random.Range( 55.0f, 75.0f );
				}
				else
				{
					fMinSpeedMPH = UnityEngine.Random.Range( 40.0f, 65.0f );
				}
			}
			else
			{
				if( bBallPulled == true )
				{
					fMinSpeedMPH = UnityEngine.Random.Range( 100.0f, 140.0f );
				}
				else
				{
					fMinSpeedMPH = UnityEngine.Random.Range( 85.0f, 110.0f );
				}
			}
			
			v3WallPosAndHeight.y     = 0;
			// The y is zeroed first so only horizontal distance counts. Example: a wall 400 away
			// with fRoll 0.1 gives 400 × 1.12 = 448, and at speed 120 the flight time is about
			// 3.73.
			fBallSpeed               = v3WallPosAndHeight.magnitude * ( 1.02f + fRoll );
			fFlightTime              = fBallSpeed / fMinSpeedMPH;

			// Check for any fielder pursuit of home run ball
			iFielderNum = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
			// The nearest legal fielder chases the ball. Fielder 7 is backed up by 6 on angles
			// above 45 and by 8 otherwise, and any other primary is backed up by 7.
			FieldingManager.SetFielderToPursueHomeRunOrExtraBaseHit( iFielderNum );
			if( iFielderNum == 7 )
			{
				if( fFinalHitAngleUsed > 45.0f )
				{
					FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 6 );
				}
				else
				{
					FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 8 );
				}
			}
			else
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 7 );
			}
			break;
		case EHitResult.Triple:
		case EHitResult.DoubleRunnersScore:
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
			v3HitTarget.y            = 0;
			// This check reads hitResult, not hitResultUsed. A triple above 50 degrees is pulled
			// back to exactly 50; example: 62 becomes 50.
			if( hitResult == EHitResult.Triple )
			{
				if( fFinalHitAngleUsed > 50.0f )
				{
					//prevent a potential bad trip here 
					fAngleModification       = fFinalHitAngleUsed - 50.0f;
					fFinalHitAngleUsed      -= fAngleModification;
					v3HitDirection           = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
				}
			}
			
			//wall ball or line drive
			fRoll                    = UnityEngine.Random.Range( 0.0f, 1.0f );
			bool bIsDoubleToSpot     = false;
			bool bIsGoodExtraBaseHit = false;
			
			// Against an infield shift, a double beyond 70 degrees (lefty shift) or below 20
			// (righty shift) becomes a short ball past the shifted side. This never happens in the
			// tutorial.
			if( (fFinalHitAngleUsed > 70.0f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty) ||
			    (fFinalHitAngleUsed < 20.0f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty) )
			{
				if( hitResult == EHitResult.Double || hitResult == EHitResult.DoubleRunnersTwoBases )
				{
					if( AppManager.Instance.ActiveGame.IsTutorial == false )
					{
						bIsGoodExtraBaseHit  = true;
					}
				}
			}
			// A roll below 0.5 gives a ball off or near the wall, unless the shift case above
			// applies. Otherwise the ball is a line drive.
			if( fRoll < 0.5f && !bIsGoodExtraBaseHit )
			{
				v3WallPosAndHeight       = fieldingManager.GetWallPosAndHeight( fFinalHitAngleUsed );
				float fWallHeight        = v3WallPosAndHeight.y * 0.75f;
				v3WallPosAndHeight.y     = 0;
				fDist                    = v3WallPosAndHeight.magnitude;
				
				// Below 0.25 the ground distance equals the wall distance, and the target height
				// is 0.25 up to three quarters of the wall height, so the ball reaches the wall
				// itself.
				if( fRoll < 0.25f )
				{
					fBallSpeed           = fDist;
					v3HitTarget.y        = UnityEngine.Random.Range( 0.25f, fWallHeight );
				}
				else
				{
					// Example: a wall 400 away gives fDist 376, and the distance is drawn from
					// 326..376.
					fDist               *= 0.94f;
					fMinSpeedMPH         = fDist - 50.0f;

					iFielderNum         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
					if( fFinalHitAngleUsed > afAngleFromHomeToFielders[iFielderNum] )
					{
						fAngleDiff          = fFinalHitAngleUsed - afAngleFromHomeToFielders[iFielderNum];
					}
					else
					{
						fAngleDiff          = afAngleFromHomeToFielders[iFielderNum] - fFinalHitAngleUsed;
					}
					
					// If the nearest outfielder lies within 4 degrees of the ball, the distance is
					// fixed at 0.96 of the wall distance, since min equals max. Example: 400 gives
					// exactly 384. The flag also selects the slower speed range below.
					if( fAngleDiff < 4.0f )
					{
						fDist               = v3WallPosAndHeight.magnitude * 0.96f;
						fMinSpeedMPH        = fDist;
						bIsDoubleToSpot     = true;
					}
					fBallSpeed          = UnityEngine.Random.Range( fMinSpeedMPH, fDist );
				}
				
				if( bBallPulled == true )
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 95.0f, 120.0f );
					fFlightTime          = fBallSpeed / fMinSpeedMPH;
				}
				else
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 70.0f, 100.0f );
					// For unpulled balls the 70..100 draw is kept only for bIsDoubleToSpot;
					// otherwise it is replaced by 85..105.
					if( !bIsDoubleToSpot )
					{
						fMinSpeedMPH         = UnityEngine.Random.Range( 85.0f, 105.0f );
					}
					fFlightTime          = fBallSpeed / fMinSpeedMPH;
				}
			}
			else
			{
				// A line-drive extra-base hit travels 140..250 at a speed of 120..165.
				fMinSpeedMPH             = 140.0f;
				fDist                    = 250.0f;
				
				if( bIsGoodExtraBaseHit )
				{
					// The shifted-side hit is kept short, 15..45, and slower, 110..130.
					fDist        = 45.0f;
					fMinSpeedMPH = 15.0f;
				}

				fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fDist );
				fMinSpeedMPH             = UnityEngine.Random.Range( 120.0f, 165.0f );
				
				if( bIsGoodExtraBaseHit )
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 110.0f, 130.0f );
				}
				
				fFlightTime              = fBallSpeed / fMinSpeedMPH;
				
				iFielderNum              = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
				
				if( fFinalHitAngleUsed > afAngleFromHomeToFielders[iFielderNum] )
				{
					fAngleDiff           = fFinalHitAngleUsed - afAngleFromHomeToFielders[iFielderNum];
				}
				else
				{
					fAngleDiff           = afAngleFromHomeToFielders[iFielderNum] - fFinalHitAngleUsed;
				}
				
				// If an outfielder's angle is within 6 degrees, the ball is moved 6 degrees
				// further away from that fielder. Example: a fielder at 30 and a ball at 33 make
				// the ball 39; a ball at 27 becomes 21.
				if( fAngleDiff < 6.0f )
				{
					//some of these doubles are inducing pop/fly outs right to outfielders, alter
					if( fFinalHitAngleUsed > afAngleFromHomeToFielders[iFielderNum] )
					{
						fAngleModification    = -6.0f;
					}
					else
					{
						fAngleModification    = 6.0f;
					}
					
					fFinalHitAngleUsed       -= fAngleModification;
					v3HitDirection            = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
				}
				else
				{
					// Balls beyond 86 or below 4 degrees, and more than 10 degrees from the
					// nearest outfielder, are moved 4 degrees inward. Example: 88 becomes 84, and
					// 2 becomes 6.
					if( fFinalHitAngleUsed > 86.0f || fFinalHitAngleUsed < 4.0f )
					{
						if( fAngleDiff > 10.0f )//make it so that double lines aren't ever 90
						{
							if( (fFinalHitAngleUsed > 86.0f && fFinalHitAngleUsed < 96.0f) ||
							    (fFinalHitAngleUsed <  4.0f &&  fFinalHitAngleUsed >   -6.0f ) ||
							    (fFinalHitAngleUsed > 354.0f || fFinalHitAngleUsed < 364.0f ) )
							{
								if( fFinalHitAngleUsed > 45.0f )
								{
									fAngleModification    = 4.0f;
								}
								else
								{
									fAngleModification    = -4.0f;
								}

								fFinalHitAngleUsed       -= fAngleModification;
								v3HitDirection            = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
							}
						}
					}
				}
				
				iFielderNumInfield       = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, true, false );
				fAngleDiff              = fFinalHitAngleUsed - afAngleFromHomeToFielders[iFielderNumInfield];
				if( fAngleDiff < 0.0f )
				{
					fAngleDiff          = -fAngleDiff;
				}
				
				// If an infielder's angle is within 6 degrees and the distance is under 200, the
				// distance is drawn again from up to fDist, so the ball carries past that
				// infielder. The flight time is recomputed with the same speed.
				if( fAngleDiff < 6.0f && fBallSpeed < 200.0f )
				{
					fBallSpeed              = UnityEngine.Random.Range( 200.0f, fDist );
					fFlightTime             = fBallSpeed / fMinSpeedMPH;
				}
			}			
			// Check for any fielder pursuit of the extra base hit
			iFielderNum = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
			FieldingManager.SetFielderToPursueHomeRunOrExtraBaseHit( iFielderNum );
			if( iFielderNum == 7 )
			{
				if( fFinalHitAngleUsed > 45.0f )
				{
					FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 6 );
				}
				else
				{
					FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 8 );
				}
			}
			else
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit( 7 );
			}
			break;
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.SingleAndError:
			// This ball travels 140..220. Its speed is 105..135 when pulled and 80..110 otherwise.
			v3HitTarget.y                        = 0;
			fMinSpeedMPH                         = 140.0f;
			fDist                                = 220.0f;
			fBallSpeed                           = UnityEngine.Random.Range( fMinSpeedMPH, fDist );
			if( bBallPulled )
			{
				fMinSpeedMPH         = UnityEngine.Random.Range( 105.0f, 135.0f );
			}
			else
			{
				fMinSpeedMPH         = UnityEngine.Random.Range( 80.0f, 110.0f );
			}
			fFlightTime                          = fBallSpeed / fMinSpeedMPH;
			
			iFielderNum                          = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
			FieldingManager.SetFielderForGroundBall( iFielderNum );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNum] );
			// The spot is computed from the ball's start and direction together with the fielder's
			// start position and FieldingManager.v3FielderDirectionForHardGrounder, so
			// SetFielderDirectionForHardGrounder must be called first. The spot's magnitude
			// divided by the speed is then taken as the ball's time to get there.
			v3IntersectedSpot                    = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNum],
				FieldingManager.v3FielderDirectionForHardGrounder );
			// Only for angles within -6..96: if the fielder cannot reach the spot before the ball,
			// the angle is halved toward the fielder and the timing is checked again.
			if( fFinalHitAngleUsed > -6.0f && fFinalHitAngleUsed < 96.0f )
			{
				fMinTimeNeededForFielder             = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
				fTimeNeededForBallToGetToSpot        = v3IntersectedSpot.magnitude / fMinSpeedMPH;
				if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
				{
					// Example: a ball at 40 with the fielder at 30 gives a shift of 5, so the new
					// angle is 35.
					fAngleDiff           = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNum ] ) * 0.5f;
					fFinalHitAngleUsed  -= fAngleDiff;
					v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					//Adjust the end spot from the new angle now
					v3IntersectedSpot    = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNum],
						FieldingManager.v3FielderDirectionForHardGrounder );
					fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						// If the fielder is still late, the ball is slowed so that both arrive
						// together. Example: a spot 120 away and a fielder time of 1.5 give a
						// speed of 80, and the flight time is recomputed from it.
						fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
						fFlightTime          = fBallSpeed / fMinSpeedMPH;
					}
				}
			}
			
			iFielderNumInfield                   = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, true, false );
			// This direction must be set before the intersection at the feign step below, which
			// reads FieldingManager.v3InfielderDirectionForFeigningCatch.
			FieldingManager.SetFielderDirectionForInfielderFeigningCatch( av3InitialLocationOfFielders[iFielderNumInfield] );
			
			fAngleDiff = fFinalHitAngleUsed - afAngleFromHomeToFielders[iFielderNumInfield];
			if( fAngleDiff < 0 )
			{
				fAngleDiff = -fAngleDiff;
			}
			
			// An infielder within 6 degrees and a distance under 180 push the distance up to
			// 180..220 at the unchanged speed, so the ball gets past the infielder.
			if( fAngleDiff < 6.0f && fBallSpeed < 180.0f )
			{
				fBallSpeed              = UnityEngine.Random.Range( 180.0f, fDist );
				fFlightTime             = fBallSpeed / fMinSpeedMPH;
			}
			v3IntersectedSpot        = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumInfield],
				FieldingManager.v3InfielderDirectionForFeigningCatch );
			// The infielder's reach time to the spot on the ball's path is passed on as the timing
			// for the feigned catch.
			fMinTimeNeededForFieldersFeigning    = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumInfield, v3IntersectedSpot, true );

			FieldingManager.SetInfielderToFeignAtOutfieldSingle( iFielderNumInfield, fMinTimeNeededForFieldersFeigning );
			break;
		case EHitResult.SingleRunnersOneBase:
			v3HitTarget.y            = 0;
			fMinSpeedMPH             = 150.0f;
			fDist                    = 180.0f;
			bool bGoIntoHole = false;
			float fMinAngleForGo, fMaxAngleForGo;
			
			// With a runner on first and fewer than two outs, the through-the-hole window shrinks
			// from 12..78 to 22..68 degrees.
			if( AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
			{
				fMinAngleForGo       = 22.0f;
				fMaxAngleForGo       = 68.0f;
			}
			else
			{
				fMinAngleForGo       = 12.0f;
				fMaxAngleForGo       = 78.0f;
			}
			// Inside the window the distance range rises from 150..180 to 170..200. Example: at 40
			// degrees with no runner on first, the ball goes into the hole.
			if( fFinalHitAngleUsed > fMinAngleForGo && fFinalHitAngleUsed < fMaxAngleForGo )
			{
				fMinSpeedMPH     += 20.0f;
				fDist            += 20.0f;
				bGoIntoHole       = true;
			}
			
			fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fDist );
			// Speeds are 50..80 when pulled and 45..60 otherwise. A ball into the hole uses a
			// floor of 60 and a ceiling 15 higher; example: unpulled gives 60..75.
			if( bBallPulled )
			{
				fMinSpeedMPH     = 50.0f;
				fMaxSpeedMPH     = 80.0f;
			}
			else
			{
				fMinSpeedMPH     = 45.0f;
				fMaxSpeedMPH     = 60.0f;
			}
			if( bGoIntoHole )
			{
				fMinSpeedMPH     = 60.0f;
				fMaxSpeedMPH    += 15.0f;
			}
			fMinSpeedMPH                         = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			fFlightTime                          = fBallSpeed / fMinSpeedMPH;
			
			iFielderNum                          = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
			FieldingManager.SetFielderForGroundBall( iFielderNum );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNum] );
			v3IntersectedSpot                    = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNum],
				FieldingManager.v3FielderDirectionForHardGrounder );
			if( fFinalHitAngleUsed > -2.0f && fFinalHitAngleUsed < 92.0f )
			{
				fMinTimeNeededForFielder             = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
				fTimeNeededForBallToGetToSpot        = v3IntersectedSpot.magnitude / fMinSpeedMPH;
				if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
				{
					fAngleDiff           = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNum ] ) * 0.5f;
					fFinalHitAngleUsed  -= fAngleDiff;
					v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					//Adjust the end spot from the new angle now
					v3IntersectedSpot    = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNum],
						FieldingManager.v3FielderDirectionForHardGrounder );
					fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
						fFlightTime          = fBallSpeed / fMinSpeedMPH;
					}
				}
			}
			
			// The target is built here so the infielder lookup can use it. The angle does not
			// change after this point in this case, so the target rebuilt after the switch is the
			// same.
			v3HitTarget.x                        = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z                        = v3HitDirection.z * fBallSpeed;
			iFielderNumInfield                   = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, true, false );
			FieldingManager.SetInfielderForTryingToCatchOutfieldSingle( iFielderNumInfield );
			break;
		case EHitResult.Single:
			v3HitTarget.y            = 0;
			fRoll                    = UnityEngine.Random.Range( 0.0f, 1.0f );
			bool bGapSingle = false;
			// Against a shift, a single beyond 60 degrees (lefty shift) or below 30 (righty shift)
			// is a gap single. The grounder branch below widens its window out to the 0 or 90
			// line.
			if( (fFinalHitAngleUsed > 60.0f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty) ||
			    (fFinalHitAngleUsed < 30.0f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty) )
			{
				bGapSingle       = true;
			}
			// A 60% roll, an InfieldIn defense or a gap single gives a grounder through the
			// infield. Otherwise the else branch makes a harder, longer single.
			if( fRoll < 0.60f || fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn || bGapSingle )
			{
				if( bBallPulled )
				{
					fMinSpeedMPH     = 14.0f;
				}
				else
				{
					fMinSpeedMPH     = 10.0f;
				}
				fMaxSpeedMPH         = 35.0f;
				// The grounder travels 14..35 when pulled and 10..35 otherwise. Its speed is
				// 125..150 when pulled, 85..115 for a gap single and 85..130 otherwise.
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				if( bBallPulled )
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 125.0f, 150.0f );
				}
				else if( bGapSingle )
				{
					fMinSpeedMPH     = fMinSpeedMPH     = UnityEngine.Random.Range( 85.0f, 115.0f );
				}
				else
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 85.0f, 130.0f );
				}
				fFlightTime =            fBallSpeed / fMinSpeedMPH;
				
				// Outside -3..93 degrees this branch sets no fielder at all, and the ball keeps
				// the jittered angle.
				if( fFinalHitAngleUsed > -3.0f && fFinalHitAngleUsed < 93.0f )
				{
					int iLeft                 = 0;
					int iRight                = 0;
					float fMinAngleDiff;
					
					// This picks the two fielders whose angles bracket the ball, testing fielder
					// 3, then 0, then 5 as thresholds. The result is pair (2,3), (3,0), (0,5) or
					// (5,4), and the chain assumes those angles rise in that order.
					if( fFinalHitAngleUsed < afAngleFromHomeToFielders[3] )
					{
						iLeft                 = 2;
						iRight                = 3;
					}
					else if( fFinalHitAngleUsed < afAngleFromHomeToFielders[0] )
					{
						iLeft                 = 3;
						iRight                = 0;
						//prevent shortstop getting gold glove barehands just 2 degrees from foul line?, unrealistic
						fMinAngleDiff         = afAngleFromHomeToFielders[0] - afAngleFromHomeToFielders[3];
						if( fMinAngleDiff < 0.0f )
						{
							fMinAngleDiff        = -fMinAngleDiff;
						}
						
						// If fielders 0 and 3 sit within 8 degrees of each other, the pair falls
						// back to (2,3). The matching check below falls back to (5,4).
						if( fMinAngleDiff < 8.0f )
						{
							iLeft                 = 2;
							iRight                = 3;
						}
					}
					else if( fFinalHitAngleUsed < afAngleFromHomeToFielders[5] )
					{
						iLeft                    = 0;
						iRight                   = 5;
						//prevent shortstop getting gold glove barehands just 2 degrees from foul line?, unrealistic
						fMinAngleDiff            = afAngleFromHomeToFielders[0] - afAngleFromHomeToFielders[5];
						if( fMinAngleDiff < 0.0f )
						{
							fMinAngleDiff        = -fMinAngleDiff;
						}
						
						if( fMinAngleDiff < 8.0f )
						{
							iLeft                 = 5;
							iRight                = 4;
						}
					}
					else
					{
						iLeft                    = 5;
						iRight                   = 4;
					}
					
					float fLeftAngle          = afAngleFromHomeToFielders[iLeft];
					float fRightAngle         = afAngleFromHomeToFielders[iRight];
					// Example: for a gap single with the left angle at 20, the window becomes
					// 0..20. With the left angle at 60 and the right at 75, it becomes 75..90.
					if( bGapSingle )
					{
						if( fLeftAngle < 45.0f )
						{
							fRightAngle        = fLeftAngle;
							fLeftAngle         = 0.0f;
						}
						else
						{
							fLeftAngle         = fRightAngle;
							fRightAngle        = 90.0f;
						}
					}
					float fMidAngleBetweenShortstopAndThirdAngle = ( fLeftAngle + fRightAngle ) / 2.0f;
					// The midpoint is below the left edge only when right is less than left. This
					// step then swaps them, because right becomes 2 × mid − old right, which
					// equals the old left. Example: 50 and 30 give mid 40, then left 30 and right
					// 50.
					if( fMidAngleBetweenShortstopAndThirdAngle < fLeftAngle )
					{
						fLeftAngle           = fRightAngle;
						fRightAngle          = fMidAngleBetweenShortstopAndThirdAngle + (fMidAngleBetweenShortstopAndThirdAngle - fLeftAngle);
					}
					
					// Each edge moves 5 degrees inward, but not past the midpoint. Example: 20..40
					// becomes 25..35. A narrow 28..34 collapses to exactly 31.
					fLeftAngle           += 5.0f;
					if( fLeftAngle > fMidAngleBetweenShortstopAndThirdAngle )
					{
						fLeftAngle        = fMidAngleBetweenShortstopAndThirdAngle;
					}
					fRightAngle          -= 5.0f;
					if( fRightAngle < fMidAngleBetweenShortstopAndThirdAngle )
					{
						fRightAngle       = fMidAngleBetweenShortstopAndThirdAngle;
					}
					
					fMidAngleBetweenShortstopAndThirdAngle = ( fLeftAngle + fRightAngle ) / 2.0f;
					
					iFielderNum              = FindNearestLegalFielderForHitAngle( fMidAngleBetweenShortstopAndThirdAngle, false, false, true );
					// Where the nearest fielder lies to one side of the middle, the window is
					// moved or collapsed toward one edge. A window wider than 10 degrees is
					// recentred to ±5 degrees around its middle. When both edges end up equal, the
					// draw below gives that exact angle.
					if( afAngleFromHomeToFielders[iFielderNum] < fMidAngleBetweenShortstopAndThirdAngle && !bGapSingle )
					{
						if( fLeftAngle > afAngleFromHomeToFielders[iFielderNum] )
						{
							fRightAngle      = afAngleFromHomeToFielders[iFielderNum] + ( afAngleFromHomeToFielders[iFielderNum] - fLeftAngle );
							if( fRightAngle - fLeftAngle > 10.0f )
							{
								fMidAngleBetweenShortstopAndThirdAngle = ( fLeftAngle + fRightAngle ) / 2.0f;
								fLeftAngle       = fMidAngleBetweenShortstopAndThirdAngle - 5.0f;
								fRightAngle      = fMidAngleBetweenShortstopAndThirdAngle + 5.0f;
							}
						}
						else
						{
							fRightAngle      = fLeftAngle;
						}
					}
					else if( afAngleFromHomeToFielders[iFielderNum] > fMidAngleBetweenShortstopAndThirdAngle && !bGapSingle )
					{
						if( fRightAngle > afAngleFromHomeToFielders[iFielderNum] )
						{
							fLeftAngle       = fRightAngle;
						}
						else
						{
							fLeftAngle       = fMidAngleBetweenShortstopAndThirdAngle - ( fRightAngle - afAngleFromHomeToFielders[iFielderNum] );
							if( fRightAngle - fLeftAngle > 10.0f )
							{
								fMidAngleBetweenShortstopAndThirdAngle = ( fLeftAngle + fRightAngle ) / 2.0f;
								fLeftAngle       = fMidAngleBetweenShortstopAndThirdAngle - 5.0f;
								fRightAngle      = fMidAngleBetweenShortstopAndThirdAngle + 5.0f;
							}
						}
					}
					
					// The final angle is a uniform pick inside the window. It replaces the
					// jittered hit angle entirely.
					fMidAngleBetweenShortstopAndThirdAngle = UnityEngine.Random.Range( fLeftAngle, fRightAngle );
					
					//prioritize the defensive positioning angle over hit angle for simplicity's sake
					fAngleModification                     = fMidAngleBetweenShortstopAndThirdAngle - fFinalHitAngleUsed;
					fFinalHitAngleUsed                     = fMidAngleBetweenShortstopAndThirdAngle;
					v3HitDirection                         = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;

					FieldingManager.SetSingleTypeIsGrounder( true );
					FieldingManager.SetFielderForGroundBall( iFielderNum );
					FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNum] );
					v3IntersectedSpot         = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNum],
						FieldingManager.v3FielderDirectionForHardGrounder );
					// Unlike the other ground-ball cases, a late fielder here only slows the ball
					// to the fielder's reach time. The angle stays as it is.
					fMinTimeNeededForFielder             = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot        = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
						fFlightTime          = fBallSpeed / fMinSpeedMPH;
					}
					
					iFielderNumInfield         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, true, false );
					
					FieldingManager.SetFielderDirectionForInfielderFeigningCatch( av3InitialLocationOfFielders[iFielderNumInfield] );
					
					v3IntersectedSpot          = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNumInfield],
						FieldingManager.v3InfielderDirectionForFeigningCatch );
					fMinTimeNeededForFieldersFeigning    = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumInfield, v3IntersectedSpot, true );
					
					FieldingManager.SetInfielderToFeignAtOutfieldSingle( iFielderNumInfield, fMinTimeNeededForFieldersFeigning );
				}
			}
			else
			{
				// The harder single repeats the SingleRunnersTwoBases handling, but marks the
				// single as not a grounder and uses a narrower -2..92 window for the
				// fielder-timing check.
				v3HitTarget.y            = 0;
				fMinSpeedMPH             = 140.0f;
				fDist                    = 220.0f;
				fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fDist );
				if( bBallPulled )
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 105.0f, 135.0f );
				}
				else
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 80.0f, 110.0f );
				}
				fFlightTime                          = fBallSpeed / fMinSpeedMPH;
				
				iFielderNum                          = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, false, true );
				FieldingManager.SetFielderForGroundBall( iFielderNum );
				FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNum] );
				FieldingManager.SetSingleTypeIsGrounder( false );
				v3IntersectedSpot                    = TrajectoryManager.Calculate2DIntersectionPoint( 
					v3BallStartPos, v3HitDirection, 
					av3InitialLocationOfFielders[iFielderNum],
					FieldingManager.v3FielderDirectionForHardGrounder );
				if( fFinalHitAngleUsed > -2.0f && fFinalHitAngleUsed < 92.0f )
				{
					fMinTimeNeededForFielder             = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot        = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						fAngleDiff           = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNum ] ) * 0.5f;
						fFinalHitAngleUsed  -= fAngleDiff;
						v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
						//Adjust the end spot from the new angle now
						v3IntersectedSpot    = TrajectoryManager.Calculate2DIntersectionPoint( 
							v3BallStartPos, v3HitDirection, 
							av3InitialLocationOfFielders[iFielderNum],
							FieldingManager.v3FielderDirectionForHardGrounder );
						fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNum, v3IntersectedSpot, true );
						fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
						if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
						{
							fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
							fFlightTime          = fBallSpeed / fMinSpeedMPH;
						}
					}
				}
				
				iFielderNumInfield                   = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, true, false );
				FieldingManager.SetFielderDirectionForInfielderFeigningCatch( av3InitialLocationOfFielders[iFielderNumInfield] );

				fAngleDiff = fFinalHitAngleUsed - afAngleFromHomeToFielders[iFielderNumInfield];
				if( fAngleDiff < 0 )
				{
					fAngleDiff = -fAngleDiff;
				}
				
				if( fAngleDiff < 6.0f && fBallSpeed < 180.0f )
				{
					fBallSpeed              = UnityEngine.Random.Range( 180.0f, fDist );
					fFlightTime             = fBallSpeed / fMinSpeedMPH;
				}
				v3IntersectedSpot        = TrajectoryManager.Calculate2DIntersectionPoint( 
					v3BallStartPos, v3HitDirection, 
					av3InitialLocationOfFielders[iFielderNumInfield],
					FieldingManager.v3InfielderDirectionForFeigningCatch );
				fMinTimeNeededForFieldersFeigning    = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumInfield, v3IntersectedSpot, true );
				
				FieldingManager.SetInfielderToFeignAtOutfieldSingle( iFielderNumInfield, fMinTimeNeededForFieldersFeigning );
			}
			break;
		case EHitResult.Popout:
		case EHitResult.Foulout:
			//limit pop fly angle values to the infield, its where they landed anyways
			float fFielderCoveredPopFlyAngle     = fFinalHitAngleUsed;
			
			// Pop angles between 130 and 225 are clamped to 130. Those from 225 to 320, or below
			// -40, are clamped to 320. Exactly 225 is caught by the first test.
			if( fFinalHitAngleUsed > 130.0f && fFinalHitAngleUsed <= 225.0f )
			{
				fFielderCoveredPopFlyAngle       = 130.0f;
			}
			else if( (fFinalHitAngleUsed >= 225.0f && fFinalHitAngleUsed < 320.0f) || fFinalHitAngleUsed < -40.0f )
			{
				fFielderCoveredPopFlyAngle       = 320.0f;
			}
			else
			{
				fFielderCoveredPopFlyAngle       = fFinalHitAngleUsed;
			}

			if( fFielderCoveredPopFlyAngle != fFinalHitAngleUsed )
			{
				float fCorrectedPopFlyAngleDiff  = fFielderCoveredPopFlyAngle - fFinalHitAngleUsed;
				// The current direction is rotated by the difference instead of being rebuilt.
				// Example: 150 clamped to 130 gives a difference of -20, and the rotation by
				// Euler(0, 20, 0) turns the 150-degree direction into the 130-degree one.
				v3HitDirection                   = Quaternion.Euler( 0, -fCorrectedPopFlyAngleDiff, 0 ) * v3HitDirection;
				fFinalHitAngleUsed               = fFielderCoveredPopFlyAngle;
			}

			// Fly and pop cases aim at a point 8 above the ground. The grounder cases use 0.
			v3HitTarget.y            = 8;
			fMinSpeedMPH             = 60.0f;
			fMaxSpeedMPH             = 140.0f;
			
			//some foul pops are well hit, some are sky balls!
			if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.10f )
			{
				// One pop in ten travels only 10..30 instead of 60..140, and the camera is held
				// still for it.
				fMinSpeedMPH    = 10.0f;
				fMaxSpeedMPH    = 30.0f;
				bAllowCameraToRotate = false;
			}
			fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );

			v3HitTarget.x            = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z            = v3HitDirection.z * fBallSpeed;
			
			iFielderNumL             = FindNearestLegalFielderForHitTarget( v3HitTarget, true, false, true, false );
			fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
			
			// Flight time is drawn between max(3, reach time) and max(8, reach time). Example: a
			// reach time of 4.2 gives 4.2..8; a reach time of 9 gives exactly 9.
			fTWait1SMin              = 3.0f;
			if( fMinTimeNeededForFielder > fTWait1SMin )
			{
				fTWait1SMin          = fMinTimeNeededForFielder;
			}

			fTWait1SMax              = 8.0f;
			if( fMinTimeNeededForFielder > fTWait1SMax )
			{
				fTWait1SMax          = fMinTimeNeededForFielder;
			}
			fFlightTime              = UnityEngine.Random.Range( fTWait1SMin, fTWait1SMax );
			break;

		case EHitResult.BuntPopout:
			bAllowCameraToRotate         = false;
			
			// The bounds are offsets from the current angle, so the new angle is uniform in 15..75
			// whatever the jittered value was.
			fMinAngle                    = 15.0f - fFinalHitAngleUsed;
			fMaxAngle                    = 75.0f - fFinalHitAngleUsed;
			fAngleModification           = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
			fFinalHitAngleUsed          += fAngleModification;
			v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;

			v3HitTarget.y                = 8;
			fMinSpeedMPH                 = 8.0f;
			fMaxSpeedMPH                 = 12.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );

			v3HitTarget.x                = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z                = v3HitDirection.z * fBallSpeed;
			
			iFielderNumL                 = FindNearestLegalFielderForHitTarget( v3HitTarget, true, true, true, false );
			fMinTimeNeededForFielder     = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
			
			// A bunt pop hangs between max(2.3, reach time) and max(4, reach time).
			fTWait1SMin                  = 2.3f;
			if( fMinTimeNeededForFielder > fTWait1SMin )
			{
				fTWait1SMin              = fMinTimeNeededForFielder;
			}

			fTWait1SMax                  = 4.0f;
			if( fMinTimeNeededForFielder > fTWait1SMax )
			{
				fTWait1SMax              = fMinTimeNeededForFielder;
			}
			fFlightTime                  = UnityEngine.Random.Range( fTWait1SMin, fTWait1SMax );
			break;
		case EHitResult.SacrificeBuntRunnersAdvance:
			// A sacrifice bunt goes to 55..68 degrees if the jittered angle is above 45, and to
			// 22..35 otherwise. It travels 8..15 at a speed of 22..28.
			if( fFinalHitAngleUsed > 45.0f )
			{
				fMinAngle                = 55.0f - fFinalHitAngleUsed;
				fMaxAngle                = 68.0f - fFinalHitAngleUsed;
			}
			else
			{
				fMinAngle                = 22.0f - fFinalHitAngleUsed;
				fMaxAngle                = 35.0f - fFinalHitAngleUsed;
			}

			fAngleModification           = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
			fFinalHitAngleUsed          += fAngleModification;
			v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			v3HitTarget.y                = 0;
			fMinSpeedMPH                 = 8.0f;
			fMaxSpeedMPH                 = 15.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			fMinSpeedMPH                 = UnityEngine.Random.Range( 22.0f, 28.0f );
			fFlightTime                  = fBallSpeed / fMinSpeedMPH;
			
			// Fielder 0 is always the one that fields a sacrifice bunt.
			iFielderNumL                 = 0;
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			v3IntersectedSpot            = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumL],
				FieldingManager.v3FielderDirectionForHardGrounder );
				
			fMinTimeNeededForFielder     = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
			fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
			if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
			{
				fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
				fFlightTime          = fBallSpeed / fMinSpeedMPH;
			}
			
			// The speed is recomputed from the final distance and flight time so the hard-hit flag
			// reflects any slowdown. Example: 12 in 0.48 gives 25, which is not hard.
			fMinSpeedMPH                 = fBallSpeed / fFlightTime;
			FieldingManager.SetGroundBallIsHitHard( fMinSpeedMPH > 75.0f );
			break;
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
			// An infield or bunt single goes to 70..85 degrees if the angle is above 45, and to
			// 3..10 otherwise. It travels 7..10 at a speed of 20..22, and it is always flagged as
			// not hit hard.
			if( fFinalHitAngleUsed > 45.0f )
			{
				fMinAngle                = 70.0f - fFinalHitAngleUsed;
				fMaxAngle                = 85.0f - fFinalHitAngleUsed;
			}
			else
			{
				fMinAngle                = 3.0f - fFinalHitAngleUsed;
				fMaxAngle                = 10.0f - fFinalHitAngleUsed;
			}

			fAngleModification           = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
			fFinalHitAngleUsed          += fAngleModification;
			v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			v3HitTarget.y                = 0;
			fMinSpeedMPH                 = 7.0f;
			fMaxSpeedMPH                 = 10.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			fMinSpeedMPH                 = UnityEngine.Random.Range( 20.0f, 22.0f );
			fFlightTime                  = fBallSpeed / fMinSpeedMPH;

			iFielderNumL                 = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			
			FieldingManager.SetGroundBallIsHitHard( false );		
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
		case EHitResult.HitByPitch:
			// These outcomes aim at 42..48 degrees and travel 8..15. A hit by pitch rolls at
			// 7..15; the others at 38..50.
			fMinAngle                    = 42.0f - fFinalHitAngleUsed;
			fMaxAngle                    = 48.0f - fFinalHitAngleUsed;
			fAngleModification           = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
			fFinalHitAngleUsed          += fAngleModification;
			v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			v3HitTarget.y                = 0;
			fMinSpeedMPH                 = 8.0f;
			fMaxSpeedMPH                 = 15.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			
			//slow, hit a little more natural?
			if( hitResultUsed == EHitResult.HitByPitch )
			{
				fMinSpeedMPH             = UnityEngine.Random.Range( 7.0f, 15.0f );
			}
			else
			{
				fMinSpeedMPH             = UnityEngine.Random.Range( 38.0f, 50.0f );
			}
			
			fFlightTime                  = fBallSpeed / fMinSpeedMPH;

			iFielderNumL                 = 0;
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			v3IntersectedSpot            = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumL],
				FieldingManager.v3FielderDirectionForHardGrounder );
				
			fMinTimeNeededForFielder     = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
			fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
			// If fielder 0 would be late, the ball is aimed straight at fielder 0's angle and the
			// speed is left alone.
			if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
			{
				fAngleModification                   = afAngleFromHomeToFielders[iFielderNumL] - fFinalHitAngleUsed;
				fFinalHitAngleUsed                   = afAngleFromHomeToFielders[iFielderNumL];
				v3HitDirection                       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			}

			fMinSpeedMPH                 = fBallSpeed / fFlightTime;
			FieldingManager.SetGroundBallIsHitHard( fMinSpeedMPH > 75.0f );

			break;
		case EHitResult.FoulBunt:
			// A foul bunt goes to somewhere between 100 and 120 degrees if the jittered angle is
			// above 45, and to -30..-10 otherwise. It travels 8..15 at a speed of 10..38, and no
			// fielder is assigned.
			if( fFinalHitAngleUsed > 45.0f )
			{
				fMinAngle                    = 120.0f - fFinalHitAngleUsed;
				fMaxAngle                    = 100.0f - fFinalHitAngleUsed;
			}
			else
			{
				fMinAngle                    = -30.0f - fFinalHitAngleUsed;
				fMaxAngle                    = -10.0f - fFinalHitAngleUsed;
			}
			fAngleModification           = UnityEngine.Random.Range( fMinAngle, fMaxAngle );
			fFinalHitAngleUsed          += fAngleModification;
			v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			v3HitTarget.y                = 0;
			fMinSpeedMPH                 = 8.0f;
			fMaxSpeedMPH                 = 15.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			fMinSpeedMPH                 = UnityEngine.Random.Range( 10.0f, 38.0f );
			fFlightTime                  = fBallSpeed / fMinSpeedMPH;
			break;

		case EHitResult.Lineout:
		case EHitResult.LineoutPossibleExtraOuts:
			v3HitTarget.y                = 8;
			iFielderNumL                 = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
			if( hitResultUsed == EHitResult.Lineout )
			{
				// With fewer than two outs, plain line outs switch fielders by the runners on
				// base. The steps run in order and feed each other: 2 becomes 3 with a runner on
				// first; 5 becomes 3 or 4 with a runner on second; 4 becomes 5 or 0 with a runner
				// on third.
				if( AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
				{
					//avoid any route to an easy double play here
					if( AppManager.Instance.ActiveGame.ManOnBase(1) )
					{
						if( iFielderNumL == 2 )
						{
							iFielderNumL = 3;
						}
					}
					if( AppManager.Instance.ActiveGame.ManOnBase(2) )
					{
						if( iFielderNumL == 5 )
						{
							if( AppManager.Instance.ActiveGame.ManOnBase(3) )
							{
								iFielderNumL = 3;
							}
							else
							{
								iFielderNumL = 4;
							}
						}
					}
					
					if( AppManager.Instance.ActiveGame.ManOnBase(3) )
					{
						if( iFielderNumL == 4 )
						{
							if( !AppManager.Instance.ActiveGame.ManOnBase(2) )
							{
								iFielderNumL = 5;
							}
							else
							{
								iFielderNumL = 0;
							}
						}
					}
				}
			}
			
			// The distance is drawn within ±7 of the chosen fielder's distance from home. Example:
			// a fielder 120 away gives 113..127.
			fMinSpeedMPH                 = afDistanceFromHomeToFielders[iFielderNumL] - 7.0f;
			fMaxSpeedMPH                 = afDistanceFromHomeToFielders[iFielderNumL] + 7.0f;
			
			if( fFinalHitAngleUsed > -5.0f && fFinalHitAngleUsed < 95.0f )
			{
				float fAngleMinRoll      = 0.0f;
				float fAngleMaxRoll      = 0.0f;
				// For extra-out line drives, or for fielder 0, the ball goes exactly along that
				// fielder's angle, within ±2 of the fielder's distance. Other line outs land
				// within ±4 degrees. This happens only inside the -5..95 window.
				if( hitResultUsed == EHitResult.LineoutPossibleExtraOuts || iFielderNumL == 0 )
				{
					fAngleMinRoll        = afAngleFromHomeToFielders[iFielderNumL];
					fAngleMaxRoll        = afAngleFromHomeToFielders[iFielderNumL];
					
					fMinSpeedMPH         = afDistanceFromHomeToFielders[iFielderNumL] - 2.0f;
					fMaxSpeedMPH         = afDistanceFromHomeToFielders[iFielderNumL] + 2.0f;
				}
				else
				{
					fAngleMinRoll        = afAngleFromHomeToFielders[iFielderNumL] - 4.0f;
					fAngleMaxRoll        = afAngleFromHomeToFielders[iFielderNumL] + 4.0f;
				}

				float fNewAngle          = UnityEngine.Random.Range( fAngleMinRoll, fAngleMaxRoll );
				fAngleModification       = fNewAngle - fFinalHitAngleUsed;
				fFinalHitAngleUsed       = fNewAngle;
				v3HitDirection           = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			}
			
			if( afDistanceFromHomeToFielders[iFielderNumL] < fMinSpeedMPH )
			{
				fMinSpeedMPH             = afDistanceFromHomeToFielders[iFielderNumL];
			}
			if( afDistanceFromHomeToFielders[iFielderNumL] > fMaxSpeedMPH )
			{
				fMaxSpeedMPH             = afDistanceFromHomeToFielders[iFielderNumL];
			}
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			v3HitTarget.x                = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z                = v3HitDirection.z * fBallSpeed;
			
			fMinTimeNeededForFielder     = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
			
			if( hitResultUsed == EHitResult.LineoutPossibleExtraOuts )
			{
				// Extra-out line drives use a speed of 110..140, and plain ones 100..125.
				fMinSpeedMPH         = UnityEngine.Random.Range( 110.0f, 140.0f );
				fFlightTime          = fBallSpeed / fMinSpeedMPH;
			}
			else
			{
				fMinSpeedMPH         = UnityEngine.Random.Range( 100.0f, 125.0f );
				fFlightTime          = fBallSpeed / fMinSpeedMPH;
			}

			// Inside -1..91 degrees the flight time is never shorter than the fielder's reach
			// time, so the catch can still happen.
			if( fFinalHitAngleUsed > -1.0f && fFinalHitAngleUsed < 91.0f )
			{
				//there were too many legal fielders without hops to chase popflies somewhat far away being mistaken, re-increase this
				if( fMinTimeNeededForFielder > fFlightTime )
				{
					fFlightTime         = fMinTimeNeededForFielder;
				}
			}
			break;
		case EHitResult.FlyOutAllRunnersTag:
			v3HitTarget.y                = 8;

			//some value where it travels just past the center of the outfield or past?
			v3WallPosAndHeight       = fieldingManager.GetWallPosAndHeight( fFinalHitAngleUsed );
			v3WallPosAndHeight.y     = 0;
			// The ball is aimed at 0.9775 of the wall distance, and up to 15 short of it. Example:
			// a wall 400 away gives 376..391.
			fDist                    = v3WallPosAndHeight.magnitude * 0.9775f;
			fMinSpeedMPH             = fDist - 15.0f;
			fMaxSpeedMPH             = fDist;

			fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			if( bBallPulled )
			{
				fMinSpeedMPH         = UnityEngine.Random.Range( 95.0f, 130.0f );
				fFlightTime          = fBallSpeed / fMinSpeedMPH;
			}
			else
			{
				fMinSpeedMPH         = UnityEngine.Random.Range( 65.0f, 100.0f );
				fFlightTime          = fBallSpeed / fMinSpeedMPH;
			}
			// With any runner on base, this fly hangs at least 4 so runners have time to tag.
			if( AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3) )
			{
				if( fFlightTime < 4.0f )
				{
					fFlightTime         = 4.0f;
				}
			}

			v3HitTarget.x            = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z            = v3HitDirection.z * fBallSpeed;
			
			// Deep fly outs look up the nearest fielder by the landing point, not by angle, and
			// use a different set of flags from the pop cases.
			iFielderNumL             = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, false, true );
			
			if( fFinalHitAngleUsed > -8.0f && fFinalHitAngleUsed < 98.0f )
			{
				fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
				//there were too many legal fielders without hops to chase popflies somewhat far away being mistaken, re-increase this
				if( fMinTimeNeededForFielder > fFlightTime )
				{
					fFlightTime         = fMinTimeNeededForFielder;
					
					// Near the lines some fly-outs get extra hang time of 0.3 to 0.75 s.
					if( fFinalHitAngleUsed > 87.0f || fFinalHitAngleUsed < 3.0f )
					{
						if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.90f )
						{
							fFlightTime     += UnityEngine.Random.Range( 0.30f, 0.75f );
						}
					}
				}
			}
			break;
		case EHitResult.FlyOutRunnerOnThirdTags:
			v3HitTarget.y                = 8;

			//some value where it travels just past the center of the outfield or past?
			v3WallPosAndHeight       = fieldingManager.GetWallPosAndHeight( fFinalHitAngleUsed );
			v3WallPosAndHeight.y     = 0;
			// The distance runs from 270 to 0.98 of the wall distance. Example: a wall 330 away
			// gives 270..323.4.
			fMaxSpeedMPH             = v3WallPosAndHeight.magnitude * 0.98f;
			fMinSpeedMPH             = 270.0f;
			// Below 40 degrees, with fewer than two outs and a runner on second but not on third,
			// the distance is capped at 280. Below 30 degrees the floor drops to 230.
			if( fFinalHitAngleUsed < 40.0f && 
				AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 &&
				!AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2) )
			{
				//generally guarantee an under 300 hop here so intentional holding of 3B helps team plays
				if( fMaxSpeedMPH > 280.0f )
				{
					fMaxSpeedMPH     = 280.0f;
				}
				
				//much lower for lower angle hit to right
				if( fFinalHitAngleUsed < 30.0f )
				{
					fMinSpeedMPH     = 230.0f;
				}
			}
			
			fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			// Distances over 340 use faster speed ranges. Example: 300 unpulled at a speed of 75
			// gives a flight time of 4.
			if( fBallSpeed > 340.0f )
			{
				if( bBallPulled )
				{
					fFlightTime          = fBallSpeed / UnityEngine.Random.Range( 90.0f, 120.0f );
				}
				else
				{
					fFlightTime          = fBallSpeed / UnityEngine.Random.Range( 70.0f, 95.0f );
				}
			}
			else
			{
				if( bBallPulled )
				{
					fFlightTime          = fBallSpeed / UnityEngine.Random.Range( 85.0f, 105.0f );
				}
				else
				{
					fFlightTime          = fBallSpeed / UnityEngine.Random.Range( 60.0f, 90.0f );
				}
			}
			
			v3HitTarget.x                = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z                = v3HitDirection.z * fBallSpeed;
			
			iFielderNumL                 = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, false, true );
			
			if( fFinalHitAngleUsed > -8.0f && fFinalHitAngleUsed < 98.0f )
			{
				fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
				//there were too many legal fielders without hops to chase popflies somewhat far away being mistaken, re-increase this
				if( fMinTimeNeededForFielder > fFlightTime )
				{
					fFlightTime         = fMinTimeNeededForFielder;
					
					if( fFinalHitAngleUsed > 87.0f || fFinalHitAngleUsed < 3.0f )
					{
						if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.90f )
						{
							fFlightTime     += UnityEngine.Random.Range( 0.30f, 0.75f );
						}
					}
				}
			}
			break;
		case EHitResult.FlyOut:
			v3HitTarget.y                = 8;
			// Pulled fly outs travel 240..285 at a speed of 70..105. Unpulled ones travel 230..260
			// at a speed of 55..90.
			fMaxSpeedMPH                 = 285.0f;
			fMinSpeedMPH                 = 240.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			float fFlyOutSpeedMPH;
			if( bBallPulled )
			{
				fFlyOutSpeedMPH      = UnityEngine.Random.Range( 70.0f, 105.0f );
			}
			else
			{
				fFlyOutSpeedMPH      = UnityEngine.Random.Range( 55.0f, 90.0f );

				fMaxSpeedMPH         -= 25.0f;
				fMinSpeedMPH         -= 10.0f;
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			}

			// The nested if has no braces, so only with the bases empty does a 10% roll send the
			// ball to 15 short of 0.98 of the wall distance, at a slower speed.
			if( !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3) )
			if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.10f )
			{
				v3WallPosAndHeight       = fieldingManager.GetWallPosAndHeight( fFinalHitAngleUsed );
				v3WallPosAndHeight.y     = 0;
				fMaxSpeedMPH             = v3WallPosAndHeight.magnitude * 0.98f;
				fMinSpeedMPH             = fMaxSpeedMPH - 15.0f;
				fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				if( bBallPulled )
				{
					fFlyOutSpeedMPH      = UnityEngine.Random.Range( 55.0f, 75.0f );
				}
				else
				{
					fFlyOutSpeedMPH      = UnityEngine.Random.Range( 40.0f, 65.0f );
				}
			}
			fFlightTime              = fBallSpeed / fFlyOutSpeedMPH;
			
			v3HitTarget.x            = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z            = v3HitDirection.z * fBallSpeed;
			
			iFielderNumL             = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, false, true );
			
			if( fFinalHitAngleUsed > -8.0f && fFinalHitAngleUsed < 98.0f )
			{
				fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
				//there were too many legal fielders without hops to chase popflies somewhat far away being mistaken, re-increase this
				if( fMinTimeNeededForFielder > fFlightTime )
				{
					fFlightTime      = fMinTimeNeededForFielder;
					
					if( fFinalHitAngleUsed > 87.0f || fFinalHitAngleUsed < 3.0f )
					{
						if( UnityEngine.Random.Range( 0.0f, 1.0f ) < 0.90f )
						{
							fFlightTime += UnityEngine.Random.Range( 0.30f, 0.75f );
						}
					}
				}
			}
			break;
		case EHitResult.FlyOutRunnersHold:
			v3HitTarget.y                = 8;
			// Outside the tutorial, one roll in five lowers the distance floor from 220 to 160, so
			// the distance range becomes 160..260.
			float overrideChance         = UnityEngine.Random.Range( 0.0f, 1.0f );
			fMaxSpeedMPH                 = 260.0f;
			if( overrideChance < 0.2f && !AppManager.Instance.ActiveGame.IsTutorial && hitResultUsed != EHitResult.ErrorOneBaseOnFlyBall )
			{
				fMinSpeedMPH             = 160.0f;//20% of these pop flies should be normal
			}
			else
			{
				fMinSpeedMPH         = 220.0f;
			}
			
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			// Pulled balls, and every tutorial ball, fly at a speed of 65..90. Others fly at
			// 35..70, which gives them more hang time.
			if( bBallPulled || AppManager.Instance.ActiveGame.IsTutorial )
			{
				fFlightTime = fBallSpeed / UnityEngine.Random.Range( 65.0f, 90.0f );
			}
			else
			{
				fFlightTime = fBallSpeed / UnityEngine.Random.Range( 35.0f, 70.0f );
			}
			
			v3HitTarget.x                = v3HitDirection.x * fBallSpeed;
			v3HitTarget.z                = v3HitDirection.z * fBallSpeed;
			
			// If the distance is under 190 and the outcome did not come from an error mapping, a
			// fielder index below 6 from this lookup rewrites the shared hitResult to Popout. The
			// closing flag logic then treats the ball that way.
			if( fBallSpeed < 190.0f && hitResult == hitResultUsed )
			{
				iFielderNumL             = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, true, true );

				//too slow, actually a pop fly
				if( iFielderNumL < 6 )
				{
					hitResult            = EHitResult.Popout;
				}
			}
			else
			{
				iFielderNumL             = FindNearestLegalFielderForHitTarget( v3HitTarget, false, false, false, true );
			}
			
			if( fFinalHitAngleUsed > -3.0f && fFinalHitAngleUsed < 93.0f )
			{
				fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3HitTarget, false );
				//there were too many legal fielders without hops to chase popflies somewhat far away being mistaken, re-increase this
				if( fMinTimeNeededForFielder > fFlightTime )
				{
					fFlightTime          = fMinTimeNeededForFielder;
				}
			}
			break;
		case EHitResult.GroundOutPossibleDP:
			v3HitTarget.y                = 0;
			fMinSpeedMPH                 = 15.0f;
			fMaxSpeedMPH                 = 35.0f;
			fBallSpeed                   = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			float fPopInfieldRoll        = UnityEngine.Random.Range( 0.0f, 1.0f );
			// Operator precedence reads this as (pulled and below 0.30) or (below 0.10).
			bool bHitInFrontOfPlate      = bBallPulled && fPopInfieldRoll < 0.30f || fPopInfieldRoll < 0.10f;

			// With a runner on first and fewer than two outs, the ball is always hit toward the
			// infielder and uses the faster speed ranges below.
			if( AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
			{
				bHitInFrontOfPlate   = true;
			}

			// Speeds: pulled 125..145 toward the infielder and 90..125 otherwise; unpulled
			// 100..120 and 75..100.
			if( bBallPulled )
			{
				if( bHitInFrontOfPlate )
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 125.0f, 145.0f );
				}
				else
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 90.0f, 125.0f );
				}
			}
			else
			{
				if( bHitInFrontOfPlate )
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 100.0f, 120.0f );
				}
				else
				{
					fMinSpeedMPH         = UnityEngine.Random.Range( 75.0f, 100.0f );
				}
			}
			fFlightTime                  = fBallSpeed / fMinSpeedMPH;

			fPopInfieldRoll              = UnityEngine.Random.Range( 0.0f, 1.0f );
			// One roll in four passes true as the lookup's first flag. The two calls differ only
			// in that flag.
			if( fPopInfieldRoll < 0.25f )
			{
				iFielderNumL         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
			}
			else
			{
				iFielderNumL         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, false, true, false );
			}
			
			if( bHitInFrontOfPlate )
			{
				// With a runner on first and fewer than two outs, a ball that fielder 2 would
				// field is switched to fielder 3 when fielder 2's angle is under 10 and the ball
				// is above -4.
				if( iFielderNumL == 2 )
				{
					if( AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
					{
						if( fFinalHitAngleUsed > -4.0f && afAngleFromHomeToFielders[iFielderNumL] < 10.0f )
						{
							iFielderNumL     = 3;
						}
					}
				}
			}
			
			// Inside -4..94 degrees, a ball hit toward the fielder lands within ±1 degree of that
			// fielder's angle.
			if( bHitInFrontOfPlate && fFinalHitAngleUsed > -4.0f && fFinalHitAngleUsed < 94.0f )
			{
				float fMinAngleRoll          = afAngleFromHomeToFielders[iFielderNumL] - 1.0f;
				float fMaxAngleRoll          = afAngleFromHomeToFielders[iFielderNumL] + 1.0f;
				float fNewAngle              = UnityEngine.Random.Range( fMinAngleRoll, fMaxAngleRoll );
				fAngleModification           = fNewAngle - fFinalHitAngleUsed;
				fFinalHitAngleUsed           = fNewAngle;
				v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			}

			FieldingManager.SetFielderForGroundBall( iFielderNumL );

			//protect for the shift preventing a random 3-6-3 or 5-4-3 (keep the original case section for a 4-6-3)
			if( !AppManager.Instance.ActiveGame.ManOnBase(1) )
			{
				if( (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && iFielderNumL == 5) || 
					(fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && iFielderNumL == 3) )
				{	
					if( (iFielderNumL == 3 && (fFinalHitAngleUsed > 48.0f || (fFinalHitAngleUsed > 46.5f && fMinSpeedMPH < 90.0f) ) ) ||
						((iFielderNumL == 5 && (fFinalHitAngleUsed < 42.0f || (fFinalHitAngleUsed < 43.5f && fMinSpeedMPH < 90.0f) ) ) ))
					{
						// The angle is mirrored about 45, so 50 becomes 40. This takes the ball to
						// the other side of the infield when the shifted fielder would get it with
						// no runner on first.
						fFinalHitAngleUsed           = 45.0f - (fFinalHitAngleUsed - 45.0f);
						v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}

			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			v3IntersectedSpot            = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumL],
				FieldingManager.v3FielderDirectionForHardGrounder );

			if( fFinalHitAngleUsed > -4.0f && fFinalHitAngleUsed < 94.0f )
			{
				fMinTimeNeededForFielder            = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
				fTimeNeededForBallToGetToSpot       = v3IntersectedSpot.magnitude / fMinSpeedMPH;
				if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
				{
					fAngleDiff           = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNumL ] ) * 0.5f;
					fFinalHitAngleUsed  -= fAngleDiff;
					v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					//Adjust the end spot from the new angle now
					v3IntersectedSpot    = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNumL],
						FieldingManager.v3FielderDirectionForHardGrounder );
					fMinTimeNeededForFielder         = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot    = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						// If the fielder would still be late after halving the gap, the ball is
						// aimed straight at the fielder's angle instead of being slowed.
						fAngleModification           = afAngleFromHomeToFielders[iFielderNumL] - fFinalHitAngleUsed;
						fFinalHitAngleUsed           = afAngleFromHomeToFielders[iFielderNumL];
						v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}
			
			// This case keeps the drawn speed for the hard-hit flag, since only its angle is
			// adjusted.
			FieldingManager.SetGroundBallIsHitHard( fMinSpeedMPH > 75.0f );
			break;
		case EHitResult.GroundOutPossibleFieldersChoice:
			v3HitTarget.y            = 0;
			fPopInfieldRoll          = UnityEngine.Random.Range( 0.0f, 1.0f );
			bMakeItMilder            = true;
			// A 25% roll, or a 75% roll when pulled, gives a short chopper of 12..15. It moves at
			// 80..110 when pulled and 60..90 otherwise.
			if( fPopInfieldRoll < 0.25f || (bBallPulled && fPopInfieldRoll < 0.75f) )
			{
				fMinSpeedMPH         = 12.0f;
				fMaxSpeedMPH         = 15.0f;
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				if( bBallPulled )
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 80.0f, 110.0f );
				}
				else
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 60.0f, 90.0f );
				}
			}
			else
			{
				fMinSpeedMPH         = 15.0f;
				fMaxSpeedMPH         = 35.0f;
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				// A longer roller of 15..35 moves at 65..90 unless a 10% roll hits, there is no
				// force at second, and the angle is 42 or less; then it moves at 35..70.
				if( UnityEngine.Random.Range( 0.0f, 1.0f ) > 0.10f ||
				    (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) ||
				    (fFinalHitAngleUsed > 42.0f) )
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 65.0f, 90.0f );
				}
				else
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 35.0f, 70.0f );
				}
			}
			fFlightTime              = fBallSpeed / fMinSpeedMPH;
			
			bool bOverrideGoodContactPull = false;
			
			if( AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
			{
				// With a runner on first and fewer than two outs, a ball at -4..16 degrees is
				// moved 16 degrees inward. Example: 5 becomes 21. The flag is used later to switch
				// fielder 2 to 3.
				if( fFinalHitAngleUsed > -4.0f && fFinalHitAngleUsed < 16.0f )
				{
					fFinalHitAngleUsed  += 16.0f;
					v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					bOverrideGoodContactPull = true;
				}
			}
			
			iFielderNumL             = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, bMakeItMilder, true, false );
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			
			//protect for the shift preventing a random 3-6-3 or 5-4-3 (keep the original case section for a 4-6-3)
			if( !AppManager.Instance.ActiveGame.ManOnBase(1) )
			{
				if( (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && iFielderNumL == 5) || 
					(fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && iFielderNumL == 3) )
				{	
					if( (iFielderNumL == 3 && (fFinalHitAngleUsed > 48.0f || (fFinalHitAngleUsed > 46.5f && fMinSpeedMPH < 90.0f) ) ) ||
						((iFielderNumL == 5 && (fFinalHitAngleUsed < 42.0f || (fFinalHitAngleUsed < 43.5f && fMinSpeedMPH < 90.0f) ) ) ))
					{
						fFinalHitAngleUsed           = 45.0f - (fFinalHitAngleUsed - 45.0f);
						v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}
			
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			v3IntersectedSpot            = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumL],
				FieldingManager.v3FielderDirectionForHardGrounder );

			if( fFinalHitAngleUsed > -1.0f && fFinalHitAngleUsed < 91.0f )
			{
				fMinTimeNeededForFielder         = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
				fTimeNeededForBallToGetToSpot    = v3IntersectedSpot.magnitude / fMinSpeedMPH;
				if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
				{
					if( bOverrideGoodContactPull )
					{
						if( iFielderNumL == 2 )
						{
							iFielderNumL         = 3;
							FieldingManager.SetFielderForGroundBall( iFielderNumL );
						}
					}
					// The angle is halved toward the fielder, as in the other ground-ball cases.
					// If the fielder is still late, the ball is then aimed straight at the
					// fielder's angle.
					fAngleDiff         = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNumL ] ) * 0.5f;
					fFinalHitAngleUsed -= fAngleDiff;
					v3HitDirection     = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					//Adjust the end spot from the new angle now
					v3IntersectedSpot  = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNumL],
						FieldingManager.v3FielderDirectionForHardGrounder );
					fMinTimeNeededForFielder = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						fAngleDiff                   = afAngleFromHomeToFielders[iFielderNumL] - fFinalHitAngleUsed;
						fFinalHitAngleUsed           = afAngleFromHomeToFielders[iFielderNumL];
						v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}
			
			// The speed is taken from the final distance and flight time, which are unchanged in
			// this case, before the hard-hit flag is set.
			fMinSpeedMPH             = fBallSpeed / fFlightTime;
			FieldingManager.SetGroundBallIsHitHard( fMinSpeedMPH > 75.0f );
			break;
		case EHitResult.InfieldSingleInHole:
			fMinSpeedMPH             = 12.0f;
			fMaxSpeedMPH             = 15.0f;
			fBallSpeed               = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
			fMaxSpeedMPH             = UnityEngine.Random.Range( 60.0f, 70.0f );
			// The ball is aimed just past the midpoint between fielders 4 and 5, weighted 0.49 and
			// 0.51. Example: angles 60 and 80 give 29.4 + 40.8 = 70.2.
			fAngleModification       = afAngleFromHomeToFielders[4] * 0.49f + afAngleFromHomeToFielders[5] * 0.51f - fFinalHitAngleUsed;
			fFinalHitAngleUsed       += fAngleModification;
			v3HitDirection           = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
			// Here the speed is held in fMaxSpeedMPH. v3HitTarget.y is never assigned in this case
			// and keeps the zero from its new Vector3() start.
			fFlightTime              = fBallSpeed / fMaxSpeedMPH;
			
			iFielderNumL             = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			
			FieldingManager.SetGroundBallIsHitHard( false );		
			break;
		case EHitResult.GroundOutRunnersAdvance:
			v3HitTarget.y            = 0;
			fPopInfieldRoll          = UnityEngine.Random.Range( 0.0f, 1.0f );
			bMakeItMilder            = true;
			// failChance2 is the chance of the short, firmer chopper. It is 0.85 by default, 0.5
			// with runners on and fewer than two outs, and 1.0 with a runner on third and fewer
			// than two outs, where the milder fielder lookup is also dropped.
			float failChance2        = 0.85f;
			if( AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3) )
			{
				if( AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
				{
					failChance2      = 0.5f;
					if( AppManager.Instance.ActiveGame.ManOnBase(3) )
					{
						failChance2 = 1.0f;
						bMakeItMilder = false;
					}
				}
			}
			
			// Angles above 42, or a pulled roll under 0.95, also give the chopper. Otherwise the
			// ball is a slow roller of 8..20 at a speed of 32..65.
			if( fPopInfieldRoll < failChance2 || (bBallPulled && fPopInfieldRoll < 0.95f) || fFinalHitAngleUsed > 42.0f )
			{
				fMinSpeedMPH         = 12.0f;
				fMaxSpeedMPH         = 15.0f;
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				if( AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3) )
				{
					if( AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 )
					{
						fMinSpeedMPH     = UnityEngine.Random.Range( 70.0f, 90.0f );
					}
					else
					{
						fMinSpeedMPH     = UnityEngine.Random.Range( 80.0f, 105.0f );
						bMakeItMilder    = false;
					}
				}
				else
				{
					fMinSpeedMPH     = UnityEngine.Random.Range( 80.0f, 105.0f );
					bMakeItMilder    = false;
				}
			}
			else
			{
				fMinSpeedMPH         = 8.0f;
				fMaxSpeedMPH         = 20.0f;
				fBallSpeed           = UnityEngine.Random.Range( fMinSpeedMPH, fMaxSpeedMPH );
				fMinSpeedMPH         = UnityEngine.Random.Range( 32.0f, 65.0f );
			}
			fFlightTime              = fBallSpeed / fMinSpeedMPH;
			
			iFielderNumL             = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, bMakeItMilder, true, false );
			FieldingManager.SetFielderForGroundBall( iFielderNumL );
			
			//protect for the shift preventing a random 3-6-3 or 5-4-3 (keep the original case section for a 4-6-3)
			if( !AppManager.Instance.ActiveGame.ManOnBase(1) )
			{
				if( (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && iFielderNumL == 5) || 
					(fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && iFielderNumL == 3) )
				{	
					if( (iFielderNumL == 3 && (fFinalHitAngleUsed > 48.0f || (fFinalHitAngleUsed > 46.5f && fMinSpeedMPH < 90.0f) ) ) ||
						((iFielderNumL == 5 && (fFinalHitAngleUsed < 42.0f || (fFinalHitAngleUsed < 43.5f && fMinSpeedMPH < 90.0f) ) ) ))
					{
						fFinalHitAngleUsed           = 45.0f - (fFinalHitAngleUsed - 45.0f);
						v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					}
				}
			}
			
			// This runs with fewer than two outs or when fielder 3 or 5 is chosen, and then only
			// for slow rollers, a runner on first, or a runner on second with fielder 4 or 5. It
			// redirects the ball and resets it to a slow speed.
			if( AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 || iFielderNumL == 3 || iFielderNumL == 5 )
			{
				if( fMinSpeedMPH < 55.0f || AppManager.Instance.ActiveGame.ManOnBase(1) || (AppManager.Instance.ActiveGame.ManOnBase(2) && (iFielderNumL == 4 || iFielderNumL == 5)) )
				{
					if( fFinalHitAngleUsed > 30.0f && fFinalHitAngleUsed < 54.0f && AppManager.Instance.ActiveGame.ManOnBase(1) )
					{
						if( iFielderNumL == 3 || iFielderNumL == 5 )
						{
							// Between 30 and 54 degrees with a runner on first, fielder 3 or 5 is
							// steered away from. Example: 50 becomes 59, 40 becomes 25, and 33
							// becomes 15..25.
							if( fFinalHitAngleUsed > 45.0f )
							{
								fAngleDiff           = -9.0f;
							}
							else if( fFinalHitAngleUsed > 38.0f )
							{
								fAngleDiff           = 15.0f;
							}
							else
							{
								fAngleDiff           = 8.0f + UnityEngine.Random.Range( 0.0f, 10.0f );
							}
							
							fFinalHitAngleUsed  -= fAngleDiff;
							v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
							
							iFielderNumL         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
							FieldingManager.SetFielderForGroundBall( iFielderNumL );
						}
					}
					
					if( fMinSpeedMPH < 55.0f )
					{
						if( iFielderNumL == 3 || iFielderNumL == 5 )
						{
							iFielderNumL         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
							FieldingManager.SetFielderForGroundBall( iFielderNumL );
						}
					}
					
					if( AppManager.Instance.ActiveGame.ManOnBase(2) && iFielderNumL == 4 )
					{
						if( fFinalHitAngleUsed > 70.0f && fFinalHitAngleUsed < 95.0f )
						{
							// With a runner on second and fielder 4, a ball at 70..95 moves
							// inward. Example: 85 becomes 60, and 75 becomes 60.
							if( fFinalHitAngleUsed > 80.0f )
							{
								fFinalHitAngleUsed -= 25.0f;
							}
							else
							{
								fFinalHitAngleUsed -= 15.0f;
							}
							
							v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
							iFielderNumL         = FindNearestLegalFielderForHitAngle( fFinalHitAngleUsed, true, true, false );
							FieldingManager.SetFielderForGroundBall( iFielderNumL );
						}
					}
					
					fMinSpeedMPH             = 55.0f + UnityEngine.Random.Range( 0.0f, 10.0f );//"slow" enough for an infielder to prefer to go get it vs fielder from OF/throw error
					
					// After the reset to 55..65, fielder 0 gets a ball 25 slower, 30..40, when
					// first or second is occupied.
					if( iFielderNumL == 0 )
					{
						if( AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) )
						{
							fMinSpeedMPH    -= 25.0f;
						}
					}
					fFlightTime              = fBallSpeed / fMinSpeedMPH;
				}
			}
			
			FieldingManager.SetFielderDirectionForHardGrounder( av3InitialLocationOfFielders[iFielderNumL] );
			v3IntersectedSpot        = TrajectoryManager.Calculate2DIntersectionPoint( 
				v3BallStartPos, v3HitDirection, 
				av3InitialLocationOfFielders[iFielderNumL],
				FieldingManager.v3FielderDirectionForHardGrounder );

			if( fFinalHitAngleUsed > -1.0f && fFinalHitAngleUsed < 91.0f )
			{
				fMinTimeNeededForFielder            = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
				fTimeNeededForBallToGetToSpot       = v3IntersectedSpot.magnitude / fMinSpeedMPH;
				
				//chops need a little more time here to make the 3rd fielder position being near the ball effective, like in a 3-6-3 DP 
				if( fMinTimeNeededForFielder - fTimeNeededForBallToGetToSpot < 0.10f )
				{
					// Example: a fielder time of 1.0 against a ball time of 0.95 differs by 0.05,
					// becomes 1.10 and triggers the adjustment. A fielder time of 0.8 against 1.0
					// becomes 0.9 and does not trigger it.
					fMinTimeNeededForFielder += 0.10f;
				}
				
				if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
				{
					fAngleDiff           = ( fFinalHitAngleUsed - afAngleFromHomeToFielders[ iFielderNumL ] ) * 0.5f;
					fFinalHitAngleUsed  -= fAngleDiff;
					v3HitDirection       = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
					//Adjust the end spot from the new angle now
					v3IntersectedSpot    = TrajectoryManager.Calculate2DIntersectionPoint( 
						v3BallStartPos, v3HitDirection, 
						av3InitialLocationOfFielders[iFielderNumL],
						FieldingManager.v3FielderDirectionForHardGrounder );
					fMinTimeNeededForFielder         = GetRoughMinimumTimeNeededForFielderToGetToSpot( iFielderNumL, v3IntersectedSpot, true );
					fTimeNeededForBallToGetToSpot    = v3IntersectedSpot.magnitude / fMinSpeedMPH;
					if( fMinTimeNeededForFielder > fTimeNeededForBallToGetToSpot )
					{
						fMinSpeedMPH         = v3IntersectedSpot.magnitude / fMinTimeNeededForFielder;
						fFlightTime          = fBallSpeed / fMinSpeedMPH;
					}
				}
			}
			
			fMinSpeedMPH             = fBallSpeed / fFlightTime;
			FieldingManager.SetGroundBallIsHitHard( fMinSpeedMPH > 75.0f );
			break;
		}

		// The direction and target are rebuilt from the final angle and distance for every case.
		// Any target computed inside a case is replaced here, while the y chosen by the case is
		// kept.
		v3HitDirection               = Quaternion.Euler( 0, -fFinalHitAngleUsed, 0 ) * Vector3.right;
		v3HitTarget.x                = v3HitDirection.x * fBallSpeed;
		v3HitTarget.z                = v3HitDirection.z * fBallSpeed;
		
		// Example: a distance of 300 and a flight time of 4 give a launch speed of 75.
		float fSolvedSpeedMPH        = fBallSpeed / fFlightTime;

		// The target so far is an offset from the start position. Adding the start's x and z makes
		// it a field position.
		v3HitTarget.x                += v3BallStartPos.x;
		v3HitTarget.z                += v3BallStartPos.z;
		
		//recalc angle to be the hang amount given the speed of impact
		float fHangAngle             = ( fFinalHitAngleUsed - 45.0f ) / 70.0f;
		if( fFinalHitAngleUsed > 180.0f )
		{
			fHangAngle = ( fFinalHitAngleUsed - 360.0f - 45.0f ) / 70.0f;
		}
		
		fHangAngle *= (fBallSpeed / 30.0f);
		
		if( fSolvedSpeedMPH > 80.0f )
		{
			fHangAngle *= 1.1f;
		}
		
		//short hits have no hang time!
		if( fBallSpeed < 50.0f )
		{
			fHangAngle = 0.0f;
		}
		
		Vector3 sprayAngleWithoutSpin;
		
		Debug.Log( " (fFinalHitANgleUsed = " + fFinalHitAngleUsed + ")" );
		// LaunchBallAfterHit returns sprayAngleWithoutSpin, and the spin axis and spin speed below
		// are derived from it.
		fieldingManager.LaunchBallAfterHit( 
			v3BallStartPos, v3HitTarget, fSolvedSpeedMPH, 
			fHangAngle,
			out sprayAngleWithoutSpin );
		
		Debug.Log( "HIT RESULT " + hitResult );
		
		// This gives a 0..360 style angle from atan of |z|/|x|, with quadrant fixes. Example: (-1,
		// 0, 1) gives 45 + 2 × 45 = 135; (1, 0, -1) gives -45. A zero x always gives 90, even when
		// z is negative.
		Vector3 v3CameraRotationDir  = v3HitTarget - v3BallStartPos;
		Vector3 v3CameraForward      = new Vector3( 1, 0, 0 );
		if( v3CameraRotationDir.x == 0 )
		{
			fCameraRelativeHitAngle          = 90.0f;
		}
		else
		{
			bool bWasXNegative               = false;
			bool bWasZNegative               = false;
			if( v3CameraRotationDir.x < 0.0f )
			{
				v3CameraRotationDir.x        = -v3CameraRotationDir.x;
				bWasXNegative                = true;
			}
			if( v3CameraRotationDir.z < 0.0f )
			{
				v3CameraRotationDir.z        = -v3CameraRotationDir.z;
				bWasZNegative                = true;
			}
			fCameraRelativeHitAngle          = Mathf.Atan( v3CameraRotationDir.z / v3CameraRotationDir.x ) * Mathf.Rad2Deg;
			if( bWasXNegative && bWasZNegative )
			{
				fCameraRelativeHitAngle += 180.0f;
			}
			else if( bWasXNegative )
			{
				fCameraRelativeHitAngle += 2.0f * ( 90.0f - fCameraRelativeHitAngle );
			}
			else if( bWasZNegative )
			{
				fCameraRelativeHitAngle = -fCameraRelativeHitAngle;
			}
		}

		// Contact is well hit above 75..95 only when the speed is over 95, poor below 65, and
		// neither in between. The result overrides below then adjust these flags.
		if( fSolvedSpeedMPH > 95.0f )
		{
			bMostRecentContactHitWell    = true;
			bMostRecentContactHitPoorly  = false;
		}
		else if( fSolvedSpeedMPH < 65.0f )
		{
			bMostRecentContactHitWell    = false;
			bMostRecentContactHitPoorly  = true;
		}
		else
		{
			bMostRecentContactHitWell    = false;
			bMostRecentContactHitPoorly  = false;
		}
		
		// These tests read hitResult, so they see the original error outcomes and any Popout
		// rewrite, not hitResultUsed.
		if( hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice ||
			hitResult == EHitResult.GroundOutRunnersAdvance || hitResult == EHitResult.Single || 
			hitResult == EHitResult.ErrorOneBaseOnGrounderField || hitResult == EHitResult.ErrorOneBaseOnGrounderThrow )
		{
			//it has to be clear this was a grounder, so that the well-hit sound effect is played right on ball contact,
			//and announcer is conditioned not to say ball hit up the middle etc
			bMostRecentContactHitWell    = false;
		}
		else if( hitResult == EHitResult.FlyOutAllRunnersTag )
		{
			bMostRecentContactHitWell    = true;
			bMostRecentContactHitPoorly  = false;
		}
		else if( hitResult == EHitResult.HomeRunWeak )
		{
			//even though this is pulled
			bMostRecentContactHitPoorly   = false;
		}
		
		//special case, for funny card command closeups, this is a loud crack
		if( hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice ||
			hitResult == EHitResult.GroundOutRunnersAdvance || hitResult == EHitResult.ErrorOneBaseOnGrounderThrow )
		{
			// A ground out is flagged very hard when its speed is over 105, or over 75 when
			// fielder 0 is the primary grounder fielder.
			if( ( fSolvedSpeedMPH > 75.0f && FieldingManager.iPrimaryFielderForGrounder == 0 ) || fSolvedSpeedMPH > 105.0f )
			{
				bGroundOutHitVeryHard     = true;
			}
			else
			{
				bGroundOutHitVeryHard     = false;
			}
		}
		else
		{
			bGroundOutHitVeryHard     = false;//reset the flag for clarity purposes
		}
		
		if( bMostRecentContactHitPoorly )
		{
			bAllowCameraToPullBackFartherThanNormalOnWideRotate = false;
		}
		
		// The vertical spin component is |x − z| of the returned vector. It is negative above 45
		// degrees and positive otherwise.
		float v3SpinHolder           = sprayAngleWithoutSpin.x - sprayAngleWithoutSpin.z;
		if( v3SpinHolder < 0 )
		{
			v3SpinHolder             = -v3SpinHolder;
		}

		float v3HangAngleNoSign      = sprayAngleWithoutSpin.y;
		if( v3HangAngleNoSign < 0 )
		{
			v3HangAngleNoSign        = -v3HangAngleNoSign;
		}
		// The sideways components are ±|y| × 1.414 with opposite signs on x and z, and the sign
		// pair flips with the direction of the returned y.
		v3HangAngleNoSign            = v3HangAngleNoSign * +1.414f;
		
		if( fFinalHitAngleUsed > 45.0f )
		{
			spinRotationAxis.y = -1.0f * v3SpinHolder;
		}
		else
		{
			spinRotationAxis.y = 1.0f * v3SpinHolder;
		}
		
		if( sprayAngleWithoutSpin.y > 0.0f )
		{
			spinRotationAxis.x = -1.0f * v3HangAngleNoSign;
			spinRotationAxis.z = 1.0f * v3HangAngleNoSign;
		}
		else
		{
			spinRotationAxis.x =  1.0f * v3HangAngleNoSign;
			spinRotationAxis.z = -1.0f * v3HangAngleNoSign;
		}
		
		//the calculate final spray angle estimate to make the spin values a little more realistic
		float fHangAngleSquared      = sprayAngleWithoutSpin.y * sprayAngleWithoutSpin.y;
		float fSprayAngleSquared     = sprayAngleWithoutSpin.x * sprayAngleWithoutSpin.x + 
			sprayAngleWithoutSpin.z * sprayAngleWithoutSpin.z;
			
		float fContactSpeedMPH;
		if( fSprayAngleSquared > 0.0f )	
		{
			// The speed is scaled by (spray² + hang²) / spray². Example: spray² 0.8 and hang² 0.2
			// at a solved speed of 80 give 1.25 × 80 = 100. A zero spray vector keeps the solved
			// speed.
			fContactSpeedMPH = ( fSprayAngleSquared + fHangAngleSquared ) / fSprayAngleSquared * fSolvedSpeedMPH;
		}
		else
		{
			fContactSpeedMPH = fSolvedSpeedMPH;
		}
		
		//this is another of these curve fits
		float fVisualSpinRPS;
		// Example: a contact speed of 112 gives 17 + 0.295 × 10 = 19.95 revolutions per second
		// before the visual multiplier. Speeds below about 44.4 make this negative.
		fVisualSpinRPS               = ( 17.0f + 0.295f * ( fContactSpeedMPH - 102.0f ) );
		fVisualSpinRPS              *= TrajectoryManager.SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER;

		// Revolutions per second times 360 give the degrees per second returned in
		// spinRotationSpeed.
		spinRotationSpeed            = fVisualSpinRPS * 360.0f;//degrees per second from rev/s
	}
}
