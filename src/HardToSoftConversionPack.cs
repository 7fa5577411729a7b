/*
 * Describes one pack that trades HardCost hard currency for SoftAmount soft currency, serialized
 * as XML attributes with a SortIndex used for lookup.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("HardToSoftConversionPack")]
public partial class HardToSoftConversionPack : Serializable<HardToSoftConversionPack>
{
	public HardToSoftConversionPack()
	{
	}

	[XmlAttributeAttribute("SortIndex")]
	public int SortIndex { get; set; }

	[XmlAttributeAttribute("HardCost")]
	public int HardCost { get; set; }

	[XmlAttributeAttribute("SoftAmount")]
	public int SoftAmount { get; set; }

}
