using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A user's roster: one player ID per slot of ERosterPositionType (Inactive is not a slot; the
/// inactive players are the user's InactivePlayers list). Stored as the Roster attribute.
/// </summary>
[Serializable]
[XmlTypeAttribute("RosterData")]
public partial class RosterData : Serializable<RosterData>
{
	public RosterData()
	{
	}

	[XmlAttributeAttribute("Catcher")] public string Catcher { get; set; }
	[XmlAttributeAttribute("FirstBase")] public string FirstBase { get; set; }
	[XmlAttributeAttribute("SecondBase")] public string SecondBase { get; set; }
	[XmlAttributeAttribute("ThirdBase")] public string ThirdBase { get; set; }
	[XmlAttributeAttribute("Shortstop")] public string Shortstop { get; set; }
	[XmlAttributeAttribute("LeftField")] public string LeftField { get; set; }
	[XmlAttributeAttribute("CenterField")] public string CenterField { get; set; }
	[XmlAttributeAttribute("RightField")] public string RightField { get; set; }
	[XmlAttributeAttribute("DesignatedHitter")] public string DesignatedHitter { get; set; }
	[XmlAttributeAttribute("Sub1")] public string Sub1 { get; set; }
	[XmlAttributeAttribute("Sub2")] public string Sub2 { get; set; }
	[XmlAttributeAttribute("Sub3")] public string Sub3 { get; set; }
	[XmlAttributeAttribute("Sub4")] public string Sub4 { get; set; }
	[XmlAttributeAttribute("SP1")] public string SP1 { get; set; }
	[XmlAttributeAttribute("SP2")] public string SP2 { get; set; }
	[XmlAttributeAttribute("SP3")] public string SP3 { get; set; }
	[XmlAttributeAttribute("SP4")] public string SP4 { get; set; }
	[XmlAttributeAttribute("SP5")] public string SP5 { get; set; }
	[XmlAttributeAttribute("LongRelief")] public string LongRelief { get; set; }
	[XmlAttributeAttribute("RP1")] public string RP1 { get; set; }
	[XmlAttributeAttribute("RP2")] public string RP2 { get; set; }
	[XmlAttributeAttribute("SetupMan")] public string SetupMan { get; set; }
	[XmlAttributeAttribute("Closer")] public string Closer { get; set; }

	/// <summary>
	/// The player ID in a slot; null for Inactive.
	/// </summary>
	public string GetID(ERosterPositionType ePosition)
	{
		switch (ePosition)
		{
			case ERosterPositionType.Catcher: return Catcher;
			case ERosterPositionType.FirstBase: return FirstBase;
			case ERosterPositionType.SecondBase: return SecondBase;
			case ERosterPositionType.ThirdBase: return ThirdBase;
			case ERosterPositionType.Shortstop: return Shortstop;
			case ERosterPositionType.LeftField: return LeftField;
			case ERosterPositionType.CenterField: return CenterField;
			case ERosterPositionType.RightField: return RightField;
			case ERosterPositionType.DesignatedHitter: return DesignatedHitter;
			case ERosterPositionType.Sub1: return Sub1;
			case ERosterPositionType.Sub2: return Sub2;
			case ERosterPositionType.Sub3: return Sub3;
			case ERosterPositionType.Sub4: return Sub4;
			case ERosterPositionType.SP1: return SP1;
			case ERosterPositionType.SP2: return SP2;
			case ERosterPositionType.SP3: return SP3;
			case ERosterPositionType.SP4: return SP4;
			case ERosterPositionType.SP5: return SP5;
			case ERosterPositionType.LongRelief: return LongRelief;
			case ERosterPositionType.RP1: return RP1;
			case ERosterPositionType.RP2: return RP2;
			case ERosterPositionType.SetupMan: return SetupMan;
			case ERosterPositionType.Closer: return Closer;
		}
		return null;
	}

