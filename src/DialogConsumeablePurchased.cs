using UnityEngine;

/// <summary>
/// used to tell player what he got
/// </summary> 
public class DialogConsumeablePurchased : UIDialog {
    /// <summary>
    /// title
    /// </summary>
    public UILabel _title;

    /// <summary>
    /// "you got"
    /// </summary>
    public UILabel _youGot;

    /// <summary>
    /// infomation about item gotten
    /// </summary>
    public UILabel _itemInfo;

    /// <summary>
    /// callback on ok button
    /// </summary>
    private System.Action<bool> _okAction;

    /// <summary>
    /// bonus game icon
    /// </summary>
    public GameObject BonusGameIcon;

    /// <summary>
    /// energy bar icon
    /// </summary>
    public GameObject EnergyBarIcon;

    /// <summary>
    /// icewrap icon
    /// </summary>
    public GameObject IceWrapIcon;

    /// <summary>
    /// franchise coin icon
    /// </summary>
    public GameObject FranchiseCoinIcon;

    /// <summary>
    /// setup this dialog and what data will be shown
    /// </summary>
    /// <param name="itemInfo">string representing item bought</param>
    /// <param name="iLevel">quantity of item</param>
    /// <param name="bRewardNotAPurchase">true if this is a reward rather than a purchase</param>
    /// <param name="okAction">callback on ok button</param>
    public void Set(string itemInfo, int iLevel, bool bRewardNotAPurchase, System.Action<bool> okAction) {
        if (_title != null) {
        	if(bRewardNotAPurchase) {
                _title.text = Zenmetor.Localization.Strings.GetString("REWARD COLLECTED");
            } else {
                _title.text = Zenmetor.Localization.Strings.GetString("BOOST PURCHASED!");
        	}
        }

        if (_youGot != null) {
            _youGot.text = Zenmetor.Localization.Strings.GetString("You Got:");
        }

        if (_itemInfo != null) {
            // The format itself is localized so translations can reorder name and quantity, e.g.
            // "ENERGY BAR  QTY: 3".
            string format = Zenmetor.Localization.Strings.GetString("{0}  Qty: {1}");
            // itemInfo is both a localization key and, below, the key that picks the icon, so it
            // must be the untranslated English name.
            _itemInfo.text = string.Format( format, Zenmetor.Localization.Strings.GetString(itemInfo), iLevel ).ToUpper();
        }

		// Exact, case sensitive matches; any other itemInfo hides all four icons.
		bool showBonusGame = itemInfo == "Bonus Game";
		bool showEnergyBar = itemInfo == "Energy Bar";
		bool showIceWrap = itemInfo == "Ice Wrap";
        bool showFranchiseCoin = itemInfo == "Franchise Player Coin";
		
		if ( BonusGameIcon != null ) {
			BonusGameIcon.SetActive( showBonusGame );	
		}

		if ( EnergyBarIcon != null ) {
			EnergyBarIcon.SetActive( showEnergyBar );
		}

		if ( IceWrapIcon != null ) {
			IceWrapIcon.SetActive( showIceWrap );
		}

        if ( FranchiseCoinIcon != null ) {
            FranchiseCoinIcon.SetActive( showFranchiseCoin );
        }

        // Stored last, so a callback from an earlier Set stays until this point.
        _okAction = okAction;
    }

    /// <summary>
    /// Okaction called by the menu
    /// </summary>
    public void OKAction() {
        if (_okAction != null) {
            // Always passes true; this dialog has no cancel path.
            _okAction(true);
        }
        AppManager.Instance.GameSoundManager.PlayUISlide();

        if (controller) {
            controller.Dismiss();
        }
    }
}
