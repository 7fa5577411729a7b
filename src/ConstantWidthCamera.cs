/*
 * Sets an orthographic camera's size from its pixel aspect ratio so the visible width is fixed at
 * 640 world units, logs the screen and camera pixel sizes before and after the change, and
 * outlines the view with a red gizmo in the Scene view, also while in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstantWidthCamera : MonoBehaviour {
	private float androidConst = 546.1334f;
	// Use this for initialization
	void Awake () {
		
		ADebug.Log("XYZ --> screen height: " + Screen.height);
		ADebug.Log("XYZ --> screen width: " + Screen.width);
		ADebug.Log("XYZ --> pixel height: " + camera.pixelHeight);
		ADebug.Log("XYZ --> pixel width: " + camera.pixelWidth);
		
		// Orthographic size is half the visible height, so half the width comes out as 320: a
		// 640x960 view gives 320 * 1.5 = 480, and the full width is 2 * 480 * (640 / 960) = 640.
		camera.orthographicSize = 320 * (camera.pixelHeight / camera.pixelWidth);
		
		ADebug.Log("XYZ --> *********************************************************");
		
		ADebug.Log("XYZ --> screen height: " + Screen.height);
		ADebug.Log("XYZ --> screen width: " + Screen.width);
		ADebug.Log("XYZ --> pixel height: " + camera.pixelHeight);
		ADebug.Log("XYZ --> pixel width: " + camera.pixelWidth);
	}
	
	
	void OnDrawGizmos()
	{
		if (camera != null)
		{
			Vector3 wireCubeSize = new Vector3(camera.pixelWidth, camera.pixelWidth * (camera.pixelHeight / camera.pixelWidth), 1);
			// Doubled because DrawWireCube takes the full extents, centered on the camera
			// position.
			wireCubeSize *= 2;
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(transform.position, wireCubeSize);
			
		}
	}
}
