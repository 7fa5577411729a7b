/// <summary>
/// Innings of a game by number.
/// </summary>
public static class InGame
{
	public const int NINTH_INNING = 9;
}
