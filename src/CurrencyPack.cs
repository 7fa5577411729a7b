using System;
using System.Xml.Serialization;

/// <summary>
/// A currency pack sold through the app store (hard currency) or for hard currency (soft).
/// </summary>
[Serializable]
[XmlTypeAttribute("CurrencyPack")]
public partial class CurrencyPack
{
	public CurrencyPack()
	{
	}

	[XmlAttributeAttribute("SortIndex")] public int SortIndex { get; set; }
	[XmlAttributeAttribute("Amount")] public int Amount { get; set; }
	[XmlAttributeAttribute("PriceInCents")] public long PriceInCents { get; set; }
	[XmlAttributeAttribute("AppleIAPProductID")] public string AppleIAPProductID { get; set; }
	[XmlAttributeAttribute("AppleIAPReferenceName")] public string AppleIAPReferenceName { get; set; }
	[XmlAttributeAttribute("BonusText")] public string BonusText { get; set; }
	[XmlAttributeAttribute("Hidden")] public bool Hidden { get; set; }
}

/// <summary>
/// The soft currency packs; a sale set carries its window (dates written as in HardCurrencyPacks).
/// </summary>
[Serializable]
[XmlTypeAttribute("SoftCurrencyPacks")]
public partial class SoftCurrencyPacks : Serializable<SoftCurrencyPacks>
{
	[XmlElementAttribute("CurrencyPack")]
	public CurrencyPack[] Items;

	public SoftCurrencyPacks()
	{
	}

	public CurrencyPack GetBySortIndex(int iSortIndex)
	{
		return Array.Find(Items, x => x.SortIndex == iSortIndex);
	}

	[XmlAttributeAttribute("SaleStartDate")]
	public string SaleStartDateProxy
	{
		get { return SaleStartDate.ToString("MM/dd/yyyy hh:mmt"); }
		set { SaleStartDate = DateTime.Parse(value); }
	}

	[XmlIgnore]
	public DateTime SaleStartDate { get; set; }

	[XmlAttributeAttribute("SaleEndDate")]
	public string SaleEndDateProxy
	{
		get { return SaleEndDate.ToString("MM/dd/yyyy hh:mmt"); }
		set { SaleEndDate = DateTime.Parse(value); }
	}

	[XmlIgnore]
	public DateTime SaleEndDate { get; set; }
}
