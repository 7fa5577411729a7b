using System;
using System.IO;
using UnityEngine;

// The start: does the engine's part (points the game at the shipped data, builds the Boot scene, steps
// frames) and prints what the user would see.
public static class Program
{
	public static UILabel LoadingLabel;

	/// <summary>What the Boot scene holds: AppManager with the managers it finds, and the boot script.</summary>
	public static void BuildBootScene()
	{
		GameObject managers = new GameObject("AppManager");
		PlayerOutfitManager outfit = managers.AddComponent<PlayerOutfitManager>();
		// Missing art: blank placeholders.
		outfit.BatterMaterial = outfit.RunnerMaterial = outfit.UserCapMaterial = outfit.HelmetMaterial = new Material();
		outfit.PitcherMaterial = outfit.FielderMaterial = outfit.EnemyCapMaterial = new Material();
		managers.AddComponent<AppManager>().OutfitManager = outfit;
		NetworkPopupsManager popups = managers.AddComponent<NetworkPopupsManager>();
		popups.dialogNetworkProgress = EngineHost.Prefab<UIDialog>();
		popups.dialogNetworkRetry = EngineHost.Prefab<DialogOk>();
		popups.dialogIAPInProgress = EngineHost.Prefab<DialogIAPInProgress>();
		managers.AddComponent<NotificationsManager>();

		GameObject boot = new GameObject("Boot");
		LoadingLabel = boot.AddComponent<UILabel>();
		boot.AddComponent<LoadingStatus>().LoadingStatusLabel = LoadingLabel;
		boot.AddComponent<Boot>().LoadingStatus = boot.GetComponent<LoadingStatus>();
	}

	/// <summary>Points the game at the shipped data folder and registers the Boot scene.</summary>
	public static void Setup()
	{
		Config.ConfigurationFolder = new Uri(Path.Combine(AppContext.BaseDirectory, "Data") + "/").AbsoluteUri;
		EngineHost.RegisterScene("Boot", BuildBootScene);
	}

	/// <summary>Loads Boot and steps frames until storage is Ready or Problem; calls back with each new loading text.</summary>
	public static bool Boot(Action<string> onLoadingText)
	{
		EngineHost.LoadScene("Boot");
		string strShown = null;
		return EngineHost.StepUntil(delegate
		{
			if (LoadingLabel != null && LoadingLabel.text != strShown)
			{
				strShown = LoadingLabel.text;
				if (onLoadingText != null) onLoadingText(strShown);
			}
			StorageManagerState state = AppManager.Instance == null ? StorageManagerState.NotInitialized : AppManager.Instance.StorageManager.State;
			return state == StorageManagerState.Ready || state == StorageManagerState.Problem;
		}, 3000);
	}

	public static void Main()
	{
		Setup();
		Boot(delegate(string text) { Console.WriteLine("Loading: " + text); });
		EngineHost.Step(30);

		TelbetoStorageManager storage = AppManager.Instance.StorageManager;
		Console.WriteLine("Storage: " + storage.State);
		UserData user = storage.UserData;
		if (user == null) return;
		int iRoster = 0;
		foreach (ERosterPositionType position in Enum.GetValues(typeof(ERosterPositionType)))
		{
			if (position != ERosterPositionType.Inactive && !string.IsNullOrEmpty(user.RosterData.GetID(position))) iRoster++;
		}
		Console.WriteLine("Nickname: " + user.Name);
		Console.WriteLine("Cash: " + user.SoftCurrency + "  Gold: " + user.HardCurrency);
		Console.WriteLine("Roster: " + iRoster + " players");
		Console.WriteLine("Games: " + user.GameList.ToList().Count);
	}
}
