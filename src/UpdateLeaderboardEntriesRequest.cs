/// <summary>
/// Request to the leaderboard update handler carrying hit, run and win counts as JSON.
/// </summary>
public class UpdateLeaderboardEntriesRequest : BaseRequest
{
    public UpdateLeaderboardEntriesRequest()
    {
        requestHandler = "baseball.handlers.UpdateLeaderboardEntriesHandler";
    }

   public int Hits { get; set; }

   public int Runs { get; set; }

   public int Wins { get; set; }
}
