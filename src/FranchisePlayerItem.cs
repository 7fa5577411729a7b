/*
 * Fills a franchise player row either from a player already on the user's roster or from a
 * configured player that is offered for purchase. Both Set overloads resolve the configured
 * FranchisePlayer and choose coin pricing when the user's Franchise Player Coin count covers its
 * coin price. They then fill a nested FreeAgentNewItem with the player ID and show the coin or the
 * gold cost views to match. The roster overload also shows games left and the games a purchase
 * adds, while the offer overload hides games left. BuyPressed later buys the stored configured
 * player with coins or hard currency, depending on the mode Set chose.
 */
using UnityEngine;

public class FranchisePlayerItem : MonoBehaviour 
{
	public FreeAgentNewItem FreeAgentItem;
	public UILabel GamesLeftLabel;
	public GameObject HighlightRoot;
	public UILabel AddGamesLabel;
	public UILabel CostLabel;
	public GameObject CoinsRoot;
	public GameObject GoldRoot;
	public Transform HelpItemLocation;

	private FranchiseRosterPlayer rosterPlayer;
	private FranchisePlayer outsidePlayer;
	/// <summary>
	/// Set makes this true when the owned coins are at least the coin price; BuyPressed reads it to
	/// pick the purchase path.
	/// </summary>
	private bool coinsMode = false;

	public void Set(FranchiseRosterPlayer rosterPlayer)
	{
		this.rosterPlayer = rosterPlayer;
		// The roster entry's ID is looked up in configuration to get the prices and the games
		// count shown for this player.
		this.outsidePlayer = AppManager.Instance.StorageManager.Configuration.FranchisePlayers.GetByID(rosterPlayer.ID);
		
		ConsumablesOwned consumablesOwned = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;
		int priceCoins = outsidePlayer.PriceCoins; 
		// Equality counts as affordable: a coin price of 2 with 2 coins owned selects coin mode.
		if (priceCoins <= consumablesOwned.HowManyOwned("Franchise Player Coin"))
		{
			coinsMode = true;
		}
		
		
		if (FreeAgentItem != null)
		{
			// No buy callback is passed, so the nested item's own currency buttons do nothing and
			// purchases go through BuyPressed.
			FreeAgentItem.Set(rosterPlayer.ID, null);
		}
		if (GamesLeftLabel != null)
		{
			GamesLeftLabel.gameObject.SetActive(true);
			GamesLeftLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Games Left: {0}"), rosterPlayer.GamesLeft);
		}
		if (HighlightRoot != null)
		{
			// The highlight turns on when one game or fewer remain, e.g. GamesLeft 1 or 0 is
			// highlighted and 2 is not.
			if (rosterPlayer.GamesLeft > 1)
			{
				HighlightRoot.SetActive(false);
			}
			else
			{
				HighlightRoot.SetActive(true);
			}
		}
		if (AddGamesLabel != null)
		{
			AddGamesLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} GAMES"), outsidePlayer.Games);
		}

		if (coinsMode)
		{
			if (CostLabel != null)
			{
				CostLabel.text = outsidePlayer.PriceCoins.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(true);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(false);
			}
		}
		else
		{
			if (CostLabel != null)
			{
				CostLabel.text = outsidePlayer.PriceHC.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(false);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(true);
			}
		}
	}
	
	public void Set(FranchisePlayer outsidePlayer)
	{
		this.rosterPlayer = null;
		this.outsidePlayer = outsidePlayer;
		
		ConsumablesOwned consumablesOwned = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;
		int priceCoins = outsidePlayer.PriceCoins; 
		if (priceCoins <= consumablesOwned.HowManyOwned("Franchise Player Coin"))
		{
			coinsMode = true;
		}
		
		
		if (FreeAgentItem != null)
		{
			FreeAgentItem.Set(outsidePlayer.ID, null);
		}
		if (GamesLeftLabel != null)
		{
			GamesLeftLabel.gameObject.SetActive(false);
		}
		if (HighlightRoot != null)
		{
			HighlightRoot.SetActive(false);
		}
		// The mode branch below overwrites this with either the coin price or the hard-currency
		// price.
		if (CostLabel != null)
		{
			CostLabel.text = outsidePlayer.PriceCoins.ToString();
		}
		if (AddGamesLabel != null)
		{
			AddGamesLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} GAMES"), outsidePlayer.Games);
		}
		
		if (coinsMode)
		{
			if (CostLabel != null)
			{
				CostLabel.text = outsidePlayer.PriceCoins.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(true);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(false);
			}
		}
		else
		{
			if (CostLabel != null)
			{
				CostLabel.text = outsidePlayer.PriceHC.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(false);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Both overloads set outsidePlayer, so a roster row buys the configured entry that matched its
	/// ID.
	/// </summary>
	private void BuyPressed()
	{
		if (coinsMode)
		{
			ShellManager.Instance.PurchaseFranchisePlayerForCoins(outsidePlayer);
		}
		else
		{
			ShellManager.Instance.PurchaseFranchisePlayerForCurrency(outsidePlayer);
		}
	}
}
