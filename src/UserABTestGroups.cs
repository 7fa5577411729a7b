/*
 * Keeps one entry per test ID in a list serialized as Test elements. Get falls back to
 * NotInvolved. Set changes the group of the existing entry or appends a new one, so Set never adds
 * a second entry for an ID already listed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's group in each A/B test, by test ID; NotInvolved for a test never assigned.
/// </summary>
[Serializable]
[XmlTypeAttribute("UserABTestGroups")]
public partial class UserABTestGroups : Serializable<UserABTestGroups>
{
	[XmlTypeAttribute("UserABTestGroup")]
	public class UserABTestGroup
	{
		[XmlAttributeAttribute("TestID")] public int TestID;
		[XmlAttributeAttribute("Group")] public EABTestGroup Group;
	}

	[XmlElementAttribute("Test")]
	public List<UserABTestGroup> Items = new List<UserABTestGroup>();

	public UserABTestGroups()
	{
	}

	public EABTestGroup Get(int iTestID)
	{
		// This is a linear search, so if loaded data holds the same ID twice, the first entry
		// wins.
		UserABTestGroup entry = Items.Find(x => x.TestID == iTestID);
		return (entry == null) ? EABTestGroup.NotInvolved : entry.Group;
	}

	public void Set(int iTestID, EABTestGroup eGroup)
	{
		UserABTestGroup entry = Items.Find(x => x.TestID == iTestID);
		if (entry == null)
		{
			entry = new UserABTestGroup();
			entry.TestID = iTestID;
			Items.Add(entry);
		}
		entry.Group = eGroup;
	}
}
