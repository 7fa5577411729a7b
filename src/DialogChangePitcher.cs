using System;
using UnityEngine;

/// <summary>
/// Tells the user the pitcher is tiring and offers: change pitchers (when allowed), use an Energy
/// Bar, or keep going.
/// </summary>
public class DialogChangePitcher : UIDialog
{
	public UILabel pitcherNameLabel;
	public UILabel textLabel;
	public UILabel energyBarLabel;
	public GameObject changePitcherButton;

	private Action changeAction;
	private Action energyBarAction;
	private Action keepGoingAction;

	/// <summary>
	/// A null change action hides the change button.
	/// </summary>
	public void Setup(PlayerData pitcher, TeamData team, string text, string energyBarText, Action _changeAction, Action _energyBarAction, Action _keepGoingAction)
	{
		changeAction = _changeAction;
		energyBarAction = _energyBarAction;
		keepGoingAction = _keepGoingAction;

		SetText(pitcherNameLabel, pitcher != null ? (pitcher.Firstname + " " + pitcher.Lastname).ToUpper() : string.Empty);
		SetText(textLabel, text);
		SetText(energyBarLabel, energyBarText);
		if (changePitcherButton != null)
		{
			changePitcherButton.SetActive(changeAction != null);
		}
	}

	public void ChangePitcherAction()
	{
		Choose(changeAction);
	}

	public void EnergyBarAction()
	{
		Choose(energyBarAction);
	}

	public void KeepGoingAction()
	{
		Choose(keepGoingAction);
	}
}
