/*
 * Empty response type whose inherited FromJSON parses a join-league reply.
 */
using zenmetor.Telbeto;

public class JoinLeagueResponse : BaseResponse<JoinLeagueResponse>
{
    public JoinLeagueResponse()
    {
    }
}
