/*
 * Stores win, loss and streak counts against one opponent, identified by ID and name, as plain XML
 * attributes.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("HeadToHeadStat")]
public partial class HeadToHeadStat
{
	public HeadToHeadStat()
	{
	}

	[XmlAttributeAttribute("OpponentID")]
	public string OpponentID { get; set; }

	[XmlAttributeAttribute("OpponentName")]
	public string OpponentName { get; set; }

	[XmlAttributeAttribute("Wins")]
	public int Wins { get; set; }

	[XmlAttributeAttribute("Losses")]
	public int Losses { get; set; }

	[XmlAttributeAttribute("Streak")]
	public int Streak { get; set; }
}
