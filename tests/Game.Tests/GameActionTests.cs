/*
 * Drives a minimal GameAction subclass through start, finish and terminate to check its reported
 * state, that Release runs once, and which event fires.
 */
using System;
using Xunit;

public class GameActionTests
{
	class StepAction : GameAction
	{
		public int iReleased;
		public void Done() { Finish(); }
		protected override void Release() { iReleased++; }
	}

	[Fact]
	public void FinishReleasesThenNotifiesAndASecondStartAfterRunningThrows()
	{
		StepAction action = new StepAction();
		ActionState stateSeen = ActionState.Created;
		// The handler records actionState at notification time, so the test sees Finished already
		// set when OnFinish runs.
		action.OnFinish += a => stateSeen = a.actionState;
		action.Start();
		Assert.Equal(ActionState.Started, action.actionState);
		// A second Start while still started does not throw; only a Start after finishing does.
		action.Start();
		action.Done();
		Assert.Equal(ActionState.Finished, stateSeen);
		Assert.Equal(1, action.iReleased);
		Assert.Throws<Exception>(() => action.Start());
	}

	[Fact]
	public void TerminateReleasesAndRaisesOnTerminateOnly()
	{
		StepAction action = new StepAction();
		bool bFinished = false;
		GameAction terminated = null;
		action.OnFinish += a => bFinished = true;
		action.OnTerminate += a => terminated = a;
		action.Start();
		action.Terminate();
		Assert.Same(action, terminated);
		Assert.False(bFinished);
		Assert.Equal(ActionState.Terminated, action.actionState);
		Assert.Equal(1, action.iReleased);
	}
}
