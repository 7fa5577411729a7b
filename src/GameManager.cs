using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Sets up new games and, when a game ends for the local user, carries its outcome into the
/// user's progression, league, tournament and stats. CreateGame takes the visiting side first and
/// the home side second: the player who starts a game against a person bats first as the
/// visitors, while in the simulated game types (bonus, league, playoff, tournament) the user is
/// passed second and plays the home side.
/// </summary>
public class GameManager
{
	private const int ROTATION_SIZE = 5;
	private const int BOX_SCORE_PITCHER_SLOTS = 6;
	// A starter who pitched one of the user's last four games is still resting.
	private const int ROTATION_REST_GAMES = ROTATION_SIZE - 1;
	// A forfeit is recorded 9-0 unless the side that did not forfeit was already ahead.
	private const int FORFEIT_RUNS = 9;

	private static UserData LocalUser
	{
		get { return AppManager.Instance.StorageManager.UserData; }
	}

	public GameData CreateGame(MatchType matchType,
	                           string strVisitingID, string strVisitingName, RosterData visitingRoster, FranchiseRosterData visitingFranchiseRoster,
	                           UpgradesOwned visitingUpgrades, Gameplan visitingGameplan, Uniform visitingUniform, UserProgressionData visitingProgression,
	                           string strHomeID, string strHomeName, RosterData homeRoster, FranchiseRosterData homeFranchiseRoster,
	                           UpgradesOwned homeUpgrades, Gameplan homeGameplan, Uniform homeUniform, UserProgressionData homeProgression,
	                           string strLeagueID, DateTime dateTimeAutoExpire)
	{
		GameData game = new GameData();
		game.ID = Guid.NewGuid().ToString();
		game.Matchup = matchType;
		game.LeagueID = strLeagueID;
		game.DateTimeAutoExpire = dateTimeAutoExpire;
		game.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();

		game.VisitingTeam = CreateTeam(strVisitingID, strVisitingName, visitingRoster, visitingFranchiseRoster, visitingUpgrades, visitingGameplan, visitingUniform);
		game.HomeTeam = CreateTeam(strHomeID, strHomeName, homeRoster, homeFranchiseRoster, homeUpgrades, homeGameplan, homeUniform);
		game.VisitingTeamUniform = (visitingUniform != null) ? visitingUniform.VisitingUniform : null;
		game.HomeTeamUniform = (homeUniform != null) ? homeUniform.HomeUniform : null;
		game.VisitingTeamDivisionRank = (visitingProgression != null) ? visitingProgression.DivisionRank : 0;
		game.HomeTeamDivisionRank = (homeProgression != null) ? homeProgression.DivisionRank : 0;

		SetStartingPitcherForTeam(game.VisitingTeam, TakeStartingRotationSlot(strVisitingID));
		SetStartingPitcherForTeam(game.HomeTeam, TakeStartingRotationSlot(strHomeID));
		SetBattingOrderForTeamGivenOpposingPitcher(game.VisitingTeam, game.HomeTeam.Pitcher);
		SetBattingOrderForTeamGivenOpposingPitcher(game.HomeTeam, game.VisitingTeam.Pitcher);

		game.CurrentInningLog = CreateInningLog(game);
		return game;
	}

	/// <summary>
	/// The side plays a copy of the roster, so changes during the game never reach the owner's
	/// roster. Franchise players with games left take the slot that suits them best.
	/// </summary>
	private TeamData CreateTeam(string strUserID, string strName, RosterData roster, FranchiseRosterData franchiseRoster,
	                            UpgradesOwned upgrades, Gameplan gameplan, Uniform uniform)
	{
		TeamData team = new TeamData();
		team.UserID = strUserID;
		team.Name = strName;
		team.RosterData = Serializable<RosterData>.FromXML(roster.ToXML());
		team.UpgradesOwned = (upgrades != null) ? upgrades : new UpgradesOwned();
		team.Gameplan = (gameplan != null) ? gameplan : new Gameplan();
		if (uniform != null)
		{
			team.PrimaryDarkColor = uniform.PrimaryDarkColor;
			team.PrimaryLightColor = uniform.PrimaryLightColor;
		}

		if (franchiseRoster != null)
		{
			team.FranchisePlayersInGame = new List<string>();
			foreach (FranchiseRosterPlayer player in franchiseRoster.Players)
			{
				if (player.GamesLeft > 0 && !team.RosterData.Contains(player.ID))
				{
					ERosterPositionType ePos = team.RosterData.GetMostReasonableRosterSlotForPlayer(player.ID);
					if (ePos != ERosterPositionType.Inactive && team.RosterData.ReplaceWithFranchisePlayer(player.ID, ePos))
					{
						team.FranchisePlayersInGame.Add(player.ID);
					}
				}
			}
		}
		return team;
	}

