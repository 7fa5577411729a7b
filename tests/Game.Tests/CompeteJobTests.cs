using System.Collections.Generic;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

public class CompeteJobTests
{
	/// <summary>
	/// Boots, and lets the boot script finish its steps after Ready (store products, outfits). These jobs start
	/// games without playing them: their Gameplay scene is empty.
	/// </summary>
	static void Boot()
	{
		GameHost.Boot();
		EngineHost.Step(30);
		EngineHost.RegisterScene("Gameplay", delegate { });
	}

	/// <summary>
	/// The shell's manager with blank menus, without its scene (its Start builds menus that are not written);
	/// it stays while a game's scene is loaded, as if the user came back to it.
	/// </summary>
	static ShellManager Shell()
	{
		ShellManager shell = GameHost.Shell();
		shell.enabled = false;
		Object.DontDestroyOnLoad(shell);
		foreach (System.Reflection.FieldInfo field in typeof(ShellManager).GetFields())
		{
			if (field.FieldType == typeof(ShellMenu))
			{
				Menu<ShellMenu>(shell, field.Name);
			}
		}
		shell.notificationDialogPrefab = GameHost.Prefab<DialogNotification>();
		return shell;
	}

	/// <summary>A menu kept under the shell, set in the shell's field of that name.</summary>
	static T Menu<T>(ShellManager shell, string strField) where T : ShellMenu
	{
		T menu = GameHost.Menu<T>(shell);
		menu.transform.parent = shell.transform;
		typeof(ShellManager).GetField(strField).SetValue(shell, menu);
		return menu;
	}

	static void AssertCurrencies(long iHard, long iSoft)
	{
		Assert.Equal(iHard, GameHost.User.HardCurrency);
		Assert.Equal(iSoft, GameHost.User.SoftCurrency);
		Assert.Equal(iHard, GameHost.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(iSoft, GameHost.ServerCurrency(ECurrencyType.SOFT));
	}

	[Fact]
	public void Job15_ConvertGoldToCash()
	{
		Boot();
		ShellManager shell = Shell();
		long iHard = GameHost.User.HardCurrency, iSoft = GameHost.User.SoftCurrency;

		StoreConvertHardCurrencyMenu menu = new GameObject("Convert").AddComponent<StoreConvertHardCurrencyMenu>();
		menu.ConvertHardCurrencyItemPrefab = EngineHost.Prefab<ConvertHardCurrencyItem>();
		menu.table = new GameObject("Table").AddComponent<UIXTable>();
		menu.OnEnter();
		ConvertHardCurrencyItem[] items = menu.table.GetComponentsInChildren<ConvertHardCurrencyItem>();
		Assert.Equal(2, items.Length);
		items[0].ConvertAction();
		GameHost.StepUntil(() => GameHost.Popup<DialogNotification>(shell) != null);
		Assert.Equal("Success", GameHost.Popup<DialogNotification>(shell)._info.text);
		AssertCurrencies(iHard - 5, iSoft + 500);

		DialogPurchaseCurrency dialog = new GameObject("Bank").AddComponent<DialogPurchaseCurrency>();
		dialog.ConvertHardCurrencyItemPrefab = menu.ConvertHardCurrencyItemPrefab;
		dialog.table = new GameObject("Table").AddComponent<UIVTable>();
		dialog.Setup(EDialogPurchaseCurrencyMode.ConvertHardToSoftMode, null);
		dialog.table.GetComponentsInChildren<ConvertHardCurrencyItem>()[0].ConvertAction();
		GameHost.StepUntil(() => GameHost.User.SoftCurrency == iSoft + 1000);
		AssertCurrencies(iHard - 10, iSoft + 1000);
	}

	[Fact]
	public void Job16_FreeGoldFromVideoAd()
	{
		Boot();
		ShellManager shell = Shell();
		shell.dialogFreeStuffAwardedPrefab = GameHost.Prefab<DialogOk>();
		long iHard = GameHost.User.HardCurrency, iSoft = GameHost.User.SoftCurrency;

		// The ads stand-in has nothing to show: the free-stuff button gives nothing.
		DialogPurchaseCurrency dialog = new GameObject("Bank").AddComponent<DialogPurchaseCurrency>();
		dialog.gameObject.SendMessage("GetFreeStuffPressed");
		EngineHost.Step(10);
		Assert.Null(GameHost.Popup<DialogOk>(shell));
		AssertCurrencies(iHard, iSoft);

		// A watched video rewards gold through AppManager.
		AppManager.Instance.gameObject.SendMessage("OnVideoReward", 7u);
		GameHost.StepUntil(() => GameHost.Popup<DialogOk>(shell) != null);
		Assert.Equal("You got 7 Gold!", GameHost.Popup<DialogOk>(shell).textLabel.text);
		AssertCurrencies(iHard + 7, iSoft);
	}

	[Fact]
	public void Job17_StatsAchievementsAndRewards()
	{
		Boot();
		UserData user = GameHost.User;
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.RandomOpponent, "cpu", "Rivals", user.RosterData, null, user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			user.ID, user.Name, user.RosterData, user.FranchiseRosterData, user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData, null, System.DateTime.MaxValue);
		AppManager.Instance.ActiveGame = game;
		GameplayManager gameplay = new GameObject("Gameplay").AddComponent<GameplayManager>();
		gameplay.enabled = false;

		// After an inning: 8 team hits reach bronze in "Hits in a Game" (ID 2), saved at once.
		game.HomeTeam.TeamStats.Set(EStats.Hits, 8);
		gameplay.UpdateUserAchievementsAsAppropriate(false);
		Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelUnlocked(2));
		GameHost.StepUntil(() => TelbetoServer.GetPlayer(user.ID).attributes["UserAchievementData"].ToString().Contains("ID=\"2\""));

