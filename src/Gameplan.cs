/*
 * Stores a team's strategy settings as XML attributes and compares two sets of settings field by
 * field.
 */
using System;
using System.Xml.Serialization;

[XmlTypeAttribute("Gameplan")]
public partial class Gameplan : Serializable<Gameplan>
{
    /// <summary>
    /// Frequency levels for the five frequency fields below, which all start at Average.
    /// </summary>
    public enum EFrequency
    {
        Rare,
        Average,
        Lots,
        Extreme
    };

    public enum EBattingOrder
    {
        Standard,
        VsLeftAndVsRight
    };

    [XmlAttributeAttribute("ConsiderBunting")]
    public EFrequency ConsiderBunting = EFrequency.Average;

    [XmlAttributeAttribute("ConsiderStealing")]
    public EFrequency ConsiderStealing = EFrequency.Average;

    [XmlAttributeAttribute("InfieldIn")]
    public EFrequency InfieldIn = EFrequency.Average;

    [XmlAttributeAttribute("InfieldShifts")]
    public EFrequency InfieldShifts = EFrequency.Average;

    [XmlAttributeAttribute("IntentionalWalks")]
    public EFrequency IntentionalWalks = EFrequency.Average;

	/// <summary>
	/// BattingOrder has no initializer, so it defaults to the first member, Standard.
	/// </summary>
	[XmlAttributeAttribute("BattingOrder")]
	public EBattingOrder BattingOrder;

	public Gameplan()
	{
	}

	/// <summary>
	/// Checks the six settings in order and stops at the first difference. Both arguments must be
	/// non-null, because their fields are read directly.
	/// </summary>
	public static bool AreTwoGameplansTheSame(Gameplan gameplan1, Gameplan gameplan2)
	{
		bool bTheSame = true;

		if (gameplan1.ConsiderBunting != gameplan2.ConsiderBunting)
		{
			bTheSame = false;
		}
		else if (gameplan1.ConsiderStealing != gameplan2.ConsiderStealing)
		{
			bTheSame = false;
		}
		else if (gameplan1.InfieldIn != gameplan2.InfieldIn)
		{
			bTheSame = false;
		}
		else if (gameplan1.InfieldShifts != gameplan2.InfieldShifts)
		{
			bTheSame = false;
		}
		else if (gameplan1.IntentionalWalks != gameplan2.IntentionalWalks)
		{
			bTheSame = false;
		}
		else if (gameplan1.BattingOrder != gameplan2.BattingOrder)
		{
			bTheSame = false;
		}

		return bTheSame;
	}
}
