/// <summary>
/// Carries the parameters for starting a game, including match type, opponent details, game data, a
/// league ID, an expiry time and an error flag with its description.
/// </summary>
public class StartGameParams
{
    public StartGameParams()
    {
        FullSimulation = false;
        Error = false;
        LeagueID = null;
        // DateTime.MaxValue is the latest representable time, so by default no real time compares
        // as later than the expiry.
        DateTimeAutoExpire = System.DateTime.MaxValue;
        OverrideOpponentName = null;
    }

    public MatchType MatchType { get; set; }
    public bool Error { get; set; }
    public string ErrorDescription { get; set; }
    public string OpponentID { get; set; }
    public string OpponentNickName { get; set; }
    public System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> OpponentAttributes { get; set; }
    public GameData GameData { get; set; }
    public bool FullSimulation { get; set; }
    public string LeagueID { get; set; }
    public System.DateTime DateTimeAutoExpire { get; set; }
    public string OverrideOpponentName { get; set; }
}