		// At the game's end a shutout win counts into the season totals: bronze "Total Shutouts" (ID 6).
		game.HomeTeam.TeamStats.Set(EStats.Shutouts, 1);
		game.Scoreboard.HomeTeamScore = 3;
		AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(game);
		gameplay.UpdateUserAchievementsAsAppropriate(true);
		Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelUnlocked(6));
		Assert.Equal(2, Achievements.HowManyDoesUserHaveUncollected());
		GameHost.StepUntil(() => TelbetoServer.GetPlayer(user.ID).attributes["UserAchievementData"].ToString().Contains("ID=\"6\""));

		// The menu's row of bronze "Hits in a Game" (Beginner): its Collect pays the configured cash, saves the level and shows the dialog.
		ShellManager shell = Shell();
		shell.achievementRewardCollectedPrefab = GameHost.Prefab<DialogAchievementRewardCollected>();
		long iHard = user.HardCurrency, iSoft = user.SoftCurrency;
		StatsAchievementsMenu menu = Menu<StatsAchievementsMenu>(shell, "statsAchievementsMenu");
		menu.achievementItemPrefab = GameHost.Prefab<AchievementItem>();
		menu.achievementItemPrefab.GetComponent<AchievementItem>().CollectButton.AddComponent<UIButtonMessageWithParam>().functionName = "Collect";
		shell.StatsAchievementsPressed();
		AchievementItem row = menu.table.GetComponentsInChildren<AchievementItem>()[2];
		Assert.Equal("Bronze", row.LevelLabel.text);
		UIButtonMessageWithParam collect = row.GetComponentInChildren<UIButtonMessageWithParam>();
		collect.target.SendMessage(collect.functionName, collect.userParam);
		GameHost.StepUntil(() => GameHost.Popup<DialogAchievementRewardCollected>(shell) != null);
		Assert.Null(menu.table.GetComponentsInChildren<AchievementItem>()[2].GetComponentInChildren<UIButtonMessageWithParam>());
		Assert.Equal("100", GameHost.Popup<DialogAchievementRewardCollected>(shell).rewardQuantity.text);
		AssertCurrencies(iHard, iSoft + 100);
		Assert.Equal(1, Achievements.HowManyDoesUserHaveUncollected());
		Assert.Contains("Collected=\"Bronze\"", TelbetoServer.GetPlayer(user.ID).attributes["UserAchievementData"].ToString());
	}

	static LeaderboardData Leaderboard(ELeaderboardType type, ELeaderboardScope scope, ELeaderboardRecency recency)
	{
		LeaderboardData data = null;
		GameHost.Storage.GetLeaderboardEntries(type, scope, recency, delegate(LeaderboardData d) { data = d; });
		GameHost.StepUntil(() => data != null);
		return data;
	}

	[Fact]
	public void Job18_LeaderboardsAndPriorPeriodReward()
	{
		Boot();
		ShellManager shell = Shell();
		shell.priorStandingsDialogPrefab = EngineHost.Prefab<DialogYourPriorLeaders>();
		DialogYourPriorLeaders prior = shell.priorStandingsDialogPrefab.GetComponent<DialogYourPriorLeaders>();
		prior.YourRank = shell.priorStandingsDialogPrefab.AddComponent<UILabel>();
		prior.RewardStatusLabel = shell.priorStandingsDialogPrefab.AddComponent<UILabel>();
		prior.RewardItemCurrencyPrefab = EngineHost.Prefab<RewardItemCurrency>();
		long iHard = GameHost.User.HardCurrency, iSoft = GameHost.User.SoftCurrency;
		LeadersMenu leaders = Menu<LeadersMenu>(shell, "leadersScreen");
		leaders.leaderItemPrefab = GameHost.Prefab<LeaderItem>();
		System.Func<LeaderItem> row = () => leaders.table.GetComponentInChildren<LeaderItem>();

		// A finished inning and a won game add to the user's entries, listed by the daily Hits and weekly Runs boards.
		bool bAdded = false;
		GameHost.Storage.AddToLeaderboardEntry(4, 2, 1, delegate(bool b) { bAdded = b; });
		GameHost.StepUntil(() => bAdded);
		shell.CompeteDailyPressed();
		GameHost.StepUntil(() => row() != null);
		Assert.Equal("#1 " + GameHost.User.Name + " 4", row().RankLabel.text + " " + row().NameLabel.text + " " + row().ValueLabel.text);
		shell.CompeteWeeklyPressed();
		leaders.RunsPressed();
		GameHost.StepUntil(() => row() != null && row().ValueLabel.text == "2");
		Assert.Equal(1, Leaderboard(ELeaderboardType.Wins, ELeaderboardScope.Weekly, ELeaderboardRecency.Current).me.rank);

		// A day later the daily Hits board is the prior one: its top rank earns the configured cash, once.
		LeaderboardData prev = Leaderboard(ELeaderboardType.Hits, ELeaderboardScope.Daily, ELeaderboardRecency.Previous);
		Assert.Null(prev.me);
		TelbetoServer.Leaderboards[prev.leaderboardName] = TelbetoServer.Leaderboards[Leaderboard(ELeaderboardType.Hits, ELeaderboardScope.Daily, ELeaderboardRecency.Current).leaderboardName];
		prev = Leaderboard(ELeaderboardType.Hits, ELeaderboardScope.Daily, ELeaderboardRecency.Previous);
		shell.CompeteDailyPressed();
		leaders.HitsPressed();
		GameHost.StepUntil(() => row() != null && row().ValueLabel.text == "4");
		leaders.PriorStandingsPressed();
		GameHost.StepUntil(() => GameHost.Popup<DialogYourPriorLeaders>(shell) != null);
		DialogYourPriorLeaders dialog = GameHost.Popup<DialogYourPriorLeaders>(shell);
		Assert.Equal("#1", dialog.YourRank.text);
		dialog.CollectAction();
		GameHost.StepUntil(() => GameHost.User.SoftCurrency == iSoft + 300);
		AssertCurrencies(iHard, iSoft + 300);
		Assert.Contains(prev.leaderboardName, TelbetoServer.GetPlayer(GameHost.User.ID).attributes["LeaderboardRewardsClaimed"].ToString());

		dialog.Set(prev, ELeaderboardType.Hits, ELeaderboardScope.Daily);
		Assert.Equal("Reward has been already collected", dialog.RewardStatusLabel.text);
	}

	/// <summary>Another player on the server with the user's team and matchmaking scores.</summary>
	static TelbetoServer.Player Rival(int i)
	{
		TelbetoServer.Player rival = TelbetoServer.LoginDevice("rival" + i, "test");
		rival.attributes = new Dictionary<string, object>(TelbetoServer.GetPlayer(GameHost.User.ID).attributes);
		foreach (Dictionary<string, long> scores in TelbetoServer.MatchmakingScores.Values)
		{
			long lScore;
			if (scores.TryGetValue(GameHost.User.ID, out lScore)) scores[rival.playerId] = lScore;
		}
		return rival;
	}

	[Fact]
	public void Job19_LeaguesJoinPlayViewCollectWithdraw()
	{
		Boot();
		ShellManager shell = Shell();
		shell.playerAcquiredPrefab = GameHost.Prefab<DialogPlayerAcquired>();
		shell.playerAcquiredPrefab.GetComponent<DialogPlayerAcquired>().StarRatingPrefab = EngineHost.Prefab<StarRating>();
		shell.leagueInfoDialogPrefab = GameHost.Prefab<LeagueInfoDialog>();
		LeagueInfoDialog info = shell.leagueInfoDialogPrefab.GetComponent<LeagueInfoDialog>();
		info.standingsHeaderItem = EngineHost.Prefab<UIWidget>();
		info.standingItem = EngineHost.Prefab<LeagueStandingItem>();
		LeaguesListMenu list = Menu<LeaguesListMenu>(shell, "leaguesStandardMenu");
		LeaguesInProgressMenu mine = Menu<LeaguesInProgressMenu>(shell, "leaguesInProgressMenu");
		list.leagueItemPrefab = mine.leagueItemPrefab = EngineHost.Prefab<LeagueItem>();
		list.Init();
		mine.Init();
		Assert.Single(list.table.GetComponentsInChildren<LeagueItem>());
		long iHard = GameHost.User.HardCurrency, iSoft = GameHost.User.SoftCurrency;

		// Join for cash, withdraw before it starts (refund), join again for gold.
		list.gameObject.SendMessage("JoinSoftPressed", "Weekend");
		GameHost.StepUntil(() => shell.ActiveMenu == mine);
		AssertCurrencies(iHard, iSoft - 500);
		Assert.Single(mine.table.GetComponentsInChildren<LeagueItem>());
		mine.gameObject.SendMessage("WithdrawPressed", GameHost.User.LeagueList.Items[0]);
		GameHost.StepUntil(() => GameHost.User.LeagueList.Items.Count == 0);
		Assert.Empty(TelbetoServer.Groups);
		AssertCurrencies(iHard, iSoft);
		list.gameObject.SendMessage("JoinHardPressed", "Weekend");
		GameHost.StepUntil(() => GameHost.User.LeagueList.Items.Count == 1);
		AssertCurrencies(iHard - 5, iSoft);

		// Three rivals (with the user's team) fill the league, which starts.
		TelbetoServer.Group group = new List<TelbetoServer.Group>(TelbetoServer.Groups.Values)[0];
		for (int i = 0; i < 3; i++)
		{
			TelbetoServer.Player rival = Rival(i);
			LeagueUserData entry = new LeagueUserData();
			entry.ID = rival.playerId;
			entry.Name = rival.nickName;
			entry.JoinedLeagueTime = System.DateTime.UtcNow.AddMinutes(i);
			JoinLeagueRequest join = new JoinLeagueRequest();
			join.LeagueTypeId = "Weekend";
			join.UserBucket = (string)group.attributes["UserBucket"];
			join.LeagueUserDataXML = entry.ToXML();
			TelbetoServer.CustomGameServerMessage(rival.playerId, Zenmetor.DataManager.JSON.Encode(join), new CustomGameServerMessageResponse());
		}
		GameHost.Storage.RefreshLeagues();
		GameHost.StepUntil(() => GameHost.User.LeagueList.Items[0].LeagueStarted);
		LeagueData league = GameHost.User.LeagueList.Items[0];
		Assert.Equal(ELeagueStatus.InProgress, league.GetStatus());

		// View: the standings list the four members.
		mine.gameObject.SendMessage("ViewLeaguePressed", league);
		Assert.Equal(4, GameHost.Popup<LeagueInfoDialog>(shell).table.GetComponentsInChildren<LeagueStandingItem>().Length);

		// Play: a home game against the first rival; its win is saved to the league.
		mine.gameObject.SendMessage("StartGamePressed", league);
		GameHost.StepUntil(() => AppManager.Instance.ActiveGame != null && AppManager.Instance.ActiveGame.LeagueID == league.LeagueId);
		GameData game = AppManager.Instance.ActiveGame;
		Assert.Equal(MatchType.LeagueSimulation, game.Matchup);
		game.Scoreboard.HomeTeamScore = 5;
		Assert.True(AppManager.Instance.GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(game, false));
		bool bSaved = false;
		GameHost.Storage.UpdateLeagueUserData(league, delegate(bool b) { bSaved = b; });
		GameHost.StepUntil(() => bSaved);

		// Collect: once the league has expired, first place earns a free agent.
		group.attributes["ExpirationTime"] = System.DateTime.UtcNow.AddMinutes(-1).ToString("o");
		GameHost.Storage.RefreshLeagues();
		GameHost.StepUntil(() => GameHost.User.LeagueList.Items[0].GetStatus() == ELeagueStatus.WaitingToCollectReward);
		int iInactive = GameHost.User.InactivePlayers.PlayerIds.Count;
		mine.gameObject.SendMessage("CollectPressed", GameHost.User.LeagueList.Items[0]);
		GameHost.StepUntil(() => GameHost.Popup<DialogPlayerAcquired>(shell) != null);
		Assert.Equal(ELeagueStatus.Done, GameHost.User.LeagueList.Items[0].GetStatus());
		Assert.Equal(iInactive + 1, GameHost.User.InactivePlayers.PlayerIds.Count);
		Assert.Contains("RewardCollected=\"true\"", (string)group.attributes[GameHost.User.ID]);

		// The refreshed menu takes the next collect (the reward made due again on the server, as a second league's would be).
		group.attributes[GameHost.User.ID] = ((string)group.attributes[GameHost.User.ID]).Replace("RewardCollected=\"true\"", "RewardCollected=\"false\"");
		GameHost.Storage.RefreshLeagues();
		GameHost.StepUntil(() => GameHost.User.LeagueList.Items[0].GetStatus() == ELeagueStatus.WaitingToCollectReward);
		mine.gameObject.SendMessage("CollectPressed", GameHost.User.LeagueList.Items[0]);
		GameHost.StepUntil(() => GameHost.User.InactivePlayers.PlayerIds.Count == iInactive + 2);

		// Too little cash for the entry fee: the not-enough dialog asks for cash.
		shell.notEnoughCurrencyDialogPrefab = GameHost.Prefab<DialogNotEnoughCurrency>();
		GameHost.ApplyCurrencyDelta(ECurrencyType.SOFT, 100 - (int)iSoft);
		list.gameObject.SendMessage("JoinSoftPressed", "Weekend");
		Assert.True(GameHost.Popup<DialogNotEnoughCurrency>(shell).softCurrencyIcon.activeSelf);
		Assert.Single(GameHost.User.LeagueList.Items);
	}

	/// <summary>Ends the active game with the user's and the opponent's runs, as the game end records a tournament round.</summary>
	static void FinishTournamentGame(int iUserRuns, int iOpponentRuns)
	{
		GameData game = AppManager.Instance.ActiveGame;
		bool bVisiting = game.IsCurrentUserVisitingTeam();
		game.Scoreboard.VisitingTeamScore = bVisiting ? iUserRuns : iOpponentRuns;
		game.Scoreboard.HomeTeamScore = bVisiting ? iOpponentRuns : iUserRuns;
		Assert.True(AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser(game));
	}

	[Fact]
	public void Job20_BracketTournamentJoinPlayRestartCollect()
	{
		Boot();
		ShellManager shell = Shell();
		for (int i = 0; i < 4; i++) Rival(i);
		CompeteTournamentsMenu menu = Menu<CompeteTournamentsMenu>(shell, "competeTournamentsMenu");
		menu.TurnHeaderPrefab = EngineHost.Prefab<TurnHeader>();
		menu.SinglePlayerTournametItemPrefab = GameHost.Prefab<SinglePlayerTournamentItem>();
		menu.TournamentStandingsItemPrefab = GameHost.Prefab<TournamentStandingsItem>();
		menu.Init();
		long iHard = GameHost.User.HardCurrency, iSoft = GameHost.User.SoftCurrency;

		// Join: the entry fee is paid and four rounds are drawn from the rivals.
		menu.table.GetComponentsInChildren<SinglePlayerTournamentItem>()[0].JoinAction();
		GameHost.StepUntil(() => menu.table.GetComponentsInChildren<TournamentStandingsItem>().Length == 1);
		BracketTournamentData data = GameHost.User.BracketTournamentData;
		Assert.Equal("Cup1", data.BracketTournamentId);
		Assert.Equal(4, data.Rounds.Count);
		AssertCurrencies(iHard, iSoft - 800);

		// Play the four rounds; the first game is lost, and restarted at its end for the round 1 replay fee.
		for (int iRound = 0; iRound < 4; iRound++)
		{
			menu.table.GetComponentsInChildren<TournamentStandingsItem>()[0].ButtonAction();
			GameHost.StepUntil(() => AppManager.Instance.ActiveGame != null && AppManager.Instance.ActiveGame.ID == data.Rounds[iRound].GameID);
			Assert.Equal(MatchType.TournamentSimulation, AppManager.Instance.ActiveGame.Matchup);
			if (iRound == 0)
			{
				FinishTournamentGame(1, 3);
				Assert.True(data.Complete);
				GameplayManager gameplay = new GameObject("Gameplay").AddComponent<GameplayManager>();
				gameplay.enabled = false;
				HUDController hud = new GameObject("HUD").AddComponent<HUDController>();
				hud.enabled = false;
				hud.dialogFirstTurnPrefab = EngineHost.Prefab<DialogFirstTurn>();
				// With a dollar short of the replay fee the store opens.
				hud.purchaseCurrencyDialogPrefab = GameHost.Prefab<DialogPurchaseCurrency>();
				hud.popupsRoot = hud.transform;
				GameHost.ApplyCurrencyDelta(ECurrencyType.SOFT, 199 - (int)GameHost.User.SoftCurrency);
				gameplay.TryToRestartTournamentGame();
				GameHost.StepUntil(() => Object.FindObjectOfType(typeof(DialogPurchaseCurrency)) != null);
				GameHost.ApplyCurrencyDelta(ECurrencyType.SOFT, (int)iSoft - 800 - 199);
				gameplay.TryToRestartTournamentGame();
				GameHost.StepUntil(() => Object.FindObjectOfType(typeof(DialogFirstTurn)) != null);
				Assert.False(data.Complete);
				AssertCurrencies(iHard, iSoft - 1000);
				Assert.Equal(0, data.Rounds[0].Losses);
			}
			FinishTournamentGame(4, 2);
		}
		Assert.Equal(EBracketTournamentStatus.ReadyToCollectReward, BracketTournamentStatus.GetBracketTournamentStatus());

		// Collect: the reward player joins the team and the finished tournament is saved.
		int iInactive = GameHost.User.InactivePlayers.PlayerIds.Count;
		menu.table.GetComponentsInChildren<TournamentStandingsItem>()[0].ButtonAction();
		GameHost.StepUntil(() => menu.table.GetComponentsInChildren<TournamentStandingsItem>()[0].actionLabel.text == "Done");
		Assert.Equal(iInactive + 1, GameHost.User.InactivePlayers.PlayerIds.Count);
		Assert.Contains("Complete=\"true\"", TelbetoServer.GetPlayer(GameHost.User.ID).attributes["BracketTournamentData"].ToString());
	}
}
