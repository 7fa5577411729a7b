/*
 * Runs the currency store: a table of hard-currency packs, soft-currency packs or hard-to-soft
 * conversion packs, plus header balances, tab highlighting, ad placements and links to free
 * rewards and other games. Setup must be called first: it snapshots the store's validated product
 * IDs, keeps the caller's callback and builds the table for the requested mode. The Setup*Options
 * methods clear and rebuild the table and set bHardCurrencyMode, which HeaderValues reads every
 * frame to highlight one side. Buying a pack starts the store transaction, reports true to the
 * callback and dismisses; closing reports false.
 */
using UnityEngine;
using System;
using System.Linq;

public class DialogPurchaseCurrency : UIDialog
{
    public UIVTable table;
    public GameObject HardCurrencyItemPrefab;
    public GameObject SoftCurrencyItemPrefab;
    public GameObject ConvertHardCurrencyItemPrefab;
    public UILabel SoftCurrency;
    public UILabel HardCurrency;
    public GameObject HardCurrencyActive;
    public GameObject HardCurrencyInactive;
    public GameObject SoftCurrencyActive;
    public GameObject SoftCurrencyInactive;
    public GameObject addFreeGoldPrefab;
    public GameObject NoAdsMessage;
    public BadgeItem MoreGamesBadge;

    public GameObject FreeStuffRoot;

    private string IAPProductID;

    /// <summary>
    /// Caller's result hook: true once a purchase is started, false when the dialog is closed.
    /// </summary>
    private System.Action<bool> _callback = null;

	/// <summary>
	/// Product identifiers the store validated, captured once in Setup; packs whose IDs are absent
	/// are not listed.
	/// </summary>
	private String[] validatedProductIDs = null;

    private bool bHardCurrencyMode;

    /// <summary>
    /// False while Setup builds the first table so opening is silent; true afterwards so switching
    /// between the hard and soft lists clicks.
    /// </summary>
    bool bPlaySetupSound;

    /// <summary>
    /// Whether the no-ads row heads the hard and soft lists; set per mode in Setup.
    /// </summary>
    private bool bShowNoAdsMessage;

    public GameObject GetMoreStuffPanel;

    /// <summary>
    /// Stored so the parameterless SetupHardCurrencyOptions repeats Setup's choice.
    /// </summary>
    private bool _bSurpressFreeGoldAndSimilar;

    public void Setup(EDialogPurchaseCurrencyMode mode, System.Action<bool> callback, bool bSurpressFreeGoldAndSimilar = false)
    {
        bPlaySetupSound = false;
        _bSurpressFreeGoldAndSimilar = bSurpressFreeGoldAndSimilar;

        Debug.Log("Validated products: " + Zenmetor.IAP.validatedProducts.Count());

        validatedProductIDs = Zenmetor.IAP.validatedProducts.Select(i => i.productIdentifier).ToArray();

        _callback = callback;

        switch (mode)
        {
            case EDialogPurchaseCurrencyMode.HardCurrencyMode:
            {
                // The no-ads row is offered only to users who have never monetized.
                bShowNoAdsMessage = AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0;
                SetupHardCurrencyOptions(bSurpressFreeGoldAndSimilar);
                break;
            }
            case EDialogPurchaseCurrencyMode.SoftCurrencyMode:
            {
                bShowNoAdsMessage = AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0;
                SetupSoftCurrencyOptions();
                break;
            }
            case EDialogPurchaseCurrencyMode.ConvertHardToSoftMode:
            {
                // The conversion list never shows it.
                bShowNoAdsMessage = false;
                SetupConvertCurrencyOptions();
                break;
            }
            // Any other mode falls back to the hard-currency list.
            default:
            {
                bShowNoAdsMessage = AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0;
                SetupHardCurrencyOptions(bSurpressFreeGoldAndSimilar);
                break;
            }
        }

        bPlaySetupSound = true;

        // The header is drawn right away rather than waiting for the first Update.
        HeaderValues();

        //Hide the free stuff section if Free Gold is disabled in the configuration or suppressed
        if (FreeStuffRoot != null && (!AppManager.Instance.StorageManager.Configuration.FreeGoldEnabled || bSurpressFreeGoldAndSimilar))
        {
            FreeStuffRoot.SetActive(false);
        }

        // Launch ad for users who have never monetized, and in every debug build.
        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
            AAds_Wrapper.Instance.ShowPlacementAd("bank_launch");

        // UI: On launch, make sure that More Games badge is up to dat
        if ( MoreGamesBadge != null ) {
            MoreGamesBadge.Set(Zenmetor.PlayHavenInterface.GetBadgeNumber());
        }

        if(GetMoreStuffPanel != null)
        {
            // Suppression hides this panel; otherwise it is shown.
            GetMoreStuffPanel.SetActive(!bSurpressFreeGoldAndSimilar);
        }
    }

