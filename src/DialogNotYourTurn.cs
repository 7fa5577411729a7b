using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Game status shown when the user's turn is over: the same status lines as the start of an inning,
/// plus the chips and award earned in the inning. A scene object that the HUD fills and activates
/// in place; it is hidden again when the user continues.
/// </summary>
public class DialogNotYourTurn : UIDialog
{
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel text3Label;
	public UILabel text4Label;
	public UILabel textExtraLabel;

	public GameObject chipAward;
	public UILabel chipAwardLabel;
	public GameObject endOfInningAward;
	public UILabel endOfInningAwardLabel;

	private Action dismissAction;

	public void Setup(string text1, string text2, string text3, string text4, string textExtra,
		int iBallReturnChipAward, string strEndOfInningAward, int iAchievementCount,
		Color32 colorText1, Color32 colorText2, Color32 colorText3, Color32 colorText4, Color32 colorTextExtra,
		Action onDismiss)
	{
		SetLabel(text1Label, text1, colorText1);
		SetLabel(text2Label, text2, colorText2);
		SetLabel(text3Label, text3, colorText3);
		SetLabel(text4Label, text4, colorText4);
		SetLabel(textExtraLabel, textExtra, colorTextExtra);

		// The chip line shows only when chips were earned, e.g. "+25".
		if (chipAward != null)
		{
			chipAward.SetActive(iBallReturnChipAward > 0);
		}
		SetText(chipAwardLabel, iBallReturnChipAward > 0 ? "+" + iBallReturnChipAward : string.Empty);

		// The award line names the award, with the achievement count when more than one was reached.
		bool bAward = !string.IsNullOrEmpty(strEndOfInningAward);
		if (endOfInningAward != null)
		{
			endOfInningAward.SetActive(bAward);
		}
		if (endOfInningAwardLabel != null)
		{
			if (!bAward)
			{
				endOfInningAwardLabel.text = string.Empty;
			}
			else if (iAchievementCount > 1)
			{
				endOfInningAwardLabel.text = string.Format(Strings.GetString("{0} (+{1} more)"), Strings.GetString(strEndOfInningAward), iAchievementCount - 1);
			}
			else
			{
				endOfInningAwardLabel.text = Strings.GetString(strEndOfInningAward);
			}
		}

		dismissAction = onDismiss;
	}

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
