using UnityEngine;

/// <summary>
/// One entry of the leaders screen: rank, nickname and value.
/// </summary>
public class LeaderItem : MonoBehaviour
{
	public UILabel RankLabel;
	public UILabel NameLabel;
	public UILabel ValueLabel;

	public void Set(LeaderboardDataEntry entry)
	{
		RankLabel.text = "#" + entry.rank;
		NameLabel.text = entry.nickName;
		ValueLabel.text = entry.value.ToString();
	}
}
