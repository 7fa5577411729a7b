using System;
using System.Xml.Serialization;

/// <summary>
/// A store sale window and the kinds of items it covers. Dates are written as in HardCurrencyPacks.
/// </summary>
[Serializable]
[XmlTypeAttribute("ItemSale")]
public partial class ItemSale
{
	/// <summary>
	/// A sale is almost over in its last day.
	/// </summary>
	public static readonly TimeSpan ALMOST_OVER = TimeSpan.FromHours(24);

	public ItemSale()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("MaxPercentOff")] public int MaxPercentOff { get; set; }
	[XmlAttributeAttribute("DraftPick")] public bool DraftPick { get; set; }
	[XmlAttributeAttribute("Upgrade")] public bool Upgrade { get; set; }
	[XmlAttributeAttribute("Consumable")] public bool Consumable { get; set; }
	[XmlAttributeAttribute("Uniform")] public bool Uniform { get; set; }
	[XmlAttributeAttribute("ThreePlayerPack")] public bool ThreePlayerPack { get; set; }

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

	public bool SaleIsAlmostOver()
	{
		return SaleEndDate - AppManager.Instance.StorageManager.CurrentDateTime() < ALMOST_OVER;
	}
}
