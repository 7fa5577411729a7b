/*
 * Per-user flags, counters and timestamps, each written as one XML attribute under the
 * MiscUserData type name. Purchase code reports bought packs here. Gold packs are matched by a
 * substring of their reference name. Specialty packs go through one private switch that both sets
 * and reads a flag, so the read path and the write path share the same ID list. Flags are only
 * ever set to true here; nothing in this class clears them.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Assorted per-user flags and timestamps: packs bought, popups shown, login streak, store state.
/// </summary>
[Serializable]
[XmlTypeAttribute("MiscUserData")]
public partial class MiscUserData : Serializable<MiscUserData>
{
	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create the object when it reads
	/// stored data.
	/// </summary>
	public MiscUserData()
	{
	}

	[XmlAttributeAttribute("AwardedFirstFranchiseCoin")] public bool AwardedFirstFranchiseCoin { get; set; }
	[XmlAttributeAttribute("HasGottenFranchisePlayer")] public bool HasGottenFranchisePlayer { get; set; }
	[XmlAttributeAttribute("FlaggedAsCheater")] public bool FlaggedAsCheater { get; set; }

	/// <summary>
	/// Each specialty pack flag has one case in SetSpecialtyPackPurchased. A new pack needs both a
	/// property and a case there, or it always reads as not bought.
	/// </summary>
	[XmlAttributeAttribute("StarterPackPurchased")] public bool StarterPackPurchased { get; set; }
	[XmlAttributeAttribute("SemiProPackPurchased")] public bool SemiProPackPurchased { get; set; }
	[XmlAttributeAttribute("ProPackPurchased")] public bool ProPackPurchased { get; set; }
	[XmlAttributeAttribute("WhalePackPurchased")] public bool WhalePackPurchased { get; set; }
	[XmlAttributeAttribute("MVPPackPurchased")] public bool MVPPackPurchased { get; set; }
	[XmlAttributeAttribute("HOFPackPurchased")] public bool HOFPackPurchased { get; set; }
	[XmlAttributeAttribute("LegendPackPurchased")] public bool LegendPackPurchased { get; set; }
	[XmlAttributeAttribute("MiniPackPurchased")] public bool MiniPackPurchased { get; set; }
	[XmlAttributeAttribute("MultiDraftPickPackPurchased")] public bool MultiDraftPickPackPurchased { get; set; }
	[XmlAttributeAttribute("BoostPackPurchased")] public bool BoostPackPurchased { get; set; }
	[XmlAttributeAttribute("BullpenPackPurchased")] public bool BullpenPackPurchased { get; set; }
	[XmlAttributeAttribute("StartingRotationPackPurchased")] public bool StartingRotationPackPurchased { get; set; }
	[XmlAttributeAttribute("PennantRacePackPurchased")] public bool PennantRacePackPurchased { get; set; }

	/// <summary>
	/// These five flags are set only by UpdateFlagsAfterHardCurrencyPackPurchase, by substring
	/// match on the pack's reference name.
	/// </summary>
	[XmlAttributeAttribute("MountainOfGoldPurchased")] public bool MountainOfGoldPurchased { get; set; }
	[XmlAttributeAttribute("TonOfGoldPurchased")] public bool TonOfGoldPurchased { get; set; }
	[XmlAttributeAttribute("PileOfGoldPurchased")] public bool PileOfGoldPurchased { get; set; }
	[XmlAttributeAttribute("HeapOfGoldPurchased")] public bool HeapOfGoldPurchased { get; set; }
	[XmlAttributeAttribute("StackOfGoldPurchased")] public bool StackOfGoldPurchased { get; set; }

	[XmlAttributeAttribute("LoginBonusDaysSoFar")] public int LoginBonusDaysSoFar { get; set; }
	/// <summary>
	/// A DateTime that was never set holds default(DateTime), which is DateTime.MinValue.
	/// </summary>
	[XmlAttributeAttribute("LoginBonusStartTime")] public DateTime LoginBonusStartTime { get; set; }

	[XmlAttributeAttribute("StoreFranchisePlayersFirstIndex")] public int StoreFranchisePlayersFirstIndex { get; set; }
	[XmlAttributeAttribute("FranchisePlayerRunningOutLastID")] public string FranchisePlayerRunningOutLastID { get; set; }
	[XmlAttributeAttribute("FrachisePlayerRunningOutLastShown")] public DateTime FrachisePlayerRunningOutLastShown { get; set; }

	[XmlAttributeAttribute("PersonalTieredSpenderEventID")] public string PersonalTieredSpenderEventID { get; set; }
	[XmlAttributeAttribute("PersonalTieredSpenderEventEndTime")] public DateTime PersonalTieredSpenderEventEndTime { get; set; }

	[XmlAttributeAttribute("FirstFewDraftPickCounter")] public int FirstFewDraftPickCounter { get; set; }
	[XmlAttributeAttribute("FirstFewHardCurrencyDraftPickCounter")] public int FirstFewHardCurrencyDraftPickCounter { get; set; }

	[XmlAttributeAttribute("ItemSaleDialogSaleID")] public string ItemSaleDialogSaleID { get; set; }
	[XmlAttributeAttribute("ItemSaleDialogLastShown")] public DateTime ItemSaleDialogLastShown { get; set; }
	[XmlAttributeAttribute("LeagueUpdateDialogLastShown")] public DateTime LeagueUpdateDialogLastShown { get; set; }
	[XmlAttributeAttribute("TSB15DialogTime")] public DateTime TSB15DialogTime { get; set; }

	/// <summary>
	/// Marks the gold pack bought, by the size named in its reference name (STACK_GOLD, HEAP_GOLD,
	/// PILE_GOLD, TON_GOLD, MOUNTAIN_GOLD).
	/// </summary>
	public void UpdateFlagsAfterHardCurrencyPackPurchase(CurrencyPack currencyPack)
	{
		// A null reference name becomes empty, so Contains can run and no flag is set.
		string strName = currencyPack.AppleIAPReferenceName ?? string.Empty;
		// The first matching size wins, so the order of these checks matters. For example, a name
		// such as "X_STACK_GOLD_Y" sets only StackOfGoldPurchased, even if it also contained a
		// later size.
		if (strName.Contains("STACK_GOLD")) StackOfGoldPurchased = true;
		else if (strName.Contains("HEAP_GOLD")) HeapOfGoldPurchased = true;
		else if (strName.Contains("PILE_GOLD")) PileOfGoldPurchased = true;
		else if (strName.Contains("TON_GOLD")) TonOfGoldPurchased = true;
		else if (strName.Contains("MOUNTAIN_GOLD")) MountainOfGoldPurchased = true;
	}

	/// <summary>
	/// Marks the specialty pack of that ID bought.
	/// </summary>
	public void UpdateFlagsAfterSpecialtyPackPurchase(SpecialtyPack specialtyPack)
	{
		// Passing true makes the shared switch record the purchase before it returns the flag.
		SetSpecialtyPackPurchased(specialtyPack.ID, true);
	}

	public bool IsSpecialtyPackPurchased(SpecialtyPack specialtyPack)
	{
		// Passing false only reads the flag, so a query can never mark a pack as bought.
		return SetSpecialtyPackPurchased(specialtyPack.ID, false);
	}

	/// <summary>
	/// Reads the flag of a pack ID, setting it first when bSet; false for an unknown ID.
	/// </summary>
	private bool SetSpecialtyPackPurchased(string strPackID, bool bSet)
	{
		// The match is exact and case-sensitive. A null or unknown ID matches no case and falls
		// through to return false.
		switch (strPackID)
		{
			// bSet can only raise a flag to true; a false bSet leaves the stored value as it is.
			case "StarterPack": if (bSet) StarterPackPurchased = true; return StarterPackPurchased;
			case "SemiProPack": if (bSet) SemiProPackPurchased = true; return SemiProPackPurchased;
			case "ProPack": if (bSet) ProPackPurchased = true; return ProPackPurchased;
			case "WhalePack": if (bSet) WhalePackPurchased = true; return WhalePackPurchased;
			case "MVPPack": if (bSet) MVPPackPurchased = true; return MVPPackPurchased;
			case "HOFPack": if (bSet) HOFPackPurchased = true; return HOFPackPurchased;
			case "LegendPack": if (bSet) LegendPackPurchased = true; return LegendPackPurchased;
			case "MiniPack": if (bSet) MiniPackPurchased = true; return MiniPackPurchased;
			case "MultiDraftPickPack": if (bSet) MultiDraftPickPackPurchased = true; return MultiDraftPickPackPurchased;
			case "BoostPack": if (bSet) BoostPackPurchased = true; return BoostPackPurchased;
			case "BullpenPack": if (bSet) BullpenPackPurchased = true; return BullpenPackPurchased;
			case "StartingRotationPack": if (bSet) StartingRotationPackPurchased = true; return StartingRotationPackPurchased;
			case "PennantRacePack": if (bSet) PennantRacePackPurchased = true; return PennantRacePackPurchased;
		}
		// Unknown IDs are not stored anywhere, so asking about them always gives false.
		return false;
	}
}
