using System.Collections.Generic;

/// <summary>
/// An entry of a leaderboard as the game server returns it.
/// </summary>
public class LeaderboardDataEntry
{
	public string playerId { get; set; }
	public string nickName { get; set; }
	public int rank { get; set; }
	public int value { get; set; }
}

/// <summary>
/// A leaderboard as the game server returns it: its name, its size, its entries (best first) and the
/// user's own entry.
/// </summary>
public class LeaderboardData
{
	public string leaderboardName { get; set; }
	public int totalEntries { get; set; }
	public List<LeaderboardDataEntry> entries { get; set; }
	public LeaderboardDataEntry me { get; set; }
}
