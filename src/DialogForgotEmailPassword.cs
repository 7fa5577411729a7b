using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Asks for the account's e-mail address and has the server send a password reset to it.
/// </summary>
public class DialogForgotEmailPassword : UIDialog
{
	public UILabel message;
	public UILabel email;

	public void Set(string text)
	{
		if (message != null)
		{
			message.text = text;
			message.color = Color.white;
		}
	}

	/// <summary>
	/// An empty address is not sent.
	/// </summary>
	public void SendAction()
	{
		if (email != null && !string.IsNullOrEmpty(email.text))
		{
			AppManager.Instance.StorageManager.ForgotEmailPassword(email.text.ToLower(), ForgotEmailPasswordCallback);
		}
	}

	public void CancelAction()
	{
		Close();
	}

	/// <summary>
	/// On success the user is told to check the mail and the dialog closes; on failure the
	/// server's reason is shown and the dialog stays open.
	/// </summary>
	private void ForgotEmailPasswordCallback(bool success, string address, string errorDescription)
	{
		if (success)
		{
			ShellManager.Instance.ShowNotificationDialog(string.Format(Strings.GetString("A new password was sent to {0}"), address), null);
			Close();
		}
		else if (message != null)
		{
			message.text = string.IsNullOrEmpty(errorDescription) ? Strings.GetString("Could not reset the password, try again!") : Strings.GetString(errorDescription);
			message.color = Color.red;
		}
	}
}
