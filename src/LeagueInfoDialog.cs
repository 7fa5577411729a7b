/*
 * Shows a league's details. Set stores the league, fills the summary item and routes that item's
 * buttons to this dialog with the league as their argument. It then adds a standings header and
 * one standing row per scoreboard user. The button handlers cast the argument back to LeagueData
 * and forward to ShellManager.
 */
using System;
using System.Collections.Generic;
using Labs.WSA.Data;
using UnityEngine;
using Zenmetor.Localization;

public class LeagueInfoDialog : UIDialog
{
	public LeagueItem leagueInfo;

	public UIVTable table;
	public GameObject standingsHeaderItem;
	public GameObject standingItem;
	public GameObject homeHeaderItem;
	public GameObject awayHeaderItem;
	public GameObject gameItem;

	LeagueData leagueData;
	
	public void Set(LeagueData leagueData)
	{
		this.leagueData = leagueData;

		if(leagueData != null)
		{
			if(leagueInfo != null)
			{
				leagueInfo.Set(leagueData);
				
				// This is how the handlers below receive leagueData as their object argument.
				ShellMenu.SetButtonMessageTarget(leagueInfo.gameObject, this.gameObject, leagueData);
			}
			
			AddHeader(standingsHeaderItem);
			
			AddScoreboard();
		}
	}
	
	/// <summary>
	/// Relies on leagueData being set, which Set guarantees by calling this only after its null
	/// check.
	/// </summary>
	void AddScoreboard()
	{
		List<LeagueScoreboardUser> scoreboardData = leagueData.GetScoreboardData();
		
		for (int i = 0; i < scoreboardData.Count; i++)
		{
			AddScoreboardItem(scoreboardData[i]);
		}
	}
	
	void AddScoreboardItem(LeagueScoreboardUser user)
	{
		GameObject newGo = (GameObject) Instantiate(standingItem);
		if(newGo != null)
		{
			table.AddItem(newGo);
			
			LeagueStandingItem item = newGo.GetComponent<LeagueStandingItem>();
			
			if(item != null)
			{
				// The second argument marks the row whose ID matches the local user's ID.
				item.Set(user, user.ID.Equals(AppManager.Instance.StorageManager.UserData.ID));
			}
		}
	}
	
	void AddHomeGames()
	{
		LeagueUserData userData = leagueData.GetLeagueUserDataForID(AppManager.Instance.StorageManager.UserData.ID);

		if(userData != null)
		{
			List<LeagueGameProgressionData> games = userData.LeagueGameProgressionDataList;
			
			if(games != null)
			{
				for (int i = 0; i < games.Count; i++)
				{
					string otherTeamName = string.Empty;
					
					// If the opponent is not found in the league, the team name stays empty.
					LeagueUserData oppUserData = leagueData.GetLeagueUserDataForID(games[i].OpponentId);
					
					if(oppUserData != null)
					{
						otherTeamName = oppUserData.Name;
					}
					
					// The score is written opponent first, e.g. 14 - 21. Because the test is >=, a
					// tie counts as won.
					string score = string.Format("{0} - {1}", games[i].OpponentFinalScore, games[i].UserFinalScore);
					string gameResult = Zenmetor.Localization.Strings.GetString("LOST");

					if(games[i].UserFinalScore >= games[i].OpponentFinalScore)
					{
						gameResult = Zenmetor.Localization.Strings.GetString("WON");
					}

					AddGame(otherTeamName, gameResult, score);
				}
			}
		}
	}

	void AddAwayGames()
	{
	}
	
	void AddGame(string teamName, string result, string score)
	{
		GameObject newGo = (GameObject) Instantiate(gameItem);
		if(newGo != null)
		{
			table.AddItem(newGo);
			
			LeagueGameMiniItem miniItem = newGo.GetComponent<LeagueGameMiniItem>();
			if(miniItem != null)
			{
				miniItem.Set(teamName, result, score);
			}
		}
	}
	
	void AddHeader(GameObject headerPrefab)
	{
		GameObject newGo = (GameObject) Instantiate(headerPrefab);
		if(newGo != null)
		{
			table.AddItem(newGo);
		}
	}
	
	void StartGamePressed(object leagueDataObj)
	{
		LeagueData lgd = (LeagueData)leagueDataObj;
		if(lgd != null)
		{
			ShellManager.Instance.StartNextLeagueGame(lgd);
		}
	}

	void CollectRewardPressed( object leagueDataObj )
	{
		LeagueData lgd = (LeagueData)leagueDataObj;
		if( lgd != null )
		{
			ShellManager.Instance.CollectLeagueReward( lgd );
		}
	}

	/// <summary>
	/// Ignores its argument, opens the standard leagues screen and closes this dialog.
	/// </summary>
	void JoinNewLeaguePressed( object leagueDataObj )
	{
		ShellManager.Instance.StandardLeaguesPressed();
		Close();
	}
}
