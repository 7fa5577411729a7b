using UnityEngine;

public class UIPinchScale : MonoBehaviour {
	
	private float curScale = 1;
	private float touchDist;
	
	public float minScale;
	public float maxScale;
	
	public Transform scaledTransform;
	
	
	public void Update () {
		
		if(Input.touchCount > 1){
			
			// Get the initial distance between the first two touches.
			if(Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began){
				// The reference distance is reset when either finger lands, so a new pinch does
				// not jump the scale.
				touchDist = (Input.touches[0].position - Input.touches[1].position).magnitude;
			}
			
			// Calc new magnitude and update the current scale.
			float newDist = (Input.touches[0].position - Input.touches[1].position).magnitude;
			// Every 1000 pixels of spread adds 1 to the scale; for example, fingers moving 200
			// pixels apart add 0.2.
			curScale += (newDist - touchDist) / 1000;
		
			// Constrain scale variable.
			if(curScale < minScale) curScale = minScale;
			if(curScale > maxScale) curScale = maxScale;
			
			// Scale the object up or down based on updated current scale variable.
			scaledTransform.localScale = new Vector3(curScale,curScale,1);
			
			// Set the initial touch distance for the next update.
			touchDist = newDist;
		}
	}
	
}
