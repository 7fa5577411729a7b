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
		if (text1Label != null)
		{
			text1Label.text = text1;
		}
		if (text2Label != null)
		{
			text2Label.text = text2;
		}
		if (text3Label != null)
		{
			text3Label.text = text3;
		}
		if (choice1Label != null)
		{
			choice1Label.text = choice1;
		}
		if (choice2Label != null)
		{
			choice2Label.text = choice2;
		}

		choice1action = _choice1action;
		choice2action = _choice2action;
	}

	public void Choice1Action()
	{
		if (choice1action != null)
		{
			choice1action();
		}
		Close();
	}

	public void Choice2Action()
	{
		if (choice2action != null)
		{
			choice2action();
		}
		Close();
	}
}
