/*
 * Set stores the account address and shows the prompt in white. ChangeAction checks the three
 * fields, and if they pass it sends the change to the storage manager. The callback then either
 * shows a notification and closes the dialog, or puts the error in red in the same message label.
 */
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Changes the password of the given e-mail account: the old password, the new one and its
/// confirmation.
/// </summary>
public class DialogChangeEmailPassword : UIDialog
{
	public UILabel message;
	public UILabel oldPassword;
	public UILabel newPassword;
	public UILabel newPasswordConfirmation;

	private string emailAddress;

	public void Set(string text, string email)
	{
		// ChangeAction sends whatever address is stored here, which is null if Set never ran.
		emailAddress = email;
		if (message != null)
		{
			message.text = text;
			message.color = Color.white;
		}
	}

	public void ChangeAction()
	{
		// If any password label is unassigned, the button does nothing.
		if (oldPassword == null || newPassword == null || newPasswordConfirmation == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(oldPassword.text) || string.IsNullOrEmpty(newPassword.text) || string.IsNullOrEmpty(newPasswordConfirmation.text))
		{
			ShowError(Strings.GetString("All password fields are required"));
		}
		else if (newPassword.text != newPasswordConfirmation.text)
		{
			ShowError(Strings.GetString("Password and Password Confirmation does not match"));
		}
		else
		{
			AppManager.Instance.StorageManager.UpdateEmailPassword(emailAddress, oldPassword.text, newPassword.text, UpdateEmailPasswordCallback);
		}
	}

	public void CancelAction()
	{
		Close();
	}

	private void UpdateEmailPasswordCallback(bool success, string errorDescription)
	{
		if (success)
		{
			ShellManager.Instance.ShowNotificationDialog(Strings.GetString("Your password was changed"), null);
			Close();
		}
		else
		{
			// A non-empty server error text is looked up as a localization key; an empty one falls
			// back to a generic message.
			ShowError(string.IsNullOrEmpty(errorDescription) ? Strings.GetString("Could not change the password, try again!") : Strings.GetString(errorDescription));
		}
	}

	private void ShowError(string text)
	{
		if (message != null)
		{
			message.text = text;
			message.color = Color.red;
		}
	}
}
