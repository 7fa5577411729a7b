using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a launched ball ends up against the outfield wall, decided when it is launched.
/// </summary>
public enum BallStatus
{
	InPlay,
	HomeRun,
	HomeRunDouble,
	OverWallFoul,
	WallFair,
	WallFoul
}

/// <summary>
/// The baseball. A launched ball follows its path (evenly timed points); past the path's end it
/// flies on under gravity, bounces and rolls to a stop. A ball with an Owner is carried in that
/// player's hand.
/// </summary>
public class Ball : MonoBehaviour
{
	private const float BOUNCE_KEEP_VERTICAL = 0.4f;
	private const float BOUNCE_KEEP_HORIZONTAL = 0.7f;
	private const float MIN_BOUNCE_SPEED = 4f;
	private const float ROLL_DECELERATION = 12f;
	private const float WALL_KEEP_SPEED = 0.3f;
	private const float VERY_CLOSE_TO_HOME_PLATE = 25f;

	private List<Vector3> trajectory = new List<Vector3>();
	private float duration;
	private float time;
	private bool launched = false;
	private Vector3 freeVelocity;
	private Player owner;
	private bool trailEnabled;
	private Vector3 spinAxis = Vector3.up;
	private float spinSpeed;
	private float wallDistance = float.MaxValue;

	public BallStatus Status = BallStatus.InPlay;

	public List<Vector3> Trajectory
	{
		get { return trajectory; }
	}

	public float Duration
	{
		get { return duration; }
	}

	/// <summary>
	/// The player holding the ball, or null while it is loose. Taking the ball ends its flight.
	/// </summary>
	public Player Owner
	{
		get { return owner; }
		set
		{
			owner = value;
			if (owner != null)
			{
				launched = false;
				freeVelocity = Vector3.zero;
			}
		}
	}

	public void Launch(List<Vector3> newTrajectory, float flightDuration, float startTime)
	{
		owner = null;
		trajectory = new List<Vector3>(newTrajectory);
		duration = flightDuration;
		time = startTime;
		launched = true;
		freeVelocity = Vector3.zero;
		DetermineStatusAgainstWall();
		transform.position = TrajectoryManager.GetPositionAtTime(trajectory, duration, time);
	}

	public void SetCurrentTime(float newTime)
	{
		time = newTime;
		if (launched && time < duration)
		{
			transform.position = TrajectoryManager.GetPositionAtTime(trajectory, duration, time);
		}
	}

	public float CurrentTime()
	{
		return time;
	}

	public Vector3 CurrentPosition()
	{
		return transform.position;
	}

	public Vector3 CurrentVelocity()
	{
		if (owner != null || !launched)
		{
			return Vector3.zero;
		}
		if (time < duration)
		{
			return GetPathVelocity(time);
		}
		return freeVelocity;
	}

	public bool HasLanded()
	{
		return launched && time >= duration;
	}

	/// <summary>
	/// The end of the current path, or the ball's place when it has none.
	/// </summary>
	public Vector3 CurrentLandingPoint()
	{
		if (trajectory.Count == 0)
		{
			return transform.position;
		}
		return trajectory[trajectory.Count - 1];
	}

	/// <summary>
	/// Where the ball last comes down through the given height, for example a fielder's catch
	/// height. A path that never reaches that height gives its end point.
	/// </summary>
	public Vector3 CurrentLandingPoint(float height)
	{
		if (trajectory.Count == 0)
		{
			return transform.position;
		}
		for (int i = trajectory.Count - 1; i > 0; i--)
		{
			if (trajectory[i - 1].y >= height)
			{
				Vector3 above = trajectory[i - 1];
				Vector3 below = trajectory[i];
				if (below.y >= height)
				{
					return below;
				}
				float f = (above.y - height) / (above.y - below.y);
				return Vector3.Lerp(above, below, f);
			}
		}
		return trajectory[trajectory.Count - 1];
	}

	public float GetRemainingTimeToLanding()
	{
		if (time >= duration)
		{
			return 0f;
		}
		return duration - time;
	}

	/// <summary>
	/// Fair territory lies between the foul lines, which run along +x (first base) and +z (third
	/// base) from home plate.
	/// </summary>
	public bool IsLandingPositionFair()
	{
		Vector3 landing = CurrentLandingPoint();
		return landing.x >= 0f && landing.z >= 0f;
	}

	public bool IsLandingPositionVeryCloseToHomePlate()
	{
		Vector3 landing = CurrentLandingPoint();
		landing.y = 0f;
		return landing.magnitude < VERY_CLOSE_TO_HOME_PLATE;
	}

	public void EnableTrail(bool enable)
	{
		trailEnabled = enable;
	}

	public void SetRotation(Vector3 axis, float speedDegreesPerSecond)
	{
		spinAxis = axis;
		spinSpeed = speedDegreesPerSecond;
	}

	/// <summary>
	/// Sends a loose ball off in a new direction along the ground, as when it glances off a glove.
	/// </summary>
	public void Deflect(Vector3 velocity)
	{
		owner = null;
		launched = true;
		if (time < duration)
		{
			time = duration;
		}
		velocity.y = 0f;
		freeVelocity = velocity;
	}

