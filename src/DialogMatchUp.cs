/*
 * Builds a pre-game team comparison dialog and runs a callback when it is dismissed. Setup fills
 * localized titles and turns four checkmark counts from yourTeam's comparison methods, plus their
 * clamped total, into pairs of opposing bars whose widths trade off against each other. It then
 * fills both star players' names, franchise markers, pictures and star ratings. Next it picks a
 * context line from the active game's match type and the stored tournament or playoff progress,
 * and colors helmets and initials from the two uniforms. OKAction runs the stored callback and
 * dismisses the dialog.
 */
using System;
using System.Text;
using UnityEngine;
using Zenmetor.Localization;

public class DialogMatchUp : UIDialog
{
    public UILabel Team1NameLabel;
    public UILabel Team2NameLabel;
    public UILabel VsLabel;
    public UILabel OKLabel;
    public UILabel StarPlayer1NameLabel;
    public UILabel StarPlayer2NameLabel;
    /// <summary>
    /// These markers are only toggled on or off by Setup's two booleans.
    /// </summary>
    public GameObject StarPlayer1IsFranchisePlayer;
    public GameObject StarPlayer2IsFranchisePlayer;
    public UITexture PictureTextureStarPlayer1;
    public UITexture PictureTextureStarPlayer2;
    public UILabel MatchUpTitleLabel;
    public UILabel BattingTitleLabel;
    public UILabel StartingPitcherTitleLabel;
    public UILabel BullpenTitleLabel;
    public UILabel UpgradesTitleLabel;
    public UILabel StarPlayerTitleLabel;
    public UILabel OverallTitleLabel;

    public GameObject battingBarUs;
    public GameObject battingBarThem;
    public GameObject startingPitcherBarUs;
    public GameObject startingPitcherBarThem;
    public GameObject bullpenBarUs;
    public GameObject bullpenBarThem;
    public GameObject upgradesBarUs;
    public GameObject upgradesBarThem;
    public GameObject overallBarUs;
    public GameObject overallBarThem;
    public UILabel battingUsLabel;
    public UILabel battingThemLabel;
    public UILabel startingPitcherUsLabel;
    public UILabel startingPitcherThemLabel;
    public UILabel bullpenUsLabel;
    public UILabel bullpenThemLabel;
    public UILabel upgradesUsLabel;
    public UILabel upgradesThemLabel;
    public UILabel overallUsLabel;
    public UILabel overallThemLabel;

    public UILabel TournamentOrPlayoffLabel;

    public GameObject StarRatingPrefab;
    public GameObject StarRatingRedPrefab;

    public Transform StarRatings1;
    public Transform StarRatings2;

    /// <summary>
    /// Rating widgets created at runtime. They are kept so that the next call can hide the previous
    /// one before creating another.
    /// </summary>
    GameObject ShowStarRatingInstance1;
    GameObject ShowStarRatingInstance2;

    public UILabel myInitialLabel;
    public UILabel opponentInitialLabel;
    public UISprite myHelmetBill;
    public UISprite myHelmetBase;
    public UISprite opponentHelmetBill;
    public UISprite opponentHelmetBase;

    /// <summary>
    /// Callback set at the end of Setup and invoked by OKAction.
    /// </summary>
    private Action okAction;

