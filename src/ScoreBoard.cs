/*
 * Mirrors the active game's scoreboard onto labels and base and inning markers. It polls
 * AppManager.Instance.ActiveGame every frame rather than reacting to events. Each label and base
 * pair is skipped when unassigned, but the two inning indicators are set without a null check.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour 
{	
	public UILabel VTeamName;
	public UILabel VTeamScore;
	public UILabel HTeamName;
	public UILabel HTeamScore;
	public UILabel Inning;
    public UILabel Balls;
    public UILabel Strikes;
	public UILabel Outs;
	public GameObject FirstBaseActive;
	public GameObject FirstBaseInactive;
	public GameObject SecondBaseActive;
	public GameObject SecondBaseInactive;
	public GameObject ThirdBaseActive;
	public GameObject ThirdBaseInactive;
	public GameObject TopInningIndicator;
	public GameObject BottomInningIndicator;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Read every frame, so changes to the game show on the next frame without any
		// notification.
		GameData data = AppManager.Instance.ActiveGame;
		
		if (VTeamName != null) { VTeamName.text = data.VisitingTeam.Name; }
		if (VTeamScore != null) { VTeamScore.text = data.Scoreboard.VisitingTeamScore.ToString(); }
		if (HTeamName != null) { HTeamName.text = data.HomeTeam.Name; }
		if (HTeamScore != null) { HTeamScore.text = data.Scoreboard.HomeTeamScore.ToString(); }
		if (Inning != null) {
			// A finished game shows a localized "Final" instead of the inning number.
			if (!data.Complete) {
				Inning.text = StringUtils.Ordinalize(data.Scoreboard.Inning);
			} else {
                Inning.text = Zenmetor.Localization.Strings.GetString("Final");
            }
		}

        if (Balls != null) { Balls.text = data.Scoreboard.Balls.ToString(); }
        if (Strikes != null) { Strikes.text = data.Scoreboard.Strikes.ToString(); }
		
		if (!data.Complete) {
			// Top and Middle light the top indicator; any other half, such as Bottom or End,
			// lights the bottom one.
			if (data.Scoreboard.InningHalf == EInningHalf.Top || data.Scoreboard.InningHalf == EInningHalf.Middle) {
				TopInningIndicator.SetActive(true);
				BottomInningIndicator.SetActive(false);
			} else {
				TopInningIndicator.SetActive(false);
				BottomInningIndicator.SetActive(true);
			}
		} else {
			// Neither indicator shows once the game is complete.
			TopInningIndicator.SetActive(false);
			BottomInningIndicator.SetActive(false);
		}
		
		// Score colors are reset to white every frame, overriding any other tint set on these
		// labels.
		if (VTeamScore != null) { VTeamScore.color = Color.white; }
		if (HTeamScore != null) { HTeamScore.color = Color.white; }
		
		if (Outs != null) {
			// Only 0 to 3 outs have text; any other count leaves the previous text in place.
			if (data.Scoreboard.Outs == 0) {
                Outs.text = Zenmetor.Localization.Strings.GetString("No Outs");
			} else if (data.Scoreboard.Outs == 1) {
                Outs.text = Zenmetor.Localization.Strings.GetString("1 Out");
			} else if (data.Scoreboard.Outs == 2) {
				Outs.text = Zenmetor.Localization.Strings.GetString("2 Outs");
			} else if (data.Scoreboard.Outs == 3) {
				Outs.text = Zenmetor.Localization.Strings.GetString("3 Outs");
			}
		}
		
		//Bases
		if (FirstBaseActive != null && FirstBaseInactive != null) 
		{
			// Each base shows exactly one of its active or inactive objects; ManOnBase is asked
			// with base numbers 1, 2 and 3.
			if (data.ManOnBase(1)) {
				FirstBaseActive.SetActive(true);
				FirstBaseInactive.SetActive(false);
			} else {
				FirstBaseActive.SetActive(false);
				FirstBaseInactive.SetActive(true);
			}
		}
		
		if (SecondBaseActive != null && SecondBaseInactive != null) 
		{
			if (data.ManOnBase(2)) {
				SecondBaseActive.SetActive(true);
				SecondBaseInactive.SetActive(false);
			} else {
				SecondBaseActive.SetActive(false);
				SecondBaseInactive.SetActive(true);
			}
		}
		if (ThirdBaseActive != null && ThirdBaseInactive != null) 
		{
			if (data.ManOnBase(3)) {
				ThirdBaseActive.SetActive(true);
				ThirdBaseInactive.SetActive(false);
			} else {
				ThirdBaseActive.SetActive(false);
				ThirdBaseInactive.SetActive(true);
			}
		}
	}
}
