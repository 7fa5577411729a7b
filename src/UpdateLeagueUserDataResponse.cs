using zenmetor.Telbeto;

/// <summary>
/// Derives from the Telbeto response type, so no JSON helper is inherited.
/// </summary>
public class UpdateLeagueUserDataResponse : CustomGameServerMessageResponse
{
    public UpdateLeagueUserDataResponse()
    {
    }
}
