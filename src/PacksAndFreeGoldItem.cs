/*
 * Fills a store panel with up to two offers and a free-gold entry. Set shows the specialty-pack
 * section, with per-item icons, quantity badges, a store price and a percent-off line, or hides it
 * when no pack is given; it then does the same for the currency-pack section, mapping the offered
 * pack to a base pack to pick its icon and decide whether sale pricing appears. The free-gold
 * section is switched on on every call. The three callbacks are saved last and fired by the three
 * button handlers, which do nothing until Set has stored a non-null callback.
 */
using System;
using UnityEngine;
using Zenmetor.IO;
using Zenmetor.Plugins.AInAppPurchase;


public class PacksAndFreeGoldItem : MonoBehaviour
{
    /// <summary>
    /// Section roots: the specialty and currency roots are switched on or off depending on whether
    /// Set receives the matching pack, while the free-gold root is switched on on every call.
    /// </summary>
    public GameObject       SpecialtyPackTop;
    public GameObject       CurrencyPackTop; 
    public GameObject       GetMoreGold; 

    /// <summary>
    /// Specialty-pack labels; each is written only when assigned, so a layout without one of them
    /// is simply skipped.
    /// </summary>
    public UILabel          OneTimeOfferTitle;
    public UILabel          AllItemsNameLabel;
    public UILabel          PriceLabel;
	public UILabel	        ValueLabel;
    public UILabel          BuyNowLabel;
    
    /// <summary>
    /// Slot 1 visuals for Items[0]: each icon object is tied to one category test on the item, and
    /// the quantity circle and label form a badge for non-currency items.
    /// </summary>
    public GameObject       Item1ConsumableBG;
    public GameObject       Item1BonusGameIcon;
    public GameObject       Item1EnergyBarIcon;
    public GameObject       Item1IceWrapIcon;
    public GameObject       Item1SoftCurrencyIcon;
    public GameObject       Item1HardCurrencyIcon;
    public GameObject       Item1NumberOneDraftPickIcon;
    public GameObject       Item1FirstRoundDraftPickIcon;
    public GameObject       Item1SecondRoundDraftPickIcon;
    public GameObject       Item1LateRoundDraftPickIcon;
    public GameObject       Item1PositionalDraftPickIcon;
    public GameObject       Item1QuantityCircle;
    public UILabel          Item1QuantityLabel;
    
    /// <summary>
    /// Slot 2 visuals, driven by Items[1] in the same way as slot 1.
    /// </summary>
    public GameObject       Item2ConsumableBG;
    public GameObject       Item2BonusGameIcon;
    public GameObject       Item2EnergyBarIcon;
    public GameObject       Item2IceWrapIcon;
    public GameObject       Item2SoftCurrencyIcon;
    public GameObject       Item2HardCurrencyIcon;
    public GameObject       Item2NumberOneDraftPickIcon;
    public GameObject       Item2FirstRoundDraftPickIcon;
    public GameObject       Item2SecondRoundDraftPickIcon;
    public GameObject       Item2LateRoundDraftPickIcon;
    public GameObject       Item2PositionalDraftPickIcon;
    public GameObject       Item2QuantityCircle;
    public UILabel          Item2QuantityLabel;
    
    /// <summary>
    /// Slot 3 visuals, driven by Items[2] when the pack has a third item and switched off
    /// otherwise.
    /// </summary>
    public GameObject       Item3ConsumableBG;
    public GameObject       Item3BonusGameIcon;
    public GameObject       Item3EnergyBarIcon;
    public GameObject       Item3IceWrapIcon;
    public GameObject       Item3SoftCurrencyIcon;
    public GameObject       Item3HardCurrencyIcon;
    public GameObject       Item3NumberOneDraftPickIcon;
    public GameObject       Item3FirstRoundDraftPickIcon;
    public GameObject       Item3SecondRoundDraftPickIcon;
    public GameObject       Item3LateRoundDraftPickIcon;
    public GameObject       Item3PositionalDraftPickIcon;
    /// <summary>
    /// Shown in place of a third item when the pack holds fewer than three items.
    /// </summary>
    public GameObject       Item3NoAdsIcon;
    public GameObject       Item3QuantityCircle;
    public UILabel          Item3QuantityLabel;
    
