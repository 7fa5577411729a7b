using zenmetor.Telbeto;

/// <summary>
/// Unlike most responses here, this derives from the Telbeto message response and not from
/// BaseResponse.
/// </summary>
public class RemoveFromLeagueResponse : CustomGameServerMessageResponse
{
    public RemoveFromLeagueResponse()
    {
    }
}
