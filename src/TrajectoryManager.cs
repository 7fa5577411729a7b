using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the ball paths of the game: pitches, batted balls and throws. Distances are in feet
/// and times in seconds; a path is a list of points spaced evenly in time.
/// </summary>
public static class TrajectoryManager
{
	public class PitchData
	{
		public EPitchStyle pitchStyle;
		public float speed;				// miles per hour at an average arm
		public float horizontalBreak;	// feet of sideways bow at mid flight
		public float verticalBreak;		// feet of drop at mid flight

		public PitchData(EPitchStyle style, float fSpeed, float fHorizontalBreak, float fVerticalBreak)
		{
			pitchStyle = style;
			speed = fSpeed;
			horizontalBreak = fHorizontalBreak;
			verticalBreak = fVerticalBreak;
		}
	}

	public const float GRAVITY = 32.174f;
	public const float SAMPLES_PER_SECOND = 60f;
	public const float SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER = 0.25f;

	/// <summary>
	/// Indexed by EPitchType.
	/// </summary>
	public static List<PitchData> pitchData = new List<PitchData>()
	{
		new PitchData(EPitchStyle.FastStraight, 88f, 0.2f, 0.1f),	// Fastball
		new PitchData(EPitchStyle.SlowMovement, 75f, 0.8f, 1.4f),	// Curveball
		new PitchData(EPitchStyle.FastMovement, 83f, 1.2f, 0.4f),	// Slider
		new PitchData(EPitchStyle.Normal, 79f, 0.5f, 0.7f)			// Changeup
	};

	private static readonly float[] SPIN_REVOLUTIONS_PER_SECOND = { 37f, 40f, 38f, 28f };

	public static float CalculateTotalTime(Vector3 start, Vector3 target, float speed)
	{
		Vector3 delta = target - start;
		delta.y = 0f;
		if (speed <= 0f)
		{
			return 0f;
		}
		return delta.magnitude / speed;
	}

	/// <summary>
	/// A flight from start to target at the given ground speed under gravity, the vertical launch
	/// speed chosen so that the ball ends exactly at the target's height.
	/// </summary>
	public static void CalculateGravityTrajectory(List<Vector3> trajectory, Vector3 start, Vector3 target, float speed)
	{
		trajectory.Clear();
		float time = CalculateTotalTime(start, target, speed);
		if (time <= 0f)
		{
			trajectory.Add(start);
			trajectory.Add(target);
			return;
		}

		float verticalSpeed = (target.y - start.y + 0.5f * GRAVITY * time * time) / time;
		int iSteps = Mathf.Max(2, Mathf.CeilToInt(time * SAMPLES_PER_SECOND));
		for (int i = 0; i <= iSteps; i++)
		{
			float t = time * i / iSteps;
			Vector3 point = start + (target - start) * (t / time);
			point.y = start.y + verticalSpeed * t - 0.5f * GRAVITY * t * t;
			trajectory.Add(point);
		}
	}

	/// <summary>
	/// Bends a path by a curve of (sideways, vertical) offsets spread evenly from its first to its
	/// last point; the offsets are scaled by the multiplier.
	/// </summary>
	public static void ApplyTrajectoryOffsetCurved(List<Vector3> trajectory, Vector2[] curve, float multiplier)
	{
		if (trajectory.Count < 2 || curve == null || curve.Length == 0)
		{
			return;
		}

		Vector3 side = GetSideDirection(trajectory[0], trajectory[trajectory.Count - 1]);
		for (int i = 0; i < trajectory.Count; i++)
		{
			float s = (float)i / (trajectory.Count - 1);
			Vector2 offset = SampleCurve(curve, s);
			trajectory[i] = trajectory[i] + side * (offset.x * multiplier) + Vector3.up * (offset.y * multiplier);
		}
	}

