/*
 * Shows a single line of text; it adds no buttons or callbacks of its own.
 */
using UnityEngine;

public class DialogOk : UIDialog 
{
	public UILabel		textLabel;

	public DialogOk()
	{
	}

	public void			SetText(string text)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}
	}
}
