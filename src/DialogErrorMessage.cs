using UnityEngine;

/// <summary>
/// dialog class used for displaying errors
/// </summary>
public class DialogErrorMessage : UIDialog {
    /// <summary>
    /// info the player should know
    /// </summary>
    public UILabel _info;

    /// <summary>
    /// message title
    /// </summary>
    public UILabel _title;

    /// <summary>
    /// callback after error message has been acknowledge
    /// </summary>
    private System.Action<bool> _okAction;

    /// <summary>
    /// initial setup of this message
    /// </summary>
    /// <param name="info">string for _info</param>
    /// <param name="okAction">callback setup for ok</param>
    public void Set(string info, System.Action<bool> okAction) {
        if (_info != null) {
            // The info text is shown as passed, not localized here.
            _info.text = info;
        }

        if (_title != null) {
            _title.text = Zenmetor.Localization.Strings.GetString("Error!");
        }

        _okAction = okAction;
    }

    /// <summary>
    /// callback on ok button
    /// </summary>
    public void OKAction() {
        if (_okAction != null) {
            // Always passes true; acknowledging is the only outcome, and the callback runs before
            // Dismiss.
            _okAction(true);
        }

        if (controller) {
            controller.Dismiss();
        }
    }
}
