/*
 * Turns a bat about its vertical axis through a timed swing or a held bunt pose, and computes the
 * same angle for any elapsed time so callers can sample the swing. StartSwing stamps a start time
 * and Update advances the rotation until swingTime passes; InitPosition parks the bat at
 * startAngle and ends any swing. Handedness mirrors the bat-space matrix and normal angle.
 */
using System;
using UnityEngine;

public class Bat : MonoBehaviour
{
	public float startAngle;
	public float endAngle;
	public AnimationCurve angleCurve;
	public float swingTime;

	public float buntAngle;

	private bool isBunting = false;

	private float swingStartTime;
	private float currentSwingTime;

	[NonSerialized]
	public Transform cachedTransform;
 	private Vector3 cachedRotation;
	
	private float reversedSwingTime;
	
	public float Duration
	{
		get
		{
			if (isBunting)
			{
				return 10f;
			}

			return swingTime;
		}
	}

	private void Awake()
	{
 		cachedTransform = transform;
 		cachedRotation = transform.localEulerAngles;
	}
	
	public void StartSwing()
	{
 		isBunting = false;

		swingStartTime = Time.fixedTime;
 		currentSwingTime = 0f;
		
		reversedSwingTime = 1f / swingTime;

  		cachedRotation.y = startAngle;
		cachedTransform.localEulerAngles = cachedRotation;
	}

	public void StartBunt()
	{
 		isBunting = true;

 		cachedRotation.y = buntAngle;
		cachedTransform.localEulerAngles = cachedRotation;
		
		swingStartTime = Time.fixedTime;
	}
	
	public void InitPosition()
	{
  		cachedRotation.y = startAngle;
		cachedTransform.localEulerAngles = cachedRotation;
 		
 		// Marks the swing as finished, so Update stops rotating the bat until StartSwing resets
 		// this to 0.
 		currentSwingTime = swingTime;
	}
	
	public float CurrentAngle()
	{
		return cachedRotation.y;
	}

	/// <summary>
	/// While bunting this is always buntAngle. Otherwise times at or below 0 give startAngle and
	/// times at or past swingTime give endAngle; in between, angleCurve blends them, e.g. start 0,
	/// end 180 and a curve value of 0.5 give 90.
	/// </summary>
	public float GetAngleForTime(float time)
	{
		if (isBunting)
		{
			return buntAngle;
		}

		//are we asking for something before the start of the swing?
		if (time <= 0f)
		{
			return startAngle;
		}

		//or the end of the swing?
		if (time >= swingTime)
		{
			return endAngle;
		}

		// the time is somewhere in the swing
		return(startAngle + angleCurve.Evaluate(time / swingTime) * (endAngle - startAngle));
	}

	public Matrix4x4 GetMatrixForTime(float time)
	{
		float angle = GetAngleForTime(time);
		return GetMatrixForAngle(angle);
	}

	public Matrix4x4 GetMatrixForAngle(float angle)
	{
		Vector3 scale = Vector3.one;
		scale.z *= handednessMultiplier;
		// The inverted pose, with z mirrored for lefties, maps world points into the bat's local
		// frame.
		return Matrix4x4.TRS(cachedTransform.position, Quaternion.Euler(0f, angle, 0f), scale).inverse;
	}

	public float GetNormalAngle(float angle)
	{
		// Example: angle 30 gives 60, or 240 for a left-hander.
		if (handednessMultiplier < 0f)
		{
			return 270f - angle;
		}

		return 90f - angle;
	}
	
	private float handednessMultiplier = 1f;
	
	public void SetHandedness(EHandedness hand)
	{
		switch (hand)
		{			
			case EHandedness.Right:
			case EHandedness.Both:
			{
				handednessMultiplier = 1f;
				break;
			}
			
			case EHandedness.Left:
			{
				handednessMultiplier = -1f;
				break;
			}
		}
 	}
	
	private void Update()
	{
 		if (currentSwingTime < swingTime)
		{
			currentSwingTime = Time.time - swingStartTime;
			if (currentSwingTime > swingTime)
			{
			 	currentSwingTime = swingTime;
			}

			cachedRotation.y = GetAngleForTime(currentSwingTime);
			cachedTransform.localEulerAngles = cachedRotation;
		}
	}
}
