using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Game status shown when the user's turn is over: the same status lines as the start of an inning,
/// plus the chips and award earned in the inning. A scene object that the HUD fills and activates
/// in place; it is hidden again when the user continues.
/// </summary>
public class DialogNotYourTurn : DialogStartOfInning
{
	public GameObject chipAward;
	public UILabel chipAwardLabel;
	public GameObject endOfInningAward;
	public UILabel endOfInningAwardLabel;

	public void Setup(string text1, string text2, string text3, string text4, string textExtra,
		int iBallReturnChipAward, string strEndOfInningAward, int iAchievementCount,
		Color32 colorText1, Color32 colorText2, Color32 colorText3, Color32 colorText4, Color32 colorTextExtra,
		Action onDismiss)
	{
		Setup(text1, text2, text3, text4, textExtra, colorText1, colorText2, colorText3, colorText4, colorTextExtra, onDismiss);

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
	}
}
