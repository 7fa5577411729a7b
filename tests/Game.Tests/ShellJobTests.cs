using System;
using UnityEngine;
using Xunit;

public class ShellJobTests
{
	static GameObject RosterItemPrefab()
	{
		GameObject go = GameHost.Prefab<TeamRosterItem>();
		go.GetComponent<TeamRosterItem>().StarRatingPrefab = GameHost.Prefab<StarRating>();
		return go;
	}

	static T Row<T>(ShellMenu menu) where T : Component
	{
		return menu.GetComponentsInChildren<T>(true)[0];
	}

	/// <summary>Boots the given device (keeping the server) as a user who has tried the tutorial, with its shell loaded.</summary>
	static ShellManager BootShell(string strDevice)
	{
		GameHost.SwitchDevice(strDevice);
		return GameHost.StartedShell();
	}

	[Fact]
	public void Job06_ShellStartUpAndGamesList()
	{
		GameHost.Boot();
		try
		{
			ShellManager shell = GameHost.StartedShell();
			string strFirst = GameHost.User.ID;
			Assert.Same(shell.mainMenu, shell.ActiveMenu);
			Assert.Equal("NEW GAME", Row<NewGameItem>(shell.mainMenu).title.text);

			// Match Me with nobody waiting: the user waits on the server's random-match board, and still does after a restart.
			Row<MatchMeItem>(shell.mainMenu).ButtonAction();
			GameHost.StepUntil(() => GameHost.User.WantsToPlay);
			Assert.True(zenmetor.Telbeto.TelbetoServer.Leaderboards["RANDOM_MATCH"].ContainsKey(strFirst));
			shell = BootShell("device-1");
			Assert.True(GameHost.User.WantsToPlay);

			// Cancelling takes the user off the board (no screen of the first commit calls it); Match Me puts them back.
			bool bCancelled = false;
			GameHost.Storage.CancelRandomMatching(delegate(bool b) { bCancelled = b; });
			GameHost.StepUntil(() => bCancelled);
			Assert.False(GameHost.User.WantsToPlay);
			Assert.False(zenmetor.Telbeto.TelbetoServer.Leaderboards["RANDOM_MATCH"].ContainsKey(strFirst));
			Row<MatchMeItem>(shell.mainMenu).ButtonAction();
			GameHost.StepUntil(() => GameHost.User.WantsToPlay);

			// A second device's Match Me takes the waiting user as opponent.
			shell = BootShell("device-2");
			string strSecond = GameHost.User.ID;
			Row<MatchMeItem>(shell.mainMenu).ButtonAction();
			GameHost.StepUntil(() => GameHost.User.GameList.ToList().Count == 1);
			Assert.False(zenmetor.Telbeto.TelbetoServer.Leaderboards["RANDOM_MATCH"].ContainsKey(strFirst));

			// Back on the first device the start takes the invitation, and the list shows the game; the badge counts it when it is the user's turn.
			shell = BootShell("device-1");
			GameHost.StepUntil(() => shell.mainMenu.GetComponentsInChildren<GameInProgressItem>().Length == 1);
			Assert.False(GameHost.User.WantsToPlay);
			GameMetaData gmd = GameHost.User.GameList.ToList()[0];
			GameInProgressItem item = Row<GameInProgressItem>(shell.mainMenu);
			Assert.Equal(gmd.YourTurnGame() ? "Play" : "Info", item.ActionLabel.text);
			AppManager.Instance.ComputeAndSetNotifications();
			Assert.Equal(gmd.YourTurnGame() ? 1 : -1, Zenmetor.PushNotifications.PushNotifications.GetInstance().BadgeNumber);

			// An opponent idle for a day can be nudged: the server pushes them the reminder and the row turns to Info.
			Assert.True(gmd.TheirTurnGame());
			gmd.LastUpdatedTime = GameHost.Storage.CurrentDateTime().AddDays(-2);
			shell.mainMenu.Refresh();
			item = ((GamesMenu)shell.mainMenu).table.GetItemInstance(gmd.ID).GetComponent<GameInProgressItem>();
			Assert.Equal("Nudge", item.ActionLabel.text);
			item.ButtonAction();
			GameHost.StepUntil(() => item.ActionLabel.text == "Info");
			Assert.Contains(gmd.ID, GameHost.User.Nudges);
			Assert.Equal(strSecond, zenmetor.Telbeto.TelbetoServer.PushNotifications[zenmetor.Telbeto.TelbetoServer.PushNotifications.Count - 1].recipientId);

			// Expiring the idle game marks it on the server as expiring for the opponent (no screen of the first commit calls it).
			bool bExpired = false;
			GameHost.Storage.ExpireGame(gmd, delegate(bool b) { bExpired = b; });
			GameHost.StepUntil(() => bExpired);
			bool bRefreshed = false;
			GameHost.Storage.RefreshGameList(delegate(bool b) { bRefreshed = b; });
			GameHost.StepUntil(() => bRefreshed);
			Assert.Equal(strSecond, GameHost.User.GameList.ToList()[0].NeedToExpireFor);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
		}
	}

