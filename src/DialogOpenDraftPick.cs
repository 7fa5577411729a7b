/*
 * Runs a roulette-style reveal for opening a draft pick, using a strip of 40 reusable player items
 * under PlayersListRoot. Init fills the first three slots, then either starts opening at once or
 * shows an Open or Buy button, depending on whether the user owns a copy of the pick. DraftPressed
 * fills the remaining slots, with the winning player at slot 38, and then either buys the pick or
 * consumes an owned copy. OnDraftPickOpen grants the player and saves, and the save callback
 * starts a randomly chosen tween group. Update polls that group until it stops and then shows the
 * acquired-player dialog, whose close callback resets the strip and buttons for another round.
 */
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public class DialogOpenDraftPick : UIDialog
{
	/// <summary>
	/// Number of slots filled before the roll (indices 0 to 2); InitRestPlayers continues from this
	/// index.
	/// </summary>
	private const int INITIAL_ITEMS_COUNT = 3;

	/// <summary>
	/// Size of potentialPlayerInstances; InitRestPlayers fills indices 3 to 36 in a loop and then
	/// 37, 38 and 39 one by one.
	/// </summary>
	private const int ROULETTE_ENTRIES_COUNT = 40;

	public Transform PlayersListRoot;

	/// <summary>
	/// Candidate tween group ids; Spin picks one at random, and only tweens whose tweenGroup
	/// matches it are played, skipped or polled.
	/// </summary>
	public int[] rollTweenGroups;

	public GameObject PlayerItemPrefab;

	public GameObject SelectorObject;

	public ControlStateController OpenButtonController;

	public ControlStateController BuySoftButtonController;

	public ControlStateController BuyHardButtonController;

	public ControlStateController CloseButtonController;

	public UILabel PriceSoftLabel;

	public UILabel PriceHardLabel;

	public UILabel OpenLabel;

	public UILabel BuySoftLabel;

	public UILabel BuyHardLabel;

	public UILabel ListDescriptionLabel;

	public UILabel RollDescriptionLabel;

	public UILabel HeaderLabel;

	public UILabel DescriptionLabel;

	public float DefaultItemSpacing = 120f;

	public float DoubleItemSpacing = 240f;

	private UITweener[] rollTweens;

	/// <summary>
	/// True from Spin until the roll ends; Update and SkipPressed do nothing while it is false.
	/// </summary>
	public bool started;

	private int currentTweenGroup;

	private DraftPick draftPick;

	/// <summary>
	/// Drawn in InitRestPlayers and placed at slot 38; this is the player granted in
	/// OnDraftPickOpen and shown in the acquired dialog.
	/// </summary>
	private PlayerData playerToBuy;

	private ERosterPositionType rosterPos;

	/// <summary>
	/// One item per slot, created lazily by AddPlayerEntry and reused on later rounds.
	/// </summary>
	private FreeAgentNewItem[] potentialPlayerInstances = new FreeAgentNewItem[ROULETTE_ENTRIES_COUNT];

	public void Init(DraftPick dp, bool openRightAway)
	{
		draftPick = dp;
		// The true argument also collects tweens on inactive children; each one is reset and
		// disabled so nothing moves until Spin plays a group.
		rollTweens = PlayersListRoot.GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < rollTweens.Length; i++)
		{
			rollTweens[i].Reset();
			rollTweens[i].enabled = false;
		}
		if (HeaderLabel != null)
		{
			HeaderLabel.text = Strings.GetString(dp.Name).ToUpper();
		}
		// Needs draftPick to be set above, because the first players are drawn from it.
		InitFirstPlayers();
		if (openRightAway)
		{
			DraftPressed();
		}
		else
		{
			UpdateButtonsAndPrices(false);
		}
	}

	private void UpdateButtonsAndPrices(bool again)
	{
		SelectorObject.SetActive(false);
		ListDescriptionLabel.gameObject.SetActive(true);
		RollDescriptionLabel.gameObject.SetActive(true);
		// A pick must be bought when the user owns zero copies of it.
		bool bMustBuy = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0;
		if (again)
		{
			if (OpenLabel != null)
			{
				OpenLabel.text = Strings.GetString("Open Again");
			}
			if (BuySoftLabel != null)
			{
				BuySoftLabel.text = Strings.GetString("Buy Again");
			}
			if (BuyHardLabel != null)
			{
				BuyHardLabel.text = Strings.GetString("Buy Again");
			}
		}
		else
		{
			if (OpenLabel != null)
			{
				OpenLabel.text = Strings.GetString("Open");
			}
			if (BuySoftLabel != null)
			{
				BuySoftLabel.text = Strings.GetString("Buy");
			}
			if (BuyHardLabel != null)
			{
				BuyHardLabel.text = Strings.GetString("Buy");
			}
		}
		if (CloseButtonController != null)
		{
			CloseButtonController.BringIn();
		}
		// When the pick must be bought, only the Buy button for its currency is brought in. When a
		// copy is owned, only Open is shown.
		if (bMustBuy)
		{
			if (DescriptionLabel != null)
			{
				DescriptionLabel.text = Strings.GetString(draftPick.Description);
			}
			if (PriceSoftLabel != null)
			{
				// Both price labels get the same price, since only one Buy button is visible at a
				// time.
				PriceSoftLabel.text = draftPick.GetPriceForUser().ToString();
			}
			if (PriceHardLabel != null)
			{
				PriceHardLabel.text = draftPick.GetPriceForUser().ToString();
			}
			if (draftPick.PriceCurrencyType == ECurrencyType.SOFT)
			{
				if (OpenButtonController != null)
				{
					OpenButtonController.DismissImmediate();
				}
				if (BuySoftButtonController != null)
				{
					BuySoftButtonController.BringIn();
				}
				if (BuyHardButtonController != null)
				{
					BuyHardButtonController.DismissImmediate();
				}
			}
			else
			{
				if (OpenButtonController != null)
				{
					OpenButtonController.DismissImmediate();
				}
				if (BuySoftButtonController != null)
				{
					BuySoftButtonController.DismissImmediate();
				}
				if (BuyHardButtonController != null)
				{
					BuyHardButtonController.BringIn();
				}
			}
		}
		else
		{
			if (OpenButtonController != null)
			{
				OpenButtonController.BringIn();
			}
			if (BuySoftButtonController != null)
			{
				BuySoftButtonController.DismissImmediate();
			}
			if (BuyHardButtonController != null)
			{
				BuyHardButtonController.DismissImmediate();
			}
		}
	}

	private void InitFirstPlayers()
	{
		// Resets the strip to its top before the first three slots are refilled.
		PlayersListRoot.transform.localPosition = Vector3.zero;
		PlayerData player = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick);
		if (player == null)
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup();
			Close();
			return;
		}
		// Holds the chosen player plus the lowest- and highest-rated players relative to it. The
		// loop below draws from it without replacement, so the three land in a random order at y
		// 0, 120 and 240 with the default spacing.
		List<PlayerData> list = new List<PlayerData> { player, AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, player), AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, player) };
		for (int i = 0; i < INITIAL_ITEMS_COUNT; i++)
		{
			int index = Random.Range(0, list.Count);
			AddPlayerEntry(list[index], i, (float)i * DefaultItemSpacing);
			list.RemoveAt(index);
		}
	}

	private void InitRestPlayers()
	{
		// Starts just below the three initial items, at 360 with the default spacing of 120.
		float fItemY = 3f * DefaultItemSpacing;
		for (int i = INITIAL_ITEMS_COUNT; i < ROULETTE_ENTRIES_COUNT - 3; i++)
		{
			PlayerData player = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick);
			AddPlayerEntry(player, i, fItemY);
			// Indices 3 to 5 advance by DefaultItemSpacing, 6 to 34 by DoubleItemSpacing, and 35
			// to 36 by the default again. For example, slot 6 sits at 720 and slot 7 at 960.
			if (i > 5 && i < 40 - 5)
			{
				fItemY += DoubleItemSpacing;
			}
			else
			{
				fItemY += DefaultItemSpacing;
			}
		}
		// The winner is drawn separately and placed at slot 38. A coin flip decides whether the
		// lowest-rated neighbour goes above it or below it.
		playerToBuy = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick);
		if (Random.Range(0f, 1f) > 0.5f)
		{
			AddPlayerEntry(AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerToBuy), 37, fItemY);
			fItemY += DefaultItemSpacing;
			AddPlayerEntry(playerToBuy, 38, fItemY);
			fItemY += DefaultItemSpacing;
			AddPlayerEntry(AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerToBuy), 39, fItemY);
			fItemY += DefaultItemSpacing;
		}
		else
		{
			AddPlayerEntry(AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerToBuy), 37, fItemY);
			fItemY += DefaultItemSpacing;
			AddPlayerEntry(playerToBuy, 38, fItemY);
			fItemY += DefaultItemSpacing;
			AddPlayerEntry(AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerToBuy), 39, fItemY);
			fItemY += DefaultItemSpacing;
		}
	}

	private void AddPlayerEntry(PlayerData player, int index, float y)
	{
		// y is used only when the slot's item is first created. A reused item keeps its original
		// position and only gets new player data.
		if (potentialPlayerInstances[index] == null)
		{
			GameObject gameObject = (GameObject)Object.Instantiate(PlayerItemPrefab);
			if (gameObject != null)
			{
				gameObject.transform.parent = PlayersListRoot;
				gameObject.transform.localPosition = new Vector3(0f, 0f - y, 0f);
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localRotation = Quaternion.identity;
				potentialPlayerInstances[index] = gameObject.GetComponent<FreeAgentNewItem>();
			}
		}
		potentialPlayerInstances[index].Set(player.ID, null);
	}

	private void DraftPressed()
	{
		if (OpenButtonController != null)
		{
			OpenButtonController.DismissImmediate();
		}
		if (BuySoftButtonController != null)
		{
			BuySoftButtonController.DismissImmediate();
		}
		if (BuyHardButtonController != null)
		{
			BuyHardButtonController.DismissImmediate();
		}
		if (CloseButtonController != null)
		{
			CloseButtonController.DismissImmediate();
		}
		// Ownership is read before buying or popping a copy, so it reflects the state when the
		// press happened.
		bool bMustBuy = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0;
		// Must run before buying or opening, because OnDraftPickOpen reads playerToBuy.
		InitRestPlayers();
		if (bMustBuy)
		{
			AppManager.Instance.StorageManager.BuyDraftPick(draftPick, OnDraftPickBuyComplete);
		}
		else
		{
			OnDraftPickOpen();
		}
		// Sets this per-user flag the first time a premium pick is opened and saves the stats
		// immediately.
		if (draftPick.IsPremium && !AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
		{
			AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick = true;
			AppManager.Instance.StorageManager.SaveUserStatsData(null);
		}
	}

	/// <summary>
	/// Ends the current group early by resetting and disabling its running tweens. Update then sees
	/// the roll as finished on its next frame.
	/// </summary>
	private void SkipPressed()
	{
		if (!started)
		{
			return;
		}
		for (int i = 0; i < rollTweens.Length; i++)
		{
			if (rollTweens[i].tweenGroup == currentTweenGroup && rollTweens[i].enabled)
			{
				rollTweens[i].Reset();
				rollTweens[i].enabled = false;
			}
		}
	}

	private void Spin()
	{
		OpenButtonController.Dismiss();
		if (rollTweens != null && rollTweenGroups != null && rollTweenGroups.Length > 0)
		{
			// Chooses which set of tweens animates this roll.
			currentTweenGroup = rollTweenGroups[Random.Range(0, rollTweenGroups.Length)];
			for (int i = 0; i < rollTweens.Length; i++)
			{
				if (rollTweens[i].tweenGroup == currentTweenGroup)
				{
					rollTweens[i].Reset();
					rollTweens[i].Play(true);
				}
			}
		}
		started = true;
		SelectorObject.SetActive(true);
		ListDescriptionLabel.gameObject.SetActive(false);
		RollDescriptionLabel.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (started)
		{
			// The roll counts as finished once no tween in the current group is still enabled.
			// Clearing started first means the acquired dialog is shown only once.
			bool bRollFinished = true;
			for (int i = 0; i < rollTweens.Length; i++)
			{
				if (rollTweens[i].tweenGroup == currentTweenGroup && rollTweens[i].enabled)
				{
					bRollFinished = false;
				}
			}
			if (bRollFinished)
			{
				started = false;
				ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);
			}
		}
	}

	/// <summary>
	/// Disables tweens of every group, not only the current one, and shows the acquired dialog
	/// directly instead of waiting for Update.
	/// </summary>
	public void StopSpin()
	{
		for (int i = 0; i < rollTweens.Length; i++)
		{
			rollTweens[i].enabled = false;
		}
		started = false;
		ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);
	}

	/// <summary>
	/// Runs when the acquired dialog closes. It shows Open, redraws the first three slots with new
	/// random players and switches the button labels to their "again" text.
	/// </summary>
	public void OnNotificationClose(bool unused)
	{
		OpenButtonController.BringIn();
		InitFirstPlayers();
		UpdateButtonsAndPrices(true);
	}

	/// <summary>
	/// On failure, the dialog resets exactly as after a finished roll, and no spend is reported.
	/// </summary>
	public void OnDraftPickBuyComplete(bool success)
	{
		if (success)
		{
			GameAnalytics.ReportCurrencySpentOnAnItem(draftPick.PriceCurrencyType == ECurrencyType.HARD, draftPick.GetPriceForUser(), draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			OnDraftPickOpen();
		}
		else
		{
			OnNotificationClose(false);
		}
	}

	private void OnDraftPickOpen()
	{
		// The progress indicator stays up until OnDraftPickOpenComplete hides it after the
		// draft-pick save.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		// Removes one owned copy of this pick by its ID.
		AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Pop(draftPick.ID);
		AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(playerToBuy.ID);
		AppManager.Instance.StorageManager.SaveInactivePlayersData(null);
		bool bMiscDataChanged = false;
		// Counts only the user's first 5 picks, and separately the first 3 hard-currency picks.
		// Each report sends the incremented count, and misc data is saved once if either counter
		// changed.
		if (AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter < 5)
		{
			AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter++;
			GameAnalytics.ReportUsersEarlyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter, draftPick.Name, playerToBuy.ID, playerToBuy.OverallRating, playerToBuy.Firstname + " " + playerToBuy.Lastname);
			bMiscDataChanged = true;
		}
		if (AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter < 3 && draftPick.PriceCurrencyType == ECurrencyType.HARD)
		{
			AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter++;
			GameAnalytics.ReportUsersEarlyHardCurrencyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter, draftPick.Name, playerToBuy.ID, playerToBuy.OverallRating, playerToBuy.Firstname + " " + playerToBuy.Lastname);
			bMiscDataChanged = true;
		}
		if (bMiscDataChanged)
		{
			AppManager.Instance.StorageManager.SaveMiscUserData(null);
		}
		// rosterPos is filled through the out parameter; the roster is saved only when the player
		// was actually placed.
		bool bPlacedOnRoster = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(playerToBuy.ID, out rosterPos);
		if (bPlacedOnRoster)
		{
			AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bSaveUserTieredSpendingData: false, null);
		}
		// Saved last; its callback continues the flow into Spin.
		AppManager.Instance.StorageManager.SaveDraftPicksOwned(OnDraftPickOpenComplete);
	}

	public void OnDraftPickOpenComplete(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
		// The roll starts only after the save callback has returned.
		Spin();
		if (draftPick != null)
		{
			GameAnalytics.ReportDraftPickOpen(draftPick.Name, playerToBuy.OverallRating);
		}
	}
}
