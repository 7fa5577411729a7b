using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs its steps one after another: each step starts when the one before it finishes, on
/// whatever frame that happens. A step that terminates stops the sequence, and the sequence then
/// terminates itself, so its OnTerminate handlers hear about the failure. The later steps never
/// start.
/// </summary>
public class ActionSequence : GameAction
{
	private List<GameAction> _actions = new List<GameAction>();
	private int _current = -1;

	public void Add(GameAction action)
	{
		_actions.Add(action);
	}

	public override void Start()
	{
		base.Start();
		actionState = ActionState.Running;
		_current = -1;
		StartNext();
	}

	private void StartNext()
	{
		_current++;
		if (_current >= _actions.Count)
		{
			Finish();
			return;
		}

		GameAction action = _actions[_current];
		action.OnFinish += OnStepFinish;
		action.OnTerminate += OnStepTerminate;
		action.Start();
	}

	// A step may report more than once; only its first report moves the sequence.
	private void OnStepFinish(GameAction action)
	{
		action.OnFinish -= OnStepFinish;
		action.OnTerminate -= OnStepTerminate;
		if (actionState == ActionState.Running)
			StartNext();
	}

	private void OnStepTerminate(GameAction action)
	{
		action.OnFinish -= OnStepFinish;
		action.OnTerminate -= OnStepTerminate;
		if (actionState == ActionState.Running)
			Terminate();
	}
}

/// <summary>
/// Calls the function; true finishes the step, false terminates it.
/// </summary>
public class ActionTrigger : GameAction
{
	private Func<bool> _trigger;

	public ActionTrigger(Func<bool> trigger)
	{
		_trigger = trigger;
	}

	public override void Start()
	{
		base.Start();
		if (_trigger())
			Finish();
		else
			Terminate();
	}
}

/// <summary>
/// Calls the callback with the parameter given at construction, then finishes.
/// </summary>
public class ActionTriggerWithParam : GameAction
{
	private Action<object> _trigger;
	private object _param;

	public ActionTriggerWithParam(Action<object> trigger, object param)
	{
		_trigger = trigger;
		_param = param;
	}

	public override void Start()
	{
		base.Start();
		_trigger(_param);
		Finish();
	}
}

/// <summary>
/// Calls the callback, then finishes.
/// </summary>
public class ActionCall : GameAction
{
	private Action _call;

	public ActionCall(Action call)
	{
		_call = call;
	}

	public override void Start()
	{
		base.Start();
		_call();
		Finish();
	}
}

/// <summary>
/// Finishes on the next frame, so the steps after it run outside the caller's call.
/// </summary>
public class ActionWait1Frame : GameAction
{
	public override void Start()
	{
		base.Start();
		actionState = ActionState.Running;
		AppManager.Instance.StartCoroutine(WaitOneFrame());
	}

	private IEnumerator WaitOneFrame()
	{
		yield return null;
		Finish();
	}
}
