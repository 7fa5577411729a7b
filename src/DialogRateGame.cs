using System;
using UnityEngine;

/// <summary>
/// Asks the user to rate the game: rate now, ask later, or never ask again.
/// </summary>
public class DialogRateGame : UIDialog
{
	private Action rateAction;
	private Action laterAction;
	private Action neverAskAction;

	public void Set(Action _rateAction, Action _laterAction, Action _neverAskAction)
	{
		rateAction = _rateAction;
		laterAction = _laterAction;
		neverAskAction = _neverAskAction;
	}

	public void RateAction()
	{
		Choose(rateAction);
	}

	public void LaterAction()
	{
		Choose(laterAction);
	}

	public void NeverAskAction()
	{
		Choose(neverAskAction);
	}
}
