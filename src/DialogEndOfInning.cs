using UnityEngine;

/// <summary>
/// dialog for displaying the half inning summary
/// </summary>
public class DialogEndOfInning : UIDialog {
    /// <summary>
    /// home team error score raw
    /// </summary>
    public UILabel HTeamErrors;

    /// <summary>
    /// home team hits raw score
    /// </summary>
    public UILabel HTeamHits;

    /// <summary>
    /// home team name
    /// </summary>
    public UILabel HTeamName;

    /// <summary>
    /// home team score
    /// </summary>
    public UILabel HTeamScore;

    /// <summary>
    /// inning string, inning half e.g 3rd top
    /// </summary>
    public UILabel InningStr;

    /// <summary>
    /// visitor team raw error score
    /// </summary>
    public UILabel VTeamErrors;

    /// <summary>
    /// visitor team raw hit score
    /// </summary>
    public UILabel VTeamHits;

    /// <summary>
    /// visitor team name
    /// </summary>
    public UILabel VTeamName;

    /// <summary>
    /// visitor team score
    /// </summary>
    public UILabel VTeamScore;

    /// <summary>
    /// setup half inning summary as raw scores
    /// </summary>
    /// <param name="_VTeamName">visitor team name</param>
    /// <param name="_VTeamScore">visitor team score</param>
    /// <param name="_VTeamHits">visitor team hits raw score</param>
    /// <param name="_VTeamErrors">visitor team errors raw score</param>
    /// <param name="_HTeamName">home team name</param>
    /// <param name="_HTeamScore">home team score</param>
    /// <param name="_HTeamHits">home team hits raw score</param>
    /// <param name="_HTeamErrors">home team errors raw score</param>
    /// <param name="_InningStr">half inning string e.g. 2nd top</param>
    public void SetText(string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors, string _HTeamName, int _HTeamScore, int _HTeamHits, int _HTeamErrors, string _InningStr) {
        //set all fields
        if (HTeamErrors != null) {
            // Each label is optional and filled on its own; a missing one leaves the others
            // unaffected.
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
        if (InningStr != null) {
            // The inning text is shown as passed, with no localization here, so callers must
            // format it, e.g. "3rd top".
            InningStr.text = _InningStr;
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
