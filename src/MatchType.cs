/// <summary>
/// How a game was set up. Stored by name in GameMetaData.
/// </summary>
public enum MatchType
{
	RandomOpponent,
	Friend,
	Rematch,
	Simulation,
	LeagueSimulation,
	PlayoffSimulation,
	TournamentSimulation,
	RegularSeason,
	Tutorial,
	TutorialSimulation
}