	/// <summary>
	/// The local user starts his best rested starter and the rotation remembers it; any other
	/// side starts a starter of its rotation at random.
	/// </summary>
	private int TakeStartingRotationSlot(string strUserID)
	{
		if (strUserID != LocalUser.ID)
		{
			return UnityEngine.Random.Range(0, ROTATION_SIZE);
		}

		int iSlot = GetBestAvailablePitchingRotationSlotForUser();
		if (LocalUser.PitchingRotationData == null)
		{
			LocalUser.PitchingRotationData = new PitchingRotationData();
		}
		List<int> recentStarts = LocalUser.PitchingRotationData.RecentStarts;
		recentStarts.Add(iSlot);
		while (recentStarts.Count > ROTATION_REST_GAMES)
		{
			recentStarts.RemoveAt(0);
		}
		AppManager.Instance.StorageManager.SavePitchingRotationData(null);
		return iSlot;
	}

	/// <summary>
	/// The first rotation slot (SP1 first) whose starter did not pitch one of the user's last four
	/// games. With no rotation data every starter is rested, so SP1 is the answer.
	/// </summary>
	public int GetBestAvailablePitchingRotationSlotForUser()
	{
		PitchingRotationData rotation = LocalUser.PitchingRotationData;
		RosterData roster = LocalUser.RosterData;
		for (int iSlot = 0; iSlot < ROTATION_SIZE; iSlot++)
		{
			if (!string.IsNullOrEmpty(roster.GetID(ERosterPositionType.SP1 + iSlot)) &&
			    (rotation == null || !rotation.RecentStarts.Contains(iSlot)))
			{
				return iSlot;
			}
		}
		// Everybody has pitched lately: the one who rested longest starts.
		for (int iSlot = 0; iSlot < ROTATION_SIZE; iSlot++)
		{
			if (!string.IsNullOrEmpty(roster.GetID(ERosterPositionType.SP1 + iSlot)))
			{
				return (rotation != null && rotation.RecentStarts.Count > 0) ? rotation.RecentStarts[0] : iSlot;
			}
		}
		return 0;
	}

	/// <summary>
	/// Makes the starter in the rotation slot (0 for SP1) the side's pitcher; an empty slot falls
	/// back to the next filled one. Before any pitching change the box score lists him alone.
	/// </summary>
	public void SetStartingPitcherForTeam(TeamData team, int iRotationSlot)
	{
		string strPitcher = null;
		for (int i = 0; i < ROTATION_SIZE && string.IsNullOrEmpty(strPitcher); i++)
		{
			strPitcher = team.RosterData.GetID(ERosterPositionType.SP1 + (iRotationSlot + i) % ROTATION_SIZE);
		}

		team.Pitcher = strPitcher;
		team.CurrentPitcherInningsPitched = 0;
		team.CurrentPitcherRunsAllowed = 0;
		if (team.UsedPitchers == null)
		{
			team.BoxScoreOrderPitchers = new List<string>();
			team.BoxScoreOrderPitchers.Add(strPitcher);
			while (team.BoxScoreOrderPitchers.Count < BOX_SCORE_PITCHER_SLOTS)
			{
				team.BoxScoreOrderPitchers.Add("-1");
			}
		}
	}

