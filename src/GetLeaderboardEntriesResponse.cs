/*
 * Response holding leaderboard data, parsed from JSON through the inherited FromJSON.
 */
using zenmetor.Telbeto;

public class GetLeaderboardEntriesResponse : BaseResponse<GetLeaderboardEntriesResponse>
{
    public GetLeaderboardEntriesResponse()
    {
    }

    public LeaderboardData LeaderboardData { get; set; }
}
