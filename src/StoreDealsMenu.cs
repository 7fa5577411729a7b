/*
 * Builds the store's deals list in a UIVTable by clearing it and appending headers, sale banners
 * and offer rows made from prefabs, choosing which offers to show from the user's progress,
 * purchases and configuration. Refresh rebuilds the whole list each time it runs, and Init must
 * set up the table before the first Refresh. Each purchase flow stores the chosen draft pick,
 * player or consumable pack in a private field and then starts the purchase through
 * StorageManager, ShellManager or the parent menu. Completion callbacks read those fields back to
 * report analytics, show dialogs and refresh the list. A free agent purchase ends in
 * OnDraftPickOpenComplete, which shows the acquired-player dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;

public class StoreDealsMenu : ShellMenu
{
	public GameObject    draftPickNewItemPrefab;
	public GameObject    freeAgentNewItemPrefab;
	public GameObject    tradeNewItemPrefab;
	public GameObject    UpgradeItemPrefab;
	public GameObject    consumablePrefab;
	public GameObject    starterPackItemPrefab;
	public GameObject    whalePackItemPrefab;
	public GameObject    playerPacksItemPrefab;
	public GameObject    positionDraftPickItemPrefab;		
	public GameObject    saleTopItemPrefab;
	public GameObject    saleBottomItemPrefab;
	public GameObject    draftPicksHeaderPrefab;
	
	public UIVTable      table;
	
	/// <summary>
	/// Set by OnFreeAgentItemClick and read by PlaceFreeAgentOnRoster and OnDraftPickOpenComplete.
	/// On success that callback reads its ID, so it must be set before the purchase completes.
	/// </summary>
	private PlayerData                _playerToBuy;
	/// <summary>
	/// Set by OnDraftPickInfo and OnDraftPickBuy and read in OnDraftPickBuyComplete for analytics
	/// and for opening the pick.
	/// </summary>
	private DraftPick                 _draftPickToBuy;
	/// <summary>
	/// Set by OnConsumableItemClick so that OnBuyConsumable can name the pack in its dialog and
	/// analytics.
	/// </summary>
	private ConsumablePack            _productToBuy;
	/// <summary>
	/// Holds the currency chosen at click time, so PlaceFreeAgentOnRoster reports the price in the
	/// same currency that was charged.
	/// </summary>
	private ECurrencyType             _playerToBuyCurrencyType;
	/// <summary>
	/// Receives the roster position from AddNewlyAcquiredPlayerToTeam through its out parameter.
	/// </summary>
	private ERosterPositionType       _rosterPos;
	private DraftPickNewItem          _draftPickNewItemForHelpItem;
	/// <summary>
	/// ReportDraftPickOpen runs in OnDraftPickOpenComplete only when this is non-null.
	/// </summary>
	private DraftPick                 _draftPickOpened;
	/// <summary>
	/// The positional offer needs at least 5 wins and then shows on every fifth win: for example 5,
	/// 10 and 15 pass, but 12 gives (12-5)%5 = 2 and fails.
	/// </summary>
	private const int				DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS = 5;

	public override void Init()
	{
		base.Init();
		
		// The table must be initialised before Refresh clears it and adds rows to it.
		table.Init();
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	void Update()
	{
	}

	public override void Refresh()
	{
		// Clearing first stops a repeated Refresh from duplicating rows, and resetting the scroll
		// keeps the view from pointing past a shorter list.
		table.Clear();
		table.SetScrollY(0.0f);
		
		UserData ud = AppManager.Instance.StorageManager.UserData;
		// The fan rewards row is added only while a tiered spending event is visible right now.
		UserTieredSpendingEventData utsData = ud.UserTieredSpendingData.GetVisibleForRightNow();
		if (utsData != null)
		{
			AddFanRewardsItem(utsData);
		}

		// When forced visible, every configured specialty pack is listed. The division-based pack
		// below is still checked separately.
		if (AppManager.Instance.StorageManager.Configuration.SpecialtyPacksForceVisible)
		{
			AddHeader(Strings.GetString("SPECIALTY PACKS"));
			foreach (SpecialtyPack whp in AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.Items)
			{
				AddWhalePackItem(whp);
			}
		}
		
		// If a division-based pack exists, it takes the place of the "GREAT DEAL!" offers.
		// Otherwise those offers need a division rank above zero or at least one monetized
		// purchase.
		SpecialtyPack whalePack = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetDivisionBasedSpecialtyPackToShowNow();
		if (whalePack != null) 
		{
			AddWhalePackItem(whalePack);
		}

		//Positional draft picks every X number of wins
		else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0 ||
		         AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
		{
			// The positional draft pick offer wins over player packs. For example, with 12 wins
			// the modulo check fails, so player packs are shown if the configuration has any.
			if (AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks != null &&
			    AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks.Items != null &&
			    AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks.Items.Length > 0 &&
			    AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins >= DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS &&
			    ((AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins - DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS) % DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS) == 0)
			{
				AddHeader(Strings.GetString("GREAT DEAL!"));
				AddPositionDraftPicksItem();
			}
			else if (AppManager.Instance.StorageManager.Configuration.PlayerPacks != null &&
			         AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items != null &&
			         AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items.Length > 0)
			{
				AddHeader(Strings.GetString("GREAT DEAL!"));
				AddPlayerPacksItem();
			}
		}

		{
			DraftPick dp = null;
			// Users at division rank 0 are offered the second-round pick and everyone else the
			// first-round pick. If the ID is not found, the whole section is skipped.
			if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0) {
				dp = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("SecondRoundDraftPick");
			} else {
				dp = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("FirstRoundDraftPick");
			}
			if (dp != null)
			{
				AddHeader(Strings.GetString("SUGGESTED DRAFT PICK"));
				// The sale banners bracket the item row, one above and one below. Each is added
				// only while the pick is on sale.
				if (dp.IsCurrentlyOnSale()) {
					AddTopSaleItem();
				}
				AddDraftPickItem(dp);
				if (dp.IsCurrentlyOnSale()) {
					AddBottomSaleItem();
				}
			}
		}
		
		List<string> freeAgentIds = AppManager.Instance.StoreManager.GetFreeAgentIds();
		if (freeAgentIds.Count > 0)
		{
			// Find highest overall.
			PlayerData bestPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(freeAgentIds[0]);
			float bestOverall = bestPlayer.OverallRating;
			string bestPlayerId = freeAgentIds[0];
			// The comparison is strict, so on equal ratings the earlier ID in the list is kept.
			for (int i=1; i<freeAgentIds.Count; i++)
			{
				PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(freeAgentIds[i]);
				if (pd.OverallRating > bestOverall)
				{
					bestOverall = pd.OverallRating;
					bestPlayerId = freeAgentIds[i];
				}
			}
			
			AddHeader(Strings.GetString("TOP FREE AGENT"));
			AddFreeAgentItem(bestPlayerId);
		}
		
		UpgradesOwned upgradeData = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
		// The coach with the lowest level is recommended. Ties go to the first category checked,
		// in the order hitting, pitching, trainer, base. For example, levels 3, 2, 2 and 4 give
		// PitchingCoach at level 2.
		int    minLevel = upgradeData.GetUpgradeLevel(EUpgradeCategory.HittingCoach);
		EUpgradeCategory category = EUpgradeCategory.HittingCoach;
		int    tempLevel = upgradeData.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
		if (tempLevel < minLevel)
		{
			minLevel = tempLevel;
			category = EUpgradeCategory.PitchingCoach;
		}
		tempLevel = upgradeData.GetUpgradeLevel(EUpgradeCategory.Trainer);
		if (tempLevel < minLevel)
		{
			minLevel = tempLevel;
			category = EUpgradeCategory.Trainer;
		}
		tempLevel = upgradeData.GetUpgradeLevel(EUpgradeCategory.BaseCoach);
		if (tempLevel < minLevel)
		{
			minLevel = tempLevel;
			category = EUpgradeCategory.BaseCoach;
		}
		
		Upgrade upgrade = upgrades.GetByCategory(category);
		
		AddHeader(Strings.GetString("RECOMMENDED COACH"));
		int nextLevel = minLevel + 1;
		int maxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();
		
		bool izSale = false;
		// At the maximum level there is no next cost to check, so no sale banner is shown, but the
		// upgrade row is still added.
		if (nextLevel <= maxLevel)
		{
			UpgradeCost cost = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel(nextLevel);
			if (cost.IsCurrentlyOnSale()) 
			{
				AddTopSaleItem();
				izSale = true;
			}
		}
		
		AddUpgradeItem(upgrade.Category);
		
		if (izSale) 
		{
			AddBottomSaleItem();
		}

		Consumables consumables = AppManager.Instance.StorageManager.Configuration.Consumables;
		Consumable consumable = consumables.FindByCategory("Bonus Game");

		if (consumable != null) {
			// Collects up to the first three packs in configuration order whose category matches.
			// Slots not filled stay null.
			ConsumablePack[]   productsToDisplay = new ConsumablePack[3];
			int productCount = 0;
			ConsumablePack[] items = AppManager.Instance.StorageManager.Configuration.ConsumablePacks.Items;
			foreach (ConsumablePack cp in items) {
				if (cp.Category == consumable.Category) {
					productsToDisplay[productCount] = cp;
					productCount++;
					if (productCount >= 3) {
						break;
					}
				}
			}
			
			// The sale check runs once for each banner, on the same array.
			if (productCount > 0) {
				AddHeader(Strings.GetString("PLAY NOW BOOST"));
				if (AreAnyOfThesePacksCurrentlyOnSale(productsToDisplay)) {
					AddTopSaleItem();
				}
				AddConsumableItem(productsToDisplay, consumable);
				if (AreAnyOfThesePacksCurrentlyOnSale(productsToDisplay)) {
					AddBottomSaleItem();
				}
			}
		}
	}

	private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
	{
		// This row comes from the parent menu rather than a prefab on this component.
		GameObject obj = parent.CreateFullFanRewardsItem();
		if (obj != null) {
			table.AddItem(obj, null);
			// Events on the row are forwarded to the table's game object, as is done for the other
			// rows.
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
			
			TieredSpenderItem tsi = obj.GetComponent<TieredSpenderItem>();
			if (tsi != null) {
				tsi.Init(utsed);
			}
		}
	}

	private void AddPlayerPacksItem()
	{
		GameObject obj = (GameObject)Instantiate(playerPacksItemPrefab);
		if (obj != null) {
			table.AddItem(obj, null);
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
			
			// Passing true also gathers buttons on inactive children. Each button is pointed at
			// this menu, so its messages reach handlers here.
			UIButtonMessageWithParam[] butmessageArr = obj.GetComponentsInChildren<UIButtonMessageWithParam>(true);
			for (int i = 0; i < butmessageArr.Length; ++i) {
				butmessageArr[i].target = gameObject;
			}
		}
	}

	private void AddPositionDraftPicksItem()
	{
		GameObject obj = (GameObject)Instantiate(positionDraftPickItemPrefab);
		if (obj != null)
		{
			PositionDraftViewDialogItem pdpi = obj.GetComponent<PositionDraftViewDialogItem>();
			table.AddItem(obj, null);
			// Pressing info on this row plays a sound and opens the parent's position draft picks
			// dialog.
			pdpi.Set(PositionalDraftPickInfoPressed);
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}

	private void AddWhalePackItem(SpecialtyPack whalePack)
	{
		GameObject obj = (GameObject)Instantiate(whalePackItemPrefab);
		if (obj != null)
		{
			WhalePackItem whpi = obj.GetComponent<WhalePackItem>();
			table.AddItem(obj, null);
			// The row receives the pack and calls OnWhalePackBuy when it is bought.
			whpi.Set(whalePack, OnWhalePackBuy);
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	void ThreePlayerSetsInfoPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		parent.ShowThreePlayerPacksDialog();
	}
	
	void PositionalDraftPickInfoPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		parent.ShowPositionDraftPicksDialog();
	}

	private void OnWhalePackBuy(SpecialtyPack specialtyDivisionPack)
	{
		if (specialtyDivisionPack != null)
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			// The purchase is started with the pack's IAP product ID, and the click is then
			// reported to analytics.
			ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
			GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
		}
	}

	private void AddDraftPickItem(DraftPick dp)
	{
		GameObject obj = (GameObject)Instantiate(draftPickNewItemPrefab);
		if (obj != null)
		{
			DraftPickNewItem item = obj.GetComponent<DraftPickNewItem>();
			table.AddItem(obj, null);
			item.Set(dp);
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	void OnDraftPickInfo(DraftPick dp)
	{
		// ProposeClick gates the action on this menu's collider. If it returns false, nothing else
		// runs.
		if (!ShellManager.Instance.ProposeClick(gameObject.collider)) return;
		
		_draftPickToBuy = dp;
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp)) {
			// Info and buy open the same popup and differ only in the second argument.
			parent.ShowDraftPickPopup(_draftPickToBuy, false);
		}
		else {
			parent.ShowNoPlayersAvailablePopup();
		}
	}

	void OnDraftPickBuy(DraftPick dp)
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider)) return;
		
		_draftPickToBuy = dp;
		
		// If the user has never owned a draft pick before.
		// Don't blow his mind with help.  First time users can always buy the appropriate card for their division.
		if (AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks() == false)
		{
			// This flag is turned off again in OnDraftPickBuyComplete, whether or not the purchase
			// succeeded.
			AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
		}
		
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp)) {
			parent.ShowDraftPickPopup(_draftPickToBuy, true);
		}
		else {
			parent.ShowNoPlayersAvailablePopup();
		}
	}
	
	void OnDraftPickOpen(DraftPick dp)
	{
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp)) {
			parent.ShowDraftPickPopup(dp, true);
		}
		else {
			parent.ShowNoPlayersAvailablePopup();
		}
	}
	
	/// <summary>
	/// On success, spending is reported under the FirstRoundDraftPick reward category whichever
	/// pick was bought, and the pick is then opened. On failure the list is rebuilt.
	/// </summary>
	public void OnDraftPickBuyComplete(bool success)
	{
		AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = false;
		
		if (success)
		{
			GameAnalytics.ReportCurrencySpentOnAnItem(_draftPickToBuy.PriceCurrencyType == ECurrencyType.HARD,
			                                          _draftPickToBuy.GetPriceForUser(),
			                                          _draftPickToBuy.Name,
			                                          RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			OnDraftPickOpen(_draftPickToBuy);
		}
		else
		{
			Refresh();
		}
	}
	
	public void OnDraftPickOpenComplete(bool success)
	{
		// The network progress is hidden and the menus are updated on both success and failure.
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		ShellManager.Instance.UpdateMenusAfterPlayerBought();

		if (success)
		{

			// Uses _playerToBuy, so on success it must hold the player that was acquired.
			ShellManager.Instance.ShowDialogPlayerAcquired(_playerToBuy.ID, OnNotificationClose);
			if (_draftPickOpened != null) 
			{
				GameAnalytics.ReportDraftPickOpen(_draftPickOpened.Name, _playerToBuy.OverallRating);
			}
		}
	}
	
	public void OnNotificationClose(bool success)
	{
	}
	
	void AddTopSaleItem()
	{
		GameObject obj = (GameObject)Instantiate(saleTopItemPrefab);
		if (obj != null) {
			SaleTopItem sti = obj.GetComponent<SaleTopItem>();
			table.AddItem(obj, null);
			sti.Set(Strings.GetString("SALE!"));
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	void AddBottomSaleItem()
	{
		GameObject obj = (GameObject)Instantiate(saleBottomItemPrefab);
		if (obj != null) {
			SaleBottomItem sbi = obj.GetComponent<SaleBottomItem>();
			table.AddItem(obj, null);

			// The banner counts down to the end of the active sale. With no active sale, it gets
			// the current time.
			ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
			if (sale != null) {
				sbi.Set(sale.SaleEndDate);
			}
			else {
				sbi.Set(AppManager.Instance.StorageManager.CurrentDateTime());			
			}

			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	void AddFreeAgentItem(string playerId)
	{
		GameObject obj = (GameObject)Instantiate(freeAgentNewItemPrefab);
		if (obj != null) {
			FreeAgentNewItem item = obj.GetComponent<FreeAgentNewItem>();
			if (item != null) {
				table.AddItem(obj, null);
				item.Set(playerId, OnFreeAgentItemClick);
				ShellMenu.SetForwardEventsTarget(gameObject, table.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Buys one player through the player pack path, putting the price in the chosen currency slot
	/// and zero in the other.
	/// </summary>
	public void OnFreeAgentItemClick(PlayerData player, ECurrencyType type)
	{
		Debug.Log("Buying Free Agent");
		_playerToBuy = player;
		
		_playerToBuyCurrencyType = type;
		FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(player);
		
		List<PlayerData> playersToPurchase = new List<PlayerData>();
		playersToPurchase.Add(_playerToBuy);
		
		if (type == ECurrencyType.HARD) {
			// PlaceFreeAgentOnRoster runs as the completion callback.
			AppManager.Instance.StorageManager.PurchasePlayerPack(playersToPurchase, null, null,
			                                                      0, cost.HardCurrencyPrice, PlaceFreeAgentOnRoster);
		} else {		
			AppManager.Instance.StorageManager.PurchasePlayerPack(playersToPurchase, null, null,
			                                                      cost.SoftCurrencyPrice, 0, PlaceFreeAgentOnRoster);
		}	

	}
	
	public void PlaceFreeAgentOnRoster(bool bSuccess)
	{
		if (bSuccess) 
		{
			bool bUpdateRoster = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(_playerToBuy.ID, out _rosterPos);
			// The roster and the inactive player data are saved only when adding the player
			// changed the team.
			if (bUpdateRoster)
			{
				AppManager.Instance.StorageManager.SaveRosterData(null);
				AppManager.Instance.StorageManager.SaveInactivePlayersData(null);
			}
			
			bool isHC;
			int price;
			// The cost is looked up again here to report the price in the currency chosen at click
			// time.
			FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(_playerToBuy);
			if (_playerToBuyCurrencyType == ECurrencyType.HARD)
			{
				isHC = true;
				price = cost.HardCurrencyPrice;
			}
			else
			{
				isHC = false;
				price = cost.SoftCurrencyPrice;
			}
			
			string starsString = string.Format("{0} Stars", cost.Stars);
			GameAnalytics.ReportCurrencySpentOnAnItem(isHC, price, starsString, "Free Agent");
		}
		
		// Clearing it makes OnDraftPickOpenComplete skip ReportDraftPickOpen.
		_draftPickOpened = null;	// free agents don't add to stat
		OnDraftPickOpenComplete(bSuccess);
	}
	
	void AddUpgradeItem(EUpgradeCategory category)
	{
		GameObject obj = (GameObject)Instantiate(UpgradeItemPrefab);
		if (obj != null) {
			UpgradeItem item = obj.GetComponent<UpgradeItem>();
			if (item != null) {
				table.AddItem(obj, null);
				item.Set(category);
			}
			ShellMenu.SetForwardEventsTarget(gameObject, table.gameObject);
		}
	}
	
	void AddConsumableItem(ConsumablePack[] aPacks, Consumable cType)
	{
		GameObject obj = (GameObject)Instantiate(consumablePrefab);
		if (obj != null)
		{
			int i, j;
			{
				bool izBubbleUp = false;
				// Compares the pairs (0,1), (0,2) and (1,2), sorting the three slots by ascending
				// Quantity with nulls moved to the end. For example, [5, null, 1] becomes [1,
				// null, 5] and then [1, 5, null]. This sorts the caller's array in place.
				for (i = 0; i < 2; ++i) {
					for (j = i+1; j < 3; ++j) {
						izBubbleUp = false;
						if (aPacks[i] == null) {
							izBubbleUp = true;
						} else if (aPacks[j] == null) {
							izBubbleUp = false;
						} else if (aPacks[i].Quantity > aPacks[j].Quantity) {
							izBubbleUp = true;
						}
						if (izBubbleUp) {
							ConsumablePack t = aPacks[i];
							aPacks[i] = aPacks[j];
							aPacks[j] = t;
						}
					} // inner for loop
				} // outer for loop
			}
			ConsumableItem item = obj.GetComponent<ConsumableItem>();
			if (item != null)
			{
				table.AddItem(obj, null);
				// The count is always 3, even when some slots are null.
				item.Set(aPacks, 3, cType, OnConsumableItemClick);
			}
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	void OnConsumableItemClick(ConsumablePack consumablePack)
	{
		_productToBuy = consumablePack;
		// OnBuyConsumable receives the result code.
		AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyConsumable, false, false);
	}

	public void OnBuyConsumable(StorageManagerReturnCode code)
	{
		if (code == StorageManagerReturnCode.Success)
		{
			// On success this shows the purchased dialog and rebuilds the list, then reports
			// spending using the stored pack. Other return codes do nothing here.
			ShellManager.Instance.ShowConsumeablePurchasedDialog(_productToBuy.Category, _productToBuy.Quantity, false, OnNotificationClose);
			Refresh();
			
			int    cost = _productToBuy.GetPriceForUser();
			bool   isHC = _productToBuy.PriceCurrencyType == ECurrencyType.HARD;
			GameAnalytics.ReportCurrencySpentOnAnItem(isHC, cost, _productToBuy.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));
		}
	}


	
	void AddHeader(string title)
	{
		// Every section title reuses the draft picks header prefab.
		GameObject obj = (GameObject)Instantiate(draftPicksHeaderPrefab);
		if (obj != null) {
			table.AddItem(obj, null);
			DraftPicksHeader dphi = obj.GetComponent<DraftPicksHeader>();
			dphi.Set(title);
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	private bool AreAnyOfThesePacksCurrentlyOnSale(ConsumablePack[] apacks)
	{
		int count = apacks.Length;
		for (int i = 0; i < count; ++i) {
			// Null slots left by the three-slot array are skipped.
			if (apacks[i] != null && apacks[i].IsCurrentlyOnSale()) {
				return true;
			}
		}
		return false;
	}
}
