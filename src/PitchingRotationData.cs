using System;
using System.Xml.Serialization;

/// <summary>
/// The user's stored pitching rotation (the PitchingRotationData attribute).
/// </summary>
[Serializable]
[XmlTypeAttribute("PitchingRotationData")]
public partial class PitchingRotationData : Serializable<PitchingRotationData>
{
	public PitchingRotationData()
	{
	}
}
