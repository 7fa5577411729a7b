/*
 * Builds the compete tournaments list in a UIVTable. Refresh clears the table, then takes one of
 * two paths. If the user can join, it lists every active tournament they may enter under an
 * available header. If they are in a tournament whose post-tourney menu has not been dismissed, it
 * shows a progress header and a standings row instead. Rows are inserted at listPosition, which
 * Refresh resets and each Add method advances, so rows appear in the order added.
 */
using System;
using System.Collections.Generic;
using Labs.WSA.Data;
using UnityEngine;

public class CompeteTournamentsMenu : ShellMenu
{
	public UIVTable table;
	public GameObject headerPrefab;
	public GameObject SinglePlayerTournametItemPrefab;
	public GameObject TournamentStandingsItemPrefab;
	public GameObject TurnHeaderPrefab;

	/// <summary>
	/// Next table insertion index, reset to 0 by Refresh.
	/// </summary>
	int listPosition;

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
		table.Clear();
		
		base.Refresh();
		
		listPosition = 0;
		
		if(ShouldShowJoinTournamentList())
		{
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("AVAILABLE TOURNAMENTS"));

			//Add all single player tournaments
			List<BracketTournament> tournaments = AppManager.Instance.StorageManager.Configuration.BracketTournaments.Tournaments;
			int tournamentsCount = (tournaments != null) ? tournaments.Count : 0;
			// Sort indices run from 1 to the tournament count. GetBySortIndex can return null, and
			// such an index is skipped.
			for (int i = 1; i <= tournamentsCount ; i++)
			{
				BracketTournament bracketTournamentToDisplay = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetBySortIndex(i);
				if (bracketTournamentToDisplay != null)
				{
					// A tournament is listed if it is open to all or its DivisionRankID is at
					// least the user's DivisionRank, and its Status is exactly "Active". For
					// example, with a user rank of 3, a rank-5 tournament shows and a rank-2 one
					// does not unless it is open to all.
					if ((bracketTournamentToDisplay.Availability == BracketTournament.EAvailability.All) || (bracketTournamentToDisplay.DivisionRankID >= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank))
					{
						if(bracketTournamentToDisplay.Status.Equals("Active"))
						{
							AddBracketTournamentItem(bracketTournamentToDisplay);
						}
					}
				}
			}

		}
		else
		{
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("TOURNAMENT PROGRESS"));
			AddTournamentStandingsItem(AppManager.Instance.StorageManager.UserData.BracketTournamentData);
		}
	}
	
	/// <summary>
	/// True when there is no tournament data, no tournament id, or the post-tourney menu has been
	/// dismissed.
	/// </summary>
	private bool ShouldShowJoinTournamentList()
	{
		bool showList = false;
		BracketTournamentData bracketTournamentData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;       
		if(bracketTournamentData == null || bracketTournamentData.BracketTournamentId == null || bracketTournamentData.PostTourneyMenuDismissed == true)
		{
			showList = true;
		}


		return showList;
	}

	private void AddBracketTournamentItem(BracketTournament bracketTournament)
	{
		GameObject newGo = (GameObject) Instantiate(SinglePlayerTournametItemPrefab);
		if(newGo != null)
		{
			table.InsertItem(newGo, listPosition);
			listPosition++;
			
			SinglePlayerTournamentItem tournamentItem = newGo.GetComponent<SinglePlayerTournamentItem>();
			
			// JoinTournament becomes the row's join callback.
			tournamentItem.Set(bracketTournament, JoinTournament);
			
			SetForwardEventsTarget(newGo, table.gameObject);
		}
	}

	private void AddHeaderItem(string strText)
	{
		GameObject newGo = (GameObject) Instantiate(TurnHeaderPrefab);
		if(newGo != null)
		{
			table.InsertItem(newGo, listPosition);
			listPosition++;
			
			TurnHeader turnHeader = newGo.GetComponent<TurnHeader>();
			
			turnHeader.Set(strText);
			
			SetForwardEventsTarget(newGo, table.gameObject);
		}
	}

	private void AddTournamentStandingsItem( BracketTournamentData bracketTournamentData )
	{
		GameObject newGo = (GameObject) Instantiate(TournamentStandingsItemPrefab);
		if(newGo != null)
		{
			table.InsertItem(newGo, listPosition);
			listPosition++;

			TournamentStandingsItem tournStanding = newGo.GetComponent<TournamentStandingsItem>();

			tournStanding.Set(bracketTournamentData, null);

			SetForwardEventsTarget(newGo, table.gameObject);
		}
	}

	private void JoinTournament(BracketTournament bracketTournament)
	{	
		if( ShellManager.Instance.ProposeClick(gameObject.collider) == false )
			return;

		// Joining is refused while a tournament is still in progress.
		if(ShouldShowJoinTournamentList() == false)
		{
			return;
		}
		
		// The callback runs whether or not the join succeeded. Currency spend is reported only on
		// success, with the hard-currency flag set when the fee type is "HARD". The main menu,
		// scroll position and this list are refreshed either way.
		AppManager.Instance.StorageManager.StartSinglePlayerTournament(bracketTournament, delegate(bool status) { 
			
			if(status) {
				GameAnalytics.ReportCurrencySpentOnAnItem(bracketTournament.EntryFeeCurrencyType == "HARD", bracketTournament.EntryFeeAmount, bracketTournament.Name,"Tournament");
			}
			ShellManager.Instance.RefreshMainMenuAfterUserJoinsTournament();
			
			table.ScrollToTop();
			Refresh();
		
		});

	}
}
