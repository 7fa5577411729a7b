// Stands in for the maker's string helpers: ordinals and "time left" labels.
using System;
using Zenmetor.Localization;

public static class StringUtils
{
	/// <summary>Example: 1 day 5 hours gives "1d 5h", 3 hours 20 minutes "3h 20m", 59 seconds "0m 59s"; a past time gives "0m 0s".</summary>
	public static string GetTimeRemainingLabel(TimeSpan span)
	{
		if (span < TimeSpan.Zero)
		{
			span = TimeSpan.Zero;
		}
		if (span.Days > 0)
		{
			return string.Format(Strings.GetString("{0}d {1}h"), span.Days, span.Hours);
		}
		if (span.Hours > 0)
		{
			return string.Format(Strings.GetString("{0}h {1}m"), span.Hours, span.Minutes);
		}
		return string.Format(Strings.GetString("{0}m {1}s"), span.Minutes, span.Seconds);
	}

	/// <summary>1 gives "1st", 2 "2nd", 3 "3rd", 11 to 13 and the rest "th".</summary>
	public static string Ordinalize(int number)
	{
		string suffix = "th";
		if (number % 100 < 11 || number % 100 > 13)
		{
			switch (number % 10)
			{
				case 1: suffix = "st"; break;
				case 2: suffix = "nd"; break;
				case 3: suffix = "rd"; break;
			}
		}
		return number + suffix;
	}
}
