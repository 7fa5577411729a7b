using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Plugins.ASocial.PlayGameServices;

/// <summary>
/// Lists the user's Google Play Games friends in two tables: those who have the game and those who
/// do not. Each row shows the friend's display name.
/// </summary>
public class GoogleFriendSelect : UIDialog
{
	public UIVTable InstalledFriendsTable;
	public UIVTable NotInstalledFriendsTable;
	public GameObject friendPrefab;

	public void Set(IList<Friend> installed, IList<Friend> notInstalled)
	{
		Fill(InstalledFriendsTable, installed);
		Fill(NotInstalledFriendsTable, notInstalled);
	}

	public void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}

	private void Fill(UIVTable table, IList<Friend> friends)
	{
		if (table == null || friendPrefab == null)
		{
			return;
		}

		table.Clear();
		foreach (Friend friend in friends)
		{
			GameObject obj = (GameObject)Instantiate(friendPrefab);
			table.AddItem(obj);

			UILabel nameLabel = obj.GetComponentInChildren<UILabel>();
			SetText(nameLabel, friend.DisplayName);
			SetForwardEventsTarget(obj, table.gameObject);
		}
	}
}
