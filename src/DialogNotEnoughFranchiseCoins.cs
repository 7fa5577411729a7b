/*
 * Sends the player to the consumables store when they are short of franchise coins.
 */
using UnityEngine;

public class DialogNotEnoughFranchiseCoins : UIDialog 
{
	public DialogNotEnoughFranchiseCoins()
	{
	}
	
	private void BuyAction()
    {		
		ShellManager.Instance.ConsumablesPressed();
		Close ();
	}
}
