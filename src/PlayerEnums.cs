/// <summary>
/// Left and Right index the batter rigs; RIGHT is the same value as Right.
/// </summary>
public enum EHandedness
{
	Left,
	Right,
	Both,

	RIGHT = Right
}

/// <summary>
/// Bit flags, so a draft pick can name several legal positions (None: any). Outfield is a player
/// who plays any outfield spot.
/// </summary>
[System.Flags]
public enum EPlayerPosition
{
	None = 0,
	Catcher = 1,
	FirstBase = 2,
	SecondBase = 4,
	ThirdBase = 8,
	Shortstop = 16,
	LeftField = 32,
	CenterField = 64,
	RightField = 128,
	Outfield = 256,
	Starter = 512,
	LongRelief = 1024,
	MiddleRelief = 2048,
	ShortRelief = 4096
}

/// <summary>
/// Indexes TrajectoryManager.pitchData.
/// </summary>
public enum EPitchType
{
	Fastball,
	Curveball,
	Slider,
	Changeup
}

public enum EPitchStyle
{
	Normal,
	FastStraight,
	FastMovement,
	SlowMovement
}

public enum EDeliveryType
{
	Windup,
	Stretch
}

/// <summary>
/// Indexes the player model prefabs: Short has no model of its own and uses the Average one.
/// </summary>
public enum EBodyType
{
	Average,
	Skinny,
	Short,
	Fat,
	Muscular
}
