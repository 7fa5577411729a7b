/*
 * Shows the introduction screen for one tiered spending event, looked up by id in both the user
 * data and the configuration. Set sorts the event into coming soon, over, almost done or active.
 * It then fills the title, timeframe, countdown, the three tier rewards with their gold
 * thresholds, and a state-specific set of buttons. The callbacks and event passed to Set are
 * stored so the button handlers can run them and Update can refresh whichever countdown is visible
 * each frame.
 */
using System;
using System.Text;
using UnityEngine;
using Zenmetor.Localization;

public class DialogTieredSpenderIntroduction : UIDialog
{
	public UILabel		OverallTitleLabel;
	public UILabel		FanRewardsLabel;
	public UILabel		OverallTimeframeLabel;
	public GameObject	TimeRemainingArea;
	public UILabel		TimeRemainingLabel;
	public UILabel		EventDescriptionLabel;
	public GameObject	ComingSoonTopSection;
	public GameObject	CancelButton;
	
	public FreeAgentNewItem TierOnePlayer;
	public FreeAgentNewItem TierTwoPlayer;
	public FreeAgentNewItem TierThreePlayer;
	
	public UILabel		TierOneLabel;
	public UILabel		TierOneThresholdLabel;
	public UILabel		TierTwoLabel;
	public UILabel		TierTwoThresholdLabel;
	public UILabel		TierThreeLabel;
	public UILabel		TierThreeThresholdLabel;
	
	public GameObject 	BuyGoldNowButton;
	public UILabel		GetGold1Label;
	public UILabel		GetGold2Label;
	public GameObject 	SeeEventStatusButton;
	public UILabel		SeeEventStatusLabel;
	public GameObject	CollectButton;
	public GameObject	ShowDetailsInformation;
	public UILabel		ShowDetailsLabel;
	
	/// <summary>
	/// Supplied by Set and run by GetGoldPressed and SeeEventPressed; either may be null.
	/// </summary>
	Action				_getGoldAction;
	Action<string>		_seeEventAction;
	
	/// <summary>
	/// Kept so Update can recompute countdowns without looking the event up again.
	/// </summary>
	TieredSpenderEvent	_tse;
	string				_strEventID;
	
