using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's consumables, one entry per item owned.
/// </summary>
[Serializable]
[XmlTypeAttribute("ConsumablesOwned")]
public partial class ConsumablesOwned : Serializable<ConsumablesOwned>
{
	[XmlElementAttribute("Consumable")]
	public List<Consumable> Items = new List<Consumable>();

	public ConsumablesOwned()
	{
	}

	public int HowManyOwned(string strCategory)
	{
		return Items.FindAll(x => x != null && x.Category == strCategory).Count;
	}

	/// <summary>
	/// Removes one item of the category; false when the user has none.
	/// </summary>
	public bool Use(string strCategory)
	{
		int iIndex = Items.FindIndex(x => x != null && x.Category == strCategory);
		if (iIndex < 0)
		{
			return false;
		}
		Items.RemoveAt(iIndex);
		return true;
	}
}
