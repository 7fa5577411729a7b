/*
 * Extends a runner with a bat: it picks the left- or right-handed rig, keeps the bat model
 * parented to that rig's wrist pivot while batting, and plays the matching idle, swing, bunt and
 * hit-by-pitch animations. Once the batter starts running to a base, Update waits half a second
 * and then drops the bat, handing it to physics. Stop and SetHandedness take the bat back into the
 * hand.
 */
using System;
using UnityEngine;

public class Batter : Runner
{
	private EHandedness handedness;
	
	public BatterData[] batters;
	
	public GameObject batModel;
	public Rigidbody batRigidbody;
	
	private float batDropTimer;
	
	[Serializable]
	public class BatterData
	{
		public GameObject root;
		public Transform batPivot;		
		public Bat bat;
	}
	
	public EHandedness Handedness
	{
		get
		{
			return handedness;
		}
	}
	
	private Bat bat;
	public Bat Bat
	{
		get
		{
			return bat;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();	
		
		batRigidbody = batModel.GetComponent<Rigidbody>();
	}
	
	public override void UpdateAccessories()
	{	
		base.UpdateAccessories();
			
		// Slot 0 holds the bat in the left wrist and slot 1 in the right; TakeBat picks the slot
		// by handedness.
		batters[0].batPivot = ModelInfo.LeftWrist;
		batters[1].batPivot = ModelInfo.RightWrist;
		
		TakeBat();
	}
	
	public override void Init(PlayerData data)
	{
		base.Init(data);
		
		batModel.SetActive(false);
	}
	
	public override void Stop()
	{
		base.Stop();
		
		batDropTimer = 0;
		TakeBat();
	}

	public override void InitPosition(int baseIndex)
	{
		base.InitPosition(baseIndex);
		
		if (baseIndex == 0)
		{
			if (handedness == EHandedness.Left)
			{
				InitPosition(FieldingManager.BatterLeftHandedPosition);
			}
			else
			{
				InitPosition(FieldingManager.BatterRightHandedPosition);
			}
		}
	}

	public void SetHandedness(EHandedness hand)
	{
		handedness = hand;
		
		// The enum value indexes batters directly, so batters needs an entry for every handedness
		// value passed in.
		int index = (int)hand;
		
		for (int i = 0; i < batters.Length; i++)
		{
			batters[i].root.SetActive(false);
		}
		
		batDropTimer = 0f;
		
		batters[index].root.SetActive(true);
 		bat = batters[index].bat;
	 	bat.SetHandedness(hand);

		batRigidbody.isKinematic = true;
		TakeBat();
	 	
		if (handedness == EHandedness.Left)
		{
			if (hatInstance != null)
			{
				// Flips the hat's x scale for left-handers; the else branch restores it.
				hatInstance.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
				
			PlayAnimation("Base.LeftBatIdle");
			ModelInfo.Animator.SetBool("Leftie", true);
		}
		else
		{
			if (hatInstance != null)
			{
				hatInstance.transform.localScale = Vector3.one;
			}
				
			PlayAnimation("Base.RightBatIdle");
			ModelInfo.Animator.SetBool("Leftie", false);
		}
		
		InitBatPosition();
	}
	
	public void InitBatPosition()
	{
		bat.InitPosition();
	}
	
	public void StartBunt()
	{
		bat.InitPosition();
		// InitPosition first marks any swing finished, so Bat.Update leaves the bat at buntAngle
		// instead of animating it.
		bat.StartBunt();
		
		if (handedness == EHandedness.Left)
		{
			PlayAnimation("Base.LeftBunt");
		}
		else
		{
			PlayAnimation("Base.RightBunt");
		}
	}
	
	public void StartSwing()
	{		
		bat.InitPosition();
		bat.StartSwing();
		
		if (handedness == EHandedness.Left)
		{
			PlayAnimation("Base.LeftSwing");
		}
		else
		{
			PlayAnimation("Base.RightSwing");
		}
	}
	
	public void DropBat()
	{
		batModel.transform.parent = null;
		// Unparenting and turning off isKinematic lets physics drop the bat where it is.
		batRigidbody.isKinematic = false;				
	}
	
	public void TakeBat()
	{
		batRigidbody.isKinematic = true;
		
		batModel.transform.parent = batters[(int)handedness].batPivot;
		batModel.transform.localPosition = Vector3.zero;
		batModel.transform.localRotation = Quaternion.identity;
		batModel.transform.localScale = Vector3.one;
		
		batModel.SetActive(true);
	}
	
	public override void Update()
	{	
		base.Update();
		
		if (batDropTimer > 0f)
		{
			batDropTimer -= Time.deltaTime;
			if (batDropTimer <= 0)
			{
				batDropTimer = 0f;
				DropBat();
			}
		}
	 	
	 	if (currentState.state == RunnerState.RunToBaseStraight ||
	 		currentState.state == RunnerState.RunToBaseStraightWithSuperAcceleration ||
	 		currentState.state == RunnerState.RunToBaseWithRounding)
	 	{
	 		// Starts the half-second countdown only once: after DropBat the rigidbody is no longer
	 		// kinematic, so the timer does not restart until TakeBat makes it kinematic again.
	 		if (batDropTimer == 0f && batRigidbody.isKinematic)
	 		{	
				batDropTimer = 0.5f;	
	 		}
	 	}
	}
	
	public void HitByPitch()
	{
		if (handedness == EHandedness.Left)
		{
			CrossfadeAnimation("Base.LeftHitByPitch", 0.2f);
		}
		else
		{
			CrossfadeAnimation("Base.RightHitByPitch", 0.2f);
		}
	}
}
