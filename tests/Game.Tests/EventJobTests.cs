using System;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

public class EventJobTests
{
	/// <summary>The new-game dialog, a moment after the last tap (taps closer than the shell's click delay are skipped).</summary>
	static DialogStartNewGame NewGameDialog()
	{
		EngineHost.Step(10);
		return GameHost.Fill(new GameObject("DialogStartNewGame").AddComponent<DialogStartNewGame>());
	}

	/// <summary>Boots a second device first (the opponent, who has the dialog's handler call first), then this device on the same server.</summary>
	static TelbetoServer.Player BootWithOpponent(Action<DialogStartNewGame> opponentDoes)
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-2");
		GameHost.Boot();
		TelbetoServer.Player opponent = TelbetoServer.GetPlayer(GameHost.User.ID);
		GameHost.User.UserStatData.HasTriedTutorial = true;
		if (opponentDoes != null)
		{
			GameHost.Shell();
			opponentDoes(NewGameDialog());
			GameHost.StepUntil(() => GameHost.User.WantsToPlay);
		}
		GameHost.SwitchDevice(null);
		Assert.NotEqual(opponent.playerId, GameHost.User.ID);
		GameHost.User.UserStatData.HasTriedTutorial = true;
		return opponent;
	}

	static bool PlayingAgainst(TelbetoServer.Player opponent, MatchType matchType)
	{
		GameData game = AppManager.Instance.ActiveGame;
		return game != null && game.Matchup == matchType && game.OpponentID(GameHost.User.ID) == opponent.playerId;
	}

	[Fact]
	public void Job27_NewGame()
	{
		TelbetoServer.Player opponent = BootWithOpponent(d => d.StartRandomGame());
		Assert.Contains(opponent.playerId, TelbetoServer.Leaderboards[MarkUserAsWantsToPlayAction.RANDOM_MATCH_LEADERBOARD].Keys);
		ShellManager shell = GameHost.Shell();
		shell.challengeUserDialogPrefab = GameHost.Prefab<DialogChallengeUser>();
		shell.createEmailAccountPrefab = GameHost.Prefab<DialogCreateEmailAccount>();

		NewGameDialog().StartRandomGame();
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.RandomOpponent));
		Assert.DoesNotContain(opponent.playerId, TelbetoServer.Leaderboards[MarkUserAsWantsToPlayAction.RANDOM_MATCH_LEADERBOARD].Keys);

		AppManager.Instance.ActiveGame = null;
		NewGameDialog().ChallengeByNickname(opponent.nickName);
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Friend));

		// A device-login user is asked to register an e-mail first; the e-mail challenge finds the opponent by address.
		NewGameDialog().StartGameWithEmail();
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DialogCreateEmailAccount)));
		AppManager.Instance.ActiveGame = null;
		opponent.email = "opponent@example.com";
		shell.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.EMAIL);
		DialogChallengeUser challenge = (DialogChallengeUser)UnityEngine.Object.FindObjectOfType(typeof(DialogChallengeUser));
		challenge.inputField.text = "nobody@example.com";
		EngineHost.Step(10);
		challenge.ChallengeAction();
		GameHost.StepUntil(() => challenge.ErrorMessage.text != "");
		// The error shows on the dialog, which stays up, and the lookup's progress popup is gone.
		Assert.False(challenge.controller.Dismissed());
		Assert.False(NetworkPopupsManager.Instance.IsPopupActive());
		challenge.inputField.text = opponent.email;
		EngineHost.Step(10);
		challenge.ChallengeAction();
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Friend));

		// A full bonus (sim) game bought with gold, and a playoff game.
		AppManager.Instance.ActiveGame = null;
		long iGold = GameHost.User.HardCurrency;
		NewGameDialog().PurchaseBonusGameAndUseForFullSim();
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Simulation));
		Assert.Equal(iGold - 5, GameHost.User.HardCurrency);
		Assert.Equal(0, GameHost.User.ConsumablesOwned.HowManyOwned("Bonus Game"));
		Assert.False(AppManager.Instance.ActiveGame.QuickBonusGameLength);

		// With no gold left the quick bonus game opens the gold store.
		shell.purchaseCurrencyDialogPrefab = GameHost.Prefab<DialogPurchaseCurrency>();
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, -(int)GameHost.User.HardCurrency);
		NewGameDialog().PurchaseBonusGameAndUseForShortSim();
		GameHost.StepUntil(() => GameHost.Popup<DialogPurchaseCurrency>(shell) != null);

		int iGames = TelbetoServer.Groups.Count;
		NewGameDialog().PlayoffAction();
		GameHost.StepUntil(() => TelbetoServer.Groups.Count > iGames);
		Assert.Equal(GameHost.User.ID, TelbetoServer.Groups.Values.Last().ownerId);
	}

	static void MoveIntoNow(TieredSpenderEvent tse)
	{
		tse.EventStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		tse.EventEndDate = GameHost.Storage.CurrentDateTime().AddDays(1);
	}

	static void MoveIntoNow(ItemSale sale)
	{
		sale.SaleStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		sale.SaleEndDate = GameHost.Storage.CurrentDateTime().AddDays(3);
	}

	[Fact]
	public void Job21_TieredSpendingEvent()
	{
		GameHost.Boot();
		GameHost.User.UserProgressionData.DivisionRank = 1;
		MoveIntoNow(GameHost.Storage.Configuration.TieredSpenderEvents.GetByID("Spring1"));
		ShellManager shell = GameHost.StartedShell();
		DialogTieredSpenderIntroduction intro = GameHost.Popup<DialogTieredSpenderIntroduction>(shell);
		Assert.Equal("Spring Splurge HAS STARTED!", intro.OverallTitleLabel.text);

		// Spending 60 gold passes tier 1 (50 gold): a notification shows it and the count is saved to the user's attributes on the server.
		NotificationsManager.Instance.TieredSpenderNotificationPrefab = GameHost.Prefab<TieredSpenderNotification>();
		NotificationsManager.Instance.TieredSpenderNotificationPrefab.AddComponent<UINotification>();
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, 40);
		GameHost.ApplyCurrencyDelta(ECurrencyType.HARD, -60);
		Assert.Equal("60 / 50 Spent", NotificationsManager.Instance.GetActiveNotification().GetComponent<TieredSpenderNotification>().SpentLabel.text);
		UserTieredSpendingEventData spent = GameHost.User.UserTieredSpendingData.GetByID("Spring1");
		Assert.Equal(1, spent.iHighestThresholdUnlocked);
		Assert.Contains("CurrencySpent=\"60\"", (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes["SaveUserTieredSpendingData"]);
		TieredSpenderItem item = GameHost.Fill(new GameObject("TieredSpenderItem").AddComponent<TieredSpenderItem>());
		item.Init(spent);
		Assert.True(item.CollectRoot.activeSelf);

		// "See event" lists the tiers; collecting the current one adds its player to the team.
		EngineHost.Step(10);
		intro.gameObject.SendMessage("SeeEventPressed");
		TieredSpenderTierItem tier1 = GameHost.Popup<DialogTieredSpenderInfo>(shell).GetComponentsInChildren<TieredSpenderTierItem>().Last();
		Assert.True(tier1.CollectRoot.activeSelf);
		tier1.gameObject.SendMessage("CollectPressed");
		GameHost.StepUntil(() => GameHost.Popup<DialogPlayerAcquired>(shell) != null);
		Assert.Equal(1, spent.iHighestThresholdCollected);
		Assert.Equal("49", spent.PlayerIDWonForTier1);
		item.SendMessage("Update");
		Assert.Equal("60 / 150 Spent", item.SpentCountLabel.text);

		// Once the event is over, its completion is told once, not at every check.
		spent.Complete = true;
		string strEventID;
		Assert.True(GameHost.User.UserTieredSpendingData.ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out strEventID));
		Assert.False(GameHost.User.UserTieredSpendingData.ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out strEventID));
		GameHost.Boot(false);
		Assert.True(GameHost.User.RosterData.Contains("49") || GameHost.User.InactivePlayers.PlayerIds.Contains("49"));
	}

	[Fact]
	public void Job22_ItemSales()
	{
		GameHost.Boot();
		MoveIntoNow(GameHost.Storage.Configuration.ItemSales.GetByID("GearSale1"));
		ShellManager shell = GameHost.StartedShell();
		DialogMerchOnSale dialog = GameHost.Popup<DialogMerchOnSale>(shell);
		Assert.Equal("UPGRADES ON SALE!", dialog.OnSaleItemLabel.text);
		Assert.Equal("UP TO 30% OFF!", dialog.DiscountLabel.text);
		EngineHost.Step(10);
		dialog.ViewPressed();
		Assert.Same(shell.storeUpgradesMenu, shell.ActiveMenu);

		// A first-level upgrade costs its sale price (7 gold, not 10) while the sale runs.
		bool bBought = false;
		GameHost.Storage.PurchaseUpgrade(EUpgradeCategory.PitchingCoach, ECurrencyType.HARD, delegate(bool b) { bBought = b; });
		GameHost.StepUntil(() => bBought);
		Assert.Equal(20 - 7, GameHost.ServerCurrency(ECurrencyType.HARD));

		// The dialog is shown once per sale: the next start-up does not show it again.
		GameHost.Boot(false);
		Assert.Equal("GearSale1", GameHost.User.MiscUserData.ItemSaleDialogSaleID);
		MoveIntoNow(GameHost.Storage.Configuration.ItemSales.GetByID("GearSale1"));
		Assert.Null(GameHost.Popup<DialogMerchOnSale>(GameHost.StartedShell()));
	}

	[Fact]
	public void Job23_DailyLoginStreak()
	{
		// Back the next day: day 1's reward (100 cash) is paid and shown.
		GameHost.Boot();
		GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddHours(-36);
		ShellManager shell = GameHost.StartedShell();
		GameHost.StepUntil(() => GameHost.Popup<DialogLoginStreak>(shell) != null);
		Assert.Equal("You Won 100 Cash", GameHost.Popup<DialogLoginStreak>(shell).RewardTextLabel.text);
		Assert.Equal(1500 + 100, GameHost.ServerCurrency(ECurrencyType.SOFT));

		// Back the day after: day 2's reward is paid.
		GameHost.Boot(false);
		GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddHours(-60);
		shell = GameHost.StartedShell();
		GameHost.StepUntil(() => GameHost.Popup<DialogLoginStreak>(shell) != null);

		// Missing a day ends the streak: the dialog names the day missed and the streak starts again from now.
		GameHost.Boot(false);
		Assert.Equal(2, GameHost.User.MiscUserData.LoginBonusDaysSoFar);
		GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddDays(-4);
		shell = GameHost.StartedShell();
		Assert.Equal("You missed out on 300 Cash!", GameHost.Popup<DialogLoginStreakEnded>(shell).MissedOutLabel.text);
		Assert.Equal(0, GameHost.User.MiscUserData.LoginBonusDaysSoFar);
		Assert.True(GameHost.Storage.CurrentDateTime() - GameHost.User.MiscUserData.LoginBonusStartTime < TimeSpan.FromMinutes(1));

		// A new streak kept to day 3: day 3's reward (300 cash) is paid and shown.
		for (int iDay = 1; iDay <= 3; iDay++)
		{
			GameHost.Boot(false);
			GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddHours(-24 * iDay - 12);
			shell = GameHost.StartedShell();
			GameHost.StepUntil(() => GameHost.Popup<DialogLoginStreak>(shell) != null);
		}
		Assert.Equal("You Won 300 Cash", GameHost.Popup<DialogLoginStreak>(shell).RewardTextLabel.text);
		Assert.Equal(1500 + 100 + 200 + 100 + 200 + 300, GameHost.ServerCurrency(ECurrencyType.SOFT));
	}

	[Fact]
	public void Job24_WhatsNewAndTurnPush()
	{
		// The what's-new popup shows at start-up once per period while the configuration offers it.
		GameHost.Boot();
		GameHost.Storage.Configuration.MiscAppConfig.TSB15Available = true;
		ShellManager shell = GameHost.StartedShell();
		Assert.Equal("Leagues are here.", GameHost.Popup<DialogNewFeatures>(shell).Text1Label.text);
		GameHost.Boot(false);
		GameHost.Storage.Configuration.MiscAppConfig.TSB15Available = true;
		Assert.Null(GameHost.Popup<DialogNewFeatures>(GameHost.StartedShell()));

		// The turn push reaches the opponent through the game server; the end of a turn sends it with no callback, and its reply raises no error.
		TelbetoServer.Player opponent = BootWithOpponent(null);
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		GameHost.Storage.SendTurnPushNotification(opponent.playerId, "Your Move with " + GameHost.User.Name + "!", true, null);
		EngineHost.Step(2);
		Console.SetOut(console);
		Assert.DoesNotContain("Exception", log.ToString());
		TelbetoServer.Push push = TelbetoServer.PushNotifications.Last();
		Assert.Equal(opponent.playerId, push.recipientId);
		Assert.Equal(GameHost.User.ID, push.senderId);
		Assert.True(push.forNewGame);
	}

	[Fact]
	public void Job25_InGameChat()
	{
		TelbetoServer.Player opponent = BootWithOpponent(null);
		GameHost.Shell();
		NewGameDialog().ChallengeByNickname(opponent.nickName);
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Friend));
		HUDController hud = GameHost.Fill(new GameObject("HUD").AddComponent<HUDController>());
		hud.enabled = false;
		hud.dialogChat = GameHost.Prefab<DialogChat>();
		hud.dialogChat.GetComponent<DialogChat>().chatItemPrefab = GameHost.Prefab<ChatItem>();

		hud.ShowChatDialog(null);
		DialogChat chat = hud.popupsRoot.GetComponentInChildren<DialogChat>();
		GameData game = AppManager.Instance.ActiveGame;
		Assert.Equal(game.HomeTeam.UserID == opponent.playerId ? game.HomeTeam.Name : game.VisitingTeam.Name, chat.titleLabel.text);
		chat.inputField.text = "Good game";
		chat.SendAction();
		ChatItem line = chat.table.GetComponentInChildren<ChatItem>();
		Assert.Equal("Good game", line.myLineLabel.text);
		Assert.Equal(GameHost.User.Name.Substring(0, 1).ToUpper(), line.myInitialLabel.text);
		Assert.Equal("", chat.inputField.text);
	}

	[Fact]
	public void Job26_AboutSettingsSoundDebugAndAnalytics()
	{
		GameHost.Boot();
		ShellManager shell = GameHost.Shell();
		shell.dialogAboutPrefab = GameHost.Prefab<DialogAbout>();
		DialogAbout about = shell.dialogAboutPrefab.GetComponent<DialogAbout>();
		about.aboutBodyItemPrefab = GameHost.Prefab<AboutBodyItem>();
		about.aboutHeaderItemPrefab = GameHost.Prefab<AboutHeaderItem>();
		about.aboutLinkItemPrefab = GameHost.Prefab<AboutLinkItem>();
		about.aboutMLBPALogoItemPrefab = GameHost.Prefab<AboutMLBPA>();
		shell.AboutPressed();
		Assert.Contains(shell.popupsRoot.GetComponentsInChildren<AboutBodyItem>(), b => b.textLabel.text == "v" + Config.VersionNumber);

		// Sound off in the preferences mutes sounds and music; on restores them.
		PlayerPrefs.SetInt("sound", 0);
		AppManager.Instance.UpdateSoundStatus();
		Assert.Equal(0f, Zenmetor.SoundManager.SoundManager.Instance.VolumeMusic);
		PlayerPrefs.SetInt("sound", 1);
		AppManager.Instance.UpdateSoundStatus();
		Assert.Equal(1f, Zenmetor.SoundManager.SoundManager.Instance.VolumeSounds);

		// The header's add-currency button is counted in analytics.
		shell.purchaseCurrencyDialogPrefab = GameHost.Prefab<DialogPurchaseCurrency>();
		DialogPurchaseCurrency bank = shell.purchaseCurrencyDialogPrefab.GetComponent<DialogPurchaseCurrency>();
		bank.NoAdsMessage = GameHost.Prefab<NoAdsItem>();
		bank.addFreeGoldPrefab = GameHost.Prefab<UIButtonMessageWithParam>();
		bank.HardCurrencyItemPrefab = GameHost.Prefab<BuyHardCurrencyItem>();
		EngineHost.Step(10);
		new GameObject("Header").AddComponent<CommonHeader>().BuyHardCurrency();
		Assert.Contains(AppManager.Instance.Analytics.Events, e => e.Key == "AddCurrencyButtonClicked");

		// The debug dialog shows the user's id and division, places the cheats under its top anchor, and adds a draft pick.
		EngineHost.RegisterResource("Android/AndroidCheats", EngineHost.Prefab<AndroidCheats>());
		shell.debugDialogPrefab = GameHost.Prefab<DebugDialog>();
		shell.debugDialogPrefab.GetComponent<DebugDialog>().DivisionRanks = shell.debugDialogPrefab.AddComponent<UIPopupList>();
		EngineHost.PrefabChild(shell.debugDialogPrefab, "AnchorTop");
		shell.DebugPressed();
		DebugDialog debug = GameHost.Popup<DebugDialog>(shell);
		Assert.Equal(GameHost.User.ID, debug.PlayerID.text);
		Assert.Equal(GameHost.Storage.Configuration.ProgressionDivisions.getByRank(GameHost.User.UserProgressionData.DivisionRank).Name, debug.DivisionRanks.selection);
		Assert.Equal("AnchorTop", debug.AndroidCheatsPrefab.transform.parent.name);
		debug.AddDraftpickPressed();
		EngineHost.Step(30);
		Assert.Contains("SecondRoundDraftPick", (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes["DraftPicksOwned"]);
	}
}
