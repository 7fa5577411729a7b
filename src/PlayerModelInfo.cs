/*
 * Holds references, mostly set in the inspector, to a player model's Animator, hat, mirror and
 * wrist transforms and its owning Player; BallCarryingPoint is NonSerialized, so code must assign
 * it.
 */
using UnityEngine;
using Utilities;

public class PlayerModelInfo : MonoBehaviour
{
    public Animator Animator;
    public Transform HatAttachPoint;
    public Transform MirrorTransform;
	public Transform LeftWrist;
	public Transform RightWrist;
	
	[System.NonSerialized]
	public Transform BallCarryingPoint;
	
	public Player Parent;

    private void ThrowPitch() { }
    private void DropBat() { }
}
