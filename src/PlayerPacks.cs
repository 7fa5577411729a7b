using System;
using System.Xml.Serialization;

/// <summary>
/// A player of a three-player pack, with the player given instead when the user owns him, or a
/// draft pick given instead.
/// </summary>
[Serializable]
[XmlTypeAttribute("PlayerPackPlayer")]
public partial class PlayerPackPlayer
{
	public PlayerPackPlayer()
	{
	}

	[XmlAttributeAttribute("PlayerID")] public string PlayerID { get; set; }
	[XmlAttributeAttribute("ReplacementPlayerID")] public string ReplacementPlayerID { get; set; }
	[XmlAttributeAttribute("DraftPickID")] public string DraftPickID { get; set; }
}

/// <summary>
/// A three-player pack sold for hard currency.
/// </summary>
[Serializable]
[XmlTypeAttribute("PlayerPack")]
public partial class PlayerPack
{
	public PlayerPack()
	{
	}

	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("SortCategory")] public string SortCategory { get; set; }
	[XmlAttributeAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }
	[XmlAttributeAttribute("SaleHardCurrencyPrice")] public int SaleHardCurrencyPrice { get; set; }

	[XmlElementAttribute("Player")]
	public PlayerPackPlayer[] Players { get; set; }

	/// <summary>
	/// On sale while a three-player-pack ItemSale runs and the pack has a sale price.
	/// </summary>
	public bool IsCurrentlyOnSale()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		return sale != null && sale.ThreePlayerPack && SaleHardCurrencyPrice > 0;
	}

	public int GetHardCurrencyPriceForUser()
	{
		return IsCurrentlyOnSale() ? SaleHardCurrencyPrice : HardCurrencyPrice;
	}
}

[Serializable]
[XmlTypeAttribute("PlayerPacks")]
public partial class PlayerPacks : Serializable<PlayerPacks>
{
	[XmlElementAttribute("PlayerPack")]
	public PlayerPack[] Items;

	public PlayerPacks()
	{
	}
}
