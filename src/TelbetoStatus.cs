/*
 * Holds a status record read as XML elements: error code and description, endpoint, instance
 * number and two flags.
 */
using System;
using System.Xml.Serialization;
using zenmetor.Telbeto;

[Serializable]
[XmlTypeAttribute("TelbetoStatus")]
public partial class TelbetoStatus : Serializable<TelbetoStatus>
{
	/// <summary>
	/// Defaults are no error (code 0), the PROD endpoint, instance 1, and both flags off.
	/// </summary>
	public TelbetoStatus()
	{
        ErrorCode = 0;
        Endpoint = Endpoint.PROD;
        InstanceNumber = 1;
        Retry = false;
        CGSEnabled = false;
	}

    [XmlElement("ErrorCode")]
    public int ErrorCode { get; set; }

    [XmlElement("ErrorDescription")]
    public string ErrorDescription { get; set; }

    [XmlElement("Endpoint")]
    public Endpoint Endpoint { get; set; }

    [XmlElement("InstanceNumber")]
    public int InstanceNumber { get; set; }

    [XmlElement("CGSEnabled")]
    public bool CGSEnabled { get; set; }

    /// <summary>
    /// Retry has no XmlElement attribute, but because it is public the serializer still writes it
    /// under its own name.
    /// </summary>
    public bool Retry { get; set; }

}
