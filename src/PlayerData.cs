using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One player of the player list (PlayerDataList.xml). Ratings run from 1 to 10; OverallRating is
/// the star rating, 0.5 to 5 in half stars.
/// </summary>
[Serializable]
[XmlTypeAttribute("PlayerData")]
public partial class PlayerData
{
	public PlayerData()
	{
	}

	[XmlAttributeAttribute("ID")]
	public string ID { get; set; }

	[XmlAttributeAttribute("Firstname")]
	public string Firstname { get; set; }

	[XmlAttributeAttribute("Lastname")]
	public string Lastname { get; set; }

	[XmlAttributeAttribute("Nickname")]
	public string Nickname { get; set; }

	/// <summary>
	/// Only active players are handed out as free agents or draft picks.
	/// </summary>
	[XmlAttributeAttribute("Active")]
	public bool Active { get; set; }

	[XmlAttributeAttribute("PlayerPosition")]
	public EPlayerPosition PlayerPosition { get; set; }

	[XmlAttributeAttribute("Handedness")]
	public EHandedness Handedness { get; set; }

	[XmlAttributeAttribute("OverallRating")]
	public float OverallRating { get; set; }

	[XmlAttributeAttribute("HittingRating")]
	public int HittingRating { get; set; }

	[XmlAttributeAttribute("PowerRating")]
	public int PowerRating { get; set; }

	[XmlAttributeAttribute("SpeedRating")]
	public int SpeedRating { get; set; }

	[XmlAttributeAttribute("ArmRating")]
	public int ArmRating { get; set; }

	[XmlAttributeAttribute("ControlRating")]
	public int ControlRating { get; set; }

	[XmlAttributeAttribute("StuffRating")]
	public int StuffRating { get; set; }

	/// <summary>
	/// Written as a space-separated list, e.g. PitchTypes="Fastball Slider".
	/// </summary>
	[XmlAttributeAttribute("PitchTypes")]
	public EPitchType[] PitchTypes { get; set; }

	[XmlAttributeAttribute("BodyType")]
	public EBodyType BodyType { get; set; }

	/// <summary>
	/// Index into PlayerOutfitManager.SkinToneColors (0 to 2).
	/// </summary>
	[XmlAttributeAttribute("SkinTone")]
	public int SkinTone { get; set; }

	[XmlAttributeAttribute("JerseyNumber")]
	public int JerseyNumber { get; set; }

	/// <summary>
	/// File name of the player's photo under Config.PlayerPhotosURL.
	/// </summary>
	public string ImageName()
	{
		return ID + ".png";
	}

	/// <summary>
	/// Everyone but the pitchers (starters and relievers) is a batter.
	/// </summary>
	public bool IsBatter()
	{
		return !(PlayerPosition == EPlayerPosition.Starter || PlayerPosition == EPlayerPosition.LongRelief ||
			PlayerPosition == EPlayerPosition.MiddleRelief || PlayerPosition == EPlayerPosition.ShortRelief);
	}
}

/// <summary>
/// The player list. Lookups by ID go through a dictionary built on first use.
/// </summary>
[Serializable]
[XmlRootAttribute("PlayerDataList")]
public partial class PlayerDataList
{
	[XmlElementAttribute("PlayerData")]
	public PlayerData[] Players { get; set; }

	private Dictionary<string, PlayerData> _byID;
	private PlayerData[] _byIDSource;

	public PlayerDataList()
	{
	}

	/// <summary>
	/// Returns null for an unknown or null ID.
	/// </summary>
	public PlayerData getByID(string strID)
	{
		if (strID == null || Players == null)
		{
			return null;
		}
		if (_byIDSource != Players)
		{
			_byIDSource = Players;
			_byID = new Dictionary<string, PlayerData>();
			foreach (PlayerData oPlayer in Players)
			{
				_byID[oPlayer.ID] = oPlayer;
			}
		}
		PlayerData oResult;
		_byID.TryGetValue(strID, out oResult);
		return oResult;
	}
}
