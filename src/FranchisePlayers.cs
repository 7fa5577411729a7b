using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A franchise player offered in the store: hired for a number of games, paid in franchise coins or
/// hard currency.
/// </summary>
[Serializable]
[XmlTypeAttribute("FranchisePlayer")]
public partial class FranchisePlayer
{
	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Games")] public int Games { get; set; }
	[XmlAttributeAttribute("PriceCoins")] public int PriceCoins { get; set; }
	[XmlAttributeAttribute("PriceHC")] public int PriceHC { get; set; }

	public FranchisePlayer()
	{
	}
}

/// <summary>
/// The franchise players of configuration, and the hard currency price of each franchise slot,
/// indexed by the number of slots already unlocked.
/// </summary>
[Serializable]
[XmlTypeAttribute("FranchisePlayers")]
public partial class FranchisePlayers : Serializable<FranchisePlayers>
{
	public const int PLAYERS_SHOWN_IN_STORE = 4;

	[XmlAttributeAttribute("HardCurrencyCost")]
	public int[] HardCurrencyCost;

	[XmlElementAttribute("FranchisePlayer")]
	public FranchisePlayer[] Items;

	public FranchisePlayers()
	{
	}

	public FranchisePlayer GetByID(string strID)
	{
		return Array.Find(Items, x => x.ID == strID);
	}

	/// <summary>
	/// Up to four players, starting at the user's store index (drawn once at random) and wrapping
	/// around the list.
	/// </summary>
	public List<FranchisePlayer> GetFranchisePlayersToShowInStoreForThisUser()
	{
		List<FranchisePlayer> result = new List<FranchisePlayer>();
		if (Items == null || Items.Length == 0)
		{
			return result;
		}

		MiscUserData misc = AppManager.Instance.StorageManager.UserData.MiscUserData;
		if (misc.StoreFranchisePlayersFirstIndex < 0 || misc.StoreFranchisePlayersFirstIndex >= Items.Length)
		{
			misc.StoreFranchisePlayersFirstIndex = new Random().Next(Items.Length);
		}

		int iCount = Math.Min(PLAYERS_SHOWN_IN_STORE, Items.Length);
		for (int i = 0; i < iCount; i++)
		{
			result.Add(Items[(misc.StoreFranchisePlayersFirstIndex + i) % Items.Length]);
		}
		return result;
	}
}
