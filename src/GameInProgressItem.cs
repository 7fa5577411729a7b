/*
 * Fills one row for a game in progress or in history and forwards its button press. Set writes the
 * inning, final marker, status, opponent name, initial and helmet colours, special-game icons and
 * the active button colour from a GameMetaData, then stores that metadata and a callback.
 * ButtonAction later hands the stored metadata to the callback. ModifyAsNudgeBegins switches the
 * row to a spinner with an empty label, and ModifyAsNudgeCompletes replaces that with the grey
 * button, an Info label and a new callback while keeping the same metadata.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class GameInProgressItem : MonoBehaviour
{
    /// <summary>
    /// Each value selects one of the five button objects in SetButton; Green also turns a
    /// non-history status label green.
    /// </summary>
    public enum EActionButtonType
    {
        Blue,
        Green,
        Navy,
        Grey,
        Red,
    }

    #region exported properties
    public UILabel Inning;
    /// <summary>
    /// Shows 'Final' only for a completed game outside the history section and is cleared in every
    /// other case.
    /// </summary>
    public UILabel InningWhenFinal;

    public GameObject TopInningIndicator;
    public GameObject BottomInningIndicator;

    public UILabel OpponentTeam;
    public UILabel OpponentInitial;

    public UISprite HelmetBase;
    public UISprite HelmetBill;
    public UISprite HelmetTop;

    public UILabel StatusLabel;
    public UILabel ActionLabel;

    public GameObject BlueButton;
    public GameObject GreenButton;
    public GameObject NavyButton;
    public GameObject GreyButton;
    public GameObject RedButton;

    public GameObject SpecialGame;
    public GameObject BonusIcon;
    public GameObject PlayoffIcon;

    public GameObject ProgressSpinner;
    #endregion

    #region member variables
    /// <summary>
    /// Null until Set runs, and ButtonAction does nothing while it is null.
    /// </summary>
    private Action<GameMetaData> _action;
    private GameMetaData _gmd;
    #endregion

    #region public methods
    /// <summary>
    /// opponentIsHome decides whether the home or the visiting team fields describe the opponent;
    /// bUserWon is only read when bHistorySection is true.
    /// </summary>
    public void Set(bool opponentIsHome, string statusLabel, string actionLabel, EActionButtonType btype, GameMetaData gmd, Action<GameMetaData> action, bool bHistorySection, bool bUserWon=false)
    {
        SetButton(btype);

        // Inning
        if (Inning != null)
        {
            if (gmd.Complete)
            {
                Inning.text = string.Empty;
            }
            else if (gmd.InningHalf == EInningHalf.End)
            {
                // After the end of a half the next inning is shown: Inning 3 with InningHalf End
                // gives Ordinalize(4).
                Inning.text = StringUtils.Ordinalize(gmd.Inning + 1).ToString();
            }
            else
            {
                Inning.text = StringUtils.Ordinalize(gmd.Inning).ToString();
            }
        }
        if (InningWhenFinal != null)
        {
            // Cleared first so a reused row does not keep a stale 'Final'.
            InningWhenFinal.text = string.Empty;
            if (gmd.Complete)
            {
                if(!bHistorySection)
                {
                    InningWhenFinal.text = Strings.GetString("Final");
                }
            }
        }
        // Inning Indicator
        if (gmd.Complete)
        {
            TopInningIndicator.SetActive(false);
            BottomInningIndicator.SetActive(false);
        }
        else if (gmd.InningHalf == EInningHalf.Top || gmd.InningHalf == EInningHalf.Middle || gmd.InningHalf == EInningHalf.End)
        {
            // Top, Middle and End all light the top indicator; any other InningHalf lights the
            // bottom one.
            TopInningIndicator.SetActive(true);
            BottomInningIndicator.SetActive(false);
        }
        else
        {
            TopInningIndicator.SetActive(false);
            BottomInningIndicator.SetActive(true);
        }

        // Action Label
        if (ActionLabel != null)
        {
            // actionLabel is shown as given, while statusLabel below is first passed through
            // Strings.GetString.
            ActionLabel.text = actionLabel;
        }

        // Status Label
        if (StatusLabel != null)
        {
            StatusLabel.text = Strings.GetString(statusLabel);
            // History rows are coloured by result, green for a win and red otherwise; live rows
            // are green only with the Green button type and gray for every other type.
            if(bHistorySection)
            {
                if(bUserWon)
                {
                    StatusLabel.color = Color.green;
                }
                else
                {
                    StatusLabel.color = Color.red;
                }
            }
            else
            {
                if(btype == GameInProgressItem.EActionButtonType.Green)
                {
                    StatusLabel.color = Color.green;
                }
                else
                {
                    StatusLabel.color = Color.gray;
                }
            }
        }

        // Opponent Team
        if (OpponentTeam != null)
        {
            if (opponentIsHome)
            {
                OpponentTeam.text = gmd.HomeTeamName.ToUpper();
            }
            else
            {
                OpponentTeam.text = gmd.VisitingTeamName.ToUpper();
            }
        }

        // Opponent Initial
        if (OpponentInitial != null)
        {
            if (opponentIsHome)
            {
                // Substring(0, 1) needs a non-empty team name; the initial is uppercased on its
                // own, apart from the full name above.
                OpponentInitial.text = gmd.HomeTeamName.Substring(0, 1).ToUpper();
            }
            else
            {
                OpponentInitial.text = gmd.VisitingTeamName.Substring(0, 1).ToUpper();
            }
        }

        // Helmets
        if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
        {
            Color32 txtCol;
            string strColor;
            if (opponentIsHome)
            {
                strColor = gmd.HomeTeamPrimaryDarkColor;
            }
            else
            {
                strColor = gmd.VisitingTeamPrimaryDarkColor;
            }
            // A missing dark colour falls back to a fixed default string before conversion, so the
            // helmets get a colour on both paths.
            if (strColor == null)
            {
                strColor = "0x000000";
            }
            txtCol = UniformData.StringToColor(strColor);
            HelmetBase.color = txtCol;
            HelmetBill.color = txtCol;
            HelmetTop.color = txtCol;
        }

        // Opponent Initial
        if (OpponentInitial != null)
        {
            Color32 txtCol;
            string strColor;
            if (opponentIsHome)
            {
                strColor = gmd.HomeTeamPrimaryLightColor;
            }
            else
            {
                strColor = gmd.VisitingTeamPrimaryLightColor;
            }
            // The initial takes the light colour, with its own fallback string, while the helmets
            // above take the dark one.
            if (strColor == null)
            {
                strColor = "0xffffff";
            }
            txtCol = UniformData.StringToColor(strColor);
            OpponentInitial.color = txtCol;
        }

        // Special Game
        if (gmd.Matchup == MatchType.PlayoffSimulation)
        {
            if (SpecialGame != null)
            {
                SpecialGame.SetActive(true);
                if (BonusIcon != null)
                {
                    BonusIcon.SetActive(false);
                }
                if (PlayoffIcon != null)
                {
                    PlayoffIcon.SetActive(true);
                }
            }
        }
        else if (gmd.Matchup == MatchType.Simulation)
        {
            if (SpecialGame != null)
            {
                SpecialGame.SetActive(true);
                if (BonusIcon != null)
                {
                    BonusIcon.SetActive(true);
                }
                if (PlayoffIcon != null)
                {
                    PlayoffIcon.SetActive(false);
                }
            }
        }
        else
        {
            if (SpecialGame != null)
            {
                SpecialGame.SetActive(false);
            }
        }

        // Progress Spinner
        if (ProgressSpinner != null)
        {
            // Reset here so a row reused after ModifyAsNudgeBegins does not keep showing the
            // spinner.
            ProgressSpinner.SetActive(false);
        }

        // Stored last; ButtonAction passes exactly this metadata to this callback.
        _action = action;
        _gmd = gmd;
    }

    private void SetButton(EActionButtonType btype)
    {
        // Exactly one button object ends up active per case; a value outside the enum matches no
        // case and leaves all five unchanged.
        switch (btype)
        {
            case EActionButtonType.Blue:
                BlueButton.SetActive(true);
                GreenButton.SetActive(false);
                NavyButton.SetActive(false);
                GreyButton.SetActive(false);
                RedButton.SetActive(false);
                break;
            case EActionButtonType.Green:
                GreenButton.SetActive(true);
                BlueButton.SetActive(false);
                NavyButton.SetActive(false);
                GreyButton.SetActive(false);
                RedButton.SetActive(false);
                break;
            case EActionButtonType.Navy:
                NavyButton.SetActive(true);
                BlueButton.SetActive(false);
                GreenButton.SetActive(false);
                GreyButton.SetActive(false);
                RedButton.SetActive(false);
                break;
            case EActionButtonType.Grey:
                GreyButton.SetActive(true);
                BlueButton.SetActive(false);
                GreenButton.SetActive(false);
                NavyButton.SetActive(false);
                RedButton.SetActive(false);
                break;
            case EActionButtonType.Red:
                RedButton.SetActive(true);
                BlueButton.SetActive(false);
                GreenButton.SetActive(false);
                NavyButton.SetActive(false);
                GreyButton.SetActive(false);
                break;
        }
    }

    public void ButtonAction()
    {
        Debug.Log("Game In Progress Button Pressed...");
        // Passes the metadata from the last Set; the callback may since have been swapped by
        // ModifyAsNudgeCompletes.
        if (_action != null)
        {
            _action(_gmd);
        }
    }

    /// <summary>
    /// Only the navy button is hidden; any other active button stays visible beside the spinner.
    /// </summary>
    public void ModifyAsNudgeBegins()
    {
        if (ProgressSpinner != null)
        {
            ProgressSpinner.SetActive(true);
        }
        if (NavyButton != null)
        {
            NavyButton.SetActive(false);
        }
        if (ActionLabel != null)
        {
            ActionLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Grey is activated without hiding the others, after ModifyAsNudgeBegins has hidden navy; _gmd
    /// is kept, so the new callback receives the same game.
    /// </summary>
    public void ModifyAsNudgeCompletes(Action<GameMetaData> action)
    {
        if (ProgressSpinner != null)
        {
            ProgressSpinner.SetActive(false);
        }
        if (GreyButton != null)
        {
            GreyButton.SetActive(true);
        }
        if (ActionLabel != null)
        {
            ActionLabel.text = Strings.GetString("Info");
        }
        _action = action;
    }
    #endregion
}
