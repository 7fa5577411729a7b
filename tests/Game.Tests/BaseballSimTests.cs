/*
 * Tests BaseballSim's end-of-play and pitcher-fatigue rules against a freshly created game.
 * StartGame boots the host, creates the game, makes it the active game, prepares the scoreboard
 * for a new inning and attaches a new sim with its FieldingManager. The scoreboard tests set the
 * runners and outs directly with Put, force a hit result, run UpdateGameStatusAtEndOfPlay and then
 * read the scoreboard.
 */
using UnityEngine;
using Xunit;

// The play simulation on two teams from the shipped data (the tutorial side visiting the new user's team).
public class BaseballSimTests
{
	/// <summary>
	/// Shared by all tests and replaced on each StartGame call, so a test uses only the sim it
	/// built.
	/// </summary>
	static BaseballSim sim;

	static GameData StartGame()
	{
		GameHost.Boot();
		UserData visitor = GameHost.Storage.Configuration.TutorialUserData, user = GameHost.User;
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.RandomOpponent,
			visitor.ID, visitor.Name, visitor.RosterData, null, visitor.UpgradesOwned, visitor.Gameplan, visitor.ActiveUniform, null,
			user.ID, user.Name, user.RosterData, null, user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			null, System.DateTime.MaxValue);
		// The sim is never handed the game, yet its plays show up on this game's scoreboard, so
		// the game must be active before any play runs.
		AppManager.Instance.ActiveGame = game;
		AppManager.Instance.GameManager.UpdateScoreboardForNewInning(game, false);
		GameObject go = new GameObject("Sim");
		sim = go.AddComponent<BaseballSim>();
		sim.Init(go.AddComponent<FieldingManager>());
		return game;
	}

	static PlayerData Player(string strID) { return GameHost.Storage.PlayerDataList.getByID(strID); }
	/// <summary>
	/// The next batter is the one in the batting team's order at NextBatterSlot, looked up in the
	/// stored player list.
	/// </summary>
	static PlayerData Batter(GameData game) { return Player(game.BattingTeam.BattingOrder[game.BattingTeam.NextBatterSlot]); }

	/// <summary>
	/// Writes each base and its earned-run copy together so the two stay equal; the tests pass "-1"
	/// for an empty base. Scores are left untouched.
	/// </summary>
	static void Put(ScoreboardData board, string strFirst, string strSecond, string strThird, int iOuts)
	{
		board.PlayerOnFirst = board.EarnedRunPlayerOnFirst = strFirst;
		board.PlayerOnSecond = board.EarnedRunPlayerOnSecond = strSecond;
		board.PlayerOnThird = board.EarnedRunPlayerOnThird = strThird;
		board.Outs = board.EarnedRunOuts = iOuts;
	}

	[Fact]
	public void WalkAndStrikeoutMoveTheBasesAndOuts()
	{
		GameData game = StartGame();
		ScoreboardData board = game.Scoreboard;
		// Visiting batters from slots 5 to 7, used here only as runner IDs.
		string a = game.VisitingTeam.BattingOrder[5], b = game.VisitingTeam.BattingOrder[6], c = game.VisitingTeam.BattingOrder[7];
		PlayerData batter = Batter(game);

		// A walk with the bases loaded forces in a run; the batter takes first.
		Put(board, a, b, c, 1);
		sim.ForceHitResultToWalk();
		sim.UpdateGameStatusAtEndOfPlay(batter);
		Assert.Equal(1, board.VisitingTeamScore);
		Assert.Equal(batter.ID, board.PlayerOnFirst);
		Assert.Equal(a, board.PlayerOnSecond);
		Assert.Equal(b, board.PlayerOnThird);
		Assert.Equal(1, board.Outs);

		// A walk with only third taken leaves the runner there.
		Put(board, "-1", "-1", c, 1);
		// First and second are empty, so nothing is forced and c holds.
		sim.ForceHitResultToWalk();
		sim.UpdateGameStatusAtEndOfPlay(batter);
		// Still 1, because Put keeps the score: this is the run forced in by the first walk.
		Assert.Equal(1, board.VisitingTeamScore);
		Assert.Equal(c, board.PlayerOnThird);

		// A strikeout for the third out scores nobody.
		Put(board, a, "-1", c, 2);
		// Two outs plus the strikeout make three, so the runner on third cannot score.
		sim.ForceHitResultToStrikeout();
		sim.UpdateGameStatusAtEndOfPlay(batter);
		Assert.Equal(3, board.Outs);
		Assert.Equal(1, board.VisitingTeamScore);
	}

	[Fact]
	public void FlyOutWithRunnersHoldingIsOneOutAndNoRun()
	{
		GameData game = StartGame();
		ScoreboardData board = game.Scoreboard;
		string a = game.VisitingTeam.BattingOrder[5], b = game.VisitingTeam.BattingOrder[6];
		PlayerData batter = Batter(game);
		Put(board, "-1", b, a, 0);
		// The score is set to 1 so that "no run" is checked against a known total.
		board.VisitingTeamScore = 1;

		// A fly out with runners holding is one out and no run.
		sim.DetermineTutorialHitResult(1);
		sim.UpdateGameStatusAtEndOfPlay(batter);
		Assert.Equal(1, board.Outs);
		Assert.Equal(1, board.VisitingTeamScore);
		Assert.Equal(a, board.PlayerOnThird);
	}

	[Fact]
	public void StarterTiresAfterSixInningsAndLosesArm()
	{
		GameData game = StartGame();
		TeamData home = game.HomeTeam;
		// Taken before any fatigue, as the base for both arm checks.
		int iArm = Player(home.Pitcher).ArmRating;
		// After five innings the pitcher is still Strong and the arm rating is unchanged.
		for (int i = 0; i < 5; i++) sim.CreditTeamPitcherWithInningPitchedForFatigueComputation();
		Assert.Equal(BaseballSim.EPitcherFatigue.Strong, sim.GetPitcherFatigueForTeamsCurrentPitcher(home));
		Assert.Equal(iArm, sim.GetModifiedArmRatingDueToCurrentPitcherFatigue(iArm));
		// The sixth inning moves the pitcher to Tiring.
		sim.CreditTeamPitcherWithInningPitchedForFatigueComputation();
		Assert.Equal(BaseballSim.EPitcherFatigue.Tiring, sim.GetPitcherFatigueForTeamsCurrentPitcher(home));
		sim.CreditTeamPitcherWithInningPitchedForFatigueComputation();
		sim.CreditTeamPitcherWithInningPitchedForFatigueComputation();
		Assert.Equal(BaseballSim.EPitcherFatigue.Drained, sim.GetPitcherFatigueForTeamsCurrentPitcher(home));
		// After eight innings the pitcher is Drained: the arm drops by 2 but not below 1, so 5
		// becomes 3 and 2 becomes 1.
		Assert.Equal(System.Math.Max(1, iArm - 2), sim.GetModifiedArmRatingDueToCurrentPitcherFatigue(iArm));
		// Every credit went to the home pitcher, so the visitors' count stays at 0.
		Assert.Equal(0, game.VisitingTeam.CurrentPitcherInningsPitched);
	}
}