	/// <summary>
	/// Orders the nine starters (catcher to designated hitter) by their hitting and power, with a
	/// bonus for batting from the side opposite the pitcher's hand (switch hitters always get it).
	/// The best bats third, the next cleanup, then the fastest of the rest lead off and bat second,
	/// and the others follow in order. Before any substitution the box score follows the order.
	/// </summary>
	public void SetBattingOrderForTeamGivenOpposingPitcher(TeamData team, string strOpposingPitcher)
	{
		PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
		PlayerData pitcher = players.getByID(strOpposingPitcher);

		List<PlayerData> batters = new List<PlayerData>();
		for (ERosterPositionType ePos = ERosterPositionType.Catcher; ePos <= ERosterPositionType.DesignatedHitter; ePos++)
		{
			PlayerData batter = players.getByID(team.RosterData.GetID(ePos));
			if (batter != null)
			{
				batters.Add(batter);
			}
		}
		batters.Sort(delegate(PlayerData a, PlayerData b) { return BattingStrength(b, pitcher).CompareTo(BattingStrength(a, pitcher)); });

		List<PlayerData> order = new List<PlayerData>();
		if (batters.Count >= 4)
		{
			PlayerData third = batters[0];
			PlayerData cleanup = batters[1];
			batters.RemoveRange(0, 2);
			List<PlayerData> fastest = new List<PlayerData>(batters);
			fastest.Sort(delegate(PlayerData a, PlayerData b) { return b.SpeedRating.CompareTo(a.SpeedRating); });
			order.Add(fastest[0]);
			order.Add(fastest[1]);
			order.Add(third);
			order.Add(cleanup);
			batters.Remove(fastest[0]);
			batters.Remove(fastest[1]);
		}
		order.AddRange(batters);

		team.BattingOrder = new List<string>();
		foreach (PlayerData batter in order)
		{
			team.BattingOrder.Add(batter.ID);
		}
		if (team.NextBatterSlot >= team.BattingOrder.Count)
		{
			team.NextBatterSlot = 0;
		}

		if (team.UsedSubs == null)
		{
			team.BoxScoreOrderBatters = new List<string>(team.BattingOrder);
			while (team.BoxScoreOrderBatters.Count < 12)
			{
				team.BoxScoreOrderBatters.Add("-1");
			}
		}
	}

	private static int BattingStrength(PlayerData batter, PlayerData pitcher)
	{
		int iStrength = batter.HittingRating + batter.PowerRating;
		if (pitcher != null && (batter.Handedness == EHandedness.Both || batter.Handedness != pitcher.Handedness))
		{
			iStrength += 10;
		}
		return iStrength;
	}

	/// <summary>
	/// Moves the scoreboard from the break after a half inning (Middle or End) to the next half:
	/// the finished inning log is closed, the count, outs and bases are cleared, and the new half
	/// gets its own inning log. Inside a half only the log is made, when there is none yet, or
	/// when bResetInningLog asks for a fresh one.
	/// </summary>
	public void UpdateScoreboardForNewInning(GameData game, bool bResetInningLog)
	{
		ScoreboardData scoreboard = game.Scoreboard;
		bool bNewHalf = true;
		switch (scoreboard.InningHalf)
		{
			case EInningHalf.Middle:
				scoreboard.InningHalf = EInningHalf.Bottom;
				break;
			case EInningHalf.End:
				scoreboard.Inning++;
				scoreboard.InningHalf = EInningHalf.Top;
				break;
			case EInningHalf.Undefined:
				scoreboard.InningHalf = EInningHalf.Top;
				break;
			default:
				bNewHalf = false;
				break;
		}

		if (bNewHalf)
		{
			if (game.CurrentInningLog != null)
			{
				game.CurrentInningLog.InningIsComplete = scoreboard.Outs >= 3;
				game.CurrentInningLog.VisitingTeamOutgoingScore = scoreboard.VisitingTeamScore;
				game.CurrentInningLog.HomeTeamOutgoingScore = scoreboard.HomeTeamScore;
			}
			scoreboard.Outs = 0;
			scoreboard.Balls = 0;
			scoreboard.Strikes = 0;
			scoreboard.PlayerOnFirst = "-1";
			scoreboard.PlayerOnSecond = "-1";
			scoreboard.PlayerOnThird = "-1";
			scoreboard.EarnedRunPlayerOnFirst = "-1";
			scoreboard.EarnedRunPlayerOnSecond = "-1";
			scoreboard.EarnedRunPlayerOnThird = "-1";
			scoreboard.EarnedRunOuts = 0;
		}

		if (bNewHalf || bResetInningLog || game.CurrentInningLog == null)
		{
			game.CurrentInningLog = CreateInningLog(game);
		}
	}

