/*
 * Holds one inspector-assigned Ball reference on a scene object.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour {
	
	public Ball ball;
}
