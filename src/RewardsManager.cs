using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Picks the rewards a finished game or a won championship gives, from the configuration. An end
/// of game reward is drawn from a payoff mapping (EndOfGameRewardPayoffMappings): leagues and
/// tournaments name theirs for a win and a loss, other games use the ones of the division they
/// were played in. A division's championship rewards are fixed (its ChampionshipReward entries).
/// </summary>
public class RewardsManager
{
	private static Configuration Config
	{
		get { return AppManager.Instance.StorageManager.Configuration; }
	}

	/// <summary>
	/// Every game but the tutorial ones ends with a reward.
	/// </summary>
	public bool DoesGameTypeHaveRewards(MatchType matchType)
	{
		return matchType != MatchType.Tutorial && matchType != MatchType.TutorialSimulation;
	}

	/// <summary>
	/// Draws from the win or loss mapping of the higher division of the two teams. None when the
	/// game type has no rewards or the division names no mapping.
	/// </summary>
	public RewardType GetRewardForEndOfGame(bool bUserWon, MatchType matchType, int iVisitingTeamDivisionRank, int iHomeTeamDivisionRank, out int iQuantity)
	{
		iQuantity = 0;
		ProgressionDivision division = Config.ProgressionDivisions.getByRank(Math.Max(iVisitingTeamDivisionRank, iHomeTeamDivisionRank));
		if (!DoesGameTypeHaveRewards(matchType) || division == null)
		{
			return RewardType.None;
		}
		return DrawFromPayoffMapping(bUserWon ? division.EndOfGameRewardPayoffMappingWin : division.EndOfGameRewardPayoffMappingLoss, out iQuantity);
	}

	/// <summary>
	/// None when the configuration has no such mapping.
	/// </summary>
	public RewardType GetRewardForEndOfLeagueOrTourneyGame(bool bUserWon, int iPayoffMappingWin, int iPayoffMappingLoss, out int iQuantity)
	{
		return DrawFromPayoffMapping(bUserWon ? iPayoffMappingWin : iPayoffMappingLoss, out iQuantity);
	}

	/// <summary>
	/// The reward in place iPlace (1 to 3) for the championship the user has just won.
	/// </summary>
	public RewardType GetRewardForProgressionChampionshipWin(int iPlace, out int iQuantity)
	{
		int iRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRankForMostRecentPlayoffWin;
		return GetRewardToShowForProgressionDivisionChampionshipWin(iRank, iPlace, out iQuantity);
	}

	/// <summary>
	/// The reward in place iPlace (1 to 3) for winning the division's championship; Nothing when
	/// the division lists fewer.
	/// </summary>
	public RewardType GetRewardToShowForProgressionDivisionChampionshipWin(int iDivisionRank, int iPlace, out int iQuantity)
	{
		iQuantity = 0;
		ProgressionDivision division = Config.ProgressionDivisions.getByRank(iDivisionRank);
		if (division == null || division.ChampionshipRewards == null || iPlace < 1 || iPlace > division.ChampionshipRewards.Length)
		{
			return RewardType.Nothing;
		}
		RewardPayoff payoff = division.ChampionshipRewards[iPlace - 1];
		iQuantity = payoff.Quantity;
		return payoff.Reward;
	}

	/// <summary>
	/// A payoff is drawn with a chance of its Weight out of the mapping's total weight.
	/// </summary>
	private RewardType DrawFromPayoffMapping(int iMappingID, out int iQuantity)
	{
		iQuantity = 0;
		RewardPayoffMapping mapping = null;
		if (Config.EndOfGameRewardPayoffMappings != null)
		{
			mapping = Array.Find(Config.EndOfGameRewardPayoffMappings, x => x.ID == iMappingID);
		}
		if (mapping == null || mapping.Payoffs == null)
		{
			return RewardType.None;
		}

		int iTotalWeight = 0;
		foreach (RewardPayoff payoff in mapping.Payoffs)
		{
			iTotalWeight += payoff.Weight;
		}
		int iDraw = UnityEngine.Random.Range(0, iTotalWeight);
		foreach (RewardPayoff payoff in mapping.Payoffs)
		{
			iDraw -= payoff.Weight;
			if (iDraw < 0)
			{
				iQuantity = payoff.Quantity;
				return payoff.Reward;
			}
		}
		return RewardType.Nothing;
	}

	/// <summary>
	/// The name the item goes by in the configuration: a consumable's category or a draft pick's
	/// ID.
	/// </summary>
	public static string GetInternalNameForRewardType(RewardType reward)
	{
		switch (reward)
		{
			case RewardType.EnergyBar: return GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR;
			case RewardType.BonusGame: return GameplayManager.CONSUMABLE_CATEGORY_BONUS_GAME;
			case RewardType.IceWrap: return GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP;
			case RewardType.FranchisePlayerCoin: return GameplayManager.CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN;
			case RewardType.Number1DraftPick: return "NumberOneDraftPick";
			case RewardType.FirstRoundDraftPick: return "FirstRoundDraftPick";
			case RewardType.SecondRoundDraftPick: return "SecondRoundDraftPick";
			case RewardType.LateRoundDraftPick: return "LateRoundDraftPick";
		}
		return reward.ToString();
	}

	/// <summary>
	/// The kind of item: Consumable, Draft Pick or Currency.
	/// </summary>
	public static string GetInternalCategoryNameForRewardType(RewardType reward)
	{
		switch (reward)
		{
			case RewardType.EnergyBar:
			case RewardType.BonusGame:
			case RewardType.IceWrap:
			case RewardType.FranchisePlayerCoin:
				return "Consumable";
			case RewardType.Number1DraftPick:
			case RewardType.FirstRoundDraftPick:
			case RewardType.SecondRoundDraftPick:
			case RewardType.LateRoundDraftPick:
				return "Draft Pick";
			case RewardType.SoftCurrency:
			case RewardType.HardCurrency:
				return "Currency";
		}
		return reward.ToString();
	}
}

/// <summary>
/// One possible reward: Quantity of it, drawn with the chance Weight gives it within its mapping.
/// </summary>
[Serializable]
[XmlTypeAttribute("Payoff")]
public class RewardPayoff
{
	[XmlAttributeAttribute("Reward")] public RewardType Reward { get; set; }
	[XmlAttributeAttribute("Quantity")] public int Quantity { get; set; }
	[XmlAttributeAttribute("Weight")] public int Weight { get; set; }
}

[Serializable]
[XmlTypeAttribute("EndOfGameRewardPayoffMapping")]
public class RewardPayoffMapping
{
	[XmlAttributeAttribute("ID")] public int ID { get; set; }
	[XmlElementAttribute("Payoff")] public RewardPayoff[] Payoffs { get; set; }
}

public partial class Configuration
{
	[XmlArrayAttribute("EndOfGameRewardPayoffMappings")]
	[XmlArrayItemAttribute("EndOfGameRewardPayoffMapping")]
	public RewardPayoffMapping[] EndOfGameRewardPayoffMappings { get; set; }
}

public partial class ProgressionDivision
{
	[XmlAttributeAttribute("EndOfGameRewardPayoffMappingWin")] public int EndOfGameRewardPayoffMappingWin { get; set; }
	[XmlAttributeAttribute("EndOfGameRewardPayoffMappingLoss")] public int EndOfGameRewardPayoffMappingLoss { get; set; }
	[XmlElementAttribute("ChampionshipReward")] public RewardPayoff[] ChampionshipRewards { get; set; }
}
