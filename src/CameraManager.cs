/*
 * Places and turns the game camera according to a state chosen by the Switch and Follow methods.
 * Ball following tracks the ball's ground point plus an offset that eases from the camera's start
 * position to a goal. It slides toward whichever player holds the ball, slows near a wall point,
 * and turns at a capped rate toward a yaw that FollowBallWithCameraRotating picks from the hit
 * angle. A frozen variant only turns to keep the ball in view, the player state trails one player,
 * and the remaining states set a fixed pose.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	
	private const float CAM_SPEED = 300f;
	
	/// <summary>
	/// Offset from the ball's ground point once the blend finishes; FollowBall resets x and z to
	/// -65, and a sharply angled hit can widen them to -105.
	/// </summary>
	private Vector3 BallFollowingOffsetGoal  = new Vector3(BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL, 50f, BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL);

	private const float BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL = -65f;
	private const float BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL = -105f; 
	private const float OffsetLerpDuration = 1.5f;
	
	private Vector3 PlayerFollowingOffset = new Vector3( -35f, 25f, -35f );
	private Vector3 BaseCloseupOffset = new Vector3( -55f, 35f, -55f);
	
	/// <summary>
	/// Fixed camera positions and angles for SwitchToInField, indexed by base 0 to 3.
	/// </summary>
	private Vector3[] InFieldOffsets = new Vector3[]
	{
		new Vector3( -90f, 220f, -90f ),
		new Vector3( -105f, 220f, -60f ),
		new Vector3( -90f, 220f, -90f ),
		new Vector3( -60f, 220f, -105f ),
	};

	private Vector3[] InFieldAngles = new Vector3[]
	{
		new Vector3( 45f, 45f, 0f ),
		new Vector3( 45f, 60f, 0f ),
		new Vector3( 45f, 45f, 0f ),
		new Vector3( 45f, 30f, 0f ),
	};
	
	public enum State
	{
		Batting,
		FollowingBall,
		FollowingPlayer,
		InField,
		BaseCloseUp,
		Freeze,
		FreezeButRotateToKeepBallOnScreen,
	}
	
	public State state;
	
	private Camera cachedCamera;
	private Transform cachedTransform;

	private Ball ballToFollow;
	private Player playerToFollow;

	/// <summary>
	/// Captured in Awake from the camera's starting world position; it is both the batting-mode
	/// position and the offset the ball-follow blend starts from.
	/// </summary>
	private Vector3 BallFollowingOffsetBat;

	private Vector3 BatAngles;
	
	private Vector3 currentFollowingOffset;
	private float followingOffsetTime;
	
	
	
	
	/// <summary>
	/// Ball-to-wall distances where the wall slowdown begins and where it reaches full strength.
	/// </summary>
	private float STARTING_TO_GET_CLOSE_TO_WALL_DIST = 90.0f;
	private float CLOSE_TO_WALL_DIST = 8.0f;
	private float CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED = 200.0f;
	private float CAMERA_INSANE_MAX_SPEED_WHILE_ROTATING = 1000.0f;
	
	private float MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE = 25.0f; 
	private float MAX_FOLLOW_BALL_CAMERA_ROTATION_FAST_RATE = 45.0f; 

	
 	/// <summary>
 	/// Camera yaw in degrees now, and the yaw it is turning toward; 45 is the default facing.
 	/// </summary>
 	private float fFollowBallCameraCurrentFacingAngle = 0.0f;
 	private float fFollowBallCameraFacingAngleDesired = 0.0f;
	
	private Vector3 followBallWallPoint = Vector3.zero;
	
	private bool bFollowBallCameraAllowFastRotation = false;
	private float fFollowBallCameraCurrentSpeed = 0.0f;
	/// <summary>
	/// Blend from 0 (ball) to 1 (player holding it); changing by 1 per 0.05 seconds, a full switch
	/// takes 0.05 seconds.
	/// </summary>
	private float fFollowBallCameraPlayerWeight = 0.0f;
	private Player playerWhoHasOrHadBallInFollowBallCamera = null;
	private float FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA = 0.05f;

	
	void Awake()
	{
		cachedCamera = camera;
		cachedTransform = transform;
		
		// Saves the scene's starting pose so SwitchToBattingMode can restore it and other states
		// can reuse its angles.
		BallFollowingOffsetBat = transform.position;
		BatAngles = cachedTransform.eulerAngles;
	}
	
	void Update()
	{
		switch (state)
		{
			// These states keep whatever pose their Switch method set; InField and BaseCloseUp
			// have no case and behave the same way.
			case State.Batting:
			case State.Freeze:
			{
				break;
			}

			case State.FollowingBall:
			{
				Vector3 followPoint = ballToFollow.transform.position;
				followPoint.y = 0;
			
 				
				if (ballToFollow.Owner == null)		
				{
					if ( fFollowBallCameraPlayerWeight > 0.0f )
					{
						//transition quickly back to following the ball
						fFollowBallCameraPlayerWeight -= ( Time.deltaTime / FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA);
						if (fFollowBallCameraPlayerWeight < 0.0f)
						{
							fFollowBallCameraPlayerWeight = 0.0f;
						}
					}
				}
				else
				{
					// Remembering the last holder lets the camera ease back from that player after
					// the ball leaves him.
					playerWhoHasOrHadBallInFollowBallCamera = ballToFollow.Owner;
					if ( fFollowBallCameraPlayerWeight < 1.0f )
					{
						//transition quickly to following player
				
						fFollowBallCameraPlayerWeight += ( Time.deltaTime / FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA );
						if (fFollowBallCameraPlayerWeight > 1.0f)
						{
							fFollowBallCameraPlayerWeight = 1.0f;
						}
					}
				}
			
				// Example: weight 0.25 puts the follow point a quarter of the way from the ball to
				// the player.
				if (fFollowBallCameraPlayerWeight > 0.0f)
				{
					Vector3 playerPos = playerWhoHasOrHadBallInFollowBallCamera.transform.position;
			 		followPoint = (1.0f - fFollowBallCameraPlayerWeight) *  ballToFollow.transform.position + fFollowBallCameraPlayerWeight * playerPos;
					followPoint.y = 0;
				}

				float scalingForWallDist = GetWallWeightForFollowingBallCamera(followPoint, followBallWallPoint);

				// Example: 0.75 s into the 1.5 s blend, the offset is halfway between the start
				// and goal offsets.
				if (followingOffsetTime < OffsetLerpDuration)
				{
					followingOffsetTime += Time.deltaTime;
					
					if (followingOffsetTime > OffsetLerpDuration)
					{
						followingOffsetTime = OffsetLerpDuration;
					}
				
					currentFollowingOffset = Vector3.Lerp(BallFollowingOffsetBat, BallFollowingOffsetGoal, followingOffsetTime / OffsetLerpDuration);
				}
				else
				{
					currentFollowingOffset = BallFollowingOffsetGoal;
				}	
  			
 				bool bRotating = false;
 				
  				Vector3 eulerAngles = cachedTransform.eulerAngles;
				// Steps the yaw toward the desired facing by at most rate times deltaTime; at 25
				// degrees per second and 60 frames per second that is about 0.42 degrees per
				// frame.
				if (fFollowBallCameraCurrentFacingAngle != (fFollowBallCameraFacingAngleDesired))
				{ 					
      				 
  	   				float fFollowBallCameraCurrentFacingAngle_Difference = (fFollowBallCameraFacingAngleDesired) - fFollowBallCameraCurrentFacingAngle;
 	   		     	
 	   		     	float fMaxRate = 0.0f;
 					if (bFollowBallCameraAllowFastRotation)
 					{													
      	    			fMaxRate = MAX_FOLLOW_BALL_CAMERA_ROTATION_FAST_RATE * Time.deltaTime;
 					}
 					else
 					{ 					
      	    			fMaxRate = MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE * Time.deltaTime; 					
 					}					
 	   		      
 					if (fFollowBallCameraCurrentFacingAngle_Difference > fMaxRate)
 					{
	   		      		fFollowBallCameraCurrentFacingAngle_Difference = fMaxRate;
 		   		    }
 		   		    else if (fFollowBallCameraCurrentFacingAngle_Difference < -fMaxRate)
 		   		    {
		   		      	fFollowBallCameraCurrentFacingAngle_Difference = -fMaxRate;
 		   		    }

 					fFollowBallCameraCurrentFacingAngle += fFollowBallCameraCurrentFacingAngle_Difference;
      	  			
      	  			eulerAngles.y = fFollowBallCameraCurrentFacingAngle;
      	  			bRotating = true;
 				}			
      	  			   				
      	  		// Rotates the offset about the vertical axis by the facing's difference from 45 so
      	  		// the offset turns with the camera. Both branches above reassign
      	  		// currentFollowingOffset every frame, so this rotation is applied to a fresh
      	  		// offset and does not accumulate.
      	  		if (fFollowBallCameraFacingAngleDesired != 45.0f)
  			 	{
	  			 	float xr = Mathf.Cos((fFollowBallCameraCurrentFacingAngle - 45.0f) * Mathf.Deg2Rad);
	  			 	float zr = Mathf.Sin((fFollowBallCameraCurrentFacingAngle - 45.0f) * Mathf.Deg2Rad);
 					
  					Vector3 vOffset = currentFollowingOffset;
  					
  					currentFollowingOffset.x = xr * vOffset.x + zr * vOffset.z;
  					currentFollowingOffset.z = (-zr) * vOffset.x + xr * vOffset.z;
				}
								
 				cachedTransform.eulerAngles = eulerAngles;
				
  
 				followPoint += currentFollowingOffset;
				
				
				// Turning uses a very high cap; otherwise the 200 cap shrinks with wall weight and
				// reaches 0 at the wall, stopping the camera there.
				float currentMaxSpeed;
				if (bRotating)
				{
  					//then we should go REALLY fast 
  					currentMaxSpeed = CAMERA_INSANE_MAX_SPEED_WHILE_ROTATING;
				}
				else
				{ 				
					if (scalingForWallDist > 0)
					{
  						currentMaxSpeed = (1.0f - scalingForWallDist) * CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED;
					}
					else
					{
						currentMaxSpeed = CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED;
 					}
				} 				

				
				//revised it so it is time based (frame rate independent for smoothness)
				Vector3 desiredMovementThisFrame = followPoint - cachedTransform.position;
				//now we want to check if the speed is too large... if it is, scale it down
				float desiredSpeed = desiredMovementThisFrame.magnitude * (1.0f/Time.deltaTime);
				// Limits movement to currentMaxSpeed times deltaTime while keeping its direction;
				// e.g. a cap of 200 at deltaTime 0.02 allows at most 4 units this frame.
				if (desiredSpeed > currentMaxSpeed)
				{
					//then scale down the movement so that the speed is at exactly the currentMaxSpeed
					float scale = currentMaxSpeed / desiredSpeed;
					followPoint = cachedTransform.position + scale * desiredMovementThisFrame;
				}
				
				//recalculate speed
				desiredMovementThisFrame = followPoint - cachedTransform.position;
				fFollowBallCameraCurrentSpeed = desiredMovementThisFrame.magnitude * (1.0f/Time.deltaTime);
				cachedTransform.position = followPoint;

				break;
			}
			
				
			// Position stays put; only the yaw changes, to keep the ball within a quarter of the
			// field of view on either side of the facing. ballToFollow must still be set from an
			// earlier follow call.
			case State.FreezeButRotateToKeepBallOnScreen: //used only when our hit ball would've been off screen...
			{
		
				Vector3 followPoint = ballToFollow.transform.position;
				followPoint.y = 0;
				
				
				bool bRotating = false;
 				Vector3 eulerAngles = cachedTransform.eulerAngles;
				
				Vector3 vec = followPoint - cachedTransform.position;
				
				bool bNegX = false;
				bool bNegZ = false;
				float result;
				// Builds the ball's bearing as an angle from +x toward +z: atan of |z|/|x| gives a
				// first-quadrant angle, and the sign flags move it into the right quadrant, e.g. x
				// -1, z 1 gives 45 and then 135.
				if (vec.x == 0)
				{
					result = 0.0f;
				}
				else
				{
					if (vec.x < 0)
					{
						vec.x = -vec.x;
						bNegX = true;
					}
   					
					if (vec.z < 0)
					{
						vec.z = -vec.z;
						bNegZ = true;
					}

									
					result = Mathf.Atan(vec.z / vec.x) * Mathf.Rad2Deg;

 					if ( bNegX && bNegZ )
 					{
 						result += 180.0f;	
 					}	
 					else if (bNegX)
 					{
 					 	result += 2 * (90.0f - result);
	 				}
					else if (bNegZ)
					{
						result = -result;
					} 				
				}
				
				// Subtracting from 90 converts it to a Unity yaw, where 0 faces +z and 90 faces
				// +x.
				float balltoZeroFacingDeg = 90.0f - result;
				float balltoCurrentFacing = balltoZeroFacingDeg - fFollowBallCameraCurrentFacingAngle;

				
				// Example: a 60-degree field of view gives 15, and a ball 20 degrees to the right
				// of the facing pushes the desired yaw 5 degrees further right.
				float halfScreenX = cachedCamera.fieldOfView * 0.5f * 0.5f;
				
				if (balltoCurrentFacing > halfScreenX)
				{
					//adust face to make this connect to fFollowBallCameraFacingAngleDesired;
					fFollowBallCameraFacingAngleDesired += (balltoCurrentFacing - halfScreenX);
  				}
				else if (balltoCurrentFacing < -halfScreenX)
				{
  					fFollowBallCameraFacingAngleDesired += (balltoCurrentFacing + halfScreenX);
				}
				
 	  			
  				if (fFollowBallCameraCurrentFacingAngle != fFollowBallCameraFacingAngleDesired)
				{ 					
      	  			
      	  			//rotation when we don't have baseball following
 	   				float fFollowBallCameraCurrentFacingAngle_Difference = fFollowBallCameraFacingAngleDesired - fFollowBallCameraCurrentFacingAngle;
 	   		     	
 	   		     	float fMaxRate = MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE * Time.deltaTime;
 	   		      
 					if (fFollowBallCameraCurrentFacingAngle_Difference > fMaxRate)
 					{
	   		      		fFollowBallCameraCurrentFacingAngle_Difference = fMaxRate;
 		   		    }
 		   		    else if (fFollowBallCameraCurrentFacingAngle_Difference < -fMaxRate)
 		   		    {
		   		      	fFollowBallCameraCurrentFacingAngle_Difference = -fMaxRate;
 		   		    }

 					fFollowBallCameraCurrentFacingAngle += fFollowBallCameraCurrentFacingAngle_Difference;
      	  			
      	  			eulerAngles = cachedTransform.eulerAngles;
      	  			eulerAngles.y = fFollowBallCameraCurrentFacingAngle;
      	  			bRotating = true;
					
				  	cachedTransform.eulerAngles = eulerAngles;
 				}			
				
				break;
			}
			
			case State.FollowingPlayer:
			{
				// Trails the player's ground point at a fixed offset; the yaw set by FollowPlayer
				// stays unchanged.
				Vector3 followPos = playerToFollow.transform.position;
				followPos.y = 0;
				followPos += PlayerFollowingOffset;
				cachedTransform.position = followPos;
				
				break;
			}
		}
	}

	
	/// <summary>
	/// Returns 0 at 90 or more units from the wall, 1 at 8 or less, and a linear ramp between; e.g.
	/// 49 units gives 1 - 41/82 = 0.5, halving the follow speed.
	/// </summary>
	private float GetWallWeightForFollowingBallCamera(Vector3 v3BallPos, Vector3 v3WallPos)
	{
 		float retVal = 0.0f;
 		v3BallPos.y = 0.0f;
 		v3WallPos.y = 0.0f;
 		float dist = (v3WallPos - v3BallPos).magnitude;
   		if (dist < STARTING_TO_GET_CLOSE_TO_WALL_DIST)
		{
			if (dist > CLOSE_TO_WALL_DIST)
			{
 				retVal = 1.0f - ((dist - CLOSE_TO_WALL_DIST)/(STARTING_TO_GET_CLOSE_TO_WALL_DIST-CLOSE_TO_WALL_DIST));
			}
			else
			{
				retVal = 1.0f;
			}
		}
		
		return retVal;
	}
	
	
	public void SwitchToBattingMode()
	{
		state = State.Batting;
		ballToFollow = null;
		playerToFollow = null;
		cachedTransform.position = Vector3.zero + BallFollowingOffsetBat;
		cachedTransform.eulerAngles = BatAngles;
	}
	
	public void SwitchToFreezeMode()
	{
		state = State.Freeze;
		ballToFollow = null;
		playerToFollow = null;
	}
	
	/// <summary>
	/// Keeps ballToFollow and the current yaw, so Update relies on a ball set by an earlier follow
	/// call; after SwitchToFreezeMode there is none.
	/// </summary>
	public void SwitchToFreezeButRotateToKeepBallOnScreen()
	{
		state = State.FreezeButRotateToKeepBallOnScreen;
  	}
	
	public void SwitchBackToFollowBallMode(Ball ball)
	{
		state = State.FollowingBall;
		ballToFollow = ball;
		playerToFollow = null;
		
		// Desired equals current, so the camera stops turning; the offset blend, wall point and
		// player weight carry on from before.
		fFollowBallCameraFacingAngleDesired = fFollowBallCameraCurrentFacingAngle;
	}
	
	public void FollowBall(Ball ball, Vector3 v3WallPoint)
	{
 		state = State.FollowingBall;
		ballToFollow = ball;
		
		playerToFollow = null;
		
		// Restarts the offset blend from the batting-camera position.
		currentFollowingOffset = BallFollowingOffsetBat;
		followingOffsetTime = 0f;
		
  		fFollowBallCameraPlayerWeight = 0.0f;
		playerWhoHasOrHadBallInFollowBallCamera = null;

		followBallWallPoint = v3WallPoint;
  		followBallWallPoint.y = 0;

 		// Resetting x and z undoes any pull-back from an earlier rotating follow.
 		BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL;
		BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL;

		//center it at forty five degrees by default..
		fFollowBallCameraCurrentFacingAngle = 45.0f;   
		fFollowBallCameraFacingAngleDesired = 45.0f;
	}
	
	
	
	public void FollowBallWithCameraRotating(Ball ball, Vector3 v3WallPoint, float fHitAngle, bool bAllowLongerPullBackOnRotation)
	{				
		// FollowBall runs first, so all its resets, including the 45 facing, happen before the
		// choice below.
		FollowBall(ball, v3WallPoint);
      	bFollowBallCameraAllowFastRotation = false;
  					
      	// Hit angles above 85 or below 5 turn the camera toward that side; e.g. 90 faces yaw 0 and
      	// 0 faces yaw 90. Past 98 or below -8 the turn runs at the fast rate and may pull the
      	// camera back to -105.
      	if (fHitAngle > 85)
      	{
      	 	if (fHitAngle < 88)
      	 	{
				fFollowBallCameraFacingAngleDesired = 25;      	 			
      	 	}
      	 	else if (fHitAngle < 94)
      	 	{
				fFollowBallCameraFacingAngleDesired = 0;   
			}
			else
			{
			 	fFollowBallCameraFacingAngleDesired = -30;
  			 	if (fHitAngle > 98)
 			 	{
					bFollowBallCameraAllowFastRotation = true;
					
					if (bAllowLongerPullBackOnRotation)
					{
 						BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
						BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;					 
					}
				}
			}			
		}
		else if (fHitAngle < 5)
		{
			if (fHitAngle > 2)
			{
				fFollowBallCameraFacingAngleDesired = 65;      	 			
			}
			else if (fHitAngle > -4)
			{
				fFollowBallCameraFacingAngleDesired = 90;  
			}
			else
			{
 				fFollowBallCameraFacingAngleDesired = 120;	
  			 	if (fHitAngle < -8)
 			 	{
					bFollowBallCameraAllowFastRotation = true;
	
	 				if (bAllowLongerPullBackOnRotation)
					{
 						BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
						BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;	 					
					}
				} 
 			}	
		}
		else
		{
			fFollowBallCameraFacingAngleDesired = 45; //basic case away we go
		}
	}


	
	public void SwitchToInField(int baseIndex)
	{
		state = State.InField;
		// baseIndex must be 0 to 3, the size of both arrays.
		cachedTransform.position = InFieldOffsets[baseIndex];
		cachedTransform.eulerAngles = InFieldAngles[baseIndex];
		ballToFollow = null;
		playerToFollow = null;
	}
	
	
	public void FollowPlayer(Player player)
	{
		state = State.FollowingPlayer;
		
		playerToFollow = player;
		ballToFollow = null;
		cachedTransform.eulerAngles = BatAngles;
  	}
	

	
	public void SwitchToBaseCloseup(int baseIndex)
	{
   		state = State.BaseCloseUp;
		// The camera sits at a fixed offset from the base with the batting angles, and Update does
		// not move it in this state.
		cachedTransform.position = FieldingManager.BasePositions[baseIndex] + BaseCloseupOffset;
		cachedTransform.eulerAngles = BatAngles;
		ballToFollow = null;
		playerToFollow = null;
	}

}
