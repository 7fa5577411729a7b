/*
 * Holds one leaderboard result as settable properties: its type and scope, the total entry count,
 * a single me entry, and the top and entries lists.
 */
using System.Collections.Generic;

public class LeaderboardEntriesData
{
	public ELeaderboardType leaderboardType { get; set; }
	
	public ELeaderboardScope leaderboardScope { get; set; }
	
	public long TotalEntries { get; set; }
	
	public zenmetor.Telbeto.RankedLeaderboardEntry me { get; set; }
	
	public List<zenmetor.Telbeto.RankedLeaderboardEntry> top { get; set; }
	
	public List<zenmetor.Telbeto.RankedLeaderboardEntry> entries { get; set; }
}
