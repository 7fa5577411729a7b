using UnityEngine;

public class ResetRotation : MonoBehaviour {
	
	Transform cachedTransform;
	
	/// <summary>
	/// Caches the Transform so LateUpdate does not look it up every frame.
	/// </summary>
	void Start(){
		cachedTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs after the other updates, so it cancels any rotation inherited from parents during
		// the frame.
		cachedTransform.rotation = Quaternion.identity;
	}
}
