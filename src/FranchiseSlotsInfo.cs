/*
 * Shows the user's franchise roster as a row of slot objects plus one of three call-to-action
 * panels. UpdateCount turns on the first UnlockedSlots empty-slot objects and the first
 * Players.Count filled-slot objects. It then shows the get-players panel while an unlocked slot is
 * free, a buy-slot panel with the next slot's hard-currency price while more slots can be bought,
 * or the full panel otherwise. Nothing changes when either the roster data or the franchise
 * configuration is missing.
 */
using UnityEngine;

public class FranchiseSlotsInfo : MonoBehaviour 
{
	public GameObject[] EmptyFranchiseSlots;
	public GameObject[] FilledFranchiseSlots;

	public GameObject BuySlotRoot;
	public UILabel PriceLabel;
	public GameObject GetPlayersRoot;
	public GameObject FullRoot;
	
	public void UpdateCount()
	{
		FranchiseRosterData rosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchisePlayers franchisePlayers = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;
		if (rosterData != null && franchisePlayers != null)
		{
			if (EmptyFranchiseSlots != null)
			{
				// Each array index is a slot position; e.g. 3 unlocked slots with 5 objects shows
				// indices 0 to 2 and hides 3 and 4.
				for (int i = 0; i < EmptyFranchiseSlots.Length; ++i)
				{
					if (i < rosterData.UnlockedSlots)
					{
						EmptyFranchiseSlots[i].SetActive(true);
					}
					else
					{
						EmptyFranchiseSlots[i].SetActive(false);
					}
				}
			}
			if (FilledFranchiseSlots != null)
			{
				for (int i = 0; i < FilledFranchiseSlots.Length; ++i)
				{
					if (i < rosterData.Players.Count)
					{
						FilledFranchiseSlots[i].SetActive(true);
					}
					else
					{
						FilledFranchiseSlots[i].SetActive(false);
					}
				}
			}
		}
		
		if (rosterData == null || franchisePlayers == null)
		{
			return;
		}
		// The cost array's length caps the slot count: with UnlockedSlots 2 and three costs, index
		// 2 gives the third slot's price, and once UnlockedSlots reaches the length the full panel
		// shows.
		if (rosterData.UnlockedSlots > rosterData.Players.Count)
		{
			if (GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(true);
			}
			if (BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(false);
			}
			if (FullRoot != null)
			{
				FullRoot.SetActive(false);
			}
		}
		else if (rosterData.UnlockedSlots < franchisePlayers.HardCurrencyCost.Length)
		{
			if (GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(false);
			}
			if (BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(true);
			}
			if (FullRoot != null)
			{
				FullRoot.SetActive(false);
			}
			if (PriceLabel != null)
			{
				// In this branch UnlockedSlots is below the array length, so the index is in
				// range.
				int slotCost = franchisePlayers.HardCurrencyCost[rosterData.UnlockedSlots];
				PriceLabel.text = slotCost.ToString();
			}
		}
		else
		{
			if (GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(false);
			}
			if (BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(false);
			}
			if (FullRoot != null)
			{
				FullRoot.SetActive(true);
			}
		}
	}
	
	private void BuyPressed()
	{
		ShellManager.Instance.PurchaseFranchiseSlot();
	}

	private void GoToStorePressed()
	{
		ShellManager.Instance.FranchisePressed();
	}
}
