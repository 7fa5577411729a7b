using UnityEngine;

/// <summary>
/// The leaders screen: the current period's entries of one board (Hits first; Wins, Runs and Hits
/// switch it) in the scope of its header tab, and the user's result of the period before.
/// </summary>
public class LeadersMenu : ShellMenu
{
	public UIVTable table;

	public GameObject leaderItemPrefab;

	private ELeaderboardType leaderboardType = ELeaderboardType.Hits;

	public override void OnEnter()
	{
		base.OnEnter();

		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		AppManager.Instance.StorageManager.GetLeaderboardEntries(leaderboardType, Scope(), ELeaderboardRecency.Current, OnLeaderboardEntries);
	}

	/// <summary>
	/// ShellManager sets header tab 2, 3 or 4 for the daily, weekly or all-time boards.
	/// </summary>
	private ELeaderboardScope Scope()
	{
		return (ELeaderboardScope)Mathf.Clamp(headerIndex - 2, 0, 2);
	}

	private void OnLeaderboardEntries(LeaderboardData data)
	{
		table.Clear();

		if (data == null || data.entries == null)
		{
			return;
		}

		for (int i = 0; i < data.entries.Count; i++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(leaderItemPrefab);
			table.AddItem(obj);
			obj.GetComponent<LeaderItem>().Set(data.entries[i]);
			SetForwardEventsTarget(obj, table.gameObject);
		}
	}

	public void PriorStandingsPressed()
	{
		ELeaderboardType type = leaderboardType;
		ELeaderboardScope scope = Scope();
		AppManager.Instance.StorageManager.GetLeaderboardEntries(type, scope, ELeaderboardRecency.Previous, delegate(LeaderboardData data) {
			if (data != null)
			{
				parent.ShowPriorStandingsDialog(data, type, scope);
			}
		});
	}

	public void WinsPressed()
	{
		leaderboardType = ELeaderboardType.Wins;
		Refresh();
	}

	public void RunsPressed()
	{
		leaderboardType = ELeaderboardType.Runs;
		Refresh();
	}

	public void HitsPressed()
	{
		leaderboardType = ELeaderboardType.Hits;
		Refresh();
	}
}
