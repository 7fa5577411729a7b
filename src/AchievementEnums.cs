/// <summary>
/// Names the achievements, their sort groups and the user's levels; AchievementItem compares levels
/// by their int values.
/// </summary>
public enum EAchievements
{
	TotalUserGamesPlayed,
	TotalUserWins,
	LongestUserWinStreak,
	TotalTeamHitsInAGame,
	TotalTeamHRsInAGame,
	TotalTeamRunsInAGame,
	TotalTeamWalksInAGame,
	TotalTeamSBsInAGame,
	TotalUserTeamTriples,
	TotalUserTeamSacrifices,
	TotalUserTeamOutfieldAssists,
	TotalUserTeamPitchingShutouts,
	TotalUserTeamCompleteGames,
	CareerHitsByAPlayer,
	CareerHRsByAPlayer,
	CareerRBIsByAPlayer,
	CareerPitchingStrikeoutsByAPlayer
}

public enum EAchSortCategory
{
	Beginner,
	Advanced,
	Expert
}

/// <summary>
/// Levels rise by value, so a higher level compares greater.
/// </summary>
public enum EUserAchievementLevel
{
	/// <summary>
	/// Each level's member name is its localization key, so renaming one changes the shown text;
	/// None is the zero default.
	/// </summary>
	None,
	Bronze,
	Silver,
	Gold
}