	public void Set(string strEventID, Action getGoldAction, Action<string> seeEventAction)
	{
		UserTieredSpendingEventData userEventData = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetByID(strEventID);
		TieredSpenderEvent tse = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(strEventID);
		
		this._strEventID = strEventID;
		this._tse = tse;
		this._getGoldAction = getGoldAction;
		this._seeEventAction = seeEventAction;
		
		// If the event is missing from user data or configuration, nothing on the dialog is
		// changed.
		if (userEventData != null && tse != null)
		{
			bool bComingSoon = false;
			bool bOver = false;
			bool bActive = false;
			bool bShowUncompleteActivePage = false;
			bool bShowCollectButtonPopup = false;
			
			// The states are exclusive: inactive and complete means over, inactive and not
			// complete means coming soon, active with the almost-complete alert gives the almost
			// done page, and any other active event is plain active.
			if (!userEventData.Active)
			{
				// Not active
				if (userEventData.Complete)
				{
					// completed, but expired
					bOver = true;
				}
				else
				{
					// hasn't started yet
					bComingSoon = true;
				}
				
			}
			else if (userEventData.UserAlertedThatEventAlmostComplete)
			{
				bShowUncompleteActivePage = true;
			}
			else
			{
				// Active
				bActive = true;
			}
			
			// A reward is waiting when the highest unlocked threshold is above the highest
			// collected one, for example unlocked 2 and collected 1.
			if (userEventData.iHighestThresholdUnlocked > userEventData.iHighestThresholdCollected)
			{
				bShowCollectButtonPopup = true;
			}
			else
			{
				bShowCollectButtonPopup = false;
			}
			
			if (OverallTitleLabel != null)
			{
				if (bComingSoon)
				{
					OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS COMING!"), tse.Name);
				}
				else if (bOver)
				{
					OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS COMPLETE!"), tse.Name);
				}
				else if (bShowUncompleteActivePage)
				{
					OverallTitleLabel.text = string.Format(Strings.GetString("{0} IS ALMOST DONE!"), tse.Name);
				}
				else
				{
					OverallTitleLabel.text = string.Format(Strings.GetString("{0} HAS STARTED!"), tse.Name);
				}
			}
			
			if (FanRewardsLabel != null)
			{
				FanRewardsLabel.text = Strings.GetString("TAP SPORTS BASEBALL FAN REWARDS");
			}
			
			if (OverallTimeframeLabel != null)
			{
				// Only non-personal events show a start-end range built from the config's date
				// proxies; personal events get an empty label.
				if (!tse.PersonalEvent)
				{
					OverallTimeframeLabel.text = string.Format("{0} - {1}", tse.EventStartDateProxy, tse.EventEndDateProxy);
				}
				else
				{
					OverallTimeframeLabel.text = string.Empty;
				}
			}

			if (TimeRemainingArea != null)
			{
				// The end countdown shows only in the active and almost done states; Update keeps
				// it ticking afterwards.
				if (bOver || bComingSoon)
				{
					TimeRemainingArea.SetActive(false);
				}
				else
				{
					TimeRemainingArea.SetActive(true);
					if (TimeRemainingLabel != null)
					{
						TimeRemainingLabel.text = this.GetTimeRemainingText(tse);
					}
				}
			}
			
			if (ComingSoonTopSection != null)
			{
				ComingSoonTopSection.SetActive(bComingSoon);
			}
			
			if (EventDescriptionLabel != null)
			{
				EventDescriptionLabel.text = Strings.GetString("Spend GOLD to GET THESE GREAT PLAYERS as REWARDS during this Event!");
			}
			
			TieredSpenderTier tst;
			string strPlayerID;
			
			// Each tier row shows the player returned by GetPlayerAlreadyWonOrRewardForTier for
			// that tier; if the config lacks the tier, its threshold label is cleared rather than
			// left stale.
			tst = tse.GetTierByIndex(1);
			if (TierOnePlayer != null)
			{
				strPlayerID = userEventData.GetPlayerAlreadyWonOrRewardForTier(1);
				TierOnePlayer.Set(strPlayerID, null);
			}
			if (TierOneLabel != null)
			{
				TierOneLabel.text = Strings.GetString("TIER 1");
			}
			if (TierOneThresholdLabel != null)
			{
				if (tst != null)
				{
					TierOneThresholdLabel.text = string.Format(Strings.GetString("{0} GOLD Spent"), tst.GoldNeededForReward);
				}
				else
				{
					TierOneThresholdLabel.text = string.Empty;
				}
			}
			
			tst = tse.GetTierByIndex(2);
			if (TierTwoPlayer != null)
			{
				strPlayerID = userEventData.GetPlayerAlreadyWonOrRewardForTier(2);
				TierTwoPlayer.Set(strPlayerID, null);
			}
			if (TierTwoLabel != null)
			{
				TierTwoLabel.text = Strings.GetString("TIER 2");
			}
			if (TierTwoThresholdLabel != null)
			{
				if (tst != null)
				{
					TierTwoThresholdLabel.text = string.Format(Strings.GetString("{0} GOLD Spent"), tst.GoldNeededForReward);
				}
				else
				{
					TierTwoThresholdLabel.text = string.Empty;
				}
			}
			
			tst = tse.GetTierByIndex(3);
			if (TierThreePlayer != null)
			{
				strPlayerID = userEventData.GetPlayerAlreadyWonOrRewardForTier(3);
				TierThreePlayer.Set(strPlayerID, null);
			}
			if (TierThreeLabel != null)
			{
				TierThreeLabel.text = Strings.GetString("TIER 3");
			}
			if (TierThreeThresholdLabel != null)
			{
				if (tst != null)
				{
					TierThreeThresholdLabel.text = string.Format(Strings.GetString("{0} GOLD Spent"), tst.GoldNeededForReward);
				}
				else
				{
					TierThreeThresholdLabel.text = string.Empty;
				}
			}
			
			// Coming soon hides every action button and shows only the details area with the time
			// until start.
			if (bComingSoon)
			{
				// Coming Soon
				if (CollectButton != null)
				{
					CollectButton.SetActive(false);
				}
				
				if (BuyGoldNowButton != null)
				{
					BuyGoldNowButton.SetActive(false);
				}
				
				if (SeeEventStatusButton != null)
				{
					SeeEventStatusButton.SetActive(false);
				}
				
				if (ShowDetailsInformation != null)
				{
					ShowDetailsInformation.SetActive(true);
				}
				
				if (ShowDetailsLabel != null)
				{
					ShowDetailsLabel.text = GetTimeTilEventBeginsText(tse);
				}
			}
			else if (bOver || bShowUncompleteActivePage)
			{
				// Over or all already completed in game but waiting for confirmation
				if (BuyGoldNowButton != null)
				{
					BuyGoldNowButton.SetActive(false);
				}
				
				if (ShowDetailsInformation != null)
				{
					ShowDetailsInformation.SetActive(false);
				}
				
				// When a reward is pending the user is offered Collect instead of See My Progress.
				if (bShowCollectButtonPopup)
				{
					if (CollectButton != null)
					{
						CollectButton.SetActive(true);
					}
					
					if (SeeEventStatusButton != null)
					{
						SeeEventStatusButton.SetActive(false);
					}
					
					if (SeeEventStatusLabel != null)
					{
						SeeEventStatusLabel.text = string.Empty;
					}
				}
				else
				{
					if (CollectButton != null)
					{
						CollectButton.SetActive(false);
					}
					
					if (SeeEventStatusButton != null)
					{
						SeeEventStatusButton.SetActive(true);
					}
					if (SeeEventStatusLabel != null)
					{
						SeeEventStatusLabel.text = Strings.GetString("See My Progress");
					}
				}
			}
			else
			{
				// Active
				if (CollectButton != null)
				{
					// An active event offers only the buy-gold button, with both of its labels set
					// to the same text.
					CollectButton.SetActive(false);
				}
				
				if (ShowDetailsInformation != null)
				{
					ShowDetailsInformation.SetActive(false);
				}
				
				if (SeeEventStatusButton != null)
				{
					SeeEventStatusButton.SetActive(false);
				}
				
				if (BuyGoldNowButton != null)
				{
					BuyGoldNowButton.SetActive(true);
				}
				
				if (GetGold1Label != null)
				{
					GetGold1Label.text = Strings.GetString("Get Gold!");
				}
				if (GetGold2Label != null)
				{
					GetGold2Label.text = Strings.GetString("Get Gold!");
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the stored callback before dismissing, so the dialog is still up while the callback
	/// executes.
	/// </summary>
	void GetGoldPressed()
	{
		if (this._getGoldAction != null)
		{
			this._getGoldAction();
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	
	void ClosePressed()
	{
		if (controller)
		{
			controller.Dismiss();
		}
	}
	
	/// <summary>
	/// Passes the event id saved in Set, so the status screen opens for the same event.
	/// </summary>
	void SeeEventPressed()
	{
		if (this._seeEventAction != null)
		{
			this._seeEventAction(this._strEventID);
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	
	/// <summary>
	/// Re-evaluated every frame: the end countdown takes priority whenever its area is active;
	/// otherwise the start countdown refreshes while the details area is visible.
	/// </summary>
	void Update()
	{
		if (TimeRemainingArea.activeSelf)
		{
			if (TimeRemainingLabel != null)
			{
				if (_tse != null)
				{
					TimeRemainingLabel.text = GetTimeRemainingText(_tse);
				}
			}
		}
		else if (ShowDetailsInformation.activeSelf)
		{
			if (ShowDetailsLabel != null)
			{
				ShowDetailsLabel.text = GetTimeTilEventBeginsText(_tse);
			}
		}
	}

	/// <summary>
	/// Personal events count down to the user's own stored end time, others to the configured end
	/// date; at zero or below the text becomes COMPLETE. Example: 90 minutes left gives the
	/// REMAINING format filled with the StringUtils label for that span.
	/// </summary>
	string GetTimeRemainingText(TieredSpenderEvent tse)
	{
		string strTimeRemaining = null;
		TimeSpan tsTimeRemaining;
		if (!tse.PersonalEvent)
		{
			tsTimeRemaining = tse.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
		}
		else
		{
			tsTimeRemaining = AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
		}
		
		if (tsTimeRemaining > TimeSpan.Zero)
		{
			strTimeRemaining = string.Format(Strings.GetString("{0} REMAINING"), StringUtils.GetTimeRemainingLabel(tsTimeRemaining));
		}
		else
		{
			strTimeRemaining = Strings.GetString("COMPLETE");
		}
		return strTimeRemaining;
	}

	/// <summary>
	/// Personal events always take the zero span, so they fall through to the else branch, like
	/// events whose start has already passed.
	/// </summary>
	string GetTimeTilEventBeginsText(TieredSpenderEvent tse)
	{
		string strTimeRemaining = null;
		TimeSpan tsTimeRemaining;
		if (!tse.PersonalEvent)
		{
			tsTimeRemaining = tse.EventStartDate - AppManager.Instance.StorageManager.CurrentDateTime();
		}
		else
		{
			tsTimeRemaining = TimeSpan.Zero;
		}
		
		if (tsTimeRemaining > TimeSpan.Zero)
		{
			strTimeRemaining = string.Format(Strings.GetString("EVENT STARTS IN: {0}"), StringUtils.GetTimeRemainingLabel(tsTimeRemaining));
		}
		else
		{
			strTimeRemaining = Strings.GetString(string.Empty);
		}
		return strTimeRemaining;
	}
}
