// Stands in for the maker's customer-support plug-in wrapper: no support service.
using UnityEngine;

public class ACS_Wrapper
{
	public static ACS_Wrapper Instance = new ACS_Wrapper();

	public void SetUserId(string userId)
	{
	}

	public void SetSupportBadge(GameObject badge)
	{
	}

	public void QueryNotifications()
	{
	}

	public void SupportButtonClick()
	{
	}
}
