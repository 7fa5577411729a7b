using System;
using UnityEngine;

/// <summary>
/// Asks whether the runner tries for an extra base: a title, the play details, the runner's speed,
/// and two choices.
/// </summary>
public class DialogRunnerTryForExtraBase : UIDialog
{
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel text3Label;
	public UILabel choice1Label;
	public UILabel choice2Label;

	private Action choice1action;
	private Action choice2action;

	public void Setup(string text1, string text2, string text3, string choice1, string choice2, Action _choice1action, Action _choice2action)
	{
		SetText(text1Label, text1);
		SetText(text2Label, text2);
		SetText(text3Label, text3);
		SetText(choice1Label, choice1);
		SetText(choice2Label, choice2);

		choice1action = _choice1action;
		choice2action = _choice2action;
	}

	public void Choice1Action()
	{
		Choose(choice1action);
	}

	public void Choice2Action()
	{
		Choose(choice2action);
	}
}
