/// <summary>
/// Counts of balls, strikes and outs that the sim's decisions turn on.
/// </summary>
public static class BallPitch
{
	public const int ZERO_BALLS = 0;
	public const int ZERO_STRIKES = 0;
	public const int TWO_STRIKES = 2;
	public const int TWO_OUTS = 2;
}
