/*
 * Drives a baserunner from a first-in, first-out queue of movement, delay, facing and flag tasks.
 * Callers append tasks with the Queue methods. On each Update the runner checks whether the
 * current task is finished; if so, AdvanceTasksQueue pops the next task and OnNewState starts it,
 * mostly through RunTo, SetFacing or animation calls inherited from Player. Tasks that take no
 * base inherit the target of the last queued task, so a chain such as run, delay, stop stays tied
 * to one base. Finished runs and dives record lastBaseTouched and mark
 * FieldingManager.currentManOnBase for that base.
 */
using UnityEngine;
using System.Collections.Generic;

public class Runner : Player
{
	/// <summary>
	/// One queued task. speed also acts as a mode flag, because OnNewState compares it to exactly
	/// 35 to choose the fast accelerations. duration is a time in seconds for DelayTime and a
	/// zero/non-zero instant flag for FaceRunningDirection.
	/// </summary>
	protected class StateInfo
	{
		public Runner.RunnerState state;
		public float speed;
		public int targetBase;
		public float duration;
		public bool slide;
		public bool stopOnTarget;

		public StateInfo(Runner.RunnerState state, float speed, int targetBase, float duration, bool slide = false, bool stopOnTarget = false)
		{
			this.state = state;
			this.speed = speed;
			this.targetBase = targetBase;
			this.duration = duration;
			this.slide = slide;
			this.stopOnTarget = stopOnTarget;
		}
	}
	
	/// <summary>
	/// Any kind not handled in IsCurrentTaskFinished counts as finished on its first check, so
	/// facing and flag tasks last a single Update.
	/// </summary>
	public enum RunnerState
	{
		Idle,
		RunToBaseStraight,
		RunToBaseStraightWithSuperAcceleration,
		RunToBaseWithRounding,
		DelayUntilBallCaught,
		DelayUntilBallDropsIn,
		DelayTime,
		GoHalfwayToBase,
		GoALittleBitTowardBase,
		ImmediateStop,
		GradualStop,
		ReturnToBench,
		ReadyToTagUpFromBase,
		RemoveImportantFlag,
		SetImportantFlag,
		FaceBall,
		FaceRunningDirection,
		FaceHomePlate,
		FaceFirstBase,
		FacePitchingRubber,
		DelayUntilSwingEnd,
		RunToBaseStraightWithAlmostSuperAcceleration,
		DiveIntoBase,
		Celebrate
	}
	
	/// <summary>
	/// Base given to Init and InitPosition; SetIdle uses it as the idle state's target base.
	/// </summary>
	protected int currentBase;
	/// <summary>
	/// Last base reached by a completed run or dive. A value of 0 makes OnNewState use the
	/// leaving-home acceleration of 45.
	/// </summary>
	public int lastBaseTouched;
	/// <summary>
	/// Pending tasks, oldest first. The running task lives in currentState and is not in this list.
	/// </summary>
	private List<Runner.StateInfo> statesQueue = new List<Runner.StateInfo>();
	/// <summary>
	/// Time.time at which the current DelayTime task began, set in OnNewState.
	/// </summary>
	private float delayStartTime;
	/// <summary>
	/// Static, so every runner shares them; this class only reads them, to release the
	/// DelayUntilBallCaught and DelayUntilBallDropsIn tasks.
	/// </summary>
	public static bool bBallCaught = false;
	public static bool bBallDroppedIn = false;
	/// <summary>
	/// Index of the BaseRunningTrajectory point the runner is heading for during a rounding run.
	/// </summary>
	protected int baseRunningCurvePosLast;
	protected float baseRunningAccel;
	protected Runner.StateInfo currentState;
	/// <summary>
	/// Keeps the slide or dive animation from restarting every frame; only Init and InitPosition
	/// set it back to false.
	/// </summary>
	protected bool slideStarted;
	/// <summary>
	/// Set by Init, InitPosition and SetImportantFlag tasks; cleared by RemoveImportantFlag tasks
	/// and whenever the queue runs dry.
	/// </summary>
	protected bool isImportant;
	
