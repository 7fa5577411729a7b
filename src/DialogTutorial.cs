/*
 * Shows a tutorial popup, copying the given title and body text into whichever labels are
 * assigned.
 */
using UnityEngine;
							
public class DialogTutorial : UIDialog
{	
	public	UILabel	textLabel;
	public	UILabel	titleLabel;
	
	public void SetText(string title, string text)
	{
		if( titleLabel != null )
		{
			titleLabel.text = title;
		}
		if( textLabel != null )
		{
			textLabel.text = text;
		}
	}
}
