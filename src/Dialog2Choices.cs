/*
 * Shows a message with two labelled buttons and runs the callback stored for the pressed one
 * before dismissing the dialog; Setup must be called first so the callbacks are in place.
 */
using UnityEngine;
using System;

public class Dialog2Choices : UIDialog
{
	public UILabel textLabel;
	public UILabel choice1Label;
	public UILabel choice2Label;

	private Action choice1action = null;
	private Action choice2action = null;

	public void Setup(string text, string choice1, string choice2, Action _choice1action, Action _choice2action)
	{
		if( textLabel != null )
		{
			textLabel.text = text;
		}

		if(choice1Label != null)
		{
			choice1Label.text = choice1;
		}

		if(choice2Label != null)
		{
			choice2Label.text = choice2;
		}

		choice1action = _choice1action;
		choice2action = _choice2action;	
	}
	
	/// <summary>
	/// A null callback still dismisses. The controller is tested as a Unity object, so a destroyed
	/// one counts as absent.
	/// </summary>
	public void Choice1Action()
	{
		if(choice1action != null)
		{
			choice1action();
		}
		
		if( controller)
		{
			controller.Dismiss();
		}
	}
	
	public void Choice2Action()
	{
		if(choice2action != null)
		{
			choice2action();
		}
		
		if( controller)
		{
			controller.Dismiss();
		}
	}
}
