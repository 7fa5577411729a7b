/*
 * Holds the A/B test list read from XML and puts a user into a group by a weighted random draw.
 * Each GetABTestGroupForUser call draws again, so nothing here keeps a user's group between calls.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlType("ABTests")]
[Serializable]
public class ABTests : Serializable<ABTests>
{
	[XmlElementAttribute("ABTest")]
	public ABTest[] Items;
	
	/// <summary>
	/// Scans in order and returns the first test with this ID, or null when none matches; a null
	/// Items array makes the foreach throw.
	/// </summary>
	public ABTest FindByID( int iID )
	{
		foreach ( ABTest abTest in Items )
		{
			if ( abTest.TestID == iID )
			{
				return abTest;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same first-match scan, using ordinal string equality on ExperimentName.
	/// </summary>
	public ABTest FindByName( string strName )
	{
		foreach ( ABTest abTest in Items )
		{
			if ( abTest.ExperimentName == strName )
			{
				return abTest;
			}
		}
		
		return null;
	}
	
}

[XmlType("ABTest")]
[Serializable]
public class ABTest : Serializable<ABTest>
{
	[XmlAttribute("Active")]
	public bool Active{ get; set;}

	[XmlAttribute("TestID")]
	public int TestID{ get; set;}
	
	[XmlAttribute("ExperimentName")]
	public string ExperimentName{ get; set;}
	
	[XmlAttribute("WeightTestGroup")]
	public int WeightTestGroup{ get; set;}
	
	[XmlAttribute("WeightControlGroup")]
	public int WeightControlGroup{ get; set;}
	
	[XmlAttribute("WeightNotInvolvedGroup")]
	public int WeightNotInvolvedGroup{ get; set;}
		
    public EABTestGroup GetABTestGroupForUser()
	{
		EABTestGroup group = EABTestGroup.NotInvolved;

        int iTotalWeights = WeightTestGroup + WeightControlGroup + WeightNotInvolvedGroup;

        // Range excludes its upper bound: weights 20/30/50 give a roll of 0–99, where 0–19 is
        // Test, 20–49 Control and 50–99 NotInvolved; with every weight at zero the roll is 0 and
        // lands in NotInvolved.
        int iRandomNumberFromTotalWeight = UnityEngine.Random.Range(0, iTotalWeights);

        if (iRandomNumberFromTotalWeight < WeightTestGroup)
		{
			group = EABTestGroup.Test;
		}
		else if (iRandomNumberFromTotalWeight < WeightTestGroup + WeightControlGroup)
		{
			group = EABTestGroup.Control;
		}
		else
		{
			group = EABTestGroup.NotInvolved;
		}
		
		return group;
	}
}
