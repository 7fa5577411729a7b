/*
 * Configuration list of bracket tournaments with first-match lookups by sort index or by ID; both
 * return null when nothing matches and throw if Tournaments is null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("BracketTournaments")]
[Serializable]
public class BracketTournaments : Serializable<BracketTournaments>
{
    [XmlElement("BracketTournament")]
    public List<BracketTournament> Tournaments { get; set; }
	
    public BracketTournament GetBySortIndex( int iSortIndex )
	{
        foreach (BracketTournament t in Tournaments)
		{
            if (t.SortIndex == iSortIndex)
            {
                return t;
            }
		}
		
		return null;
	}
	
	/// <summary>
	/// The ID comparison is exact, ordinal string equality.
	/// </summary>
	public BracketTournament GetByID( string strID )
	{
        foreach (BracketTournament t in Tournaments)
        {
            if (t.ID == strID)
            {
                return t;
            }
        }
		
		return null;		
	}
}
