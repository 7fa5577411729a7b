/*
 * Sets this object's local scale each frame from its distance to proximityObject along the X or Y
 * world axis. At zero distance it is at maxScale, and it shrinks linearly to minScale at
 * minScaleDistance and stays there beyond it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/UIProximityScale")]
public class UIProximityScale : MonoBehaviour {
	
	public enum ProximityAxis { X, Y };
	public ProximityAxis proximityAxis 	= ProximityAxis.Y;
	public Transform proximityObject;
	
	public Vector3 minScale;
	public Vector3 maxScale;
	
	public float minScaleDistance;
	
	private Transform targetObject;
	
	void Start(){
		targetObject = gameObject.transform;
	}
	
	void Update () {
	
		// While spinning scale the symbols.
		{
			if(proximityAxis == ProximityAxis.Y){
				float myPosition = targetObject.position.y;
				float distanceFromzero = proximityObject.position.y;
				float deltaZero = Mathf.Abs( myPosition - distanceFromzero );
				
				if(deltaZero > minScaleDistance){
					targetObject.transform.localScale = minScale;
				}
				else {
					// Linear blend, for example min (1,1,1), max (2,2,2), minScaleDistance 100 and
					// distance 25 give 2 - 1 * 25 / 100 = 1.75 on each axis.
					targetObject.transform.localScale = maxScale - (maxScale - minScale) * deltaZero / minScaleDistance;
				}
			}
			else {
				float myPosition =  targetObject.position.x ;
				float distanceFromzero =  proximityObject.position.x;
				float deltaZero = Mathf.Abs( myPosition - distanceFromzero );
				
				if(deltaZero > minScaleDistance){
					targetObject.transform.localScale = minScale;
				}
				else {
					targetObject.transform.localScale = maxScale - (maxScale - minScale) * deltaZero / minScaleDistance;
				}
				
			}
		}
	}
}
