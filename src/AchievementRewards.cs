/*
 * Looks up the soft and hard currency reward for an achievement category and level by scanning XML
 * rows whose Group and Level strings must equal the enum names exactly.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[XmlType("AchievementRewards")]
[Serializable]
public class AchievementRewards : Serializable<AchievementRewards>
{
	[XmlElementAttribute("AchievementReward")]
	public AchievementReward[] Items;

	#region AchievementRewards methods
	/// <summary>
	/// Returns the first row where both strings match, or null when none does; for example Advanced
	/// with Silver needs a row with Group "Advanced" and Level "Silver". A null Items array throws
	/// on Length.
	/// </summary>
	public AchievementReward Get( EAchSortCategory achSortCategory, EUserAchievementLevel userAchievementLevel )
	{
	    AchievementReward rewardToReturn = null;
		
	    int iNumRewards = Items.Length;
	    
	    for ( int i = 0; i < iNumRewards; i++ )
	    {
	        if( DoesSortCategoryMatchGroupString( achSortCategory, Items[i].Group ) )
	        {
	            if( DoesUserAchievementLevelMatchLevelString( userAchievementLevel, Items[i].Level ) )
	            {
					rewardToReturn = Items[i];
					break;
	            }
	        }
	    }
		
	    return rewardToReturn;
	}

	private bool DoesSortCategoryMatchGroupString( EAchSortCategory achSortCat, string strGroup )
	{
	  	bool bMatch = false;

	  	// The comparison is exact and case-sensitive; any category without a case here falls
	  	// through and yields false.
	  	switch ( achSortCat )
	    {
	    	case EAchSortCategory.Beginner:
	        {
	            if( strGroup == "Beginner" )
	            {
	                bMatch = true;
	            }
	        }
	        break;
	    	case EAchSortCategory.Advanced:
	        {
	            if( strGroup == "Advanced" )
	            {
	                bMatch = true;
	            }
	        }
	    	break;
	      	case EAchSortCategory.Expert:
	        {
	            if( strGroup == "Expert" )
	            {
	                bMatch = true;
	            }
	        }
	      	break;
	    }

	    return bMatch;
	}	
	
	private bool DoesUserAchievementLevelMatchLevelString( EUserAchievementLevel userAchievementLevel, string strLevel )
	{
		bool bMatch = false;
		
		// Only Gold, Silver and Bronze can match, so any other level value finds no reward row.
		switch( userAchievementLevel )
		{
			case EUserAchievementLevel.Gold:
	        {
	            if( strLevel == "Gold" )
	            {
	                bMatch = true;
	            }
	        }
	        break;
	    	case EUserAchievementLevel.Silver:
	        {
	            if( strLevel == "Silver" )
	            {
	                bMatch = true;
	            }
	        }
	    	break;
	      	case EUserAchievementLevel.Bronze:
	        {
	            if( strLevel == "Bronze" )
	            {
	                bMatch = true;
	            }
	        }
	      	break;
		}
		
		return bMatch;
	}
	
	#endregion
}
