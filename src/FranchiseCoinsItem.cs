/*
 * Shows how many Franchise Player Coin consumables the user owns, and sends its buy press to the
 * shell's consumables screen.
 */
using UnityEngine;

public class FranchiseCoinsItem : MonoBehaviour 
{
	public UILabel CoinsLabel;

	public void UpdateCount()
	{
		if (CoinsLabel != null)
		{
			CoinsLabel.text = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Franchise Player Coin").ToString();
		}
	}

	private void BuyTokensPressed()
	{
		ShellManager.Instance.ConsumablesPressed();
	}
}
