/// <summary>
/// Team upgrade categories, PitchingCoach first; Total_Count is the number of categories.
/// </summary>
public enum EUpgradeCategory
{
	PitchingCoach,
	HittingCoach,
	BaseCoach,
	Trainer,
	PitchCalling,
	CatcherArm,
	InfieldHands,
	OutfieldHands,
	OutfieldArms,
	Total_Count
}
