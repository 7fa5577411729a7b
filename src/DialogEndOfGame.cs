using UnityEngine;

/// <summary>
/// dialog that is shown at the end of a game from the scoreboard
/// </summary>
public class DialogEndOfGame : UIDialog {
    /// <summary>
    /// raw score for home team errors
    /// </summary>
    public UILabel HTeamErrors;

    /// <summary>
    /// raw score for home team hits
    /// </summary>
    public UILabel HTeamHits;

    /// <summary>
    /// name for home team
    /// </summary>
    public UILabel HTeamName;

    /// <summary>
    /// raw score for home team score
    /// </summary>
    public UILabel HTeamScore;

    /// <summary>
    /// raw score for visitor team errors
    /// </summary>
    public UILabel VTeamErrors;

    /// <summary>
    /// raw score for visitor team hits
    /// </summary>
    public UILabel VTeamHits;

    /// <summary>
    /// name for visitor team
    /// </summary>
    public UILabel VTeamName;

    /// <summary>
    /// raw score for visitor team score
    /// </summary>
    public UILabel VTeamScore;

	/// <summary>
    /// game result
    /// </summary>
    public UILabel GameResultLabel;

    /// <summary>
    /// set raw score for all elements on the scoreboard
    /// </summary>
    /// <param name="bUserWonGame">did the user win the game</param>
    /// <param name="_VTeamName">visitor team name</param>
    /// <param name="_VTeamScore">visitor team score</param>
    /// <param name="_VTeamHits">visitor team hits</param>
    /// <param name="_VTeamErrors">visitor team errors</param>
    /// <param name="_HTeamName">home team name</param>
    /// <param name="_HTeamScore">home team score</param>
    /// <param name="_HTeamHits">home team hits</param>
    /// <param name="_HTeamErrors">home team errors</param>
    public void SetText(bool bUserWonGame, string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors, string _HTeamName, int _HTeamScore, int _HTeamHits, int _HTeamErrors) {
    
    	// The result comes from bUserWonGame, not from comparing the two scores.
    	if (GameResultLabel != null) {
    		if (bUserWonGame) {
    			GameResultLabel.text = Zenmetor.Localization.Strings.GetString("You Won!");
    		} else {
    			GameResultLabel.text = Zenmetor.Localization.Strings.GetString("You Lost!");
    		}
    	}
    	
        // Each field is optional; a missing label is skipped and the rest are still filled.
        if (HTeamErrors != null) {
            // Counts are shown with the default ToString, so a negative value would show its sign
            // unchanged.
            HTeamErrors.text = _HTeamErrors.ToString();
        }
        if (HTeamHits != null) {
            HTeamHits.text = _HTeamHits.ToString();
        }
        if (HTeamName != null) {
            HTeamName.text = _HTeamName;
        }
        if (HTeamScore != null) {
            HTeamScore.text = _HTeamScore.ToString();
        }
        if (VTeamErrors != null) {
            VTeamErrors.text = _VTeamErrors.ToString();
        }
        if (VTeamHits != null) {
            VTeamHits.text = _VTeamHits.ToString();
        }
        if (VTeamName != null) {
            VTeamName.text = _VTeamName;
        }
        if (VTeamScore != null) {
            VTeamScore.text = _VTeamScore.ToString();
        }
    }
}
