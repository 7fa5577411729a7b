using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The reward of a day of the daily login streak; Reward names a RewardType.
/// </summary>
[Serializable]
[XmlTypeAttribute("LoginStreakDay")]
public partial class LoginStreakDay
{
	public LoginStreakDay()
	{
	}

	[XmlAttributeAttribute("Day")] public int Day { get; set; }
	[XmlAttributeAttribute("Reward")] public string Reward { get; set; }
	[XmlAttributeAttribute("Quantity")] public int Quantity { get; set; }

	/// <summary>
	/// Nothing for a missing or unknown reward name.
	/// </summary>
	public RewardType GetRewardTypeFromReward()
	{
		RewardType eReward;
		if (Reward != null && Enum.TryParse<RewardType>(Reward, out eReward))
		{
			return eReward;
		}
		return RewardType.Nothing;
	}
}

[Serializable]
[XmlTypeAttribute("LoginStreakDays")]
public partial class LoginStreakDays : Serializable<LoginStreakDays>
{
	[XmlElementAttribute("LoginStreakDay")]
	public List<LoginStreakDay> Items = new List<LoginStreakDay>();

	public LoginStreakDays()
	{
	}

	public LoginStreakDay GetByDay(int iDay)
	{
		return Items.Find(x => x.Day == iDay);
	}

	public int FinalDay()
	{
		int iFinal = 0;
		foreach (LoginStreakDay oDay in Items)
		{
			iFinal = Math.Max(iFinal, oDay.Day);
		}
		return iFinal;
	}

	/// <summary>
	/// The first later day whose reward is more than soft currency, or null.
	/// </summary>
	public LoginStreakDay GetNextPossibleShortTermGoalAfterDay(int iDay)
	{
		LoginStreakDay oNext = null;
		foreach (LoginStreakDay oDay in Items)
		{
			if (oDay.Day > iDay && oDay.GetRewardTypeFromReward() != RewardType.SoftCurrency && (oNext == null || oDay.Day < oNext.Day))
			{
				oNext = oDay;
			}
		}
		return oNext;
	}
}
