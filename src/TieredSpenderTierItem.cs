/*
 * Renders one tier of a tiered spending event: name, price, reward player, progress and one of
 * four state panels. Init does all the work once, and nothing here refreshes the item unless Init
 * is called again. CollectPressed hands this tier's number to the callback given to Init.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class TieredSpenderTierItem : MonoBehaviour
{
	public GameObject LockedRoot;
	public GameObject CollectedRoot;
	public GameObject CollectRoot;
	public GameObject ProgressRoot;

	public UILabel TierNameLabel;
	public UILabel PriceLabel;
	public UISprite ProgressSprite;
	public bool AbsoluteProgress;
	public UILabel ProgressLabel;
	public FreeAgentNewItem PlayerItem;
	private UserTieredSpendingEventData eventUserData;
	private TieredSpenderEvent eventConfData;
	private int tier;
	private System.Action<int> collectPressedEvent;
	
	public void Init(UserTieredSpendingEventData eventUserData, int tier, System.Action<int> collectPressed)
	{
		this.eventUserData = eventUserData;
		this.tier = tier;
		collectPressedEvent = collectPressed;
		
		// get the conf
		if (eventConfData == null && eventUserData != null)
		{
			eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
		}
		
		if (eventUserData == null || eventConfData == null)
			return;
		
		// texts
		if (TierNameLabel != null)
		{
			TierNameLabel.text = string.Format(Strings.GetString("Tier {0}"), tier);
		}
		
		if (PriceLabel != null)
		{
			// GetTierByIndex must return a tier for this index, because its requirement is read
			// without a null check.
			PriceLabel.text = eventConfData.GetTierByIndex(tier).GoldNeededForReward.ToString();
		}
		
		if (PlayerItem != null)
		{
			PlayerItem.Set(eventUserData.GetPlayerAlreadyWonOrRewardForTier(tier), null);
		}
		
		// progress
		if (ProgressSprite != null)
		{
			if (AbsoluteProgress)
				ProgressSprite.fillAmount = eventConfData.GetAbsoluteProgress(eventUserData.CurrencySpent, tier);
			else
				ProgressSprite.fillAmount = eventConfData.GetTierProgress(eventUserData.CurrencySpent, tier);
		}
		
		if (ProgressLabel != null)
		{
			ProgressLabel.text = string.Format(Strings.GetString("{0} / {1} Spent"),
				eventUserData.CurrencySpent,
				eventConfData.GetTierByIndex(tier).GoldNeededForReward);
		}
		
		// set visual state: locked / collected / collect / progress
		if (eventUserData.iHighestThresholdUnlocked + 1 < tier)
		{
			// locked
			if (LockedRoot != null) LockedRoot.SetActive(true);
			if (CollectedRoot != null) CollectedRoot.SetActive(false);
			if (CollectRoot != null) CollectRoot.SetActive(false);
			if (ProgressRoot != null) ProgressRoot.SetActive(false);
		}
		else if (eventUserData.iHighestThresholdCollected >= tier)
		{
			// collected
			if (LockedRoot != null) LockedRoot.SetActive(false);
			if (CollectedRoot != null) CollectedRoot.SetActive(true);
			if (CollectRoot != null) CollectRoot.SetActive(false);
			if (ProgressRoot != null) ProgressRoot.SetActive(false);
		}
		else if (eventUserData.iHighestThresholdUnlocked + 1 == tier ||
				 eventUserData.iHighestThresholdCollected + 1 < tier)
		{
			// new = progress
			if (LockedRoot != null) LockedRoot.SetActive(false);
			if (CollectedRoot != null) CollectedRoot.SetActive(false);
			if (CollectRoot != null) CollectRoot.SetActive(false);
			if (ProgressRoot != null) ProgressRoot.SetActive(true);
		}
		else
		{
			if (LockedRoot != null) LockedRoot.SetActive(false);
			if (CollectedRoot != null) CollectedRoot.SetActive(false);
			if (CollectRoot != null) CollectRoot.SetActive(true);
			if (ProgressRoot != null) ProgressRoot.SetActive(false);
		}
	}
	
	private void CollectPressed()
	{
		// With a null callback, the press does nothing.
		if (collectPressedEvent != null)
		{
			collectPressedEvent(tier);
		}
	}
}
