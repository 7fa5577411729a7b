/*
 * Holds the hard-currency packs loaded from XML plus a sale window, and looks up packs by sort
 * index, product ID or reference name. GetLowerFrontPageCurrencyPackToShowNow chooses which gold
 * pack to offer. It returns nothing when a lower front-page specialty pack exists. Otherwise it
 * branches on whether the user has ever paid, on division rank, and on which gold sizes they
 * already bought. It then resolves the chosen reference name through GetByAppleIAPReferenceName.
 * The sale dates round-trip through string proxy attributes.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("HardCurrencyPacks")]
public partial class HardCurrencyPacks : Serializable<HardCurrencyPacks>
{
	[XmlElementAttribute("CurrencyPack")]
	public CurrencyPack[] Items;

	public HardCurrencyPacks()
	{
	}

	/// <summary>
	/// These linear scans return the first match, or null when there is none. Items must be set,
	/// because its Length is read without a null check.
	/// </summary>
	public CurrencyPack GetBySortIndex(int iSortIndex)
	{
		int iCount = Items.Length;
		int iItemsIndex = 0;
		while (iItemsIndex < iCount)
		{
			CurrencyPack oCurrencyPack = Items[iItemsIndex];
			if (oCurrencyPack.SortIndex == iSortIndex)
			{
				return oCurrencyPack;
			}
			iItemsIndex++;
		}

		return null;
	}

	/// <summary>
	/// Matches on AppleIAPProductID with an ordinal Equals, so each pack's product ID must be
	/// non-null.
	/// </summary>
	public CurrencyPack GetByID(string ID)
	{
		int iCount = Items.Length;
		int iItemsIndex = 0;
		while (iItemsIndex < iCount)
		{
			CurrencyPack oCurrencyPack = Items[iItemsIndex];
			if (oCurrencyPack.AppleIAPProductID.Equals(ID))
			{
				return oCurrencyPack;
			}
			iItemsIndex++;
		}

		return null;
	}

	/// <summary>
	/// Compares with ==. The names passed in by the selection method below must exist in the loaded
	/// data, or the lookup returns null.
	/// </summary>
	public CurrencyPack GetByAppleIAPReferenceName(string strAppleRefName)
	{
		int iCount = Items.Length;
		int iItemsIndex = 0;
		while (iItemsIndex < iCount)
		{
			CurrencyPack oCurrencyPack = Items[iItemsIndex];
			if (oCurrencyPack.AppleIAPReferenceName == strAppleRefName)
			{
				return oCurrencyPack;
			}
			iItemsIndex++;
		}

		return null;
	}

	/// <summary>
	/// Returns null whenever a lower front-page specialty pack exists. For users who never paid,
	/// the choice rests only on DivisionRank. The MOUNTAIN_GOLD fallback applies only on the
	/// has-paid path, so a never-paid user gets null if the chosen name is missing.
	/// </summary>
	public CurrencyPack GetLowerFrontPageCurrencyPackToShowNow()
	{
		CurrencyPack oResult = null;
		SpecialtyPack oSpecialtyPack = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetLowerFrontPageSpecialtyPackToShowNow();
		if (oSpecialtyPack == null)
		{ // if there is no lower specialty pack to show, return the appropriate gold banner
			if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0)
			{ // the user hasn't monetized ever
				if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3)
				{ // AA or AAA
					oResult = GetByAppleIAPReferenceName("BASEBALL STACK_GOLD");
				}
				else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 3)
				{ // Rook
					oResult = GetByAppleIAPReferenceName("BASEBALL HEAP_GOLD_VGP_20");
				}
				else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 4)
				{ // Veteran
					oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD_VGP_20");
				}
				else
				{
					oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD_VGP_30");
				}
			}
			else
			{ // the user has monetized before
				if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3)
				{ // rank is AA or AAA

					// Offers the smallest gold size not yet bought, stepping up from stack to
					// heap, pile and ton, and ending at MOUNTAIN_GOLD once all of those are owned.
					if (!AppManager.Instance.StorageManager.UserData.MiscUserData.StackOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL STACK_GOLD");
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.HeapOfGoldPurchased)
					{
						// DivisionWins % 4 == 2 selects the _VGP_ variant. For example, 6 wins
						// gives 6 % 4 = 2, which picks HEAP_GOLD_VGP_10, while 7 wins picks the
						// plain HEAP_GOLD.
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2)
						{ // they are in the randomly every 4, and they won 2 in the div
							oResult = GetByAppleIAPReferenceName("BASEBALL HEAP_GOLD_VGP_10");
						}
						else
						{ // growth div, no random bonus
							oResult = GetByAppleIAPReferenceName("BASEBALL HEAP_GOLD");
						}
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased)
					{
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2)
						{ // they are in the randomly every 4, and they won 2 in the div
							oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD_VGP_10");
						}
						else
						{ // growth div, no random bonus
							oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD");
						}
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL TON_GOLD");
					}
					else
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD");
					}
				}
				else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 3)
				{ // Rook

					// Rank 3 skips the stack size and starts the ladder at heap.
					if (!AppManager.Instance.StorageManager.UserData.MiscUserData.HeapOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL HEAP_GOLD");
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased)
					{
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2)
						{ // they are in the randomly every 4, and they won 2 in the div
							oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD_VGP_10");
						}
						else
						{ // growth div, no random bonus
							oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD");
						}
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased)
					{
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2)
						{ // they are in the randomly every 4, and they won 2 in the div
							oResult = GetByAppleIAPReferenceName("BASEBALL TON_GOLD_VGP_20");
						}
						else
						{ // growth div, no random bonus
							oResult = GetByAppleIAPReferenceName("BASEBALL TON_GOLD");
						}
					}
					else
					{
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2)
						{ // they are in the randomly every 4, and they won 2 in the div
							oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD_VGP_20");
						}
						else
						{ // growth div, no random bonus
							oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD");
						}
					}
				}
				else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 4)
				{ // Veteran

					// At rank 4, if the ton is not yet bought and DivisionWins % 4 == 2, the ton
					// _VGP_20 variant wins. Otherwise the choice depends on the ton purchase and
					// then the pile purchase. The mountain variant uses % 10 == 2, so 12 wins
					// qualifies and 14 does not.
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2
						&& !AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL TON_GOLD_VGP_20");
					}
					else if (AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased)
					{
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 10 == 2
						&& !AppManager.Instance.StorageManager.UserData.MiscUserData.MountainOfGoldPurchased)
						{
							oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD_VGP_20");
						}
						else
						{
							oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD");
						}
					}
					else if (AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL TON_GOLD");
					}
					else if (!AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL PILE_GOLD");
					}
				}
				else
				{ // Hall of fame
					// Above rank 4 only the mountain size is offered. Its _VGP_20 variant is
					// chosen when DivisionWins % 10 == 2 and the mountain has not been bought.
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 10 == 2
						&& !AppManager.Instance.StorageManager.UserData.MiscUserData.MountainOfGoldPurchased)
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD_VGP_20");
					}
					else
					{
						oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD");
					}
				}
				// Insure that oResult is not null, if so use the regular reference
				if (oResult == null)
				{
					oResult = GetByAppleIAPReferenceName("BASEBALL MOUNTAIN_GOLD");
				}
			}
		}
		return oResult;
	}

	[XmlAttributeAttribute("SaleInfo")]
	public string SaleInfo { get; set; }

	/// <summary>
	/// SaleStartDate is ignored by the serializer and written through this proxy. The format is
	/// 12-hour MM/dd/yyyy hh:mm followed by the first character of the AM/PM designator. Reading
	/// parses with DateTime.Parse under the current culture, so a malformed value throws
	/// FormatException.
	/// </summary>
	[XmlAttributeAttribute("SaleStartDate")]
	public string SaleStartDateProxy { 
		get { 
			return SaleStartDate.ToString("MM/dd/yyyy hh:mmt");
		} 
		set {
			SaleStartDate = DateTime.Parse(value);
		}
	}

	[XmlIgnore]
	public System.DateTime SaleStartDate { get; set; }

	/// <summary>
	/// Uses the same proxy pattern and format as SaleStartDate.
	/// </summary>
	[XmlAttributeAttribute("SaleEndDate")]
	public string SaleEndDateProxy {
		get { 
			return SaleEndDate.ToString("MM/dd/yyyy hh:mmt");
		} 
		set {
			SaleEndDate = DateTime.Parse(value);
		}
	}

	[XmlIgnore]
	public System.DateTime SaleEndDate { get; set; }

}
