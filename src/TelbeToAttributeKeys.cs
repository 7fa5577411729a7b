/// <summary>
/// Names of the user's server attributes; the member text is the stored key.
/// </summary>
public enum ETelbeToPlayerAttributeKey
{
	TelbetoInitialized,
	Roster,
	InactivePlayers,
	FranchiseRosterData,
	FreeAgentData,
	PitchingRotationData,
	UpgradesOwned,
	UniformsOwned,
	ActiveUniformID,
	DraftPicksOwned,
	ConsumablesOwned,
	GameplanData,
	UserStatData,
	UserProgressionData,
	UserAchievementData,
	AgainstTeamStats,
	ForTeamStats,
	PlayerStats,
	CanRate,
	ABTestGroups,
	MiscUserData,
	LeaderboardRewardsClaimed,
	BracketTournamentData,
	SaveUserTieredSpendingData,
	UserHasMonetized,
	AmountUserHasSpentInIAP
}

/// <summary>
/// Names of a game group's server attributes.
/// </summary>
public enum ETelbeToGroupAttributeKey
{
	Compressed,
	GameMetaData,
	GameMetaDataCompressed,
	GameData,
	GameDataCompressed,
	NextTurnUserId
}