	[Fact]
	public void Job07_TeamRosterSwapInfoAndRotation()
	{
		GameHost.Boot();
		RosterData roster = GameHost.User.RosterData;
		string strStarter = roster.GetID(ERosterPositionType.SP1);
		string strInactive = "38";
		GameHost.User.InactivePlayers.PlayerIds.Add(strInactive);
		GameHost.User.InactivePlayers.PlayerIds.Add("47");
		Assert.DoesNotContain("47", roster.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(ERosterPositionType.SP1, null));
		ShellManager shell = GameHost.Shell();
		TeamPitchersMenu pitchers = GameHost.Menu<TeamPitchersMenu>(shell);
		pitchers.rosterItemPrefab = RosterItemPrefab();
		pitchers.rosterTitlePrefab = GameHost.Prefab<TeamRosterSectionTitleItem>();
		shell.teamPitchersMenu = pitchers;
		shell.teamSwapDialog = GameHost.Prefab<TeamSwapDialog>();
		TeamSwapDialog swapPrefab = shell.teamSwapDialog.GetComponent<TeamSwapDialog>();
		swapPrefab.rosterItemPrefab = RosterItemPrefab();
		swapPrefab.rosterTitlePrefab = pitchers.rosterTitlePrefab;
		swapPrefab.rosterItemForSwap = RosterItemPrefab();
		swapPrefab.rosterItemForSwap.transform.parent = swapPrefab.transform;
		shell.playerInfoDialogPrefab = GameHost.Prefab<DialogPlayerInfo>();
		shell.playerInfoDialogPrefab.GetComponent<DialogPlayerInfo>().StarRatingPrefab = GameHost.Prefab<StarRating>();
		shell.playerInfoDialogPrefab.GetComponent<DialogPlayerInfo>().PlayerInfoStatPrefab = GameHost.Prefab<PlayerInfoStatItem>();
		shell.mainMenu = pitchers;
		GameHost.StepUntil(() => !shell.IsLoading());
		shell.TeamPitchersPressed();

		// The rotation lists the starter; its info shows the player, and its swap offers the inactive pitcher.
		TeamRosterItem row = pitchers.table.GetItemInstance(strStarter).GetComponent<TeamRosterItem>();
		row.InfoAction();
		PlayerData starter = GameHost.Storage.PlayerDataList.getByID(strStarter);
		Assert.Equal((starter.Firstname + " " + starter.Lastname).ToUpper(), GameHost.Popup<DialogPlayerInfo>(shell).Name.text);
		GameHost.Popup<DialogPlayerInfo>(shell).SwapAction();
		TeamSwapDialog swap = GameHost.Popup<TeamSwapDialog>(shell);
		swap.table.GetItemInstance(strInactive).GetComponent<TeamRosterItem>().SwapAction();
		GameHost.StepUntil(() => pitchers.table.GetItemInstance(strInactive) != null);

		Assert.Equal(strInactive, roster.GetID(ERosterPositionType.SP1));
		Assert.Contains(strStarter, GameHost.User.InactivePlayers.PlayerIds);
		Assert.DoesNotContain(strInactive, GameHost.User.InactivePlayers.PlayerIds);
		GameHost.Boot(false);
		Assert.Equal(strInactive, GameHost.User.RosterData.GetID(ERosterPositionType.SP1));
		Assert.Contains(strStarter, GameHost.User.InactivePlayers.PlayerIds);
	}

	static void Select(UIXTable table, string strID)
	{
		for (int i = 0; i < table.GetColumnsCount(); i++)
		{
			table.SetSelection(i, 0);
			if (strID.Equals(table.GetSelectedItemId()))
				return;
		}
		Assert.Fail("no item " + strID);
	}

