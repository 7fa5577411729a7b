using UnityEngine;

/// <summary>
/// allows player to choose short or full game
/// </summary>
public class DialogChooseGameLength : UIDialog {
    /// <summary>
    /// title of this gui
    /// </summary>
    public UILabel titleLabel;
    /// <summary>
    /// short label
    /// </summary>
    public UILabel shortLabel;
    
    /// <summary>
    /// full label
    /// </summary>
    public UILabel fullLabel;

    /// <summary>
    /// description of short game
    /// </summary>
    public UILabel shortDescriptionLabel;

    /// <summary>
    /// fulldescription of full game
    /// </summary>
    public UILabel fullDescriptionLabel;

    /// <summary>
    /// message given to player when short game not available
    /// </summary>
    public UILabel shortLockedMessageLabel;

    /// <summary>
    /// message given to player when full game is not available
    /// </summary>
    public UILabel fullLockedMessageLabel;

    /// <summary>
    /// callback for short game selected
    /// </summary>
    private System.Action choiceShortAction;

    /// <summary>
    /// callback for full game selected
    /// </summary>
    private System.Action choiceFullAction;

    /// <summary>
    /// gameobject that represenets short game and is a button
    /// </summary>
    public GameObject choiceShort;

    /// <summary>
    /// gameobject that represents full game and is a button
    /// </summary>
    public GameObject choiceFull;

    /// <summary>
    /// gameobject used to indicate full game is locked
    /// </summary>
    public GameObject fullLockedObject;

    /// <summary>
    /// gameobject used to indicate full game is unlocked
    /// </summary>
    public GameObject fullUnlockedObject;

    /// <summary>
    /// gameobject used to indicate short game is locked
    /// </summary>
    public GameObject shortLockedObject;

    /// <summary>
    /// gameobject used to indicate short game is unlocked
    /// </summary>
    public GameObject shortUnlockedObject;

    /// <summary>
    /// setup this game
    /// </summary>
    /// <param name="bAllowShort">should short be available</param>
    /// <param name="bAllowFull">should full be available</param>
    /// <param name="_choiceShortAction">short game callback</param>
    /// <param name="_choiceFullAction">full game callback</param>
    public void Setup(bool bAllowShort, bool bAllowFull, System.Action _choiceShortAction, System.Action _choiceFullAction) {
        //set labels
        if (titleLabel != null) {
            // Every label is optional; a null reference is skipped so a prefab can leave out any
            // of them.
            titleLabel.text = Zenmetor.Localization.Strings.GetString("Choose Game Length");
        }
        if (shortLabel != null) {
            shortLabel.text = Zenmetor.Localization.Strings.GetString("SHORT");
        }
        if (fullLabel != null) {
            fullLabel.text = Zenmetor.Localization.Strings.GetString("FULL");
        }
        if (shortDescriptionLabel != null) {
            shortDescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Jump to the 6th Inning!");
        }
        if (fullDescriptionLabel != null) {
            fullDescriptionLabel.text = Zenmetor.Localization.Strings.GetString("A Regulation 9 Inning Game!");
        }
        //set callbacks
        choiceShortAction = _choiceShortAction;
        // Stored callbacks replace any from an earlier Setup, so a reused dialog never fires a
        // stale action.
        choiceFullAction = _choiceFullAction;

        // Both choice buttons are shown even when locked; lock state is carried by the
        // locked/unlocked objects below instead.
        if ( choiceShort != null ) {
            choiceShort.SetActive( true );
        }
        if ( choiceFull != null ) {
            choiceFull.SetActive( true );
        }

        // The locked message is only written when the locked object exists, so a prefab without it
        // never gets this text.
        if ( fullLockedObject != null ) {
            fullLockedObject.SetActive( !bAllowFull );

            if ( fullLockedMessageLabel != null ) {
                if ( !bAllowFull ) {
                    // A player with any division win or more than 6 innings played has progressed
                    // past the first games, so the hint points to the playoffs instead of generic
                    // wins.
                    if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins > 0 || AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed > 6){
                        fullLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Win Rookie Playoffs to Unlock Full Games");
                    }
                    else{
                        fullLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Win Games to Unlock Full Games");
                    }
                } else {
                    // Cleared when allowed, so text from an earlier Setup on the same instance
                    // does not linger.
                    fullLockedMessageLabel.text = string.Empty;
                }
            }
        }

        if ( fullUnlockedObject != null ) {
            fullUnlockedObject.SetActive(bAllowFull);
        }

        if ( shortLockedObject != null ) {
            shortLockedObject.SetActive( !bAllowShort );

            if ( shortLockedMessageLabel != null ) {
                if ( !bAllowShort ) {
                    // Short is only locked in playoffs by this message's wording, so the text
                    // assumes that is the sole reason.
                    shortLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Games are always Full Games");
                } else {
                    shortLockedMessageLabel.text = string.Empty;
                }
            }
        }

        if ( shortUnlockedObject != null ) {
            shortUnlockedObject.SetActive(bAllowShort);
        }
    }

    /// <summary>
    /// callback on short game selected
    /// </summary>
    public void ChoiceShortAction() {
        // The callback runs before Dismiss, so it can still read this dialog's state or open the
        // next dialog first.
        if (choiceShortAction != null) {
            choiceShortAction();
        }
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// callback for full game selected
    /// </summary>
    public void ChoiceFullAction() {
        if (choiceFullAction != null) {
            choiceFullAction();
        }

        if (controller) {
            controller.Dismiss();
        }
    }
}
