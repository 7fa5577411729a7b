using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The pitcher: picks the pitch and its target, winds up and lets go of the ball (the
/// GameplayManager launches the pitch on release), and makes pickoff throws to a base.
/// </summary>
public class Pitcher : Player
{
	/// <summary>
	/// Matches GameplayManager's PITCHER_WINDUP_TIL_RELEASE_TIME, which times steals from the
	/// start of the delivery.
	/// </summary>
	public const float RELEASE_TIME = 0.784f;
	public const float PICKOFF_RELEASE_TIME = 0.33333334f;
	private const float RELEASE_HEIGHT = 6f;
	private const float RELEASE_SIDE_OFFSET = 1.5f;
	private const float RELEASE_STRIDE = 5f;

	public EHorizontalTarget currentHorizontalTarget = EHorizontalTarget.Center;
	public EVerticalTarget currentVerticalTarget = EVerticalTarget.Medium;
	public EPitchType currentPitch = EPitchType.Fastball;

	private EDeliveryType deliveryType = EDeliveryType.Windup;
	private float releaseTimeLeft;
	private int iPickoffBase = -1;

	public EHandedness Handedness
	{
		get { return (Data != null) ? Data.Handedness : EHandedness.Right; }
	}

	public void SetDeliveryType(EDeliveryType type)
	{
		deliveryType = type;
	}

	/// <summary>
	/// Picks one of the pitcher's pitches and a spot in the target box. Players with few innings
	/// behind them get more pitches over the plate; good control puts more pitches on the edges.
	/// </summary>
	public void determinePitchTypeAndTarget(int iUserInningsPlayed)
	{
		EPitchType[] pitches = (Data != null) ? Data.PitchTypes : null;
		if (pitches != null && pitches.Length > 0)
		{
			currentPitch = pitches[UnityEngine.Random.Range(0, pitches.Length)];
		}
		else
		{
			currentPitch = EPitchType.Fastball;
		}

		float fStrikeZoneChance = 0.55f;
		if (iUserInningsPlayed < BaseballSim.BEGINNING_USER_INNINGS_THRESHOLD)
		{
			fStrikeZoneChance = 0.85f;
		}
		else if (iUserInningsPlayed < BaseballSim.INTERMEDIATE_USER_INNNINGS_THRESHOLD)
		{
			fStrikeZoneChance = 0.7f;
		}

		if (UnityEngine.Random.Range(0f, 1f) < fStrikeZoneChance)
		{
			// Over the plate: the three middle columns, Low to High.
			currentHorizontalTarget = (EHorizontalTarget)UnityEngine.Random.Range((int)EHorizontalTarget.NearLeft, (int)EHorizontalTarget.NearRight + 1);
			currentVerticalTarget = (EVerticalTarget)UnityEngine.Random.Range((int)EVerticalTarget.Low, (int)EVerticalTarget.High + 1);
			int iControl = (Data != null) ? Data.ControlRating : 5;
			if (iControl < 5 && UnityEngine.Random.Range(0, 10) < 5 - iControl)
			{
				currentHorizontalTarget = EHorizontalTarget.Center;
				currentVerticalTarget = EVerticalTarget.Medium;
			}
		}
		else
		{
			// Off the plate: an outside column at any height, or a middle column too high or low.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				currentHorizontalTarget = (UnityEngine.Random.Range(0, 2) == 0) ? EHorizontalTarget.FarLeft : EHorizontalTarget.FarRight;
				currentVerticalTarget = (EVerticalTarget)UnityEngine.Random.Range((int)EVerticalTarget.Low, (int)EVerticalTarget.High + 1);
			}
			else
			{
				currentHorizontalTarget = (EHorizontalTarget)UnityEngine.Random.Range((int)EHorizontalTarget.NearLeft, (int)EHorizontalTarget.NearRight + 1);
				currentVerticalTarget = (UnityEngine.Random.Range(0, 2) == 0) ? EVerticalTarget.Out : EVerticalTarget.VeryHigh;
			}
		}
	}

	/// <summary>
	/// A wild pitch goes in the dirt, wide of the plate.
	/// </summary>
	public void OverridePitchTypeAndTargetForWildPitch(Batter batter)
	{
		currentPitch = EPitchType.Curveball;
		currentHorizontalTarget = GetOutsideTarget(batter);
		currentVerticalTarget = EVerticalTarget.Out;
	}

	/// <summary>
	/// A passed ball is a catchable pitch low and away that the catcher lets by.
	/// </summary>
	public void OverridePitchTypeAndTargetForPassedBall(Batter batter)
	{
		currentPitch = EPitchType.Fastball;
		currentHorizontalTarget = GetOutsideTarget(batter);
		currentVerticalTarget = EVerticalTarget.Low;
	}

	/// <summary>
	/// Inside and up at the batter: the left columns are inside for a right-handed batter.
	/// </summary>
	public void OverridePitchTypeAndTargetForHitByPitch(Batter batter)
	{
		currentPitch = EPitchType.Fastball;
		currentHorizontalTarget = (batter.Handedness == EHandedness.Left) ? EHorizontalTarget.FarRight : EHorizontalTarget.Left;
		currentVerticalTarget = EVerticalTarget.High;
	}

	private static EHorizontalTarget GetOutsideTarget(Batter batter)
	{
		return (batter.Handedness == EHandedness.Left) ? EHorizontalTarget.FarLeft : EHorizontalTarget.FarRight;
	}

	/// <summary>
	/// How much the pitcher's breaking pitches bend: more with better stuff, mirrored for a
	/// left-hander.
	/// </summary>
	public float GetCurveMultiplier()
	{
		int iStuff = (Data != null) ? Data.StuffRating : 5;
		float fMultiplier = 0.75f + 0.05f * iStuff;
		if (Handedness == EHandedness.Left)
		{
			fMultiplier = -fMultiplier;
		}
		return fMultiplier;
	}

	/// <summary>
	/// The ball leaves the hand a stride in front of the rubber, at head height on the throwing
	/// arm's side.
	/// </summary>
	public Vector3 GetReleasePosition()
	{
		Vector3 toHome = FieldingManager.BasePositions[0] - FieldingManager.PitchingRubberPos;
		toHome.y = 0f;
		toHome.Normalize();
		Vector3 armSide = Vector3.Cross(Vector3.up, toHome);
		if (Handedness == EHandedness.Left)
		{
			armSide = -armSide;
		}
		return FieldingManager.PitchingRubberPos + toHome * RELEASE_STRIDE + armSide * RELEASE_SIDE_OFFSET + Vector3.up * RELEASE_HEIGHT;
	}

	/// <summary>
	/// Winds up (or comes set) and calls onRelease when the ball leaves his hand. A pickoff
	/// ordered during the delivery releases sooner and throws to the base instead.
	/// </summary>
	public void StartThrowPitch(Action onRelease)
	{
		iPickoffBase = -1;
		releaseTimeLeft = RELEASE_TIME;
		CrossfadeAnimation((deliveryType == EDeliveryType.Windup) ? "Base.PitchWindup" : "Base.PitchStretch", 0.1f);
		StopAllCoroutines();
		StartCoroutine(DeliveryRoutine(onRelease));
	}

	public void DoPickoffThrow(int iBase)
	{
		iPickoffBase = iBase;
		releaseTimeLeft = PICKOFF_RELEASE_TIME;
		CrossfadeAnimation("Base.PickoffThrow", 0.1f);
	}

	/// <summary>
	/// The balk: the pitcher breaks his motion, then still throws over.
	/// </summary>
	public void DoBalkPickoffThrow(int iBase)
	{
		iPickoffBase = iBase;
		releaseTimeLeft = PICKOFF_RELEASE_TIME;
		CrossfadeAnimation("Base.Balk", 0.1f);
	}

	private IEnumerator DeliveryRoutine(Action onRelease)
	{
		while (releaseTimeLeft > 0f)
		{
			releaseTimeLeft -= Time.deltaTime;
			yield return null;
		}

		if (onRelease != null)
		{
			onRelease();
		}

		if (iPickoffBase != -1)
		{
			ThrowBallTo(FieldingManager.FielderBasePositions[iPickoffBase], THROW_SPEED, false, false);
			iPickoffBase = -1;
		}
	}

	public void Celebrate()
	{
		CrossfadeAnimation("Base.PitcherCelebrate", 0.2f);
	}

	public void Sorrow()
	{
		CrossfadeAnimation("Base.PitcherSorrow", 0.2f);
	}
}
