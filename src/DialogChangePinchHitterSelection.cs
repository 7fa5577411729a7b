using System;
using Zenmetor.Localization;

/// <summary>
/// Lets the user send in one of two bench players as pinch hitter (bHitting) or pinch runner for
/// the current player, or keep going with him.
/// </summary>
public class DialogChangePinchHitterSelection : DialogSubstituteSelection
{
	public UILabel titleLabel;
	public UILabel currentPlayerLabel;

	private bool bForHitting;

	public void Setup(PlayerData current, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing, bool bHitting)
	{
		bForHitting = bHitting;

		SetText(titleLabel, Strings.GetString(bHitting ? "PINCH HITTER" : "PINCH RUNNER"));
		SetText(currentPlayerLabel, PlayerLine(current));
		SetupSubstitutes(sub1, sub2, select1, select2, keepGoing);
	}

	/// <summary>
	/// Name with the ratings that matter for the job: hitting and power for a hitter, speed for a
	/// runner.
	/// </summary>
	protected override string PlayerLine(PlayerData player)
	{
		if (player == null)
		{
			return string.Empty;
		}
		string name = player.Firstname.ToUpper() + " " + player.Lastname.ToUpper();
		if (bForHitting)
		{
			return string.Format("{0}  HIT {1} PWR {2}", name, player.HittingRating, player.PowerRating);
		}
		return string.Format("{0}  SPD {1}", name, player.SpeedRating);
	}
}
