/*
 * Each frame refreshes the pitcher and batter name labels for the current half-inning, and offers
 * calls that show a pitch speed or home-run distance with an alpha tween.
 */
using UnityEngine;
using Zenmetor.Localization;

public class PlayerInfo : MonoBehaviour {
	public UILabel BatterName;
	public UILabel PitcherName;
	public UILabel Speed;
	public GameObject PitchSpeed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (GameplayManager.Instance.IsLoading())
            return;
        
		// Names stop updating once the half-inning has three outs or the game is over, so the last
		// shown names stay.
		if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 || AppManager.Instance.ActiveGame.Complete) {
			return;	
		}
		
		TeamData battingTeam;
		string pitcher;
		// In the bottom or end half the home team bats against the visiting pitcher; top and
		// middle are the reverse.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End) {
			battingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			pitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
		} else {
			battingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			pitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
		}
		
		// Labels are rewritten only when GameplayManager asks, not on every frame.
		if (GameplayManager.Instance.ShouldPlayerBatterOrPlayerPitcherNameDisplaysBeUpdated()) {
			if (PitcherName != null) {
				PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitcher);	
                // First initial plus last name through a localizable format, e.g. "J. Smith".
                PitcherName.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), new object[] {pitcherData.Firstname[0], pitcherData.Lastname});
			}
			if (BatterName != null) {
				PlayerData batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(battingTeam.BattingOrder[battingTeam.NextBatterSlot]);	
                BatterName.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), new object[] {batterData.Firstname[0], batterData.Lastname});
			}
		}
	}
	
	public void ShowSpeedInfo(float speed) {
		if (Speed != null) {
			string speedString = Zenmetor.Localization.Strings.GetString("{0} mph");
			// Speed is rounded to a whole number, e.g. 91.6 becomes "92 mph", then 2-second alpha
			// tweens start on the label and PitchSpeed.
			Speed.text = string.Format(speedString, UnityEngine.Mathf.RoundToInt(speed));
            UITweener.Begin<TweenAlpha>(Speed.gameObject, 2f);
            UITweener.Begin<TweenAlpha>(this.PitchSpeed.gameObject, 2f);
            
		}
	}
	
	public void ShowHRDistance(string str) {
		Speed.text = str;
		// Alpha tween runs for 6 seconds on the label only, not on PitchSpeed.
		UITweener.Begin<TweenAlpha>(Speed.gameObject, 6);
	}
}
