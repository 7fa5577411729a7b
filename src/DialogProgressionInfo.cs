/*
 * Builds a scrolling list of progression divisions for a rewards dialog, one row per rank from 0
 * up to the configured maximum. Setup empties the table and scrolls it to the top before adding
 * rows, so calling it again rebuilds the list rather than appending to it. Divisions below the
 * user's current rank get a compact row. The current division and those above it get a full row
 * with reward details.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogProgressionInfo : UIDialog
{
	public UILabel TitleLabel;

	public GameObject CloseButton;

	public GameObject progRankMinimizedPrefab;

	public GameObject progRankPrefab;

	public UIVTable table;

	public void Setup()
	{
		table.Clear();
		table.SetScrollY(0f);
		if (TitleLabel != null)
		{
			TitleLabel.text = Strings.GetString("PLAYOFF REWARDS");
		}
		if (CloseButton != null)
		{
			CloseButton.SetActive(true);
		}
		int maxDivisionRank = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank();
		int divisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		// The bound is inclusive. Example: a maximum of 4 and a user rank of 2 give compact rows
		// for 0 and 1, a full row marked current for 2, and full rows for 3 and 4.
		for (int i = 0; i <= maxDivisionRank; i++)
		{
			ProgressionDivision byRank = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(i);
			if (i < divisionRank)
			{
				AddMinimizedDivisionItem(byRank);
			}
			else
			{
				AddFullDivisionItem(byRank, i == divisionRank);
			}
		}
	}

	/// <summary>
	/// Compact row for a division already passed; only the division itself is passed to it.
	/// </summary>
	private void AddMinimizedDivisionItem(ProgressionDivision pd)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(progRankMinimizedPrefab) as GameObject;
		if (gameObject != null)
		{
			ProgressionRankMinimizedItem component = gameObject.GetComponent<ProgressionRankMinimizedItem>();
			component.Set(pd);
			table.AddItem(gameObject, null);
			SetForwardEventsTarget(gameObject, table.gameObject);
		}
	}

	/// <summary>
	/// Asks RewardsManager three times for the division's RankID, with the second argument 1, 2 and
	/// 3 in turn. Each call returns a reward type and, through the out parameter, an amount. All
	/// six values go to the row, the three types first and then the three amounts.
	/// </summary>
	private void AddFullDivisionItem(ProgressionDivision pd, bool bCurrentDivision)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(progRankPrefab) as GameObject;
		if (gameObject != null)
		{
			ProgressionRankItem component = gameObject.GetComponent<ProgressionRankItem>();
			int prizeRewardAmountToShow;
			RewardType rewardToShowForProgressionDivisionChampionshipWin = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 1, out prizeRewardAmountToShow);
			int prizeRewardAmountToShow2;
			RewardType rewardToShowForProgressionDivisionChampionshipWin2 = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 2, out prizeRewardAmountToShow2);
			int prizeRewardAmountToShow3;
			RewardType rewardToShowForProgressionDivisionChampionshipWin3 = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 3, out prizeRewardAmountToShow3);
			component.Set(pd, bCurrentDivision, rewardToShowForProgressionDivisionChampionshipWin, rewardToShowForProgressionDivisionChampionshipWin2, rewardToShowForProgressionDivisionChampionshipWin3, prizeRewardAmountToShow, prizeRewardAmountToShow2, prizeRewardAmountToShow3);
			table.AddItem(gameObject, null);
			SetForwardEventsTarget(gameObject, table.gameObject);
		}
	}
}
