using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// New game row that challenges a friend: a title, a description and a go button. A row with an
/// input field (the nickname row) hands the typed text to the action. Rows that need a signed-in
/// account (not bNickname) show "Login" on the button for a device-login user.
/// </summary>
public class StartNewGameNicknameOrEmail : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel buttonLabel;
	public UIInput nicknameInput;

	private Action<string> goAction;

	public void Setup(string title, string description, bool bNickname, bool bUseLoginLabel, Action<string> action)
	{
		goAction = action;

		if (titleLabel != null)
		{
			titleLabel.text = title;
		}
		if (descriptionLabel != null)
		{
			descriptionLabel.text = description;
		}
		if (buttonLabel != null)
		{
			buttonLabel.text = Strings.GetString(bUseLoginLabel ? "Login" : "Go");
		}
	}

	/// <summary>
	/// A row with an input field sends nothing while the input is empty.
	/// </summary>
	public void GoAction()
	{
		string text = null;
		if (nicknameInput != null)
		{
			text = nicknameInput.text;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
		}

		if (goAction != null)
		{
			goAction(text);
		}
	}
}
