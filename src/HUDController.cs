/*
 * Runs the in-game HUD as a single scene-wide instance. It creates dialogs under popupsRoot and
 * gives each one the caller's callbacks. It shows log entries that play an enter animation and
 * then an exit animation, and a single play-result banner. It builds the between-innings status
 * text from the active game's scoreboard and last inning log. It also handles the resign save
 * chain, pausing and click throttling. Several popups set Time.timeScale to 0 and restore it when
 * closed, so the time scale is state that all dialogs share. The resign flow keeps its final
 * callback in fields while a save runs asynchronously.
 */
using System; 
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class HUDController : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to reach Awake. Any later copy destroys its own game object, so
	/// code elsewhere can reach the HUD through this field.
	/// </summary>
	public static HUDController Instance;
	
	/// <summary>
	/// The click throttle state used by ProposeClick. The last accepted collider can bypass the
	/// delay, and a lastClickTime of -1 means no click has been accepted yet.
	/// </summary>
	private Collider lastClickCollider	= null;
	/// <summary>
	/// The time in seconds, measured in real time, that must pass before ProposeClick accepts a
	/// click on a different collider.
	/// </summary>
	public float MinumumClickDelay		= 1f;
	private float lastClickTime			= -1;
	
	public  UISlider speedSlider;
	public  UILabel speedLabel;
	public  UISlider targetXSlider;
	public  UISlider targetYSlider;
	public  UIPopupList pitchTypeList;
	public  UIPopupList handsList;
	public  UIPopupList batterHandsList;
	public	Transform logRoot;
	/// <summary>
	/// The effect variants below replace logEntryPrefab in the ShowPlayResultFor* methods when
	/// QualityManager.UseExtraUISpecialEffects is on. logEntryPrefab itself is used by ShowText and
	/// by the plain ShowPlayResult.
	/// </summary>
	public	GameObject logEntryPrefab;
	public	GameObject homeRunLogEntryPrefab;
	public	GameObject tripleLogEntryPrefab;
	public	GameObject doubleLogEntryPrefab;
	public	GameObject singleLogEntryPrefab;
	public	GameObject doublePlayLogEntryPrefab;
	public	GameObject runScoredLogEntryPrefab;
	public	GameObject errorLogEntryPrefab;
	public	GameObject strikeoutLogEntryPrefab;
	public	GameObject walkLogEntryPrefab;
	/// <summary>
	/// The parent and prefab for the small log lines created by ShowSmallText.
	/// </summary>
	public	Transform smallLogRoot;
	public	GameObject smallLogEntryPrefab;
	/// <summary>
	/// Every instantiated dialog is parented here. Its local transform is then reset so that the
	/// dialog sits at this root's origin with unit scale.
	/// </summary>
	public	Transform popupsRoot;
	public	GameObject dialogOkPrefab;
	public	GameObject dialogShowNewPitcherPrefab;
	public	GameObject dialogUpdatedScore;
	public	GameObject dialogNotYourTurnPrefab;
	/// <summary>
	/// These two fields, like dialogNotYourTurnPrefab, are used directly and not instantiated.
	/// ShowStartOfInningPopup and ShowNotYourTurnPopup configure the component on the referenced
	/// object and activate it, so each repeat call reuses that one object.
	/// </summary>
	public	GameObject dialogStartOfInningPrefab;
	public	GameObject dialogEndOfInningPrefab;
	public	GameObject dialogEndOfGamePrefab;
	public	GameObject dialog2ChoicesPrefab;
	public	GameObject dialog3ChoicesPrefab;
	public	GameObject dialogRematchInGamePrefab;
	public	GameObject dialogBuyInGameFlowPrefab;
	public	GameObject dialogTournamentRestartInGamePrefab;
	public  GameObject dialogRunnerTryForExtraBasePrefab;
	public	GameObject dialogChangePitcher;
	public	GameObject dialogChangePitcherSelection;
	public	GameObject dialogChangePinchHitterSelection;
	public	GameObject dialogChooseStrategy;
	public	GameObject dialogBatterChoices;
	public	GameObject dialogScrollableText;
	public	GameObject dialogChat;
	public	GameObject dialogBatterInfoPrefab;
	public	GameObject dialogBatterInfoPrefabCentered;
	public	GameObject dialogPitcherInfoPrefab;
	public	GameObject dialogPitcherInfoPrefabCentered;
	public	GameObject dialogFirstTurnPrefab;
	public	GameObject dialogChooseGameLengthPrefab;
	public	GameObject dialogHandicapChoicePrefab;
	public	GameObject dialogMatchupPrefab;
	public  GameObject dialogResignationConfirmationPrefab;
	public  GameObject purchaseCurrencyDialogPrefab;
	public  GameObject dialogTutorialPrefab;
	public  GameObject dialogPostGamePrizePrefab;
	public  GameObject dialogPostLevelUpPrizePrefab;
	public  GameObject dialogRateGamePrefab;
	/// <summary>
	/// Shown or hidden by EnableOrDisableExitButton. The pause button below is toggled on every
	/// gameplay state change.
	/// </summary>
	public	GameObject exitButton;
	public  GameObject pauseButton;
	public  GameObject dialogPause;
	public  UIPanel LeftScoreboardPanel;
	public  UIPanel RightScoreboardPanel;
	public  GameObject anchorBottomLeft;
	
	/// <summary>
	/// The single play-result banner currently on screen. Each ShowPlayResult* call destroys the
	/// previous banner before creating a new one, and PlayResultDismissComplete destroys the object
	/// held here.
	/// </summary>
	private ControlStateController playResultController;
	
	/// <summary>
	/// The hit and bunt input panels. Both are dismissed at Start, and GameStateChanged swaps them
	/// before each pitch.
	/// </summary>
	public  ControlStateController hitInterfaceController;
	public  ControlStateController buntInterfaceController;
	/// <summary>
	/// Stays true until Start has waited one frame after its setup, so callers polling IsLoading
	/// see false only after the popup lists and the state subscription are in place.
	/// </summary>
	private bool isLoading	= true;
	
	public PlayerInfo playerInfo;
	
	/// <summary>
	/// These fields carry the resign flow across asynchronous saves. The caller's callback waits
	/// here until the tournament or league save succeeds, and _leagueID lets a retry with no
	/// argument reuse the last league ID.
	/// </summary>
	System.Action<bool> _resignCallbackForTourneyOrLeague	= null;
	LeagueData _leagueDataToSave							= null;
	string _leagueID										= null;
	
	/// <summary>
	/// Enforces one HUD per scene. DestroyImmediate removes the duplicate's whole game object at
	/// once, and the return stops any further setup on it.
	/// </summary>
	private void Awake() {        
		if (Instance == null)		
			Instance = this;        
		else {			
			DestroyImmediate(this.gameObject);			
			return;
		}
	}
	
	/// <summary>
	/// Reports whether Start has finished its one-frame delay.
	/// </summary>
	public bool IsLoading() {
		return isLoading;
	}
	
	/// <summary>
	/// Runs as a coroutine. It fills the three popup lists with the enum names and default
	/// selections, subscribes to gameplay state changes, and hides both input panels without
	/// animation. It then yields one frame before clearing isLoading.
	/// </summary>
	private IEnumerator Start() {
		pitchTypeList.items.AddRange(Enum.GetNames(typeof(EPitchType)));
		pitchTypeList.selection = EPitchType.Fastball.ToString();
		handsList.items.AddRange(Enum.GetNames(typeof(EHandedness)));
		handsList.selection = EHandedness.Right.ToString();
		batterHandsList.items.AddRange(Enum.GetNames(typeof(EHandedness)));
		batterHandsList.selection = EHandedness.Right.ToString();
		
		// From here on, GameStateChanged runs on every gameplay state transition to swap the input
		// panels and update the pause button.
		GameplayManager.Instance.OnStateChange += GameStateChanged;
		
		// DismissImmediate leaves both panels in the dismissed state. The Dismissed() checks in
		// GameStateChanged can then bring in the correct panel before the first pitch.
		buntInterfaceController.DismissImmediate();
		hitInterfaceController.DismissImmediate();
		
		yield return null;
		isLoading = false;
	}

	/// <summary>
	/// Maps the slider's 0..1 value onto 60..100 for the label. For example, a slider value of 0.5
	/// gives 60 + 40 * 0.5 = 80, shown as "80".
	/// </summary>
	public void SpeedSliderUpdated() {
		speedLabel.text = (60f+40f*speedSlider.sliderValue).ToString();
	}
	
	public void TargetXSliderUpdated() {
	}
	
	public void TargetYSliderUpdated() {
	}
	
	public void ThrowPressed() {
	}
	
	/// <summary>
	/// Sets both scoreboard panels to 25% opacity when dimming and back to full opacity otherwise.
	/// It does nothing unless both panels are assigned.
	/// </summary>
	public void DimScoreboard(bool dim){
		if(LeftScoreboardPanel != null && RightScoreboardPanel != null){
			if(dim){
				LeftScoreboardPanel.alpha = 0.25f;
				RightScoreboardPanel.alpha = 0.25f;
			}
			else{
				LeftScoreboardPanel.alpha = 1f;
				RightScoreboardPanel.alpha = 1f;
			}
		}
	}

	public void HitPressed() {
		GameplayManager.Instance.Hit();
	}
	
	public void BatterHandChanged() {
	}
	
	/// <summary>
	/// Creates an OK dialog under popupsRoot. Assigning the parent keeps the world transform, so
	/// the local position, rotation and scale are reset afterwards to place the dialog at the
	/// root's origin.
	/// </summary>
	public void ShowTextPopup(string text, Action onDismiss) {
		GameObject go = (GameObject)Instantiate(dialogOkPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogOk dialog = go.GetComponent<DialogOk>();
		if(dialog != null) {
			dialog.SetText(text);
			// Plain assignment replaces any handler already on OnClose. OnPopupDismiss is
			// therefore the first handler and restores the time scale to 1 before the caller's
			// onDismiss runs.
			dialog.OnClose = OnPopupDismiss;
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Follows the same pattern as ShowTextPopup, but the dialog also receives the pitcher ID. On
	/// close the time scale is reset to 1 before the caller's callback runs.
	/// </summary>
	public void ShowNewPitcherPopup(string text, string pitcherID, Action onDismiss) {
		GameObject go = (GameObject)Instantiate(dialogShowNewPitcherPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPitcherChanged dialog = go.GetComponent<DialogPitcherChanged>();
		if(dialog != null) {
			dialog.Set(text, pitcherID);
			dialog.OnClose = OnPopupDismiss;
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Drives the score dialog through its ControlStateController. When the bring-in finishes,
	/// LogEntryBringInComplete starts the dismiss at once, and LogEntryDismissComplete destroys the
	/// object. The caller's onDismiss is added to OnDismissComplete after those handlers, so it
	/// receives the controller after Destroy has been requested.
	/// </summary>
	public void ShowUpdatedScorePopup(string text1, string text2, string text3, Action<ControlStateController> onDismiss) {
		
		GameObject go = (GameObject)Instantiate(dialogUpdatedScore);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogUpdatedScore dialog = go.GetComponent<DialogUpdatedScore>();
		if(dialog != null) {
			dialog.SetText(text1, text2, text3);
			if(dialog.controller != null) {
				dialog.controller.OnBringInComplete += LogEntryBringInComplete;
				dialog.controller.OnDismissComplete += LogEntryDismissComplete;
			}
			if(onDismiss != null) {
				dialog.controller.OnDismissComplete += onDismiss;
			}
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Unlike most popups here, this one does not attach OnPopupDismiss. Closing a tutorial leaves
	/// Time.timeScale as it was, and only the caller's onDismiss is run.
	/// </summary>
	public void ShowTutorialPopup(string title, string text, Action onDismiss) {
		GameObject go = (GameObject)Instantiate(dialogTutorialPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogTutorial dialog = go.GetComponent<DialogTutorial>();
		if(dialog != null) {
			dialog.SetText(title, text);
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}

	/// <summary>
	/// Builds four status lines, an extra commentary line and their colors. First it picks format
	/// templates from whether the score is tied, the game is complete and the last inning log shows
	/// runs. Next it fills them with string.Format, using an argument order that depends on which
	/// team leads. Finally it either replaces text2 with a waiting message or writes pitching
	/// commentary into textExtra. colorText1, colorText4 and colorTextExtra are always white.
	/// </summary>
	void GetGameStatusString(out string text1, out string text2, out string text3, out string text4, out string textExtra,
		out Color32 colorText1, out Color32 colorText2, out Color32 colorText3, out Color32 colorText4, out Color32 colorTextExtra, bool bShowWaitingForYourTurnText)
	{
		// Set only when the last inning log shows runs and the game is not complete. It selects
		// the fill branches that put RunsCount into slot {3} and shift every later placeholder up
		// by one.
		bool bScoredThisInning				= false;
		int iNumRunsScored					= 0;
		
		colorText1 = Color.white;
		colorText2 = Color.white;
		colorText3 = Color.white;
		colorText4 = Color.white;

		string stringCompleteVsPre;
		string stringCompleteVs2;
		string stringScoreStatus;
		string stringNotComplete;
		
		// This branch handles a game that is not tied. A completed game gets a "wins" line with no
		// middle lines and is never marked as scored this inning.
		if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore != AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
			if (AppManager.Instance.ActiveGame.Complete) {
				stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
				stringCompleteVs2 = string.Empty;
				stringScoreStatus = string.Empty;
				// In the complete case, the leader's name, score and the trailing score fill {3},
				// {4} and {5} in the not-scored argument order. For example, a visiting win of 6
				// to 2 reads "<visiting name> wins, 6 - 2".
				stringNotComplete = Zenmetor.Localization.Strings.GetString("{3} wins, {4} - {5}");
			} else {
				if (AppManager.Instance.ActiveGame.LastInningLog != null) {
					if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 0) {
						bScoredThisInning = true;
						colorText2 = (Color32)Color.yellow;
						colorText3 = (Color32)Color.yellow;
						iNumRunsScored = AppManager.Instance.ActiveGame.LastInningLog.RunsCount;
						
						if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 1) {
							stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} run!");
							stringScoreStatus = Zenmetor.Localization.Strings.GetString("{4} leads, {5} - {6}");
							stringNotComplete = Zenmetor.Localization.Strings.GetString("{7} of {8}");
						} else {
							string strLocalizedText1 = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
							string strLocalizedText2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} runs!");
							string strLocalizedText3 = Zenmetor.Localization.Strings.GetString("{4} leads, {5} - {6}");
							string strLocalizedText4 = Zenmetor.Localization.Strings.GetString("{7} of {8}");
							stringCompleteVsPre = strLocalizedText1;
							stringCompleteVs2 = strLocalizedText2;
							stringScoreStatus = strLocalizedText3;
							stringNotComplete = strLocalizedText4;
						}
					} else {
						stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
						// More than four plays in a scoreless inning switches the wording to "blew
						// a scoring chance". Five plays with no runs qualifies, and four does not.
						// Without RunsCount the lead templates use {3} to {5} and the inning {6}
						// of {7}.
						if (AppManager.Instance.ActiveGame.LastInningLog.Plays != null && AppManager.Instance.ActiveGame.LastInningLog.Plays.Count > 4) {
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} blew a scoring chance");
						} else {
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} did not score");
						}
						
						string strLocalizedText3 = Zenmetor.Localization.Strings.GetString("{3} leads, {4} - {5}");
						string strLocalizedText4 = Zenmetor.Localization.Strings.GetString("{6} of {7}");
						
						stringScoreStatus = strLocalizedText3;
						stringNotComplete = strLocalizedText4;
					}
				} else {
					// When there is no last inning log, the batting team name later formats as an
					// empty string, so "{2} did not score" starts with a blank name.
					stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
					stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} did not score");
					
					string strLocalizedText3 = Zenmetor.Localization.Strings.GetString("{3} leads, {4} - {5}");
					string strLocalizedText4 = Zenmetor.Localization.Strings.GetString("{6} of {7}");
					
					stringScoreStatus = strLocalizedText3;
					stringNotComplete = strLocalizedText4;
				}
			}
		} else {
			// This branch handles a tied score. Inning 1, or inning 6 in a short game, in the top
			// half (or with no half set) counts as the start. In that case only the matchup line
			// is shown, followed by "Play Ball!" unless the waiting message will replace the text.
			if((AppManager.Instance.ActiveGame.Scoreboard.Inning == 1) ||
				(AppManager.Instance.ActiveGame.Scoreboard.Inning == 6 && AppManager.Instance.ActiveGame.ShortGameLength))
			{
				if(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Undefined)
				{
					stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
					stringCompleteVs2 = string.Empty;
					stringScoreStatus = string.Empty;
					if(bShowWaitingForYourTurnText)
					{
						stringNotComplete = string.Empty;
					}
					else
					{
						stringNotComplete = Zenmetor.Localization.Strings.GetString("Play Ball!");
					}
				}
				else
				{
					// A tied game past the opening half uses the "The game is tied" templates.
					// These are then refined by the play count and by any runs in the last inning,
					// as in the untied branch.
					stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
					stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} did not score");
					stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {3} - {4}");
					stringNotComplete = Zenmetor.Localization.Strings.GetString("{5} of {6}");
					if (AppManager.Instance.ActiveGame.LastInningLog != null) {
						if(AppManager.Instance.ActiveGame.LastInningLog.Plays != null && AppManager.Instance.ActiveGame.LastInningLog.Plays.Count > 4) {
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} blew a scoring chance");
						}

						if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 0) {
							bScoredThisInning = true;
							colorText2 = (Color32)Color.yellow;
							colorText3 = (Color32)Color.yellow;
							iNumRunsScored = AppManager.Instance.ActiveGame.LastInningLog.RunsCount;
							if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 1) {
								stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
								stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} run!");
								stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {4} - {5}");
								stringNotComplete = Zenmetor.Localization.Strings.GetString("{6} of {7}");
							} else {
								stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
								stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} runs!");
								stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {4} - {5}");
								stringNotComplete = Zenmetor.Localization.Strings.GetString("{6} of {7}");
							}
						}
					}
				}
			}
			else
			{
				// A tied game in any other inning uses the same refinement as the tied non-opening
				// half above. Its placeholders are {3} and {4} for the scores when no runs were
				// scored, and {4} and {5} when they were.
				stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
				stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} did not score");
				stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {3} - {4}");
				stringNotComplete = Zenmetor.Localization.Strings.GetString("{5} of {6}");
				if(AppManager.Instance.ActiveGame.LastInningLog != null) {
					if(AppManager.Instance.ActiveGame.LastInningLog.Plays != null && AppManager.Instance.ActiveGame.LastInningLog.Plays.Count > 4) {
						stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} blew a scoring chance");
					}
					
					if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 0) {
						bScoredThisInning = true;
						colorText2 = (Color32)Color.yellow;
						colorText3 = (Color32)Color.yellow;
						iNumRunsScored = AppManager.Instance.ActiveGame.LastInningLog.RunsCount;
						if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 1) {
							stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} run!");
							stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {4} - {5}");
							stringNotComplete = Zenmetor.Localization.Strings.GetString("{6} of {7}");
						} else {
							stringCompleteVsPre = Zenmetor.Localization.Strings.GetString("{0} vs. {1}");
							stringCompleteVs2 = Zenmetor.Localization.Strings.GetString("{2} just scored {3} runs!");
							stringScoreStatus = Zenmetor.Localization.Strings.GetString("The game is tied, {4} - {5}");
							stringNotComplete = Zenmetor.Localization.Strings.GetString("{6} of {7}");
						}
					}
				}
			}
		}

		// The current inning number, passed through StringUtils.Ordinalize, fills the last
		// placeholder of the "of" template. The translated inning half fills the one before it.
		string stringInning = StringUtils.Ordinalize(AppManager.Instance.ActiveGame.Scoreboard.Inning);

		bool bError = false;
		bool bNasty = false;
		bool bPerf = false;
		bool bBlast = false;
		bool bRoughed = false;
		
		colorTextExtra = Color.white;
		textExtra = string.Empty;
		
		if (AppManager.Instance.ActiveGame.LastInningLog != null) {
			// The absolute gap between the two teams' incoming scores recorded in the inning log.
			// For example, 7 and 4 give 3, which is still under the 4-run limit for commentary.
			int iScoreDiffEndOfInning = AppManager.Instance.ActiveGame.LastInningLog.VisitingTeamIncomingScore - AppManager.Instance.ActiveGame.LastInningLog.HomeTeamIncomingScore;
			if (iScoreDiffEndOfInning < 0) {
				iScoreDiffEndOfInning = -iScoreDiffEndOfInning;
			}
			
			// Error and walk commentary only applies to a finished inning of an unfinished game
			// within three runs. An error flag needs unearned runs, or errors in a scoreless
			// inning. A walk flag needs at least two walks and either no runs or at least as many
			// walks as hits.
			if (!AppManager.Instance.ActiveGame.Complete && AppManager.Instance.ActiveGame.LastInningLog.InningIsComplete && iScoreDiffEndOfInning < 4) {
				if (AppManager.Instance.ActiveGame.LastInningLog.UnearnedRunsCount > 0 ||
					(AppManager.Instance.ActiveGame.LastInningLog.ErrorsCount > 0 && AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 0))
				{
					bError = true;
				} else if (AppManager.Instance.ActiveGame.LastInningLog.WalksCount > 1) {
					if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 0 || AppManager.Instance.ActiveGame.LastInningLog.WalksCount >= AppManager.Instance.ActiveGame.LastInningLog.HitsCount) {
						bNasty = true;
					}
				}
			}
			
			// Unless an error or walk note was chosen, the simulation supplies its own pitching
			// remark. It gets the completion flags and the score gap, and its result decides
			// whether the simple praise or criticism below is tried.
			if (!bError && !bNasty) {
				textExtra = GameplayManager.Instance.baseballSim.GetEndOfInningTextAboutOverallPitchingPerformance(AppManager.Instance.ActiveGame.Complete, AppManager.Instance.ActiveGame.LastInningLog.InningIsComplete, iScoreDiffEndOfInning);
			}
			
			// This is the fallback commentary when the simulation returned nothing. A scoreless
			// inning with exactly three strikeouts gets the strikeout line. Failing that, a
			// scoreless inning with no hits or walks after inning 2, with at least one strikeout
			// and a gap under 2, gets praise. More than two runs with hits plus walks at least
			// equal to runs is marked rough.
			if (!AppManager.Instance.ActiveGame.Complete && AppManager.Instance.ActiveGame.LastInningLog.InningIsComplete && textExtra == string.Empty && iScoreDiffEndOfInning < 4 && !bError && !bNasty) {
				if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount == 0) {
					if (AppManager.Instance.ActiveGame.LastInningLog.StrikeoutCount == 3) {
						bPerf = true;
					} else if (AppManager.Instance.ActiveGame.LastInningLog.HitsCount + AppManager.Instance.ActiveGame.LastInningLog.WalksCount == 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning > 2 && AppManager.Instance.ActiveGame.LastInningLog.StrikeoutCount > 0 && iScoreDiffEndOfInning < 2) {
						bBlast = true;
					}
				} else if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 2 && AppManager.Instance.ActiveGame.LastInningLog.HitsCount + AppManager.Instance.ActiveGame.LastInningLog.WalksCount >= AppManager.Instance.ActiveGame.LastInningLog.RunsCount) {
					bRoughed = true;
				}
			}
		}
		
		string stringBattingTeamName;
		
		// When the visiting team leads, the leader slot holds the visiting name and score. For
		// example, with 5 to 3 and no runs this inning, {3}={visiting name}, {4}=5, {5}=3, so
		// text3 reads "<visiting name> leads, 5 - 3".
		if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
			if (bScoredThisInning) {
				// bScoredThisInning implies LastInningLog was non-null, so its batting team name
				// can be read directly. The argument list gets RunsCount at {3}, matching the
				// scored templates.
				stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;

				text1 = string.Format(stringCompleteVsPre,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text2 = string.Format(stringCompleteVs2,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text3 = string.Format(stringScoreStatus,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text4 = string.Format(stringNotComplete,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
			} else {
				// In the not-scored order, the log may be null, so the batting team name falls
				// back to an empty string. The list has no RunsCount, so the leader name moves to
				// {3}.
				stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog != null ? AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName : string.Empty;
				
				text1 = string.Format(stringCompleteVsPre,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text2 = string.Format(stringCompleteVs2,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text3 = string.Format(stringScoreStatus,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text4 = string.Format(stringNotComplete,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
			}
		}else if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore) {
			// This mirrors the visiting-lead case with the home team's name and score in the
			// leader slot. The trailing visiting score comes after it, so "leads, X - Y" always
			// shows the higher score first.
			if (bScoredThisInning) {
				stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;
				
				text1 = string.Format(stringCompleteVsPre,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text2 = string.Format(stringCompleteVs2,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text3 = string.Format(stringScoreStatus,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text4 = string.Format(stringNotComplete,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
			} else {
				stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog != null ? AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName : string.Empty;
				
				text1 = string.Format(stringCompleteVsPre,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text2 = string.Format(stringCompleteVs2,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text3 = string.Format(stringScoreStatus,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				text4 = string.Format(stringNotComplete,
				                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      stringBattingTeamName,
				                      AppManager.Instance.ActiveGame.HomeTeam.Name,
				                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
				                      AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
				                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
			}
		} else {
			// For a tied score, the opening half formats only the matchup line. The other three
			// lines pass through unformatted because their templates there are empty or plain text
			// with no placeholders.
			if((AppManager.Instance.ActiveGame.Scoreboard.Inning == 1) ||
				(AppManager.Instance.ActiveGame.Scoreboard.Inning == 6 && AppManager.Instance.ActiveGame.ShortGameLength))
			{
				if(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Undefined)
				{
					text1 = string.Format(stringCompleteVsPre,
						AppManager.Instance.ActiveGame.VisitingTeam.Name,
						AppManager.Instance.ActiveGame.HomeTeam.Name);
					text2 = stringCompleteVs2;
					text3 = stringScoreStatus;
					text4 = stringNotComplete;
				}
				else
				{
					if (bScoredThisInning) {
						stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;
						
						// In the tied branches the arguments skip the leader name. With runs this
						// inning, slots {4} and {5} hold the home and then the visiting score,
						// which matches "The game is tied, {4} - {5}".
						text1 = string.Format(stringCompleteVsPre,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text2 = string.Format(stringCompleteVs2,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text3 = string.Format(stringScoreStatus,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text4 = string.Format(stringNotComplete,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					} else {
						stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;
						
						// Without runs this inning, the tied scores move down to {3} and {4} and
						// the inning to {5} of {6}, matching the templates chosen for this case.
						text1 = string.Format(stringCompleteVsPre,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text2 = string.Format(stringCompleteVs2,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text3 = string.Format(stringScoreStatus,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
						text4 = string.Format(stringNotComplete,
						                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
						                      AppManager.Instance.ActiveGame.HomeTeam.Name,
						                      stringBattingTeamName,
						                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
						                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					}
				}
			}
			else
			{
				if (bScoredThisInning) {
					stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;
					
					text1 = string.Format(stringCompleteVsPre,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text2 = string.Format(stringCompleteVs2,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text3 = string.Format(stringScoreStatus,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text4 = string.Format(stringNotComplete,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.LastInningLog.RunsCount,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				} else {
					stringBattingTeamName = AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName;
					
					text1 = string.Format(stringCompleteVsPre,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text2 = string.Format(stringCompleteVs2,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text3 = string.Format(stringScoreStatus,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
					text4 = string.Format(stringNotComplete,
					                      AppManager.Instance.ActiveGame.VisitingTeam.Name,
					                      AppManager.Instance.ActiveGame.HomeTeam.Name,
					                      stringBattingTeamName,
					                      AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
					                      Zenmetor.Localization.Strings.GetString(AppManager.Instance.ActiveGame.Scoreboard.InningHalf.ToString()), stringInning);
				}
			}
		}
		
		// The waiting message replaces text2 in yellow and resets text3 to white. The team shown
		// is the one whose UserID matches the next turn's user ID, and any other value falls back
		// to the home team. The error, walk and performance commentary is skipped, though
		// textExtra keeps whatever the simulation already supplied.
		if (bShowWaitingForYourTurnText)
		{
			string strNextTurnUserID = AppManager.Instance.ActiveGame.CalculateUserNextTurnID();
			string strNextTurnTeamName;
			
			if(AppManager.Instance.ActiveGame.VisitingTeam.UserID == strNextTurnUserID)
			{
				strNextTurnTeamName = AppManager.Instance.ActiveGame.VisitingTeam.Name;
			}
			else
			{
				strNextTurnTeamName = AppManager.Instance.ActiveGame.HomeTeam.Name;
			}
			
			text2 = string.Format(Zenmetor.Localization.Strings.GetString("Waiting for {0} to play"), strNextTurnTeamName);
			colorText2 = (Color32)Color.yellow;
			colorText3 = (Color32)Color.white;
		}
		else if (bError) {
			// The error commentary depends on runs and error count. With runs, more than one error
			// blames the errors. A single error that accounts for every run is called key when
			// more than one run scored. In a scoreless inning the pitching team is said to have
			// survived the errors.
			if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 0) {
				if (AppManager.Instance.ActiveGame.LastInningLog.ErrorsCount > 1) {
					textExtra = string.Format(
						Zenmetor.Localization.Strings.GetString("{0} Errors hurt {1} that inning"),
						AppManager.Instance.ActiveGame.LastInningLog.ErrorsCount,
						AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName);
				} else {
					if (AppManager.Instance.ActiveGame.LastInningLog.UnearnedRunsCount == AppManager.Instance.ActiveGame.LastInningLog.RunsCount) {
						if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 1) {
							textExtra = string.Format(
								Zenmetor.Localization.Strings.GetString("{0} made a key error helping {1} score"),
								AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
								AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName);
						} else {
							textExtra = string.Format(
								Zenmetor.Localization.Strings.GetString("{0} had an error helping {1} score"),
								AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
								AppManager.Instance.ActiveGame.LastInningLog.BattingTeamName);
						}
					} else {		
						textExtra = string.Format(
							Zenmetor.Localization.Strings.GetString("An Error hurt {0} that inning"),
							AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName);
					}
				}
			} else {
				if (AppManager.Instance.ActiveGame.LastInningLog.ErrorsCount > 1) {
					textExtra = string.Format(
						Zenmetor.Localization.Strings.GetString("{0} survived {1} Errors that inning"),
						AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
						AppManager.Instance.ActiveGame.LastInningLog.ErrorsCount);
				} else {
					textExtra = string.Format(
						Zenmetor.Localization.Strings.GetString("{0} survived an Error that inning"),
						AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName);
				}
			}
		} else if (bNasty) {
			// Walk commentary: with runs, more than four walks uses the "lots of walks" wording
			// and otherwise the walk count is named. A scoreless inning uses the "survived"
			// wording with the team, count and pitcher as arguments.
			if (AppManager.Instance.ActiveGame.LastInningLog.RunsCount > 0) {
				if (AppManager.Instance.ActiveGame.LastInningLog.WalksCount > 4) {
					textExtra = string.Format(
						Zenmetor.Localization.Strings.GetString("Lots of walks hurt {0} Pitcher {1}"),
						AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
						AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
				} else {
					textExtra = string.Format(
						Zenmetor.Localization.Strings.GetString("{0} Walks hurt {1} Pitcher {2}"),
						AppManager.Instance.ActiveGame.LastInningLog.WalksCount,
						AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
						AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
				}
			}else {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("{0} survived {1} {2} Walks"),
					AppManager.Instance.ActiveGame.LastInningLog.PitchingTeamName,
					AppManager.Instance.ActiveGame.LastInningLog.WalksCount,
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName
					);
			}
		} else if(bPerf) {
			if(AppManager.Instance.ActiveGame.LastInningLog.StrikeoutCount == 3) {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("Pitcher {0} struck out the side!"),
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
			}
		} else if(bBlast) {
			// Praise and criticism each choose one of two phrasings at random with equal odds, so
			// the same inning can read differently each time the status is rebuilt.
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f) {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("Pitcher {0} had a good inning"),
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
			} else {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("{0} pitched well that inning"),
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
			}
		} else if(bRoughed) {
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f) {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("Pitcher {0} struggled that inning"),
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
			} else {
				textExtra = string.Format(
					Zenmetor.Localization.Strings.GetString("Pitcher {0} got roughed up that inning"),
					AppManager.Instance.ActiveGame.LastInningLog.PitcherName);
			}
		}
	}
	
	/// <summary>
	/// Reuses the start-of-inning object referenced by the field instead of instantiating a copy.
	/// It fills it with status text built without the waiting message and then activates it.
	/// </summary>
	public void ShowStartOfInningPopup(Action onDismiss) {

		DialogStartOfInning dialog = dialogStartOfInningPrefab.GetComponent<DialogStartOfInning>();
		if (dialog != null) {
			string text1;
			string text2;
			string text3;
			string text4;
			string textExtra;
			Color32 colorText1;
			Color32 colorText2;
			Color32 colorText3;
			Color32 colorText4;
			Color32 colorTextExtra;
			
			GetGameStatusString(out text1, out text2, out text3, out text4, out textExtra,
				out colorText1, out colorText2, out colorText3, out colorText4, out colorTextExtra, false);
			
			dialog.Setup(text1, text2, text3, text4, textExtra, colorText1, colorText2, colorText3, colorText4, colorTextExtra,
				onDismiss);
			
			dialogStartOfInningPrefab.SetActive(true);
		}
	}
	
	/// <summary>
	/// Creates the chat dialog with a local z offset of -10, unlike the other popups. The dialog
	/// gets the active game before being shown, and only the caller's onDismiss is attached to
	/// closing.
	/// </summary>
	public void ShowChatDialog(Action onDismiss) {
		
		GameObject go = (GameObject)Instantiate(dialogChat);
		go.transform.parent = popupsRoot;
		Vector3 vTemp = Vector3.zero;
		vTemp.z -= 10f;
		go.transform.localPosition = vTemp;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogChat dialog = go.GetComponent<DialogChat>();
		if (dialog != null) {
			dialog.Initialize(AppManager.Instance.ActiveGame);
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Reuses the not-your-turn object in place. It combines the game status text with the
	/// end-of-inning currency award, award text and achievement count read from GameplayManager at
	/// the time of the call.
	/// </summary>
	public void ShowNotYourTurnPopup(Action onDismiss, bool bShowWaitingInsteadOfInningLogText) {
		DialogNotYourTurn dialog = dialogNotYourTurnPrefab.GetComponent<DialogNotYourTurn>();
		if (dialog != null) {
			string text1;
			string text2;
			string text3;
			string text4;
			string textExtra;
			Color32 colorText1;
			Color32 colorText2;
			Color32 colorText3;
			Color32 colorText4;
			Color32 colorTextExtra;

			// These three values are read before the dialog is configured, so the popup shows
			// whatever GameplayManager holds at the moment of the call.
			int iBallReturnChipAward = GameplayManager.Instance.iEndOfInningSoftCurrencyEarned;
			string strEndOfInningAward = GameplayManager.Instance.strEndOfInningAwardAchieved;
			int iAchievementCount = GameplayManager.Instance.iAchievementCount;
			
			GetGameStatusString(out text1, out text2, out text3, out text4, out textExtra,
				out colorText1, out colorText2, out colorText3, out colorText4, out colorTextExtra, bShowWaitingInsteadOfInningLogText);
			
			dialog.Setup(text1, text2, text3, text4, textExtra, iBallReturnChipAward, strEndOfInningAward, iAchievementCount,
				colorText1, colorText2, colorText3, colorText4, colorTextExtra, onDismiss);
			
			dialogNotYourTurnPrefab.SetActive(true);
		}
	}

	/// <summary>
	/// The dialog receives the mode and callback with a third argument of true. No time-scale
	/// handler is attached.
	/// </summary>
	public void ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode mode, Action<bool> callback) {
		GameObject go = (GameObject)Instantiate(purchaseCurrencyDialogPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPurchaseCurrency dialog = go.GetComponent<DialogPurchaseCurrency>();
		if(dialog != null) {
			dialog.Setup(mode, callback, true);
			dialog.Show();
		}
	}
			
	/// <summary>
	/// Fills the end-of-inning dialog with both teams' scores, hits and errors and the inning
	/// label. Only the caller's onDismiss is attached to closing.
	/// </summary>
	public void ShowEndOfInningPopup(string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors, string _HTeamName, int _HTeamScore, int _HTeamHits, int _HTeamErrors, string _InningStr, Action onDismiss) {

		GameObject go = (GameObject)Instantiate(dialogEndOfInningPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogEndOfInning dialog = go.GetComponent<DialogEndOfInning>();
		if(dialog != null) {
			dialog.SetText(_VTeamName, _VTeamScore, _VTeamHits, _VTeamErrors, _HTeamName, _HTeamScore, _HTeamHits, _HTeamErrors, _InningStr);
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Looks up both teams' current pitchers and the user's SP1 roster pitcher. The user's team is
	/// passed first in every case: the user counts as visiting only when the user ID matches the
	/// visiting team's UserID, and is treated as home otherwise.
	/// </summary>
	public void ShowFirstTurnPopup(bool bOwnsAnIceWrap, Action onUseWrap, Action onDone) {

		GameObject go = (GameObject)Instantiate(dialogFirstTurnPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogFirstTurn dialog = go.GetComponent<DialogFirstTurn>();
		if(dialog != null) {
			
			PlayerData playerDataPitcherVisiting = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
			PlayerData playerDataPitcherHome = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
			PlayerData playerDataUserStartingPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.RosterData.GetID(ERosterPositionType.SP1));
			
			bool bUserIsVisitingTeam = AppManager.Instance.StorageManager.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID;
			if (bUserIsVisitingTeam) {
				dialog.Setup(AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeam, 
					AppManager.Instance.ActiveGame.VisitingTeam.Name, playerDataPitcherVisiting, 
					AppManager.Instance.ActiveGame.HomeTeam.Name, playerDataPitcherHome, 
					playerDataUserStartingPitcher,
					Zenmetor.Localization.Strings.GetString("Pitching Matchup"),
					Zenmetor.Localization.Strings.GetString("Use an Ice Wrap to start your Ace instead?"),
					Zenmetor.Localization.Strings.GetString("Use Ice Wrap"),
					Zenmetor.Localization.Strings.GetString("Done"),
					onUseWrap, onDone);
			} else {
				dialog.Setup(AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeam, 
					AppManager.Instance.ActiveGame.HomeTeam.Name, playerDataPitcherHome,
					AppManager.Instance.ActiveGame.VisitingTeam.Name, playerDataPitcherVisiting,
					playerDataUserStartingPitcher,
					Zenmetor.Localization.Strings.GetString("Pitching Matchup"),
					Zenmetor.Localization.Strings.GetString("Use an Ice Wrap to start your Ace instead?"),
					Zenmetor.Localization.Strings.GetString("Use Ice Wrap"),
					Zenmetor.Localization.Strings.GetString("Done"),
					onUseWrap, onDone);
			}
		
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Orders the teams and uniforms so that the user's side comes first, using the same
	/// visiting-team ID test as ShowFirstTurnPopup, and forwards the rank difference.
	/// </summary>
	public void ShowHandicapChoicePopup(int iDeltaRanks, Action onHandicapYes, Action onHandicapNo) {

		GameObject go = (GameObject)Instantiate(dialogHandicapChoicePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogHandicapChoice dialog = go.GetComponent<DialogHandicapChoice>();
		if(dialog != null) {
			
			bool bUserIsVisitingTeam = AppManager.Instance.StorageManager.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID;
			if (bUserIsVisitingTeam) {
				dialog.Setup(AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeamUniform, AppManager.Instance.ActiveGame.HomeTeamUniform,
					iDeltaRanks, onHandicapYes, onHandicapNo);
			} else {
				dialog.Setup(AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeamUniform, AppManager.Instance.ActiveGame.VisitingTeamUniform,
					iDeltaRanks, onHandicapYes, onHandicapNo);
			}
			
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Each team's featured batter is the player at batting-order index 2, the third slot. This
	/// requires every batting order to have at least three entries.
	/// </summary>
	public void ShowMatchupPopup(Action onDone, bool bShowFranchisePlayersPreGame = false) {
		
		GameObject go = (GameObject)Instantiate(dialogMatchupPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogMatchUp dialog = go.GetComponent<DialogMatchUp>();
		if(dialog != null) {
			
			PlayerData playerDataVisitingTeamCleanupBatter;
			PlayerData playerDataHomeTeamCleanupBatter;
			
			bool bUserIsVisitingTeam = AppManager.Instance.StorageManager.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID;
			playerDataVisitingTeamCleanupBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[2]);
			playerDataHomeTeamCleanupBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[2]);
			
			bool bVisitingTeamBatterIsFranchisePlayer = false;
			bool bHomeTeamBatterIsFranchisePlayer = false;

			// In pre-game mode, the first franchise roster player with games left replaces the
			// featured batter on the user's side and is flagged. When the user is home, the
			// visiting flag still comes from that team's in-game franchise list. When the user is
			// visiting, the home flag stays false.
			if (bShowFranchisePlayersPreGame)
			{
				FranchiseRosterPlayer franchiseBatter = null;
				if (AppManager.Instance.StorageManager.UserData.FranchiseRosterData != null)
				{
					foreach(FranchiseRosterPlayer player in AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players)
					{
						if (player.GamesLeft > 0)
						{
							franchiseBatter = player;
							break;
						}
					}
				}

				if(bUserIsVisitingTeam)
				{
					if (franchiseBatter != null)
					{
						playerDataVisitingTeamCleanupBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(franchiseBatter.ID);
						bVisitingTeamBatterIsFranchisePlayer = true;
					}
				} else {
					if (franchiseBatter != null)
					{
						playerDataHomeTeamCleanupBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(franchiseBatter.ID);
						bHomeTeamBatterIsFranchisePlayer = true;
					}

					if (AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null && AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame.Contains(playerDataVisitingTeamCleanupBatter.ID)) {
						bVisitingTeamBatterIsFranchisePlayer = true;
					}
				}
			}
			else
			{
				// Outside pre-game mode, each team's flag is set when its featured batter's ID
				// appears in that team's list of franchise players in the game. A null list leaves
				// the flag false.
				if(AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null) {
					if(AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame.Contains(playerDataVisitingTeamCleanupBatter.ID)) {
						bVisitingTeamBatterIsFranchisePlayer = true;
					}
				}
				
				if(AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame != null) {
					if(AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame.Contains(playerDataHomeTeamCleanupBatter.ID)) {
						bHomeTeamBatterIsFranchisePlayer = true;
					}
				}
			}
			
			// As in the other matchup dialogs, the user's team name, batter, uniform and franchise
			// flag come first.
			if (bUserIsVisitingTeam) {
				dialog.Setup(AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeam, 
					AppManager.Instance.ActiveGame.VisitingTeam.Name, playerDataVisitingTeamCleanupBatter, AppManager.Instance.ActiveGame.VisitingTeamUniform, bVisitingTeamBatterIsFranchisePlayer,
					AppManager.Instance.ActiveGame.HomeTeam.Name, playerDataHomeTeamCleanupBatter, AppManager.Instance.ActiveGame.HomeTeamUniform, bHomeTeamBatterIsFranchisePlayer,
					onDone);
			} else {
				dialog.Setup(AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeam,
					AppManager.Instance.ActiveGame.HomeTeam.Name, playerDataHomeTeamCleanupBatter, AppManager.Instance.ActiveGame.HomeTeamUniform, bHomeTeamBatterIsFranchisePlayer,
					AppManager.Instance.ActiveGame.VisitingTeam.Name, playerDataVisitingTeamCleanupBatter, AppManager.Instance.ActiveGame.VisitingTeamUniform, bVisitingTeamBatterIsFranchisePlayer,
					onDone);
			}
			
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Passes through which game lengths may be picked and the action for each choice.
	/// </summary>
	public void ShowChooseGameLengthPopup(bool bAllowShort, bool bAllowFull, Action onShortChosen, Action onFullChosen) {
		
		GameObject go = (GameObject)Instantiate(dialogChooseGameLengthPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogChooseGameLength dialog = go.GetComponent<DialogChooseGameLength>();
		if(dialog != null) {
			
			dialog.Setup(bAllowShort, bAllowFull, onShortChosen, onFullChosen);
			dialog.Show();
		}
	}

	/// <summary>
	/// Forwards the titles and up to four prize texts with their reward types unchanged.
	/// </summary>
	public void ShowPostLevelUpPrizePopup(string overallTitle,
		string status1Str,
	    string prizesTitle,
	    string prize1Text,
	    RewardType reward1,
	    string prize2Text,
	    RewardType reward2,
	    string prize3Text,
	    RewardType reward3,
	    string prize4Text,
	    RewardType reward4,
	    Action onDone)
	{
		GameObject go = (GameObject)Instantiate(dialogPostLevelUpPrizePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPostLevelUpPrize dialog = go.GetComponent<DialogPostLevelUpPrize>();
		if (dialog != null) {
			dialog.Setup(
				overallTitle,
				status1Str,
				prizesTitle,
				prize1Text,
				reward1,
				prize2Text,
				reward2,
				prize3Text,
				reward3,
				prize4Text,
				reward4,
				onDone);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Forwards the titles, one flag for each prize kind and three status lines unchanged. No
	/// time-scale handler is attached.
	/// </summary>
	public void ShowPostGamePrizePopup(string overallTitle,
	                                   string prizeTitle,
	                                   string prizeText,
	                                   bool bPrizeHardCurrency,
	                                   bool bPrizeSoftCurrency,
	                                   bool bBonusGame,
	                                   bool bIceWrap,
	                                   bool bEnergyBar,
	                                   bool bFranchisePlayerCoin,
	                                   bool bNumberOnePick,
	                                   bool bFirstRoundPick,
	                                   bool bSecondRoundPick,
	                                   bool bLateRoundPick,
	                                   string status1Str,
	                                   string status2Str,
	                                   string status3Str,
	                                   Action onDone) {

		GameObject go = (GameObject)Instantiate(dialogPostGamePrizePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPostGamePrize dialog = go.GetComponent<DialogPostGamePrize>();
		if(dialog != null) {
			dialog.Setup(overallTitle,
				prizeTitle,
				prizeText,
				bPrizeHardCurrency,
				bPrizeSoftCurrency,
				bBonusGame,
				bIceWrap,
				bEnergyBar,
				bFranchisePlayerCoin,
				bNumberOnePick,
				bFirstRoundPick,
				bSecondRoundPick,
				bLateRoundPick,
				status1Str,
				status2Str,
				status3Str,
				onDone);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Fills the end-of-game dialog with the win flag and both teams' totals. Only the caller's
	/// onDismiss is attached to closing.
	/// </summary>
	public void ShowEndOfGamePopup(bool _bUserWonGame, string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors, string _HTeamName, int _HTeamScore, int _HTeamHits, int _HTeamErrors, Action onDismiss) {

		GameObject go = (GameObject)Instantiate(dialogEndOfGamePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogEndOfGame dialog = go.GetComponent<DialogEndOfGame>();
		if(dialog != null) {
			dialog.SetText(_bUserWonGame, _VTeamName, _VTeamScore, _VTeamHits, _VTeamErrors, _HTeamName, _HTeamScore, _HTeamHits, _HTeamErrors);
			if(onDismiss != null) {
				dialog.OnClose += onDismiss;
			}
			dialog.Show();
		}
	}
	
	public void Show2ChoicesPopup(string text, string choice1, string choice2, Action choice1action, Action choice2action) {
		// Game time stops while the choice is open. OnPopupDismiss, set as the only initial
		// OnClose handler, sets the time scale back to 1, not to any earlier value.
		Time.timeScale = 0;
		
		GameObject go = (GameObject)Instantiate(dialog2ChoicesPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		Dialog2Choices dialog = go.GetComponent<Dialog2Choices>();
		if(dialog != null) {
			dialog.Setup(text, choice1, choice2, choice1action, choice2action);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}

	/// <summary>
	/// Stops game time and restores it through OnPopupDismiss on close. After Show, it searches the
	/// dialog's direct children only, and the first child named "Label" gets its localized text ID
	/// set to a fixed key.
	/// </summary>
	public void ShowRateGameDialog(Action rateAction,
				Action laterAction, Action neverAskAction)
	{
		Time.timeScale = 0f;
		GameObject go = (GameObject)Instantiate(dialogRateGamePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogRateGame dialog = go.GetComponent<DialogRateGame>();
		if (dialog != null)
		{
			dialog.Set(rateAction, laterAction, neverAskAction);
			dialog.OnClose = OnPopupDismiss;
			
			dialog.Show();
			// Only one level of children is checked, so a label nested deeper is not found, and
			// the loop stops at the first match.
			for (int j = 0; j < go.transform.childCount; j++)
			{
				if (go.transform.GetChild(j).name == "Label")
				{
					ADebug.Log("DEV --> found the label");
					go.transform.GetChild(j).gameObject.GetComponent<UILabel>().localizedText.Id = "Love Tap Sports? Rate the game!";
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Same as the two-choice popup with a third option. Time stops on open and is set to 1 on
	/// close.
	/// </summary>
	public void Show3ChoicesPopup(string text, string choice1, string choice2, string choice3, Action choice1action, Action choice2action, Action choice3action) {
		Time.timeScale = 0;
		
		GameObject go = (GameObject)Instantiate(dialog3ChoicesPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		Dialog3Choices dialog = go.GetComponent<Dialog3Choices>();
		if(dialog != null) {
			dialog.Setup(text, choice1, choice2, choice3, choice1action, choice2action, choice3action);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Does not change the time scale on opening. Closing still runs OnPopupDismiss, which forces
	/// the scale to 1.
	/// </summary>
	public void ShowRematchInGamePopup(string text, string choice1, string choice2, Action choice1action, Action choice2action) {
		
		GameObject go = (GameObject)Instantiate(dialogRematchInGamePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogRematchInGame dialog = go.GetComponent<DialogRematchInGame>();
		if(dialog != null) {
			dialog.Setup(text, choice1, choice2, choice1action, choice2action);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Pauses game time while the player decides whether the runner tries for an extra base.
	/// Closing sets the scale back to 1.
	/// </summary>
	public void ShowRunnerExtraBaseChoicesPopup(string text1, string text2, string text3, string choice1, string choice2, Action choice1action, Action choice2action) {
		Time.timeScale = 0;
		
		GameObject go = (GameObject)Instantiate(dialogRunnerTryForExtraBasePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogRunnerTryForExtraBase dialog = go.GetComponent<DialogRunnerTryForExtraBase>();
		if(dialog != null) {
			dialog.Setup(text1, text2, text3, choice1, choice2, choice1action, choice2action);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}
		
	/// <summary>
	/// Passes a fixed 0, false, false before the energy bar and ice wrap flags, and null as the
	/// last argument, so only the price, currency type and item flags vary by caller. Closing
	/// forces the time scale to 1.
	/// </summary>
	public void ShowDoYouWantToBuyInGameFlowPopup(string text, int price, bool bHardCurrency, bool bEnergyBar, bool bIceWrap, Action buyChoiceAction, Action cancelChoiceAction) {
		
		GameObject go = (GameObject)Instantiate(dialogBuyInGameFlowPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogBuyInGameFlow dialog = go.GetComponent<DialogBuyInGameFlow>();
		if(dialog != null) {
			dialog.Setup(text, price, bHardCurrency, 0, false, false, bEnergyBar, bIceWrap, buyChoiceAction, cancelChoiceAction, null);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Forwards the texts, price, currency type and both actions to the restart dialog. Closing
	/// forces the time scale to 1.
	/// </summary>
	public void ShowDoYouWantToRestartATournamentGame(string titleText, string promptText, string declineText, int price, bool bHardCurrency, Action restartTournamentGameAction, Action dontRestartGameAction) {
		
		GameObject go = (GameObject)Instantiate(dialogTournamentRestartInGamePrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogTournamentRestartInGame dialog = go.GetComponent<DialogTournamentRestartInGame>();
		if(dialog != null) {
			dialog.Setup(titleText, promptText, declineText, price, bHardCurrency, restartTournamentGameAction, dontRestartGameAction);
			dialog.OnClose = OnPopupDismiss;
			dialog.Show();
		}
	}
	
	/// <summary>
	/// The dialog gets the pitcher, team, prompt, a localized "Use Energy Bar" label and three
	/// actions. No time-scale handler is attached.
	/// </summary>
	public void ShowChangePitcherPopup(PlayerData playerDataPitcher, TeamData teamData, string text, bool bOwnsAnEnergyBar, Action action1, Action action2, Action action3) {
		
		GameObject go = (GameObject)Instantiate(dialogChangePitcher);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogChangePitcher dialog = go.GetComponent<DialogChangePitcher>();
		if(dialog != null) {
			dialog.Setup(playerDataPitcher, teamData, text, Zenmetor.Localization.Strings.GetString("Use Energy Bar"), action1, action2, action3);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Shows the current pitcher with two substitutes. Each substitute has its own select action,
	/// plus one for keeping the current pitcher.
	/// </summary>
	public void ShowChangePitcherSelectionPopup(PlayerData player, TeamData teamData, string playerStatus, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing) {
		
		GameObject go = (GameObject)Instantiate(dialogChangePitcherSelection);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogChangePitcherSelection dialog = go.GetComponent<DialogChangePitcherSelection>();
		if(dialog != null) {
			dialog.Setup(player, teamData, playerStatus, sub1, sub2, select1, select2, keepGoing);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Same layout as the pitcher selection, with bHitting passed through to the dialog.
	/// </summary>
	public void ShowChangePinchHitterSelectionPopup(PlayerData player, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing, bool bHitting) {
		
		GameObject go = (GameObject)Instantiate(dialogChangePinchHitterSelection);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogChangePinchHitterSelection dialog = go.GetComponent<DialogChangePinchHitterSelection>();
		if(dialog != null) {
			dialog.Setup(player, sub1, sub2, select1, select2, keepGoing, bHitting);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// Opens the batter card with the player, batting slot and roster position. okAction is the
	/// dialog's only callback.
	/// </summary>
	public void ShowBatterInfoDialog(PlayerData player, int battingOrderSlot, ERosterPositionType rosterPosition, Action okAction) {
		
		GameObject go = (GameObject)Instantiate(dialogBatterInfoPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogBatter dialog = go.GetComponent<DialogBatter>();
		if(dialog != null) {
			dialog.Setup(player, battingOrderSlot, rosterPosition, okAction);
			dialog.Show();
		}
	}
	
	/// <summary>
	/// The centered batter card additionally takes this game's and all-time stats, the opposing
	/// pitcher's handedness, whether to show a matchup message, and the franchise flag.
	/// </summary>
	public void ShowBatterInfoDialogCentered(PlayerData player, int battingOrderSlot, ERosterPositionType rosterPosition,
			DictionaryOfStats playerStatDataThisGame,
			DictionaryOfStats playerStatDataAllTime,
			bool bOpposingPitcherIsLefty,
			bool bNeedMatchupMessage,
			PlayerData pitcherData,
			bool bFranchisePlayer,
			Action okAction) {
		
		GameObject go = (GameObject)Instantiate(dialogBatterInfoPrefabCentered);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogBatterCentered dialog = go.GetComponent<DialogBatterCentered>();
		if(dialog != null) {
			dialog.Setup(
				player, 
				battingOrderSlot, 
				rosterPosition,
				playerStatDataThisGame,
				playerStatDataAllTime,
				bOpposingPitcherIsLefty,
				bNeedMatchupMessage,
				pitcherData,
				bFranchisePlayer,
				okAction);
			dialog.Show();
		}
	}

	/// <summary>
	/// Opens the pitcher card with okAction as the dialog's only callback. The centered variant
	/// below takes the same arguments.
	/// </summary>
	public void ShowPitcherInfoDialog(PlayerData player, TeamData teamData, Action okAction) {
		
		GameObject go = (GameObject)Instantiate(dialogPitcherInfoPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPitcher dialog = go.GetComponent<DialogPitcher>();
		if(dialog != null) {
			dialog.Setup(player, teamData, okAction);
			dialog.Show();
		}
	}
	
	public void ShowPitcherInfoDialogCentered(PlayerData player, TeamData teamData, Action okAction) {
		
		GameObject go = (GameObject)Instantiate(dialogPitcherInfoPrefabCentered);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogPitcherCentered dialog = go.GetComponent<DialogPitcherCentered>();
		if(dialog != null) {
			dialog.Setup(player, teamData, okAction);
			dialog.Show();
		}
	}

	/// <summary>
	/// The penalty flag tells the dialog whether resigning counts against the user. The yes and no
	/// actions pass through unchanged.
	/// </summary>
	public void ShowResignGameConfirmation(Action YesAction, Action NoAction, bool bWillUserGetPenaltyByResigning) {
		GameObject go = (GameObject)Instantiate(dialogResignationConfirmationPrefab);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogResignationConfirmation dialog = go.GetComponent<DialogResignationConfirmation>();
		if(dialog != null) {
			dialog.Setup(YesAction, NoAction, bWillUserGetPenaltyByResigning);
			dialog.Show();
		}
	}

	/// <summary>
	/// Records the resignation, updates stats when an outcome was recorded, then updates
	/// tournament, league or progression data by match type. The active game is saved last with
	/// resignCallback. For tournaments and leagues with a pending update, that final save runs only
	/// after their own asynchronous save succeeds.
	/// </summary>
	public void ResignFromActiveGame(Action<bool> resignCallback)
	{
		// Only when the resignation recorded a match outcome are end-of-game stats recalculated,
		// saved and checked for achievements.
		bool bOutcomeMatchWasRecorded = AppManager.Instance.GameManager.MarkActiveGameAsResigned();
		if (bOutcomeMatchWasRecorded)
		{
			//need to recalculate stats, since we skipped some games without awarding stats (due to resignation)
			GameplayManager.Instance.baseballSim.UpdateEndOfGamePlayerStats();
			AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(AppManager.Instance.ActiveGame);
			AppManager.Instance.StorageManager.SaveUserStatsData();
			
			GameplayManager.Instance.UpdateUserAchievementsAsAppropriate(true);
		}
		
		bool bUpdateMade = false;
		
		// Exactly one of the three updates runs, chosen by match type. Its boolean result decides
		// whether anything besides the active game must be saved.
		if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
		{
			bUpdateMade = AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser(AppManager.Instance.ActiveGame);
		}
		else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
		{
			bUpdateMade = AppManager.Instance.GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(AppManager.Instance.ActiveGame, true);
		}
		else
		{
			bUpdateMade = AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(AppManager.Instance.ActiveGame);
		}
		
		if (bUpdateMade)
		{
			// The early returns hand control to the save callbacks, which call SaveActiveGame with
			// the stored callback. Falling through here would save the active game twice.
			if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
			{
				_resignCallbackForTourneyOrLeague = resignCallback;
				SaveBracketTournamentData();
				return;
			}
			else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
			{
				_resignCallbackForTourneyOrLeague = resignCallback;
				SaveLeagueInfoForLeagueDataForLocalUser(AppManager.Instance.ActiveGame.LeagueID);
				return;
			}
			else
			{
				// Progression data is saved with a null callback and is followed immediately by
				// the active-game save, without waiting for it to finish.
				AppManager.Instance.StorageManager.SaveUserProgressionData(null);
			}
		}
		AppManager.Instance.StorageManager.SaveActiveGame(resignCallback);
	}

	/// <summary>
	/// Public so that the retry popup can call it again. Its completion handler continues the
	/// resign chain.
	/// </summary>
	public void SaveBracketTournamentData()
	{
		AppManager.Instance.StorageManager.SaveUserAttribute<BracketTournamentData>(AppManager.Instance.StorageManager.UserData.BracketTournamentData, BracketTourneyDataSavedBeforeResign);
	}

	/// <summary>
	/// On success the active game is saved with the callback stored by ResignFromActiveGame. On
	/// failure the retry popup runs the bracket save again, and the stored callback stays in place
	/// until one attempt succeeds.
	/// </summary>
	public void BracketTourneyDataSavedBeforeResign(bool success)
	{
		if(success)
		{
			AppManager.Instance.StorageManager.SaveActiveGame(_resignCallbackForTourneyOrLeague);
		}
		else
		{
			NetworkPopupsManager.Instance.ShowNetworkRetry(()=>{SaveBracketTournamentData();});
		}
	}
	
	/// <summary>
	/// Shows network progress, then saves the league entry for the given ID. A null ID falls back
	/// to the last stored one, which lets the retry lambda call this with no argument. A league
	/// missing from the user's list is handled as a failed save.
	/// </summary>
	public void SaveLeagueInfoForLeagueDataForLocalUser(string LeagueID = null)
	{
		Instance.ShowNetworkProgress();
		if (LeagueID == null)
		{
			LeagueID = this._leagueID;
		}
		this._leagueID = LeagueID;
		this._leagueDataToSave = AppManager.Instance.StorageManager.UserData.LeagueList.Get(LeagueID);
		if(this._leagueDataToSave != null)
		{
			AppManager.Instance.StorageManager.UpdateLeagueUserData(this._leagueDataToSave, UserLeagueSaveCompleteBeforeResign);
		}
		else
		{
			UserLeagueSaveCompleteBeforeResign(false);
		}
	}

	/// <summary>
	/// On success the active game is saved with the stored resign callback. On failure progress is
	/// hidden and a retry popup repeats the league save for the stored league ID.
	/// </summary>
	public void UserLeagueSaveCompleteBeforeResign(bool bSuccess)
	{
		if(bSuccess)
		{
			AppManager.Instance.StorageManager.SaveActiveGame(_resignCallbackForTourneyOrLeague);
		}
		else
		{
			Instance.HideNetworkProgress();
			NetworkPopupsManager.Instance.ShowNetworkRetry(()=>{SaveLeagueInfoForLeagueDataForLocalUser();});
		}
	}

	/// <summary>
	/// Forwards the batter, runner and rating details, the titles and actions for each option, and
	/// the four visibility flags to the strategy dialog in the same order.
	/// </summary>
	public void ShowChooseStrategyDialog(PlayerData batterData, string batterName, int iBattingOrderSlot, int iBatterHitRating, int iBatterPowerRating, int iBatterSpeedRating,
			bool bShowBatterBuntInformation, int iBatterBuntRating,
			string runnerHeaderText, bool bShowRunnerInformation, string runnerName, int iRunnerSpeedRating,
			bool bFranchisePlayer,
			string hitAwayTitle, Action HitAwayAction,
			string stealTitle, Action StealAction,
			string buntTitle, Action BuntAction,
			string pinchHitTitle, Action PinchHitAction,
			Action PinchRunAction,
			bool showSteal, bool showBunt, bool showPinchHit, bool showPinchRun	)
	{
		GameObject go = (GameObject)Instantiate(dialogBatterChoices);
		go.transform.parent = popupsRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		DialogBatterChoices dialog = go.GetComponent<DialogBatterChoices>();
		if(dialog != null) {
			dialog.Setup(
				batterData,
				batterName,
				iBattingOrderSlot,
				iBatterHitRating,
				iBatterPowerRating,
				iBatterSpeedRating,
				bShowBatterBuntInformation,
				iBatterBuntRating,
				runnerHeaderText,
				bShowRunnerInformation,
				runnerName,
				iRunnerSpeedRating,
				bFranchisePlayer,
				hitAwayTitle, HitAwayAction,
				stealTitle, StealAction,
				buntTitle, BuntAction,
				pinchHitTitle, PinchHitAction,
				PinchRunAction,
				showSteal, showBunt, showPinchHit, showPinchRun
			);
			dialog.Show();
		}
	}

	/// <summary>
	/// Sets the time scale to exactly 1 and does not restore a saved value. Any dialog using this
	/// handler resumes normal speed on close, whatever the scale was before it opened.
	/// </summary>
	private void OnPopupDismiss() {
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Creates a log line under logRoot that removes itself. When its bring-in finishes it is
	/// dismissed at once, and when the dismiss finishes it is destroyed. The caller's callback was
	/// added last, so it runs after Destroy is requested, and Unity destroys the object only at the
	/// end of the frame.
	/// </summary>
	public void ShowText(string text, Action<ControlStateController> onDismiss) {
		GameObject go = (GameObject)Instantiate(logEntryPrefab);
		go.transform.parent = logRoot;
		ControlStateController controller = go.GetComponent<ControlStateController>();
			
		if(controller != null) {
			controller.OnBringInComplete += LogEntryBringInComplete;
			controller.OnDismissComplete += LogEntryDismissComplete;
			if(onDismiss != null) {
				controller.OnDismissComplete += onDismiss;
			}
			controller.BringIn();
		}

		// The text is set after BringIn has started, which works as long as the animation does not
		// need the label content on its first frame.
		LogEntry logent = go.GetComponent<LogEntry>();
		if (logent != null) {
			logent.Setup(text, null);
		}
	}
	
	private void LogEntryBringInComplete(ControlStateController entryController) {
		entryController.Dismiss();
	}
	
	private void LogEntryDismissComplete(ControlStateController entryController) {
		Destroy(entryController.gameObject);
	}
	
	/// <summary>
	/// Tracks the one small log line waiting for manual dismissal. The flag records a dismiss
	/// request that arrives before the line's bring-in has finished.
	/// </summary>
	private bool bSmallTextManuallyDismissedYet	= false;
	private ControlStateController entryControllerSmallTextForManualDismiss	= null;
	
	/// <summary>
	/// Creates a small log line. By default it is dismissed as soon as it finishes appearing and
	/// destroyed after it leaves. In manual mode it stays until DismissSmallTextManually is called.
	/// Starting a manual line resets the tracking, so only the latest manual line can be dismissed.
	/// </summary>
	public void ShowSmallText(string text, bool bDismissManually = false) {
		GameObject go = (GameObject)Instantiate(smallLogEntryPrefab);
		go.transform.parent = smallLogRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		ControlStateController controller = go.GetComponent<ControlStateController>();
			
		if(controller != null) {
			if (!bDismissManually)
			{
				controller.OnBringInComplete += SmallTextBringInComplete;
			}
			else
			{
				controller.OnBringInComplete += SmallTextSetUpEntryControllerForManualDismiss;
				entryControllerSmallTextForManualDismiss = null;
				bSmallTextManuallyDismissedYet = false;
			}
			controller.OnDismissComplete += SmallTextDismissComplete;
			controller.BringIn();
		}

		UILabel label = go.GetComponentInChildren<UILabel>();
		if (label != null) {
			label.text = text;
		}
	}

	private void SmallTextBringInComplete(ControlStateController entryController) {
		entryController.Dismiss();
	}

	/// <summary>
	/// Runs when a manual line finishes appearing. If DismissSmallTextManually was already called,
	/// for example halfway through the bring-in, the line is destroyed right away instead of
	/// staying on screen.
	/// </summary>
	private void SmallTextSetUpEntryControllerForManualDismiss(ControlStateController entryController) {
		entryControllerSmallTextForManualDismiss = entryController;
		if (bSmallTextManuallyDismissedYet)
		{
			Destroy(entryControllerSmallTextForManualDismiss.gameObject);
		}
	}

	/// <summary>
	/// Handles both timings. If the line has finished appearing it is destroyed now. Otherwise the
	/// flag makes the bring-in handler destroy it. The line is destroyed directly without Dismiss,
	/// so SmallTextDismissComplete does not run for it.
	/// </summary>
	public void DismissSmallTextManually()
	{
		if (entryControllerSmallTextForManualDismiss != null)
		{
			Destroy(entryControllerSmallTextForManualDismiss.gameObject);
		}
		bSmallTextManuallyDismissedYet = true;
	}

	private void SmallTextDismissComplete(ControlStateController entryController) {
		Destroy(entryController.gameObject);
	}

	/// <summary>
	/// Keeps at most one play-result banner. Any existing banner is destroyed at once, and the new
	/// one has no auto-dismiss because PlayResultBringInComplete does nothing. It stays until
	/// HidePlayResult starts its dismissal.
	/// </summary>
	public void ShowPlayResult(string result) {
		if (playResultController != null) {
			Destroy(playResultController.gameObject);
		}
		GameObject go = (GameObject)Instantiate(logEntryPrefab);
		go.transform.parent = logRoot;
		playResultController = go.GetComponent<ControlStateController>();
		if(playResultController != null) {
			playResultController.OnBringInComplete += PlayResultBringInComplete;
			playResultController.OnDismissComplete += PlayResultDismissComplete;
			playResultController.BringIn();
		}

		LogEntry logent = go.GetComponent<LogEntry>();
		if (logent != null) {
			logent.Setup(result, null);
		}
	}

	/// <summary>
	/// With extra UI effects off, this falls back to the plain banner and drops the batter data.
	/// Otherwise it uses the home-run prefab and passes the batter to the entry.
	/// </summary>
	public void ShowPlayResultForHomeRunWithEffects(string result, PlayerData playerDataBatter) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(homeRunLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, playerDataBatter);
			}
		}
	}
	
	public void ShowPlayResultForSingleDoubleOrTripleWithEffects(string result, bool bSingle, bool bDouble, bool bTriple, PlayerData playerDataBatter) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go;
			// The prefab follows flag precedence: single, then double, and otherwise triple.
			// Passing all three flags false still produces the triple banner, and single wins if
			// several are set.
			if (bSingle) {
				go = (GameObject)Instantiate(singleLogEntryPrefab);
			} else if (bDouble) {
				go = (GameObject)Instantiate(doubleLogEntryPrefab);
			} else {
				go = (GameObject)Instantiate(tripleLogEntryPrefab);
			}
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, playerDataBatter);
			}
		}
	}
	
	/// <summary>
	/// The double-play banner has no batter, so the entry is set up with null player data.
	/// </summary>
	public void ShowPlayResultForDoublePlayWithEffects(string result) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(doublePlayLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, null);
			}			
		}
	}

	/// <summary>
	/// The run-scored banner receives the batter. It falls back to the plain banner when extra
	/// effects are off.
	/// </summary>
	public void ShowPlayResultForRunScoredPlayWithEffects(string result, PlayerData playerDataBatter) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(runScoredLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, playerDataBatter);
			}
		}
	}
	
	/// <summary>
	/// The error banner uses null player data and otherwise follows the single-banner pattern of
	/// ShowPlayResult.
	/// </summary>
	public void ShowPlayResultForErrorWithEffects(string result) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(errorLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, null);
			}
		}
	}
	
	/// <summary>
	/// The strikeout banner, set up with null player data. It replaces any current banner.
	/// </summary>
	public void ShowPlayResultForStrikeoutWithEffects(string result) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(strikeoutLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, null);
			}
		}
	}
	
	/// <summary>
	/// The walk banner, set up with null player data. It falls back to the plain banner when extra
	/// effects are off.
	/// </summary>
	public void ShowPlayResultForWalkWithEffects(string result) {
		if(!QualityManager.UseExtraUISpecialEffects) {
			ShowPlayResult(result);
		} else {
			if (playResultController != null) {
				Destroy(playResultController.gameObject);
			}
			GameObject go = (GameObject)Instantiate(walkLogEntryPrefab);
			go.transform.parent = logRoot;
			playResultController = go.GetComponent<ControlStateController>();
			if(playResultController != null) {
				playResultController.OnBringInComplete += PlayResultBringInComplete;
				playResultController.OnDismissComplete += PlayResultDismissComplete;
				playResultController.BringIn();
			}	
			
			LogEntry logent = go.GetComponent<LogEntry>();
			if (logent != null) {
				logent.Setup(result, null);
			}
		}	
	}	
	
	/// <summary>
	/// Starts the current banner's exit animation. The banner is destroyed in
	/// PlayResultDismissComplete when the dismissal finishes.
	/// </summary>
	public void HidePlayResult() {
		if (playResultController != null) {
			playResultController.Dismiss();
		}
	}
	
	/// <summary>
	/// Left empty so that banners stay visible after appearing, unlike log entries, which dismiss
	/// themselves.
	/// </summary>
	private void PlayResultBringInComplete(ControlStateController entryController) {
	}
	
	/// <summary>
	/// Destroys the object currently held in playResultController rather than the controller passed
	/// in.
	/// </summary>
	private void PlayResultDismissComplete(ControlStateController entryController) {
		Destroy(playResultController.gameObject);
	}

	/// <summary>
	/// Reacts to gameplay state changes. The pre-pitch case swaps in the bunt or hit panel, and
	/// every change, whatever the state, updates the pause button from GameplayManager.AllowPause.
	/// </summary>
	private void GameStateChanged(int newState, int oldState) {

		switch(newState) {
		// Before the pitch the bunt or hit interface is swapped in, but only if it is currently
		// dismissed, so repeated entries into this state do not restart the animation.
		case GameplayManager.STATE_PRE_PITCH:
			if(GameplayManager.Instance.IsBunting) {
				if(buntInterfaceController.Dismissed()) {
					buntInterfaceController.BringIn();
					hitInterfaceController.Dismiss();
				}
			} else {
				if(hitInterfaceController.Dismissed()) {
					hitInterfaceController.BringIn();
					buntInterfaceController.Dismiss();
				}
			}
			break;
		}	

		if(pauseButton != null)
		{
			bool bEnablePauseButton = GameplayManager.Instance.AllowPause();
			pauseButton.SetActive(bEnablePauseButton);
		}
		
	}
	
	/// <summary>
	/// These three wrappers forward to NetworkPopupsManager, so HUD callers such as the league save
	/// can show progress and retries through this instance.
	/// </summary>
	public void ShowNetworkProgress() {
		NetworkPopupsManager.Instance.ShowNetworkProgress();
	}
	
	public void HideNetworkProgress() {
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	public void ShowNetworkRetry(System.Action OnRetry) {
		NetworkPopupsManager.Instance.ShowNetworkRetry(OnRetry);
	}
	
	/// <summary>
	/// Saves silently only when the active game has unsaved changes. The save is requested before
	/// gameplay stops and the menu scene loads.
	/// </summary>
	public void QuitPressed() {
		if (AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave) {
			GameplayManager.Instance.StoreGameSilent(true);
		}
		GameplayManager.Instance.Stop();
		Loading.LoadMenu();
	}
	
	public void Rematch(string opponentId, System.Action<bool> callback) {
		AppManager.Instance.StorageManager.Rematch(opponentId, callback);
	}
	
	/// <summary>
	/// Accepts a click if none has been accepted yet, if at least MinumumClickDelay seconds of real
	/// time have passed, or if the collider is the same non-null one as last time. For example,
	/// with a 1 s delay and the last click at 10.0, a different collider at 10.4 is rejected, the
	/// same collider is accepted, and anything at 11.0 is accepted.
	/// </summary>
	public bool ProposeClick(Collider collider) {
		bool bResult = false;
		// Real time keeps counting while popups set Time.timeScale to 0, so the delay still
		// elapses with the game paused.
		float curTime = Time.realtimeSinceStartup;
		if (lastClickTime == -1 || lastClickTime+MinumumClickDelay <= curTime || (collider == lastClickCollider && collider != null)) {
			bResult = true;
			// Only accepted clicks move the timer and collider. A rejected click never extends the
			// wait.
			lastClickTime = curTime;
			lastClickCollider = collider;
		} else {
			Debug.Log("This click was too fast, skipping...");
		}
		return bResult;
	}
	
	public void EnableOrDisableExitButton(bool bEnable) {
		if (exitButton != null) {
			exitButton.SetActive(bEnable);
		}
	}

	public void PausePressed() {
		ShowPauseDialog(null);
	}

	/// <summary>
	/// Opens the resign confirmation with null yes and no actions. The penalty flag depends on
	/// whether GameManager counts resigning the active game as a loss.
	/// </summary>
	public void ResignPressed() {
		ShowResignGameConfirmation(null, null, AppManager.Instance.GameManager.DoesResigningCountAsLoss(AppManager.Instance.ActiveGame));
	}
	
	/// <summary>
	/// True while a pause dialog exists. The flag clears only in OnPauseDialogDismissed.
	/// </summary>
	public bool IsPaused
	{
		get
		{
			if (pauseDialogInstance == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// The time scale in effect before pausing, restored on unpause. If another popup had already
	/// set it to 0, closing the pause dialog returns it to 0 and not to 1.
	/// </summary>
	private float timeScaleBeforePause = 1f;
	private UIDialog pauseDialogInstance = null;

	/// <summary>
	/// Stops time and shows the pause dialog unless one is already open. The guard keeps a second
	/// call from overwriting the saved time scale with 0. The caller's onDismiss was added first,
	/// so it runs while time is still stopped and IsPaused is still true.
	/// </summary>
	public void ShowPauseDialog(Action onDismiss) {
		if (pauseDialogInstance == null) {
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0;
			GameObject go = (GameObject)Instantiate(dialogPause);
			go.transform.parent = popupsRoot;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			DialogOk dialog = go.GetComponent<DialogOk>();
			if(dialog != null) {
				if(onDismiss != null) {
					dialog.OnClose += onDismiss;
				}
				dialog.OnClose += OnPauseDialogDismissed;
				dialog.Show();
			}
			// If the pause prefab has no DialogOk component, this stores null, and IsPaused keeps
			// reporting false.
			pauseDialogInstance = dialog;
		}
	}
	
	/// <summary>
	/// Restores the time scale saved when the pause began and clears the instance, which lets a
	/// later ShowPauseDialog open a new dialog.
	/// </summary>
	public void OnPauseDialogDismissed() {
		Time.timeScale = timeScaleBeforePause;
		pauseDialogInstance = null;
	}
	
}