    public void CloseDialog()
    {
        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
            AAds_Wrapper.Instance.ShowPlacementAd("bank_close");

        AppManager.Instance.GameSoundManager.PlayUISlide();

        // Closing counts as no purchase.
        if (_callback != null)
            _callback(false);

        if (controller)
        {
            controller.Dismiss();
        }
    }

    private void HeaderValues()
    {
        //Fill in Header fields
        UserData userData = AppManager.Instance.StorageManager.UserData;
        if (userData != null)
        {
            if(SoftCurrency != null)
            {
                SoftCurrency.text = userData.SoftCurrency.ToString();
            }
            if(HardCurrency != null)
            {
                HardCurrency.text = userData.HardCurrency.ToString();
            }
        }

        // One of each active/inactive pair is shown, driven by the last list built; the conversion
        // list highlights the soft side.
        if (HardCurrencyActive != null)
            HardCurrencyActive.SetActive(bHardCurrencyMode);

        if (HardCurrencyInactive != null)
            HardCurrencyInactive.SetActive(!bHardCurrencyMode);

        if (SoftCurrencyActive != null)
            SoftCurrencyActive.SetActive(!bHardCurrencyMode);

        if (SoftCurrencyInactive != null)
            SoftCurrencyInactive.SetActive(bHardCurrencyMode);
    }

    /// <summary>
    /// Called every frame so the balances follow changes while the dialog is open.
    /// </summary>
    void Update()
    {
        HeaderValues();
    }



    public void SetupHardCurrencyOptions()
    {
        SetupHardCurrencyOptions(_bSurpressFreeGoldAndSimilar);
    }


    public void SetupHardCurrencyOptions(bool bSurpressFreeGoldAndSimilar)
    {
        // Clicks only when switching from another list, not when the hard list is rebuilt while
        // already shown.
        if (bPlaySetupSound && !bHardCurrencyMode)
            AppManager.Instance.GameSoundManager.PlayUIClick();

        table.Clear();

        if (bShowNoAdsMessage)
            AddNoAdsMessage();

        HardCurrencyPacks hardPacks = AppManager.Instance.StorageManager.GetHardCurrencyPacks();


        if (!bSurpressFreeGoldAndSimilar)
        {
            AddFreeGoldItem();
        }


        ///Add IAP Hard Currency options
        foreach (CurrencyPack pack in hardPacks.Items)
        {
            if (pack.Hidden)
                continue;

			// The pack's ID is lowercased but the validated IDs are not, so a pack is listed only
			// when the store reports the lowercase form. Example: pack ID Gold_100 matches a
			// validated gold_100 only.
			if (!validatedProductIDs.Contains(pack.AppleIAPProductID.ToLower()))
				continue;
			
            AddHardCurrencyItem(pack);
        }

        // Set last, so the click check above still sees the previous mode.
        bHardCurrencyMode = true;
    }

    public void SetupSoftCurrencyOptions()
    {
        if (bPlaySetupSound && bHardCurrencyMode)
            AppManager.Instance.GameSoundManager.PlayUIClick();

        table.Clear();

        if (bShowNoAdsMessage)
            AddNoAdsMessage();

        SoftCurrencyPacks softPacks = AppManager.Instance.StorageManager.GetSoftCurrencyPacks();

        ///Add IAP Soft Currency options
        foreach (CurrencyPack pack in softPacks.Items)
        {
            if (pack.Hidden)
                continue;
			
			if (!validatedProductIDs.Contains(pack.AppleIAPProductID.ToLower()))
				continue;

            AddSoftCurrencyItem(pack);
        }

        bHardCurrencyMode = false;
    }

    public void SetupConvertCurrencyOptions()
    {
        table.Clear();

        HardToSoftConversionPacks convertPacks = AppManager.Instance.StorageManager.Configuration.HardToSoftConversionPacks;
        foreach (HardToSoftConversionPack pack in convertPacks.Items)
        {
            // Every configured conversion pack is listed; no hidden or validation filter applies.
            AddConvertHardCurrencyItem(pack);
        }

        bHardCurrencyMode = false;
    }

