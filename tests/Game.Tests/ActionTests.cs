/*
 * Checks that a gold-to-cash conversion the server refuses does nothing. The server is given one
 * gold less than the first conversion pack costs, and the conversion is started. Once the
 * not-enough-currency dialog shows, the test confirms that the callback never ran and that cash is
 * unchanged on both the client and the server.
 */
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

public class ActionTests
{
	[Fact]
	public void AFailedStepStopsItsSequence_GoldTheServerRefusesToTakeBuysNoCash()
	{
		GameHost.Boot();
		ShellManager shell = GameHost.Shell();
		shell.notEnoughCurrencyDialogPrefab = EngineHost.Prefab<DialogNotEnoughCurrency>();
		HardToSoftConversionPack pack = GameHost.Storage.Configuration.HardToSoftConversionPacks.Items[0];
		// The gold was spent elsewhere: the server holds less than the pack costs.
		TelbetoServer.Player me = TelbetoServer.GetPlayer(GameHost.User.ID);
		// The server holds HardCost - 1: a pack costing 5 leaves 4, one short.
		me.currencies[(int)ECurrencyType.HARD] = pack.HardCost - 1;
		long iCash = GameHost.User.SoftCurrency;
		bool bCalledBack = false;

		GameHost.Storage.ConvertHardCurrency(pack, delegate(bool b) { bCalledBack = true; });
		GameHost.StepUntil(() => shell.popupsRoot.GetComponentInChildren<DialogNotEnoughCurrency>() != null);
		EngineHost.Step(10);
		// After ten more steps, the callback has not run at all, with either true or false.
		Assert.False(bCalledBack);
		Assert.Equal(iCash, GameHost.User.SoftCurrency);
		Assert.Equal(iCash, me.currencies[(int)ECurrencyType.SOFT]);
	}
}
