using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

public class EventJobTests
{
	/// <summary>Component T on a new object (a prefab when bPrefab) whose unset widget and object fields get a child of their own.</summary>
	static T Make<T>(bool bPrefab = false) where T : Component
	{
		T c = bPrefab ? EngineHost.Prefab<T>().GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || f.Name.EndsWith("Prefab") || !(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				continue;
			GameObject child = new GameObject(f.Name);
			child.transform.parent = c.transform;
			f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType));
		}
		return c;
	}

	/// <summary>The shell's instance for the handlers (its menu start-up left out).</summary>
	static ShellManager Shell()
	{
		ShellManager shell = Make<ShellManager>();
		shell.enabled = false;
		return shell;
	}

	/// <summary>The new-game dialog, a moment after the last tap (taps closer than the shell's click delay are skipped).</summary>
	static DialogStartNewGame NewGameDialog()
	{
		EngineHost.Step(10);
		return Make<DialogStartNewGame>();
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
			Shell();
			opponentDoes(NewGameDialog());
			GameHost.StepUntil(() => GameHost.User.WantsToPlay);
		}
		bool bLoggedOut = false;
		Telbeto.Instance.Logout(delegate { bLoggedOut = true; });
		GameHost.StepUntil(() => bLoggedOut);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
		GameHost.Boot(false);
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
	public void Job27_NewGameRandomNicknameOrEmail()
	{
		TelbetoServer.Player opponent = BootWithOpponent(d => d.StartRandomGame());
		Assert.Contains(opponent.playerId, TelbetoServer.Leaderboards[MarkUserAsWantsToPlayAction.RANDOM_MATCH_LEADERBOARD].Keys);
		ShellManager shell = Shell();
		shell.challengeUserDialogPrefab = Make<DialogChallengeUser>(true).gameObject;
		shell.createEmailAccountPrefab = Make<DialogCreateEmailAccount>(true).gameObject;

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
		challenge.inputField.text = opponent.email;
		EngineHost.Step(10);
		challenge.ChallengeAction();
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Friend));
	}

	[Fact]
	public void Job27_NewGameBonusAndPlayoff()
	{
		TelbetoServer.Player opponent = BootWithOpponent(null);
		Shell();
		long iGold = GameHost.User.HardCurrency;
		NewGameDialog().PurchaseBonusGameAndUseForFullSim();
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Simulation));
		Assert.Equal(iGold - 5, GameHost.User.HardCurrency);
		Assert.Equal(0, GameHost.User.ConsumablesOwned.HowManyOwned("Bonus Game"));
		Assert.False(AppManager.Instance.ActiveGame.QuickBonusGameLength);

		int iGames = TelbetoServer.Groups.Count;
		NewGameDialog().PlayoffAction();
		GameHost.StepUntil(() => TelbetoServer.Groups.Count > iGames);
		Assert.Equal(GameHost.User.ID, TelbetoServer.Groups.Values.Last().ownerId);
	}

	/// <summary>A prefab with component T whose unset widget and object fields get a child of their own (as ShellJobTests).</summary>
	static GameObject Prefab<T>() where T : Component
	{
		GameObject go = EngineHost.Prefab<T>();
		Fill(go.GetComponent<T>());
		return go;
	}

	static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || f.Name.EndsWith("Prefab"))
				continue;
			GameObject child = new GameObject(f.Name);
			child.transform.parent = c.transform;
			if (f.FieldType == typeof(GameObject))
				f.SetValue(c, child);
			else if (f.FieldType == typeof(Transform))
				f.SetValue(c, child.transform);
			else if (f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISprite) || f.FieldType == typeof(UITexture) || f.FieldType == typeof(Collider)
				|| f.FieldType == typeof(ControlStateController) || f.FieldType == typeof(UIVTable) || f.FieldType == typeof(UIXTable) || f.FieldType == typeof(UIInput))
				f.SetValue(c, child.AddComponent(f.FieldType));
		}
		return c;
	}

	static T Popup<T>(ShellManager shell) where T : Component
	{
		T[] popups = shell.popupsRoot.GetComponentsInChildren<T>();
		return popups.Length == 0 ? null : popups[popups.Length - 1];
	}

	/// <summary>The shell as the menu scene holds it, with the dialogs its start-up chain opens, after its start-up (Start) has run.</summary>
	static ShellManager StartedShell()
	{
		GameHost.User.UserStatData.HasTriedTutorial = true;
		ShellManager shell = Fill(new GameObject("Shell").AddComponent<ShellManager>());
		foreach (FieldInfo f in typeof(ShellManager).GetFields())
			if (f.FieldType == typeof(ShellMenu) && f.GetValue(shell) == null)
			{
				ShellMenu menu = Fill(new GameObject(f.Name).AddComponent<ShellMenu>());
				menu.parent = shell;
				f.SetValue(shell, menu);
			}
		shell.dialogLoginStreakPrefab = Prefab<DialogLoginStreak>();
		shell.dialogLoginStreakEndedPrefab = Prefab<DialogLoginStreakEnded>();
		shell.tieredSpenderIntroPrefab = Prefab<DialogTieredSpenderIntroduction>();
		shell.tieredSpenderInfoPrefab = Prefab<DialogTieredSpenderInfo>();
		DialogTieredSpenderInfo info = shell.tieredSpenderInfoPrefab.GetComponent<DialogTieredSpenderInfo>();
		info.HeaderItemPrefab = Prefab<TieredSpendersOverallItem>();
		info.LockedTierPrefab = info.CurrentTierPrefab = info.CollectedTierPrefab = Prefab<TieredSpenderTierItem>();
		shell.playerAcquiredPrefab = Prefab<DialogPlayerAcquired>();
		shell.playerAcquiredPrefab.GetComponent<DialogPlayerAcquired>().StarRatingPrefab = Prefab<StarRating>();
		shell.dialogMerchOnSalePrefab = Prefab<DialogMerchOnSale>();
		shell.dialogNewFeaturesPrefab = Prefab<DialogNewFeatures>();
		GameHost.StepUntil(() => !shell.IsLoading());
		return shell;
	}

	static void MoveIntoNow(TieredSpenderEvent tse)
	{
		tse.EventStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		tse.EventEndDate = GameHost.Storage.CurrentDateTime().AddDays(1);
	}

	[Fact]
	public void Job21_TieredSpendingEvent()
	{
		GameHost.Boot();
		GameHost.User.UserProgressionData.DivisionRank = 1;
		MoveIntoNow(GameHost.Storage.Configuration.TieredSpenderEvents.GetByID("Spring1"));
		ShellManager shell = StartedShell();
		DialogTieredSpenderIntroduction intro = Popup<DialogTieredSpenderIntroduction>(shell);
		Assert.Equal("Spring Splurge HAS STARTED!", intro.OverallTitleLabel.text);

		// Spending 60 gold passes tier 1 (50 gold): a notification shows it and the count is saved to the user's attributes on the server.
		NotificationsManager.Instance.TieredSpenderNotificationPrefab = Prefab<TieredSpenderNotification>();
		NotificationsManager.Instance.TieredSpenderNotificationPrefab.AddComponent<UINotification>();
		bool bDone = false;
		GameHost.Storage.ApplyCurrencyDelta(ECurrencyType.HARD, 40, delegate { bDone = true; });
		GameHost.StepUntil(() => bDone);
		bDone = false;
		GameHost.Storage.ApplyCurrencyDelta(ECurrencyType.HARD, -60, delegate { bDone = true; });
		GameHost.StepUntil(() => bDone);
		Assert.Equal("60 / 50 Spent", NotificationsManager.Instance.GetActiveNotification().GetComponent<TieredSpenderNotification>().SpentLabel.text);
		UserTieredSpendingEventData spent = GameHost.User.UserTieredSpendingData.GetByID("Spring1");
		Assert.Equal(1, spent.iHighestThresholdUnlocked);
		Assert.Contains("CurrencySpent=\"60\"", (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes["SaveUserTieredSpendingData"]);
		TieredSpenderItem item = Make<TieredSpenderItem>();
		item.Init(spent);
		Assert.True(item.CollectRoot.activeSelf);

		// "See event" lists the tiers; collecting the current one adds its player to the team.
		EngineHost.Step(10);
		intro.gameObject.SendMessage("SeeEventPressed");
		TieredSpenderTierItem tier1 = Popup<DialogTieredSpenderInfo>(shell).GetComponentsInChildren<TieredSpenderTierItem>().Last();
		Assert.True(tier1.CollectRoot.activeSelf);
		tier1.gameObject.SendMessage("CollectPressed");
		GameHost.StepUntil(() => Popup<DialogPlayerAcquired>(shell) != null);
		Assert.Equal(1, spent.iHighestThresholdCollected);
		Assert.Equal("49", spent.PlayerIDWonForTier1);
		item.SendMessage("Update");
		Assert.Equal("60 / 150 Spent", item.SpentCountLabel.text);
		GameHost.Boot(false);
		Assert.True(GameHost.User.RosterData.Contains("49") || GameHost.User.InactivePlayers.PlayerIds.Contains("49"));
	}

	[Fact]
	public void Job22_ItemSales()
	{
		GameHost.Boot();
		ItemSale gearSale = GameHost.Storage.Configuration.ItemSales.GetByID("GearSale1");
		gearSale.SaleStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		gearSale.SaleEndDate = GameHost.Storage.CurrentDateTime().AddDays(3);
		ShellManager shell = StartedShell();
		DialogMerchOnSale dialog = Popup<DialogMerchOnSale>(shell);
		Assert.Equal("UPGRADES ON SALE!", dialog.OnSaleItemLabel.text);
		Assert.Equal("UP TO 30% OFF!", dialog.DiscountLabel.text);
		EngineHost.Step(10);
		dialog.ViewPressed();
		Assert.Same(shell.storeUpgradesMenu, shell.ActiveMenu);

		// A first-level upgrade costs its sale price (7 gold, not 10) while the sale runs.
		bool bBought = false;
		GameHost.Storage.PurchaseUpgrade(EUpgradeCategory.PitchingCoach, ECurrencyType.HARD, delegate(bool b) { bBought = b; });
		GameHost.StepUntil(() => bBought);
		Assert.Equal(20 - 7, TelbetoServer.GetPlayer(GameHost.User.ID).currencies[(int)ECurrencyType.HARD]);

		// The dialog is shown once per sale: the next start-up does not show it again.
		GameHost.Boot(false);
		Assert.Equal("GearSale1", GameHost.User.MiscUserData.ItemSaleDialogSaleID);
		gearSale = GameHost.Storage.Configuration.ItemSales.GetByID("GearSale1");
		gearSale.SaleStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		gearSale.SaleEndDate = GameHost.Storage.CurrentDateTime().AddDays(3);
		Assert.Null(Popup<DialogMerchOnSale>(StartedShell()));
	}

	[Fact]
	public void Job23_DailyLoginStreak()
	{
		// Back the next day: day 1's reward (100 cash) is paid and shown.
		GameHost.Boot();
		GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddHours(-36);
		ShellManager shell = StartedShell();
		GameHost.StepUntil(() => Popup<DialogLoginStreak>(shell) != null);
		Assert.Equal("You Won 100 Cash", Popup<DialogLoginStreak>(shell).RewardTextLabel.text);
		Assert.Equal(1500 + 100, TelbetoServer.GetPlayer(GameHost.User.ID).currencies[(int)ECurrencyType.SOFT]);

		// Missing a day ends the streak: the dialog names the day missed and the streak starts again from now.
		GameHost.Boot(false);
		Assert.Equal(1, GameHost.User.MiscUserData.LoginBonusDaysSoFar);
		GameHost.User.MiscUserData.LoginBonusStartTime = GameHost.Storage.CurrentDateTime().AddDays(-3);
		shell = StartedShell();
		Assert.Equal("You missed out on 200 Cash!", Popup<DialogLoginStreakEnded>(shell).MissedOutLabel.text);
		Assert.Equal(0, GameHost.User.MiscUserData.LoginBonusDaysSoFar);
		Assert.True(GameHost.Storage.CurrentDateTime() - GameHost.User.MiscUserData.LoginBonusStartTime < TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void Job24_WhatsNewAndTurnPush()
	{
		// The what's-new popup shows at start-up once per period while the configuration offers it.
		GameHost.Boot();
		GameHost.Storage.Configuration.MiscAppConfig.TSB15Available = true;
		ShellManager shell = StartedShell();
		Assert.Equal("Leagues are here.", Popup<DialogNewFeatures>(shell).Text1Label.text);
		GameHost.Boot(false);
		GameHost.Storage.Configuration.MiscAppConfig.TSB15Available = true;
		Assert.Null(Popup<DialogNewFeatures>(StartedShell()));

		// The turn push reaches the opponent through the game server.
		TelbetoServer.Player opponent = BootWithOpponent(null);
		bool bSent = false;
		GameHost.Storage.SendTurnPushNotification(opponent.playerId, "Your Move with " + GameHost.User.Name + "!", true, delegate(bool b) { bSent = b; });
		GameHost.StepUntil(() => bSent);
		TelbetoServer.Push push = TelbetoServer.PushNotifications.Last();
		Assert.Equal(opponent.playerId, push.recipientId);
		Assert.Equal(GameHost.User.ID, push.senderId);
		Assert.True(push.forNewGame);
	}

	[Fact]
	public void Job25_InGameChat()
	{
		TelbetoServer.Player opponent = BootWithOpponent(null);
		Shell();
		NewGameDialog().ChallengeByNickname(opponent.nickName);
		GameHost.StepUntil(() => PlayingAgainst(opponent, MatchType.Friend));
		HUDController hud = Fill(new GameObject("HUD").AddComponent<HUDController>());
		hud.enabled = false;
		hud.dialogChat = Prefab<DialogChat>();
		hud.dialogChat.GetComponent<DialogChat>().chatItemPrefab = Prefab<ChatItem>();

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
	public void Job26_AboutAndSound()
	{
		GameHost.Boot();
		ShellManager shell = Shell();
		shell.popupsRoot = new GameObject("Popups").transform;
		shell.dialogAboutPrefab = Prefab<DialogAbout>();
		DialogAbout about = shell.dialogAboutPrefab.GetComponent<DialogAbout>();
		about.aboutBodyItemPrefab = Prefab<AboutBodyItem>();
		about.aboutHeaderItemPrefab = Prefab<AboutHeaderItem>();
		about.aboutLinkItemPrefab = Prefab<AboutLinkItem>();
		about.aboutMLBPALogoItemPrefab = Prefab<AboutMLBPA>();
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
		shell.purchaseCurrencyDialogPrefab = Prefab<DialogPurchaseCurrency>();
		DialogPurchaseCurrency bank = shell.purchaseCurrencyDialogPrefab.GetComponent<DialogPurchaseCurrency>();
		bank.NoAdsMessage = Prefab<NoAdsItem>();
		bank.addFreeGoldPrefab = Prefab<UIButtonMessageWithParam>();
		bank.HardCurrencyItemPrefab = Prefab<BuyHardCurrencyItem>();
		EngineHost.Step(10);
		new GameObject("Header").AddComponent<CommonHeader>().BuyHardCurrency();
		Assert.Contains(AppManager.Instance.Analytics.Events, e => e.Key == "AddCurrencyButtonClicked");

		// The debug dialog shows the user's id and division, places the cheats under its top anchor, and adds a draft pick.
		EngineHost.RegisterResource("Android/AndroidCheats", EngineHost.Prefab<AndroidCheats>());
		shell.debugDialogPrefab = Prefab<DebugDialog>();
		shell.debugDialogPrefab.GetComponent<DebugDialog>().DivisionRanks = shell.debugDialogPrefab.AddComponent<UIPopupList>();
		EngineHost.PrefabChild(shell.debugDialogPrefab, "AnchorTop");
		shell.DebugPressed();
		DebugDialog debug = Popup<DebugDialog>(shell);
		Assert.Equal(GameHost.User.ID, debug.PlayerID.text);
		Assert.Equal(GameHost.Storage.Configuration.ProgressionDivisions.getByRank(GameHost.User.UserProgressionData.DivisionRank).Name, debug.DivisionRanks.selection);
		Assert.Equal("AnchorTop", debug.AndroidCheatsPrefab.transform.parent.name);
		debug.AddDraftpickPressed();
		EngineHost.Step(30);
		Assert.Contains("SecondRoundDraftPick", (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes["DraftPicksOwned"]);
	}
}
