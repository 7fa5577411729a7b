// Stands in for the maker's customer-support plug-in wrapper: keeps the user id and badge object; no support service.
using UnityEngine;

public class ACS_Wrapper
{
	public static ACS_Wrapper Instance = new ACS_Wrapper();

	public string UserId;
	public GameObject SupportBadge;

	public void SetUserId(string userId)
	{
		UserId = userId;
	}

	public void SetSupportBadge(GameObject badge)
	{
		SupportBadge = badge;
	}

	public void QueryNotifications()
	{
	}

	public void SupportButtonClick()
	{
	}
}
