/*
 * Fills a tiered-spending notification with progress before and after a spend, using the user's
 * currently active event and that event's configuration.
 */
using UnityEngine;
using Zenmetor.Localization;

public class TieredSpenderNotification : MonoBehaviour
{
    public UILabel TierLabel;
    public UILabel SpentLabel;
    public UISprite BeforeProgressSprite;
    public UISprite AfterProgressSprite;

    public void Init(int moneyBefore, int moneyAfter, int tier)
    {
        UserTieredSpendingEventData userTieredSpendingEventData =
            AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetActiveForRightNow();
        TieredSpenderEvent tieredSpenderEvent = null;
        if (userTieredSpendingEventData != null)
        {
            tieredSpenderEvent =
                AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(
                    userTieredSpendingEventData.EventID);
        }
        // With no active event or no matching configuration, returns and leaves every label and
        // sprite as the prefab set them.
        if (userTieredSpendingEventData == null || tieredSpenderEvent == null)
            return;

        if (BeforeProgressSprite != null)
        {
            // Both fills use the same tier, so the two sprites together show how far this spend
            // moved progress.
            BeforeProgressSprite.fillAmount = tieredSpenderEvent.GetAbsoluteProgress(moneyBefore, tier);
        }
        if (AfterProgressSprite != null)
        {
            AfterProgressSprite.fillAmount = tieredSpenderEvent.GetAbsoluteProgress(moneyAfter, tier);
        }
        if (SpentLabel != null)
        {
            // Shows the new total against the selected tier's goal, e.g. 150 toward 500 gives "150
            // / 500 Spent".
            SpentLabel.text = string.Format("{0} / {1} Spent", moneyAfter, tieredSpenderEvent.GetTierByIndex(tier).GoldNeededForReward);
        }
        if (TierLabel != null)
        {
            TierLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Tier {0}"), tier);
        }
    }
}
