/// <summary>
/// Leaderboard kind, its period, and whether it is current or previous.
/// </summary>
public enum ELeaderboardType
{
	Wins,
	Runs,
	Hits
}

public enum ELeaderboardScope
{
	Daily,
	Weekly,
	AllTime
}

public enum ELeaderboardRecency
{
	Current,
	Previous
}
