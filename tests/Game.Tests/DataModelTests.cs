/*
 * Loads the shipped configuration XML and checks its parsed values, the date windows that decide
 * which tiered event or sale is active, and a draft pick's price while a sale runs. Two tests read
 * the XML file directly, while the price test boots the game and edits the configuration held by
 * its storage.
 */
using System;
using System.IO;
using Xunit;

public class DataModelTests
{
	static Configuration ShippedConfiguration()
	{
		// The path is under the test output folder, so the data tree must be copied there for the
		// read to succeed.
		string strPath = Path.Combine(AppContext.BaseDirectory, "Data", "1.0", "AssetBundles", "configs", "Assets", "Configs", "XML", "Configuration.xml");
		return Serializable<Configuration>.FromXML(File.ReadAllText(strPath));
	}

	[Fact]
	public void ShippedConfigurationLoadsWithXmlSerializer()
	{
		Configuration configuration = ShippedConfiguration();
		Assert.Equal(4, configuration.DraftPicks.Items.Length);
		Assert.Equal(25, configuration.DraftPicks.FindByID("FirstRoundDraftPick").Price);
		Assert.Equal(EPlayerPosition.Starter, configuration.PositionBasedDraftPicks.FindByID("StartingPitcherDraftPick").LegalPositions);
		Assert.Equal(new DateTime(2030, 3, 8), configuration.ItemSales.GetByID("GearSale1").SaleEndDate);
		Assert.Equal(400, configuration.TieredSpenderEvents.GetByID("Spring1").GetTierByIndex(3).GoldNeededForReward);
	}

	[Fact]
	public void ActiveTieredSpendingEventAndSaleForADate()
	{
		Configuration configuration = ShippedConfiguration();
		Assert.Equal("Spring1", configuration.TieredSpenderEvents.GetActiveForDate(new DateTime(2030, 4, 1)).ID);
		// Spring1 covers April 1 but neither April 8 nor 23:00 on March 31, so both ends of its
		// window are checked.
		Assert.Null(configuration.TieredSpenderEvents.GetActiveForDate(new DateTime(2030, 4, 8)));
		Assert.Null(configuration.TieredSpenderEvents.GetActiveForDate(new DateTime(2030, 3, 31, 23, 0, 0)));
		// GearSale1 ends on March 8 (as asserted above) and is active at 23:00 on March 7 but not
		// at midnight on March 8, so its end date is exclusive.
		Assert.Equal("GearSale1", configuration.ItemSales.GetActiveForDate(new DateTime(2030, 3, 7, 23, 0, 0)).ID);
		Assert.Null(configuration.ItemSales.GetActiveForDate(new DateTime(2030, 3, 8)));
	}

	[Fact]
	public void SalePriceForAUserWhileADraftPickSaleRuns()
	{
		GameHost.Boot();
		Configuration configuration = GameHost.Storage.Configuration;
		DraftPick pick = configuration.DraftPicks.FindByID("FirstRoundDraftPick");
		Assert.Equal(pick.Price, pick.GetPriceForUser());
		ItemSale sale = configuration.ItemSales.GetByID("PickSale1");
		// The sale is moved to span the storage's current time so the price lookup sees it
		// running; before this, the user price equals the list price of 25.
		sale.SaleStartDate = GameHost.Storage.CurrentDateTime().AddDays(-1);
		sale.SaleEndDate = GameHost.Storage.CurrentDateTime().AddDays(1);
		Assert.Equal(18, pick.GetPriceForUser());
		Assert.Equal(800, configuration.DraftPicks.FindByID("LateRoundDraftPick").GetPriceForUser());
	}
}
