/*
 * Shows the player's own score, rank and percentile on a finished leaderboard and lets them
 * collect the reward for that finish once. Set stores the leaderboard data, fills the labels, and
 * chooses between an OK button with a status message and a Collect button with the reward's
 * currency item. CollectAction marks the leaderboard as claimed, saves that record, and credits
 * the currency in the save callback, using the item that Set picked. Set must run first, since
 * both handlers depend on the data and item it stores.
 */
using UnityEngine;
using System;
using System.Text;
using Zenmetor.Localization;

/// <summary>
/// The dialog shows whether the player has a reward to receive for their recent leaderboard finish.
/// </summary>
public class DialogYourPriorLeaders : UIDialog
{
	public UILabel SubTitle;
	public UILabel YourScore;
	public UILabel YourRank;
	public UILabel YourPercentile;
	public GameObject RewardStatus;
	public UILabel RewardStatusLabel;
	public Transform RewardItemTransform;
	public GameObject OKButton;
	public GameObject CollectButton;
	public GameObject RewardItemCurrencyPrefab;

	/// <summary>
	/// The first item of the matched reward, set by Set and credited in OnCollectAction.
	/// </summary>
	private LeaderboardRewardItem item;
	/// <summary>
	/// Its leaderboardName is the key used both to check and to record the claim.
	/// </summary>
	private LeaderboardData data;

	public void Set( LeaderboardData leaderboardData, ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope )
	{
		data = leaderboardData;
		LeaderboardDataEntry me = data.me;
		// When there is no entry for the player, a placeholder with rank and value of -1 makes the
		// rank, percentile and score labels show a dash and skips the reward section.
		if ( me == null )
		{
			me = new LeaderboardDataEntry();
			me.nickName = AppManager.Instance.StorageManager.UserData.Name;
			me.playerId = AppManager.Instance.StorageManager.UserData.ID;
			me.rank = -1;
			me.value = -1;
		}

		if ( SubTitle != null )
		{
			string subTitle = string.Empty;

			if ( leaderboardScope == ELeaderboardScope.Daily )
			{
				// The text begins with a space before the localized scope word; any scope other
				// than Daily or Weekly reads as Overall.
				subTitle += " " + Strings.GetString("Daily");
			}
			else if ( leaderboardScope == ELeaderboardScope.Weekly ) 
			{
				subTitle += " " + Strings.GetString("Weekly");
			}
			else 
			{
				subTitle += " " + Strings.GetString("Overall");
			}
			
			SubTitle.text = subTitle;
		}

		if ( YourRank != null )
		{
			// A rank that comes with a zero score is shown as no rank.
			if ( me.rank == -1 || me.value == 0 )
			{
				YourRank.text = " - ";
			}
			else 
			{
				YourRank.text = "#" + me.rank;
			}
		}

		//Percentile range 
		float percentile = Mathf.Ceil( ( ( me.rank - 1 ) / (float)data.totalEntries ) * 100.0f );

		// The percentile above is ceil((rank - 1) / totalEntries * 100): rank 1 of 200 gives 0,
		// shown as Top 1%, and rank 12 of 200 gives ceil(5.5) = 6, shown as Top 6%.
		if ( YourPercentile != null )
		{
			if ( me.value == 0 || me.value == -1 )
			{
				YourPercentile.text = " - ";
			}
			else if( percentile == 0)
			{
				YourPercentile.text = Strings.GetString("Top") + " 1%";
			}
			else
			{
				YourPercentile.text = Strings.GetString("Top") + " " + percentile.ToString() + "%";
			}
		}
		
		if ( YourScore != null )
		{
			// Only a positive score is shown, followed by the localized name of the leaderboard
			// type.
			if ( me.value > 0 )
			{
				YourScore.text = me.value.ToString() + " " + Strings.GetString(leaderboardType.ToString());
			}
			else
			{
				YourScore.text = " - ";
			}
		}

		// Rewards are looked up only for a real rank, and GetByPlace receives both the rank and
		// the percentile converted to a whole number.
		if( me.rank != -1 )
		{
			Debug.Log( "Checking on rewards for rank " + me.rank + " or " + Convert.ToInt64(percentile) + " percentile" );
			//Rewards
			LeaderboardReward rewards = AppManager.Instance.StorageManager.Configuration.LeaderboardRewards.GetByPlace( leaderboardType, leaderboardScope, me.rank, Convert.ToInt64(percentile) );
			// The checks run in order: a zero score, then an earlier claim for this leaderboard,
			// then a matching reward; only the third branch shows Collect instead of OK.
			if( me.value == 0 )
			{
				if( OKButton != null ) {
					OKButton.SetActive(true);
				}
				if( CollectButton != null ) {
					CollectButton.SetActive(false);
				}
				if( RewardStatus != null ) {
					RewardStatus.SetActive(true);
				}
				
				Debug.Log( "User's score is 0 -- no rewards" );
				if( RewardStatusLabel != null )
				{
					RewardStatusLabel.color = Color.red;
					RewardStatusLabel.text = Strings.GetString("No rewards available");
				}
			}
			else if( AppManager.Instance.StorageManager.UserData.LeaderboardRewardsClaimed.RewardIsClaimed( data.leaderboardName ) )
			{
				if( OKButton != null ) {
					OKButton.SetActive(true);
				}
				if( CollectButton != null ) {
					CollectButton.SetActive(false);
				}

				Debug.Log( "Reward has already been collected" );
				if( RewardStatusLabel != null )
				{
					RewardStatusLabel.color = Color.blue;
					RewardStatusLabel.text = Strings.GetString("Reward has been already collected");
				}
			}
			else if( rewards != null )
			{
				if( OKButton != null ) {
					OKButton.SetActive(false);
				}
				if( CollectButton != null ) {
					CollectButton.SetActive(true);
				}
				if( RewardStatus != null ) {
					RewardStatus.SetActive(false);
				}

				// Only the first reward item is shown and later credited.
				item = rewards.Items[0];
				if( item != null )
				{
					AddRewardItemCurrency();
				}
			}		
			else
			{
				if( OKButton != null ) {
					OKButton.SetActive(true);
				}
				if( CollectButton != null ) {
					CollectButton.SetActive(false);
				}
				if( RewardStatus != null ) {
					RewardStatus.SetActive(true);
				}
				
				Debug.Log( "No rewards available" );
				if( RewardStatusLabel != null )
				{
					RewardStatusLabel.color = Color.red;
					RewardStatusLabel.text = Strings.GetString("No rewards available");
				}
			}

		}
	}
	
