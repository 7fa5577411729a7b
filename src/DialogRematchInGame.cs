using System;
using UnityEngine;

/// <summary>
/// End-of-game offer of a rematch, with the caller's text and two choices.
/// </summary>
public class DialogRematchInGame : UIDialog
{
	public UILabel textLabel;
	public UILabel choice1Label;
	public UILabel choice2Label;

	private Action choice1action;
	private Action choice2action;

	public void Setup(string text, string choice1, string choice2, Action _choice1action, Action _choice2action)
	{
		SetText(textLabel, text);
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
