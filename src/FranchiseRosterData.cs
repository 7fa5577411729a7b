using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A franchise player the user hired, with the games he still plays for the user.
/// </summary>
[Serializable]
[XmlTypeAttribute("FranchiseRosterPlayer")]
public partial class FranchiseRosterPlayer
{
	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("GamesLeft")] public int GamesLeft { get; set; }

	public FranchiseRosterPlayer()
	{
	}

	public FranchiseRosterPlayer(string strID, int iGamesLeft)
	{
		ID = strID;
		GamesLeft = iGamesLeft;
	}
}

/// <summary>
/// The user's franchise players and how many franchise slots he has unlocked (one to start).
/// </summary>
[Serializable]
[XmlTypeAttribute("FranchiseRosterData")]
public partial class FranchiseRosterData : Serializable<FranchiseRosterData>
{
	[XmlAttributeAttribute("UnlockedSlots")]
	public int UnlockedSlots { get; set; }

	[XmlElementAttribute("Player")]
	public List<FranchiseRosterPlayer> Players = new List<FranchiseRosterPlayer>();

	public FranchiseRosterData()
	{
		UnlockedSlots = 1;
	}

	public FranchiseRosterPlayer GetByID(string strID)
	{
		return Players.Find(x => x.ID == strID);
	}

	/// <summary>
	/// True when the player was on the franchise roster and is removed.
	/// </summary>
	public bool RemovePlayerFromFranchiseRoster(string strID)
	{
		return Players.RemoveAll(x => x.ID == strID) > 0;
	}
}