	/// <summary>
	/// A pitch from the release point to the target; breaking pitches bow sideways and drop on
	/// the way but still cross the target.
	/// </summary>
	public static void CalculateTrajectory(List<Vector3> trajectory, ref float time, Vector3 releasePosition, Vector3 target, EPitchType pitchType, float curveMultiplier, float speed)
	{
		time = CalculateTotalTime(releasePosition, target, speed);
		CalculateGravityTrajectory(trajectory, releasePosition, target, speed);

		PitchData data = pitchData[(int)pitchType];
		Vector2[] bow = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(data.horizontalBreak, data.verticalBreak),
			new Vector2(0f, 0f)
		};
		ApplyTrajectoryOffsetCurved(trajectory, bow, curveMultiplier);
	}

	public static void GetSpinAngularVelocityForPitch(EPitchType pitchType, float speed, EHandedness hand, out Vector3 rotationAxis, out float rotationSpeed)
	{
		// The pitch flies from the mound toward home, so backspin turns about the horizontal axis
		// across that line.
		Vector3 backspin = GetSideDirection(FieldingManager.PitchingRubberPos, FieldingManager.BasePositions[0]);
		float handSign = (hand == EHandedness.Left) ? -1f : 1f;

		switch (pitchType)
		{
			case EPitchType.Curveball:
				rotationAxis = -backspin;
				break;
			case EPitchType.Slider:
				rotationAxis = Vector3.up * handSign;
				break;
			default:
				rotationAxis = backspin;
				break;
		}

		// Spin grows with pitch speed around the usual 130 feet per second.
		float revolutions = SPIN_REVOLUTIONS_PER_SECOND[(int)pitchType] * (speed / 130f);
		rotationSpeed = revolutions * SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER * 360f;
	}

	/// <summary>
	/// Where the line through point1 along dir1 meets the line through point2 along dir2, on the
	/// ground. Parallel lines give point2.
	/// </summary>
	public static Vector3 Calculate2DIntersectionPoint(Vector3 point1, Vector3 dir1, Vector3 point2, Vector3 dir2)
	{
		float denominator = dir1.x * dir2.z - dir1.z * dir2.x;
		if (Mathf.Abs(denominator) < 0.0001f)
		{
			return new Vector3(point2.x, 0f, point2.z);
		}

		float t = ((point2.x - point1.x) * dir2.z - (point2.z - point1.z) * dir2.x) / denominator;
		return new Vector3(point1.x + dir1.x * t, 0f, point1.z + dir1.z * t);
	}

	/// <summary>
	/// Looks for the ball crossing the bat between time and time + timeStep. batMatrix takes world
	/// points into bat space, where the bat runs along +x from the hands and its hitting face is
	/// the z = 0 plane.
	/// </summary>
	public static bool CalculateCollision(List<Vector3> trajectory, float duration, Matrix4x4 batMatrix, float time, float timeStep, ref Vector3 collisionWorldPos, ref float collisionTime)
	{
		Vector3 worldStart = GetPositionAtTime(trajectory, duration, time);
		Vector3 worldEnd = GetPositionAtTime(trajectory, duration, time + timeStep);
		Vector3 localStart = batMatrix.MultiplyPoint3x4(worldStart);
		Vector3 localEnd = batMatrix.MultiplyPoint3x4(worldEnd);

		float fraction;
		if (Mathf.Abs(localStart.z) <= BAT_RADIUS)
		{
			fraction = 0f;
		}
		else if (localStart.z * localEnd.z < 0f)
		{
			fraction = localStart.z / (localStart.z - localEnd.z);
		}
		else
		{
			return false;
		}

		Vector3 localHit = localStart + (localEnd - localStart) * fraction;
		if (localHit.x < 0f || localHit.x > GameplayManager.BAT_LENGTH)
		{
			return false;
		}

		collisionWorldPos = worldStart + (worldEnd - worldStart) * fraction;
		collisionTime = time + timeStep * fraction;
		return true;
	}

	private const float BAT_RADIUS = 0.25f;

	/// <summary>
	/// The point of an evenly timed path at the given time; times outside the flight give its ends.
	/// </summary>
	public static Vector3 GetPositionAtTime(List<Vector3> trajectory, float duration, float time)
	{
		if (trajectory.Count == 1 || duration <= 0f || time >= duration)
		{
			return trajectory[trajectory.Count - 1];
		}
		if (time <= 0f)
		{
			return trajectory[0];
		}

		float index = time / duration * (trajectory.Count - 1);
		int i = (int)index;
		return Vector3.Lerp(trajectory[i], trajectory[i + 1], index - i);
	}

	private static Vector3 GetSideDirection(Vector3 from, Vector3 to)
	{
		Vector3 flat = to - from;
		flat.y = 0f;
		Vector3 side = Vector3.Cross(Vector3.up, flat);
		side.Normalize();
		return side;
	}

	private static Vector2 SampleCurve(Vector2[] curve, float s)
	{
		if (curve.Length == 1)
		{
			return curve[0];
		}

		float index = s * (curve.Length - 1);
		int i = Mathf.Min((int)index, curve.Length - 2);
		float f = index - i;
		return curve[i] * (1f - f) + curve[i + 1] * f;
	}
}
