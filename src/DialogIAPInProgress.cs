using UnityEngine;

/// <summary>
/// Blocking popup shown while a store purchase is in progress; the network popups manager closes it
/// when the purchase ends.
/// </summary>
public class DialogIAPInProgress : UIDialog
{
	public UILabel textLabel;

	public void Setup(string text)
	{
		SetText(textLabel, text);
	}
}
