/*
 * Shows one player's card in a dialog and lets the user step to the next or previous player of the
 * same kind. The card has the name, picture, four headline ratings, a star rating, pitch types for
 * pitchers, and a four-column table of stat items. Awake builds two ordered ID lists, one for
 * batters and one for pitchers, from the stored roster and the inactive players. Set fills the
 * view for one player and records that player's index in the matching list; NextAction and
 * PreviousAction look up the neighbouring ID and call Set again with the same callback. SwapAction
 * hands the shown player's ID and the callback to ShellManager, while CancelAction only closes.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public class DialogPlayerInfo : UIDialog
{
	public GameObject PlayerInfoStatPrefab;

	public UIXTable StatsTable;

	public UILabel Stat1Header;

	public UILabel Stat2Header;

	public UILabel Stat3Header;

	public UILabel Stat4Header;

	public UILabel Stat1Value;

	public UILabel Stat2Value;

	public UILabel Stat3Value;

	public UILabel Stat4Value;

	public UILabel PitchTypes;

	/// <summary>
	/// Column the next AddStatItem places its item in; it cycles 0 to 3 and is set back to 0 at the
	/// end of Set, so every fill starts in the first column.
	/// </summary>
	private int currentColumn;

	public UILabel Name;

	public UITexture PictureTexture;

	public GameObject StarRatingPrefab;

	public Transform StarRatings;

	/// <summary>
	/// Star widget made by the latest ShowStarRating call, kept so the next call can hide it.
	/// </summary>
	private GameObject starRatingInstance;

	private PlayerData _playerData;

	/// <summary>
	/// Callback given to Set, kept so that stepping to another player and SwapAction pass the same
	/// one on.
	/// </summary>
	private Action<string, string> _callbackAction;

	/// <summary>
	/// Batter IDs in browse order, filled once in Awake; NextAction and PreviousAction move through
	/// this list or pitchers by currentIndex.
	/// </summary>
	private List<string> batters = new List<string>();

	private List<string> pitchers = new List<string>();

	private int currentIndex;

	/// <summary>
	/// Unity runs this when the component wakes, before Set is called on it, so both lists are
	/// ready by then. They are built only once, so roster changes made later are not seen by this
	/// instance. Batter order is the twelve fielding, hitter and sub slots, then inactive players
	/// that are batters.
	/// </summary>
	public void Awake()
	{
		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		batters.Add(rosterData.GetID(ERosterPositionType.Catcher));
		batters.Add(rosterData.GetID(ERosterPositionType.FirstBase));
		batters.Add(rosterData.GetID(ERosterPositionType.SecondBase));
		batters.Add(rosterData.GetID(ERosterPositionType.ThirdBase));
		batters.Add(rosterData.GetID(ERosterPositionType.Shortstop));
		batters.Add(rosterData.GetID(ERosterPositionType.LeftField));
		batters.Add(rosterData.GetID(ERosterPositionType.CenterField));
		batters.Add(rosterData.GetID(ERosterPositionType.RightField));
		batters.Add(rosterData.GetID(ERosterPositionType.DesignatedHitter));
		batters.Add(rosterData.GetID(ERosterPositionType.Sub1));
		batters.Add(rosterData.GetID(ERosterPositionType.Sub2));
		batters.Add(rosterData.GetID(ERosterPositionType.Sub3));
		List<string> playerIds = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
		foreach (string playerId in playerIds)
		{
			PlayerData byID = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
			if (byID.IsBatter())
			{
				batters.Add(playerId);
			}
		}
		// Pitcher order is the ten pitching slots, then inactive players that are not batters, so
		// each inactive player lands in exactly one of the two lists.
		pitchers.Add(rosterData.GetID(ERosterPositionType.SP1));
		pitchers.Add(rosterData.GetID(ERosterPositionType.SP2));
		pitchers.Add(rosterData.GetID(ERosterPositionType.SP3));
		pitchers.Add(rosterData.GetID(ERosterPositionType.SP4));
		pitchers.Add(rosterData.GetID(ERosterPositionType.SP5));
		pitchers.Add(rosterData.GetID(ERosterPositionType.LongRelief));
		pitchers.Add(rosterData.GetID(ERosterPositionType.RP1));
		pitchers.Add(rosterData.GetID(ERosterPositionType.RP2));
		pitchers.Add(rosterData.GetID(ERosterPositionType.SetupMan));
		pitchers.Add(rosterData.GetID(ERosterPositionType.Closer));
		List<string> playerIds2 = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
		foreach (string playerId2 in playerIds2)
		{
			PlayerData byID2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId2);
			if (!byID2.IsBatter())
			{
				pitchers.Add(playerId2);
			}
		}
	}

	/// <summary>
	/// Also called by NextAction and PreviousAction for the neighbouring player. If the ID is not
	/// in the list, FindIndex gives -1, so NextAction then opens the first entry and PreviousAction
	/// does nothing.
	/// </summary>
	public void Set(PlayerData playerData, Action<string, string> callbackAction)
	{
		BackKeyManager.Instance.AddToStack(base.gameObject);
		_callbackAction = callbackAction;
		_playerData = playerData;
		if (_playerData.IsBatter())
		{
			currentIndex = batters.FindIndex((string r) => r.Equals(_playerData.ID));
		}
		else
		{
			currentIndex = pitchers.FindIndex((string r) => r.Equals(_playerData.ID));
		}
		Debug.Log("Player Index: " + currentIndex);
		if (PictureTexture != null)
		{
			StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
		}
		if (Name != null)
		{
			Name.text = playerData.Firstname.ToUpper() + " " + playerData.Lastname.ToUpper();
		}
		if (playerData.IsBatter())
		{
			SetField(Stat1Header, Strings.GetString("BAT"));
			// Only the first letter of the handedness enum name is shown.
			SetField(Stat1Value, playerData.Handedness.ToString().Substring(0, 1));
			SetField(Stat2Header, Strings.GetString("HIT"));
			SetField(Stat2Value, playerData.HittingRating.ToString());
			SetField(Stat3Header, Strings.GetString("PWR"));
			SetField(Stat3Value, playerData.PowerRating.ToString());
			SetField(Stat4Header, Strings.GetString("SPD"));
			SetField(Stat4Value, playerData.SpeedRating.ToString());
			SetField(PitchTypes, string.Empty);
		}
		else
		{
			SetField(Stat1Header, Strings.GetString("THR"));
			SetField(Stat1Value, playerData.Handedness.ToString().Substring(0, 1));
			SetField(Stat2Header, Strings.GetString("ARM"));
			SetField(Stat2Value, playerData.ArmRating.ToString());
			SetField(Stat3Header, Strings.GetString("CTL"));
			SetField(Stat3Value, playerData.ControlRating.ToString());
			SetField(Stat4Header, Strings.GetString("STF"));
			SetField(Stat4Value, playerData.StuffRating.ToString());
			SetField(PitchTypes, GetPitchTypes(playerData.PitchTypes));
		}
		ShowStarRating(playerData.OverallRating);
		// The table is rebuilt with four columns, and AddStatItem fills them left to right,
		// wrapping to the next row.
		StatsTable.Clear();
		StatsTable.AddColumn();
		StatsTable.AddColumn();
		StatsTable.AddColumn();
		StatsTable.AddColumn();
		List<string> playerInfoScreenStatsHeadersForPlayer = BaseballStatFormat.GetPlayerInfoScreenStatsHeadersForPlayer(playerData.ID);
		List<string> playerInfoScreenStatsDataForPlayer = BaseballStatFormat.GetPlayerInfoScreenStatsDataForPlayer(playerData.ID);
		// Headers and data are paired by index, so the data list must be at least as long as the
		// header list.
		for (int i = 0; i < playerInfoScreenStatsHeadersForPlayer.Count; i++)
		{
			AddStatItem(playerInfoScreenStatsHeadersForPlayer[i], playerInfoScreenStatsDataForPlayer[i]);
		}
		// Twelve blank items pad the table after the real stats, three full rows of four. Example:
		// six stats fill columns 0,1,2,3,0,1, and the blanks then start at column 2.
		for (int j = 0; j < 12; j++)
		{
			AddStatItem(string.Empty, string.Empty);
		}
		currentColumn = 0;
	}

	public void NextAction()
	{
		if (_playerData.IsBatter())
		{
			if (currentIndex < batters.Count - 1)
			{
				AppManager.Instance.GameSoundManager.PlayUIClick();
				// Moves on only while a later ID exists; at the last entry nothing happens, not
				// even the click sound.
				PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(batters.ToArray()[currentIndex + 1]);
				Set(playerData, _callbackAction);
			}
		}
		else if (currentIndex < pitchers.Count - 1)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
			PlayerData playerData2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchers.ToArray()[currentIndex + 1]);
			Set(playerData2, _callbackAction);
		}
	}

	public void PreviousAction()
	{
		if (_playerData.IsBatter())
		{
			if (currentIndex > 0)
			{
				AppManager.Instance.GameSoundManager.PlayUIClick();
				PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(batters.ToArray()[currentIndex - 1]);
				Set(playerData, _callbackAction);
			}
		}
		else if (currentIndex > 0)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
			PlayerData playerData2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchers.ToArray()[currentIndex - 1]);
			Set(playerData2, _callbackAction);
		}
	}

	/// <summary>
	/// Localizes each pitch enum name and joins the results with a comma and a space; an empty
	/// array gives an empty string.
	/// </summary>
	public string GetPitchTypes(EPitchType[] pitchTypes)
	{
		List<string> list = new List<string>();
		foreach (EPitchType pitch in pitchTypes)
		{
			list.Add(Strings.GetString(pitch.ToString()));
		}
		return string.Join(", ", list.ToArray());
	}

	/// <summary>
	/// Unassigned labels are skipped, so a prefab may leave any of them out.
	/// </summary>
	private void SetField(UILabel field, string value)
	{
		if (field != null)
		{
			field.text = value;
		}
	}

	/// <summary>
	/// Creates one stat cell, puts it in currentColumn, then moves to the next column, wrapping
	/// from 3 back to 0.
	/// </summary>
	protected void AddStatItem(string header, string value)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(PlayerInfoStatPrefab) as GameObject;
		if (gameObject != null)
		{
			PlayerInfoStatItem component = gameObject.GetComponent<PlayerInfoStatItem>();
			component.Set(header, value);
			StatsTable.AddItem(gameObject, currentColumn, null);
			currentColumn++;
			if (currentColumn == 4)
			{
				currentColumn = 0;
			}
		}
	}

	/// <summary>
	/// The previous widget is hidden rather than reused. A fresh one is parented under StarRatings
	/// with its position, scale and rotation reset before the rating is applied.
	/// </summary>
	private void ShowStarRating(float rating)
	{
		if (starRatingInstance != null)
		{
			starRatingInstance.SetActive(false);
		}
		starRatingInstance = (UnityEngine.Object.Instantiate(StarRatingPrefab) as GameObject);
		starRatingInstance.transform.parent = StarRatings;
		starRatingInstance.transform.localPosition = Vector3.zero;
		starRatingInstance.transform.localScale = Vector3.one;
		starRatingInstance.transform.localRotation = Quaternion.identity;
		if (starRatingInstance != null)
		{
			StarRating component = starRatingInstance.GetComponent<StarRating>();
			component.Set(rating);
		}
	}

	/// <summary>
	/// Closes this dialog first, then asks ShellManager to start a swap for the shown player with
	/// the stored callback.
	/// </summary>
	public void SwapAction()
	{
		Debug.Log("Swap Action Called");
		if (controller)
		{
			controller.Dismiss();
		}
		AppManager.Instance.GameSoundManager.PlayUISlide();
		ShellManager.Instance.TeamSwapPressed(_playerData.ID, _callbackAction);
	}

	public void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		if (controller)
		{
			controller.Dismiss();
		}
	}
}
