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

		// Boot(false) must reload the stored user, so the same ID and the -500 cash delta survive
		// the restart.
		GameHost.Boot(false);
		Assert.Equal(strID, GameHost.User.ID);
		Assert.Equal(configuration.NewUserDefaults.DefaultSoftCurrency - 500, GameHost.User.SoftCurrency);
	}
}