	/// <summary>
	/// Clicks that ShellManager.ProposeClick rejects are ignored, with no sound and no dismiss.
	/// </summary>
	public void CloseAction() {
		if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
			return;
		
		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		if (controller) {
			controller.Dismiss();			
		}
	}

	public void CollectAction()
	{
		if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
			return;
		
		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		// record claimed
		AppManager.Instance.StorageManager.UserData.LeaderboardRewardsClaimed.RecordRewardClaimed( data.leaderboardName );
		// The claim is recorded in user data before the save, so a reopened dialog finds it
		// claimed; the currency is added in OnCollectAction, which the save calls back.
		AppManager.Instance.StorageManager.SaveLeaderboardRewardsClaimed( OnCollectAction );

		// The dialog is dismissed right away, without waiting for the save callback.
		if (controller) {
			controller.Dismiss();
		}
	}

	private void OnCollectAction( bool success )
	{
		// Uses the item stored by Set; an item that is neither hard nor soft currency credits and
		// reports nothing.
		if( item.IsHardCurrency() )
		{
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, item.Quantity, null, false );
			GameAnalytics.ReportLeaderboardRewardEarned( RewardType.HardCurrency, item.Quantity );
		}
		else if( item.IsSoftCurrency() )
		{
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.SOFT, item.Quantity, null, false );		
			GameAnalytics.ReportLeaderboardRewardEarned( RewardType.SoftCurrency, item.Quantity );
		}
	}

	private void AddRewardItemCurrency()
	{
		// The new object is placed under RewardItemTransform with zero local offset, no rotation
		// and unit scale, then given the item to display; without that transform it is left
		// unparented.
		GameObject rewardItemCurrencyGameObject  = ( GameObject ) Instantiate( RewardItemCurrencyPrefab );
		
		if ( rewardItemCurrencyGameObject != null )
		{
			if ( RewardItemTransform != null )
			{
				rewardItemCurrencyGameObject.transform.parent = RewardItemTransform;
				rewardItemCurrencyGameObject.transform.localPosition = Vector3.zero;		
				rewardItemCurrencyGameObject.transform.localRotation = Quaternion.identity;		
				rewardItemCurrencyGameObject.transform.localScale = Vector3.one;		
			}
			
			RewardItemCurrency rewardItemCurrency = rewardItemCurrencyGameObject.GetComponent< RewardItemCurrency >();
			if ( rewardItemCurrency != null )
			{
				rewardItemCurrency.Set( item );
			}
		}
	}
}