    /// <summary>
    /// Side 1 arguments belong to the player's team and side 2 arguments to the opponent. The
    /// header names come from teamName1 and teamName2, while the initials use the names of yourTeam
    /// and opposingTeam. Both star players are read without a null check, so they must be supplied.
    /// </summary>
    public void Setup(TeamData yourTeam, TeamData opposingTeam, string teamName1, PlayerData starPlayer1, UniformData uniformData1, bool bStarPlayer1IsFranchisePlayer, string teamName2, PlayerData starPlayer2, UniformData uniformData2, bool bStarPlayer2IsFranchisePlayer, Action _okAction)
    {
        if (Team1NameLabel != null)
        {
            Team1NameLabel.text = teamName1;
        }

        if (Team2NameLabel != null)
        {
            Team2NameLabel.text = teamName2;
        }

        if (VsLabel != null)
        {
            VsLabel.text = Zenmetor.Localization.Strings.GetString("VS.");
        }

        if (OKLabel != null)
        {
            OKLabel.text = Zenmetor.Localization.Strings.GetString("OK");
        }

        if (MatchUpTitleLabel != null)
        {
            MatchUpTitleLabel.text = Zenmetor.Localization.Strings.GetString("Team Comparison");
        }

        if (BattingTitleLabel != null)
        {
            BattingTitleLabel.text = Zenmetor.Localization.Strings.GetString("Batting Quality");
        }

        if (StartingPitcherTitleLabel != null)
        {
            StartingPitcherTitleLabel.text = Zenmetor.Localization.Strings.GetString("Starting Pitcher Quality");
        }

        if (BullpenTitleLabel != null)
        {
            BullpenTitleLabel.text = Zenmetor.Localization.Strings.GetString("Bullpen Quality");
        }

        if (UpgradesTitleLabel != null)
        {
            UpgradesTitleLabel.text = Zenmetor.Localization.Strings.GetString("Upgrade Levels");
        }

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = Zenmetor.Localization.Strings.GetString("Overall Quality");
        }

        
        // Each count feeds (4 + count) / 4 below, so a positive count widens the Us bar and a
        // negative one widens the Them bar.
        int batters = yourTeam.HowManyBattingCheckmarksInComparison(opposingTeam);
        // The starting pitcher count is computed against the active game rather than opposingTeam.
        // The flag tells whether yourTeam's UserID matches the visiting team's.
        int startingPitchers = yourTeam.HowManyStartingPitcherCheckmarksInComparison(AppManager.Instance.ActiveGame, (yourTeam.UserID == AppManager.Instance.ActiveGame.VisitingTeam.UserID));
        int relievers = yourTeam.HowManyBullpenCheckmarksInComparion(opposingTeam);
        int upgrades = yourTeam.HowManyUpgradeCheckmarksInComparion(opposingTeam);
        // The total is clamped to the range -16 to 16. Example: 3 + 4 + 5 + 6 = 18 becomes 16.
        int overall = batters + startingPitchers + relievers + upgrades;
        if (overall > 16)
        {
            overall = 16;
        }
        else if ( overall < (-1*16))
        {
            overall = (-1*16);
        }

        //batting
        float fUsRatio = (4f + batters)/4f;
        if (fUsRatio > 1.92f)
        {
            fUsRatio = 1.92f;
        }
        else if (fUsRatio < .08f)
        {
            fUsRatio = .08f;
        }

        Vector3 v3I;
        Vector3 v3S;

        if (battingBarUs != null)
        {
            v3I = battingBarUs.transform.localPosition;
            v3S = battingBarUs.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            // The new width multiplies the bar's scale at the moment of the call, so Setup expects
            // the bar at its base scale; y and z are kept unchanged.
            scale.x = fUsRatio*v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            battingBarUs.transform.localScale = scale;

            battingBarUs.SetActive(true);
        }

        if (battingBarThem != null)
        {
            v3I = battingBarThem.transform.localPosition;
            v3S = battingBarThem.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            // The opponent width uses 2 - ratio, so for equal starting scales the two bars always
            // add up to twice the base. Example: ratio 1.5 gives widths 1.5 and 0.5.
            scale.x = ((2.0f - fUsRatio)) * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            battingBarThem.transform.localScale = scale;

            battingBarThem.SetActive(true);
        }

        if (battingUsLabel != null)
        {
            // The numeric labels are cleared, so each category is shown only by bar lengths.
            battingUsLabel.text = string.Empty;
        }

        if (battingThemLabel != null)
        {
             battingThemLabel.text = string.Empty;
        }

        //starting pitchers
        fUsRatio = (4f + startingPitchers) / 4f;
        if (fUsRatio > 1.92f)
        {
            fUsRatio = 1.92f;
        }
        else if (fUsRatio < .08f)
        {
            fUsRatio = .08f;
        }

        if (startingPitcherBarUs != null)
        {
            v3I = startingPitcherBarUs.transform.localPosition;
            v3S = startingPitcherBarUs.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = fUsRatio * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            startingPitcherBarUs.transform.localScale = scale;

            startingPitcherBarUs.SetActive(true);
        }

        if (startingPitcherBarThem != null)
        {
            v3I = startingPitcherBarThem.transform.localPosition;
            v3S = startingPitcherBarThem.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = ((2.0f - fUsRatio)) * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            startingPitcherBarThem.transform.localScale = scale;

            startingPitcherBarThem.SetActive(true);
        }

        if (startingPitcherUsLabel != null)
        {
            startingPitcherUsLabel.text = string.Empty;
        }

        if (startingPitcherThemLabel != null)
        {
            startingPitcherThemLabel.text = string.Empty;
        }

        //bullpen
        fUsRatio = (4f + relievers) / 4f;
        if (fUsRatio > 1.92f)
        {
            fUsRatio = 1.92f;
        }
        else if (fUsRatio < .08f)
        {
            fUsRatio = .08f;
        }

        if (bullpenBarUs != null)
        {
            v3I = bullpenBarUs.transform.localPosition;
            v3S = bullpenBarUs.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = fUsRatio * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            bullpenBarUs.transform.localScale = scale;

            bullpenBarUs.SetActive(true);
        }

        if (bullpenBarThem != null)
        {
            v3I = bullpenBarThem.transform.localPosition;
            v3S = bullpenBarThem.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = ((2.0f - fUsRatio)) * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            bullpenBarThem.transform.localScale = scale;

            bullpenBarThem.SetActive(true);
        }

