using System;
using UnityEngine;

/// <summary>
/// Game status shown at the start of each half inning. It is a scene object that the HUD fills and
/// activates in place, so it is hidden again rather than destroyed when the user continues.
/// </summary>
public class DialogStartOfInning : UIDialog
{
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel text3Label;
	public UILabel text4Label;
	public UILabel textExtraLabel;

	private Action dismissAction;

	public void Setup(string text1, string text2, string text3, string text4, string textExtra,
		Color32 colorText1, Color32 colorText2, Color32 colorText3, Color32 colorText4, Color32 colorTextExtra,
		Action onDismiss)
	{
		SetLabel(text1Label, text1, colorText1);
		SetLabel(text2Label, text2, colorText2);
		SetLabel(text3Label, text3, colorText3);
		SetLabel(text4Label, text4, colorText4);
		SetLabel(textExtraLabel, textExtra, colorTextExtra);

		dismissAction = onDismiss;
	}

	/// <summary>
	/// The object is hidden before the callback runs, so the callback may show it again.
	/// </summary>
	public void OKAction()
	{
		gameObject.SetActive(false);

		Action action = dismissAction;
		dismissAction = null;
		if (action != null)
		{
			action();
		}
	}

	private static void SetLabel(UILabel label, string text, Color32 color)
	{
		if (label != null)
		{
			label.text = text;
			label.color = color;
		}
	}
}
