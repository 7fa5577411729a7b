/*
 * Gives game actions a lifecycle: Start moves an action from Created to Started, and it ends
 * through Finish or Terminate. Each of these calls Release before setting its end state and then
 * raises its event. Subclasses override Start, Pause, Resume and Release to add behaviour.
 */
using System;
using UnityEngine;

public enum ActionState
{
    Created, Started, Running, Paused, Finished, Terminated
}

public abstract class GameAction
{
    private ActionState _state = ActionState.Created;

	protected GameAction() { }

    public ActionState actionState
    {
        get { return _state; }
        protected set { _state = value; }
    }

    /// <summary> Called when action is finished normaly.</summary>
    public event Action<GameAction> OnFinish;

    /// <summary> Called when action is terminated manualy.</summary>
    public event Action<GameAction> OnTerminate;

    public virtual void Start()
    {
        // Relies on enum order: Running, Paused, Finished and Terminated reject a start, while
        // Created and Started pass.
        if (_state >= ActionState.Running)
        {
            throw new Exception(string.Format("Action '{0}' has been yet started.",
                                              GetType().Name));
        }

        _state = ActionState.Started;
    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }

    public virtual void Terminate()
    {
        Release();
        _state = ActionState.Terminated;

        if (OnTerminate != null)
            OnTerminate(this);
    }

    protected void Finish(GameAction action)
    {
        Release();
        _state = ActionState.Finished;

        if (OnFinish != null)
            OnFinish(this);
    }

    // Default finish version
    protected void Finish()
    {
        Finish(null);
    }

    protected virtual void Release()
    {
    }
}