        if (bullpenUsLabel != null)
        {
            bullpenUsLabel.text = string.Empty;
        }

        if (bullpenThemLabel != null)
        {
            bullpenThemLabel.text = string.Empty;
        }

        //upgrades
        fUsRatio = (4f + upgrades) / 4f;
        if (fUsRatio > 1.92f)
        {
            fUsRatio = 1.92f;
        }
        else if (fUsRatio < .08f)
        {
            fUsRatio = .08f;
        }

        if (upgradesBarUs != null)
        {
            v3I = upgradesBarUs.transform.localPosition;
            v3S = upgradesBarUs.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = fUsRatio * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            upgradesBarUs.transform.localScale = scale;

            upgradesBarUs.SetActive(true);
        }

        if (upgradesBarThem != null)
        {
            v3I = upgradesBarThem.transform.localPosition;
            v3S = upgradesBarThem.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = ((2.0f - fUsRatio)) * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            upgradesBarThem.transform.localScale = scale;

            upgradesBarThem.SetActive(true);
        }

        if (upgradesUsLabel != null)
        {
            upgradesUsLabel.text = string.Empty;
        }

        if (upgradesThemLabel != null)
        {
            upgradesThemLabel.text = string.Empty;
        }

        //overall
        fUsRatio = (16f + overall) / 16f;
        if (fUsRatio > 1.92f)
        {
            fUsRatio = 1.92f;
        }
        else if (fUsRatio < .08f)
        {
            fUsRatio = .08f;
        }

        if (overallBarUs != null)
        {
            v3I = overallBarUs.transform.localPosition;
            v3S = overallBarUs.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = fUsRatio * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            overallBarUs.transform.localScale = scale;

            overallBarUs.SetActive(true);
        }

        if (overallBarThem != null)
        {
            v3I = overallBarThem.transform.localPosition;
            v3S = overallBarThem.transform.localScale;
            Vector3 scale;
            scale = new Vector3();
            scale.x = ((2.0f - fUsRatio)) * v3S.x;
            scale.y = v3S.y;
            scale.z = v3S.z;
            overallBarThem.transform.localScale = scale;

            overallBarThem.SetActive(true);
        }

        if (overallUsLabel != null)
        {
            overallUsLabel.text = string.Empty;
        }

        if (overallThemLabel != null)
        {
            overallThemLabel.text = string.Empty;
        }

        //star player
        if (StarPlayerTitleLabel != null)
        {
            StarPlayerTitleLabel.text = Zenmetor.Localization.Strings.GetString("Star Player");
        }

        // The template is fetched through localization once, then filled with the first name as
        // {0} and the last name as {1} for both players.
        string strTemplate = Zenmetor.Localization.Strings.GetString("{0} {1}");
        if (StarPlayer1NameLabel != null)
        {
            StarPlayer1NameLabel.text = string.Format(strTemplate, starPlayer1.Firstname, starPlayer1.Lastname);
        }

        if (StarPlayer1IsFranchisePlayer != null)
        {
            StarPlayer1IsFranchisePlayer.SetActive(bStarPlayer1IsFranchisePlayer);
        }

        if (StarPlayer2NameLabel != null)
        {
            StarPlayer2NameLabel.text = string.Format(strTemplate, starPlayer2.Firstname, starPlayer2.Lastname);
        }

        if (StarPlayer2IsFranchisePlayer != null)
        {
            StarPlayer2IsFranchisePlayer.SetActive(bStarPlayer2IsFranchisePlayer);
        }

        if (PictureTextureStarPlayer1 != null)
        {
            // Pictures load in coroutines run by this component, so a texture may appear after
            // Setup returns. Unity stops these coroutines if this GameObject is deactivated or
            // destroyed.
            StartCoroutine(ImageLoader.LoadPlayerImage(starPlayer1, PictureTextureStarPlayer1));
        }