    private void AddHardCurrencyItem(CurrencyPack pack)
    {
        GameObject itemObj = (GameObject)Instantiate(HardCurrencyItemPrefab);
        if (itemObj != null)
        {
            BuyHardCurrencyItem item = itemObj.GetComponent<BuyHardCurrencyItem>();
            item.Set(pack, BuyHardCurrencyCallback);

            table.AddItem(itemObj, null);

            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    private void AddNoAdsMessage()
    {
        GameObject itemObj = (GameObject)Instantiate(NoAdsMessage);
        if (itemObj != null)
        {
            table.AddItem(itemObj, null);

            NoAdsItem item = itemObj.GetComponent<NoAdsItem>();
            item.Set();

            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    private void SetForwardEventsTarget(GameObject original, GameObject target)
    {
        // Passing true includes inactive children, so targets are set even on parts hidden at
        // creation.
        UIForwardEvents[] comps = original.GetComponentsInChildren<UIForwardEvents>(true);
        for (int i = 0; i < comps.Length; i++)
        {
            comps[i].target = target;
        }
    }

    private void BuyHardCurrencyCallback(CurrencyPack pack)
    {
        GameAnalytics.ReportIAPPurchaseClicked(pack);

        //Purchase iap pack
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        // The in-progress popup needs that manager; the transaction starts either way.
        if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Zenmetor.Localization.Strings.GetString("Purchase In Progress"));
        }
        AppManager.Instance.IAPStartTransaction(pack.AppleIAPProductID);

        // True is reported once the transaction has been started, without waiting for its outcome.
        if (_callback != null)
            _callback(true);

        if (controller)
        {
            controller.Dismiss();
        }
    }

    private void AddFreeGoldItem()
    {
        GameObject itemObj = (GameObject)Instantiate(addFreeGoldPrefab);
        if (itemObj != null)
        {
            table.AddItem(itemObj, null);

            SetForwardEventsTarget(itemObj, table.gameObject);

            UIButtonMessageWithParam buttonMessage = itemObj.GetComponent<UIButtonMessageWithParam>();
            if (buttonMessage != null)
            {
                // Points the row's button message at this dialog's object.
                buttonMessage.target = gameObject;
            }
        }
    }



    private void AddSoftCurrencyItem(CurrencyPack pack)
    {
        GameObject itemObj = (GameObject)Instantiate(SoftCurrencyItemPrefab);
        if (itemObj != null)
        {
            BuySoftCurrencyItem item = itemObj.GetComponent<BuySoftCurrencyItem>();
            item.Set(pack, BuySoftCurrencyCallback);

            table.AddItem(itemObj, null);

            SetForwardEventsTarget(itemObj, table.gameObject);
        }
    }

    /// <summary>
    /// Same flow as BuyHardCurrencyCallback, for soft-currency packs.
    /// </summary>
    private void BuySoftCurrencyCallback(CurrencyPack pack)
    {
        GameAnalytics.ReportIAPPurchaseClicked(pack);

        //Purchase iap pack
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Zenmetor.Localization.Strings.GetString("Purchase In Progress"));
        }
        AppManager.Instance.IAPStartTransaction(pack.AppleIAPProductID);

        if (_callback != null)
            _callback(true);

        if (controller)
        {
            controller.Dismiss();
        }
    }

    private void AddConvertHardCurrencyItem(HardToSoftConversionPack pack)
    {
        GameObject itemObj = (GameObject)Instantiate(ConvertHardCurrencyItemPrefab);
        if (itemObj != null)
        {
            ConvertHardCurrencyItem item = itemObj.GetComponent<ConvertHardCurrencyItem>();
            item.Set(pack, ConvertHardCurrencyCallback);

            table.AddItem(itemObj, null);
        }
    }

    private void ConvertHardCurrencyCallback(HardToSoftConversionPack pack)
    {
        // Conversion keeps the dialog open; DialogCallback only plays a sound.
        AppManager.Instance.StorageManager.ConvertHardCurrency(pack, DialogCallback);
    }

    /// <summary>
    /// The success flag is not read, so the sound plays on any result.
    /// </summary>
    void DialogCallback(bool success)
    {
        AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
    }

    void MoreGamesPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        // Uses the store's own more-games page when supported, otherwise a more_games ad
        // placement.
        if (AIAP_Wrapper.Instance.IsSupported(Zenmetor.Plugins.AInAppPurchase.StoreCapability.CrossPromoMoreGames))
        {
            AIAP_Wrapper.Instance.LauchGetMoreGames();
        }
        else
        {
            AAds_Wrapper.Instance.ShowPlacementAd("more_games");
        }
    }

    void GetFreeStuffPressed()
    {
        // If ShellManager rejects the click on this collider, nothing happens.
        if (!ShellManager.Instance.ProposeClick(gameObject.collider))
            return;

        AppManager.Instance.GameSoundManager.PlayUIClick();

        ShellManager.Instance.ShowDialogGetFreeStuff();
    }
}
