/// <summary>
/// Request to the remove-from-league handler, naming the league by id.
/// </summary>
public class RemoveFromLeagueRequest : BaseRequest
{
	public RemoveFromLeagueRequest()
	{
		requestHandler = "baseball.handlers.RemoveFromLeagueHandler";
	}

    public string LeagueId { get; set; }
}
