using System;
using System.Xml.Serialization;

/// <summary>
/// Progress for one event: the spend total, the highest tiers unlocked and collected (counted from
/// 1), the alert flags and the player won in each of up to three tiers.
/// </summary>
[Serializable]
[XmlType("UserTieredSpendingEventData")]
public class UserTieredSpendingEventData:Serializable<UserTieredSpendingEventData>
{
    [XmlAttribute("EventID")]       public string EventID { get; set; }
    [XmlAttribute("Active")]        public bool Active { get; set; }
    [XmlAttribute("Complete")]      public bool Complete { get; set; }
    [XmlAttribute("CurrencySpent")] public int CurrencySpent { get; set; }
    [XmlAttribute("iHighestThresholdUnlocked")] public int iHighestThresholdUnlocked { get; set; }
    [XmlAttribute("iHighestThresholdCollected")] public int iHighestThresholdCollected { get; set; }

    [XmlAttribute("UserAlertedThatEventHasBegun")]      public bool UserAlertedThatEventHasBegun { get; set; }
    [XmlAttribute("UserAlertedThatEventAlmostComplete")]      public bool UserAlertedThatEventAlmostComplete { get; set; }

    [XmlAttribute("PlayerIDWonForTier1")]      public string PlayerIDWonForTier1;
    [XmlAttribute("PlayerIDWonForTier2")]      public string PlayerIDWonForTier2;
    [XmlAttribute("PlayerIDWonForTier3")]      public string PlayerIDWonForTier3;

    [XmlAttribute("UserAlertedThatEventComplete")] public bool UserAlertedThatEventComplete;


    private System.Action<bool> _callback;

    public UserTieredSpendingEventData()
    {

    }

    // Tries to collect a new player; return value is the internal player id of the player new collected (or "-1" if they couldn't)
    public String CollectPlayer(System.Action<bool> callbackFunc)
    {
        // When no unlocked tier is uncollected, "-1" is returned and the callback is never
        // invoked.
        string strPlayerId = "-1";
        ERosterPositionType assignedToType = ERosterPositionType.Inactive;

        _callback = callbackFunc;
        if (iHighestThresholdUnlocked > iHighestThresholdCollected)
        {
            // There is a new reward to collect

            if (AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID) == null)
            {
                return strPlayerId;
            }

            strPlayerId = GetPlayerAlreadyWonOrRewardForTier(iHighestThresholdCollected + 1);

            // Now UPDATE THE PROPER ITEMS
            iHighestThresholdCollected++;
            // The reward lookup above ran before the increment, so it read configuration rather
            // than a stored slot. Collected now names the tier just awarded, and any value past 2
            // goes to the third slot.
            if (iHighestThresholdCollected == 1)
            {
                PlayerIDWonForTier1 = strPlayerId;
            }
            else if (iHighestThresholdCollected == 2)
            {
                PlayerIDWonForTier2 = strPlayerId;
            }
            else
            {
                PlayerIDWonForTier3 = strPlayerId;
            }

            AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(strPlayerId);
            AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(strPlayerId, out assignedToType);


            // After the third tier is collected, spend and tiers reset so the event can be earned
            // again from zero. Complete and the alert flags are kept.
            if (iHighestThresholdCollected > 2)
            {
                // We're done. Clear everything out.
                CurrencySpent = 0;
                iHighestThresholdUnlocked = 0;
                iHighestThresholdCollected = 0;

                PlayerIDWonForTier1 = string.Empty;
                PlayerIDWonForTier2 = string.Empty;
                PlayerIDWonForTier3 = string.Empty;
            }


            // CollectPlayerCallback hides this overlay and forwards the save result.
            AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(true, CollectPlayerCallback);
            NetworkPopupsManager.Instance.ShowNetworkProgress();
        }

        return strPlayerId;
    }

    private void CollectPlayerCallback(bool bSuccess)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (_callback != null)
        {
            _callback(bSuccess);
        }
    }

    // Either return the player ID from the iTier the user got for victory (if already collected), OR give the user the reward they are getting if an unloaded reward
    // *or* NOT and something went wrong return "2"
    public string GetPlayerAlreadyWonOrRewardForTier(int iTier)
    {
        // Returned only when the tier is not yet collected and the event is missing from
        // configuration.
        string strPlayerId = "2";

        // A tier already collected returns its stored player ID instead of a new reward.
        if (iTier == 1 && iHighestThresholdCollected >= 1)
        {
            strPlayerId = PlayerIDWonForTier1;
        }
        else if (iTier == 2 && iHighestThresholdCollected >= 2)
        {
            strPlayerId = PlayerIDWonForTier2;
        }
        else if (iTier == 3 && iHighestThresholdCollected >= 3)
        {
            strPlayerId = PlayerIDWonForTier3;
        }
        else
        {
            // Not collected yet: look up the reward from the event configuration
            TieredSpenderEvent tse = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
            if (tse != null)
            {
                strPlayerId = tse.GetRewardPlayerIDToAwardGivenLocalUsersTeamForTierIndex(iTier);
            }
        }

        return strPlayerId;
    }

    // Used when cleaning the list to just memorializing the past events for user that have completed and collected their awards
    public bool CanBeDeleted()
    {
        bool bDelete = false;
        // Deletable only once the event is complete, every unlocked tier is collected and the
        // completion alert has been shown.
        if (Complete == true && iHighestThresholdUnlocked <= iHighestThresholdCollected && UserAlertedThatEventComplete == true)
        {
            bDelete = true;
        }

        return bDelete;
    }
}