	[Fact]
	public void Job08_UniformsBuyAndActivate()
	{
		GameHost.Boot();
		string strFirstActive = GameHost.User.ActiveUniform.ID;
		Assert.DoesNotContain("2", GameHost.User.UniformsOwned.Items);
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, 20);
		ShellManager shell = GameHost.Shell();
		StoreUniformsMenu store = GameHost.Menu<StoreUniformsMenu>(shell);
		store.uniformPrefab = GameHost.Prefab<UniformItem>();
		TeamStatusMenu status = GameHost.Menu<TeamStatusMenu>(shell);
		status.uniformPrefab = store.uniformPrefab;
		shell.storeUniformsMenu = store;
		shell.teamStatusMenu = status;
		shell.mainMenu = store;
		shell.uniformPurchasedPrefab = GameHost.Prefab<DialogUniformPurchased>();
		GameHost.StepUntil(() => !shell.IsLoading());

		// The store shows the unowned uniform's price; buying it charges that, saves it owned and makes it active.
		shell.StoreUniformsPressed();
		Select(store.table, "2");
		Assert.True(store.buyRoot.activeSelf);
		Assert.Equal("30", store.priceLabel.text);
		store.gameObject.SendMessage("OnBuyUniformClick");
		GameHost.StepUntil(() => "2".Equals(GameHost.User.ActiveUniform.ID) && shell.popupsRoot.GetComponentsInChildren<DialogUniformPurchased>().Length == 1);
		Assert.Equal("2", GameHost.Popup<DialogUniformPurchased>(shell)._itemInfo.text);
		Assert.True(store.activeRoot.activeSelf);
		Assert.Equal(10, GameHost.User.HardCurrency);

		// The team's uniforms now list both; activating the first one again is saved.
		shell.TeamUniformsPressed();
		Assert.Equal(2, status.table.GetColumnsCount());
		Select(status.table, strFirstActive);
		status.OnUniformClick();
		EngineHost.Step(10);
		GameHost.Boot(false);
		Assert.Contains("2", GameHost.User.UniformsOwned.Items);
		Assert.Equal(strFirstActive, GameHost.User.ActiveUniform.ID);
		Assert.Equal(10, GameHost.User.HardCurrency);
	}

	[Fact]
	public void Job09_TeamUpgrades()
	{
		GameHost.Boot();
		ShellManager shell = GameHost.Shell();
		StoreUpgradesMenu store = GameHost.Menu<StoreUpgradesMenu>(shell);
		store.UpgradeItemPrefab = GameHost.Prefab<UpgradeItem>();
		store.draftPicksHeaderPrefab = GameHost.Prefab<DraftPicksHeader>();
		shell.storeUpgradesMenu = store;
		shell.teamUpgradesMenu = GameHost.Menu<ShellMenu>(shell);
		shell.mainMenu = store;
		shell.upgradePurchasedPrefab = GameHost.Prefab<DialogUpgradePurchased>();
		shell.notEnoughCurrencyDialogPrefab = GameHost.Prefab<DialogNotEnoughCurrency>();
		GameHost.StepUntil(() => !shell.IsLoading());
		shell.StoreUpgradesPressed();

		// The store offers the next level at its price; buying it with cash raises the level and charges the cash.
		UpgradeItem item = Array.Find(store.table.GetComponentsInChildren<UpgradeItem>(), x => x.nameLabel.text == "HITTING COACH");
		Assert.Equal("LEVEL 0", item.levelLabel.text);
		Assert.Equal("1000", item.softPriceLabel.text);
		item.BuySoftAction();
		GameHost.StepUntil(() => shell.popupsRoot.GetComponentsInChildren<DialogUpgradePurchased>().Length == 1);
		Assert.Equal(1, GameHost.User.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach));
		Assert.Equal(500, GameHost.User.SoftCurrency);

		// Buying the next level again with too little gold changes nothing and says so.
		DialogUpgradePurchased dialog = GameHost.Popup<DialogUpgradePurchased>(shell);
		dialog.BuyAgainHardAction();
		GameHost.StepUntil(() => shell.popupsRoot.GetComponentsInChildren<DialogNotEnoughCurrency>().Length == 1);
		Assert.Equal(1, GameHost.User.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach));
		dialog.OKAction();
		EngineHost.Step(5);
		item = Array.Find(store.table.GetComponentsInChildren<UpgradeItem>(), x => x.nameLabel.text == "HITTING COACH");
		Assert.Equal("LEVEL 1", item.levelLabel.text);

		GameHost.Boot(false);
		Assert.Equal(1, GameHost.User.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach));
		Assert.Equal(500, GameHost.User.SoftCurrency);
		Assert.Equal(20, GameHost.User.HardCurrency);
	}
}
