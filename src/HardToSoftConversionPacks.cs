/*
 * Holds the conversion packs read from repeated XML elements and finds one by SortIndex.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("HardToSoftConversionPacks")]
public partial class HardToSoftConversionPacks : Serializable<HardToSoftConversionPacks>
{
	[XmlElementAttribute("HardToSoftConversionPack")]
	public HardToSoftConversionPack[] Items;

	public HardToSoftConversionPacks()
	{
	}

	/// <summary>
	/// Returns the first match or null. Items must be non-null, because its Length is read without
	/// a check.
	/// </summary>
	public HardToSoftConversionPack GetBySortIndex(int iSortIndex)
	{
		int iCount = Items.Length;
		int iItemsIndex = 0;
		while (iItemsIndex < iCount)
		{
			HardToSoftConversionPack oItem = Items[iItemsIndex];
			if (oItem.SortIndex == iSortIndex)
			{
				return oItem;
			}
			iItemsIndex++;
		}

		return null;
	}

}
