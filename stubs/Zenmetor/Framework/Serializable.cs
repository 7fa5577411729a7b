// Stands in for the maker's XML data base class: (de)serialization with XmlSerializer.
using System.IO;
using System.Xml.Serialization;

public class Serializable<T> where T : Serializable<T>
{
	public static T FromXML(string xml)
	{
		using (StringReader reader = new StringReader(xml))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}

	public string ToXML()
	{
		using (StringWriter writer = new StringWriter())
		{
			new XmlSerializer(GetType()).Serialize(writer, this);
			return writer.ToString();
		}
	}
}
