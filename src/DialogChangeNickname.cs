using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Lets the user pick a new team nickname. The change runs through the storage manager
/// (ChangeNameAction); a taken name leaves the dialog open with the server's suggestions.
/// </summary>
public class DialogChangeNickname : UIDialog
{
	public UIInput nicknameInput;
	public UILabel messageLabel;

	/// <summary>
	/// Starts from the current name.
	/// </summary>
	public void Init()
	{
		if (nicknameInput != null)
		{
			nicknameInput.text = AppManager.Instance.StorageManager.UserData.Name;
		}
		if (messageLabel != null)
		{
			messageLabel.text = Strings.GetString("Enter your new team nickname");
			messageLabel.color = Color.white;
		}
	}

	/// <summary>
	/// An empty or unchanged name is not sent. The dialog stays open until the server answers; with
	/// no connection the change is dropped and nothing answers.
	/// </summary>
	public void SaveAction()
	{
		if (nicknameInput == null)
		{
			return;
		}

		string name = nicknameInput.text;
		if (string.IsNullOrEmpty(name) || name == AppManager.Instance.StorageManager.UserData.Name)
		{
			return;
		}

		AppManager.Instance.StorageManager.ChangeNickname(name, OnNicknameChanged);
	}

	public void CancelAction()
	{
		Close();
	}

	private void OnNicknameChanged(bool success, List<string> suggestedNames)
	{
		if (success)
		{
			Close();
			return;
		}

		if (messageLabel != null)
		{
			if (suggestedNames != null && suggestedNames.Count > 0)
			{
				messageLabel.text = string.Format(Strings.GetString("That name is taken. Try: {0}"), string.Join(", ", suggestedNames.ToArray()));
			}
			else
			{
				messageLabel.text = Strings.GetString("Could not change your nickname, try again!");
			}
			messageLabel.color = Color.red;
		}
	}
}
