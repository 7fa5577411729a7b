/*
 * Tells the player a login streak broke, names the missed day and reward, and keeps a countdown to
 * the next bonus day current. Setup fills the labels and stores the callback. Update rebuilds the
 * countdown text every frame through SetWhenLabelTextIncludingClock. OKChoiceAction plays a click,
 * runs the callback and dismisses the dialog.
 */
using System;
using System.Text;
using UnityEngine;
using Zenmetor.Localization;



public class DialogLoginStreakEnded : UIDialog
{
    public UILabel HeaderLabel;
    public UILabel DescriptionLabel;
    public UILabel MissedOutLabel;
    public UILabel DayNumberLabel;
    public UILabel MissedLabel;
    public UILabel StartAgainLabel;
    public UILabel WhenLabel;
    public UILabel okButtonLabel;
    private Action okAction;

    public void Setup(int iDayMissed, string strRewardText, Action _okChoiceAction)
    {
        if (HeaderLabel != null)
        {
            HeaderLabel.text = Zenmetor.Localization.Strings.GetString("LOGIN STREAK ENDED");
        }

        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = Zenmetor.Localization.Strings.GetString("You missed a day and your login streak has ended");
        }

        if (MissedOutLabel != null)
        {
            MissedOutLabel.text = string.Format( Zenmetor.Localization.Strings.GetString("You missed out on {0}!"), strRewardText);
        }

        if (DayNumberLabel != null)
        {
            DayNumberLabel.text = string.Format( Zenmetor.Localization.Strings.GetString("Day {0}"), iDayMissed);
        }

        if (MissedLabel != null)
        {
            MissedLabel.text = Zenmetor.Localization.Strings.GetString("MISSED");
        }

        if (StartAgainLabel != null)
        {
            StartAgainLabel.text = Zenmetor.Localization.Strings.GetString("Login Tomorrow to Earn First Day Bonus");
        }

        if (WhenLabel != null)
        {
            WhenLabel.text = SetWhenLabelTextIncludingClock();
        }

        if (okButtonLabel != null)
        {
            okButtonLabel.text = Zenmetor.Localization.Strings.GetString("OK");
        }

        this.okAction = _okChoiceAction;
        
    }

    public void OKChoiceAction()
    {

        AppManager.Instance.GameSoundManager.PlayUIClick();

        if (this.okAction != null)
        {
            this.okAction();
        }

        if (controller)
        {
            controller.Dismiss();
        }

    }

    /// <summary>
    /// Returns the text rather than setting it. The deadline is the stored login bonus start time
    /// plus one day, and the current time from StorageManager is subtracted from it. Example: a
    /// start at 10:00 and now 20:30 leaves 13h30m. Once the deadline is reached or passed, the
    /// result is an empty string and the label goes blank.
    /// </summary>
    public string SetWhenLabelTextIncludingClock()
    {
        string strTimeRemaining = null;
        System.TimeSpan ts = (AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime.AddDays(1f) - AppManager.Instance.StorageManager.CurrentDateTime());
        if (ts > System.TimeSpan.Zero)
        {
            strTimeRemaining = string.Format(Zenmetor.Localization.Strings.GetString("Tomorrow Starts in {0}"), StringUtils.GetTimeRemainingLabel(ts));
        }
        else
        {
            strTimeRemaining = string.Empty;
        }

        return strTimeRemaining;
    }

    /// <summary>
    /// Recomputes every frame so the remaining time counts down while the dialog is active. It
    /// needs only WhenLabel, not anything Setup stores.
    /// </summary>
    void Update()
    {
        if (WhenLabel != null)
        {
            WhenLabel.text = SetWhenLabelTextIncludingClock();
        }
    }

}
