/*
 * Lists the leagues the user already belongs to. Refresh clears the table, adds one LeagueItem row
 * per LeagueData from the user's league list, and shows emptyListRoot only when that list is
 * empty. Each row's buttons are pointed at this menu with the row's LeagueData as payload. The
 * Pressed handlers receive that payload back and pass it to the parent shell to start a game,
 * view, collect or withdraw. _collectLegal is shared between Refresh and CollectPressed so that
 * only one reward collection is accepted per refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaguesInProgressMenu : ShellMenu
{
	public UIVTable table;

	public GameObject headerPrefab;
	public GameObject leagueItemPrefab;
	public GameObject emptyListRoot;

    public bool _collectLegal = true;

    public override void Init()
	{
		base.Init();

		table.Init();

		Refresh();
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public override void Refresh()
	{
		base.Refresh();

        // Setting this back to true here lets the rebuilt list, with fresh row states, accept a
        // collect press again.
        _collectLegal = true;
		table.Clear();
		
		List<LeagueData> leagues = AppManager.Instance.StorageManager.UserData.LeagueList.ToList();

		for(int i = 0; i < leagues.Count; i++)
		{
			AddLeagueItem(leagues[i]);
		}

		if(emptyListRoot != null)
		{
			if(leagues.Count == 0)
			{
				emptyListRoot.SetActive(true);
			}
			else
			{
				emptyListRoot.SetActive(false);
			}
		}
	}

	private void AddLeagueItem(LeagueData leagueData)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(leagueItemPrefab);
		if (obj != null)
		{
			// The same LeagueData is registered with the table row and handed to the row's buttons
			// below, so a button press reports the league its row was built from.
			table.AddItem(obj, leagueData);
			
			LeagueItem item = obj.GetComponent<LeagueItem>();
			if(item != null)
			{
				item.Set(leagueData);
			}

			//set the buttons forward events and message targets
			SetForwardEventsTarget(obj, table.gameObject);
			ShellMenu.SetButtonMessageTarget(obj, this.gameObject, leagueData);
		}
	}

	private void StartGamePressed(object leagueDataObj)
	{
		LeagueData leagueData = (LeagueData)leagueDataObj;
		
		if(leagueData != null)
		{
			parent.StartNextLeagueGame(leagueData);
		}
	}

	private void ViewLeaguePressed(object leagueDataObj)
	{
		LeagueData leagueData = (LeagueData)leagueDataObj;
		
		if(leagueData != null)
		{
			parent.ShowLeagueDialog(leagueData);
		}
	}

	private void CollectPressed(object leagueDataObj)
	{
		LeagueData leagueData = (LeagueData)leagueDataObj;
		
        // One collect press goes through until the menu is refreshed.
        if(leagueData != null && _collectLegal)
		{
            _collectLegal = false;
			parent.CollectLeagueReward(leagueData);
		}
	}

	private void WithdrawPressed(object leagueDataObj)
	{
		LeagueData leagueData = (LeagueData)leagueDataObj;
		
		if(leagueData != null)
		{
			GameAnalytics.ReportLeagueWithdraw(leagueData);
			AppManager.Instance.StorageManager.RemoveFromLeague(leagueData,WithdrawFinished);
		}
	}

	/// <summary>
	/// The success flag is not checked, so the parent updates its league menus after either
	/// outcome.
	/// </summary>
	private void WithdrawFinished(bool success)
	{
		parent.UpdateMenusAfterLeaguesListChange();
	}

	private void StandardLeaguesPressed()
	{
		parent.StandardLeaguesPressed();
	}

	private void QuickLeaguesPressed()
	{
		parent.QuickLeaguesPressed();
	}
}
