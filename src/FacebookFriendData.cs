/// <summary>
/// A Facebook friend as listed for inviting: whether he has the game installed.
/// </summary>
public class FacebookFriendData
{
	public string id { get; set; }
	public string name { get; set; }
	public string pictureUrl { get; set; }
	public bool installed { get; set; }
}
