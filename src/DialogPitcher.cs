/*
 * Shows a pitcher's name, handedness, the three ratings with progress bars, a fatigue warning and
 * the pitch list. Setup fills everything from PlayerData, plus the simulation's fatigue for the
 * team's current pitcher, and stores the OK callback. OkAction invokes that callback, then
 * dismisses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogPitcher : UIDialog 
{
    public UILabel FirstName;
    public UILabel LastName;
    public UILabel Nickname;
    public UILabel Handedness;
    public UILabel Arm;
    public UILabel Control;
    public UILabel Stuff;
    public UILabel PitchTypes;

    public GameObject Alert;
    public UILabel AlertLabel;

	public UISlider ArmProgressBar;
	public UISlider ControlProgressBar;
	public UISlider StuffProgressBar;

    private Action _okAction;

    public DialogPitcher()
    {
    }

    public void Setup(PlayerData player, TeamData teamData, Action okAction)
	{
        _okAction = okAction;

		if (FirstName != null)
		{
			// This label shows both first and last name, and LastName below repeats the last name
			// alone.
			FirstName.text = player.Firstname + " " + player.Lastname;
		}
		
		if (LastName != null)
		{
			LastName.text = player.Lastname;
		}

		if (Nickname != null)
		{
			if (player.Nickname != string.Empty)
			{
				Nickname.text = "\"" + player.Nickname + "\"";
			}
			else
			{
				Nickname.text = string.Empty;
			}
		}
		
		if (Handedness != null)
		{
			// Takes the first character of the enum name for handedness.
			Handedness.text = player.Handedness.ToString().Substring (0, 1);
		}
		
		if (Arm != null)
		{
			Arm.text = player.ArmRating.ToString();
			// The slider is the rating divided by 9, so a rating of 6 gives about 0.667 and a 9
			// fills it.
			ArmProgressBar.sliderValue = (float)player.ArmRating / 9f;
		}
		
		if (Control != null)
		{
			Control.text = player.ControlRating.ToString();
			ControlProgressBar.sliderValue = (float)player.ControlRating / 9f;
		}

		if (Stuff != null && StuffProgressBar != null)
		{
			Stuff.text = player.StuffRating.ToString();
			StuffProgressBar.sliderValue = (float)player.StuffRating / 9f;
		}

        BaseballSim.EPitcherFatigue fatigue = GameplayManager.Instance.baseballSim.GetPitcherFatigueForTeamsCurrentPitcher(teamData);
        // Strong, and any value not listed, hides the alert. Every other level sets the localized
        // level name and shows it.
        switch (fatigue)
        {
            case BaseballSim.EPitcherFatigue.Strong:
            default:
                Alert.SetActive(false);
                break;
            case BaseballSim.EPitcherFatigue.Tiring:
                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Tiring");
                Alert.SetActive(true);
                break;
            case BaseballSim.EPitcherFatigue.Fading:
                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Fading");
                Alert.SetActive(true);
                break;
            case BaseballSim.EPitcherFatigue.Drained:
                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Drained");
                Alert.SetActive(true);
                break;
            case BaseballSim.EPitcherFatigue.Exhausted:
                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Exhausted");
                Alert.SetActive(true);
                break;
            case BaseballSim.EPitcherFatigue.Dying:
                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Dying");
                Alert.SetActive(true);
                break;
        }

		if (PitchTypes != null)
		{
            List<string> pitchStrings = new List<string>();
            foreach (EPitchType pt in player.PitchTypes)
            {
                pitchStrings.Add(Zenmetor.Localization.Strings.GetString(pt.ToString()));
            }
			// Each pitch type is localized by its enum name and the items are joined with a
			// localized separator. A pitcher with no pitch types gets an empty string.
			string fullPitches = string.Join(Zenmetor.Localization.Strings.GetString(", "), pitchStrings.ToArray());
			PitchTypes.text = fullPitches;
		}
	}

    /// <summary>
    /// The callback runs before Dismiss and takes no arguments, unlike the currency and
    /// notification dialogs.
    /// </summary>
    public void OkAction()
    {
        if (_okAction != null)
        {
            _okAction.Invoke();
        }

        if (controller)
            controller.Dismiss();
    }
}
