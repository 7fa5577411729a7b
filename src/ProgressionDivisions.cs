/*
 * Holds the division ladder as XML elements and looks divisions up by rank or by name. Each lookup
 * scans the list in order, so with duplicate ranks or names the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A division of the progression ladder (RankID 0 is the lowest).
/// </summary>
[Serializable]
[XmlTypeAttribute("ProgressionDivision")]
public partial class ProgressionDivision
{
	public ProgressionDivision()
	{
	}

	[XmlAttributeAttribute("RankID")] public int RankID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("SoftCurrencyInningPayout")] public int SoftCurrencyInningPayout { get; set; }
	[XmlAttributeAttribute("WinsToReachPlayoffs")] public int WinsToReachPlayoffs { get; set; }
	[XmlAttributeAttribute("WinsToCompletePlayoffs")] public int WinsToCompletePlayoffs { get; set; }
}

[Serializable]
[XmlTypeAttribute("ProgressionDivisions")]
public partial class ProgressionDivisions : Serializable<ProgressionDivisions>
{
	[XmlElementAttribute("ProgressionDivision")]
	public List<ProgressionDivision> Items = new List<ProgressionDivision>();

	public ProgressionDivisions()
	{
	}

	/// <summary>
	/// Returns null when no division has this rank, and likewise getByName for an unknown name.
	/// </summary>
	public ProgressionDivision getByRank(int iRankID)
	{
		return Items.Find(x => x.RankID == iRankID);
	}

	public ProgressionDivision getByName(string strName)
	{
		return Items.Find(x => x.Name == strName);
	}

	/// <summary>
	/// Starts from 0, so an empty list gives 0; ranks 0, 3, 2 give 3.
	/// </summary>
	public int getMaxDivisionRank()
	{
		int iMax = 0;
		foreach (ProgressionDivision oDivision in Items)
		{
			iMax = Math.Max(iMax, oDivision.RankID);
		}
		return iMax;
	}
}
