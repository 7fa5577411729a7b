/*
 * Base class for leaderboard actions that builds leaderboard names from a type, a scope and a
 * recency, using the Telbeto service's UTC clock for dated boards.
 */
using System;
using zenmetor.Telbeto;

public abstract class BaseLeaderboardAction : GameAction
{
	/// <summary>
	/// The name is the type, then "_", then a scope part. Hits with Daily gives "Hits_DAILY_" plus
	/// the day string. Wins with AllTime gives "Wins_GLOBAL_ALLTIME" whatever the recency. Any
	/// other scope gives only the type and "_".
	/// </summary>
	protected string LeaderboardName(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency)
	{
		string name = leaderboardType.ToString() + "_";
		
		if(ELeaderboardScope.AllTime == leaderboardScope) {
			name += "GLOBAL_ALLTIME";
		}
		else if(ELeaderboardScope.Daily == leaderboardScope) {
			name += leaderboardScope.ToString().ToUpperInvariant() + "_" + DayDateString(leaderboardRecency);
		}
		else if(ELeaderboardScope.Weekly == leaderboardScope) {
			name += leaderboardScope.ToString().ToUpper() + "_" + WeekDateString(leaderboardRecency);
		}
		
		return name;
	}
	
	/// <summary>
	/// Walks back one day at a time to the en-US first day of the week, Sunday, so every day in a
	/// week maps to the same start date; Previous first steps back 7 days.
	/// </summary>
	protected string WeekDateString(ELeaderboardRecency leaderboardRecency)
	{
		System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.GetCultureInfo("en-US");
		System.DayOfWeek fdow = ci.DateTimeFormat.FirstDayOfWeek;
		System.DateTime date;
		if (ELeaderboardRecency.Previous == leaderboardRecency) {
			date = Telbeto.Instance.GetUtcTime().Value.AddDays(-7);
		} else {
			date = Telbeto.Instance.GetUtcTime().Value;
		}
		while (date.DayOfWeek != fdow)
			date = date.AddDays(-1);
		// The invariant culture and the M/d/yyyy pattern keep the name the same on every device
		// locale.
		return date.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
	}
	
	protected string DayDateString(ELeaderboardRecency leaderboardRecency)
	{
		if (ELeaderboardRecency.Previous == leaderboardRecency) {
			return Telbeto.Instance.GetUtcTime().Value.AddDays(-1).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
		} else {
			return Telbeto.Instance.GetUtcTime().Value.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
