/*
 * Serializes a list of player ID strings, one PlayerIds element each, starting from an empty list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
[XmlTypeAttribute("InactivePlayers")]
public partial class InactivePlayers : Serializable<InactivePlayers>
{
    [XmlElement("PlayerIds")]
    public List<string> PlayerIds = new List<string>();

    public InactivePlayers()
	{
	}
}
