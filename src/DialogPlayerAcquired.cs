/*
 * Shows the card for a newly acquired player. Set looks the player up by ID and fills labels with
 * either batting or pitching stats. It also shows the star rating with a tier flame effect and the
 * player's roster placement. OKAction calls the callback given to Set with true, plays a slide
 * sound and dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public class DialogPlayerAcquired : UIDialog
{
	public UILabel SlotLabel;

	public UILabel NameLabel;

	public UILabel PitchTypes;

	public UILabel Info1Title;

	public UILabel Info1Value;

	public UILabel Info2Title;

	public UILabel Info2Value;

	public UILabel Info3Title;

	public UILabel Info3Value;

	public UILabel Info4Title;

	public UILabel Info4Value;

	public GameObject StarRatingPrefab;

	public Transform StarRatings;

	public GameObject Tier1BlueFlames;

	public GameObject Tier2BlueFlames;

	public GameObject Tier3BlueFlames;

	public GameObject Tier4BlueFlames;

	public GameObject Tier5BlueFlames;

	public UILabel StarRatingLabel;

	public UILabel TitleLabel;

	public UILabel PlacementInfoLabel;

	public GameObject DismissButton;

	public UILabel DismissLabel;

	/// <summary>
	/// Stored by Set and invoked with true by OKAction; a null value is skipped.
	/// </summary>
	private Action<bool> _okAction;

	/// <summary>
	/// The star widget from the previous Set call is hidden when a new one is created.
	/// </summary>
	private GameObject starRatingInstance;

	public UITexture PictureTexture;

	private bool pictureLoaded;

	private PlayerData _playerData;

	private void SetField(UILabel field, string value)
	{
		if (field != null)
		{
			field.text = value;
		}
	}

	/// <summary>
	/// Localizes each enum name and joins the results with ", ". For example, two types give "A,
	/// B", and an empty array gives an empty string.
	/// </summary>
	public string GetPitchTypes(EPitchType[] pitchTypes)
	{
		List<string> list = new List<string>();
		foreach (EPitchType ept in pitchTypes)
		{
			list.Add(Strings.GetString(ept.ToString()));
		}
		return string.Join(", ", list.ToArray());
	}

	public void Set(string playerID, Action<bool> okAction)
	{
		_okAction = okAction;
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
		_playerData = playerData;
		// The roster slot the player now holds; Inactive means the player was not placed on the
		// roster.
		ERosterPositionType position = AppManager.Instance.StorageManager.UserData.RosterData.GetPosition(playerID);
		if (PictureTexture != null && !pictureLoaded)
		{
			StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
		}
		ERosterPositionType eRosterPositionType = position;
		if (SlotLabel != null)
		{
			SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation(eRosterPositionType);
		}
		if (NameLabel != null)
		{
			// The localized format takes the uppercased first name, the uppercased last name and
			// the abbreviation of the player's position.
			string text = Strings.GetString("{0} {1} ({2})");
			NameLabel.text = string.Format(text, playerData.Firstname.ToUpper(), playerData.Lastname.ToUpper(), PlayerPositions.Abbr(playerData.PlayerPosition));
		}
		if (playerData.IsBatter())
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Strings.GetString("BAT");
				// Shows only the first letter of the handedness enum name.
				Info1Value.text = playerData.Handedness.ToString().Substring(0, 1);
			}
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Strings.GetString("HIT");
				Info2Value.text = playerData.HittingRating.ToString();
			}
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Strings.GetString("PWR");
				Info3Value.text = playerData.PowerRating.ToString();
			}
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Strings.GetString("SPD");
				Info4Value.text = playerData.SpeedRating.ToString();
			}
			// Batters show no pitch types, so the label is cleared.
			SetField(PitchTypes, string.Empty);
		}
		else
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Strings.GetString("THR");
				Info1Value.text = playerData.Handedness.ToString().Substring(0, 1);
			}
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Strings.GetString("ARM");
				Info2Value.text = playerData.ArmRating.ToString();
			}
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Strings.GetString("CTL");
				Info3Value.text = playerData.ControlRating.ToString();
			}
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Strings.GetString("STF");
				Info4Value.text = playerData.StuffRating.ToString();
			}
			if (PitchTypes != null)
			{
				SetField(PitchTypes, GetPitchTypes(playerData.PitchTypes));
			}
		}
		ShowStarRating(playerData.OverallRating);
		if (DismissButton != null)
		{
			DismissButton.SetActive(true);
		}
		if (DismissLabel != null)
		{
			DismissLabel.text = Strings.GetString("OK");
		}
		if (TitleLabel != null)
		{
			TitleLabel.text = Strings.GetString("YOUR NEW PLAYER");
		}
		if (PlacementInfoLabel != null)
		{
			// Inactive players get no placement text.
			if (position != ERosterPositionType.Inactive)
			{
				PlacementInfoLabel.text = string.Format(Strings.GetString("He has been placed at {0}"), RosterData.GetRosterPositionAbbreviation(position));
			}
			else
			{
				PlacementInfoLabel.text = string.Empty;
			}
		}
	}

	private void ShowStarRating(float rating)
	{
		// The old instance is deactivated rather than destroyed, and a fresh one is instantiated
		// on each call.
		if (starRatingInstance != null)
		{
			starRatingInstance.SetActive(false);
		}
		starRatingInstance = (GameObject)UnityEngine.Object.Instantiate(StarRatingPrefab);
		starRatingInstance.transform.parent = StarRatings;
		starRatingInstance.transform.localPosition = Vector3.zero;
		starRatingInstance.transform.localScale = Vector3.one;
		starRatingInstance.transform.localRotation = Quaternion.identity;
		if (starRatingInstance != null)
		{
			StarRating component = starRatingInstance.GetComponent<StarRating>();
			component.Set(rating);
			// Flames follow half-star steps: 4.5 or higher lights tier 1, 3.5 or 4 lights tier 2,
			// 2.5 or 3 lights tier 3, exactly 2 lights tier 4, and 1.5 or lower lights tier 5.
			if (Tier1BlueFlames != null)
			{
				Tier1BlueFlames.SetActive(rating > 4f);
			}
			if (Tier2BlueFlames != null)
			{
				Tier2BlueFlames.SetActive(rating >= 3.5f && rating <= 4f);
			}
			if (Tier3BlueFlames != null)
			{
				Tier3BlueFlames.SetActive(rating >= 2.5f && rating <= 3f);
			}
			if (Tier4BlueFlames != null)
			{
				Tier4BlueFlames.SetActive(rating == 2f);
			}
			if (Tier5BlueFlames != null)
			{
				Tier5BlueFlames.SetActive(rating <= 1.5f);
			}
		}
	}

	public void OKAction()
	{
		if (_okAction != null)
		{
			_okAction(true);
		}
		AppManager.Instance.GameSoundManager.PlayUISlide();
		// Unity's bool conversion treats a destroyed controller as false. The callback above runs
		// before the dialog is dismissed.
		if ((bool)controller)
		{
			controller.Dismiss();
		}
	}
}
