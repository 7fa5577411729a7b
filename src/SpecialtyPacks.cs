using System;
using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// An item of a specialty pack. Type is BonusGame, EnergyBar, IceWrap, FranchisePlayerCoin,
/// DraftPick (ID names the pick), HardCurrency or SoftCurrency.
/// </summary>
[Serializable]
[XmlTypeAttribute("SpecialtyPackItem")]
public partial class SpecialtyPackItem
{
	public SpecialtyPackItem()
	{
	}

	[XmlAttributeAttribute("Type")] public string Type { get; set; }
	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Quantity")] public int Quantity { get; set; }

	public bool IsBonusGame() { return Type == "BonusGame"; }
	public bool IsEnergyBar() { return Type == "EnergyBar"; }
	public bool IsIceWrap() { return Type == "IceWrap"; }
	public bool IsHardCurrency() { return Type == "HardCurrency"; }
	public bool IsSoftCurrency() { return Type == "SoftCurrency"; }
	public bool IsCurrency() { return IsHardCurrency() || IsSoftCurrency(); }
	public bool IsConsumableItem() { return IsBonusGame() || IsEnergyBar() || IsIceWrap() || Type == "FranchisePlayerCoin"; }

	private bool IsDraftPick(string strID) { return Type == "DraftPick" && ID == strID; }
	public bool IsNumberOneDraftPick() { return IsDraftPick("NumberOneDraftPick"); }
	public bool IsFirstRoundDraftPick() { return IsDraftPick("FirstRoundDraftPick"); }
	public bool IsSecondRoundDraftPick() { return IsDraftPick("SecondRoundDraftPick"); }
	public bool IsLateRoundDraftPick() { return IsDraftPick("LateRoundDraftPick"); }
	public bool IsStartingPitcherPositionalDraftPick() { return IsDraftPick("StartingPitcherDraftPick"); }
	public bool IsReliefPitcherPositionalDraftPick() { return IsDraftPick("ReliefPitcherDraftPick"); }

	/// <summary>
	/// E.g. "3 Bonus Game", "500 Gold", "1 First Round Pick": the quantity and the localized name of
	/// the consumable, currency or draft pick.
	/// </summary>
	public string GetNameFromQuantityTypeAndID()
	{
		string strName;
		if (Type == "DraftPick")
		{
			DraftPick oPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick(ID);
			strName = (oPick == null) ? ID : oPick.Name;
		}
		else if (IsHardCurrency())
		{
			strName = "Gold";
		}
		else if (IsSoftCurrency())
		{
			strName = "Cash";
		}
		else if (Type == "FranchisePlayerCoin")
		{
			strName = "Franchise Player Coin";
		}
		else if (IsEnergyBar())
		{
			strName = "Energy Bar";
		}
		else if (IsIceWrap())
		{
			strName = "Ice Wrap";
		}
		else
		{
			strName = "Bonus Game";
		}
		return Quantity + " " + Strings.GetString(strName);
	}
}

/// <summary>
/// A one-time pack sold through the app store. ID names the pack for the user's purchase flags
/// (StarterPack, ProPack ...). Placement "LowerFrontPage" packs show on the store front from
/// DivisionRank on; "Division" packs show in the deals for exactly that DivisionRank.
/// </summary>
[Serializable]
[XmlTypeAttribute("SpecialtyPack")]
public partial class SpecialtyPack
{
	public SpecialtyPack()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Name")] public string Name { get; set; }
	[XmlAttributeAttribute("AppleIAPProductID")] public string AppleIAPProductID { get; set; }
	[XmlAttributeAttribute("PriceInCents")] public long PriceInCents { get; set; }
	[XmlAttributeAttribute("PctOff")] public int PctOff { get; set; }
	[XmlAttributeAttribute("Placement")] public string Placement { get; set; }
	[XmlAttributeAttribute("DivisionRank")] public int DivisionRank { get; set; }

	[XmlElementAttribute("Item")]
	public SpecialtyPackItem[] Items { get; set; }
}

[Serializable]
[XmlTypeAttribute("SpecialtyPacks")]
public partial class SpecialtyPacks : Serializable<SpecialtyPacks>
{
	[XmlElementAttribute("SpecialtyPack")]
	public SpecialtyPack[] Items;

	public SpecialtyPacks()
	{
	}

	/// <summary>
	/// The first front-page pack the user has not bought and whose division he reached, or null.
	/// </summary>
	public SpecialtyPack GetLowerFrontPageSpecialtyPackToShowNow()
	{
		UserData userData = AppManager.Instance.StorageManager.UserData;
		return Array.Find(Items, x => x.Placement == "LowerFrontPage" && x.DivisionRank <= userData.UserProgressionData.DivisionRank &&
			!userData.MiscUserData.IsSpecialtyPackPurchased(x));
	}

	/// <summary>
	/// The first pack of the user's division he has not bought, or null.
	/// </summary>
	public SpecialtyPack GetDivisionBasedSpecialtyPackToShowNow()
	{
		UserData userData = AppManager.Instance.StorageManager.UserData;
		return Array.Find(Items, x => x.Placement == "Division" && x.DivisionRank == userData.UserProgressionData.DivisionRank &&
			!userData.MiscUserData.IsSpecialtyPackPurchased(x));
	}
}
