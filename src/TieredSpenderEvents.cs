using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One tier of a spending event: spending GoldNeededForReward hard currency in total wins the
/// reward player. Tiers are indexed from 1.
/// </summary>
[Serializable]
[XmlTypeAttribute("TieredSpenderTier")]
public partial class TieredSpenderTier
{
	public TieredSpenderTier()
	{
	}

	[XmlAttributeAttribute("TierIndex")] public int TierIndex { get; set; }
	[XmlAttributeAttribute("GoldNeededForReward")] public int GoldNeededForReward { get; set; }
	[XmlAttributeAttribute("PlayerIDReward")] public string PlayerIDReward { get; set; }

	/// <summary>
	/// The reward player, or when the team already has him, an active player of the same position
	/// and star rating it lacks (failing that, of the same rating). Null roster and inactive list
	/// mean the local user's.
	/// </summary>
	public string GetRewardPlayerIDToAwardGivenLocalUsersTeam(RosterData rosterData, InactivePlayers inactivePlayers)
	{
		return GetPlayerOrEquivalentNotOnTeam(PlayerIDReward, rosterData, inactivePlayers);
	}

	public static string GetPlayerOrEquivalentNotOnTeam(string strPlayerID, RosterData rosterData, InactivePlayers inactivePlayers)
	{
		UserData userData = AppManager.Instance.StorageManager.UserData;
		if (rosterData == null) rosterData = userData.RosterData;
		if (inactivePlayers == null) inactivePlayers = userData.InactivePlayers;

		PlayerData reward = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPlayerID);
		if (reward == null || !IsOnTeam(strPlayerID, rosterData, inactivePlayers))
		{
			return strPlayerID;
		}

		PlayerData sameRating = null;
		foreach (PlayerData oPlayer in AppManager.Instance.StorageManager.PlayerDataList.Players)
		{
			if (oPlayer.Active && oPlayer.OverallRating == reward.OverallRating && !IsOnTeam(oPlayer.ID, rosterData, inactivePlayers))
			{
				if (oPlayer.PlayerPosition == reward.PlayerPosition)
				{
					return oPlayer.ID;
				}
				if (sameRating == null)
				{
					sameRating = oPlayer;
				}
			}
		}
		return (sameRating != null) ? sameRating.ID : strPlayerID;
	}

	private static bool IsOnTeam(string strPlayerID, RosterData rosterData, InactivePlayers inactivePlayers)
	{
		return (rosterData != null && rosterData.Contains(strPlayerID)) ||
			(inactivePlayers != null && inactivePlayers.PlayerIds.Contains(strPlayerID));
	}
}

/// <summary>
/// A spending event: a window of dates (none for a personal event, whose end time is kept in the
/// user's data) and its tiers. Dates are written month/day/year.
/// </summary>
[Serializable]
[XmlTypeAttribute("TieredSpenderEvent")]
public partial class TieredSpenderEvent
{
	public const string DATE_FORMAT = "MM/dd/yyyy";

	public TieredSpenderEvent()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("PersonalEvent")] public bool PersonalEvent { get; set; }

	[XmlAttributeAttribute("EventStartDate")]
	public string EventStartDateProxy
	{
		get { return EventStartDate.ToString(DATE_FORMAT); }
		set { EventStartDate = DateTime.Parse(value); }
	}

	[XmlIgnore]
	public DateTime EventStartDate { get; set; }

	[XmlAttributeAttribute("EventEndDate")]
	public string EventEndDateProxy
	{
		get { return EventEndDate.ToString(DATE_FORMAT); }
		set { EventEndDate = DateTime.Parse(value); }
	}

	[XmlIgnore]
	public DateTime EventEndDate { get; set; }

	[XmlElementAttribute("Tier")]
	public List<TieredSpenderTier> Tiers = new List<TieredSpenderTier>();

	public int GetTotalTiers()
	{
		return Tiers.Count;
	}

	public TieredSpenderTier GetTierByIndex(int iTierIndex)
	{
		return Tiers.Find(x => x.TierIndex == iTierIndex);
	}

	/// <summary>
	/// The share of the tier's total reached, 0 to 1.
	/// </summary>
	public float GetAbsoluteProgress(int iCurrencySpent, int iTierIndex)
	{
		TieredSpenderTier tier = GetTierByIndex(iTierIndex);
		if (tier == null || tier.GoldNeededForReward <= 0)
		{
			return 1f;
		}
		return Math.Min(1f, Math.Max(0f, (float)iCurrencySpent / tier.GoldNeededForReward));
	}

	/// <summary>
	/// The share of the way from the previous tier's total to this tier's, 0 to 1.
	/// </summary>
	public float GetTierProgress(int iCurrencySpent, int iTierIndex)
	{
		TieredSpenderTier tier = GetTierByIndex(iTierIndex);
		if (tier == null)
		{
			return 1f;
		}
		TieredSpenderTier previous = GetTierByIndex(iTierIndex - 1);
		int iFrom = (previous == null) ? 0 : previous.GoldNeededForReward;
		int iSpan = tier.GoldNeededForReward - iFrom;
		if (iSpan <= 0)
		{
			return 1f;
		}
		return Math.Min(1f, Math.Max(0f, (float)(iCurrencySpent - iFrom) / iSpan));
	}

	/// <summary>
	/// "-1" when the event has no such tier.
	/// </summary>
	public string GetRewardPlayerIDToAwardGivenLocalUsersTeamForTierIndex(int iTierIndex)
	{
		TieredSpenderTier tier = GetTierByIndex(iTierIndex);
		return (tier == null) ? "-1" : tier.GetRewardPlayerIDToAwardGivenLocalUsersTeam(null, null);
	}

	/// <summary>
	/// True during the event's last 24 hours.
	/// </summary>
	public bool IsTodayTheLastDay()
	{
		DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
		DateTime end = PersonalEvent ? AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime : EventEndDate;
		return now < end && end - now <= TimeSpan.FromDays(1);
	}
}

[Serializable]
[XmlTypeAttribute("TieredSpenderEvents")]
public partial class TieredSpenderEvents : Serializable<TieredSpenderEvents>
{
	[XmlElementAttribute("TieredSpenderEvent")]
	public List<TieredSpenderEvent> Items = new List<TieredSpenderEvent>();

	public TieredSpenderEvents()
	{
	}

	public TieredSpenderEvent GetByID(string strID)
	{
		return Items.Find(x => x.ID == strID);
	}

	/// <summary>
	/// The first shared event whose window holds dt (start inclusive, end exclusive).
	/// </summary>
	public TieredSpenderEvent GetActiveForDate(DateTime dt)
	{
		return Items.Find(x => !x.PersonalEvent && x.EventStartDate <= dt && x.EventEndDate > dt);
	}

	/// <summary>
	/// The user's personal event while it lasts, otherwise the shared event running now.
	/// </summary>
	public TieredSpenderEvent GetActiveForRightNow()
	{
		DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
		MiscUserData misc = AppManager.Instance.StorageManager.UserData.MiscUserData;
		if (misc.PersonalTieredSpenderEventID != null && now < misc.PersonalTieredSpenderEventEndTime)
		{
			TieredSpenderEvent personal = GetByID(misc.PersonalTieredSpenderEventID);
			if (personal != null)
			{
				return personal;
			}
		}
		return GetActiveForDate(now);
	}

	/// <summary>
	/// The first shared event starting within the next two days.
	/// </summary>
	public TieredSpenderEvent GetBecomingActiveWithinNextTwoDays()
	{
		DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
		return Items.Find(x => !x.PersonalEvent && x.EventStartDate > now && x.EventStartDate <= now.AddDays(2));
	}
}
