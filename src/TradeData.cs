/*
 * Holds seven integer trade counts read from XML attributes, one for each half-star step from 1
 * star up to 4.5 stars; each property name gives the rating traded in and the rating received.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// How many inactive players of a star rating trade for one player half a star better.
/// </summary>
[Serializable]
[XmlTypeAttribute("TradeData")]
public partial class TradeData : Serializable<TradeData>
{
	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to create the object before it
	/// sets the attributes.
	/// </summary>
	public TradeData()
	{
	}

	/// <summary>
	/// An attribute missing from the XML leaves its count at 0.
	/// </summary>
	[XmlAttributeAttribute("PlayersOf1StarNeededToGetA1AndAHalfStar")] public int PlayersOf1StarNeededToGetA1AndAHalfStar { get; set; }
	[XmlAttributeAttribute("PlayersOf1AndAHalfStarsNeededToGetA2Star")] public int PlayersOf1AndAHalfStarsNeededToGetA2Star { get; set; }
	[XmlAttributeAttribute("PlayersOf2StarsNeededToGetA2AndAHalfStar")] public int PlayersOf2StarsNeededToGetA2AndAHalfStar { get; set; }
	[XmlAttributeAttribute("PlayersOf2AndAHalfStarsNeededToGetA3Star")] public int PlayersOf2AndAHalfStarsNeededToGetA3Star { get; set; }
	[XmlAttributeAttribute("PlayersOf3StarsNeededToGetA3AndAHalfStar")] public int PlayersOf3StarsNeededToGetA3AndAHalfStar { get; set; }
	[XmlAttributeAttribute("PlayersOf3AndAHalfStarsNeededToGetA4Star")] public int PlayersOf3AndAHalfStarsNeededToGetA4Star { get; set; }
	[XmlAttributeAttribute("PlayersOf4StarsNeededToGetA4AndAHalfStar")] public int PlayersOf4StarsNeededToGetA4AndAHalfStar { get; set; }
}
