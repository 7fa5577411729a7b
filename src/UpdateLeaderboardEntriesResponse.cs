using zenmetor.Telbeto;

/// <summary>
/// Derives from the Telbeto response type, like the other update responses.
/// </summary>
public class UpdateLeaderboardEntriesResponse : CustomGameServerMessageResponse
{
    public UpdateLeaderboardEntriesResponse()
    {
    }
}
