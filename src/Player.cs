/*
 * Moves, turns and animates one fielder or batter every frame, and runs fielding orders as
 * coroutines. Update advances running, then facing, then the animation timer, all from fields that
 * the public methods set. Each order goes through StartOrder, which stops the previous coroutine.
 * The order then drives RunTo and SetFacing and polls the ball's state. When the ball is caught,
 * fielded, errored or brought to a base, the order writes result flags and this player's
 * iFieldingIndex into GameplayManager. Ball.Owner is shared by all players, and a player holds the
 * ball only while both heldBall and Owner point to him. The Pitcher subclass reuses ThrowBallTo
 * for pickoff throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player on the field. Movement, facing and animation state are computed here every frame;
/// the fielding orders (catch, field, throw, cover a base) run as coroutines and report to the
/// GameplayManager when the ball is caught, fielded, dropped or brought to a base. Distances are
/// in feet, speeds in feet per second.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// Selects what TurnTowardFacing aims at every frame. None leaves the yaw untouched.
	/// </summary>
	public enum FacingState
	{
		None,
		FaceBall,
		FaceFirstBase,
		FaceHomePlate,
		FacePitchingRubber,
		FaceRunDirection
	}

	/// <summary>
	/// StartOrder sets Busy. The only way back to Idle is StopWhatYoureDoing, so a finished order
	/// still leaves the player Busy.
	/// </summary>
	public enum PlayerState
	{
		Idle,
		Busy
	}

	public const float MAX_ACCEL_FEET_PER_SECOND_FAST = 18f;
	public const float MEDIUM_SPEED = 30f;

	/// <summary>
	/// At FIELDER_ACCEL a fielder reaches FIELDER_SPEED from a standstill in 1 s. A jogger reaches
	/// 17 ft/s in about 1.4 s.
	/// </summary>
	protected const float FIELDER_SPEED = 35f;
	protected const float FIELDER_ACCEL = 35f;
	protected const float JOG_SPEED = 17f;
	protected const float JOG_ACCEL = 12f;
	protected const float THROW_SPEED = 110f;
	protected const float HAND_HEIGHT = 5f;
	private const float DEFAULT_DECELERATION = 30f;
	/// <summary>
	/// Measured in 3D from the hand point, 5 ft above the feet, to the ball.
	/// </summary>
	private const float CATCH_REACH = 6f;
	/// <summary>
	/// Added to HAND_HEIGHT in the pickup checks, which gives a 9 ft reach.
	/// </summary>
	private const float PICKUP_REACH = 4f;
	/// <summary>
	/// After a catch at a base, a fielder farther than this from the base runs onto it before the
	/// touch is reported.
	/// </summary>
	private const float ON_BASE_DISTANCE = 3f;
	/// <summary>
	/// Used both as the late start for a poorly fielded grounder and as the pause before chasing
	/// after an error.
	/// </summary>
	private const float ERROR_RECOVERY_DELAY = 0.6f;
	/// <summary>
	/// Every one-shot animation is timed as 1 s, plus any crossfade time, before Idle comes back.
	/// </summary>
	private const float ONE_SHOT_ANIMATION_LENGTH = 1f;
	/// <summary>
	/// The minimum turn rate. A short turnTime in SetFacing raises it.
	/// </summary>
	private const float TURN_DEGREES_PER_SECOND = 720f;
	private const float FEIGN_DISTANCE = 20f;

	/// <summary>
	/// PlayerOutfitManager adds the models of the body types in this order.
	/// </summary>
	private static readonly EBodyType[] BODY_TYPES_IN_ADD_ORDER = { EBodyType.Short, EBodyType.Skinny, EBodyType.Average, EBodyType.Fat, EBodyType.Muscular };

	/// <summary>
	/// May be null. The Pitcher subclass falls back to default ratings when it is.
	/// </summary>
	public PlayerData Data;
	/// <summary>
	/// Written into GameplayManager.iFieldingPlayerWithBall by every report method, so
	/// GameplayManager knows which fielder acted.
	/// </summary>
	public int iFieldingIndex = -1;
	[NonSerialized] public Transform cachedTransform;
	[NonSerialized] public GameObject hatInstance;

	// movement
	public float currentSpeed;
	public float currentAccel;
	public Vector3 currentDirection = Vector3.forward;
	/// <summary>
	/// RunTo sets this to false. It becomes true when the target is reached or a stop completes.
	/// Orders poll it to wait for arrival.
	/// </summary>
	public bool currentRunningTaskFinished = true;
	private Vector3 runTarget;
	private float runMaxSpeed;
	/// <summary>
	/// While positive, the player stands still and the delay counts down. Movement starts on the
	/// frame after it runs out.
	/// </summary>
	private float runDelay;
	private bool runStopOnTarget;
	private bool runDive;
	private bool isRunning;
	/// <summary>
	/// Takes precedence over isRunning in UpdateRunning, so a gradual stop ignores the run target.
	/// </summary>
	private bool isStopping;
	private float decelerationRate = DEFAULT_DECELERATION;

	// facing
	private FacingState facingState = FacingState.None;
	private float facingTurnTime;

	// animation
	public int currentAnimationId;
	private string currentAnimationName = "Base.Idle";
	/// <summary>
	/// Zero means a looping animation with no timeout.
	/// </summary>
	private float animationTimeLeft;

	// fielding
	private PlayerState state = PlayerState.Idle;
	private Ball heldBall;
	/// <summary>
	/// Set by SetTagPoseFlag and cleared by Init and StopWhatYoureDoing. When set, a fielder who
	/// catches a throw at a base turns toward home plate.
	/// </summary>
	private bool bTagPose;
	private GameObject gloveInstance;
	private PlayerModelInfo modelInfo;
	/// <summary>
	/// List indices follow BODY_TYPES_IN_ADD_ORDER, which SetBodyType relies on.
	/// </summary>
	private List<PlayerModelInfo> bodyModels = new List<PlayerModelInfo>();

	public PlayerState State
	{
		get { return state; }
	}

	public PlayerModelInfo ModelInfo
	{
		get { return modelInfo; }
	}

	/// <summary>
	/// Hashes the starting animation name so currentAnimationId is valid before any PlayAnimation
	/// call.
	/// </summary>
	protected virtual void Awake()
	{
		cachedTransform = transform;
		currentAnimationId = Animator.StringToHash(currentAnimationName);
	}

	public virtual void Init(PlayerData data)
	{
		Data = data;
		StopWhatYoureDoing();
		bTagPose = false;
	}

	/// <summary>
	/// Snaps to the field height and sets runTarget to the new spot.
	/// </summary>
	public void InitPosition(Vector3 position)
	{
		StopWhatYoureDoing();
		position.y = FieldingManager.GetFieldY(position);
		transform.position = position;
		runTarget = position;
	}

	public virtual void Stop()
	{
		StopWhatYoureDoing();
	}

	public Vector3 GetCurrentLocation()
	{
		return transform.position;
	}

	public Vector3 GetHandPosition()
	{
		return transform.position + Vector3.up * HAND_HEIGHT;
	}

	/// <summary>
	/// Running comes before facing, so FaceRunDirection uses this frame's currentDirection.
	/// </summary>
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		UpdateRunning(dt);
		UpdateFacing(dt);
		UpdateAnimation(dt);
	}

	#region Movement

	/// <summary>
	/// Runs to the target, speeding up at accel after the delay. With stopOnTarget the player
	/// slows down to stand on the target; otherwise he passes it at speed, ready for the next
	/// order. A dive keeps full speed into the target.
	/// </summary>
	public void RunTo(Vector3 target, float speed, float accel, float delay, bool stopOnTarget, bool dive)
	{
		// Height is dropped; UpdateRunning sets y from the field each frame.
		target.y = 0f;
		runTarget = target;
		runMaxSpeed = speed;
		currentAccel = accel;
		runDelay = delay;
		runStopOnTarget = stopOnTarget;
		runDive = dive;
		// Each RunTo resets the deceleration rate, so SetDecelerationRate must come after RunTo to
		// have any effect.
		decelerationRate = DEFAULT_DECELERATION;
		isRunning = true;
		isStopping = false;
		currentRunningTaskFinished = false;
	}

	public void SetDecelerationRate(float rate)
	{
		decelerationRate = rate;
	}

	public void StopRunning(bool bStandIdle)
	{
		isRunning = false;
		isStopping = false;
		currentSpeed = 0f;
		currentRunningTaskFinished = true;
		if (bStandIdle)
		{
			PlayAnimation("Base.Idle");
		}
	}

	/// <summary>
	/// Keeps the current direction and bleeds off speed in UpdateRunning instead of halting at
	/// once.
	/// </summary>
	public void StopRunningGradual()
	{
		isStopping = true;
	}

	private void UpdateRunning(float dt)
	{
		Vector3 position = transform.position;

		if (isStopping)
		{
			// The player glides along currentDirection with no target. For example, 30 ft/s at the
			// default 30 ft/s² takes 1 s and covers 15 ft.
			currentSpeed = Mathf.Max(0f, currentSpeed - decelerationRate * dt);
			position += currentDirection * (currentSpeed * dt);
			transform.position = position;
			if (currentSpeed == 0f)
			{
				isStopping = false;
				isRunning = false;
				currentRunningTaskFinished = true;
			}
			return;
		}

		if (!isRunning)
		{
			return;
		}

		if (runDelay > 0f)
		{
			runDelay -= dt;
			return;
		}

		Vector3 toTarget = runTarget - position;
		toTarget.y = 0f;
		float distance = toTarget.magnitude;
		// Keeps the previous direction once on the target, which avoids dividing by zero.
		if (distance > 0.0001f)
		{
			currentDirection = toTarget / distance;
		}

		float desiredSpeed = runMaxSpeed;
		if (runStopOnTarget && !runDive)
		{
			// Never faster than a speed that can still stop on the target.
			float stoppingSpeed = Mathf.Sqrt(2f * decelerationRate * distance);
			// The 2 ft/s floor keeps the player from creeping the last few feet.
			desiredSpeed = Mathf.Min(desiredSpeed, Mathf.Max(stoppingSpeed, 2f));
		}

		// Accelerates up to the desired speed, or brakes down to it at the deceleration rate.
		if (currentSpeed < desiredSpeed)
		{
			currentSpeed = Mathf.Min(desiredSpeed, currentSpeed + currentAccel * dt);
		}
		else
		{
			currentSpeed = Mathf.Max(desiredSpeed, currentSpeed - decelerationRate * dt);
		}

		float step = currentSpeed * dt;
		// A step that would overshoot lands exactly on the target. At 35 ft/s and 1/30 s, a step
		// is about 1.17 ft. Without stopOnTarget the speed is kept for the next order.
		if (step >= distance)
		{
			position.x = runTarget.x;
			position.z = runTarget.z;
			isRunning = false;
			currentRunningTaskFinished = true;
			if (runStopOnTarget)
			{
				currentSpeed = 0f;
			}
		}
		else
		{
			position += currentDirection * step;
		}
		position.y = FieldingManager.GetFieldY(position);
		transform.position = position;
	}

	#endregion

	#region Facing and animation

	/// <summary>
	/// A turnTime of zero or less snaps at once, because a 360 degree clamp covers any wrapped
	/// delta.
	/// </summary>
	public void SetFacing(Player.FacingState facing, float turnTime)
	{
		facingState = facing;
		facingTurnTime = turnTime;
		if (turnTime <= 0f)
		{
			TurnTowardFacing(360f);
		}
	}

	private void UpdateFacing(float dt)
	{
		if (facingState == FacingState.None)
		{
			return;
		}
		// Rate is max(720, 180/turnTime) degrees per second. A turnTime of 0.1 gives 1800. The
		// turn is reapplied every frame, so the player keeps tracking a moving ball.
		float maxTurn = (facingTurnTime > 0f) ? Mathf.Max(TURN_DEGREES_PER_SECOND, 180f / facingTurnTime) * dt : 360f;
		TurnTowardFacing(maxTurn);
	}

	private void TurnTowardFacing(float maxDegrees)
	{
		Vector3 direction;
		Vector3 position = transform.position;
		switch (facingState)
		{
			case FacingState.FaceBall:
				Ball ball = GetGameBall();
				// Without a game ball, the player faces his run direction instead.
				direction = (ball != null) ? ball.CurrentPosition() - position : currentDirection;
				break;
			case FacingState.FaceFirstBase:
				direction = FieldingManager.BasePositions[1] - position;
				break;
			case FacingState.FaceHomePlate:
				direction = FieldingManager.BasePositions[0] - position;
				break;
			case FacingState.FacePitchingRubber:
				direction = FieldingManager.PitchingRubberPos - position;
				break;
			case FacingState.FaceRunDirection:
				direction = currentDirection;
				break;
			default:
				return;
		}
		direction.y = 0f;
		if (direction.sqrMagnitude < 0.0001f)
		{
			return;
		}

		// In Unity, a yaw of 0 faces +z, hence Atan2(x, z).
		float targetYaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		float currentYaw = transform.eulerAngles.y;
		// Wraps the difference into -180 to 180 so the player turns the short way. For example,
		// target 10 and current 350 gives +20, not -340.
		float delta = Mathf.Repeat(targetYaw - currentYaw + 180f, 360f) - 180f;
		delta = Mathf.Clamp(delta, -maxDegrees, maxDegrees);
		transform.eulerAngles = new Vector3(0f, currentYaw + delta, 0f);
	}

	/// <summary>
	/// Idle animations loop; any other animation plays once and then goes back to Base.Idle.
	/// </summary>
	public void PlayAnimation(string animationName)
	{
		// A name ending in "Idle" loops (time left 0). Any other name runs for 1 s and then falls
		// back to Base.Idle.
		currentAnimationName = animationName;
		currentAnimationId = Animator.StringToHash(animationName);
		animationTimeLeft = animationName.EndsWith("Idle") ? 0f : ONE_SHOT_ANIMATION_LENGTH;
	}

	public void CrossfadeAnimation(string animationName, float fadeTime)
	{
		PlayAnimation(animationName);
		// Fade time extends only one-shot animations.
		if (animationTimeLeft > 0f)
		{
			animationTimeLeft += fadeTime;
		}
	}

	private void UpdateAnimation(float dt)
	{
		if (animationTimeLeft > 0f)
		{
			animationTimeLeft -= dt;
			if (animationTimeLeft <= 0f)
			{
				PlayAnimation("Base.Idle");
			}
		}
	}

	public void OnBallContact()
	{
		CrossfadeAnimation("Base.Contact", 0.1f);
	}

	public void OnHit()
	{
		SetFacing(FacingState.FaceBall, 0.2f);
	}

	public void OnMiss()
	{
		SetFacing(FacingState.FaceHomePlate, 0.2f);
	}

	#endregion

	#region Models and accessories

	/// <summary>
	/// Each model starts hidden until SetBodyType picks one.
	/// </summary>
	public void AddBodyType(PlayerModelInfo info)
	{
		info.Parent = this;
		info.transform.parent = transform;
		info.transform.localPosition = Vector3.zero;
		info.transform.localRotation = Quaternion.identity;
		info.gameObject.SetActive(false);
		bodyModels.Add(info);
	}

	public void SetBodyType(EBodyType bodyType)
	{
		if (bodyModels.Count == 0)
		{
			return;
		}

		int index = 0;
		if (bodyModels.Count > 1)
		{
			// The position in the add order is clamped to the last added model. For example, Fat
			// is position 3; with only three models added, it becomes index 2.
			index = Mathf.Min(Array.IndexOf(BODY_TYPES_IN_ADD_ORDER, bodyType), bodyModels.Count - 1);
		}

		for (int i = 0; i < bodyModels.Count; i++)
		{
			// Exactly one body model stays active.
			bodyModels[i].gameObject.SetActive(i == index);
		}
		// Accessories are reattached because the old model's attach points are now hidden.
		modelInfo = bodyModels[index];
		UpdateAccessories();
	}

	public void SetHat(GameObject hat)
	{
		hatInstance = hat;
		UpdateAccessories();
	}

	public void SetGlove(GameObject glove)
	{
		gloveInstance = glove;
		UpdateAccessories();
	}

	/// <summary>
	/// Puts the hat and glove on the current model.
	/// </summary>
	public virtual void UpdateAccessories()
	{
		// No model is chosen until SetBodyType runs. The hat and glove are kept and attached at
		// that point.
		if (modelInfo == null)
		{
			return;
		}
		AttachTo(hatInstance, modelInfo.HatAttachPoint);
		AttachTo(gloveInstance, modelInfo.LeftWrist);
	}

	/// <summary>
	/// Reparents the accessory and zeroes its local offset and rotation, so it sits exactly on the
	/// attach point.
	/// </summary>
	private static void AttachTo(GameObject accessory, Transform attachPoint)
	{
		if (accessory == null || attachPoint == null)
		{
			return;
		}
		accessory.transform.parent = attachPoint;
		accessory.transform.localPosition = Vector3.zero;
		accessory.transform.localRotation = Quaternion.identity;
	}

	#endregion

	#region Ball handling

	/// <summary>
	/// Another player who still has heldBall set loses the ball, because his HasBall also checks
	/// Owner.
	/// </summary>
	public void ForceBallToPlayer(Ball ball)
	{
		heldBall = ball;
		ball.Owner = this;
		ball.transform.position = GetHandPosition();
	}

	/// <summary>
	/// Owner is cleared only if this player still owns the ball, so a ball already taken by someone
	/// else is left alone.
	/// </summary>
	public void ReleaseBall()
	{
		if (heldBall != null && heldBall.Owner == this)
		{
			heldBall.Owner = null;
		}
		heldBall = null;
	}

	private bool HasBall()
	{
		return heldBall != null && heldBall.Owner == this;
	}

	public void SetTagPoseFlag()
	{
		bTagPose = true;
	}

	/// <summary>
	/// Drops every fielding order and stands still; a ball in hand is kept.
	/// </summary>
	public void StopWhatYoureDoing()
	{
		// Coroutines are stopped only while the object is active; the running state and Idle reset
		// happen either way.
		if (gameObject.activeInHierarchy)
		{
			StopAllCoroutines();
		}
		StopRunning(false);
		state = PlayerState.Idle;
		bTagPose = false;
	}

	private void ReportBallFielded()
	{
		// Each report writes the fielder index and raises a flag on GameplayManager.
		GameplayManager.Instance.iFieldingPlayerWithBall = iFieldingIndex;
		GameplayManager.Instance.bBallFieldedOrCaught = true;
	}

	private void ReportBallErrored()
	{
		GameplayManager.Instance.iFieldingPlayerWithBall = iFieldingIndex;
		GameplayManager.Instance.bBallErrored = true;
	}

	private void ReportTouchingBaseWithBall(int iBase)
	{
		GameplayManager.Instance.iFieldingPlayerWithBall = iFieldingIndex;
		GameplayManager.Instance.iBaseTouchedByFielder = iBase;
		GameplayManager.Instance.bFielderTouchingBaseWithBall = true;
	}

	/// <summary>
	/// Only one order runs at a time, and stopping coroutines also ends a nested chase. On an
	/// inactive object the player becomes Busy, but the order never runs.
	/// </summary>
	private void StartOrder(IEnumerator order)
	{
		if (gameObject.activeInHierarchy)
		{
			StopAllCoroutines();
		}
		state = PlayerState.Busy;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(order);
		}
	}

	private static Ball GetGameBall()
	{
		if (GameplayManager.Instance == null || GameplayManager.Instance.fieldingManager == null)
		{
			return null;
		}
		return GameplayManager.Instance.fieldingManager.Ball;
	}

	private float DistanceTo(Vector3 point)
	{
		Vector3 delta = point - transform.position;
		delta.y = 0f;
		return delta.magnitude;
	}

	/// <summary>
	/// A loose ball that has come down, or lies still, can be picked up.
	/// </summary>
	private static bool IsBallDown(Ball ball)
	{
		// A landed ball, or one with zero velocity, counts as down.
		return ball.HasLanded() || ball.CurrentVelocity() == Vector3.zero;
	}

	private bool IsBallWithinReach(Ball ball, float reach)
	{
		// Only a loose ball counts, and the distance is in 3D from the hand.
		return ball.Owner == null && (ball.CurrentPosition() - GetHandPosition()).magnitude < reach;
	}

	/// <summary>
	/// Runs down a loose ball and picks it up once it has come down, giving up if someone else
	/// takes it first.
	/// </summary>
	private IEnumerator ChaseBallUntilPickedUp(Ball ball)
	{
		while (true)
		{
			// Giving up leaves the last RunTo in place, so the player still runs on to the ball's
			// last spot.
			if (ball.Owner != null && ball.Owner != this)
			{
				yield break;
			}
			// Measured from the feet, so the ball must be within 9 ft.
			if (IsBallDown(ball) && (ball.CurrentPosition() - transform.position).magnitude < HAND_HEIGHT + PICKUP_REACH)
			{
				ForceBallToPlayer(ball);
				StopRunning(false);
				yield break;
			}

			Vector3 ballPosition = ball.CurrentPosition();
			// The player is sent after the ball only when it is more than 1 ft away, horizontally.
			if (DistanceTo(ballPosition) > 1f)
			{
				RunTo(ballPosition, FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
			}
			yield return null;
		}
	}

	/// <summary>
	/// The spot on the ball's ground line where a fielder running along runDirection meets it, or
	/// the closest point of that line without a direction or when they would not meet in front of
	/// him.
	/// </summary>
	private Vector3 GetInterceptPoint(Ball ball, Vector3 runDirection)
	{
		// The ground line runs from the first trajectory point toward the landing point.
		Vector3 start = (ball.Trajectory.Count > 0) ? ball.Trajectory[0] : ball.CurrentPosition();
		start.y = 0f;
		Vector3 direction = ball.CurrentLandingPoint() - start;
		direction.y = 0f;
		if (direction.sqrMagnitude < 0.0001f)
		{
			return ball.CurrentLandingPoint();
		}
		direction.Normalize();

		Vector3 position = transform.position;
		position.y = 0f;
		// The point on the line closest to the player, by projection.
		Vector3 closest = start + direction * Vector3.Dot(position - start, direction);
		if (runDirection.sqrMagnitude < 0.0001f)
		{
			return closest;
		}
		Vector3 intercept = TrajectoryManager.Calculate2DIntersectionPoint(start, direction, position, runDirection);
		// The intercept is rejected if it falls behind the start, or if it is more than twice the
		// closest distance plus 10 ft away. For example, with the closest point 20 ft away,
		// anything past 50 ft falls back to the closest point.
		if (Vector3.Dot(intercept - start, direction) < 0f || (intercept - position).magnitude > (closest - position).magnitude * 2f + 10f)
		{
			intercept = closest;
		}
		return intercept;
	}

	#endregion

	#region Fielding orders

	public void CatchBall(Ball ball)
	{
		StartOrder(CatchBallOrder(ball, false));
	}

	public void ErrorFlyBall(Ball ball)
	{
		StartOrder(CatchBallOrder(ball, true));
	}

	public void ErrorFlyBallBadly(Ball ball)
	{
		StartOrder(CatchBallOrder(ball, true));
	}

	private IEnumerator CatchBallOrder(Ball ball, bool bDropIt)
	{
		// The aim is where the ball comes down to catching height, not to the ground.
		Vector3 catchPoint = ball.CurrentLandingPoint(BaseballSim.STANDARD_Y_CATCH_HEIGHT);
		RunTo(catchPoint, FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
		SetFacing(FacingState.FaceBall, 0.2f);

		while (!ball.HasLanded() && !IsBallWithinReach(ball, CATCH_REACH))
		{
			yield return null;
		}

		// The error is reported without touching the ball, so it keeps flying or bouncing loose.
		if (bDropIt)
		{
			ReportBallErrored();
			yield break;
		}

		// A ball reached before it lands is caught in the air. A ball that lands first has to be
		// chased and picked up.
		if (!ball.HasLanded())
		{
			ForceBallToPlayer(ball);
			StopRunning(false);
		}
		else
		{
			yield return StartCoroutine(ChaseBallUntilPickedUp(ball));
		}
		// If another player takes the ball during the chase, nothing is reported.
		if (HasBall())
		{
			ReportBallFielded();
		}
	}

	public void BackupCatchBall(Ball ball)
	{
		// Stands behind the catch, a little farther from home plate.
		Vector3 catchPoint = ball.CurrentLandingPoint(BaseballSim.STANDARD_Y_CATCH_HEIGHT);
		catchPoint.y = 0f;
		// The spot is 15 ft farther along the line from the world origin. For example, a catch at
		// (0,0,200) gives a spot at (0,0,215).
		Vector3 backup = catchPoint + catchPoint.normalized * 15f;
		StartOrder(RunToSpotOrder(backup, FIELDER_SPEED, FIELDER_ACCEL, 0f));
	}

	public void MoveALittleTowardCatchingPopup(Ball ball)
	{
		// The player moves 30% of the way toward the landing point, at jog speed.
		Vector3 spot = Vector3.Lerp(transform.position, ball.CurrentLandingPoint(), 0.3f);
		StartOrder(RunToSpotOrder(spot, JOG_SPEED, JOG_ACCEL, 0f));
	}

	public void FieldHardGrounder(Ball ball)
	{
		StartOrder(FieldGrounderOrder(ball, FieldingManager.v3FielderDirectionForHardGrounder, 0f, false));
	}

	public void FieldSofterGrounder(Ball ball)
	{
		StartOrder(FieldGrounderOrder(ball, Vector3.zero, 0f, false));
	}

	public void FieldSofterGrounderPoorly(Ball ball)
	{
		StartOrder(FieldGrounderOrder(ball, Vector3.zero, ERROR_RECOVERY_DELAY, false));
	}

	public void ErrorHardGrounder(Ball ball)
	{
		StartOrder(FieldGrounderOrder(ball, FieldingManager.v3FielderDirectionForHardGrounder, 0f, true));
	}

	/// <summary>
	/// Moves onto the grounder's line (along runDirection, or straight at it when that is zero)
	/// and takes the ball once it is on the ground near him. A poor fielder starts late; an error
	/// lets it glance off the glove.
	/// </summary>
	private IEnumerator FieldGrounderOrder(Ball ball, Vector3 runDirection, float startDelay, bool bBobbleIt)
	{
		Vector3 intercept = GetInterceptPoint(ball, runDirection);
		RunTo(intercept, FIELDER_SPEED, FIELDER_ACCEL, startDelay, true, false);
		SetFacing(FacingState.FaceBall, 0.2f);

		// The loop ends once the landed ball is within 9 ft of the hand.
		while (!(ball.HasLanded() && IsBallWithinReach(ball, HAND_HEIGHT + PICKUP_REACH)))
		{
			if (ball.Owner != null && ball.Owner != this)
			{
				yield break;
			}
			// Once the ball has rolled past the spot, or stopped short of it, go get it.
			if (ball.HasLanded() && currentRunningTaskFinished && DistanceTo(ball.CurrentPosition()) > PICKUP_REACH)
			{
				// Leaves the wait so the chase below goes after the ball.
				break;
			}
			yield return null;
		}

		if (bBobbleIt)
		{
			Vector3 velocity = ball.CurrentVelocity();
			// The push is perpendicular to the ball's horizontal velocity, at 30% of it. For
			// example, a velocity of (0,0,-50) gives a push of (-15,0,0).
			ball.Deflect(new Vector3(velocity.z, 0f, -velocity.x) * 0.3f);
			ReportBallErrored();
			yield break;
		}

		yield return StartCoroutine(ChaseBallUntilPickedUp(ball));
		if (HasBall())
		{
			ReportBallFielded();
		}
	}

	public void ChaseAndRetrieveBallAfterErrorDelay(Ball ball)
	{
		StartOrder(ChaseAfterErrorOrder(ball));
	}

	private IEnumerator ChaseAfterErrorOrder(Ball ball)
	{
		// The fielder stands still for 0.6 s before the chase begins.
		StopRunning(false);
		yield return new WaitForSeconds(ERROR_RECOVERY_DELAY);
		yield return StartCoroutine(ChaseBallUntilPickedUp(ball));
		if (HasBall())
		{
			ReportBallFielded();
		}
	}

	public void PursueHomeRun(Ball ball, bool bGoToWall)
	{
		Vector3 landing = ball.CurrentLandingPoint();
		landing.y = 0f;
		// With bGoToWall, the player runs to 95% of the landing point's distance from the origin.
		// Otherwise he covers 70% of the way from where he stands.
		Vector3 spot = bGoToWall ? landing * 0.95f : Vector3.Lerp(transform.position, landing, 0.7f);
		StartOrder(RunToSpotOrder(spot, FIELDER_SPEED, FIELDER_ACCEL, 0f));
	}

	public void SecondaryPursueHomeRun(Ball ball)
	{
		StartOrder(RunToSpotOrder(Vector3.Lerp(transform.position, ball.CurrentLandingPoint(), 0.5f), JOG_SPEED, JOG_ACCEL, 0f));
	}

	public void PursueExtraBaseHit(Ball ball)
	{
		StartOrder(PursueExtraBaseHitOrder(ball));
	}

	private IEnumerator PursueExtraBaseHitOrder(Ball ball)
	{
		RunTo(ball.CurrentLandingPoint(), FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
		SetFacing(FacingState.FaceBall, 0.2f);
		// The player waits for the ball to land and only then starts chasing it.
		while (!ball.HasLanded())
		{
			yield return null;
		}
		yield return StartCoroutine(ChaseBallUntilPickedUp(ball));
		if (HasBall())
		{
			ReportBallFielded();
		}
	}

	public void SecondaryPursueExtraBaseHit(Ball ball)
	{
		StartOrder(RunToSpotOrder(Vector3.Lerp(transform.position, ball.CurrentLandingPoint(), 0.6f), FIELDER_SPEED, FIELDER_ACCEL, 0f));
	}

	/// <summary>
	/// Makes a move at the ball for fTime seconds, as if he could catch it, then goes out to take
	/// the relay throw.
	/// </summary>
	public void InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball ball, float fTime, bool bDive)
	{
		StartOrder(FeignThenRelayOrder(ball, fTime, FieldingManager.v3InfielderDirectionForFeigningCatch, bDive));
	}

	public void InfielderMakeItLookLikeYourCatchingOutfieldSingleThenBecomeRelayMan(Ball ball, float fTime)
	{
		StartOrder(FeignThenRelayOrder(ball, fTime, Vector3.zero, false));
	}

	private IEnumerator FeignThenRelayOrder(Ball ball, float fTime, Vector3 runDirection, bool bDive)
	{
		Vector3 feignSpot = (runDirection.sqrMagnitude > 0.0001f) ? GetInterceptPoint(ball, runDirection) : Vector3.Lerp(transform.position, ball.CurrentLandingPoint(), 0.2f);
		Vector3 toFeign = feignSpot - transform.position;
		toFeign.y = 0f;
		// The feint run is capped at 20 ft. For example, a spot 50 ft away becomes the point 20 ft
		// along the same line.
		if (toFeign.magnitude > FEIGN_DISTANCE)
		{
			feignSpot = transform.position + toFeign.normalized * FEIGN_DISTANCE;
		}
		// A dive keeps full speed into the spot.
		RunTo(feignSpot, FIELDER_SPEED, FIELDER_ACCEL, 0f, true, bDive);
		SetFacing(FacingState.FaceBall, 0.1f);
		if (bDive)
		{
			CrossfadeAnimation("Base.DiveDive", 0.1f);
		}
		// A negative time counts as zero. The relay run replaces the feint even if the feint spot
		// has not been reached.
		yield return new WaitForSeconds(Mathf.Max(fTime, 0f));
		RunTo(GetRelaySpot(ball), FIELDER_SPEED, FIELDER_ACCEL, 0.3f, true, false);
	}

	public void SetUpRelayMan(Ball ball, bool bImmediately, bool bAfterBallDrops)
	{
		StartOrder(RelayOrder(ball, bImmediately, bAfterBallDrops));
	}

	private IEnumerator RelayOrder(Ball ball, bool bImmediately, bool bAfterBallDrops)
	{
		if (bAfterBallDrops)
		{
			// The player waits while the ball is still in the air and nobody holds it.
			while (!ball.HasLanded() && ball.Owner == null)
			{
				yield return null;
			}
		}
		RunTo(GetRelaySpot(ball), FIELDER_SPEED, FIELDER_ACCEL, bImmediately ? 0f : 0.3f, true, false);
		SetFacing(FacingState.FaceBall, 0.2f);
	}

	/// <summary>
	/// The relay man stands on the line from the ball's landing spot back to second base, 40% of
	/// the way out.
	/// </summary>
	private static Vector3 GetRelaySpot(Ball ball)
	{
		Vector3 landing = ball.CurrentLandingPoint();
		landing.y = 0f;
		// For example, with a landing spot 200 ft from second base, the relay spot is 80 ft out
		// from second.
		return Vector3.Lerp(FieldingManager.BasePositions[2], landing, 0.4f);
	}

	public void CoverBase(int iBase, bool bUrgent, bool bSlowly)
	{
		// Full speed is used only when the cover is urgent and not slow; every other case jogs.
		float speed = (bUrgent && !bSlowly) ? FIELDER_SPEED : JOG_SPEED;
		float accel = (bUrgent && !bSlowly) ? FIELDER_ACCEL : JOG_ACCEL;
		StartOrder(RunToSpotOrder(FieldingManager.FielderBasePositions[iBase], speed, accel, 0f));
	}

	public void CoverBaseVerySlowly(int iBase)
	{
		// The player jogs at half speed, 8.5 ft/s, after waiting 0.5 s.
		StartOrder(RunToSpotOrder(FieldingManager.FielderBasePositions[iBase], JOG_SPEED * 0.5f, JOG_ACCEL, 0.5f));
	}

	public void CoverBaseAndPrepareToCatchThrow(int iBase, Ball ball)
	{
		StartOrder(CatchThrowAtBaseOrder(iBase, ball, false));
	}

	public void CoverBaseAndPrepareToErrorPoorThrow(int iBase, Ball ball)
	{
		StartOrder(CatchThrowAtBaseOrder(iBase, ball, true));
	}

	public void CatchPickoffAtFirst(Ball ball)
	{
		StartOrder(CatchThrowAtBaseOrder(1, ball, false));
	}

	/// <summary>
	/// Gets to the base and waits for a thrown ball; a caught throw is carried onto the base and
	/// reported there. A poor throw gets past him.
	/// </summary>
	private IEnumerator CatchThrowAtBaseOrder(int iBase, Ball ball, bool bMissIt)
	{
		Vector3 basePosition = FieldingManager.FielderBasePositions[iBase];
		RunTo(basePosition, FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
		SetFacing(FacingState.FaceBall, 0.2f);

		// Wait for the ball to leave the thrower's hand and come to him.
		while (!IsBallWithinReach(ball, CATCH_REACH))
		{
			// A throw that lands loose within 12 ft also ends the wait, and the player takes it.
			if (ball.Owner == null && ball.HasLanded() && DistanceTo(ball.CurrentPosition()) < CATCH_REACH * 2f)
			{
				break;
			}
			yield return null;
		}

		if (bMissIt)
		{
			Vector3 velocity = ball.CurrentVelocity();
			// Deflect is given half of the ball's velocity, and an error is reported.
			ball.Deflect(velocity * 0.5f);
			ReportBallErrored();
			yield break;
		}

		// The ball snaps to the hand even if it was lying on the ground nearby.
		ForceBallToPlayer(ball);
		// The player waits until he stands on the base before the touch is reported.
		if (DistanceTo(basePosition) > ON_BASE_DISTANCE)
		{
			RunTo(basePosition, FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
			while (!currentRunningTaskFinished)
			{
				yield return null;
			}
		}
		if (bTagPose)
		{
			SetFacing(FacingState.FaceHomePlate, 0.1f);
		}
		// The touch is reported only after the player has stopped, or if he was already within 3
		// ft.
		ReportTouchingBaseWithBall(iBase);
	}

	public void RunToBaseWithBall(int iBase)
	{
		StartOrder(RunToBaseWithBallOrder(iBase));
	}

	private IEnumerator RunToBaseWithBallOrder(int iBase)
	{
		RunTo(FieldingManager.FielderBasePositions[iBase], FIELDER_SPEED, FIELDER_ACCEL, 0f, true, false);
		SetFacing(FacingState.FaceRunDirection, 0.1f);
		while (!currentRunningTaskFinished)
		{
			yield return null;
		}
		ReportTouchingBaseWithBall(iBase);
	}

	public void ThrowBallToBaseAfterDelay(int iBase, float fSpeed, float fDelay, bool bThrowPoorly)
	{
		StartOrder(ThrowOrder(iBase, fSpeed, fDelay, bThrowPoorly, false));
	}

	public void ThrowBallOnBounceToBaseAfterDelay(int iBase, float fSpeed, float fDelay, bool bThrowPoorly)
	{
		StartOrder(ThrowOrder(iBase, fSpeed, fDelay, bThrowPoorly, true));
	}

	private IEnumerator ThrowOrder(int iBase, float fSpeed, float fDelay, bool bThrowPoorly, bool bOnBounce)
	{
		// The fielder stops dead before the delay, so the throw comes from a standstill.
		StopRunning(false);
		if (fDelay > 0f)
		{
			yield return new WaitForSeconds(fDelay);
		}
		ThrowBallTo(FieldingManager.FielderBasePositions[iBase], fSpeed, bThrowPoorly, bOnBounce);
	}

	/// <summary>
	/// Throws the ball in hand to a spot at catching height; a poor throw sails wide of it, and a
	/// throw on a bounce lands short and skips on.
	/// </summary>
	protected void ThrowBallTo(Vector3 spot, float fSpeed, bool bThrowPoorly, bool bOnBounce)
	{
		// Without the ball in hand, nothing is thrown and the animation is not changed.
		if (!HasBall())
		{
			return;
		}
		Ball ball = heldBall;
		Vector3 from = GetHandPosition();
		// The throw is aimed at hand height above the spot.
		Vector3 to = spot + Vector3.up * HAND_HEIGHT;
		if (bThrowPoorly)
		{
			// The throw is pushed 10 ft to the thrower's right of the throwing line.
			Vector3 side = Vector3.Cross(Vector3.up, to - from);
			side.Normalize();
			to += side * 10f;
		}
		if (bOnBounce)
		{
			// The throw comes down at ground level, 85% of the way there.
			to = Vector3.Lerp(from, to, 0.85f);
			to.y = 0f;
		}
		// A speed of zero or less falls back to 110 ft/s.
		if (fSpeed <= 0f)
		{
			fSpeed = THROW_SPEED;
		}

		List<Vector3> path = new List<Vector3>();
		TrajectoryManager.CalculateGravityTrajectory(path, from, to, fSpeed);
		float time = TrajectoryManager.CalculateTotalTime(from, to, fSpeed);
		// Ownership is given up before the launch, so this player's HasBall is false while the
		// ball is in flight.
		ReleaseBall();
		ball.Launch(path, time, 0f);
		// Facing is turned off so the thrower does not keep turning to follow the ball.
		SetFacing(FacingState.None, 0f);
		CrossfadeAnimation("Base.Throw", 0.1f);
	}

	public void RunToBenchAfterDelay(float fDelay, bool bDelayCountsTowardNextPitch)
	{
		StartOrder(RunToSpotOrder(FieldingManager.v3FieldingTeamBenchLocation, JOG_SPEED, JOG_ACCEL, fDelay));
		// When the run finishes, RunToSpotOrder switches the facing to FaceBall.
		SetFacing(FacingState.FaceRunDirection, 0.2f);
	}

	public void RunToLocationSlowlyAfterShortDelay(Vector3 location, float fDelay)
	{
		StartOrder(RunToSpotOrder(location, JOG_SPEED, JOG_ACCEL, fDelay));
	}

	private IEnumerator RunToSpotOrder(Vector3 spot, float speed, float accel, float delay)
	{
		RunTo(spot, speed, accel, delay, true, false);
		// The order waits for arrival, including any start delay.
		while (!currentRunningTaskFinished)
		{
			yield return null;
		}
		SetFacing(FacingState.FaceBall, 0.2f);
	}

	#endregion
}
