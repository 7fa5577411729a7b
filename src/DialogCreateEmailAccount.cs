using UnityEngine;

/// <summary>
/// dialog menu used to create email account on telbeto
/// </summary>
public class DialogCreateEmailAccount : UIDialog {

    /// <summary>
    /// error msg in case of a problem
    /// </summary>
    public UILabel message;
    /// <summary>
    ///  Email text field
    /// </summary>
    public UILabel email;

    /// <summary>
    /// password text field
    /// </summary>
    public UILabel password;

    /// <summary>
    /// password confirmation text field
    /// </summary>
    public UILabel passwordConfirmation;

    /// <summary>
    /// login label
    /// </summary>
    public UILabel loginLabel;

    /// <summary>
    /// The message's initial scale, used for error feedback animation
    /// </summary>
    private Vector3 v3InitialScale;
    /// <summary>
    /// Set the content for this dialog
    /// </summary>
    /// <param name="text">Next Text</param>
    public void Set( string text) {
        if (message != null) {
            message.text = text; 
            message.color = Color.white;
            // The scale is captured here and error scaling starts from it, so Set must run before
            // any error is shown or the base is a zero vector.
            v3InitialScale = message.transform.localScale;
        }
        if ( loginLabel != null ) {
            loginLabel.text = Zenmetor.Localization.Strings.GetString("Already have an account? Login");
        }
    }

    /// <summary>
    /// called on create button pressed
    /// </summary>
    public void CreateEmailAccount() {
        if ( email != null && password != null && passwordConfirmation != null ) {
            // Starting from the saved scale each time keeps repeated errors at 1.5x rather than
            // compounding.
            Vector3 temp = v3InitialScale;

            // All three fields must be non empty before the match check, so an empty pair never
            // counts as matching.
            if (string.IsNullOrEmpty(email.text) || string.IsNullOrEmpty(password.text) || string.IsNullOrEmpty( passwordConfirmation.text )) {
                if (message != null) {
                    message.text = Zenmetor.Localization.Strings.GetString("Email, Password and Password confirmation fields are required");
                    message.color = Color.red;
                    temp.x *= 1.5f;
                    temp.y *= 1.5f;
                    message.transform.localScale = temp;
                }
            } else if (password.text != passwordConfirmation.text) {
                if (message != null) {
                    message.text = Zenmetor.Localization.Strings.GetString("Password and Password Confirmation does not match");
                    message.color = Color.red;
                    temp.x *= 1.5f;
                    temp.y *= 1.5f;
                    message.transform.localScale = temp;
                }
            } else {
                // The email is sent as typed, unlike login which lowercases it; the dialog stays
                // open until the callback.
                AppManager.Instance.StorageManager.RegisterEmailPlayer(email.text, password.text, RegisterEmailPlayerCallback);
            }
        }
    }

    /// <summary>
    /// Callback for the cancel button
    /// </summary>
    public void CancelAction() {
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// check for errors
    /// </summary>
    /// <param name="success">did it work?</param>
    private void RegisterEmailPlayerCallback(bool success) {
        if (success) {
            if (message != null) {
                message.text = string.Empty;
            }
            // This text is passed as is, not localized like the other messages.
            ShellManager.Instance.ShowNotificationDialog("Successfully created account", null);
            
            // Dismiss only on success; on failure the form stays open for another try.
            if (controller) {
                controller.Dismiss();
            }
        } else {
            if (message != null) {
                message.text = Zenmetor.Localization.Strings.GetString("Could not create Email account, try again!");
                message.color = Color.red;
                Vector3 temp = v3InitialScale;
                temp.x *= 1.5f;
                temp.y *= 1.5f;
                message.transform.localScale = temp;
            }
        }
    }

    /// <summary>
    /// called when login option is pressed
    /// </summary>
    public void ShowEmailLoginDialog() {
        ShellManager.Instance.ShowEmailLoginDialog();

        if (controller) {
            controller.Dismiss();
        }
    }
}
