using System;
using System.Xml.Serialization;

/// <summary>
/// A team upgrade of the store.
/// </summary>
[Serializable]
[XmlTypeAttribute("Upgrade")]
public partial class Upgrade
{
	public Upgrade()
	{
	}

	[XmlAttributeAttribute("Category")] public EUpgradeCategory Category { get; set; }
	[XmlAttributeAttribute("SortIndex")] public int SortIndex { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }

	/// <summary>
	/// The store section the upgrade is listed under.
	/// </summary>
	[XmlAttributeAttribute("MenuSection")] public string MenuSection { get; set; }
}

[Serializable]
[XmlTypeAttribute("Upgrades")]
public partial class Upgrades : Serializable<Upgrades>
{
	[XmlElementAttribute("Upgrade")]
	public Upgrade[] Items;

	public Upgrades()
	{
	}

	public Upgrade GetByCategory(EUpgradeCategory eCategory)
	{
		return Array.Find(Items, x => x.Category == eCategory);
	}

	public Upgrade GetBySortIndex(int iSortIndex)
	{
		return Array.Find(Items, x => x.SortIndex == iSortIndex);
	}
}

/// <summary>
/// The price of raising any upgrade to a level, in soft or in hard currency.
/// </summary>
[Serializable]
[XmlTypeAttribute("UpgradeCost")]
public partial class UpgradeCost
{
	public UpgradeCost()
	{
	}

	[XmlAttributeAttribute("Level")] public int Level { get; set; }
	[XmlAttributeAttribute("SoftCurrencyPrice")] public int SoftCurrencyPrice { get; set; }
	[XmlAttributeAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }
	[XmlAttributeAttribute("SaleHardCurrencyPrice")] public int SaleHardCurrencyPrice { get; set; }

	/// <summary>
	/// On sale while an upgrade ItemSale runs and the level has a sale price.
	/// </summary>
	public bool IsCurrentlyOnSale()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		return sale != null && sale.Upgrade && SaleHardCurrencyPrice > 0;
	}

	public int GetHardCurrencyPriceForUser()
	{
		return IsCurrentlyOnSale() ? SaleHardCurrencyPrice : HardCurrencyPrice;
	}
}

[Serializable]
[XmlTypeAttribute("UpgradeCosts")]
public partial class UpgradeCosts : Serializable<UpgradeCosts>
{
	[XmlElementAttribute("UpgradeCost")]
	public UpgradeCost[] Items;

	public UpgradeCosts()
	{
	}

	public UpgradeCost GetByLevel(int iLevel)
	{
		return Array.Find(Items, x => x.Level == iLevel);
	}

	public int GetMaxLevel()
	{
		int iMax = 0;
		foreach (UpgradeCost oCost in Items)
		{
			iMax = Math.Max(iMax, oCost.Level);
		}
		return iMax;
	}
}
