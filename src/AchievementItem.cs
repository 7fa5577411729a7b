using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// One row of the Stats "Achievements" menu: the achievement's name, the level the user unlocked,
/// and the Collect button, shown while an unlocked level is not collected.
/// </summary>
public class AchievementItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel LevelLabel;
	public GameObject CollectButton;

	public void Set(Achievement achievement)
	{
		UserAchievementData achievementData = AppManager.Instance.StorageManager.UserData.UserAchievementData;
		EUserAchievementLevel eUnlocked = achievementData.GetLevelUnlocked(achievement.ID);
		NameLabel.text = Strings.GetString(achievement.NameID);
		LevelLabel.text = Strings.GetString(eUnlocked.ToString());
		CollectButton.SetActive((int)eUnlocked > (int)achievementData.GetLevelCollected(achievement.ID));
	}
}