        if (PictureTextureStarPlayer2 != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(starPlayer2, PictureTextureStarPlayer2));
        }

        // Player 1 gets a widget from StarRatingPrefab and player 2 one from StarRatingRedPrefab;
        // see the two helpers below.
        ShowStarRatingStarPlayer1(starPlayer1.OverallRating);

        ShowStarRatingStarPlayer2(starPlayer2.OverallRating);

        if (TournamentOrPlayoffLabel != null)
        {
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
            {
                // Without stored bracket data the tournament label is left blank.
                if (AppManager.Instance.StorageManager.UserData.BracketTournamentData != null)
                {
                    int iTRoundIndex = AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;

                    // Round index 0, 1 and 2 name the first round, the second round and the
                    // semi-final. Any other value, including a negative one, is shown as the
                    // championship game.
                    string strFinal = string.Format(Zenmetor.Localization.Strings.GetString("Tournament: {0}"), (0 == iTRoundIndex) ? Zenmetor.Localization.Strings.GetString("First Round (of 4)") : ((1 == iTRoundIndex) ? Zenmetor.Localization.Strings.GetString("Second Round (of 4)") : ((2 == iTRoundIndex) ? Zenmetor.Localization.Strings.GetString("Semi-Final Game") : Zenmetor.Localization.Strings.GetString("Championship Game"))));
                    TournamentOrPlayoffLabel.text = strFinal;
                }
                else
                {
                    TournamentOrPlayoffLabel.text = string.Empty;
                }
       
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
            {
                TournamentOrPlayoffLabel.text = Zenmetor.Localization.Strings.GetString("League Game");
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation)
            {
                // The series score is shown only once at least one playoff game has been recorded;
                // before that the generic playoff line is used.
                if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins > 0 || AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses > 0)
                {
                    if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins > AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
                    {
                        TournamentOrPlayoffLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Playoffs: You Lead, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses);
                    }
                    else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins < AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
                    {
                        // Both the lead and trail texts put the larger number first. Example: 1
                        // win and 2 losses shows "You Trail, 2 - 1". In the tied branch both
                        // numbers are equal, so their order makes no difference.
                        TournamentOrPlayoffLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Playoffs: You Trail, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
                    }
                    else
                    {
                        TournamentOrPlayoffLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Playoffs: Series Tied, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
                    }
                }
                else
                {
                    TournamentOrPlayoffLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Game!");
                }
            }
            else
            {
                // Match types other than tournament, league and playoff leave the label empty.
                TournamentOrPlayoffLabel.text = string.Empty;
            }
        }

        if (myInitialLabel != null)
        {
            // The initial is the first character of the team name, uppercased. The name must be at
            // least one character long, since Substring(0, 1) throws otherwise.
            myInitialLabel.text = string.Empty + yourTeam.Name.Substring(0, 1).ToUpper();
            // Initials take the cap logo color. Helmet bases take the general cap color and bills
            // take the brim color, each from that side's uniform.
            myInitialLabel.color = uniformData1.CapLogoColor32;
        }

        if (opponentInitialLabel != null)
        {
            opponentInitialLabel.text = string.Empty + opposingTeam.Name.Substring(0, 1).ToUpper();
            opponentInitialLabel.color = uniformData2.CapLogoColor32;
        }

        if (myHelmetBase != null)
        {
            myHelmetBase.color = uniformData1.CapGeneralColor32;
        }

        if (myHelmetBill != null)
        {
            myHelmetBill.color = uniformData1.CapBrimColor32;
        }

        if (opponentHelmetBase != null)
        {
            opponentHelmetBase.color = uniformData2.CapGeneralColor32;
        }

        if (opponentHelmetBill != null)
        {
            opponentHelmetBill.color = uniformData2.CapBrimColor32;
        }

        this.okAction = _okAction; 
    }
    
    /// <summary>
    /// Hides rather than destroys the previous rating widget, then instantiates a fresh one and
    /// passes the rating to its StarRating component. The prefab must carry that component.
    /// </summary>
    void ShowStarRatingStarPlayer1(float rating)
    {
        if (ShowStarRatingInstance1 != null)
        {
            ShowStarRatingInstance1.SetActive(false);
        }
      
        ShowStarRatingInstance1 = (GameObject)Instantiate(StarRatingPrefab);

        // The parent is set before the local values are reset, so the zero position, unit scale
        // and identity rotation are relative to StarRatings1.
        ShowStarRatingInstance1.transform.parent = StarRatings1;
        ShowStarRatingInstance1.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance1.transform.localScale = Vector3.one;
        ShowStarRatingInstance1.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance1 != null)
        {
            StarRating starRating = ShowStarRatingInstance1.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Same steps as for player 1, but with the red prefab placed under StarRatings2.
    /// </summary>
    void ShowStarRatingStarPlayer2(float rating)
    {
        if (ShowStarRatingInstance2 != null)
        {
            ShowStarRatingInstance2.SetActive(false);
        }

        ShowStarRatingInstance2 = (GameObject)Instantiate(StarRatingRedPrefab);

        ShowStarRatingInstance2.transform.parent = StarRatings2;
        ShowStarRatingInstance2.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance2.transform.localScale = Vector3.one;
        ShowStarRatingInstance2.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance2 != null)
        {
            StarRating starRating = ShowStarRatingInstance2.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Unlike the two login dialogs, no sound plays here. The callback runs first, then Dismiss is
    /// called when controller tests true.
    /// </summary>
    public void OKAction()
    {
        if (this.okAction != null)
        {

            this.okAction();
        }

        if (controller)
        {
            controller.Dismiss();
        }

    }

}
