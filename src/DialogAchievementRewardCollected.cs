/*
 * Shows a collected reward. Set writes the title and amount, shows one currency icon, lights star
 * icons by count and stores the callback. OKAction later invokes that callback with true before
 * playing a sound and dismissing.
 */
using System;
using UnityEngine;

public class DialogAchievementRewardCollected : UIDialog
{
    public UILabel rewardTitle;
    public UILabel rewardQuantity;

    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;

    public GameObject BronzeIcon;
    public GameObject SilverIcon;
    public GameObject GoldIcon;
    
    private Action<bool> _okAction;
    
    public void Set(int iQuantity, bool bHardCurrency, int iStarsToShowInDialog, Action<bool> okAction)
    {
        if (rewardTitle != null)
        {
            rewardTitle.text = Zenmetor.Localization.Strings.GetString("REWARD COLLETED!");
        }
        
        if (rewardQuantity != null)
        {
            rewardQuantity.text = iQuantity.ToString();
        }

        // When both currency icons are assigned, exactly one shows, chosen by bHardCurrency.
        if (HardCurrencyIcon != null)
        {
            HardCurrencyIcon.SetActive(bHardCurrency);
        }

        if (SoftCurrencyIcon != null)
        {
            SoftCurrencyIcon.SetActive(!bHardCurrency);
        }

        // Stars accumulate: with 2, bronze and silver show and gold hides; 0 or less hides all,
        // and 3 or more shows all.
        if (BronzeIcon != null)
        {
            BronzeIcon.SetActive(iStarsToShowInDialog >= 1);
        }

        if (SilverIcon != null)
        {
            SilverIcon.SetActive(iStarsToShowInDialog >= 2);
        }

        if (GoldIcon != null)
        {
            GoldIcon.SetActive(iStarsToShowInDialog >= 3);
        }

        _okAction = okAction;
    }

    public void OKAction()
    {
        if (_okAction != null)
        {
            _okAction(true);
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();

        if (controller)
        {
            controller.Dismiss();
        }
    }
}
