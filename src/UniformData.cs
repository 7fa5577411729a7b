/*
 * Maps uniform attributes from XML onto string properties, and exposes each colour string a second
 * time as an opaque Color32 by passing it through StringToColor on every read. Nothing is cached,
 * so a changed string shows in the next read of its Color32 property. The style strings
 * (JerseyLogoStyle, the four JerseyTrim values and PantsStyle) have no Color32 form.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One uniform set (home or visiting): colors as "0xRRGGBB" strings and the style names of the
/// outfit textures. Each color is also read as a Color32.
/// </summary>
[Serializable]
[XmlTypeAttribute("UniformData")]
public partial class UniformData
{
	/// <summary>
	/// XmlSerializer needs this public parameterless constructor.
	/// </summary>
	public UniformData()
	{
	}

	/// <summary>
	/// An attribute absent from the XML leaves its property null, which StringToColor turns into
	/// white.
	/// </summary>
	[XmlAttributeAttribute("CapGeneralColor")] public string CapGeneralColor { get; set; }
	[XmlAttributeAttribute("CapBrimColor")] public string CapBrimColor { get; set; }
	[XmlAttributeAttribute("CapLogoColor")] public string CapLogoColor { get; set; }
	[XmlAttributeAttribute("JerseyGeneralColor")] public string JerseyGeneralColor { get; set; }
	[XmlAttributeAttribute("JerseySleevesColor")] public string JerseySleevesColor { get; set; }
	[XmlAttributeAttribute("UndershirtSleevesColor")] public string UndershirtSleevesColor { get; set; }
	[XmlAttributeAttribute("JerseyLogoStyle")] public string JerseyLogoStyle { get; set; }
	[XmlAttributeAttribute("JerseyLogoColor")] public string JerseyLogoColor { get; set; }
	[XmlAttributeAttribute("JerseyLogoOutlineColor")] public string JerseyLogoOutlineColor { get; set; }
	[XmlAttributeAttribute("JerseyNumberColor")] public string JerseyNumberColor { get; set; }
	[XmlAttributeAttribute("JerseyNumberOutlineColor")] public string JerseyNumberOutlineColor { get; set; }
	[XmlAttributeAttribute("JerseyTrim1")] public string JerseyTrim1 { get; set; }
	[XmlAttributeAttribute("JerseyTrim1Color")] public string JerseyTrim1Color { get; set; }
	[XmlAttributeAttribute("JerseyTrim2")] public string JerseyTrim2 { get; set; }
	[XmlAttributeAttribute("JerseyTrim2Color")] public string JerseyTrim2Color { get; set; }
	[XmlAttributeAttribute("JerseyTrim3")] public string JerseyTrim3 { get; set; }
	[XmlAttributeAttribute("JerseyTrim3Color")] public string JerseyTrim3Color { get; set; }
	[XmlAttributeAttribute("JerseyTrim4")] public string JerseyTrim4 { get; set; }
	[XmlAttributeAttribute("JerseyTrim4Color")] public string JerseyTrim4Color { get; set; }
	[XmlAttributeAttribute("PantsStyle")] public string PantsStyle { get; set; }
	[XmlAttributeAttribute("PantsGeneralColor")] public string PantsGeneralColor { get; set; }
	[XmlAttributeAttribute("PantsPinstripesOrTrimColor")] public string PantsPinstripesOrTrimColor { get; set; }

	/// <summary>
	/// Each getter parses its string again on every call; for example a JerseyGeneralColor of
	/// "0x1A2B3C" reads as (26, 43, 60, 255).
	/// </summary>
	public Color32 CapGeneralColor32 { get { return StringToColor(CapGeneralColor); } }
	public Color32 CapBrimColor32 { get { return StringToColor(CapBrimColor); } }
	public Color32 CapLogoColor32 { get { return StringToColor(CapLogoColor); } }
	public Color32 JerseyGeneralColor32 { get { return StringToColor(JerseyGeneralColor); } }
	public Color32 JerseySleevesColor32 { get { return StringToColor(JerseySleevesColor); } }
	public Color32 UndershirtSleevesColor32 { get { return StringToColor(UndershirtSleevesColor); } }
	public Color32 JerseyLogoColor32 { get { return StringToColor(JerseyLogoColor); } }
	public Color32 JerseyLogoOutlineColor32 { get { return StringToColor(JerseyLogoOutlineColor); } }
	public Color32 JerseyNumberColor32 { get { return StringToColor(JerseyNumberColor); } }
	public Color32 JerseyNumberOutlineColor32 { get { return StringToColor(JerseyNumberOutlineColor); } }
	public Color32 JerseyTrim1Color32 { get { return StringToColor(JerseyTrim1Color); } }
	public Color32 JerseyTrim2Color32 { get { return StringToColor(JerseyTrim2Color); } }
	public Color32 JerseyTrim3Color32 { get { return StringToColor(JerseyTrim3Color); } }
	public Color32 JerseyTrim4Color32 { get { return StringToColor(JerseyTrim4Color); } }
	public Color32 PantsGeneralColor32 { get { return StringToColor(PantsGeneralColor); } }
	public Color32 PantsPinstripesOrTrimColor32 { get { return StringToColor(PantsPinstripesOrTrimColor); } }

	/// <summary>
	/// Reads "0xRRGGBB" (or "#RRGGBB", or plain hex) as an opaque color; white for a missing or
	/// unreadable value.
	/// </summary>
	public static Color32 StringToColor(string strColor)
	{
		uint uValue = 0xffffff;
		if (strColor != null)
		{
			// Surrounding whitespace is trimmed before the prefix check, so " 0x1A2B3C " is still
			// read as 1A2B3C.
			string strHex = strColor.Trim();
			if (strHex.StartsWith("0x") || strHex.StartsWith("0X"))
			{
				strHex = strHex.Substring(2);
			}
			else if (strHex.StartsWith("#"))
			{
				strHex = strHex.Substring(1);
			}
			// The prefixes are removed beforehand because HexNumber accepts only hex digits and
			// surrounding whitespace; a value above 0xFFFFFFFF overflows uint and also fails.
			if (!uint.TryParse(strHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uValue))
			{
				// TryParse sets uValue to 0 when it fails, so without this reset a bad string
				// would give black instead of white.
				uValue = 0xffffff;
			}
		}
		// Bits 16 to 23 give red, 8 to 15 green and 0 to 7 blue; any digits above the sixth are
		// dropped, so "FF1A2B3C" gives the same colour as "1A2B3C", and alpha is always 255.
		return new Color32((byte)((uValue >> 16) & 0xff), (byte)((uValue >> 8) & 0xff), (byte)(uValue & 0xff), 255);
	}
}
