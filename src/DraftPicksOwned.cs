using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's unopened draft picks, one entry per pick (a pick owned twice is listed twice).
/// </summary>
[Serializable]
[XmlTypeAttribute("DraftPicksOwned")]
public partial class DraftPicksOwned : Serializable<DraftPicksOwned>
{
	[XmlElementAttribute("DraftPick")]
	public List<DraftPick> Items = new List<DraftPick>();

	public DraftPicksOwned()
	{
	}

	/// <summary>
	/// How many picks of that kind (same ID) the user owns.
	/// </summary>
	public int Ownes(DraftPick draftPick)
	{
		if (draftPick == null)
		{
			return 0;
		}
		return Items.FindAll(x => x != null && x.ID == draftPick.ID).Count;
	}

	/// <summary>
	/// Removes one pick with that ID, if any.
	/// </summary>
	public void Pop(string strID)
	{
		int iIndex = Items.FindIndex(x => x != null && x.ID == strID);
		if (iIndex >= 0)
		{
			Items.RemoveAt(iIndex);
		}
	}
}
