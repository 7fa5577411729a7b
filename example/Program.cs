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
		outfit.HatPrefab = outfit.HelmetPrefab = outfit.GlovePrefab = EngineHost.Prefab<MeshRenderer>();
		outfit.FieldPlayerPrefab = EngineHost.Prefab<Player>();
		outfit.PitcherPrefab = EngineHost.Prefab<Pitcher>();
		outfit.BatterPrefab = EngineHost.Prefab<Batter>();
		Batter batter = outfit.BatterPrefab.GetComponent<Batter>();
		batter.batModel = EngineHost.PrefabChild(outfit.BatterPrefab, "Bat").gameObject;
		batter.batModel.AddComponent<Rigidbody>();
		batter.batters = new Batter.BatterData[2];
		for (int i = 0; i < 2; i++)
		{
			batter.batters[i] = new Batter.BatterData();
			batter.batters[i].root = EngineHost.PrefabChild(outfit.BatterPrefab, "Rig" + i).gameObject;
			batter.batters[i].bat = batter.batters[i].root.AddComponent<Bat>();
			// A swing sweeps 210 degrees in 0.3 s across the plate (the left-handed rig mirrored); a bunt holds the bat square.
			Bat bat = batter.batters[i].bat;
			bat.swingTime = 0.3f;
			bat.angleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			bat.startAngle = i == 0 ? 120f : 150f;
			bat.endAngle = i == 0 ? 330f : -60f;
			bat.buntAngle = i == 0 ? 225f : 45f;
		}
		outfit.RunnerPrefab = EngineHost.Prefab<Runner>();
		outfit.HandToBallAdapterPrefab = EngineHost.Prefab<MeshRenderer>();
		EngineHost.PrefabChild(outfit.HandToBallAdapterPrefab, "BallPoint");
		GameObject model = EngineHost.Prefab<PlayerModelInfo>();
		PlayerModelInfo modelInfo = model.GetComponent<PlayerModelInfo>();
		modelInfo.Animator = model.AddComponent<Animator>();
		modelInfo.HatAttachPoint = EngineHost.PrefabChild(model, "Head");
		modelInfo.LeftWrist = EngineHost.PrefabChild(model, "LeftWrist");
		modelInfo.RightWrist = EngineHost.PrefabChild(model, "RightWrist");
		foreach (EBodyType body in Enum.GetValues(typeof(EBodyType))) EngineHost.RegisterResource("Players/Player_" + body, model);
		managers.AddComponent<AppManager>().OutfitManager = outfit;
		NetworkPopupsManager popups = managers.AddComponent<NetworkPopupsManager>();
		popups.dialogNetworkProgress = EngineHost.Prefab<UIDialog>();
		EngineHost.PrefabChild(popups.dialogNetworkProgress, "BG").gameObject.AddComponent<UISprite>();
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

	/// <summary>Loads Boot and steps frames until storage is Ready or Problem, and the boot script's last steps; calls back with each new loading text.</summary>
	public static bool Boot(Action<string> onLoadingText)
	{
		EngineHost.LoadScene("Boot");
		string strShown = null;
		bool bDone = EngineHost.StepUntil(delegate
		{
			if (LoadingLabel != null && LoadingLabel.text != strShown)
			{
				strShown = LoadingLabel.text;
				if (onLoadingText != null && strShown != "") onLoadingText(strShown);
			}
			StorageManagerState state = AppManager.Instance == null ? StorageManagerState.NotInitialized : AppManager.Instance.StorageManager.State;
			return state == StorageManagerState.Ready || state == StorageManagerState.Problem;
		}, 3000);
		EngineHost.Step(30);
		return bDone;
	}

	public static void Main()
	{
		Setup();
		Boot(delegate(string text) { Console.WriteLine("Loading: " + text); });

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
