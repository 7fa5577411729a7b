/// <summary>
/// Short names of the players' positions, as shown after a player's name.
/// </summary>
public static class PlayerPositions
{
	/// <summary>
	/// Matches by exact value, and EPlayerPosition is a flag set, so only a value holding exactly
	/// one flag finds a case.
	/// </summary>
	public static string Abbr(EPlayerPosition position)
	{
		switch (position)
		{
			case EPlayerPosition.Catcher: return "C";
			case EPlayerPosition.FirstBase: return "1B";
			case EPlayerPosition.SecondBase: return "2B";
			case EPlayerPosition.ThirdBase: return "3B";
			case EPlayerPosition.Shortstop: return "SS";
			case EPlayerPosition.LeftField: return "LF";
			case EPlayerPosition.CenterField: return "CF";
			case EPlayerPosition.RightField: return "RF";
			case EPlayerPosition.Outfield: return "OF";
			case EPlayerPosition.Starter: return "SP";
			case EPlayerPosition.LongRelief: return "LR";
			case EPlayerPosition.MiddleRelief: return "MR";
			case EPlayerPosition.ShortRelief: return "SR";
		}
		// None and any combination of flags, such as Catcher | FirstBase (3), end here with an
		// empty string.
		return string.Empty;
	}
}
