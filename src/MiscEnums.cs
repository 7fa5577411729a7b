/// <summary>
/// Small enums and one constant class used across the game: currency dialog modes, test groups,
/// league and bracket tournament states, a single division rank, and a roster mode value.
/// </summary>
public enum EDialogPurchaseCurrencyMode
{
	HardCurrencyMode,
	SoftCurrencyMode,
	ConvertHardToSoftMode
}

public enum EABTestGroup
{
	NotInvolved,
	Test,
	Control
}

public enum ELeagueStatus
{
	WaitingForOthersToJoin,
	InProgress,
	WaitingForRemainingResults,
	WaitingToCollectReward,
	Done
}

public enum EBracketTournamentStatus
{
	NotInTournament,
	NeedGameCreated,
	GameInProgress,
	ReadyToCollectReward
}

/// <summary>
/// Progression division ranks; the value is the DivisionRank.
/// </summary>
public enum eProgressionDivisionRank
{
	Division_Rank_000 = 0
}

public static class TeamActiveMode
{
	public const int MODE_ROSTERS = 1;
}
