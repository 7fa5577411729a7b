/// <summary>
/// Creates the group of a tournament game from its game data, the same way a playoff game's group is
/// created.
/// </summary>
public class CreateTournamentGameFromAttributesAction : CreatePlayoffGameFromAttributesAction
{
	public CreateTournamentGameFromAttributesAction (GameData gameData) : base(gameData)
	{
	}
}
