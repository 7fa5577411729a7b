using System;
using System.IO;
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
}
