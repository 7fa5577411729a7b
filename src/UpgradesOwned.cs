/*
 * Stores a level per upgrade category in an int array indexed by the category's integer value.
 * Reads past the end of the array, or of a null array, give level 0. A write first replaces a
 * missing or short array with one of Total_Count entries that keeps the old levels. The average
 * and the comparison read each category from PitchingCoach up to Total_Count through
 * GetUpgradeLevel, so a short saved array counts as zeros there.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// The user's level in each upgrade category, kept by the category's value (Levels="2 0 1 ...").
/// </summary>
[Serializable]
[XmlTypeAttribute("UpgradesOwned")]
public partial class UpgradesOwned : Serializable<UpgradesOwned>
{
	[XmlAttributeAttribute("Levels")]
	public int[] Levels = new int[(int)EUpgradeCategory.Total_Count];

	public UpgradesOwned()
	{
	}

	public int GetUpgradeLevel(EUpgradeCategory eCategory)
	{
		int iIndex = (int)eCategory;
		return (Levels != null && iIndex < Levels.Length) ? Levels[iIndex] : 0;
	}

	public void SetUpgradeLevel(EUpgradeCategory eCategory, int iLevel)
	{
		if (Levels == null || Levels.Length < (int)EUpgradeCategory.Total_Count)
		{
			int[] grown = new int[(int)EUpgradeCategory.Total_Count];
			if (Levels != null)
			{
				Array.Copy(Levels, grown, Levels.Length);
			}
			Levels = grown;
		}
		Levels[(int)eCategory] = iLevel;
	}

	/// <summary>
	/// The average level over all categories.
	/// </summary>
	public float GetUpgradesOverallRatings()
	{
		float fTotal = 0f;
		for (EUpgradeCategory eCategory = EUpgradeCategory.PitchingCoach; eCategory < EUpgradeCategory.Total_Count; eCategory++)
		{
			fTotal += GetUpgradeLevel(eCategory);
		}
		// Example: with Total_Count 3 and levels 2, 0, 1, the total of 3 divided by 3 gives 1.0.
		return fTotal / (int)EUpgradeCategory.Total_Count;
	}

	public static bool AreTwoSetsOfUpgradeLevelsTheSame(UpgradesOwned upgradesOne, UpgradesOwned upgradesTwo)
	{
		for (EUpgradeCategory eCategory = EUpgradeCategory.PitchingCoach; eCategory < EUpgradeCategory.Total_Count; eCategory++)
		{
			if (upgradesOne.GetUpgradeLevel(eCategory) != upgradesTwo.GetUpgradeLevel(eCategory))
			{
				return false;
			}
		}
		return true;
	}
}
