/// <summary>
/// Request to the join-league handler with user, league type, XML user data, bucket, user total and
/// day limit.
/// </summary>
public class JoinLeagueRequest : BaseRequest
{
	public JoinLeagueRequest()
	{
		requestHandler = "baseball.handlers.JoinLeagueHandler";
	}

    public string UserId { get; set; }
    public string LeagueTypeId { get; set; }
	public string LeagueUserDataXML { get; set; }
    public string UserBucket { get; set; }
    public int TotalUsers { get; set; }
    public int TimeLimitInDays { get; set; }
}
