using System;
using System.Text;
using UnityEngine;

/// <summary>
/// One row in a league menu, filled either from a league type definition (to join) or from a league
/// the user is in (to follow).
/// </summary>
public class LeagueItem : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel PriceSoftLabel;
	public UILabel PriceHardLabel;
	public GameObject PriceHardRoot;
	public GameObject PriceSoftRoot;
	public UILabel Info1Label;
	public UILabel Info2Label;
	public UILabel Info3Label;
	public RewardItem[] RewardItems;

	public GameLeagueItem GameItem;
	public UILabel PlacedLabel;
	public UILabel TiebreakerLabel;
	public LeagueStandingItem StandingItem;

	public GameObject JoinRoot;
	public GameObject WaitingRoot;
	public GameObject NextGameRoot;
	public GameObject WaitingForResultsRoot;
	public GameObject CollectRoot;
	public GameObject CompletedRoot;
	public GameObject WithdrawRoot;

	public UILabel StatusLabel;

	public GameObject RedHighlightRoot;
	public GameObject BlueHightlightRoot;
	public GameObject GreenHightlightRoot;
	public GameObject GreyHightlightRoot;

	//*** Private members
	LeagueData leagueData;

	//*** Methods
	public void Update()
	{
		// Only rows filled from a joined league keep leagueData, so rows built from a league type
		// never refresh the clock.
		if (leagueData != null)
		{
			// The countdown is recomputed every frame while games or results are still pending,
			// because the label and highlight depend on the current time.
			if(leagueData.GetStatus() == ELeagueStatus.InProgress || leagueData.GetStatus() == ELeagueStatus.WaitingForRemainingResults)
			{
				UpdateTimeLeft(leagueData);
			}
		}
	}

	/// <summary>
	/// Fills the row for a league type the user can join, and clears leagueData so Update stops
	/// running the countdown for this reused row.
	/// </summary>
	public void Set(string leagueTypeId)
	{
		leagueData = null;

		//Get the league type definition
		LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueTypeId);

		//Get the list of leagues the user is playing in
		LeagueList leagueList = AppManager.Instance.StorageManager.UserData.LeagueList;

		// With an unknown type id nothing is changed, so the row keeps whatever it showed before.
		if (leagueConfig != null)
		{
			//set the common info (title, subtitle, league end date, rewards)
			SetCommonInfo(leagueConfig);

			//set the background color
			SetGreyHighlight();

			//set prices
			if(PriceSoftRoot != null)
			{
				// A zero or negative fee hides that payment option, while the label below is still
				// written.
				if(leagueConfig.EntryFeeSoftCurrency > 0)
				{
					PriceSoftRoot.SetActive(true);
				}
				else
				{
					PriceSoftRoot.SetActive(false);
				}
			}
			if(PriceHardRoot != null)
			{
				if(leagueConfig.EntryFeeHardCurrency > 0)
				{
					PriceHardRoot.SetActive(true);
				}
				else
				{
					PriceHardRoot.SetActive(false);
				}
			}

			if(PriceSoftLabel != null)
			{
				PriceSoftLabel.text = leagueConfig.EntryFeeSoftCurrency.ToString();
			}
			if(PriceHardLabel != null)
			{
				PriceHardLabel.text = leagueConfig.EntryFeeHardCurrency.ToString();
			}

			//set the status
			if(StatusLabel != null)
			{
				StatusLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("TIME LIMIT: {0} DAYS"), leagueConfig.TimeLimitInDays);
			}

			//set the reward items
			if(RewardItems != null)
			{
				for(int i = 0; i < RewardItems.Length; i++)
				{
					// A slot shows only when the config has a non-empty reward at the same index,
					// so extra slots are hidden and extra rewards are dropped.
					if(leagueConfig.Rewards != null && leagueConfig.Rewards.Length > i && !RewardData.IsNullOrEmpty(leagueConfig.Rewards[i]))
					{
						RewardItems[i].gameObject.SetActive(true);
						RewardItems[i].Set(leagueConfig.Rewards[i]);
					}
					else
					{
						RewardItems[i].gameObject.SetActive(false);
					}
				}
			}

			//hide other stuff
			if(NextGameRoot != null)
			{
				NextGameRoot.SetActive(false);
			}
			if(WaitingForResultsRoot != null)
			{
				WaitingForResultsRoot.SetActive(false);
			}
			if(CompletedRoot != null)
			{
				CompletedRoot.SetActive(false);
			}
			if(CollectRoot != null)
			{
				CollectRoot.SetActive(false);
			}

			// A user already waiting for a league of this type gets the waiting message instead of
			// a second Join button.
			if (leagueList.IsWaitingForLeagueWithTypeToStart(leagueTypeId))
			{
				//show the waiting for league to start message
				if(JoinRoot != null)
				{
					JoinRoot.SetActive(false);
				}
				if(WaitingRoot != null)
				{
					WaitingRoot.SetActive(true);
				}
			}
			else
			{
				//show the "Join" button
				if(JoinRoot != null)
				{
					JoinRoot.SetActive(true);
				}
				if(WaitingRoot != null)
				{
					WaitingRoot.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Fills the row for a league the user is in and stores it so Update can keep the time left
	/// current.
	/// </summary>
	public void Set(LeagueData leagueData)
	{
		this.leagueData = leagueData;

		if (leagueData != null)
		{
			//Get the list of leagues the user is playing in
			LeagueList leagueList = AppManager.Instance.StorageManager.UserData.LeagueList;

			LeagueConfig leagueConfig               = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueData.LeagueTypeId);
			// The null id is passed the same way to GetUserStanding below, and here the result is
			// never read.
			LeagueUserData leagueUserData           = leagueData.GetLeagueUserDataForID(null);

			if (leagueConfig != null)
			{
				//set the common info (title, subtitle, league end date, rewards)
				SetCommonInfo(leagueConfig);

				//Hide the join root
				if (JoinRoot != null)
				{
					JoinRoot.SetActive(false);
				}
				if (WithdrawRoot != null)
				{
					WithdrawRoot.SetActive(false);
				}

				// Every branch sets each root explicitly, because pooled or reused rows may keep
				// state from an earlier league.
				switch (leagueData.GetStatus())
				{
				case ELeagueStatus.WaitingForOthersToJoin:
				{
					SetGreyHighlight();

					//show waiting root
					if (WaitingRoot != null)
					{
						WaitingRoot.SetActive(true);
					}
			
					//hide other stuff
					if(NextGameRoot != null)
			{
						NextGameRoot.SetActive(false);
					}
					if (WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if (CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if (CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}
					if( WithdrawRoot != null )
					{
						// Withdraw is offered only in this branch and only when the league allows
						// it; for the other branches WithdrawRoot stays hidden from before the switch.
						WithdrawRoot.SetActive( leagueData.IsWithdrawAllowed() );
					}

					//update the status text label
					if(StatusLabel != null)
					{
						StatusLabel.text = Zenmetor.Localization.Strings.GetString("PENDING...");
					}
					break;
				}
				
				// No highlight is set here because UpdateTimeLeft chooses blue or red from the
				// remaining time.
				case ELeagueStatus.InProgress:
				{

					//hide the waiting root
					if (WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}

					//show the next game button item
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(true);
					}

					//hide other stuff
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}

					//update the next game item (this method handles setting the status label too
					if(GameItem != null)
					{
						// GameItem also writes the status label, and UpdateTimeLeft then
						// overwrites it with the countdown.
						GameItem.Set(leagueData.LeagueId, false, null, null);
					}

					UpdateTimeLeft(leagueData);
					break;
				}
				
				case ELeagueStatus.WaitingForRemainingResults:
				{
					//hide the waiting root
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}

					//hide the next game button item
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}

					//show the waiting for results root
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(true);
					}

					//hide other stuff
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}

					UpdateTimeLeft(leagueData);
					break;
				}
				
				case ELeagueStatus.WaitingToCollectReward:
				{
					SetGreenHighlight();

					//hide the waiting root
					if (WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}

					//hide the next game button item
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}

					//hide the waiting for results root
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}

					//hide the bottom row
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(false);
					}

					//show the collect root
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(true);
					}

					//update the status text label
					if(StatusLabel != null)
					{
						StatusLabel.text = Zenmetor.Localization.Strings.GetString("COMPLETE");
					}

					break;
				}
				
				case ELeagueStatus.Done:
				{
					SetBlueHighlight();

					//hide waiting root
					if(WaitingRoot != null)
					{
						WaitingRoot.SetActive(false);
					}

					//hide the next game button item
					if(NextGameRoot != null)
					{
						NextGameRoot.SetActive(false);
					}

					//hide the waiting for results root
					if(WaitingForResultsRoot != null)
					{
						WaitingForResultsRoot.SetActive(false);
					}

					//show bottom row
					if(CompletedRoot != null)
					{
						CompletedRoot.SetActive(true);
					}

					//hide the collect root
					if(CollectRoot != null)
					{
						CollectRoot.SetActive(false);
					}

					//set the final rank
					if(PlacedLabel != null)
					{
						// Standing is zero-based, so a standing of 0 in an 8-user league shows "#1
						// OF 8".
						PlacedLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("YOU PLACED #{0} OF {1}"), leagueData.GetUserStanding(null) + 1, leagueData.GetUsersInStartedLeague());
					}

					//set the tiebreaker message if the user was involved in a tiebreaker
					if(TiebreakerLabel != null)
					{
						if(leagueData.ShouldShowTiebreakerMessage())
						{
							TiebreakerLabel.text = Zenmetor.Localization.Strings.GetString("(TIEBREAKER: RUN DIFFERENTIAL)");
						}
						else
						{
							TiebreakerLabel.text = string.Empty;
						}
					}

					//show the scoreboard entry for this user
					if(StandingItem != null)
					{
						StandingItem.Set(leagueData.GetScoreboardForCurrentUser(), false);
					}

					if(StatusLabel != null)
					{
						StatusLabel.text = Zenmetor.Localization.Strings.GetString("COMPLETE");
					}

					break;
				}
				}

			}
		}
	}

	/// <summary>
	/// Title and counts shared by both ways of filling the row.
	/// </summary>
	private void SetCommonInfo(LeagueConfig leagueConfig)
	{
		//set the league title
		if(TitleLabel != null)
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString(leagueConfig.Name);
		}

		//set the instructions (other than the user's status)
		if(Info1Label != null)
		{
			Info1Label.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Player League"), leagueConfig.TotalUsers);
		}
		if(Info2Label != null)
		{
			// Each user plays every other user twice, so 6 users give (6 - 1) * 2 = 10 games.
			Info2Label.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Games"), (leagueConfig.TotalUsers - 1) * 2);
		}
		if(Info3Label != null)
		{
			// Half of those games are at home, so 6 users give 5 home games.
			Info3Label.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Home Games"), leagueConfig.TotalUsers - 1);
		}
	}

	/// <summary>
	/// Once the expiration time has passed the status label is blanked instead of showing a
	/// negative time.
	/// </summary>
	private void UpdateTimeLeft(LeagueData leagueData)
	{
		string timeLeft = string.Empty;
		TimeSpan tsLeft = leagueData.ExpirationDateTime - AppManager.Instance.StorageManager.CurrentDateTime();

		if( tsLeft > TimeSpan.Zero )
		{		
			timeLeft = string.Format(Zenmetor.Localization.Strings.GetString("LEAGUE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(tsLeft));		
		}

		//update the status text label
		if(StatusLabel != null)
		{
			StatusLabel.text = timeLeft;
		}

		// Days counts whole days, so anything under 24 hours, including expired, turns the row
		// red.
		if (tsLeft.Days >= 1)
		{
			SetBlueHighlight();
		}
		else
		{
			SetRedHighlight();
		}
	}

	/// <summary>
	/// Each highlight helper turns on one of the four roots and turns off the other three, so
	/// exactly one color shows.
	/// </summary>
	private void SetGreenHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(true);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}

	private void SetGreyHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(true);
		}
	}

	private void SetRedHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(true);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(false);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}

	private void SetBlueHighlight()
	{
		if(RedHighlightRoot != null)
		{
			RedHighlightRoot.SetActive(false);
		}
		if(BlueHightlightRoot != null)
		{
			BlueHightlightRoot.SetActive(true);
		}
		if(GreenHightlightRoot != null)
		{
			GreenHightlightRoot.SetActive(false);
		}
		if(GreyHightlightRoot != null)
		{
			GreyHightlightRoot.SetActive(false);
		}
	}
}
