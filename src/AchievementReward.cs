/*
 * One reward row from XML; Group and Level are strings that AchievementRewards.Get matches against
 * category and level names.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlType("AchievementReward")]
[Serializable]
public class AchievementReward : Serializable<AchievementReward>
{
	#region AchievementReward Methods
	[XmlAttribute("Group")]
	public string Group{ get; set;}
	
	[XmlAttribute("Level")]
	public string Level{ get; set;}
	
	[XmlAttribute("SoftAmount")]
	public int SoftAmount{ get; set;}
	
	[XmlAttribute("HardAmount")]
	public int HardAmount{ get; set;}
	
	#endregion
}
