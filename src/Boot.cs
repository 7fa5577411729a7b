using UnityEngine;
using System.Collections;
using Zenmetor.Localization;

/// <summary>
/// The Boot scene's script: runs AppManager's start-up steps in the order they need, shows the
/// progress through LoadingStatus, then loads the menu.
/// </summary>
public class Boot : MonoBehaviour
{
	public LoadingStatus LoadingStatus;

	IEnumerator Start()
	{
		AppManager app = AppManager.Instance;
		LoadingStatus.Set(Strings.GetString("Checking server status..."));
		yield return StartCoroutine(app.CheckTelbetoStatus());
		if (app.TelbetoStatus.ErrorCode != 0)
		{
			LoadingStatus.Set(app.TelbetoStatus.ErrorDescription);
			yield break;
		}

		// The configuration bundle comes before the storage manager, which reads the configuration from it.
		LoadingStatus.Set(Strings.GetString("Loading configuration..."));
		yield return StartCoroutine(app.InitConfigBundle());
		if (!app.ConfigBundleLoaded)
		{
			LoadingStatus.Set(Strings.GetString("Could not load the configuration, try again later."));
			yield break;
		}

		// InitSoundManager sets up the quality category and the sound manager that GameSoundManager plays through.
		yield return StartCoroutine(app.InitSoundManager());
		if (app.GameSoundManager == null)
		{
			app.GameSoundManager = new GameSoundManager();
			app.GameSoundManager.Init();
		}

		LoadingStatus.Set(Strings.GetString("Logging in..."));
		yield return StartCoroutine(app.InitStorageManager());

		// These need the user data and the configuration that the storage manager has loaded.
		LoadingStatus.Set(Strings.GetString("Loading your team..."));
		yield return StartCoroutine(app.InitSDKs());
		yield return StartCoroutine(app.InitializeIAP());
		yield return StartCoroutine(app.InitOutfitManager());

		// From here a resume may reboot (AppManager.OnApplicationPause); before, it would restart a boot in progress.
		app.AllowRestart = true;
		Loading.LoadMenu();
	}
}
