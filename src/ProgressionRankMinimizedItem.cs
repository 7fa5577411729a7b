using UnityEngine;

/// <summary>
/// Collapsed row for a division the user has already passed: its rank and name only.
/// </summary>
public class ProgressionRankMinimizedItem : MonoBehaviour
{
	public UILabel RankLabel;
	public UILabel NameLabel;

	public void Set(ProgressionDivision pd)
	{
		if (RankLabel != null)
		{
			RankLabel.text = pd.RankID.ToString();
		}
		if (NameLabel != null)
		{
			NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
		}
	}
}
