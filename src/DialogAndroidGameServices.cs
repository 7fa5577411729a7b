/*
 * Menu for the device's game service. Start sets the title according to whether IsPgsSupported is
 * true and sets the two button labels. The handlers open achievements or leaderboards through the
 * wrapper with a click sound, leaving the dialog open.
 */
using UnityEngine;

public class DialogAndroidGameServices : UIDialog
{
    public UILabel achievementsLabel;
    public UILabel leaderboardsLabel;
    public UILabel dialogTitleLabel;

    void Start()
    {
        if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
        {
            // The localized string is stored as the label's localization Id, not as its text.
            dialogTitleLabel.localizedText.Id = Zenmetor.Localization.Strings.GetString("Google Play Games");
        }
        else
        {
            dialogTitleLabel.localizedText.Id = Zenmetor.Localization.Strings.GetString("GameCircle Games");
        }

        achievementsLabel.localizedText.Id = Zenmetor.Localization.Strings.GetString("Achievements");
        leaderboardsLabel.localizedText.Id = Zenmetor.Localization.Strings.GetString("Leaderboards");
    }

    private void CancelAction()
    {
        if (controller)
        {
            controller.Dismiss();
        }
    }

    private void onAchievementsButtonClick()
    {
        ASocial_Wrapper.Instance.AndroidGameServices.ShowAchievements();
        AppManager.Instance.GameSoundManager.PlayUIClick();
    }

    private void onLeaderboardsButtonClick()
    {
        ASocial_Wrapper.Instance.AndroidGameServices.ShowLeaderboards();
        AppManager.Instance.GameSoundManager.PlayUIClick();
    }
}