	private InningLogEntry CreateInningLog(GameData game)
	{
		InningLogEntry log = new InningLogEntry();
		log.BattingTeamName = game.BattingTeam.Name;
		log.BattingTeamID = game.BattingTeam.UserID;
		log.PitchingTeamName = game.PitchingTeam.Name;
		PlayerData pitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(game.PitchingTeam.Pitcher);
		if (pitcher != null)
		{
			log.PitcherName = pitcher.Firstname + " " + pitcher.Lastname;
		}
		log.VisitingTeamIncomingScore = game.Scoreboard.VisitingTeamScore;
		log.HomeTeamIncomingScore = game.Scoreboard.HomeTeamScore;
		return log;
	}

	/// <summary>
	/// Ends the game as a forfeit by the side given; the other side wins.
	/// </summary>
	private void RecordForfeit(GameData game, string strForfeitedBy)
	{
		ScoreboardData scoreboard = game.Scoreboard;
		bool bHomeForfeits = game.HomeTeam.UserID == strForfeitedBy;
		int iForfeiter = bHomeForfeits ? scoreboard.HomeTeamScore : scoreboard.VisitingTeamScore;
		int iWinner = bHomeForfeits ? scoreboard.VisitingTeamScore : scoreboard.HomeTeamScore;
		if (iWinner <= iForfeiter)
		{
			scoreboard.HomeTeamScore = bHomeForfeits ? 0 : FORFEIT_RUNS;
			scoreboard.VisitingTeamScore = bHomeForfeits ? FORFEIT_RUNS : 0;
		}
		game.ResignedBy = strForfeitedBy;
		game.MarkComplete();
		game.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();
	}

	/// <summary>
	/// The opponent let the game run out: he forfeits it, and it still has to be expired on his
	/// side.
	/// </summary>
	public void ExpireGameForOpponent(GameData game)
	{
		if (game == null || game.Complete)
		{
			return;
		}
		string strOpponentID = game.OpponentID(LocalUser.ID);
		RecordForfeit(game, strOpponentID);
		game.NeedToExpireFor = strOpponentID;
	}

	/// <summary>
	/// The local user gives up the active game. Returns whether the game counts as a played
	/// (lost) game for him: every game does except the tutorial and one already over.
	/// </summary>
	public bool MarkActiveGameAsResigned()
	{
		GameData game = AppManager.Instance.ActiveGame;
		if (game == null || game.Complete)
		{
			return false;
		}
		RecordForfeit(game, LocalUser.ID);
		game.IsDirtyAndNeedsSave = true;
		return DoesResigningCountAsLoss(game);
	}

	/// <summary>
	/// Resigning counts as a loss in every game but the tutorial.
	/// </summary>
	public bool DoesResigningCountAsLoss(GameData game)
	{
		return !game.IsTutorial && game.Matchup != MatchType.Tutorial && game.Matchup != MatchType.TutorialSimulation;
	}

	private static bool IsLocalUserVisiting(GameData game)
	{
		return game.VisitingTeam.UserID == LocalUser.ID;
	}

	private static bool DidLocalUserWin(GameData game)
	{
		return game.Complete ? game.WinnerID == LocalUser.ID : game.DidCurrentUserWon();
	}

