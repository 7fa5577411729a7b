/*
 * Builds a list for a tiered spending event: a header row, then one row per tier in the order 3,
 * 2, 1. Each tier row comes from the locked, current or collected prefab, chosen by the user's
 * unlocked and collected thresholds. Only current rows get a collect callback. Pressing it asks
 * the user data to collect a player, and when that finishes the whole list is rebuilt by calling
 * Init again.
 */
using UnityEngine;
using Zenmetor.Localization;
							
public class DialogTieredSpenderInfo : UIDialog
{	
	public UIVTable					table;
	public GameObject 				LockedTierPrefab;
	public GameObject 				CurrentTierPrefab;
	public GameObject 				CollectedTierPrefab;
	public GameObject				HeaderItemPrefab;
	
	UserTieredSpendingEventData		eventUserData = null;
	TieredSpenderEvent				eventConfData = null;
	
	string							collectedPlayerId;
	ERosterPositionType 			collectedPlayerPos;
	
	public void Init(UserTieredSpendingEventData eventUserData)
	{
		this.eventUserData = eventUserData;
		
		// The config lookup runs only while eventConfData is still null, so later Init calls,
		// including the rebuild after collecting, reuse the first config found.
		if (this.eventUserData != null && this.eventConfData == null)
		{
			this.eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(this.eventUserData.EventID);
		}
		
		// Leaves the table untouched when either the user data or its config is missing.
		if (this.eventUserData == null || this.eventConfData == null)
		{
			return;
		}
		
		Debug.Log("eventUserData.iHighestThresholdUnlocked " + eventUserData.iHighestThresholdUnlocked);
		Debug.Log("eventUserData.iHighestThresholdCollected " + eventUserData.iHighestThresholdCollected);
		
		// Clearing first keeps a rebuild from stacking new rows under the old ones.
		table.Clear();
		
		GameObject obj = (GameObject)Instantiate(this.HeaderItemPrefab);
		this.table.AddItem(obj, null);
		TieredSpendersOverallItem header = obj.GetComponent<TieredSpendersOverallItem>();
		if (header != null)
		{
			header.Init(this.eventUserData);
		}
		
		AddTier(3);
		AddTier(2);
		AddTier(1);
	}

	void AddTier(int tier)
	{
		// Worked case: with unlocked 1 and collected 1, tier 3 is locked (1 + 1 < 3), tier 2 is
		// current and tier 1 is collected.
		if (eventUserData.iHighestThresholdUnlocked + 1 < tier)
		{
			//tier 1 is unlocked when you have unlocked 0
			AddLockedTier(tier);
		}
		else if (eventUserData.iHighestThresholdCollected >= tier)
		{
			AddCollectedTier(tier);
		}
		else
		{
			AddCurrentTier(tier);
		}
	}

	void AddLockedTier(int tier)
	{
		GameObject obj = (GameObject)Instantiate(this.LockedTierPrefab);
		if (obj != null)
		{
			this.table.AddItem(obj, null);
			TieredSpenderTierItem item = obj.GetComponent<TieredSpenderTierItem>();
			if (item != null)
			{
				item.Init(eventUserData, tier, null);
			}
			ShellMenu.SetForwardEventsTarget(obj, this.table.gameObject);
		}
	}

	void AddCollectedTier(int tier)
	{
		GameObject obj = (GameObject)Instantiate(this.CollectedTierPrefab);
		if (obj != null)
		{
			this.table.AddItem(obj, null);
			TieredSpenderTierItem item = obj.GetComponent<TieredSpenderTierItem>();
			if (item != null)
			{
				item.Init(eventUserData, tier, null);
			}
			ShellMenu.SetForwardEventsTarget(obj, this.table.gameObject);
		}
	}

	void AddCurrentTier(int tier)
	{
		GameObject obj = (GameObject)Instantiate(this.CurrentTierPrefab);
		if (obj != null)
		{
			this.table.AddItem(obj, null);
			TieredSpenderTierItem item = obj.GetComponent<TieredSpenderTierItem>();
			if (item != null)
			{
				item.Init(eventUserData, tier, CollectPressed);
			}
			ShellMenu.SetForwardEventsTarget(obj, this.table.gameObject);
		}
	}

	void CollectPressed(int tier)
	{
		// The tier argument is not used; the user data picks the player to collect and returns its
		// id, which is kept for the acquired dialog.
		this.collectedPlayerId = this.eventUserData.CollectPlayer(CollectPlayerFinished);
	}

	void CollectPlayerFinished(bool success)
	{
		if (success)
		{
			ShellManager.Instance.UpdateMenusAfterPlayerCollectedInTieredSpenderEvent();
			ShellManager.Instance.ShowDialogPlayerAcquired(this.collectedPlayerId, null);
		}
		// Rebuilds the list whether or not collection succeeded, so row states follow the
		// refreshed thresholds.
		this.Init(this.eventUserData);
	}

}
