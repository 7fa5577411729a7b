using System;
using System.Xml.Serialization;

/// <summary>
/// A kind of consumable ("Energy Bar", "Ice Wrap", "Bonus Game", "Franchise Player Coin"); owned
/// consumables are entries of this type.
/// </summary>
[Serializable]
[XmlTypeAttribute("Consumable")]
public partial class Consumable
{
	public Consumable()
	{
	}

	[XmlAttributeAttribute("Category")] public string Category { get; set; }
}

[Serializable]
[XmlTypeAttribute("Consumables")]
public partial class Consumables : Serializable<Consumables>
{
	[XmlElementAttribute("Consumable")]
	public Consumable[] Items;

	public Consumables()
	{
	}

	public Consumable FindByCategory(string strCategory)
	{
		return Array.Find(Items, x => x.Category == strCategory);
	}
}

/// <summary>
/// A store pack of one consumable category. Buying inside the game flow may use the alternate
/// price.
/// </summary>
[Serializable]
[XmlTypeAttribute("ConsumablePack")]
public partial class ConsumablePack
{
	public ConsumablePack()
	{
	}

	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("Category")] public string Category { get; set; }
	[XmlAttributeAttribute("Quantity")] public int Quantity { get; set; }
	[XmlAttributeAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }
	[XmlAttributeAttribute("Price")] public int Price { get; set; }
	[XmlAttributeAttribute("SalePrice")] public int SalePrice { get; set; }
	[XmlAttributeAttribute("InFlowAlternatePriceCurrencyType")] public ECurrencyType InFlowAlternatePriceCurrencyType { get; set; }
	[XmlAttributeAttribute("InFlowAlternatePrice")] public int InFlowAlternatePrice { get; set; }

	/// <summary>
	/// On sale while a consumable ItemSale runs and the pack has a sale price.
	/// </summary>
	public bool IsCurrentlyOnSale()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		return sale != null && sale.Consumable && SalePrice > 0;
	}

	public int GetPriceForUser()
	{
		return IsCurrentlyOnSale() ? SalePrice : Price;
	}

	/// <summary>
	/// 0 when the pack has no alternate price.
	/// </summary>
	public int GetInFlowAlternativePriceForUser()
	{
		return InFlowAlternatePrice;
	}
}

[Serializable]
[XmlTypeAttribute("ConsumablePacks")]
public partial class ConsumablePacks : Serializable<ConsumablePacks>
{
	[XmlElementAttribute("ConsumablePack")]
	public ConsumablePack[] Items;

	public ConsumablePacks()
	{
	}

	/// <summary>
	/// The configured pack of a single item of the category, or null.
	/// </summary>
	public static ConsumablePack GetConsumablePackForOneItemForAGivenCategory(string strCategory)
	{
		ConsumablePacks packs = AppManager.Instance.StorageManager.Configuration.ConsumablePacks;
		return Array.Find(packs.Items, x => x.Category == strCategory && x.Quantity == 1);
	}
}
