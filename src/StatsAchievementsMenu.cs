using UnityEngine;

/// <summary>
/// The shell's Stats "Achievements" menu, a row for each achievement (refreshed after a collect).
/// A row's Collect button claims the reward of the next level
/// unlocked but not yet collected, one level a press: the level is recorded as collected and saved,
/// then the configured currency is credited and the collected dialog shows it with the level's stars.
/// </summary>
public class StatsAchievementsMenu : ShellMenu
{
	public UIVTable table;

	public GameObject achievementItemPrefab;

	public override void OnEnter()
	{
		base.OnEnter();

		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		table.Clear();

		for (int i = 0; i < Achievements.Items.Count; i++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(achievementItemPrefab);
			table.AddItem(obj);
			obj.GetComponent<AchievementItem>().Set(Achievements.Items[i]);
			SetForwardEventsTarget(obj, table.gameObject);
			// The Collect button sends its message with the row's achievement.
			SetButtonMessageTarget(obj, gameObject, Achievements.Items[i]);
		}
	}

	public void Collect(Achievement achievement)
	{
		UserAchievementData achievementData = AppManager.Instance.StorageManager.UserData.UserAchievementData;
		EUserAchievementLevel eCollected = achievementData.GetLevelCollected(achievement.ID);
		if ((int)achievementData.GetLevelUnlocked(achievement.ID) <= (int)eCollected)
		{
			return;
		}

		EUserAchievementLevel eLevel = eCollected + 1;
		AchievementReward reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(achievement.sortCategory, eLevel);
		bool bHardCurrency = reward.HardAmount > 0;
		int iQuantity = bHardCurrency ? reward.HardAmount : reward.SoftAmount;

		achievementData.SetLevelCollected(achievement.ID, eLevel);
		Refresh();
		AppManager.Instance.StorageManager.SaveUserAchievementData(delegate(bool success) {
			AppManager.Instance.StorageManager.ApplyCurrencyDelta(bHardCurrency ? ECurrencyType.HARD : ECurrencyType.SOFT, iQuantity, delegate(bool applied) {
				ShellManager.Instance.ShowAchievementRewardCollectedDialog(iQuantity, bHardCurrency, (int)eLevel, null);
			});
		});
	}
}
