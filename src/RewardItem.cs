using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// One league reward: a free agent, shown by name, or a number of consumables of one category.
/// </summary>
public class RewardItem : MonoBehaviour
{
	public UILabel rewardLabel;
	public GameObject playerIcon;
	public GameObject consumableIcon;

	/// <summary>
	/// A free agent takes precedence over a consumable, as when the reward is collected.
	/// </summary>
	public void Set(RewardData reward)
	{
		bool bPlayer = !string.IsNullOrEmpty(reward.FreeAgentID);
		string text = string.Empty;

		if (bPlayer)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(reward.FreeAgentID);
			if (player != null)
			{
				text = (player.Firstname + " " + player.Lastname).ToUpper();
			}
		}
		else if (!string.IsNullOrEmpty(reward.ConsumableID))
		{
			text = string.Format("{0}x {1}", reward.ConsumableCount, Strings.GetString(reward.ConsumableID));
		}

		if (rewardLabel != null)
		{
			rewardLabel.text = text;
		}
		if (playerIcon != null)
		{
			playerIcon.SetActive(bPlayer);
		}
		if (consumableIcon != null)
		{
			consumableIcon.SetActive(!bPlayer);
		}
	}
}
