/*
 * Plain definition of one achievement: its ID and name, the stat type it tracks, three rising
 * unlock thresholds and its place in a sort category; Achievements builds its table with this
 * constructor.
 */
using System;
using UnityEngine;

public class Achievement
{
    /// <summary>
    /// When true, the achievement is also evaluated at the end of every inning, not only at the end
    /// of the game.
    /// </summary>
    public bool bCheckAfterEveryInning;

    public Achievement( int iID, string strNameID, EAchievements achType, int iBronze, int iSilver, int iGold, bool bCheckEachInning, EAchSortCategory sortCat, int iSortInd )
	{
	    ID = iID;
	    NameID = strNameID;
	    Type = achType;
	    iNeededForBronze = iBronze;
	    iNeededForSilver = iSilver;
	    iNeededForGold = iGold;
        bCheckAfterEveryInning = bCheckEachInning;
		sortCategory = sortCat;
		iSortIndex = iSortInd;
	}

	public int ID { get; set; }
	public string NameID { get; set; }
	public EAchievements Type { get; set; }
	public int iNeededForBronze { get; set; }
	public int iNeededForSilver { get; set; }
	public int iNeededForGold { get; set; }
	public EAchSortCategory sortCategory { get; set; }
	public int iSortIndex { get; set; }
}
