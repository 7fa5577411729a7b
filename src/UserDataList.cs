using System;
using System.Xml.Serialization;

/// <summary>
/// A list of users (the local storage manager's debug users).
/// </summary>
[Serializable]
[XmlRootAttribute("UserDataList")]
public partial class UserDataList
{
	[XmlElementAttribute("UserData")]
	public UserData[] Users;

	public UserDataList()
	{
	}

	public UserData getByID(string strID)
	{
		return (Users == null) ? null : Array.Find(Users, x => x.ID == strID);
	}

	public UserData getByName(string strName)
	{
		return (Users == null) ? null : Array.Find(Users, x => x._Name == strName);
	}
}
