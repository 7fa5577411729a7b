/*
 * Integration tests for the store flows. Each test boots the game host and builds a minimal
 * ShellManager with Shell(). It then drives menu rows and dialogs by calling their click or
 * message handlers, and steps the engine until a popup or a balance shows that the purchase
 * finished. Most assertions compare the local user's currencies and owned items with the server's
 * currency, so both sides of a purchase are checked. Expected balances start from the 20 hard
 * currency a booted user holds, plus whatever gold each test adds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreJobTests
{
	// The shell scene isn't written: a ShellManager holding only what these jobs reach (its Start doesn't run).
	static ShellManager Shell()
	{
		ShellManager shell = GameHost.Shell();
		shell.enabled = false;
		// Every menu slot points at one shared ShellMenu, so shell code that switches to any store
		// menu finds a non-null target; DraftPicksMenu later replaces draftPicksMenu and
		// storeFreeAgentsMenu.
		shell.mainMenu = shell.teamPitchersMenu = shell.teamBattersMenu = shell.consumablesMenu = shell.draftPicksMenu =
			shell.storeUpgradesMenu = shell.storeFranchiseMenu = shell.storeFreeAgentsMenu = GameHost.Menu<ShellMenu>(shell);
		shell.playerAcquiredPrefab = GameHost.Prefab<DialogPlayerAcquired>();
		shell.playerAcquiredPrefab.GetComponent<DialogPlayerAcquired>().StarRatingPrefab = EngineHost.Prefab<StarRating>();
		shell.notificationDialogPrefab = GameHost.Prefab<DialogNotification>();
		shell.consumeablePurchasedPrefab = EngineHost.Prefab<DialogConsumeablePurchased>();
		shell.dialogThreePlayerSetsPrefab = GameHost.Prefab<DialogPlayerPacks>();
		DialogPlayerPacks packs = shell.dialogThreePlayerSetsPrefab.GetComponent<DialogPlayerPacks>();
		// The pack dialog's item template is a child found by name in the prefab; its empty
		// PlayerItems array gives it no player slots.
		packs.PlayerPackItem = EngineHost.PrefabChild(shell.dialogThreePlayerSetsPrefab, "PlayerPackItem").gameObject.AddComponent<PlayerPackItem>();
		packs.PlayerPackItem.PlayerItems = new FreeAgentNewItem[0];
		packs.FilterList = EngineHost.PrefabChild(shell.dialogThreePlayerSetsPrefab, "FilterList").gameObject.AddComponent<UIPopupList>();
		shell.noPlayersAvailableDialogPrefab = shell.notEnoughCurrencyDialogPrefab = EngineHost.Prefab<DialogOk>();
		shell.draftPickDialogPrefab = GameHost.Prefab<DialogOpenDraftPick>();
		shell.draftPickDialogPrefab.GetComponent<DialogOpenDraftPick>().PlayerItemPrefab = EngineHost.Prefab<FreeAgentNewItem>();
		return shell;
	}

	/// <summary>
	/// Sets every row prefab before Init so the rows Init builds can be spawned. Registering the
	/// menu as both draftPicksMenu and storeFreeAgentsMenu sends shell calls aimed at either one to
	/// this menu.
	/// </summary>
	static StoreDraftPicksMenu DraftPicksMenu(ShellManager shell)
	{
		StoreDraftPicksMenu menu = GameHost.Menu<StoreDraftPicksMenu>(shell);
		menu.draftPickNewItemPrefab = GameHost.Prefab<DraftPickNewItem>();
		menu.freeAgentNewItemPrefab = EngineHost.Prefab<FreeAgentNewItem>();
		menu.tradeNewItemPrefab = EngineHost.Prefab<TradeNewItem>();
		menu.playerPacksItemPrefab = EngineHost.Prefab<UIButtonMessageWithParam>();
		menu.positionDraftItemPrefab = GameHost.Prefab<PositionDraftItem>();
		menu.draftPicksHeaderPrefab = EngineHost.Prefab<DraftPicksHeader>();
		shell.draftPicksMenu = shell.storeFreeAgentsMenu = menu;
		menu.Init();
		return menu;
	}

	/// <summary>
	/// Scans the children of the menu, inactive objects included because of the true argument, and
	/// returns the first T that satisfies match, or null when none does. A caller that clicks a
	/// null result throws a NullReferenceException.
	/// </summary>
	static T Row<T>(Component menu, System.Func<T, bool> match) where T : Component
	{
		foreach (T row in menu.GetComponentsInChildren<T>(true))
		{
			if (match(row)) return row;
		}
		return null;
	}

	/// <summary>
	/// Copies the configured player list and drops each player the user owns, so the drop in count
	/// between two calls shows how many players a purchase added.
	/// </summary>
	static List<PlayerData> Unowned()
	{
		List<PlayerData> list = new List<PlayerData>(GameHost.Storage.PlayerDataList.Players);
		list.RemoveAll(p => GameHost.User.IsPlayerOwned(p.ID, false));
		return list;
	}


	[Fact]
	public void Job10_DraftPicksPlayerPacksAndPositionDrafts()
	{
		GameHost.Boot();
		ShellManager shell = Shell();
		UserData user = GameHost.User;
		DraftPick first = GameHost.Storage.Configuration.GetDraftPick("FirstRoundDraftPick");
		List<PlayerData> unowned = Unowned();
		// Adds 125 gold to the booted 20, which gives 145 before the pick is bought.
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, 125);

		// A first-round pick bought for gold from the store's list opens at once and rolls a player.
		StoreDraftPicksMenu menu = DraftPicksMenu(shell);
		Row<DraftPickNewItem>(menu, r => r.abbreviation.text == "1ST").ClickAction();
		GameHost.StepUntil(() => GameHost.Popup<DialogPlayerAcquired>(ShellManager.Instance) != null);
		// The first-round pick costs 25, so 145 - 25 = 120, which matches the server. Ownes
		// returns 0 because the pick was used up when it opened.
		Assert.Equal(145 - 25, user.HardCurrency);
		Assert.Equal(120, GameHost.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(0, user.DraftPicksOwned.Ownes(first));
		// The new player is the one from the earlier unowned list that the user now owns; the
		// dialog's name label must start with that player's upper-cased full name.
		PlayerData player = unowned.Find(p => user.IsPlayerOwned(p.ID, false));
		Assert.Equal(unowned.Count - 1, Unowned().Count);
		Assert.StartsWith(player.Firstname.ToUpper() + " " + player.Lastname.ToUpper(), GameHost.Popup<DialogPlayerAcquired>(ShellManager.Instance).NameLabel.text);

		// A relief pitcher draft by position.
		Row<PositionDraftItem>(menu, r => r.labelSlot.text == "RP").ClickAction();
		// Waits until a second player leaves the unowned pool; the RP draft costs 30 gold, taking
		// 120 down to 90.
		GameHost.StepUntil(() => Unowned().Count == unowned.Count - 2);
		Assert.Equal(120 - 30, GameHost.ServerCurrency(ECurrencyType.HARD));
		// Picks a newly owned player other than the first pick, who must not be a batter.
		Assert.False(unowned.Find(p => p != player && user.IsPlayerOwned(p.ID, false)).IsBatter());

		// The three-player pack: all its players join for the pack's gold price.
		menu.ThreePlayerSetsInfoPressed();
		PlayerPack pack = GameHost.Storage.Configuration.PlayerPacks.Items[0];
		GameHost.Popup<DialogPlayerPacks>(ShellManager.Instance).SendMessage("BuyPressed");
		// The pack price comes from GetHardCurrencyPriceForUser, so the wait is for 90 minus that
		// price rather than a fixed number.
		GameHost.StepUntil(() => user.HardCurrency == 90 - pack.GetHardCurrencyPriceForUser());
		foreach (PlayerPackPlayer packPlayer in pack.Players)
		{
			Assert.True(user.IsPlayerOwned(packPlayer.PlayerID, false));
		}
		Assert.Equal(user.HardCurrency, GameHost.ServerCurrency(ECurrencyType.HARD));

		// Bought again once one replacement is owned too (52 handed to the user as an inactive, unless the first pick
		// drew one of them): that slot's pick joins in its place, and the other replacement bought is shown.
		if (!user.IsPlayerOwned("51", false) && !user.IsPlayerOwned("52", false))
			user.InactivePlayers.PlayerIds.Add("52");
		// Counts the acquired dialogs already under the popups root, so the wait below ends only
		// when the second pack adds one more.
		int iShown = ShellManager.Instance.popupsRoot.GetComponentsInChildren<DialogPlayerAcquired>().Length;
		// Adds the pack price back before the second purchase so the user can afford it.
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, pack.GetHardCurrencyPriceForUser());
		GameHost.Popup<DialogPlayerPacks>(ShellManager.Instance).SendMessage("BuyPressed");
		GameHost.StepUntil(() => ShellManager.Instance.popupsRoot.GetComponentsInChildren<DialogPlayerAcquired>().Length > iShown);
		Assert.True(user.IsPlayerOwned("51", false) && user.IsPlayerOwned("52", false));
		// Two first-round picks are owned after the second pack, and the owned list holds no null
		// entries.
		Assert.Equal(2, user.DraftPicksOwned.Ownes(first));
		Assert.DoesNotContain(null, user.DraftPicksOwned.Items);
	}

	[Fact]
	public void Job11_FreeAgentsAndTradingInactivesForAPick()
	{
		GameHost.Boot();
		ShellManager shell = Shell();
		UserData user = GameHost.User;
		List<PlayerData> unowned = Unowned();

		// A free agent bought for cash joins the team.
		FreeAgentsMenu agents = new GameObject("FreeAgentsMenu").AddComponent<FreeAgentsMenu>();
		// The table is parented under the menu so that GetComponentsInChildren on the menu finds
		// the rows OnEnter spawns into it.
		agents.table = new GameObject("Table").AddComponent<UIXTable>();
		agents.table.transform.parent = agents.transform;
		agents.freeAgentPrefab = EngineHost.Prefab<FreeAgentItem>();
		agents.OnEnter();
		FreeAgentItem row = agents.GetComponentsInChildren<FreeAgentItem>(true)[0];
		row.SoftCurrencyAction();
		GameHost.StepUntil(() => GameHost.Popup<DialogNotification>(ShellManager.Instance) != null);
		PlayerData agent = unowned.Find(p => user.IsPlayerOwned(p.ID, false));
		// A booted user holds 1500 soft currency. The expected balance subtracts the store's
		// free-agent price for the player who was actually acquired, found by comparing ownership
		// against the snapshot.
		int iCash = 1500 - AppManager.Instance.StoreManager.GetFreeAgentCost(agent).SoftCurrencyPrice;
		Assert.Equal(iCash, user.SoftCurrency);
		Assert.Equal(iCash, GameHost.ServerCurrency(ECurrencyType.SOFT));
		Assert.Contains("You got " + agent.Firstname + " " + agent.Lastname, GameHost.Popup<DialogNotification>(ShellManager.Instance)._info.text);

		// All inactive players are traded for the best pick they are worth, which opens at once.
		// (The user is handed the unowned players of 2 stars or less as inactives, enough to trade.)
		foreach (PlayerData p in Unowned().FindAll(p => p.OverallRating <= 2f))
		{
			user.InactivePlayers.PlayerIds.Add(p.ID);
		}
		// The inactive IDs are copied before the trade so they can still be checked after the
		// trade has removed them from user.InactivePlayers.PlayerIds.
		List<string> inactives = new List<string>(user.InactivePlayers.PlayerIds);
		unowned = Unowned();
		StoreDraftPicksMenu menu = DraftPicksMenu(shell);
		Row<TradeNewItem>(menu, r => true).ClickAction();
		GameHost.StepUntil(() => GameHost.Popup<DialogPlayerAcquired>(ShellManager.Instance) != null);
		// The traded inactives return to the unowned pool and the rolled player leaves it. For
		// example, 10 unowned players and 4 inactives end at 10 - 1 + 4 = 13.
		Assert.Equal(unowned.Count - 1 + inactives.Count, Unowned().Count);
		foreach (string strID in inactives)
		{
			Assert.DoesNotContain(strID, user.InactivePlayers.PlayerIds);
		}
		// The server's soft balance is still iCash, so the trade spends no cash.
		Assert.Equal(iCash, GameHost.ServerCurrency(ECurrencyType.SOFT));
	}

	[Fact]
	public void Job12_FranchisePlayersAndSlots()
	{
		GameHost.Boot();
		ShellManager shell = Shell();
		shell.notEnoughFranchiseSlotsDialogPrefab = EngineHost.Prefab<DialogNotEnoughFranchiseSlots>();
		UserData user = GameHost.User;
		FranchisePlayers franchise = GameHost.Storage.Configuration.FranchisePlayers;
		// Adds 100 gold to the booted 20, which gives 120.
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, 100);

		// An offered franchise player bought for gold fills the one unlocked slot; a second finds no slot.
		FranchisePlayerItem offer = new GameObject("Offer").AddComponent<FranchisePlayerItem>();
		offer.Set(franchise.GetByID("55"));
		offer.SendMessage("BuyPressed");
		// Waits for both the roster entry and the server balance; player 55 costs 40, which leaves
		// 80.
		GameHost.StepUntil(() => user.FranchiseRosterData.GetByID("55") != null && GameHost.ServerCurrency(ECurrencyType.HARD) == 120 - 40);
		offer.Set(franchise.GetByID("62"));
		offer.SendMessage("BuyPressed");
		// No stepping is needed: the not-enough-slots dialog is already shown when BuyPressed
		// returns, and player 62 is not added.
		Assert.NotNull(GameHost.Popup<DialogNotEnoughFranchiseSlots>(ShellManager.Instance));
		Assert.Null(user.FranchiseRosterData.GetByID("62"));

		// The second slot costs 50 gold; the slots info then offers to get players for it.
		FranchiseSlotsInfo slots = new GameObject("Slots").AddComponent<FranchiseSlotsInfo>();
		// PriceLabel and GetPlayersRoot are assigned before UpdateCount, which writes the price
		// and toggles the root.
		slots.PriceLabel = new GameObject("Price").AddComponent<UILabel>();
		slots.GetPlayersRoot = new GameObject("GetPlayers");
		slots.UpdateCount();
		Assert.Equal("50", slots.PriceLabel.text);
		slots.SendMessage("BuyPressed");
		GameHost.StepUntil(() => GameHost.ServerCurrency(ECurrencyType.HARD) == 80 - 50);
		Assert.Equal(2, user.FranchiseRosterData.UnlockedSlots);
		// UpdateCount runs again after the purchase so that GetPlayersRoot reflects the new empty
		// slot.
		slots.UpdateCount();
		Assert.True(slots.GetPlayersRoot.activeSelf);

		// A franchise coin adds the player's games to the one on the roster.
		user.ConsumablesOwned.Items.Add(GameHost.Storage.Configuration.Consumables.FindByCategory("Franchise Player Coin"));
		FranchisePlayerItem extend = new GameObject("Extend").AddComponent<FranchisePlayerItem>();
		extend.Set(user.FranchiseRosterData.GetByID("55"));
		extend.SendMessage("BuyPressed");
		GameHost.StepUntil(() => user.FranchiseRosterData.GetByID("55").GamesLeft == 20);
		// Runs ten more frames after the games reach 20, before the reboot.
		EngineHost.Step(10);

		// The asserts below read GameHost.User again, so they check what the reboot brings back:
		// 20 games, 2 slots, the coin spent, and 120 - 40 - 50 = 30 gold.
		GameHost.Boot(false);
		Assert.Equal(20, GameHost.User.FranchiseRosterData.GetByID("55").GamesLeft);
		Assert.Equal(2, GameHost.User.FranchiseRosterData.UnlockedSlots);
		Assert.Equal(0, GameHost.User.ConsumablesOwned.HowManyOwned("Franchise Player Coin"));
		Assert.Equal(30, GameHost.User.HardCurrency);
	}

	[Fact]
	public void Job13_ConsumablesBoughtInTheStoreAndUsed()
	{
		GameHost.Boot();
		// Shell() is called only for its side effects; its return value is not kept.
		Shell();
		StoreDealsMenu deals = new GameObject("DealsMenu").AddComponent<StoreDealsMenu>();
		deals.table = new GameObject("Table").AddComponent<UIVTable>();
		deals.table.transform.parent = deals.transform;
		deals.consumablePrefab = GameHost.Prefab<ConsumableItem>();
		deals.UpgradeItemPrefab = EngineHost.Prefab<UpgradeItem>();
		deals.draftPicksHeaderPrefab = EngineHost.Prefab<DraftPicksHeader>();
		deals.draftPickNewItemPrefab = EngineHost.Prefab<DraftPickNewItem>();
		deals.freeAgentNewItemPrefab = EngineHost.Prefab<FreeAgentNewItem>();
		deals.Init();

		// The deals menu offers a bonus game for 5 gold, bought twice.
		Row<ConsumableItem>(deals, r => r.titleLabel.text == "BONUS GAME").Buy1Action();
		GameHost.StepUntil(() => GameHost.Popup<DialogConsumeablePurchased>(ShellManager.Instance) != null);
		Row<ConsumableItem>(deals, r => r.titleLabel.text == "BONUS GAME").Buy1Action();
		// Two 5-gold bonus games bought from the booted 20 leave 10.
		GameHost.StepUntil(() => GameHost.User.HardCurrency == 20 - 10);
		Assert.Equal(10, GameHost.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(2, GameHost.User.ConsumablesOwned.HowManyOwned("Bonus Game"));

		// Using one leaves one, also after the same device logs back in; a category not owned isn't used.
		bool bUsed = false;
		// UseConsumable reports its result through a callback, so the test steps the engine until
		// the callback reports true.
		GameHost.Storage.UseConsumable("Bonus Game", delegate(bool b) { bUsed = b; });
		GameHost.StepUntil(() => bUsed);
		bool bIceWrap = true;
		GameHost.Storage.UseConsumable("Ice Wrap", delegate(bool b) { bIceWrap = b; });
		// No stepping happens between the call and this assert, so for a category the user doesn't
		// own the callback has already run with false.
		Assert.False(bIceWrap);
		GameHost.Boot(false);
		Assert.Equal(1, GameHost.User.ConsumablesOwned.HowManyOwned("Bonus Game"));
	}

	[Fact]
	public void Job14_BuyCurrencyAndSpecialtyPacksUnpaidThenPaid()
	{
		GameHost.Boot();
		EngineHost.Step(30); // the boot script goes on past Ready to list the store's products
		ShellManager shell = Shell();
		shell.purchaseCurrencyDialogPrefab = GameHost.Prefab<DialogPurchaseCurrency>();
		// The currency dialog prefab is given its item prefabs before any
		// ShowPurchaseCurrencyDialog call instantiates it.
		DialogPurchaseCurrency bank = shell.purchaseCurrencyDialogPrefab.GetComponent<DialogPurchaseCurrency>();
		bank.NoAdsMessage = EngineHost.Prefab<NoAdsItem>();
		bank.addFreeGoldPrefab = EngineHost.Prefab<UIButtonMessageWithParam>();
		bank.HardCurrencyItemPrefab = GameHost.Prefab<BuyHardCurrencyItem>();

		// The billing stand-in leaves the purchase unpaid: nothing is credited.
		shell.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
		Row<BuyHardCurrencyItem>(GameHost.Popup<DialogPurchaseCurrency>(ShellManager.Instance), r => r.amountLabel.text == "50").BuyAction();
		// Runs a fixed 60 frames because an unpaid purchase shows no popup to wait for.
		EngineHost.Step(60);
		Assert.Equal(20, GameHost.User.HardCurrency);
		Assert.Equal(20, GameHost.ServerCurrency(ECurrencyType.HARD));
		// HasMonetizedCount stays 0 because nothing was paid.
		Assert.Equal(0, GameHost.User.HasMonetizedCount);

		// Paid: the server validates and consumes the receipt, then the gold is credited.
		int iReceipts = zenmetor.Telbeto.TelbetoServer.ConsumedReceipts.Count;
		Zenmetor.Plugins.AInAppPurchase.BillingStandIn.Paid = true;
		shell.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
		Row<BuyHardCurrencyItem>(GameHost.Popup<DialogPurchaseCurrency>(ShellManager.Instance), r => r.amountLabel.text == "50").BuyAction();
		GameHost.StepUntil(() => GameHost.Popup<DialogNotification>(ShellManager.Instance) != null);
		Assert.Equal(70, GameHost.User.HardCurrency);
		Assert.Equal(70, GameHost.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(iReceipts + 1, zenmetor.Telbeto.TelbetoServer.ConsumedReceipts.Count);
		// The 50-gold product turns 20 into 70 and adds its 499 cents to the user's IAP spending.
		Assert.Equal(499, GameHost.User.IAPAmountSpentInCents);

		// A specialty pack, paid: its gold, draft pick and energy bars are all awarded.
		SpecialtyPack starter = GameHost.Storage.Configuration.SpecialtyPacks.Items[0];
		// Starts the transaction directly with the pack's Apple product ID, without going through
		// a dialog row.
		shell.StartIAPTransaction(starter.AppleIAPProductID);
		GameHost.StepUntil(() => GameHost.Popup<DialogNotification>(ShellManager.Instance)._info.text == "Pack Purchased!");
		// Server gold goes from 70 to 100, so the pack gives 30 gold, and spending grows by the
		// pack's 199 cents.
		Assert.Equal(100, GameHost.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(1, GameHost.User.DraftPicksOwned.Ownes(GameHost.Storage.Configuration.GetDraftPick("FirstRoundDraftPick")));
		Assert.Equal(3, GameHost.User.ConsumablesOwned.HowManyOwned("Energy Bar"));
		Assert.Equal(499 + 199, GameHost.User.IAPAmountSpentInCents);
	}
}
