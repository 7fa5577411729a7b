/// <summary>
/// Request to the leaderboard handler carrying type, scope and recency filters, serialized to JSON
/// by ToString.
/// </summary>
public class GetLeaderboardEntriesRequest : BaseRequest
{
    public GetLeaderboardEntriesRequest()
    {
        requestHandler = "baseball.handlers.GetLeaderboardHandler";
    }

    public ELeaderboardType LeaderboardType { get; set; }
    public ELeaderboardScope LeaderboardScope { get; set; }
    public ELeaderboardRecency LeaderboardRecency { get; set; }
}
