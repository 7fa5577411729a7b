using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component holds no state and does nothing each frame.
/// </summary>
public class Coach : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