    /// <summary>
    /// Currency-pack labels; SaleTitle is cleared or set to a localized sale word depending on
    /// whether the offered pack is a base pack.
    /// </summary>
    public UILabel          OneTimeOfferCurrencyTitle;
    public UILabel          SaleTitle;
    /// <summary>
    /// At most one of these five gold icons is shown, because each is compared against a different
    /// base-pack reference name.
    /// </summary>
    public GameObject       MountainOfGoldIcon;
    public GameObject       TonOfGoldIcon;
    public GameObject       PileOfGoldIcon;
    public GameObject       HeapOfGoldIcon;
    public GameObject       StackOfGoldIcon;

    /// <summary>
    /// The amount label shows the offered pack's Amount, not the base pack's.
    /// </summary>
    public GameObject       GoldAmountIcon;
    public UILabel          GoldAmountLabel;
    public UILabel          BonusTextFreeLabel;

    /// <summary>
    /// Shown only when the offered currency pack differs from its base pack; OriginalPriceLabel
    /// inside it carries the base pack's price.
    /// </summary>
    public GameObject       SaleInfo;
    public UILabel          OriginalPriceLabel;
    public UILabel          ActualPriceLabel;
    /// <summary>
    /// Switched on and its label localized each time a currency pack is shown.
    /// </summary>
    public GameObject       BuyCurrencyButton;
    public UILabel          BuyCurrencyLabel;
    public UILabel          GetFreeGoldLabel;


    /// <summary>
    /// Callbacks saved at the end of Set and run by the matching button handlers; null means the
    /// button does nothing.
    /// </summary>
    Action                  _actionSpecialtyPack;
    Action                  _actionCurrencyPack;
    Action                  _actionFreeGold;

