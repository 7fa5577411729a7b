/*
 * Fills a batter card from PlayerData plus a lineup slot and roster position; OKAction runs the
 * stored callback, if any, before dismissing.
 */
using UnityEngine;
using System;

public class DialogBatter : UIDialog
{
    public UILabel FirstName;
    public UILabel LastName;
    public UILabel Nickname;
    public UILabel Handedness;
    public UILabel Order;
    public UILabel Position;
    public UILabel Hitting;
    public UILabel Power;
    public UILabel Speed;
    public UISlider HittingProgressBar;
    public UISlider PowerProgressBar;
    public UISlider SpeedProgressBar;
    private Action _okAction = null;

    public void Setup(PlayerData player, int iBattingOrderSlot, ERosterPositionType rosterPosition, Action okAction)
    {
        _okAction = okAction;

        if (FirstName != null)
        {
            // The FirstName label shows the full name, first and last joined by a space.
            FirstName.text = player.Firstname + " " + player.Lastname;
        }

        if (LastName != null)
        {
            LastName.text = player.Lastname;
        }

        if (Nickname != null)
        {
            // A non-empty nickname is wrapped in double quotes, so a nickname Ace is shown with
            // quote marks around it.
            if (player.Nickname != string.Empty)
            {
                Nickname.text = ("\"" + player.Nickname + "\"");
            }
            else
            {
                Nickname.text = string.Empty;
            }
        }

        if (Handedness != null)
        {
            // Only the first letter of the handedness value's name is shown.
            Handedness.text = player.Handedness.ToString().Substring(0, 1);
        }

        if (Order != null)
        {
            // Slot 3 is shown as '3.'.
            Order.text = iBattingOrderSlot + ".";
        }

        if (Position != null)
        {
            // Positions whose enum value is 8 or less get an abbreviation; any higher value shows
            // a single space.
            if ((int)rosterPosition <= 8)
            {
                Position.text = RosterData.GetRosterPositionAbbreviation(rosterPosition);
            }
            else
            {
                Position.text = " ";
            }
        }

        if (Hitting != null)
        {
            Hitting.text = player.HittingRating.ToString();
            // Ratings map to the bar by dividing by 9, so 9 fills it and 6 gives about 0.67. The
            // bar is updated only when the text label is assigned.
            HittingProgressBar.sliderValue = player.HittingRating / 9f;
        }

        if (Power != null)
        {
            Power.text = player.PowerRating.ToString();
            PowerProgressBar.sliderValue = player.PowerRating / 9f;
        }

        if (Speed != null)
        {
            Speed.text = player.SpeedRating.ToString();
            SpeedProgressBar.sliderValue = player.SpeedRating / 9f;
        }

    }

    public void OKAction()
    {
		Debug.Log( "OK Pressed" );
        if (_okAction != null)
        {
            _okAction();
        }

        if (controller)
        {
            controller.Dismiss();
        }
    }
}
