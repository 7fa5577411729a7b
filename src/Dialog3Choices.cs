/*
 * Three-button choice dialog. Setup writes the message and button texts to whichever labels are
 * assigned and stores one callback per button, and each ChoiceNAction runs its callback, if any,
 * and then dismisses through the controller.
 */
using UnityEngine;
using System;

public class Dialog3Choices : UIDialog
{
	public UILabel textLabel;
	public UILabel choice1Label;
	public UILabel choice2Label;
    public UILabel choice3Label;
	
	private Action choice1action = null;
	private Action choice2action = null;
    private Action choice3action = null;
	
	public void Setup(string text, string choice1, string choice2, string choice3, Action _choice1action, Action _choice2action, Action _choice3action)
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

        if(choice3Label != null)
        {
            choice3Label.text = choice3;
        }
		
		choice1action = _choice1action;
		choice2action = _choice2action;	
        choice3action = _choice3action;
	}
	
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
	
	/// <summary>
	/// The callback runs before Dismiss, so it still executes while the dialog is open and even
	/// when no controller is attached.
	/// </summary>
	public void Choice3Action()
	{
		if(choice3action != null)
		{
			choice3action();
		}
		
		if( controller)
		{
			controller.Dismiss();
		}
	}
}