	private void SetID(ERosterPositionType ePosition, string strID)
	{
		switch (ePosition)
		{
			case ERosterPositionType.Catcher: Catcher = strID; break;
			case ERosterPositionType.FirstBase: FirstBase = strID; break;
			case ERosterPositionType.SecondBase: SecondBase = strID; break;
			case ERosterPositionType.ThirdBase: ThirdBase = strID; break;
			case ERosterPositionType.Shortstop: Shortstop = strID; break;
			case ERosterPositionType.LeftField: LeftField = strID; break;
			case ERosterPositionType.CenterField: CenterField = strID; break;
			case ERosterPositionType.RightField: RightField = strID; break;
			case ERosterPositionType.DesignatedHitter: DesignatedHitter = strID; break;
			case ERosterPositionType.Sub1: Sub1 = strID; break;
			case ERosterPositionType.Sub2: Sub2 = strID; break;
			case ERosterPositionType.Sub3: Sub3 = strID; break;
			case ERosterPositionType.Sub4: Sub4 = strID; break;
			case ERosterPositionType.SP1: SP1 = strID; break;
			case ERosterPositionType.SP2: SP2 = strID; break;
			case ERosterPositionType.SP3: SP3 = strID; break;
			case ERosterPositionType.SP4: SP4 = strID; break;
			case ERosterPositionType.SP5: SP5 = strID; break;
			case ERosterPositionType.LongRelief: LongRelief = strID; break;
			case ERosterPositionType.RP1: RP1 = strID; break;
			case ERosterPositionType.RP2: RP2 = strID; break;
			case ERosterPositionType.SetupMan: SetupMan = strID; break;
			case ERosterPositionType.Closer: Closer = strID; break;
		}
	}

	/// <summary>
	/// The slot holding the player, or Inactive when he holds none.
	/// </summary>
	public ERosterPositionType GetPosition(string strID)
	{
		if (strID != null)
		{
			for (ERosterPositionType ePos = ERosterPositionType.Catcher; ePos < ERosterPositionType.Inactive; ePos++)
			{
				if (GetID(ePos) == strID)
				{
					return ePos;
				}
			}
		}
		return ERosterPositionType.Inactive;
	}

	public bool Contains(string playerId)
	{
		return GetPosition(playerId) != ERosterPositionType.Inactive;
	}

	private static bool IsPitcherSlot(ERosterPositionType ePosition)
	{
		return ePosition >= ERosterPositionType.SP1 && ePosition <= ERosterPositionType.Closer;
	}

	public void Swap(ERosterPositionType ePosOne, ERosterPositionType ePosTwo)
	{
		string strOne = GetID(ePosOne);
		SetID(ePosOne, GetID(ePosTwo));
		SetID(ePosTwo, strOne);
	}

	/// <summary>
	/// The inactive player takes the slot and the player who held it joins the user's inactive list.
	/// </summary>
	public void SwapWithInactive(string strInactiveID, ERosterPositionType ePosition)
	{
		List<string> inactive = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
		string strOldID = GetID(ePosition);
		SetID(ePosition, strInactiveID);
		inactive.Remove(strInactiveID);
		if (strOldID != null)
		{
			inactive.Add(strOldID);
		}
	}