	/// <summary>
	/// Carries a finished game into the user's progression. In the regular season a win over a
	/// team of the user's division or a higher one is a division win, and enough of them reach the
	/// playoffs. A playoff game counts towards the series: winning it promotes the user (or, in the
	/// top division, adds a championship), losing it sends him back to the regular season. Returns
	/// whether the progression changed and must be saved.
	/// </summary>
	public bool UpdateProgressionInfoForLocalUser(GameData game)
	{
		UserProgressionData progression = LocalUser.UserProgressionData;
		bool bChanged = progression.JustMadePlayoffs || progression.JustWonPlayoffsAndGotPromoted ||
		                progression.JustWonPlayoffsForHighestDivChampionship || progression.JustLostPlayoffs;
		progression.JustMadePlayoffs = false;
		progression.JustWonPlayoffsAndGotPromoted = false;
		progression.JustWonPlayoffsForHighestDivChampionship = false;
		progression.JustLostPlayoffs = false;

		if (game.IsTutorial || game.Matchup == MatchType.Tutorial || game.Matchup == MatchType.TutorialSimulation)
		{
			return bChanged;
		}

		ProgressionDivisions divisions = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions;
		ProgressionDivision division = divisions.getByRank(progression.DivisionRank);
		bool bWon = DidLocalUserWin(game);

		if (game.Matchup == MatchType.PlayoffSimulation)
		{
			if (!progression.CurrentlyInPlayoffs)
			{
				return bChanged;
			}
			if (bWon)
			{
				progression.PlayoffWins++;
			}
			else
			{
				progression.PlayoffLosses++;
			}

			if (progression.PlayoffWins >= division.WinsToCompletePlayoffs)
			{
				progression.DivisionRankForMostRecentPlayoffWin = progression.DivisionRank;
				if (progression.DivisionRank < divisions.getMaxDivisionRank())
				{
					progression.DivisionRank++;
					progression.JustWonPlayoffsAndGotPromoted = true;
				}
				else
				{
					progression.HighestDivisionChampionships++;
					progression.JustWonPlayoffsForHighestDivChampionship = true;
				}
				EndPlayoffs(progression);
			}
			else if (progression.PlayoffLosses >= division.WinsToCompletePlayoffs)
			{
				progression.JustLostPlayoffs = true;
				EndPlayoffs(progression);
			}
			return true;
		}

		if (progression.CurrentlyInPlayoffs || !bWon)
		{
			return bChanged;
		}
		int iOpponentRank = IsLocalUserVisiting(game) ? game.HomeTeamDivisionRank : game.VisitingTeamDivisionRank;
		if (progression.DivisionRank > iOpponentRank)
		{
			return bChanged;
		}

		progression.DivisionWins++;
		if (progression.DivisionWins >= division.WinsToReachPlayoffs)
		{
			progression.CurrentlyInPlayoffs = true;
			progression.JustMadePlayoffs = true;
			progression.PlayoffWins = 0;
			progression.PlayoffLosses = 0;
		}
		return true;
	}

	private static void EndPlayoffs(UserProgressionData progression)
	{
		progression.CurrentlyInPlayoffs = false;
		progression.PlayoffWins = 0;
		progression.PlayoffLosses = 0;
		progression.DivisionWins = 0;
	}

	/// <summary>
	/// Records the result of a league game the local user played at home in his own entry of the
	/// league; a resigned game goes in as a forfeit loss. Returns whether an entry was added.
	/// </summary>
	public bool UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(GameData game, bool bResigned)
	{
		LeagueData league = (LocalUser.LeagueList != null) ? LocalUser.LeagueList.Get(game.LeagueID) : null;
		LeagueUserData entry = (league != null) ? league.GetLeagueUserDataForID(LocalUser.ID) : null;
		if (entry == null)
		{
			return false;
		}

		bool bVisiting = IsLocalUserVisiting(game);
		LeagueGameProgressionData result = new LeagueGameProgressionData();
		result.OpponentId = game.OpponentID(LocalUser.ID);
		result.UserFinalScore = bVisiting ? game.Scoreboard.VisitingTeamScore : game.Scoreboard.HomeTeamScore;
		result.OpponentFinalScore = bVisiting ? game.Scoreboard.HomeTeamScore : game.Scoreboard.VisitingTeamScore;
		if (bResigned && result.UserFinalScore >= result.OpponentFinalScore)
		{
			result.UserFinalScore = 0;
			result.OpponentFinalScore = FORFEIT_RUNS;
		}
		result.CompletionTime = AppManager.Instance.StorageManager.CurrentDateTime();

		if (entry.LeagueGameProgressionDataList == null)
		{
			entry.LeagueGameProgressionDataList = new List<LeagueGameProgressionData>();
		}
		entry.LeagueGameProgressionDataList.Add(result);
		return true;
	}

