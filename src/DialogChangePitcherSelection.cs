using System;

/// <summary>
/// Lets the user bring in one of two relievers for the current pitcher, or keep going with him.
/// </summary>
public class DialogChangePitcherSelection : DialogSubstituteSelection
{
	public UILabel currentPitcherLabel;
	public UILabel statusLabel;

	public void Setup(PlayerData current, TeamData team, string playerStatus, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing)
	{
		SetText(currentPitcherLabel, PlayerLine(current));
		SetText(statusLabel, playerStatus);
		SetupSubstitutes(sub1, sub2, select1, select2, keepGoing);
	}

	/// <summary>
	/// Name and the three pitching ratings, e.g. "JOHN SMITH  ARM 70 CTL 65 STF 80".
	/// </summary>
	protected override string PlayerLine(PlayerData player)
	{
		if (player == null)
		{
			return string.Empty;
		}
		return string.Format("{0} {1}  ARM {2} CTL {3} STF {4}", player.Firstname.ToUpper(), player.Lastname.ToUpper(),
			player.ArmRating, player.ControlRating, player.StuffRating);
	}
}
