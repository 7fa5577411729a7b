using System;
using System.Xml.Serialization;

/// <summary>
/// A kind of draft pick from configuration: its price and the chances of each star rating for the
/// player it draws. Owned picks are these same objects in DraftPicksOwned.
/// </summary>
[Serializable]
[XmlTypeAttribute("DraftPick")]
public partial class DraftPick
{
	public DraftPick()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("SortIndex")] public int SortIndex { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("Abbreviation")] public string Abbreviation { get; set; }
	[XmlAttributeAttribute("Description")] public string Description { get; set; }

	[XmlAttributeAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }
	[XmlAttributeAttribute("Price")] public int Price { get; set; }

	/// <summary>
	/// The price while a draft-pick sale runs; 0 when the pick is not part of sales.
	/// </summary>
	[XmlAttributeAttribute("SalePrice")] public int SalePrice { get; set; }

	[XmlAttributeAttribute("IsPremium")] public bool IsPremium { get; set; }

	/// <summary>
	/// The positions the drawn player may have; None allows any.
	/// </summary>
	[XmlAttributeAttribute("LegalPositions")] public EPlayerPosition LegalPositions { get; set; }

	[XmlAttributeAttribute("TradeForPickAllowed")] public bool TradeForPickAllowed { get; set; }
	[XmlAttributeAttribute("TradeForPickEquivalentPlayerStarValue")] public float TradeForPickEquivalentPlayerStarValue { get; set; }

	[XmlAttributeAttribute("Chance1Star")] public float Chance1Star { get; set; }
	[XmlAttributeAttribute("Chance1AndAHalfStar")] public float Chance1AndAHalfStar { get; set; }
	[XmlAttributeAttribute("Chance2Star")] public float Chance2Star { get; set; }
	[XmlAttributeAttribute("Chance2AndAHalfStar")] public float Chance2AndAHalfStar { get; set; }
	[XmlAttributeAttribute("Chance3Star")] public float Chance3Star { get; set; }
	[XmlAttributeAttribute("Chance3AndAHalfStar")] public float Chance3AndAHalfStar { get; set; }
	[XmlAttributeAttribute("Chance4Star")] public float Chance4Star { get; set; }
	[XmlAttributeAttribute("Chance4AndAHalfStar")] public float Chance4AndAHalfStar { get; set; }
	[XmlAttributeAttribute("Chance5Star")] public float Chance5Star { get; set; }

	public EPlayerPosition GetLegalPlayerPositionsForDraftPickType()
	{
		return LegalPositions;
	}

	/// <summary>
	/// On sale while a draft-pick ItemSale runs and the pick has a sale price.
	/// </summary>
	public bool IsCurrentlyOnSale()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		return sale != null && sale.DraftPick && SalePrice > 0;
	}

	public int GetPriceForUser()
	{
		return IsCurrentlyOnSale() ? SalePrice : Price;
	}
}

/// <summary>
/// A list of draft picks from configuration (the regular and the position-based picks).
/// </summary>
[Serializable]
[XmlTypeAttribute("DraftPicks")]
public partial class DraftPicks : Serializable<DraftPicks>
{
	[XmlElementAttribute("DraftPick")]
	public DraftPick[] Items;

	public DraftPicks()
	{
	}

	public DraftPick FindByID(string strID)
	{
		if (Items != null)
		{
			foreach (DraftPick oPick in Items)
			{
				if (oPick.ID == strID)
				{
					return oPick;
				}
			}
		}
		return null;
	}

	public DraftPick GetBySortIndex(int iSortIndex)
	{
		if (Items != null)
		{
			foreach (DraftPick oPick in Items)
			{
				if (oPick.SortIndex == iSortIndex)
				{
					return oPick;
				}
			}
		}
		return null;
	}
}
