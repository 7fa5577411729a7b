/// <summary>
/// The first five values are the target box columns from left to right (TargetBox maps 0 to 4);
/// 1 to 3 are over the plate. Left is the same value as FarLeft.
/// </summary>
public enum EHorizontalTarget
{
	FarLeft,
	NearLeft,
	Center,
	NearRight,
	FarRight,
	PitchoutLeft,
	PitchoutRight,

	Left = FarLeft
}

/// <summary>
/// Target box rows from bottom to top (TargetBox maps 0 to 4); Low to High are in the zone.
/// </summary>
public enum EVerticalTarget
{
	Out,
	Low,
	Medium,
	High,
	VeryHigh
}
