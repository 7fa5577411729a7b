/*
 * A centered pitcher card showing the ratings as lowered by the current pitcher's fatigue, colored
 * by how much each dropped. Setup stores the player and the callback, shows the OK button and
 * fills the labels. OnEnable loads the portrait once for the stored player. OkAction only goes
 * ahead when the HUD accepts the click or force is set, then invokes the callback, hides the
 * button and dismisses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogPitcherCentered : UIDialog 
{
	public UILabel FirstName;
	public UILabel LastName;
	public UILabel Nickname;
	public UILabel Handedness;
	public UILabel Arm;
	public UILabel Control;
	public UILabel Stuff;
	public UILabel ArmLabel;
	public UILabel ControlLabel;
	public UILabel StuffLabel;
	public UILabel PitchTypes;
	
	public GameObject Alert;
	public UILabel AlertLabel;

	public UISlider ArmProgressBar;
	public UISlider ControlProgressBar;
	public UISlider StuffProgressBar;

	public GameObject	OkButton;

	public UITexture	PictureTexture;
	/// <summary>
	/// Set the first time OnEnable starts the portrait load. Later enables, even after Setup runs
	/// with another player, do not load the portrait again.
	/// </summary>
	private bool	pictureLoaded = false;
	private PlayerData	_playerData;

	private Action _okAction;

	public DialogPitcherCentered()
	{
	}
	
	public void Setup(PlayerData player, TeamData teamData, Action okAction)
	{
		OkButton.SetActive(true);

		_okAction = okAction;
		_playerData = player;

		if (FirstName != null)
		{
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
			Handedness.text = player.Handedness.ToString().Substring (0, 1);
		}

		if (ArmLabel != null)
		{
			ArmLabel.text = Zenmetor.Localization.Strings.GetString("ARM");
		}

		// The three rating blocks below reuse these locals. diff is always the base rating minus
		// the shown value, after the shown value has been clamped.
		int rating;
		int newRating;
		int diff;
		if (Arm != null)
		{
			rating = player.ArmRating;
			newRating = GameplayManager.Instance.baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(rating);
			// The shown rating is never below 1, whatever the fatigue rule returns.
			if (newRating < 1)
			{
				newRating = 1;
			}
			Arm.text = newRating.ToString();
			diff = rating - newRating;
			// A drop of 0 is white, 1 or 2 is yellow and 3 or more is red. For example, a base of
			// 7 lowered to 4 gives 3, which is red. A base of 2 lowered to -1 is clamped to 1,
			// which gives 1 and so yellow. A negative diff also counts as under 3 and shows
			// yellow.
			if (diff == 0)
			{
				Arm.color = Color.white;
			}
			else if (diff < 3)
			{
				Arm.color = Color.yellow;
			}
			else
			{
				Arm.color = Color.red;
			}
		}

		if (ControlLabel != null)
		{
			ControlLabel.text = Zenmetor.Localization.Strings.GetString("CONTROL");
		}

		if (Control != null)
		{
			rating = player.ControlRating;
			newRating = GameplayManager.Instance.baseballSim.GetModifiedControlRatingDueToCurrentPitcherFatigue(rating);
			if (newRating < 1)
			{
				newRating = 1;
			}
			Control.text = newRating.ToString();
			diff = rating - newRating;
			if (diff == 0)
			{
				Control.color = Color.white;
			}
			else if (diff < 3)
			{
				Control.color = Color.yellow;
			}
			else
			{
				Control.color = Color.red;
			}
		}

		if (StuffLabel != null)
		{
			StuffLabel.text = Zenmetor.Localization.Strings.GetString("STUFF");
		}

		if (Stuff != null)
		{
			rating = player.StuffRating;
			newRating = GameplayManager.Instance.baseballSim.GetModifiedStuffRatingDueToCurrentPitcherFatigue(rating);
			if (newRating < 1)
			{
				newRating = 1;
			}
			Stuff.text = newRating.ToString();
			diff = rating - newRating;
			if (diff == 0)
			{
				Stuff.color = Color.white;
			}
			else if (diff < 3)
			{
				Stuff.color = Color.yellow;
			}
			else
			{
				Stuff.color = Color.red;
			}
		}
		
		BaseballSim.EPitcherFatigue fatigue = GameplayManager.Instance.baseballSim.GetPitcherFatigueForTeamsCurrentPitcher(teamData);
		// The same mapping as in DialogPitcher: Strong and unlisted values hide the alert, and the
		// other levels show their localized name.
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
			string fullPitches = string.Join(Zenmetor.Localization.Strings.GetString(", "), pitchStrings.ToArray());
			PitchTypes.text = fullPitches;
		}
	}

	/// <summary>
	/// The load uses _playerData, so it shows Setup's player only if Setup ran before the dialog
	/// was enabled.
	/// </summary>
	public void OnEnable()
	{
		if (PictureTexture != null)
		{
			if (pictureLoaded == false)
			{
				StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
				pictureLoaded = true;
			}
		}
	}

	public void OkAction()
	{
		// Because the canvases are set up differently when in a dialog,
		//   we need to run a slightly heavier check to determine if a click can go through
		//   this way the dialog can open, but when it is being dismissed, it can't.
		if (!force && HUDController.Instance.ProposeClick(gameObject.collider) == false)
		{
			return;
		}

		if (_okAction != null)
		{
			_okAction.Invoke();
			// The button is hidden only when a callback ran; with no callback it stays visible
			// while the dialog dismisses.
			OkButton.SetActive(false);
		}

		if (controller)
			controller.Dismiss();
	}
}
