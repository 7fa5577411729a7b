using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The free agents offered to the user and when the offer was drawn.
/// </summary>
[Serializable]
[XmlTypeAttribute("FreeAgentData")]
public partial class FreeAgentData : Serializable<FreeAgentData>
{
	[XmlAttributeAttribute("lastUpdated")]
	public DateTime lastUpdated { get; set; }

	[XmlElementAttribute("PlayerIds")]
	public List<string> PlayerIds = new List<string>();

	public FreeAgentData()
	{
	}
}

/// <summary>
/// The price of a free agent of a given star rating.
/// </summary>
[Serializable]
[XmlTypeAttribute("FreeAgentCost")]
public partial class FreeAgentCost
{
	[XmlAttributeAttribute("Stars")] public float Stars { get; set; }
	[XmlAttributeAttribute("SoftCurrencyPrice")] public int SoftCurrencyPrice { get; set; }
	[XmlAttributeAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }

	public FreeAgentCost()
	{
	}
}

[Serializable]
[XmlTypeAttribute("FreeAgentCosts")]
public partial class FreeAgentCosts : Serializable<FreeAgentCosts>
{
	[XmlElementAttribute("FreeAgentCost")]
	public List<FreeAgentCost> Items = new List<FreeAgentCost>();

	public FreeAgentCosts()
	{
	}
}
