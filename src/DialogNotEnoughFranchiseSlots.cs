/*
 * Shows the franchise slot count and closes when the buy button is pressed.
 */
using UnityEngine;

public class DialogNotEnoughFranchiseSlots : UIDialog 
{
	public FranchiseSlotsInfo	SlotsItem;

	public DialogNotEnoughFranchiseSlots()
	{
	}

	public void Init()
	{
		if (SlotsItem != null)
		{
			// Refreshes the slot count every time Init runs.
			SlotsItem.UpdateCount();
		}
	}
	
	private void BuyPressed()
    {		
		Close();
	}
}
