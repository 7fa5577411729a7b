using UnityEngine;

/// <summary>
/// In-game chat with the opponent of the given game: the lines typed here are listed as chat rows
/// on the local user's side.
/// </summary>
public class DialogChat : UIDialog
{
	public UILabel titleLabel;
	public UIInput inputField;
	public UIVTable table;
	public GameObject chatItemPrefab;

	public void Initialize(GameData game)
	{
		if (titleLabel != null)
		{
			// The title names the opponent's team.
			bool bUserIsVisiting = game.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID;
			titleLabel.text = bUserIsVisiting ? game.HomeTeam.Name : game.VisitingTeam.Name;
		}

		if (table != null)
		{
			table.Init();
			table.Clear();
		}
	}

	/// <summary>
	/// An empty line is not sent; the input is cleared after a line is added.
	/// </summary>
	public void SendAction()
	{
		if (inputField == null || string.IsNullOrEmpty(inputField.text) || chatItemPrefab == null || table == null)
		{
			return;
		}

		GameObject obj = (GameObject)Instantiate(chatItemPrefab);
		table.AddItem(obj);
		ChatItem item = obj.GetComponent<ChatItem>();
		if (item != null)
		{
			UserData userData = AppManager.Instance.StorageManager.UserData;
			item.Set(userData.ID, userData.Name, inputField.text);
		}
		SetForwardEventsTarget(obj, table.gameObject);
		table.SetScrollY(table.GetScrollBottom());

		inputField.text = string.Empty;
	}

	public void CloseAction()
	{
		Close();
	}
}