    #region Public functions
    /// <summary>
    /// Either pack argument may be null, which hides that section. A specialty pack is expected to
    /// hold at least two items, because slots one and two read Items[0] and Items[1] without a
    /// length check, while slot three falls back to the no-ads display when a third item is absent.
    /// </summary>
    public void Set(SpecialtyPack specialtyPackToShow, CurrencyPack currencyPackToShow, Action actionSpecialtyPack, Action actionCurrencyPack, Action actionFreeGold)
    {
        string currencyTooltipFormat = Zenmetor.Localization.Strings.GetString("Only {0}{1} {2}");
        // priceFormat takes three arguments: currencyValueString, the store product's price text
        // and its currency code; the actual and original price labels both use it.
        string priceFormat = Zenmetor.Localization.Strings.GetString("{0}{1} {2}");

        string currencyValueString = string.Empty;
        string currencyCode = string.Empty;

        // Specialty section: every slot visual is set explicitly from the new pack, so reusing
        // this component for another pack leaves nothing from the earlier one visible.
        if (specialtyPackToShow != null)
        {
            if (SpecialtyPackTop != null)
            {
                SpecialtyPackTop.SetActive(true);
            }

            if (OneTimeOfferTitle != null)
            {
                OneTimeOfferTitle.text = Zenmetor.Localization.Strings.GetString("Special Offer!");
            }
            if (AllItemsNameLabel != null)
            {
                // Example: items named A and B give "A, B, and " followed by the localized no-ads
                // name, because a missing third item is filled with that name.
                string allItemsFormat = "{0}, {1}, and {2}";

                // An empty item array clears the label instead of building the list.
                if (specialtyPackToShow.Items.Length > 0)
                {
                    string item1Name = specialtyPackToShow.Items[0].GetNameFromQuantityTypeAndID();
                    string item2Name = specialtyPackToShow.Items[1].GetNameFromQuantityTypeAndID();
                    string item3Name;
                    if (specialtyPackToShow.Items.Length > 2)
                    {
                        item3Name = specialtyPackToShow.Items[2].GetNameFromQuantityTypeAndID();
                    }
                    else
                    {
                        item3Name = Zenmetor.Localization.Strings.GetString("No Ads");
                    }
                    AllItemsNameLabel.text = string.Format(allItemsFormat, item1Name, item2Name, item3Name);
                }
                else
                {
                    AllItemsNameLabel.text = string.Empty;
                }
            }

            // Slot 1 icons: each toggles on the result of one category test on Items[0], so icons
            // turned on for a previous pack are turned off when the new item fails that test.
            if (Item1ConsumableBG != null)
            {
                Item1ConsumableBG.SetActive(specialtyPackToShow.Items[0].IsConsumableItem());
            }
            if (Item1BonusGameIcon != null)
            {
                Item1BonusGameIcon.SetActive(specialtyPackToShow.Items[0].IsBonusGame());
            }
            if (Item1EnergyBarIcon != null)
            {
                Item1EnergyBarIcon.SetActive(specialtyPackToShow.Items[0].IsEnergyBar());
            }
            if (Item1IceWrapIcon != null)
            {
                Item1IceWrapIcon.SetActive(specialtyPackToShow.Items[0].IsIceWrap());
            }
            if (Item1SoftCurrencyIcon != null)
            {
                Item1SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[0].IsSoftCurrency());
            }
            if (Item1HardCurrencyIcon != null)
            {
                Item1HardCurrencyIcon.SetActive(specialtyPackToShow.Items[0].IsHardCurrency());
            }
            if (Item1NumberOneDraftPickIcon != null)
            {
                Item1NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsNumberOneDraftPick());
            }
            if (Item1FirstRoundDraftPickIcon != null)
            {
                Item1FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsFirstRoundDraftPick());
            }
            if (Item1SecondRoundDraftPickIcon != null)
            {
                Item1SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsSecondRoundDraftPick());
            }
            if (Item1LateRoundDraftPickIcon != null)
            {
                Item1LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsLateRoundDraftPick());
            }
            if (Item1PositionalDraftPickIcon != null)
            {
                // A single positional icon covers both starting and relief pitcher draft picks.
                Item1PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsStartingPitcherPositionalDraftPick() ||
                                                          specialtyPackToShow.Items[0].IsReliefPitcherPositionalDraftPick());
            }
            // Currency items get no quantity badge; any other item shows its Quantity with an x,
            // so a quantity of 3 reads "3x".
            if (Item1QuantityCircle != null)
            {
                Item1QuantityCircle.SetActive(!specialtyPackToShow.Items[0].IsCurrency());
            }
            if (Item1QuantityLabel != null)
            {
                if (specialtyPackToShow.Items[0].IsCurrency())
                {
                    Item1QuantityLabel.text = string.Empty;
                }
                else
                {
                    Item1QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[0].Quantity);
                }
            }

            // Slot 2 repeats the slot 1 tests on Items[1].
            if (Item2ConsumableBG != null)
            {
                Item2ConsumableBG.SetActive(specialtyPackToShow.Items[1].IsConsumableItem());
            }
            if (Item2BonusGameIcon != null)
            {
                Item2BonusGameIcon.SetActive(specialtyPackToShow.Items[1].IsBonusGame());
            }
            if (Item2EnergyBarIcon != null)
            {
                Item2EnergyBarIcon.SetActive(specialtyPackToShow.Items[1].IsEnergyBar());
            }
            if (Item2IceWrapIcon != null)
            {
                Item2IceWrapIcon.SetActive(specialtyPackToShow.Items[1].IsIceWrap());
            }
            if (Item2SoftCurrencyIcon != null)
            {
                Item2SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[1].IsSoftCurrency());
            }
            if (Item2HardCurrencyIcon != null)
            {
                Item2HardCurrencyIcon.SetActive(specialtyPackToShow.Items[1].IsHardCurrency());
            }
            if (Item2NumberOneDraftPickIcon != null)
            {
                Item2NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsNumberOneDraftPick());
            }
            if (Item2FirstRoundDraftPickIcon != null)
            {
                Item2FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsFirstRoundDraftPick());
            }
            if (Item2SecondRoundDraftPickIcon != null)
            {
                Item2SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsSecondRoundDraftPick());
            }
            if (Item2LateRoundDraftPickIcon != null)
            {
                Item2LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsLateRoundDraftPick());
            }
            if (Item2PositionalDraftPickIcon != null)
            {
                // Same combined pitcher test as slot 1, applied to the second item.
                Item2PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsStartingPitcherPositionalDraftPick() ||
                                                          specialtyPackToShow.Items[1].IsReliefPitcherPositionalDraftPick());
            }
            if (Item2QuantityCircle != null)
            {
                Item2QuantityCircle.SetActive(!specialtyPackToShow.Items[1].IsCurrency());
            }
            // As in slot 1, the label is cleared for currency items so no stale count remains.
            if (Item2QuantityLabel != null)
            {
                if (specialtyPackToShow.Items[1].IsCurrency())
                {
                    Item2QuantityLabel.text = string.Empty;
                }
                else
                {
                    Item2QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[1].Quantity);
                }
            }

            // Slot 3 runs the same tests on Items[2] only when the pack has a third item;
            // otherwise every slot 3 visual is switched off so none from a previous pack lingers.
            if (Item3ConsumableBG != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3ConsumableBG.SetActive(specialtyPackToShow.Items[2].IsConsumableItem());
                }
                else
                {
                    Item3ConsumableBG.SetActive(false);
                }
            }
            if (Item3BonusGameIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3BonusGameIcon.SetActive(specialtyPackToShow.Items[2].IsBonusGame());
                }
                else
                {
                    Item3BonusGameIcon.SetActive(false);
                }
            }
            if (Item3EnergyBarIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3EnergyBarIcon.SetActive(specialtyPackToShow.Items[2].IsEnergyBar());
                }
                else
                {
                    Item3EnergyBarIcon.SetActive(false);
                }
            }
            if (Item3IceWrapIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3IceWrapIcon.SetActive(specialtyPackToShow.Items[2].IsIceWrap());
                }
                else
                {
                    Item3IceWrapIcon.SetActive(false);
                }
            }
            if (Item3SoftCurrencyIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[2].IsSoftCurrency());
                }
                else
                {
                    Item3SoftCurrencyIcon.SetActive(false);
                }
            }
            if (Item3HardCurrencyIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3HardCurrencyIcon.SetActive(specialtyPackToShow.Items[2].IsHardCurrency());
                }
                else
                {
                    Item3HardCurrencyIcon.SetActive(false);
                }
            }
            if (Item3NumberOneDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsNumberOneDraftPick());
                }
                else
                {
                    Item3NumberOneDraftPickIcon.SetActive(false);
                }
            }
            if (Item3FirstRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsFirstRoundDraftPick());
                }
                else
                {
                    Item3FirstRoundDraftPickIcon.SetActive(false);
                }
            }
            if (Item3SecondRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsSecondRoundDraftPick());
                }
                else
                {
                    Item3SecondRoundDraftPickIcon.SetActive(false);
                }
            }
            if (Item3LateRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsLateRoundDraftPick());
                }
                else
                {
                    Item3LateRoundDraftPickIcon.SetActive(false);
                }
            }
            if (Item3PositionalDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsStartingPitcherPositionalDraftPick() ||
                                                               specialtyPackToShow.Items[2].IsReliefPitcherPositionalDraftPick());
                }
                else
                {
                    Item3PositionalDraftPickIcon.SetActive(false);
                }
            }
            if (Item3QuantityCircle != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3QuantityCircle.SetActive(!specialtyPackToShow.Items[2].IsCurrency());
                }
                else
                {
                    Item3QuantityCircle.SetActive(false);
                }
            }
            // With no third item the quantity label is cleared along with the hidden circle.
            if (Item3QuantityLabel != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    if (specialtyPackToShow.Items[2].IsCurrency())
                    {
                        Item3QuantityLabel.text = string.Empty;
                    }
                    else
                    {
                        Item3QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[2].Quantity);
                    }
                }
                else
                {
                    Item3QuantityLabel.text = string.Empty;
                }
            }
            // The no-ads icon is the complement of the Length > 2 checks above: a two-item pack
            // shows it, a pack of three or more hides it.
            if (Item3NoAdsIcon != null)
            {
                Item3NoAdsIcon.SetActive(specialtyPackToShow.Items.Length < 3);
            }

            Zenmetor.IAP.Product product = AppManager.Instance.GetIAPProduct(specialtyPackToShow);
            if (PriceLabel != null)
            {
                // The shown price comes from the purchase wrapper's lookup keyed by the lowercased
                // AppleIAPProductID; when the lookup fails, an error is logged and the label keeps
                // the text it already had.
                ItemDescription desc = AIAP_Wrapper.Instance.FindItem( specialtyPackToShow.AppleIAPProductID.ToLower() );

                if (desc != null) 
                {
                   PriceLabel.text = desc.Price; 
                } 
                else 
                {
                   Debug.LogError("XYZ no suitable IAP is available. Can't display price!");
                }  
            }
            if (ValueLabel != null)
            {
                // PctOff fills the localized template, so a value of 25 yields "25% Off Regular
                // Price!" when the template text is not changed by localization.
                string saleString = Zenmetor.Localization.Strings.GetString("{0}% Off Regular Price!");

                ValueLabel.text = string.Format(saleString, specialtyPackToShow.PctOff);
            }
            if (BuyNowLabel != null)
            {
                BuyNowLabel.text = Zenmetor.Localization.Strings.GetString("Buy Now!");
            }
        }
        else
        {
            // Without a specialty pack only the section root is hidden; the slot visuals keep
            // their last state underneath it.
            if (SpecialtyPackTop != null)
            {
                SpecialtyPackTop.SetActive(false);
            }
        }

        
        // Currency section: the offered pack supplies amount, bonus text and actual price, while a
        // configured base pack supplies the icon and, on sale, the original price.
        if (currencyPackToShow != null)
        {
            if (CurrencyPackTop != null)
            {
                CurrencyPackTop.SetActive(true);
            }
            
            if (OneTimeOfferCurrencyTitle != null)
            {
                OneTimeOfferCurrencyTitle.text = Zenmetor.Localization.Strings.GetString("Special Offer!");
            }

            CurrencyPack basePack;
            // Each listed reference name, either a base name or that name with a _VGP suffix,
            // resolves to its base pack from the configured hard-currency packs; for example
            // "BASEBALL TON_GOLD_VGP_20" resolves to "BASEBALL TON_GOLD". Any name not listed
            // falls through to the default and resolves to the stack-of-gold base.
            switch (currencyPackToShow.AppleIAPReferenceName)
            {
                case "BASEBALL MOUNTAIN_GOLD":
                case "BASEBALL MOUNTAIN_GOLD_VGP_10":
                case "BASEBALL MOUNTAIN_GOLD_VGP_20":
                case "BASEBALL MOUNTAIN_GOLD_VGP_30":
                    basePack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName( "BASEBALL MOUNTAIN_GOLD" );
                    break;
                case "BASEBALL TON_GOLD":
                case "BASEBALL TON_GOLD_VGP_10":
                case "BASEBALL TON_GOLD_VGP_20":
                case "BASEBALL TON_GOLD_VGP_30":
                    basePack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName( "BASEBALL TON_GOLD" );
                    break;
                case "BASEBALL PILE_GOLD":
                case "BASEBALL PILE_GOLD_VGP_10":
                case "BASEBALL PILE_GOLD_VGP_20":
                case "BASEBALL PILE_GOLD_VGP_30":
                    basePack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName( "BASEBALL PILE_GOLD" );
                    break;
                case "BASEBALL HEAP_GOLD":
                case "BASEBALL HEAP_GOLD_VGP_10":
                case "BASEBALL HEAP_GOLD_VGP_20":
                case "BASEBALL HEAP_GOLD_VGP_30":
                    basePack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName( "BASEBALL HEAP_GOLD" );
                    break;
                case "BASEBALL STACK_GOLD":
                case "BASEBALL STACK_GOLD_VGP_20":
                default:
                    basePack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName( "BASEBALL STACK_GOLD" );
                    break;
            }
            
            // Icon choice reads the base pack's name, so every variant of one base shows that
            // base's icon.
            if (MountainOfGoldIcon != null)
            {
                MountainOfGoldIcon.SetActive(basePack.AppleIAPReferenceName == "BASEBALL MOUNTAIN_GOLD");
            }
            if (TonOfGoldIcon != null)
            {
                TonOfGoldIcon.SetActive(basePack.AppleIAPReferenceName == "BASEBALL TON_GOLD");
            }
            if (PileOfGoldIcon != null)
            {
                PileOfGoldIcon.SetActive(basePack.AppleIAPReferenceName == "BASEBALL PILE_GOLD");
            }
            if (HeapOfGoldIcon != null)
            {
                HeapOfGoldIcon.SetActive(basePack.AppleIAPReferenceName == "BASEBALL HEAP_GOLD");
            }
            if (StackOfGoldIcon != null)
            {
                StackOfGoldIcon.SetActive(basePack.AppleIAPReferenceName == "BASEBALL STACK_GOLD");
            }

            if (GoldAmountIcon != null)
            {
                GoldAmountIcon.SetActive(true);
            }
            if (GoldAmountLabel != null)
            {
                GoldAmountLabel.text = currencyPackToShow.Amount.ToString();
            }
            if (BonusTextFreeLabel != null)
            {
                // BonusText is used as a localization key, so the label shows its translated form.
                BonusTextFreeLabel.text = Zenmetor.Localization.Strings.GetString(currencyPackToShow.BonusText);
            }

            // The currency code comes from the offered pack's store product; with no product it
            // stays empty and the actual price label keeps its previous text.
            Zenmetor.IAP.Product currencyProductOrig = AppManager.Instance.GetIAPProduct(currencyPackToShow);
            if (currencyProductOrig != null)
            {
                currencyCode = currencyProductOrig.currencyCode;
            }
            else
            {
                currencyCode = string.Empty;
            }
            
            if (ActualPriceLabel != null &&
                currencyProductOrig != null)
            {
                ActualPriceLabel.text = String.Format(priceFormat, currencyValueString, currencyProductOrig.priceAsString, currencyCode);
            }
            
            // When the offered pack is its own base pack there is no sale: sale info is hidden and
            // the title cleared. Otherwise the base pack's store price is shown as the original
            // price next to the actual price.
            if (currencyPackToShow == basePack)
            {
                if (SaleInfo != null)
                {
                    SaleInfo.SetActive(false);
                }
                if (SaleTitle != null)
                {
                    SaleTitle.text = string.Empty;
                }
            }
            else
            {
                if (SaleInfo != null)
                {
                    SaleInfo.SetActive(true);
                }
                if (SaleTitle != null)
                {
                    SaleTitle.text = Zenmetor.Localization.Strings.GetString("SALE");
                }

                // The original price pairs the base product's price text with the offered
                // product's currency code, and is skipped when the base pack has no store product.
                Zenmetor.IAP.Product currencyProduct = AppManager.Instance.GetIAPProduct(basePack);           
                if (OriginalPriceLabel != null &&
                    currencyProduct != null)
                {
                    OriginalPriceLabel.text = String.Format(priceFormat, currencyValueString, currencyProduct.priceAsString, currencyCode);
                }
            }

            if (BuyCurrencyButton != null)
            {
                BuyCurrencyButton.SetActive(true);
            }
            if (BuyCurrencyLabel != null)
            {
                BuyCurrencyLabel.text = Zenmetor.Localization.Strings.GetString("Buy Now!");
            }
        }
        else
        {
            // Without a currency pack only the section root is hidden; icons and labels under it
            // are not reset.
            if (CurrencyPackTop != null)
            {
                CurrencyPackTop.SetActive(false);
            }
        }
        
        // The free-gold entry is switched on regardless of which packs were shown; its label is
        // written only when the entry root is assigned.
        if (GetMoreGold != null)
        {
            GetMoreGold.SetActive(true);
            if (GetFreeGoldLabel != null)
            {
                GetFreeGoldLabel.text = Zenmetor.Localization.Strings.GetString("GET FREE GOLD");
            }
        }

        // These replace the callbacks from any earlier Set; passing null disables the matching
        // button handler.
        _actionSpecialtyPack = actionSpecialtyPack;
        _actionCurrencyPack = actionCurrencyPack;
        _actionFreeGold = actionFreeGold;
    }
    #endregion

    #region Private function
    /// <summary>
    /// Each button handler forwards to its stored callback and does nothing while that callback is
    /// null.
    /// </summary>
    public void ButtonActionSpecialtyPack()
    {
        if (_actionSpecialtyPack != null)
        {
            _actionSpecialtyPack();
        }
    }
    /// <summary>
    /// Runs the currency-pack callback saved by the last Set call.
    /// </summary>
    public void ButtonActionCurrencyPack()
    {
        if (_actionCurrencyPack != null)
        {
            _actionCurrencyPack();
        }
    }
    /// <summary>
    /// Runs the free-gold callback saved by the last Set call.
    /// </summary>
    public void ButtonActionFreeGold()
    {
        if (_actionFreeGold != null)
        {
            _actionFreeGold();
        }
    }
    #endregion
}
