using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The shell's main "Games" menu: a Match Me row to find a random opponent, a row for each league
/// with a home game to play, then the user's games under "Your Turn", "Their Turn" and "History".
/// Your-turn games open in gameplay; an opponent idle for a day can be nudged; finished games
/// offer a rematch where the match type allows one.
/// </summary>
public class GamesMenu : ShellMenu
{
	public UIVTable table;
	public GameObject headerPrefab;
	public GameObject matchMeItemPrefab;
	public GameObject gameItemPrefab;
	public GameObject leagueGameItemPrefab;

	public override void Init()
	{
		base.Init();

		table.Init();

		Refresh();
	}

	/// <summary>
	/// The flag is read-once: a changed list (such as the storage manager's refresh on a resume)
	/// redraws the menu.
	/// </summary>
	void Update()
	{
		if (AppManager.Instance.StorageManager.RefreshNeeded)
		{
			Refresh();
		}
	}

	public override void Refresh()
	{
		base.Refresh();

		table.Clear();

		UserData userData = AppManager.Instance.StorageManager.UserData;
		List<GameMetaData> games = userData.GameList.ToList();

		AddHeader(Strings.GetString("NEW GAME"));
		AddMatchMe();

		// League home games are played from their league rows rather than listed below.
		foreach (LeagueData ld in userData.LeagueList.ToList())
		{
			if (ld.LeagueStarted && !ld.IsLeagueComplete() && !ld.HasUserFinishedAllHomeGames())
			{
				AddLeagueGame(ld.LeagueId);
			}
		}

		List<GameMetaData> yourTurn = games.FindAll(x => x.YourTurnGame() && x.Matchup != MatchType.LeagueSimulation);
		List<GameMetaData> theirTurn = games.FindAll(x => x.TheirTurnGame() && x.Matchup != MatchType.LeagueSimulation);
		List<GameMetaData> history = games.FindAll(x => x.HistoryGame());

		if (yourTurn.Count > 0)
		{
			AddHeader(Strings.GetString("YOUR TURN"));
			foreach (GameMetaData gmd in yourTurn)
			{
				AddGame(gmd, gmd.Complete ? "Game Over" : "Your Turn", Strings.GetString("Play"), GameInProgressItem.EActionButtonType.Green, false);
			}
		}

		if (theirTurn.Count > 0)
		{
			AddHeader(Strings.GetString("THEIR TURN"));
			foreach (GameMetaData gmd in theirTurn)
			{
				if (gmd.OpponentHasntPlayedForAtLeastADay())
				{
					AddGame(gmd, "Their Turn", Strings.GetString("Nudge"), GameInProgressItem.EActionButtonType.Navy, false);
				}
				else
				{
					AddGame(gmd, "Their Turn", Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, false);
				}
			}
		}

		if (history.Count > 0)
		{
			AddHeader(Strings.GetString("HISTORY"));
			foreach (GameMetaData gmd in history)
			{
				bool bWon = gmd.Won(userData.ID);
				string status = bWon ? "You Won" : "You Lost";
				if (gmd.IsRematchAllowed())
				{
					AddGame(gmd, status, Strings.GetString("Rematch"), GameInProgressItem.EActionButtonType.Blue, true);
				}
				else
				{
					AddGame(gmd, status, Strings.GetString("Final"), GameInProgressItem.EActionButtonType.Grey, true);
				}
			}
		}
	}

	private void AddHeader(string title)
	{
		GameObject obj = (GameObject)Instantiate(headerPrefab);
		table.AddItem(obj);
		obj.GetComponent<NewGameItem>().Set(title);
		SetForwardEventsTarget(obj, table.gameObject);
	}

	private void AddMatchMe()
	{
		GameObject obj = (GameObject)Instantiate(matchMeItemPrefab);
		table.AddItem(obj);
		obj.GetComponent<MatchMeItem>().Set(MatchMe);
		SetForwardEventsTarget(obj, table.gameObject);
	}

	private void AddLeagueGame(string leagueID)
	{
		GameObject obj = (GameObject)Instantiate(leagueGameItemPrefab);
		table.AddItem(obj, leagueID);
		obj.GetComponent<GameLeagueItem>().Set(leagueID, false, null, null);
		SetForwardEventsTarget(obj, table.gameObject);
	}

	/// <summary>
	/// The row's button runs the action that matches its label: Play and Info open the game,
	/// Nudge reminds the opponent, Rematch starts a new game against the same opponent.
	/// </summary>
	private void AddGame(GameMetaData gmd, string status, string action, GameInProgressItem.EActionButtonType buttonType, bool bHistory)
	{
		GameObject obj = (GameObject)Instantiate(gameItemPrefab);
		table.AddItem(obj, gmd.ID);

		GameInProgressItem item = obj.GetComponent<GameInProgressItem>();
		string userID = AppManager.Instance.StorageManager.UserData.ID;
		bool bOpponentIsHome = gmd.HomeTeamUserID != userID;

		Action<GameMetaData> onPress;
		if (buttonType == GameInProgressItem.EActionButtonType.Navy)
		{
			onPress = delegate(GameMetaData g) { Nudge(item, g); };
		}
		else if (bHistory)
		{
			onPress = gmd.IsRematchAllowed() ? new Action<GameMetaData>(Rematch) : null;
		}
		else
		{
			onPress = ShellManager.Instance.LoadGameForGameplay;
		}

		item.Set(bOpponentIsHome, status, action, buttonType, gmd, onPress, bHistory, bHistory && gmd.Won(userID));
		SetForwardEventsTarget(obj, table.gameObject);
	}

	private void MatchMe()
	{
		if (!AppManager.Instance.StorageManager.UserData.AllowedToStartRandomOpponentGame())
		{
			ShellManager.Instance.NewGamePressed();
			return;
		}

		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		AppManager.Instance.StorageManager.FindRandomMatch(OnFindRandomMatch);
	}

	/// <summary>
	/// No game yet means the user waits for an opponent; the list shows that game once it exists.
	/// </summary>
	private void OnFindRandomMatch(GameData gameData)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();

		if (gameData != null)
		{
			ShellManager.Instance.LoadGameForGameplay(gameData.ToMetaData());
		}
		else
		{
			ShellManager.Instance.RefreshMainMenu();
		}
	}

	private void Nudge(GameInProgressItem item, GameMetaData gmd)
	{
		item.ModifyAsNudgeBegins();
		AppManager.Instance.StorageManager.NudgeOpponent(gmd, delegate(bool success) {
			item.ModifyAsNudgeCompletes(ShellManager.Instance.LoadGameForGameplay);
		});
	}

	private void Rematch(GameMetaData gmd)
	{
		ShellManager.Instance.StartRematchGame(gmd.OpponentID(AppManager.Instance.StorageManager.UserData.ID), OnRematchStarted);
	}

	private void OnRematchStarted(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.RefreshMainMenu();
	}
}
