/*
 * Fills one row of a streak display from values the caller works out. Set writes the day label and
 * the reward text built by RewardText, and toggles the two highlight objects. Each field is
 * optional and is skipped when it is not assigned in the scene.
 */
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// One day of the login streak: the day number and its reward, with today's and tomorrow's days
/// marked.
/// </summary>
public class DailyBonusItem : MonoBehaviour
{
	public UILabel dayLabel;
	public UILabel rewardLabel;
	public GameObject todayHighlight;
	public GameObject tomorrowHighlight;

	public void Set(int day, int quantity, RewardType rewardType, bool bToday, bool bTomorrow)
	{
		if (dayLabel != null)
		{
			dayLabel.text = string.Format(Strings.GetString("DAY {0}"), day);
		}
		if (rewardLabel != null)
		{
			rewardLabel.text = RewardText(rewardType, quantity);
		}
		if (todayHighlight != null)
		{
			// Both flags are applied as given, so nothing here stops both highlights from being on
			// at once.
			todayHighlight.SetActive(bToday);
		}
		if (tomorrowHighlight != null)
		{
			tomorrowHighlight.SetActive(bTomorrow);
		}
	}

	/// <summary>
	/// Currency shows its amount, e.g. "500 Cash"; other rewards show "2x Energy Bar".
	/// </summary>
	private static string RewardText(RewardType rewardType, int quantity)
	{
		switch (rewardType)
		{
			case RewardType.SoftCurrency:
				return string.Format(Strings.GetString("{0} Cash"), quantity);
			case RewardType.HardCurrency:
				return string.Format(Strings.GetString("{0} Gold"), quantity);
			case RewardType.BonusGame:
				// For item rewards only the item name is localized and the "{0}x {1}" pattern
				// stays fixed, so 2 Ice Wraps show "2x " followed by the translated name.
				return string.Format("{0}x {1}", quantity, Strings.GetString("Bonus Game"));
			case RewardType.EnergyBar:
				return string.Format("{0}x {1}", quantity, Strings.GetString("Energy Bar"));
			case RewardType.IceWrap:
				return string.Format("{0}x {1}", quantity, Strings.GetString("Ice Wrap"));
			case RewardType.FranchisePlayerCoin:
				return string.Format("{0}x {1}", quantity, Strings.GetString("Franchise Player Coin"));
			// Draft pick rewards ignore quantity.
			case RewardType.Number1DraftPick:
				return Strings.GetString("#1 Draft Pick");
			case RewardType.FirstRoundDraftPick:
				return Strings.GetString("1st Round Draft Pick");
			case RewardType.SecondRoundDraftPick:
				return Strings.GetString("2nd Round Draft Pick");
			case RewardType.LateRoundDraftPick:
				return Strings.GetString("Late Round Draft Pick");
		}
		// Any reward type not listed above leaves the label empty.
		return string.Empty;
	}
}
