/*
 * Spins this object continuously around one world-independent local axis at degreesPerSec. When
 * ignoreTimeScale is set, it uses the real-time delta from its IgnoreTimeScale base, so it keeps
 * turning while the game is paused.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Utility/RotateObject")]
public class RotateObject : IgnoreTimeScale {
	public enum RotationAxis { X, Y, Z };
	public RotationAxis rotationAxis = RotationAxis.Y;
	public float degreesPerSec 		= 90.0f;
	public bool ignoreTimeScale		= true;
	private Vector3 axisVector;
	
	void Start(){
		// X and Z map to Vector3.left and Vector3.back, so a positive speed turns the opposite way
		// from the positive X and Z axes.
		if(rotationAxis == RotationAxis.X)
			axisVector = Vector3.left;
		else if(rotationAxis == RotationAxis.Y)
			axisVector = Vector3.up;
		else
			axisVector = Vector3.back;
	}
	
	void Update () {
		
		float rotationInc = 0;
		
		if(ignoreTimeScale)
			rotationInc = UpdateRealTimeDelta();
		else
			rotationInc = Time.deltaTime;
		
		// The angle is degrees per second times the frame delta, for example 90 * 0.02 s = 1.8
		// degrees in that frame.
		transform.Rotate(axisVector, rotationInc * degreesPerSec);
	}
}
