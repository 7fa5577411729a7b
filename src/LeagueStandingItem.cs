/*
 * Fills one standings row: Set writes a scoreboard user's name, win-loss record, percentage and
 * games-behind text into whichever labels are assigned, and shows HighlightRoot only when
 * highlight is true.
 */
using UnityEngine;

public class LeagueStandingItem : MonoBehaviour
{
    public UILabel TeamNameLabel = null;
    public UILabel WinsLossesLabel = null;
    public UILabel PercentageLabel = null;
    public UILabel GamesBehindLabel = null;

    public GameObject HighlightRoot = null;

    public void Set(LeagueScoreboardUser scoreboardUser, bool highlight)
    {
        if (TeamNameLabel != null)
        {
            TeamNameLabel.text = scoreboardUser.Name;
        }

        if (WinsLossesLabel != null)
        {
            // Wins and losses are shown as given, so 7 wins and 2 losses become "7 - 2"; nothing
            // is computed here, since PctToDisplay and GamesBack already arrive as text.
            WinsLossesLabel.text = string.Format("{0} - {1}", scoreboardUser.iWins, scoreboardUser.iLosses);
        }

        if (PercentageLabel != null)
        {
            PercentageLabel.text = scoreboardUser.PctToDisplay;
        }

        if (GamesBehindLabel != null)
        {
            GamesBehindLabel.text = scoreboardUser.GamesBack;
        }

        if (HighlightRoot != null)
        {
            if (highlight)
            {
                HighlightRoot.SetActive(true);
            }
            else
            {
                HighlightRoot.SetActive(false);
            }
        }
    }
}
