using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the program does (the example's Boot scene through the boot script) on fresh
/// stand-ins, and steps frames until the replies are in.
/// </summary>
public static class GameHost
{
	static GameHost()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
	}

	public static TelbetoStorageManager Storage { get { return AppManager.Instance.StorageManager; } }
	public static UserData User { get { return Storage.UserData; } }

	/// <summary>Boots to Ready; a new device starts with an empty server and no saved preferences.</summary>
	public static void Boot(bool bNewDevice = true)
	{
		if (bNewDevice)
		{
			zenmetor.Telbeto.TelbetoServer.Reset();
			File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
		}
		EngineHost.Reset();
		AppManager.Instance = null;
		ShellManager.Instance = null;
		GameplayManager.Instance = null;
		HUDController.Instance = null;
		NetworkPopupsManager.Instance = null;
		NotificationsManager.Instance = null;
		Zenmetor.Plugins.AInAppPurchase.BillingStandIn.Paid = false;
		Program.Setup();
		Assert.True(Program.Boot(null));
		Assert.Equal(StorageManagerState.Ready, Storage.State);
	}

	/// <summary>Steps frames until done holds (the replies are in); fails after maxFrames.</summary>
	public static void StepUntil(Func<bool> done, int maxFrames = 600)
	{
		Assert.True(EngineHost.StepUntil(done, maxFrames));
	}

	/// <summary>Logs the client out and boots the given device (null: this machine's) on the same server.</summary>
	public static void SwitchDevice(string strDevice)
	{
		bool bOut = false;
		zenmetor.Telbeto.Telbeto.Instance.Logout(delegate { bOut = true; });
		StepUntil(() => bOut);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", strDevice);
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
		Boot(false);
	}

	/// <summary>Applies a currency change and steps until it is saved.</summary>
	public static void ApplyCurrencyDelta(ECurrencyType type, int iDelta)
	{
		bool bDone = false;
		Storage.ApplyCurrencyDelta(type, iDelta, delegate(bool b) { bDone = b; });
		StepUntil(() => bDone);
	}

	/// <summary>The user's amount of the currency on the server.</summary>
	public static int ServerCurrency(ECurrencyType type)
	{
		int iAmount;
		zenmetor.Telbeto.TelbetoServer.GetPlayer(User.ID).currencies.TryGetValue((int)type, out iAmount);
		return iAmount;
	}

	/// <summary>Gives c's unset widget and object fields (not its prefabs) a child of their own.</summary>
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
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
			else
				UnityEngine.Object.DestroyImmediate(child);
		}
		return c;
	}

	/// <summary>A prefab with component T, filled.</summary>
	public static GameObject Prefab<T>() where T : Component
	{
		GameObject go = EngineHost.Prefab<T>();
		Fill(go.GetComponent<T>());
		return go;
	}

	/// <summary>A filled menu of the shell.</summary>
	public static T Menu<T>(ShellManager shell) where T : ShellMenu
	{
		T menu = Fill(new GameObject(typeof(T).Name).AddComponent<T>());
		menu.parent = shell;
		return menu;
	}

	/// <summary>The shell's instance for the handlers, filled, with no menus.</summary>
	public static ShellManager Shell()
	{
		return Fill(new GameObject("Shell").AddComponent<ShellManager>());
	}

	/// <summary>
	/// The shell as the menu scene holds it (the games menu with its rows, blank other menus, the dialogs its
	/// start-up chain opens), for a user who has tried the tutorial, after its start-up has run.
	/// </summary>
	public static ShellManager StartedShell()
	{
		User.UserStatData.HasTriedTutorial = true;
		ShellManager shell = Fill(new GameObject("Shell").AddComponent<ShellManager>());
		GamesMenu games = Menu<GamesMenu>(shell);
		games.headerPrefab = Prefab<NewGameItem>();
		games.matchMeItemPrefab = Prefab<MatchMeItem>();
		games.gameItemPrefab = Prefab<GameInProgressItem>();
		games.leagueGameItemPrefab = Prefab<GameLeagueItem>();
		shell.mainMenu = games;
		foreach (FieldInfo f in typeof(ShellManager).GetFields())
			if (f.FieldType == typeof(ShellMenu) && f.GetValue(shell) == null)
				f.SetValue(shell, Menu<ShellMenu>(shell));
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
		StepUntil(() => !shell.IsLoading());
		return shell;
	}

	/// <summary>The last opened popup with component T, or null.</summary>
	public static T Popup<T>(ShellManager shell) where T : Component
	{
		T[] popups = shell.popupsRoot.GetComponentsInChildren<T>();
		return popups.Length == 0 ? null : popups[popups.Length - 1];
	}
}
