/// <summary>
/// Halves follow each other by value: Top, Middle, Bottom, End.
/// </summary>
public enum EInningHalf
{
	Undefined,
	Top,
	Middle,
	Bottom,
	End
}

/// <summary>
/// Base numbers as used by GameData.ManOnBase.
/// </summary>
public static class BaseTypes
{
	public const int FIRST = 1;
	public const int SECOND = 2;
	public const int THIRD = 3;
	public const int FOURTH = 4;
}
