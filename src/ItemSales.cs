/*
 * Holds the configured item sales and finds one by ID or by the sale window containing a given
 * time. A null Items array yields null in both lookups.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlTypeAttribute("ItemSales")]
public partial class ItemSales : Serializable<ItemSales>
{
	[XmlElementAttribute("ItemSale")]
	public ItemSale[] Items;

	public ItemSales()
	{
	}

	public ItemSale GetByID(string strID)
	{
		if (Items != null)
		{
			foreach (ItemSale oItemSale in Items)
			{
				if (oItemSale.ID == strID)
				{
					return oItemSale;
				}
			}
		}
		return null;
	}

	public ItemSale GetActiveForRightNow()
	{
		return GetActiveForDate(AppManager.Instance.StorageManager.CurrentDateTime());
	}

	/// <summary>
	/// The window includes SaleStartDate and excludes SaleEndDate. When windows overlap, the first
	/// sale in array order wins.
	/// </summary>
	public ItemSale GetActiveForDate(System.DateTime dt)
	{
		if (Items != null)
		{
			foreach (ItemSale oItemSale in Items)
			{
				if (oItemSale.SaleStartDate <= dt &&
					oItemSale.SaleEndDate > dt)
				{
					return oItemSale;
				}
			}
		}
		return null;
	}
}
