/*
 * Fills a league row with either a view-league panel or a play panel for the user's next league
 * home game. Set stores the league ID and callbacks, then picks the mode: bShowView selects the
 * view panel; otherwise the league and any in-progress league game are looked up, with an early
 * return once all home games are finished. The play panel takes the opponent from the in-progress
 * GameMetaData or, for a new game, from the league. ButtonAction and the time-remaining helper
 * look the league up again by the stored ID, and Update refreshes that label every frame while the
 * play panel is active.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class GameLeagueItem : MonoBehaviour
{
    #region exported properties
    public GameObject ViewLeague;
    public GameObject StartOrContinueGame;
    public UILabel ViewLeagueTitleLabel;
    public UILabel ViewLeagueDescriptionLabel;
    public UILabel ViewLeagueActionLabel;

    public UILabel PlayActionLabel;

    public UILabel Inning;

    public GameObject TopInningIndicator;
    public GameObject BottomInningIndicator;

    public UILabel BeforeGameLabel;
    public UILabel OpponentTeam;
    public UILabel OpponentInitial;
    public UISprite HelmetBase;
    public UISprite HelmetBill;
    public UISprite HelmetTop;

    public UILabel HomeGameLabel;
    public UILabel LeagueTimeRemainingLabel;
    #endregion

    #region member variables
    private Action<StartGameParams> _actionForCreateAndStartNewGame;
    private Action<GameMetaData> _actionForContinueGameInProgress;
    private GameMetaData _gameMetaData;
    /// <summary>
    /// Kept so ButtonAction and the time-remaining helper re-read the league from LeagueList each
    /// time instead of holding a LeagueData.
    /// </summary>
    private string _strLeagueID;    
    #endregion

    #region public methods
    public void Set(string strLeagueID, bool bShowView, Action<StartGameParams> actionStartNewGame, Action<GameMetaData> actionContinueGame)
    {
        _strLeagueID = strLeagueID;

        _actionForCreateAndStartNewGame = actionStartNewGame;
        _actionForContinueGameInProgress = actionContinueGame;

        bool bShowViewLeague = false;
        bool bShowStartGame = false;
        bool bShowContinueGame = false;

        GameMetaData gmd = null;
        LeagueData ldat = null;

        // A null ID leaves ldat null, which the view path never reads.
        if(strLeagueID != null)
        {
            ldat = AppManager.Instance.StorageManager.UserData.LeagueList.Get(strLeagueID);
        }

        // bShowView takes priority over any game state, so no game data is read on this path.
        if ( bShowView == true )
        {
            bShowViewLeague = true;
        }
        else
        {
            // Returning here skips the SetActive calls below, so both panels keep whatever
            // activity they had from earlier calls.
            if (ldat != null && ldat.HasUserFinishedAllHomeGames() == true)
            {
                // user has finished all (home) games in the league. Don't show game option.
                return;
            }

            // A null result means no league home game is in progress; the result is also stored
            // for this row.
            gmd = AppManager.Instance.StorageManager.UserData.GameList.GetLeagueGameInProgressMetadata(strLeagueID);
            _gameMetaData = gmd;

            if ( gmd != null ) // user has a league home game in progress
            {
                bShowContinueGame = true;
            }
            else
            {
                // Reached only with no game in progress; this check and the new-game code below
                // read ldat, so a found league is needed here.
                if(ldat.HasUserFinishedAllHomeGames() == true)
                {
                    // user has finished all (home) games in the league.
                    return;
                }

                // user a league doesn't have a (home) game in progress
                bShowStartGame = true;
            }
        }

        if (ViewLeague != null)
        {
            ViewLeague.SetActive(bShowViewLeague);
        }
        if (StartOrContinueGame != null)
        {
            // One panel serves both starting and continuing; the branches below choose its texts.
            StartOrContinueGame.SetActive(bShowStartGame || bShowContinueGame);
        }

        if(bShowViewLeague == true)
        {
            // setup view league option

            if (ViewLeagueTitleLabel != null)
            {
                ViewLeagueTitleLabel.text = Strings.GetString("VIEW LEAGUE STATUS");
            }
            if (ViewLeagueDescriptionLabel != null)
            {
                ViewLeagueDescriptionLabel.text = Strings.GetString("Find out more info about your leagues");
            }
            if (ViewLeagueActionLabel != null)
            {
                ViewLeagueActionLabel.text = Strings.GetString("View");
            }
        }
        else if (bShowStartGame == true || bShowContinueGame == true )
        {
            // setup start game or continue game option
            
            if (PlayActionLabel != null)
            {
                PlayActionLabel.text = Strings.GetString("Play");
            }

            if (Inning != null)
            {
                // Same rule as in a game row: Inning 5 with InningHalf End shows Ordinalize(6).
                if(gmd != null ) // bShowContinueGame is true
                {
                    if (gmd.InningHalf == EInningHalf.End)
                    {
                        Inning.text = StringUtils.Ordinalize(gmd.Inning + 1).ToString();
                    }
                    else
                    {
                        Inning.text = StringUtils.Ordinalize(gmd.Inning).ToString();
                    }
                }
                else // starting a new game
                {
                    Inning.text = string.Empty;
                }
            }

            if (TopInningIndicator != null)
            {
                // For a new game gmd is null and both indicators stay off; otherwise Top, Middle
                // and End light the top one and any other half lights the bottom one.
                if (gmd != null && (gmd.InningHalf == EInningHalf.Top || gmd.InningHalf == EInningHalf.Middle || gmd.InningHalf == EInningHalf.End))
                {
                    TopInningIndicator.SetActive(true);
                }
                else
                {
                    TopInningIndicator.SetActive(false);
                }
            }

            if (BottomInningIndicator != null)
            {
                if (gmd == null || gmd.InningHalf == EInningHalf.Top || gmd.InningHalf == EInningHalf.Middle || gmd.InningHalf == EInningHalf.End)
                {
                    BottomInningIndicator.SetActive(false);
                }
                else
                {
                    BottomInningIndicator.SetActive(true);
                }
            }
          
            string strOpponentUserID;
            // A new game's opponent comes from ldat's next new home game; for a game in progress
            // it is whichever team ID is not the local user's.
            if(gmd == null) // starting a new game
            {
                strOpponentUserID = ldat.GetOpponentIDForUsersNextNewHomeGame();
            }
            else
            {
                if(gmd.HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
                {
                    strOpponentUserID = gmd.VisitingTeamUserID;
                }
                else
                {
                    strOpponentUserID = gmd.HomeTeamUserID;
                }

            }

            LeagueUserData luserdat = ldat.GetLeagueUserDataForID(strOpponentUserID);
            // An opponent not found in the league clears the before-game, name and initial texts
            // but leaves the helmet colours as they were.
            if (luserdat != null)
            {
                // Before Game Label
                if (BeforeGameLabel != null)
                {
                    if(gmd == null) // starting a new game
                    {
                        BeforeGameLabel.text = Strings.GetString("PLAY League GAME");
                    }
                    else
                    {
                        BeforeGameLabel.text = string.Empty;
                    }
                }

                // Opponent Team
                if (OpponentTeam != null)
                {
                    if (gmd == null) // starting a new game
                    {
                        // The localized template is looked up first and the name is inserted into
                        // it; a game in progress shows the name uppercased instead.
                        OpponentTeam.text = string.Format(Strings.GetString("vs. {0}"), luserdat.Name);
                    }
                    else
                    {
                        OpponentTeam.text = luserdat.Name.ToUpper();
                    }
                }

                // Opponent Initial
                if (OpponentInitial != null)
                {
                    // Needs a non-empty name; the light colour falls back to a fixed default
                    // string when missing.
                    OpponentInitial.text = luserdat.Name.Substring(0, 1).ToUpper();
                    Color32 txtCol;
                    string strColor = luserdat.PrimaryLightColor;
                    if (strColor == null)
                    {
                        strColor = "0xffffff";
                    }
                    txtCol = UniformData.StringToColor(strColor);
                    OpponentInitial.color = txtCol;
                }

                // Helmets
                if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
                {
                    Color32 txtCol;
                    // Dark colour with its own fallback string, shared by all three helmet parts.
                    string strColor = luserdat.PrimaryDarkColor;
                    if (strColor == null)
                    {
                        strColor = "0x000000";
                    }
                    txtCol = UniformData.StringToColor(strColor);
                    HelmetBase.color = txtCol;
                    HelmetBill.color = txtCol;
                    HelmetTop.color = txtCol;
                }
            }
            else
            {
                if (BeforeGameLabel != null)
                {
                    BeforeGameLabel.text = string.Empty;
                }

                if (OpponentTeam != null)
                {
                    OpponentTeam.text = string.Empty;
                }

                if (OpponentInitial != null)
                {
                    OpponentInitial.text = string.Empty;
                }
            }

            // HomeGameLabel
            if (HomeGameLabel != null)
            {
                // Adds one so the label counts the current game: with 2 home games already played
                // out of 5 it reads HOME GAME 3 of 5.
                int iLocalUserHomeGamesPlayed = ldat.GetHomeGamesAlreadyPlayedForLocalUser() + 1;
                int iLeagueHomeGameCount = ldat.GetTotalNumberOfHomeGamesToPlayInLeague();
                HomeGameLabel.text = string.Format(Strings.GetString("HOME GAME {0} of {1}"), iLocalUserHomeGamesPlayed, iLeagueHomeGameCount);
            }

            // LeagueTimeRemainingLabel
            if (LeagueTimeRemainingLabel != null)
            {
                LeagueTimeRemainingLabel.text = GetLeagueTimeRemainingLabelText();
            }
        }

    }

    public void ButtonActionView()
    {
        // Hands off to ShellManager's CompeteLeaguesPressed; the stored league ID is not used.
        ShellManager.Instance.CompeteLeaguesPressed();
    }

    public void ButtonAction()
    {
        // The league is looked up again by ID, so a league no longer in LeagueList makes the press
        // do nothing; otherwise the main menu is refreshed before the next game starts.
        LeagueData ldat = AppManager.Instance.StorageManager.UserData.LeagueList.Get(_strLeagueID);

        if (ldat != null)
        {
            ShellManager.Instance.RefreshMainMenu();

            ShellManager.Instance.StartNextLeagueGame(ldat);
        }
    }
    #endregion

    #region helper methods

    private string GetLeagueTimeRemainingLabelText()
    {
        // Returns null when the league is not found, an empty string once it has expired, and the
        // formatted countdown otherwise.
        string strLabel = null;

        LeagueData ldat = AppManager.Instance.StorageManager.UserData.LeagueList.Get(_strLeagueID);
        if (ldat != null)
        {
            // Remaining time is the expiry minus StorageManager's current time; a league expiring
            // in 90 minutes gives a TimeSpan of 1:30 for GetTimeRemainingLabel.
            TimeSpan tsLeagueRemaining = ldat.ExpirationDateTime - AppManager.Instance.StorageManager.CurrentDateTime();
            // Zero or negative remaining time counts as expired.
            if (tsLeagueRemaining > System.TimeSpan.Zero)
            {
                strLabel = string.Format( Strings.GetString("LEAGUE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(tsLeagueRemaining));
            }
            else
            {
                // league has expired

                strLabel = string.Empty;
            }
        }
        return (strLabel);
    }

    #endregion

    #region update methods

    public void Update()
    {
        // Only refreshed while the play panel is visible, so view-only rows skip the lookup every
        // frame.
        if (StartOrContinueGame != null && StartOrContinueGame.activeSelf == true)
        {
            if (LeagueTimeRemainingLabel != null)
            {
                LeagueTimeRemainingLabel.text = GetLeagueTimeRemainingLabelText();
            }
        }
    }

    #endregion
}