	public bool IsImportant
	{
		get
		{
			return this.isImportant;
		}
	}
	
	public void QueueBatterRunToBaseALittleSlowerThanNormal()
	{
		// Runs to base 1 at MEDIUM_SPEED. OnNewState picks the acceleration by comparing speed
		// with 35, and a run from home plate uses 45 regardless.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseStraight, MEDIUM_SPEED, 1, 0f, false, false));
	}
	
	public void QueueRunToBase(int targetBase, bool bFast, bool bSlide = false, bool bStopOnTarget = true)
	{
		// A slide always ends on the base, so it forces stopOnTarget. Every run-to-base Queue
		// method keeps this rule.
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		// 35 is the fast speed and 17 the slow one; OnNewState keys its acceleration on this exact
		// 35.
		if (bFast == true)
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseStraight, 35f, targetBase, 0f, bSlide, bStopOnTarget));
		} 
		else
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseStraight, 17f, targetBase, 0f, bSlide, bStopOnTarget));
		}
	}
	
	public void QueueRunToBaseWithSuperAcceleration(int targetBase, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		// Always fast. The state, not the speed, is what makes OnNewState choose acceleration 35
		// instead of the normal fast value.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseStraightWithSuperAcceleration, 35f, targetBase, 0f, bSlide, bStopOnTarget));
	}

	public void QueueRunToBaseWithAlmostSuperAcceleration(int targetBase, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		// Same as the super variant, except that OnNewState gives it acceleration 22.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration, 35f, targetBase, 0f, bSlide, bStopOnTarget));
	}
	
	public void QueueRunToBaseWithRounding(int targetBase, bool bFast, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		if (bFast == true)
		{
			// Follows the curved BaseRunningTrajectory points for the target base instead of a
			// straight line; Update steps through them.
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseWithRounding, 35f, targetBase, 0f, bSlide, bStopOnTarget));
		} 
		else
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RunToBaseWithRounding, 17f, targetBase, 0f, bSlide, bStopOnTarget));
		}
	}
	
	public void QueueGetReadyToTagUpFromBase(int targetBase, bool bFast)
	{
		if (bFast == true)
		{
			// Moves to the target base like a straight run, and IsCurrentTaskFinished records the
			// base on arrival in the same way.
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.ReadyToTagUpFromBase, 35f, targetBase, 0f, false, false));
		} 
		else
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.ReadyToTagUpFromBase, 17f, targetBase, 0f, false, false));
		}
	}

	public void QueueDelay(float duration)
	{
		// GetLastTargetBase keeps the chain's base. For example, after QueueRunToBase(2, true),
		// this delay's target is 2.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.DelayTime, 0f, GetLastTargetBase(), duration, false, false));
	}

	public void QueueDelayUntilBallCaught()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.DelayUntilBallCaught, 0f, GetLastTargetBase(), 0f, false, false));
	}

	public void QueueDelayUntilBallDropsIn()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.DelayUntilBallDropsIn, 0f, GetLastTargetBase(), 0f, false, false));
	}

	public void QueueGradualStop()
	{
		// The new GradualStop is not in the case list, so the backward scan skips it and clears
		// stopOnTarget on the nearest earlier queued movement task. Only that one task changes. A
		// run already in currentState is untouched, because it is not in the queue.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.GradualStop, 0f, GetLastTargetBase(), 0f, false, false));
		
		for(int taskIndex = statesQueue.Count-1; taskIndex >= 0; taskIndex--)
		{
			switch (statesQueue[taskIndex].state)
			{
			case Runner.RunnerState.RunToBaseStraight:
			case Runner.RunnerState.RunToBaseStraightWithSuperAcceleration:
			case Runner.RunnerState.RunToBaseWithRounding:
			case Runner.RunnerState.GoHalfwayToBase:
			case Runner.RunnerState.GoALittleBitTowardBase:
			case Runner.RunnerState.ReturnToBench:
			case Runner.RunnerState.ReadyToTagUpFromBase:
			case Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
				statesQueue[taskIndex].stopOnTarget = false;
				return;
			}
		}
	}
	
	public void QueueImmediateStop()
	{
		// Mirrors QueueGradualStop, but sets stopOnTarget on the nearest earlier queued movement
		// task.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.ImmediateStop, 0f, GetLastTargetBase(), 0f, false, false));
		
		for(int taskIndex = statesQueue.Count-1; taskIndex >= 0; taskIndex--)
		{
			switch (statesQueue[taskIndex].state)
			{
			case Runner.RunnerState.RunToBaseStraight:
			case Runner.RunnerState.RunToBaseStraightWithSuperAcceleration:
			case Runner.RunnerState.RunToBaseWithRounding:
			case Runner.RunnerState.GoHalfwayToBase:
			case Runner.RunnerState.GoALittleBitTowardBase:
			case Runner.RunnerState.ReturnToBench:
			case Runner.RunnerState.ReadyToTagUpFromBase:
			case Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
				statesQueue[taskIndex].stopOnTarget = true;
				return;
			}
		}
	}

	public void QueueReturnToBench()
	{
		// The stored 17 is unused: OnNewState runs to the bench at JOG_SPEED and JOG_ACCEL.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.ReturnToBench, 17f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueGoHalfwayToBase(int targetBase, bool bFast)
	{
		if (bFast == true)
		{
			// The target is the midpoint between targetBase and the base before it. OnNewState
			// always runs there with stopping on.
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.GoHalfwayToBase, 35f, targetBase, 0f, false, false));
		} 
		else
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.GoHalfwayToBase, 17f, targetBase, 0f, false, false));
		}
	}
	
	public void QueueGoALittleBitTowardBase(int targetBase, bool bFast)
	{
		if (bFast == true)
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.GoALittleBitTowardBase, 35f, targetBase, 0f, false, false));
		} 
		else
		{
			statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.GoALittleBitTowardBase, 17f, targetBase, 0f, false, false));
		}
		
		// The list omits GoALittleBitTowardBase, so the new task is skipped and the previous
		// queued movement task, if there is one, is told not to stop at its target.
		for(int taskIndex = statesQueue.Count-1; taskIndex >= 0; taskIndex--)
		{
			switch (statesQueue[taskIndex].state)
			{
			case Runner.RunnerState.RunToBaseStraight:
			case Runner.RunnerState.RunToBaseStraightWithSuperAcceleration:
			case Runner.RunnerState.RunToBaseWithRounding:
			case Runner.RunnerState.GoHalfwayToBase:
			case Runner.RunnerState.ReturnToBench:
			case Runner.RunnerState.ReadyToTagUpFromBase:
			case Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
				statesQueue[taskIndex].stopOnTarget = false;
				return;
			}
		}
	}

	
	/// <summary>
	/// Flag tasks take effect in OnNewState when reached and finish at once. A queue that later
	/// runs dry clears the flag again.
	/// </summary>
	public void QueueRemoveImportantFlag()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.RemoveImportantFlag, 0f, GetLastTargetBase(), 0f, false, false));
	}

	public void QueueSetImportantFlag()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.SetImportantFlag, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueFaceBall()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.FaceBall, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	/// <summary>
	/// Here duration is only a flag: 0 turns instantly, anything else turns over 0.2. The task
	/// itself finishes on its first check.
	/// </summary>
	public void QueueFaceRunningDirection(bool instant = false)
	{
		float duration = 1f;
		if (instant)
		{
			duration = 0f;
		}

		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.FaceRunningDirection, 0f, GetLastTargetBase(), duration, false, false));
	}
	
	public void QueueFaceHomePlate()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.FaceHomePlate, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueFaceFirstBase()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.FaceFirstBase, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueFacePitchingRubber()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.FacePitchingRubber, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueDelayUntilSwingEnd()
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.DelayUntilSwingEnd, 0f, GetLastTargetBase(), 0f, false, false));
	}
	
	public void QueueDiveIntoBase(int iBase)
	{
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.DiveIntoBase, 35f, iBase, 0f, false, false));
	}
	
	public void QueueCelebrate()
	{
		// The stored base 0 is not used; the task ends once the animation is back at Base.Idle.
		statesQueue.Add(new Runner.StateInfo(Runner.RunnerState.Celebrate, 0.0f, 0, 0f, false, false));
	}
	
	/// <summary>
	/// Drops all pending tasks and stops with StopRunning(false). The idle target is currentBase,
	/// so later GetLastTargetBase calls return it.
	/// </summary>
	public void SetIdle()
	{
		statesQueue.Clear();
		StopRunning(false);
		currentState = new Runner.StateInfo(Runner.RunnerState.Idle, 0f, currentBase, 0f, false, false);
	}
	
	public override void Init(PlayerData data)
	{
		// Starts idle at base 0 and marked important. With an empty queue the first Update
		// advances out of Idle, which calls SetIdle and clears isImportant.
		base.Init(data);

		// Normal state
		this.currentState = new Runner.StateInfo(Runner.RunnerState.Idle, 0f, 0, 0f, false, false);
		this.currentBase = 0;

		// Runner state
		this.lastBaseTouched = 0;
		this.isImportant = true;
		
		// Baserunner state
		this.slideStarted = false;
	}
	
	public virtual void InitPosition(int baseIndex)
	{
		this.currentBase = baseIndex;
		// Places the runner at FieldingManager.LeadingPositions for this base before going idle.
		base.InitPosition(FieldingManager.LeadingPositions[baseIndex]);
		this.SetIdle();
		
		// Runner state
		this.isImportant = true;
		this.lastBaseTouched = baseIndex;
		
		// Baserunner state
		this.slideStarted = false;
	}
	
	public override void Update()
	{
		base.Update();
		
		// Per-frame work for tasks that need more than the single setup made in OnNewState.
		switch (this.currentState.state)
		{
		case Runner.RunnerState.RunToBaseWithRounding:
			{
				Vector3 v = FieldingManager.BaseRunningTrajectory[this.baseRunningCurvePosLast];
				// Each time the previous leg finishes, step to the next trajectory point until
				// reaching the target base's end index. For example, with start 10 and end 13 the
				// legs go to 10, 11, 12 and 13, and stopping is requested only on the leg to 13,
				// and only if stopOnTarget is set.
				if (currentRunningTaskFinished && this.baseRunningCurvePosLast < FieldingManager.Base_Running_End_Index[this.currentState.targetBase])
				{
					this.baseRunningCurvePosLast++;
					bool bStop = this.baseRunningCurvePosLast == FieldingManager.Base_Running_End_Index[this.currentState.targetBase] && this.currentState.stopOnTarget;
					this.RunTo(FieldingManager.BaseRunningTrajectory[this.baseRunningCurvePosLast], this.currentState.speed, Player.MAX_ACCEL_FEET_PER_SECOND_FAST, 0f, bStop, false);
					if (bStop && this.currentState.slide)
					{
						// A sliding last leg gets deceleration rate 80, as straight slides do in
						// OnNewState.
						this.SetDecelerationRate(80f);
					}
				}
				break;
			}
		case Runner.RunnerState.DiveIntoBase:
			{
				// 225 is 15 squared, so the dive animation starts once, within 15 units of the
				// target base.
				if ((this.cachedTransform.position - FieldingManager.RunnerBasePositions[this.currentState.targetBase]).sqrMagnitude < 225f && !this.slideStarted)
				{
					this.PlayAnimation("Base.DiveDive");
					this.slideStarted = true;
				}
				break;
			}
		}
		
		// Applies to any task with slide set. 289 is 17 squared, so the slide begins within 17
		// units of the target base.
		if (this.currentState.slide && (this.cachedTransform.position - FieldingManager.RunnerBasePositions[this.currentState.targetBase]).sqrMagnitude < 289f && !this.slideStarted)
		{
			this.PlayAnimation("Base.Slide");
			this.slideStarted = true;
		}
		
		// Runs after the movement work above in the same frame. An idle runner with an empty queue
		// also reaches AdvanceTasksQueue here every frame.
		if (this.IsCurrentTaskFinished())
		{
			AdvanceTasksQueue();
		}
	}
	
	/// <summary>
	/// Reports whether currentState is done. When a base run or dive finishes, it also sets
	/// lastBaseTouched and currentManOnBase on every call that returns true.
	/// </summary>
	private bool IsCurrentTaskFinished()
	{
		switch (this.currentState.state)
		{
		case Runner.RunnerState.DelayTime:
			// Uses delayStartTime from OnNewState and ends strictly after duration seconds.
			return Time.time > this.delayStartTime + this.currentState.duration;
		case Runner.RunnerState.DelayUntilBallCaught:
			return bBallCaught;
		case Runner.RunnerState.DelayUntilBallDropsIn:
			return bBallDroppedIn;
		case Runner.RunnerState.RunToBaseStraight:
		case Runner.RunnerState.RunToBaseStraightWithSuperAcceleration:
		case Runner.RunnerState.RunToBaseWithRounding:
		case Runner.RunnerState.ReadyToTagUpFromBase:
		case Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
		{
			Vector3 a = FieldingManager.RunnerBasePositions[this.currentState.targetBase];
				
			if (!this.currentState.slide)
			{
				if (this.currentRunningTaskFinished)
				{
					this.lastBaseTouched = this.currentState.targetBase;
					FieldingManager.currentManOnBase[this.currentState.targetBase] = true;
					return true;
				}
				return false;
				
			}
			else
			{
				// A sliding run also waits for the animation to return to Base.Idle before the
				// base counts as reached.
				if (this.currentRunningTaskFinished && this.currentAnimationId == Animator.StringToHash("Base.Idle"))
				{
					FieldingManager.currentManOnBase[this.currentState.targetBase] = true;
					this.lastBaseTouched = this.currentState.targetBase;
					return true;
				}
				return false;
			}
		}
		case Runner.RunnerState.GoHalfwayToBase:
		{
			Vector3 a;
			if (this.currentState.targetBase == 0)
			{
				a = (FieldingManager.RunnerBasePositions[4] + FieldingManager.RunnerBasePositions[3]) * 0.5f;
			} 
			else
			{
				a = (FieldingManager.RunnerBasePositions[this.currentState.targetBase] + FieldingManager.RunnerBasePositions[this.currentState.targetBase-1]) * 0.5f;
			}

			if (this.currentRunningTaskFinished)
			{
				return true;
			}
			return false;
		}
		case Runner.RunnerState.GoALittleBitTowardBase:
		{
			Vector3 a = FieldingManager.ALittleBitTowardBase[this.currentState.targetBase];

			if (this.currentRunningTaskFinished)
			{
				return true;
			}
			return false;
		}
		case Runner.RunnerState.ImmediateStop:
		case Runner.RunnerState.GradualStop:
			// Finishes only when the speed is exactly 0.
			return this.currentSpeed == 0f;
		case Runner.RunnerState.ReturnToBench:
			if (this.currentRunningTaskFinished)
			{
				return true;
			}
			return false;
		case Runner.RunnerState.DelayUntilSwingEnd:
			// Ends as soon as neither swing animation is playing, including when none was playing
			// to begin with.
			return this.currentAnimationId != Animator.StringToHash("Base.RightSwing") && this.currentAnimationId != Animator.StringToHash("Base.LeftSwing");
		case Runner.RunnerState.DiveIntoBase:
		{
			if (this.currentRunningTaskFinished)
			{
				this.lastBaseTouched = this.currentState.targetBase;
				FieldingManager.currentManOnBase[this.currentState.targetBase] = true;
				return true;
			}
			return false;
		}
		case Runner.RunnerState.Celebrate:
			return this.currentAnimationId == Animator.StringToHash("Base.Idle");
		}
		// Idle, facing and flag tasks fall through to true and finish on their first check, so
		// Idle polls the queue every frame.
		return true;
	}
	
	/// <summary>
	/// Pops the oldest task. With nothing left, it re-enters Idle and clears isImportant.
	/// OnNewState runs in both cases and does nothing for Idle.
	/// </summary>
	private void AdvanceTasksQueue()
	{
		if (this.statesQueue.Count > 0)
		{
			this.currentState = this.statesQueue[0];
			this.statesQueue.RemoveAt(0);
		}
		else
		{
			this.SetIdle();
			this.isImportant = false;
		}
		this.OnNewState();
	}
	
	/// <summary>
	/// Starts the task that has just become current. Tasks whose work happens in Update or in the
	/// finish check only need their setup here.
	/// </summary>
	private void OnNewState()
	{
		float speed;
		switch (this.currentState.state)
		{
		case Runner.RunnerState.DelayTime:
			this.delayStartTime = Time.time;
			break;
		case Runner.RunnerState.RunToBaseStraight:
		case Runner.RunnerState.RunToBaseStraightWithSuperAcceleration:
		case Runner.RunnerState.ReadyToTagUpFromBase:
		case Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
		{
			float acceleration;
			// For example, a fast 35 run uses MAX_ACCEL_FEET_PER_SECOND_FAST, the super variant
			// uses 35 and the almost-super variant uses 22. A 17 run uses 12, and any run with
			// lastBaseTouched 0 uses 45.
			if (this.currentState.speed == 35f) // Could be walking speed (17f)
			{
				if (this.currentState.state == Runner.RunnerState.RunToBaseStraightWithSuperAcceleration)
				{
					acceleration = 35f;
				}
				else if (this.currentState.state == Runner.RunnerState.RunToBaseStraightWithAlmostSuperAcceleration)
				{
					acceleration = 22f;
				}
				else
				{
					acceleration = Player.MAX_ACCEL_FEET_PER_SECOND_FAST;
				}
			}
			else
			{
				acceleration = 12f; // Walking speed
			}

			if (this.lastBaseTouched == 0)
			{
				acceleration = 45f; // Leaving homeplate
			}

			// stopOnTarget is passed through to RunTo; sliding runs also get deceleration rate 80.
			this.RunTo(FieldingManager.RunnerBasePositions[this.currentState.targetBase], this.currentState.speed, acceleration, 0f, this.currentState.stopOnTarget, false);
			if (this.currentState.slide)
			{
				this.SetDecelerationRate(80f);
			}
			return;
		}
		case Runner.RunnerState.RunToBaseWithRounding:
		{
			// The local speed holds an acceleration: MAX_ACCEL_FEET_PER_SECOND_FAST for a fast
			// run, 12 otherwise, and 45 from home. The actual speed comes from currentState.speed.
			if (this.currentState.speed == 35f)
			{
				speed = Player.MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				speed = 12f;
			}
			// Begins at this base's start index in the curve; Update then walks the points up to
			// the end index.
			this.baseRunningCurvePosLast = FieldingManager.Base_Running_Start_Index[this.currentState.targetBase];

			if (this.lastBaseTouched == 0)
			{
				speed = 45f; // Leaving homeplate
			}

			// The first leg never stops; only the final leg issued in Update can.
			this.RunTo(FieldingManager.BaseRunningTrajectory[this.baseRunningCurvePosLast], this.currentState.speed, speed, 0f, false, false);
			break;
		}
		case Runner.RunnerState.GoHalfwayToBase:
		{
			Vector3 target;
			float acceleration;
			// Base 0 has no previous index, so its halfway point uses RunnerBasePositions 4 and 3
			// instead.
			if (this.currentState.targetBase == 0)
			{
				target = (FieldingManager.RunnerBasePositions[4] + FieldingManager.RunnerBasePositions[3]) * 0.5f;
			}
			else
			{
				target = (FieldingManager.RunnerBasePositions[this.currentState.targetBase] + FieldingManager.RunnerBasePositions[this.currentState.targetBase - 1]) * 0.5f;
			}
			
			// Any stored speed other than 35 is treated as slow, with speed 17 and acceleration
			// 12.
			if (this.currentState.speed == 35f)
			{
				speed = 35f;
				acceleration = Player.MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				speed = 17f;
				acceleration = 12f;
			}
			this.RunTo(target, speed, acceleration, 0f, true, false);
			break;
		}
		case Runner.RunnerState.GoALittleBitTowardBase:
		{
			Vector3 target = FieldingManager.ALittleBitTowardBase[this.currentState.targetBase];
			float acceleration;
			if (this.currentState.speed == 35f)
			{
				speed = 35f;
				acceleration = Player.MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				speed = 17f;
				acceleration = 12f;
			}
			this.RunTo(target, speed, acceleration, 0f, true, false);
			break;
		}
		case Runner.RunnerState.DelayUntilBallCaught:
		case Runner.RunnerState.DelayUntilBallDropsIn:
			this.StopRunning(true);
			break;
		case Runner.RunnerState.GradualStop:
			// Re-targets a point 100 units straight ahead at the current speed and acceleration,
			// without stopping at it, then starts the gradual stop. The finish check waits for the
			// speed to reach 0.
			this.RunTo(this.cachedTransform.position + this.currentDirection * 100f, this.currentSpeed, this.currentAccel, 0f, false, false);
			this.StopRunningGradual();
			break;
		case Runner.RunnerState.ImmediateStop:
			this.StopRunning(true);
			break;
		case Runner.RunnerState.ReturnToBench:
			this.RunTo(FieldingManager.v3BattingTeamBenchLocation, JOG_SPEED, JOG_ACCEL, 0f, true, false);
			break;
		case Runner.RunnerState.RemoveImportantFlag:
			this.isImportant = false;
			break;
		case Runner.RunnerState.SetImportantFlag:
			this.isImportant = true;
			break;
		case Runner.RunnerState.FaceBall:
			this.SetFacing(Player.FacingState.FaceBall, 0.2f);
			break;
		case Runner.RunnerState.FaceRunningDirection:
			// Instant when the queued duration is 0.
			if (this.currentState.duration == 0f)
				this.SetFacing(Player.FacingState.FaceRunDirection, 0f);
			else
				this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
			break;
		case Runner.RunnerState.FaceHomePlate:
			this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
			break;
		case Runner.RunnerState.FaceFirstBase:
			this.SetFacing(Player.FacingState.FaceFirstBase, 0.2f);
			break;
		case Runner.RunnerState.FacePitchingRubber:
			this.SetFacing(Player.FacingState.FacePitchingRubber, 0.2f);
			break;
		case Runner.RunnerState.DiveIntoBase:
			// Dives at speed 35 with acceleration 45, not stopping at the base; Update starts the
			// dive animation within 15 units.
			this.RunTo(FieldingManager.RunnerBasePositions[this.currentState.targetBase], 35f, 45f, 0f, false, true);
			this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
			break;
		case Runner.RunnerState.Celebrate:
			this.CrossfadeAnimation("Base.SafeCelebration", 0.2f);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns the target of the newest queued task, or of the current task when the queue is
	/// empty.
	/// </summary>
	private int GetLastTargetBase()
	{
		if (this.statesQueue.Count > 0)
		{
			return this.statesQueue[this.statesQueue.Count - 1].targetBase;
		}
		return this.currentState.targetBase;
	}
}