	/// <summary>
	/// Records the game of the current tournament round. A win moves the user to the next round,
	/// and winning the last round makes the reward collectable; a loss ends the tournament.
	/// Returns whether the tournament data changed.
	/// </summary>
	public bool UpdateBracketTournamentInfoForLocalUser(GameData game)
	{
		BracketTournamentData tournament = LocalUser.BracketTournamentData;
		if (tournament == null || tournament.Complete || tournament.CanCollectRewardNow)
		{
			return false;
		}
		BracketTournamentRoundData round = tournament.GetRoundDataFromIndex(tournament.RoundIndex);
		if (round == null)
		{
			return false;
		}

		bool bVisiting = IsLocalUserVisiting(game);
		round.FinalScoreUserMostRecentGame = bVisiting ? game.Scoreboard.VisitingTeamScore : game.Scoreboard.HomeTeamScore;
		round.FinalScoreOpponentMostRecentGame = bVisiting ? game.Scoreboard.HomeTeamScore : game.Scoreboard.VisitingTeamScore;
		if (DidLocalUserWin(game))
		{
			round.Wins++;
			tournament.RoundIndex++;
			if (tournament.GetRoundDataFromIndex(tournament.RoundIndex) == null)
			{
				tournament.CanCollectRewardNow = true;
			}
		}
		else
		{
			round.Losses++;
			tournament.Complete = true;
		}
		return true;
	}

	/// <summary>
	/// Adds the game's stats of the user's side (and of the side he faced) to his totals, counts
	/// the result overall and head to head, and marks his side's post-game update as done, so a
	/// game is counted once.
	/// </summary>
	public void UpdateAllUserTeamAndPlayerStatsForLocalUser(GameData game)
	{
		bool bVisiting = IsLocalUserVisiting(game);
		if (bVisiting ? game.VisitingTeamUserDataPostGameUpdate : game.HomeTeamUserDataPostGameUpdate)
		{
			return;
		}
		if (bVisiting)
		{
			game.VisitingTeamUserDataPostGameUpdate = true;
		}
		else
		{
			game.HomeTeamUserDataPostGameUpdate = true;
		}
		if (game.IsTutorial || game.Matchup == MatchType.Tutorial || game.Matchup == MatchType.TutorialSimulation)
		{
			return;
		}

		UserData user = LocalUser;
		TeamData ours = bVisiting ? game.VisitingTeam : game.HomeTeam;
		TeamData theirs = bVisiting ? game.HomeTeam : game.VisitingTeam;
		AddStats(user.ForTeamStats, ours.TeamStats);
		AddStats(user.AgainstTeamStats, theirs.TeamStats);
		foreach (KeyValuePair<string, Stats> line in ours.PlayerStats.Items)
		{
			foreach (EStats eStat in Enum.GetValues(typeof(EStats)))
			{
				int iValue = line.Value.Get(eStat);
				if (iValue != 0)
				{
					user.PlayerStats.AddTo(line.Key, eStat, iValue);
				}
			}
		}

		bool bWon = DidLocalUserWin(game);
		UserStatData statData = user.UserStatData;
		if (bWon)
		{
			statData.OverallWins++;
		}
		else
		{
			statData.OverallLosses++;
		}
		statData.OverallStreak = NextStreak(statData.OverallStreak, bWon);

		if (statData.HeadToHeadStats == null)
		{
			statData.HeadToHeadStats = new List<HeadToHeadStat>();
		}
		HeadToHeadStat headToHead = statData.HeadToHeadStats.Find(item => item.OpponentID == theirs.UserID);
		if (headToHead == null)
		{
			headToHead = new HeadToHeadStat();
			headToHead.OpponentID = theirs.UserID;
			statData.HeadToHeadStats.Add(headToHead);
		}
		headToHead.OpponentName = theirs.Name;
		if (bWon)
		{
			headToHead.Wins++;
		}
		else
		{
			headToHead.Losses++;
		}
		headToHead.Streak = NextStreak(headToHead.Streak, bWon);
	}

	private static void AddStats(Stats total, Stats game)
	{
		foreach (EStats eStat in Enum.GetValues(typeof(EStats)))
		{
			int iValue = game.Get(eStat);
			if (iValue != 0)
			{
				total.AddTo(eStat, iValue);
			}
		}
	}

	// Positive streaks count wins in a row, negative ones losses.
	private static int NextStreak(int iStreak, bool bWon)
	{
		if (bWon)
		{
			return (iStreak > 0) ? iStreak + 1 : 1;
		}
		return (iStreak < 0) ? iStreak - 1 : -1;
	}
}

/// <summary>
/// The rotation slots (0 for SP1) that started the user's last games, oldest first; GameManager
/// keeps the last four.
/// </summary>
public partial class PitchingRotationData
{
	[XmlElement("RecentStart")]
	public List<int> RecentStarts = new List<int>();
}
