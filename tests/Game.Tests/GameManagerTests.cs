/*
 * Boots a fresh device and builds games through GameManager.CreateGame, with the configuration's
 * tutorial user as visitor and the booted user at home. The tests then check the starter rotation,
 * the batting order, progression into and through the playoffs, and reward amounts. Each test
 * calls GameHost.Boot first, because the helpers read the booted storage and user.
 */
using System;
using Xunit;

// The rules of GameManager.CreateGame and of the rewards, on the shipped data and the server stand-in.
public class GameManagerTests
{
	/// <summary>
	/// The visitor gets a fresh progression holding only iOpponentRank, and the home side uses the
	/// booted user's own progression. Each call therefore advances that user's rotation and
	/// progression state.
	/// </summary>
	static GameData NewGame(MatchType matchType, int iOpponentRank)
	{
		UserData visitor = GameHost.Storage.Configuration.TutorialUserData, user = GameHost.User;
		UserProgressionData opponent = new UserProgressionData();
		opponent.DivisionRank = iOpponentRank;
		return AppManager.Instance.GameManager.CreateGame(matchType,
			visitor.ID, visitor.Name, visitor.RosterData, null, visitor.UpgradesOwned, visitor.Gameplan, visitor.ActiveUniform, opponent,
			user.ID, user.Name, user.RosterData, null, user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			null, DateTime.MaxValue);
	}

	[Fact]
	public void CreateGameStartsTheRestedStarterAndOrdersTheBatters()
	{
		GameHost.Boot();
		RosterData roster = GameHost.User.RosterData;
		PlayerDataList players = GameHost.Storage.PlayerDataList;

		// Each game the next rested starter; after five games SP1 is rested again.
		for (int i = 0; i < 5; i++)
			Assert.Equal(roster.GetID(ERosterPositionType.SP1 + i), NewGame(MatchType.RandomOpponent, 0).HomeTeam.Pitcher);
		Assert.Equal(roster.GetID(ERosterPositionType.SP1), NewGame(MatchType.RandomOpponent, 0).HomeTeam.Pitcher);
		// Six starts have been made, but only four are expected in RecentStarts, so the list is
		// bounded.
		Assert.Equal(4, GameHost.User.PitchingRotationData.RecentStarts.Count);

		// The best bat (hitting + power, plus the platoon edge) hits third; the team plays a copy of the roster.
		GameData game = NewGame(MatchType.RandomOpponent, 0);
		PlayerData pitcher = players.getByID(game.VisitingTeam.Pitcher);
		int iBest = 0;
		foreach (string strID in game.HomeTeam.BattingOrder)
		{
			PlayerData batter = players.getByID(strID);
			// For example, hitting 60 and power 50 against a pitcher of the other hand gives 60 +
			// 50 + 10 = 120. With the same hand and no switch-hitting it gives 110.
			int iStrength = batter.HittingRating + batter.PowerRating + (batter.Handedness == EHandedness.Both || batter.Handedness != pitcher.Handedness ? 10 : 0);
			iBest = Math.Max(iBest, iStrength);
		}
		PlayerData third = players.getByID(game.HomeTeam.BattingOrder[2]);
		Assert.Equal(iBest, third.HittingRating + third.PowerRating + (third.Handedness == EHandedness.Both || third.Handedness != pitcher.Handedness ? 10 : 0));
		Assert.Equal(9, game.HomeTeam.BattingOrder.Count);
		// The game holds a different RosterData instance from the user's.
		Assert.NotSame(roster, game.HomeTeam.RosterData);
	}

	[Fact]
	public void WinsOverTheDivisionReachThePlayoffsAndPlayoffWinsPromote()
	{
		GameHost.Boot();
		UserProgressionData progression = GameHost.User.UserProgressionData;
		ProgressionDivision division = GameHost.Storage.Configuration.ProgressionDivisions.getByRank(0);
		// The home score is set to 3 and nothing else, and each completed game is expected to
		// count as a win for the home user.
		for (int i = 0; i < division.WinsToReachPlayoffs; i++)
		{
			GameData game = NewGame(MatchType.RandomOpponent, 0);
			game.Scoreboard.HomeTeamScore = 3;
			game.MarkComplete();
			// Each regular-season win is expected to return true from the progression update.
			Assert.True(AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(game));
		}
		Assert.True(progression.CurrentlyInPlayoffs);

		for (int i = 0; i < division.WinsToCompletePlayoffs; i++)
		{
			GameData game = NewGame(MatchType.PlayoffSimulation, 0);
			game.Scoreboard.HomeTeamScore = 3;
			game.MarkComplete();
			// The return value is not checked during the playoffs; only the final promotion state
			// matters.
			AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(game);
		}
		// Completing the playoffs from rank 0 moves the user to rank 1 and clears the playoff
		// flag.
		Assert.Equal(1, progression.DivisionRank);
		Assert.True(progression.JustWonPlayoffsAndGotPromoted);
		Assert.False(progression.CurrentlyInPlayoffs);

		// The championship just won pays the division's listed rewards; a tutorial pays nothing.
		int iQuantity;
		Assert.Equal(RewardType.SoftCurrency, AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(1, out iQuantity));
		Assert.Equal(1000, iQuantity);
		// A tutorial yields RewardType.None even with the first argument true, while a
		// random-opponent game is expected to pay 50 soft currency.
		Assert.Equal(RewardType.None, AppManager.Instance.RewardsManager.GetRewardForEndOfGame(true, MatchType.Tutorial, 0, 0, out iQuantity));
		Assert.Equal(RewardType.SoftCurrency, AppManager.Instance.RewardsManager.GetRewardForEndOfGame(false, MatchType.RandomOpponent, 0, 2, out iQuantity));
		Assert.Equal(50, iQuantity);
	}
}
