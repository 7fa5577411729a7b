/*
 * Holds configuration types that XmlSerializer fills from XML through their attributes, with
 * Configuration as the root element and the other types read as its nested sections. Each
 * XmlAttributeAttribute property maps to an attribute of its element, and each XmlElementAttribute
 * property maps to a child element of the same name. Beyond holding data, two lookups are done
 * here. PlayoffRosters.getByRank picks a roster for a division rank, and
 * Configuration.GetDraftPick searches both draft pick lists.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Miscellaneous app settings: the "what's new" dialog (TSB15*).
/// </summary>
[Serializable]
[XmlTypeAttribute("MiscAppConfig")]
public partial class MiscAppConfig
{
	/// <summary>
	/// XmlSerializer needs a public parameterless constructor, which is why each serialized type
	/// here declares one. Properties left out of the XML keep their default values.
	/// </summary>
	public MiscAppConfig()
	{
	}

	[XmlAttributeAttribute("TSB15Available")] public bool TSB15Available { get; set; }
	[XmlAttributeAttribute("TSB15DialogPeriodHours")] public double TSB15DialogPeriodHours { get; set; }
	[XmlAttributeAttribute("TSB15Header")] public string TSB15Header { get; set; }
	[XmlAttributeAttribute("TSB15ImageName")] public string TSB15ImageName { get; set; }
	[XmlAttributeAttribute("TSB15Text1")] public string TSB15Text1 { get; set; }
	[XmlAttributeAttribute("TSB15Text2")] public string TSB15Text2 { get; set; }
	[XmlAttributeAttribute("TSB15Text3")] public string TSB15Text3 { get; set; }
	[XmlAttributeAttribute("TSB15URL")] public string TSB15URL { get; set; }
}

/// <summary>
/// What a new user starts with.
/// </summary>
[Serializable]
[XmlTypeAttribute("NewUserDefaults")]
public partial class NewUserDefaults : Serializable<NewUserDefaults>
{
	public NewUserDefaults()
	{
	}

	/// <summary>
	/// Amounts are longs, so an attribute value out of the int range still deserializes.
	/// </summary>
	[XmlAttributeAttribute("DefaultSoftCurrency")] public long DefaultSoftCurrency { get; set; }
	[XmlAttributeAttribute("DefaultHardCurrency")] public long DefaultHardCurrency { get; set; }
}

/// <summary>
/// The computer teams of the playoffs, one per division rank.
/// </summary>
[Serializable]
[XmlTypeAttribute("PlayoffRosters")]
public partial class PlayoffRosters : Serializable<PlayoffRosters>
{
	/// <summary>
	/// An XmlElementAttribute on an array reads each UserData element directly under PlayoffRosters
	/// as one item, with no wrapping list element.
	/// </summary>
	[XmlElementAttribute("UserData")]
	public UserData[] Items;

	public PlayoffRosters()
	{
	}

	/// <summary>
	/// The team of that division rank, or else the team of the highest rank below it, or else the
	/// first team.
	/// </summary>
	public UserData getByRank(int iDivisionRank)
	{
		// The result is the entry with the highest rank that is not above the requested one. For
		// example, with ranks 1, 3 and 5, a request for 4 returns the rank 3 team. A request for 0
		// matches nothing and falls back to the first entry.
		UserData oBest = null;
		// Items must be non-null and hold at least one entry. Every entry also needs
		// UserProgressionData, because its rank is read unconditionally.
		foreach (UserData oUser in Items)
		{
			int iRank = oUser.UserProgressionData.DivisionRank;
			// The strict comparison means that among entries with equal rank, the earliest one is
			// kept.
			if (iRank <= iDivisionRank && (oBest == null || iRank > oBest.UserProgressionData.DivisionRank))
			{
				oBest = oUser;
			}
		}
		// The fallback indexes Items directly, so an empty array throws here instead of returning
		// null.
		return oBest ?? Items[0];
	}
}

/// <summary>
/// The game's configuration (Configuration.xml of the configs bundle).
/// </summary>
[Serializable]
[XmlRootAttribute("Configuration")]
public partial class Configuration : Serializable<Configuration>
{
	public Configuration()
	{
	}

	[XmlAttributeAttribute("FreeGoldEnabled")] public bool FreeGoldEnabled { get; set; }
	[XmlAttributeAttribute("SpecialtyPacksForceVisible")] public bool SpecialtyPacksForceVisible { get; set; }
	[XmlAttributeAttribute("ZenmetorAnalyticsDisabled")] public bool ZenmetorAnalyticsDisabled { get; set; }

	/// <summary>
	/// Percent chance that a hit result or another mid-turn moment is stored silently.
	/// </summary>
	[XmlAttributeAttribute("ChanceOfHitResultOrOtherSilentGameSave")] public int ChanceOfHitResultOrOtherSilentGameSave { get; set; }

	[XmlElementAttribute("MiscAppConfig")] public MiscAppConfig MiscAppConfig { get; set; }
	[XmlElementAttribute("NewUserDefaults")] public NewUserDefaults NewUserDefaults { get; set; }
	[XmlElementAttribute("ABTests")] public ABTests ABTests { get; set; }
	[XmlElementAttribute("ProgressionDivisions")] public ProgressionDivisions ProgressionDivisions { get; set; }
	/// <summary>
	/// The sale sets reuse the pack types of the regular sets, so the same code can read either
	/// set.
	/// </summary>
	[XmlElementAttribute("HardCurrencyPacks")] public HardCurrencyPacks HardCurrencyPacks { get; set; }
	[XmlElementAttribute("HardCurrencyPacksSale")] public HardCurrencyPacks HardCurrencyPacksSale { get; set; }
	[XmlElementAttribute("SoftCurrencyPacks")] public SoftCurrencyPacks SoftCurrencyPacks { get; set; }
	[XmlElementAttribute("SoftCurrencyPacksSale")] public SoftCurrencyPacks SoftCurrencyPacksSale { get; set; }
	[XmlElementAttribute("HardToSoftConversionPacks")] public HardToSoftConversionPacks HardToSoftConversionPacks { get; set; }
	[XmlElementAttribute("SpecialtyPacks")] public SpecialtyPacks SpecialtyPacks { get; set; }
	[XmlElementAttribute("Consumables")] public Consumables Consumables { get; set; }
	[XmlElementAttribute("ConsumablePacks")] public ConsumablePacks ConsumablePacks { get; set; }
	[XmlElementAttribute("DraftPicks")] public DraftPicks DraftPicks { get; set; }
	/// <summary>
	/// Position-based picks share the DraftPicks type with the regular picks. GetDraftPick searches
	/// both lists.
	/// </summary>
	[XmlElementAttribute("PositionBasedDraftPicks")] public DraftPicks PositionBasedDraftPicks { get; set; }
	[XmlElementAttribute("PlayerPacks")] public PlayerPacks PlayerPacks { get; set; }
	[XmlElementAttribute("FreeAgentCosts")] public FreeAgentCosts FreeAgentCosts { get; set; }
	[XmlElementAttribute("TradeData")] public TradeData TradeData { get; set; }
	[XmlElementAttribute("FranchisePlayers")] public FranchisePlayers FranchisePlayers { get; set; }
	[XmlElementAttribute("Uniforms")] public Uniforms Uniforms { get; set; }
	[XmlElementAttribute("UniformCosts")] public UniformCosts UniformCosts { get; set; }
	[XmlElementAttribute("Upgrades")] public Upgrades Upgrades { get; set; }
	[XmlElementAttribute("UpgradeCosts")] public UpgradeCosts UpgradeCosts { get; set; }
	[XmlElementAttribute("ItemSales")] public ItemSales ItemSales { get; set; }
	[XmlElementAttribute("TieredSpenderEvents")] public TieredSpenderEvents TieredSpenderEvents { get; set; }
	[XmlElementAttribute("LoginStreakDays")] public LoginStreakDays LoginStreakDays { get; set; }
	[XmlElementAttribute("LeagueConfigs")] public LeagueConfigs LeagueConfigs { get; set; }
	[XmlElementAttribute("BracketTournaments")] public BracketTournaments BracketTournaments { get; set; }
	[XmlElementAttribute("LeaderboardRewards")] public LeaderboardRewards LeaderboardRewards { get; set; }
	[XmlElementAttribute("AchievementRewards")] public AchievementRewards AchievementRewards { get; set; }
	[XmlElementAttribute("PlayoffRosters")] public PlayoffRosters PlayoffRosters { get; set; }
	/// <summary>
	/// The tutorial roster uses the same UserData type as the playoff roster entries.
	/// </summary>
	[XmlElementAttribute("TutorialUserData")] public UserData TutorialUserData { get; set; }

	/// <summary>
	/// A regular or position-based draft pick by ID, or null.
	/// </summary>
	public DraftPick GetDraftPick(string strID)
	{
		// Regular picks are searched first, so if an ID appears in both lists the regular pick
		// wins. A list that is missing from the XML is skipped instead of dereferenced.
		DraftPick oPick = (DraftPicks == null) ? null : DraftPicks.FindByID(strID);
		if (oPick == null && PositionBasedDraftPicks != null)
		{
			oPick = PositionBasedDraftPicks.FindByID(strID);
		}
		return oPick;
	}
}
