/*
 * Boots a new user and checks that the starting currencies and roster come from the configuration,
 * boots again to check that the ID and a spent currency persist, then reloads the Boot scene
 * without a configuration bundle and waits for the failure message.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Job01_BootNewUserAndReturningUser()
	{
		GameHost.Boot();
		Configuration configuration = GameHost.Storage.Configuration;
		UserData user = GameHost.User;
		Assert.Equal(configuration.NewUserDefaults.DefaultSoftCurrency, user.SoftCurrency);
		Assert.Equal(configuration.NewUserDefaults.DefaultHardCurrency, user.HardCurrency);
		Assert.Equal(configuration.TutorialUserData.RosterData.ToXML(), user.RosterData.ToXML());
		string strID = user.ID;

		GameHost.ApplyCurrencyDelta(ECurrencyType.SOFT, -500);

		GameHost.Boot(false);
		Assert.Equal(strID, GameHost.User.ID);
		Assert.Equal(configuration.NewUserDefaults.DefaultSoftCurrency - 500, GameHost.User.SoftCurrency);

		// Without the configuration bundle, none cached and none to download, the boot stops and says so.
		Zenmetor.AssetBundles.AssetBundles.GetOrCreateIndex("configs").Folder = null;
		string strVersion = Config.VersionNumber;
		Config.VersionNumber = "missing";
		EngineHost.LoadScene("Boot");
		bool bStopped = EngineHost.StepUntil(delegate { return Program.LoadingLabel.text == "Could not load the configuration, try again later."; }, 100);
		// Restored before the assert, so that a failing assert does not leave the changed version
		// for later tests.
		Config.VersionNumber = strVersion;
		Assert.True(bStopped);
	}
}