	/// <summary>
	/// For a slot: the other roster players and the inactive players of the same kind (batter or
	/// pitcher). For an inactive player (ePosition Inactive, strPlayerID given): the roster players
	/// of his kind.
	/// </summary>
	public List<string> GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(ERosterPositionType ePosition, string strPlayerID)
	{
		PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
		List<string> result = new List<string>();
		bool bPitcher;
		if (ePosition == ERosterPositionType.Inactive)
		{
			PlayerData oPlayer = players.getByID(strPlayerID);
			bPitcher = oPlayer != null && !oPlayer.IsBatter();
		}
		else
		{
			bPitcher = IsPitcherSlot(ePosition);
		}

		for (ERosterPositionType ePos = ERosterPositionType.Catcher; ePos < ERosterPositionType.Inactive; ePos++)
		{
			string strID = GetID(ePos);
			if (ePos != ePosition && strID != null && IsPitcherSlot(ePos) == bPitcher)
			{
				result.Add(strID);
			}
		}

		if (ePosition != ERosterPositionType.Inactive)
		{
			foreach (string strID in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
			{
				PlayerData oPlayer = players.getByID(strID);
				if (oPlayer != null && oPlayer.IsBatter() != bPitcher && !result.Contains(strID))
				{
					result.Add(strID);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The slots a player may fill: his fielding position (any outfield slot for an outfielder),
	/// designated hitter and the subs for a batter; the starter slots for a starter, the relief
	/// slots for a reliever.
	/// </summary>
	private static List<ERosterPositionType> GetSlotsForPlayer(PlayerData oPlayer)
	{
		List<ERosterPositionType> slots = new List<ERosterPositionType>();
		switch (oPlayer.PlayerPosition)
		{
			case EPlayerPosition.Catcher: slots.Add(ERosterPositionType.Catcher); break;
			case EPlayerPosition.FirstBase: slots.Add(ERosterPositionType.FirstBase); break;
			case EPlayerPosition.SecondBase: slots.Add(ERosterPositionType.SecondBase); break;
			case EPlayerPosition.ThirdBase: slots.Add(ERosterPositionType.ThirdBase); break;
			case EPlayerPosition.Shortstop: slots.Add(ERosterPositionType.Shortstop); break;
			case EPlayerPosition.LeftField: slots.Add(ERosterPositionType.LeftField); break;
			case EPlayerPosition.CenterField: slots.Add(ERosterPositionType.CenterField); break;
			case EPlayerPosition.RightField: slots.Add(ERosterPositionType.RightField); break;
			case EPlayerPosition.Outfield:
				slots.Add(ERosterPositionType.LeftField);
				slots.Add(ERosterPositionType.CenterField);
				slots.Add(ERosterPositionType.RightField);
				break;
			case EPlayerPosition.Starter:
				for (ERosterPositionType ePos = ERosterPositionType.SP1; ePos <= ERosterPositionType.SP5; ePos++)
				{
					slots.Add(ePos);
				}
				break;
			case EPlayerPosition.LongRelief:
			case EPlayerPosition.MiddleRelief:
			case EPlayerPosition.ShortRelief:
				for (ERosterPositionType ePos = ERosterPositionType.LongRelief; ePos <= ERosterPositionType.Closer; ePos++)
				{
					slots.Add(ePos);
				}
				break;
		}
		if (oPlayer.IsBatter())
		{
			slots.Add(ERosterPositionType.DesignatedHitter);
			for (ERosterPositionType ePos = ERosterPositionType.Sub1; ePos <= ERosterPositionType.Sub4; ePos++)
			{
				slots.Add(ePos);
			}
		}
		return slots;
	}

	/// <summary>
	/// Of the slots the player may fill, the one held by the lowest rated player who is rated
	/// strictly below him (an empty slot first); Inactive when he would improve none. Because the
	/// rating must drop, chains of displaced players always end.
	/// </summary>
	public ERosterPositionType GetMostReasonableRosterSlotForPlayer(string strID)
	{
		PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
		PlayerData oPlayer = players.getByID(strID);
		ERosterPositionType eBest = ERosterPositionType.Inactive;
		if (oPlayer == null)
		{
			return eBest;
		}

		float fBestRating = oPlayer.OverallRating;
		foreach (ERosterPositionType ePos in GetSlotsForPlayer(oPlayer))
		{
			PlayerData oHolder = players.getByID(GetID(ePos));
			float fRating = (oHolder == null) ? -1f : oHolder.OverallRating;
			if (fRating < fBestRating)
			{
				fBestRating = fRating;
				eBest = ePos;
			}
		}
		return eBest;
	}

	/// <summary>
	/// Puts the player into the slot; the player who held it is no longer on this roster.
	/// </summary>
	public bool ReplaceWithFranchisePlayer(string strID, ERosterPositionType ePosition)
	{
		if (ePosition == ERosterPositionType.Inactive || strID == null)
		{
			return false;
		}
		SetID(ePosition, strID);
		return true;
	}

	/// <summary>
	/// A player just added to the inactive list moves into his most reasonable slot when he
	/// improves it; the player he replaces goes inactive. Returns true when he moved.
	/// </summary>
	public bool ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense(string strID, out ERosterPositionType eNewPosition)
	{
		eNewPosition = GetPosition(strID);
		if (eNewPosition != ERosterPositionType.Inactive)
		{
			return false;
		}

		eNewPosition = GetMostReasonableRosterSlotForPlayer(strID);
		if (eNewPosition == ERosterPositionType.Inactive)
		{
			return false;
		}
		SwapWithInactive(strID, eNewPosition);
		return true;
	}

	private float GetAverageRating(ERosterPositionType eFirst, ERosterPositionType eLast)
	{
		PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
		float fTotal = 0f;
		int iCount = 0;
		for (ERosterPositionType ePos = eFirst; ePos <= eLast; ePos++)
		{
			PlayerData oPlayer = players.getByID(GetID(ePos));
			if (oPlayer != null)
			{
				fTotal += oPlayer.OverallRating;
				iCount++;
			}
		}
		return (iCount == 0) ? 0f : fTotal / iCount;
	}

	/// <summary>
	/// Average star rating of the lineup (Catcher to DesignatedHitter).
	/// </summary>
	public float GetBattingOverallStarRatings()
	{
		return GetAverageRating(ERosterPositionType.Catcher, ERosterPositionType.DesignatedHitter);
	}

	/// <summary>
	/// Average star rating of the staff (SP1 to Closer).
	/// </summary>
	public float GetPitchingOverallStarRatings()
	{
		return GetAverageRating(ERosterPositionType.SP1, ERosterPositionType.Closer);
	}

	/// <summary>
	/// The string ID shown for a slot (also a localization key).
	/// </summary>
	public static string GetRosterPositionAbbreviation(ERosterPositionType ePosition)
	{
		switch (ePosition)
		{
			case ERosterPositionType.Catcher: return "C";
			case ERosterPositionType.FirstBase: return "1B";
			case ERosterPositionType.SecondBase: return "2B";
			case ERosterPositionType.ThirdBase: return "3B";
			case ERosterPositionType.Shortstop: return "SS";
			case ERosterPositionType.LeftField: return "LF";
			case ERosterPositionType.CenterField: return "CF";
			case ERosterPositionType.RightField: return "RF";
			case ERosterPositionType.DesignatedHitter: return "DH";
			case ERosterPositionType.Sub1:
			case ERosterPositionType.Sub2:
			case ERosterPositionType.Sub3:
			case ERosterPositionType.Sub4: return "SUB";
			case ERosterPositionType.SP1: return "SP1";
			case ERosterPositionType.SP2: return "SP2";
			case ERosterPositionType.SP3: return "SP3";
			case ERosterPositionType.SP4: return "SP4";
			case ERosterPositionType.SP5: return "SP5";
			case ERosterPositionType.LongRelief: return "LR";
			case ERosterPositionType.RP1:
			case ERosterPositionType.RP2: return "RP";
			case ERosterPositionType.SetupMan: return "SU";
			case ERosterPositionType.Closer: return "CL";
		}
		return "INACTIVE";
	}

	/// <summary>
	/// True when every slot but the starting pitchers' holds the same player in both rosters.
	/// </summary>
	public static bool AreTwoRostersOtherThanStartingPitchersTheSame(RosterData rosterOne, RosterData rosterTwo)
	{
		for (ERosterPositionType ePos = ERosterPositionType.Catcher; ePos < ERosterPositionType.Inactive; ePos++)
		{
			if ((ePos < ERosterPositionType.SP1 || ePos > ERosterPositionType.SP5) && rosterOne.GetID(ePos) != rosterTwo.GetID(ePos))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Copies every slot but the starting pitchers' from source to destination.
	/// </summary>
	public static void CopyRosterLineupSubsAndReliefPitchers(RosterData source, RosterData destination)
	{
		for (ERosterPositionType ePos = ERosterPositionType.Catcher; ePos < ERosterPositionType.Inactive; ePos++)
		{
			if (ePos < ERosterPositionType.SP1 || ePos > ERosterPositionType.SP5)
			{
				destination.SetID(ePos, source.GetID(ePos));
			}
		}
	}
}

/// <summary>
/// A list of rosters (the local storage manager's default rosters).
/// </summary>
[Serializable]
[XmlTypeAttribute("RosterDataList")]
public partial class RosterDataList
{
	public RosterDataList()
	{
	}
}
