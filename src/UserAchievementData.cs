/*
 * Keeps one AchievementLevel per achievement ID in a list, each with an unlocked level and a
 * collected level, and reads of an unknown ID give None. SetLevelUnlocked creates the entry on
 * first use. SetLevelCollected only updates an existing entry, so SetLevelUnlocked must already
 * have been called for that ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Per achievement ID, the highest level unlocked and the highest level whose reward was
/// collected.
/// </summary>
[Serializable]
[XmlTypeAttribute("UserAchievementData")]
public partial class UserAchievementData : Serializable<UserAchievementData>
{
	[XmlTypeAttribute("AchievementLevel")]
	public class AchievementLevel
	{
		[XmlAttributeAttribute("ID")] public int ID;
		[XmlAttributeAttribute("Unlocked")] public EUserAchievementLevel Unlocked;
		[XmlAttributeAttribute("Collected")] public EUserAchievementLevel Collected;
	}

	[XmlElementAttribute("Achievement")]
	public List<AchievementLevel> Items = new List<AchievementLevel>();

	public UserAchievementData()
	{
	}

	public EUserAchievementLevel GetLevelUnlocked(int iID)
	{
		AchievementLevel level = Items.Find(x => x.ID == iID);
		return (level == null) ? EUserAchievementLevel.None : level.Unlocked;
	}

	public EUserAchievementLevel GetLevelCollected(int iID)
	{
		AchievementLevel level = Items.Find(x => x.ID == iID);
		return (level == null) ? EUserAchievementLevel.None : level.Collected;
	}

	public void SetLevelUnlocked(int iID, EUserAchievementLevel eLevel)
	{
		AchievementLevel level = Items.Find(x => x.ID == iID);
		if (level == null)
		{
			// The new entry's Collected keeps the enum's default value until SetLevelCollected
			// sets it.
			level = new AchievementLevel();
			level.ID = iID;
			Items.Add(level);
		}
		level.Unlocked = eLevel;
	}

	public void SetLevelCollected(int iID, EUserAchievementLevel eLevel)
	{
		Items.Find(x => x.ID == iID).Collected = eLevel;
	}
}
