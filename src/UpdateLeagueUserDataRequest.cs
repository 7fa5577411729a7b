/// <summary>
/// Request to the league user data handler carrying a league id and XML data.
/// </summary>
public class UpdateLeagueUserDataRequest : BaseRequest
{
    public UpdateLeagueUserDataRequest()
    {
        requestHandler = "baseball.handlers.UpdateLeagueUserDataHandler";
    }

    public string LeagueId { get; set; }
    public string LeagueUserDataXML { get; set; }
}
