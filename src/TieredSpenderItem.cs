/*
 * Shows the fan rewards event summary: countdown, next tier, progress bar, amount spent, and
 * either a collect panel or a spend-info panel. Init resolves the configured event from the user
 * event's ID. UpdateItem then runs from Init, from every Update frame and from the store's
 * UpdateItem broadcast, rewriting the tier and progress only when they change. The tier shown is
 * always one past the highest threshold collected.
 */
using System;
using UnityEngine;

public class TieredSpenderItem : MonoBehaviour
{
	public UILabel TimeLeftLabel;
	public UILabel TierLabel;
	public UISprite ProgressSprite;
	public bool AbsoluteProgress;
	public FreeAgentNewItem RewardPlayer;
	public UILabel TitleLabel;
	public GameObject CollectRoot;
	
	public GameObject SpendInfoRoot;
	public UILabel SpentCountLabel;

	private UserTieredSpendingEventData eventUserData;
	private TieredSpenderEvent eventConfData;
	
	/// <summary>
	/// The -1 sentinels force the first UpdateItem to write the tier label and progress fill.
	/// </summary>
	private int prevTier = -1;
	private float prevProgress = -1f;
	/// <summary>
	/// Empty means no reward player set yet, so the first non-empty ID triggers Set.
	/// </summary>
	private string prevRewardPlayer = string.Empty;

	public void Init(UserTieredSpendingEventData eventUserData)
	{
		this.eventUserData = eventUserData;
		if (eventUserData != null)
		{
			// The config lookup runs only when user data is given; without a matching config
			// entry, the early return skips the first update.
			eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
		}
		
		if (eventConfData == null)
			return;
		
		// update the item
		UpdateItem();
	}
	
	void Update()
	{
		// UpdateItem runs before the null check because it returns early on its own when data is
		// missing.
		UpdateItem();
		
		if (eventUserData == null)
			return;
		
		// Reward for the next uncollected tier; with 2 tiers collected, this is tier 3's player.
		string rewardPlayerID = eventUserData.GetPlayerAlreadyWonOrRewardForTier(eventUserData.iHighestThresholdCollected + 1);
		if (RewardPlayer != null &&
			!string.IsNullOrEmpty(rewardPlayerID) &&
			!rewardPlayerID.Equals(prevRewardPlayer))
		{
			RewardPlayer.Set(eventUserData.GetPlayerAlreadyWonOrRewardForTier(eventUserData.iHighestThresholdCollected + 1), null);
			prevRewardPlayer = rewardPlayerID;
		}
	}
	
	private void UpdateItem()
	{
		if (eventUserData == null || eventConfData == null)
		{
			Debug.Log("NULL");
			return;
		}
		
		// label timer update
		if (TimeLeftLabel != null)
		{
			TimeSpan span;
			
			// in-person
			if (eventConfData.ID == AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID)
			{
				span = AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
			}
			// live
			else
			{
				span = eventConfData.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
			}
			
			// At or past the end time the label reads COMPLETE.
			if (span > TimeSpan.Zero)
			{
				TimeLeftLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} REMAINING"), StringUtils.GetTimeRemainingLabel(span));
			}
			else
			{
				TimeLeftLabel.text = Zenmetor.Localization.Strings.GetString("COMPLETE");	
			}
		}
		
		// name
		if (TitleLabel != null)
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("FAN REWARDS");
		}
		
		// tier stuff
		if (TierLabel != null && prevTier != eventUserData.iHighestThresholdCollected + 1)
		{
			TierLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Tier {0}"), eventUserData.iHighestThresholdCollected + 1);
			prevTier = eventUserData.iHighestThresholdCollected + 1;
		}
		
		float newTierProgress = eventConfData.GetTierProgress(eventUserData.CurrencySpent, eventUserData.iHighestThresholdCollected + 1);
		// Change detection uses tier progress even when AbsoluteProgress picks the absolute value,
		// so the fill updates only when tier progress changes.
		if (ProgressSprite != null && prevProgress != newTierProgress)
		{
			if (AbsoluteProgress)
				ProgressSprite.fillAmount = eventConfData.GetAbsoluteProgress(eventUserData.CurrencySpent, eventUserData.iHighestThresholdCollected + 1);
			else
				ProgressSprite.fillAmount = eventConfData.GetTierProgress(eventUserData.CurrencySpent, eventUserData.iHighestThresholdCollected + 1);
		
			prevProgress = newTierProgress;
		}
		
		// Shows spent currency against the next tier's requirement; with no next tier, for example
		// after the last one, the label keeps its previous text.
		if (SpentCountLabel != null && 
			eventConfData.GetTierByIndex(eventUserData.iHighestThresholdCollected + 1) != null)
		{
			SpentCountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} / {1} Spent"),
				eventUserData.CurrencySpent,
				eventConfData.GetTierByIndex(eventUserData.iHighestThresholdCollected + 1).GoldNeededForReward);
		}
		
		// root
		if (eventUserData.iHighestThresholdCollected < eventUserData.iHighestThresholdUnlocked)
		{
			if (CollectRoot != null && !CollectRoot.activeSelf)
				CollectRoot.SetActive(true);
			if (SpendInfoRoot != null && SpendInfoRoot.activeSelf)
				SpendInfoRoot.SetActive(false);
		}
		else
		{
			if (CollectRoot != null && CollectRoot.activeSelf)
				CollectRoot.SetActive(false);
			if (SpendInfoRoot != null && !SpendInfoRoot.activeSelf)
				SpendInfoRoot.SetActive(true);
		}
	}
	
	// ui callbacks
	
	private void CollectPressed()
	{
		// Both buttons open the same tiered spender info for this event.
		ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
	}
	
	private void InfoPressed()
	{
		ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
	}
}
