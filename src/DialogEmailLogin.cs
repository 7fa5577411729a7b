using UnityEngine;
using zenmetor.Telbeto;

/// <summary>
/// used to allow player to login with email to server
/// </summary>
public class DialogEmailLogin : UIDialog {

    /// <summary>
    /// error message if there is an issue
    /// </summary>
    public UILabel ErrorMessage;
    /// <summary>
    ///  Email text field
    /// </summary>
    public UILabel email;
    /// <summary>
    /// password field
    /// </summary>
    public UILabel password;

    /// <summary>
    /// remembers the error message's initial scale for error feedback animation.
    /// </summary>
    private Vector3 v3InitialScale;
    /// <summary>
    /// setup next error text
    /// </summary>
    /// <param name="text">Next Text</param>
    public void Set( string text) {
        if (ErrorMessage != null) {
            ErrorMessage.text = text; 
            ErrorMessage.color = Color.white;
            // Base scale for the error enlargement; Set must be called first or the scaled size is
            // zero.
            v3InitialScale = ErrorMessage.transform.localScale;
        }
    }

    /// <summary>
    /// called when login button is pressed
    /// </summary>
    public void EmailLogin() {
        // Empty fields silently do nothing; no error message is shown for them.
        if (email != null && password != null && !string.IsNullOrEmpty(email.text) && !string.IsNullOrEmpty(password.text)) {
            // The email is lowercased before sending so login ignores letter case.
            AppManager.Instance.StorageManager.LoginEmailPlayer(email.text.ToLower(), password.text, LoginEmailPlayerCallback);
        }
    }

    /// <summary>
    /// called if register should be shown
    /// </summary>
    public void ShowEmailRegistrationDialog() {
        ShellManager.Instance.ShowEmailRegistrationDialog();
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// called on forgot password option selected
    /// </summary>
    public void ForgotPasswordAction() {
        ShellManager.Instance.ShowForgotEmailPasswordDialog();
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// called on cancel login
    /// </summary>
    public void CancelAction() {
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// called to check success
    /// </summary>
    /// <param name="success">did it work</param>
    private void LoginEmailPlayerCallback(bool success) {
        if (success) {
            Debug.Log("Logged in with email.");
            if (ErrorMessage != null) {
                ErrorMessage.text = string.Empty;
            }
            if (controller) {
                controller.Dismiss();
            }
        } else {
            Debug.Log("Login failed: " + Telbeto.Instance.loginError + " on " + Telbeto.Instance.store);
            if (ErrorMessage != null) {
                // The error shown depends on Telbeto.Instance.loginError and store, read after the
                // callback reports failure.
                if (Telbeto.Instance.loginError == ErrorType.AUTHENTICATION_FAILURE) {
                    ErrorMessage.text = Zenmetor.Localization.Strings.GetString("Invalid username or password");
                } else if (Telbeto.Instance.loginError == ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE) {
                    // Store names are compared as exact strings; an unknown store gets the generic
                    // device message.
                    if (Telbeto.Instance.store == "APP_STORE") {
                        ErrorMessage.text = Zenmetor.Localization.Strings.GetString("This account has been previously used on a non-iOS system and can’t be accessed from this iOS device");
                    } else if (Telbeto.Instance.store == "GOOGLE_PLAY") {
                        ErrorMessage.text = Zenmetor.Localization.Strings.GetString("This account has been previously used on a non-Android system and can’t be accessed from this Android device");
                    } else {
                        ErrorMessage.text = Zenmetor.Localization.Strings.GetString("This account has been previously used on a different system and can’t be accessed from this device");
                    }
                } else {
                    ErrorMessage.text = Zenmetor.Localization.Strings.GetString("Login Failed!");
                }
                ErrorMessage.color = Color.red;
                // Login errors grow to 2x the saved scale, larger than the 1.5x used in account
                // creation.
                Vector3 temp = v3InitialScale;
                temp.x *= 2f;
                temp.y *= 2f;
                ErrorMessage.transform.localScale = temp;
            }
        }
    }
}
