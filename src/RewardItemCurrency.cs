using UnityEngine;

/// <summary>
/// A leaderboard currency reward: the amount with the hard or soft currency icon.
/// </summary>
public class RewardItemCurrency : MonoBehaviour
{
	public UILabel quantityLabel;
	public GameObject hardCurrencyIcon;
	public GameObject softCurrencyIcon;

	public void Set(LeaderboardRewardItem item)
	{
		if (quantityLabel != null)
		{
			quantityLabel.text = item.Quantity.ToString();
		}
		if (hardCurrencyIcon != null)
		{
			hardCurrencyIcon.SetActive(item.IsHardCurrency());
		}
		if (softCurrencyIcon != null)
		{
			softCurrencyIcon.SetActive(item.IsSoftCurrency());
		}
	}
}
