using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// IDs of the uniforms the user owns.
/// </summary>
[Serializable]
[XmlTypeAttribute("UniformsOwned")]
public partial class UniformsOwned : Serializable<UniformsOwned>
{
	[XmlElementAttribute("UniformID")]
	public List<string> Items = new List<string>();

	public UniformsOwned()
	{
	}
}