	private void Update()
	{
		float dt = Time.deltaTime;

		if (spinSpeed != 0f && spinAxis != Vector3.zero)
		{
			transform.rotation = Quaternion.AngleAxis(spinSpeed * dt, spinAxis) * transform.rotation;
		}

		if (owner != null)
		{
			transform.position = owner.GetHandPosition();
			return;
		}

		if (!launched)
		{
			return;
		}

		if (time < duration)
		{
			time += dt;
			if (time < duration)
			{
				transform.position = TrajectoryManager.GetPositionAtTime(trajectory, duration, time);
				return;
			}

			// The path is over: the ball carries on with the speed it had at its end.
			freeVelocity = GetPathVelocity(duration);
			transform.position = CurrentLandingPoint();
			return;
		}

		time += dt;
		UpdateFreeFlight(dt);
	}

	private void UpdateFreeFlight(float dt)
	{
		Vector3 position = transform.position;

		if (position.y > 0f || freeVelocity.y > 0f)
		{
			freeVelocity.y -= TrajectoryManager.GRAVITY * dt;
			position += freeVelocity * dt;
			if (position.y <= 0f)
			{
				position.y = 0f;
				freeVelocity.y = -freeVelocity.y * BOUNCE_KEEP_VERTICAL;
				freeVelocity.x *= BOUNCE_KEEP_HORIZONTAL;
				freeVelocity.z *= BOUNCE_KEEP_HORIZONTAL;
				if (freeVelocity.y < MIN_BOUNCE_SPEED)
				{
					freeVelocity.y = 0f;
				}
			}
		}
		else
		{
			// Rolling along the ground until friction stops it.
			Vector3 flat = new Vector3(freeVelocity.x, 0f, freeVelocity.z);
			float speed = flat.magnitude;
			float newSpeed = Mathf.Max(0f, speed - ROLL_DECELERATION * dt);
			freeVelocity = (speed > 0f) ? flat * (newSpeed / speed) : Vector3.zero;
			position += freeVelocity * dt;
			position.y = 0f;
		}

		// A ball still in play that reaches the outfield wall comes back off it.
		if (Status == BallStatus.InPlay || Status == BallStatus.WallFair || Status == BallStatus.WallFoul)
		{
			Vector3 flatPosition = new Vector3(position.x, 0f, position.z);
			if (flatPosition.magnitude > wallDistance && Vector3.Dot(flatPosition, freeVelocity) > 0f)
			{
				freeVelocity = new Vector3(-freeVelocity.x, freeVelocity.y, -freeVelocity.z) * WALL_KEEP_SPEED;
			}
		}

		transform.position = position;
	}

	private Vector3 GetPathVelocity(float atTime)
	{
		if (trajectory.Count < 2 || duration <= 0f)
		{
			return Vector3.zero;
		}
		float step = duration / (trajectory.Count - 1);
		float t0 = Mathf.Min(atTime, duration - step);
		Vector3 p0 = TrajectoryManager.GetPositionAtTime(trajectory, duration, t0);
		Vector3 p1 = TrajectoryManager.GetPositionAtTime(trajectory, duration, t0 + step);
		return (p1 - p0) / step;
	}

	/// <summary>
	/// Compares the path with the outfield wall in its direction: a ball above the wall where it
	/// passes it is gone, one below it plays off the wall and ends its path there.
	/// </summary>
	private void DetermineStatusAgainstWall()
	{
		Status = BallStatus.InPlay;
		wallDistance = float.MaxValue;
		if (trajectory.Count < 2 || GameplayManager.Instance == null || GameplayManager.Instance.fieldingManager == null)
		{
			return;
		}

		Vector3 landing = CurrentLandingPoint();
		Vector3 flatLanding = new Vector3(landing.x, 0f, landing.z);
		if (flatLanding.magnitude < 1f)
		{
			return;
		}

		float angle = Mathf.Atan2(landing.z, landing.x) * Mathf.Rad2Deg;
		Vector3 wall = GameplayManager.Instance.fieldingManager.GetWallPosAndHeight(angle);
		float wallHeight = wall.y;
		wall.y = 0f;
		wallDistance = wall.magnitude;
		bool bFair = landing.x >= 0f && landing.z >= 0f;

		// The tolerance lets a path aimed at the foot of the wall count as reaching it.
		for (int i = 0; i < trajectory.Count; i++)
		{
			Vector3 flat = new Vector3(trajectory[i].x, 0f, trajectory[i].z);
			if (flat.magnitude >= wallDistance - 0.5f)
			{
				if (trajectory[i].y > wallHeight)
				{
					Status = bFair ? BallStatus.HomeRun : BallStatus.OverWallFoul;
				}
				else
				{
					Status = bFair ? BallStatus.WallFair : BallStatus.WallFoul;
					duration = duration * i / (trajectory.Count - 1);
					trajectory.RemoveRange(i + 1, trajectory.Count - i - 1);
				}
				return;
			}
		}
	}
}
