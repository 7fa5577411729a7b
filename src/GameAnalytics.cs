/*
 * Turns gameplay, store and tutorial happenings into named analytics events. Every public Report
 * method passes an event name and alternating attribute names and values to Record. Record checks
 * that AppManager and its analytics client exist, turns the values into strings in a dictionary,
 * and hands that to the client's RecordEvent. Methods that take a game, pack, league or reward
 * read its fields directly, so those arguments must not be null.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics events. Each report becomes one event with named attributes, recorded
/// through AppManager's analytics client; nothing is recorded while that client does not exist
/// (before InitSDKs, or when the configuration disables analytics).
/// </summary>
public static class GameAnalytics
{
	/// <summary>
	/// Sent by ReportVideoAdEvent as the Status attribute, so these member names are the recorded
	/// values.
	/// </summary>
	public enum EVIDEOAD_STATUS
	{
		PLAYED,
		SUCCESSFUL_COMPLETION
	}

	// Attributes are given as name, value, name, value ...
	private static void Record(string strEvent, params object[] attributes)
	{
		// Returns before any dictionary is built, so reports are dropped silently while no client
		// exists.
		if (AppManager.Instance == null || AppManager.Instance.Analytics == null)
			return;

		Dictionary<string, string> data = new Dictionary<string, string>();
		// i + 1 < Length reads only whole pairs: with five attributes it takes indexes 0-1 and 2-3
		// and skips the unpaired name at 4; with none, the event goes out with an empty
		// dictionary.
		for (int i = 0; i + 1 < attributes.Length; i += 2)
		{
			// Names are cast to string, so a non-string name throws InvalidCastException. A
			// repeated name keeps the last value, and a null value becomes an empty string. Other
			// values use ToString, so enums arrive as member names and bools as True or False.
			data[(string)attributes[i]] = attributes[i + 1] == null ? string.Empty : attributes[i + 1].ToString();
		}
		AppManager.Instance.Analytics.RecordEvent(strEvent, data);
	}

	private static string Currency(bool bHard)
	{
		// The two currency labels shared by the purchase, spend and video-ad reward reports.
		return bHard ? "HARD" : "SOFT";
	}

	public static void ReportAddCurrencyButtonClicked()
	{
		Record("AddCurrencyButtonClicked");
	}

	public static void ReportConsumableUsed(bool bBonusGame, bool bEnergyBar, bool bIceWrap, bool bFranchisePlayerCoin)
	{
		// Four separate true/false attributes rather than one kind, so several may be True in one
		// event.
		Record("ConsumableUsed", "BonusGame", bBonusGame, "EnergyBar", bEnergyBar, "IceWrap", bIceWrap, "FranchisePlayerCoin", bFranchisePlayerCoin);
	}

	public static void ReportCurrencyPurchased(bool bHard, long priceInCents)
	{
		Record("CurrencyPurchased", "Currency", Currency(bHard), "PriceInCents", priceInCents);
	}

	public static void ReportCurrencySpentOnAnItem(bool bHard, int amount, string item, string category)
	{
		// Item and Category may be null; Record stores them as empty strings.
		Record("CurrencySpent", "Currency", Currency(bHard), "Amount", amount, "Item", item, "Category", category);
	}

	public static void ReportDraftPickOpen(string draftPickName, float playerOverallRating)
	{
		Record("DraftPickOpen", "DraftPick", draftPickName, "PlayerRating", playerOverallRating);
	}

	public static void ReportEndOfInningSoftCurrencyEarned(int amount)
	{
		Record("EndOfInningSoftCurrencyEarned", "Amount", amount);
	}

	public static void ReportFranchisePlayerAcquiredOrExtended(string playerID)
	{
		Record("FranchisePlayerAcquiredOrExtended", "PlayerID", playerID);
	}

	public static void ReportGameCompleted(GameData game)
	{
		// Reads the scoreboard at call time, so the final score must already be in place. UserWon
		// is False for a tie as well as a loss, since DidCurrentUserWon returns true only when one
		// side leads.
		Record("GameCompleted", "GameID", game.ID, "Matchup", game.Matchup, "Inning", game.Scoreboard.Inning,
		       "VisitingTeamScore", game.Scoreboard.VisitingTeamScore, "HomeTeamScore", game.Scoreboard.HomeTeamScore, "UserWon", game.DidCurrentUserWon());
	}

	public static void ReportGameLengthChosen(GameData game, bool bShortGame)
	{
		Record("GameLengthChosen", "GameID", game.ID, "Matchup", game.Matchup, "ShortGame", bShortGame);
	}

	public static void ReportHandicapChoice(GameData game)
	{
		Record("HandicapChoice", "GameID", game.ID, "UseHandicaps", game.UseHandicaps);
	}

	public static void ReportIAPComplete(CurrencyPack pack)
	{
		// Each IAP and specialty-pack report labels the product by its AppleIAPProductID.
		Record("IAPComplete", "Product", pack.AppleIAPProductID, "Amount", pack.Amount, "PriceInCents", pack.PriceInCents);
	}

	public static void ReportIAPPurchaseCancelled(CurrencyPack pack)
	{
		Record("IAPPurchaseCancelled", "Product", pack.AppleIAPProductID);
	}

	public static void ReportIAPPurchaseClicked(CurrencyPack pack)
	{
		Record("IAPPurchaseClicked", "Product", pack.AppleIAPProductID);
	}

	public static void ReportIAPTransactionFailed(CurrencyPack pack, int failCode)
	{
		Record("IAPTransactionFailed", "Product", pack.AppleIAPProductID, "FailCode", failCode);
	}

	public static void ReportLeaderboardRewardEarned(RewardType reward, int quantity)
	{
		Record("LeaderboardRewardEarned", "Reward", reward, "Quantity", quantity);
	}

	public static void ReportLeagueRewardCollected(RewardData reward)
	{
		// A null ConsumableID or FreeAgentID is sent as an empty string.
		Record("LeagueRewardCollected", "Consumable", reward.ConsumableID, "ConsumableCount", reward.ConsumableCount, "FreeAgent", reward.FreeAgentID);
	}

	public static void ReportLeagueWithdraw(LeagueData league)
	{
		Record("LeagueWithdraw", "LeagueID", league.LeagueId, "LeagueType", league.LeagueTypeId);
	}

	public static void ReportLoginStreak(int day)
	{
		Record("LoginStreak", "Day", day);
	}

	public static void ReportLoginStreakRewardEarned(RewardType reward, int quantity)
	{
		Record("LoginStreakRewardEarned", "Reward", reward, "Quantity", quantity);
	}

	public static void ReportPlayResult(BaseballSim.EHitResult result)
	{
		Record("PlayResult", "Result", result);
	}

	public static void ReportProgressionLevelUp()
	{
		// Reads the stored DivisionRank when called, so calling before the new rank is saved
		// reports the old one.
		Record("ProgressionLevelUp", "DivisionRank", AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
	}

	public static void ReportRewardEarned(RewardType reward, int quantity)
	{
		Record("RewardEarned", "Reward", reward, "Quantity", quantity);
	}

	public static void ReportSpecialtyPackClicked(SpecialtyPack pack)
	{
		Record("SpecialtyPackClicked", "Product", pack.AppleIAPProductID);
	}

	public static void ReportSpecialtyPackIAPComplete(SpecialtyPack pack)
	{
		Record("SpecialtyPackIAPComplete", "Product", pack.AppleIAPProductID, "PriceInCents", pack.PriceInCents);
	}

	public static void ReportSpecialtyPackIAPPurchaseCancelled(SpecialtyPack pack)
	{
		Record("SpecialtyPackIAPPurchaseCancelled", "Product", pack.AppleIAPProductID);
	}

	public static void ReportSpecialtyPackIAPTransactionFailed(SpecialtyPack pack, int failCode)
	{
		Record("SpecialtyPackIAPTransactionFailed", "Product", pack.AppleIAPProductID, "FailCode", failCode);
	}

	public static void ReportSpecialtyPackPurchased(SpecialtyPack pack)
	{
		Record("SpecialtyPackPurchased", "Product", pack.AppleIAPProductID, "PriceInCents", pack.PriceInCents);
	}

	public static void ReportTieredSpenderThresholdEarned(TieredSpenderEvent tieredSpenderEvent, int tierIndex)
	{
		Record("TieredSpenderThresholdEarned", "EventID", tieredSpenderEvent.ID, "Tier", tierIndex);
	}

	public static void ReportTutorialCompleted()
	{
		Record("TutorialCompleted");
	}

	public static void ReportTutorialStepCompleted(string step, int stepNumber)
	{
		Record("TutorialStepCompleted", "Step", step, "StepNumber", stepNumber);
	}

	public static void ReportUserFinishingATurn(GameData game)
	{
		// Inning and InningHalf come from the live scoreboard; InningHalf goes out as its
		// EInningHalf member name.
		Record("UserFinishingATurn", "GameID", game.ID, "Matchup", game.Matchup, "Inning", game.Scoreboard.Inning, "InningHalf", game.Scoreboard.InningHalf);
	}

	public static void ReportUserStartingATurn(GameMetaData game, bool bQuickBonusGame, bool bShortGame)
	{
		// Takes the stored summary, not the full game, so Inning and InningHalf are the summary's
		// values (ToMetaData copies them from the scoreboard).
		Record("UserStartingATurn", "GameID", game.ID, "Matchup", game.Matchup, "Inning", game.Inning, "InningHalf", game.InningHalf,
		       "QuickBonusGame", bQuickBonusGame, "ShortGame", bShortGame);
	}

	public static void ReportUsersEarlyDraftPick(int count, string draftPickName, string playerID, float playerOverallRating, string playerName)
	{
		// Same attributes as the hard-currency variant below; only the event name tells the two
		// apart.
		Record("UsersEarlyDraftPick", "Count", count, "DraftPick", draftPickName, "PlayerID", playerID, "PlayerRating", playerOverallRating, "PlayerName", playerName);
	}

	public static void ReportUsersEarlyHardCurrencyDraftPick(int count, string draftPickName, string playerID, float playerOverallRating, string playerName)
	{
		Record("UsersEarlyHardCurrencyDraftPick", "Count", count, "DraftPick", draftPickName, "PlayerID", playerID, "PlayerRating", playerOverallRating, "PlayerName", playerName);
	}

	public static void ReportVideoAdEvent(EVIDEOAD_STATUS status)
	{
		Record("VideoAdEvent", "Status", status);
	}

	public static void ReportVideoAdRewardEarned(bool bHard, int amount)
	{
		Record("VideoAdRewardEarned", "Currency", Currency(bHard), "Amount", amount);
	}
}
