/*
 * Keeps the user's progress for each tiered spending event as an XML-serialized list and
 * reconciles that list with the configured TieredSpenderEvents. Lookups find the record for the
 * personal event, for the event active at a date, or for an event still worth showing.
 * UpdateActiveEventForHardCurrencySpent adds spent currency and unlocks the tiers whose gold
 * threshold was crossed. UpdateActiveEvents prunes records that have no configured event, marks
 * ended ones complete, deletes fully collected ones and adds a record for the running event. The
 * popup checks set alert flags and save, so each alert fires once.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zenmetor.DebugDiag;
using UnityEngine;

[Serializable]
[XmlType("UserTieredSpendingData")]
public class UserTieredSpendingData : Serializable<UserTieredSpendingData>
{
    /// <summary>
    /// Each element is serialized as a UserTieredSpendingEventData element. Lookups return the
    /// first match, so order decides ties.
    /// </summary>
    [XmlElement("UserTieredSpendingEventData")]
    public List<UserTieredSpendingEventData> Items = new List<UserTieredSpendingEventData>();

    public UserTieredSpendingData()
    {
    }

    /// <summary>
    /// A linear scan for the first record whose EventID matches. Returns null when none matches or
    /// when Items is null.
    /// </summary>
    public UserTieredSpendingEventData GetByID(string strID)
    {
        if (Items != null)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.EventID == strID)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The personal event wins while its ID is set and the storage clock is before its end time. If
    /// the user has no record for that ID, the lookup falls through to the date-based search.
    /// </summary>
    public UserTieredSpendingEventData GetActiveForRightNow()
    {
        // First give a chance for the personalized one.
        if (AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID != null
            && AppManager.Instance.StorageManager.CurrentDateTime() < AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.EventID == AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID)
                {
                    return item;
                }
            }
        }


        // Otherwise the good ol' fashioned way.
        return GetActiveForDate(AppManager.Instance.StorageManager.CurrentDateTime());
    }

    /// <summary>
    /// Asks the configuration which event is active at dt, then returns the user's record for that
    /// ID. Returns null when no event is active or no record exists yet; this method creates none.
    /// </summary>
    public UserTieredSpendingEventData GetActiveForDate(DateTime dt)
    {
        TieredSpenderEvent activeTieredSpenderEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForDate(dt);
        if (activeTieredSpenderEvent != null && Items != null)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.EventID == activeTieredSpenderEvent.ID)
                {
                    return item;
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// The first active, incomplete record wins. Otherwise the first completed record with
    /// uncollected tiers is chosen. For example, a completed record with 2 unlocked and 1 collected
    /// qualifies, but one with 2 and 2 does not.
    /// </summary>
    public UserTieredSpendingEventData GetVisibleForRightNow()
    {
        UserTieredSpendingEventData ret = null;
       
        // Check active first
        if (Items != null)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.Active == true && item.Complete == false)
                {
                    ret = item;
                    break;
                }
            }
        }

        // And if there's no active, try to find a complete one that has unclaimed prizes
        if (ret == null && Items != null)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.Complete == true && (item.iHighestThresholdCollected < item.iHighestThresholdUnlocked))
                {
                    ret = item;
                    break;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns true when a record changed so the caller can save; this method saves nothing itself.
    /// A negative amount counts as its magnitude.
    /// </summary>
    public bool UpdateActiveEventForHardCurrencySpent(int iCurrencySpent)
    {
        UserTieredSpendingEventData userTieredSpender = null;
        bool bSave = false;

        TieredSpenderEvent eventActiveRightNow = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
        if (eventActiveRightNow != null)
        {
            userTieredSpender = GetActiveForRightNow();
            if (userTieredSpender == null)
            {
                // The new record is appended to Items, so later calls find it instead of creating
                // another.
                userTieredSpender = CreateNewUserTieredSpendingEventDataItem(true, eventActiveRightNow.ID);
                Items.Add(userTieredSpender);
            }

            if (userTieredSpender != null)
            {
                if (iCurrencySpent < 0)
                {
                    iCurrencySpent = -iCurrencySpent;
                }

                // The new total is computed before CurrencySpent is updated, so a crossing can be
                // detected by comparing the old and new values.
                int iNewCurrencyValue = userTieredSpender.CurrencySpent + iCurrencySpent;

                {
                    // Tiers are numbered from 1 to GetTotalTiers inclusive, and the scan starts
                    // above the highest tier already unlocked. Example: thresholds 100, 250 and
                    // 500, 90 already spent, 200 spent now, giving 290. Tiers 1 and 2 are crossed
                    // and tier 3 is not, so iHighestThresholdUnlocked becomes 2 and two analytics
                    // reports are sent.
                    int iStartIndex = userTieredSpender.iHighestThresholdUnlocked + 1;
                    for (int i = iStartIndex; i < eventActiveRightNow.GetTotalTiers() + 1; i++)
                    {
                        TieredSpenderTier tier = eventActiveRightNow.GetTierByIndex(i);
                        if (tier != null && userTieredSpender.CurrencySpent < tier.GoldNeededForReward && iNewCurrencyValue >= tier.GoldNeededForReward)
                        {
                            userTieredSpender.iHighestThresholdUnlocked = i;

                            GameAnalytics.ReportTieredSpenderThresholdEarned(eventActiveRightNow, i);
                        }
                    }
                }

                if (NotificationsManager.Instance != null)
                {
                    // Called before CurrencySpent is overwritten, so it receives the old total,
                    // the new total and the next tier to collect.
                    NotificationsManager.Instance.ShowTieredSpenderNotification(userTieredSpender.CurrencySpent, iNewCurrencyValue, userTieredSpender.iHighestThresholdCollected + 1);
                }

                userTieredSpender.CurrencySpent = iNewCurrencyValue;
                bSave = true;
            }            
        }

        return bSave;
    }

    /// <summary>
    /// Collects every change into one flag and saves once at the end.
    /// </summary>
    public void UpdateActiveEvents()
    {
        bool bSaveWhenDone = false;

        TieredSpenderEvent activeNow;
            
        // First, quit if there's NO user event, because otherwise we're just wasting time trying to trim an empty list
        if (Items != null)
        {
            // Remove any UserTieredSpendingEventData items that don't have a TieredSpenderEvent with the same ID
            bSaveWhenDone = RemoveAnyUserTieredSpendingEventsThatHaveNoCorrespondingTieredSpenderEvent();
            // Menus refresh immediately after a prune, before the remaining records are updated.
            if (bSaveWhenDone)
            {
                ShellManager.Instance.RefreshTieredSpenderMenus();
            }

            // Now, cycle through all remaining and make sure we update Active and Complete correctly
            int iCount = Items.Count;
            // Iterating backwards lets RemoveAt drop a record without shifting the records not yet
            // visited.
            for (int index = iCount - 1; index >= 0; index--)
            {
                UserTieredSpendingEventData userTieredSpender = Items[index];
                // An active, incomplete record becomes complete when no event is configured as
                // active or the active event has a different ID.
                if (userTieredSpender.Active == true && userTieredSpender.Complete == false)
                {
                    activeNow = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
                    bool bDoMarkAsComplete = false;
                    if (activeNow == null)
                    {
                        bDoMarkAsComplete = true;
                    }
                    else
                    {
                        if (activeNow.ID != userTieredSpender.EventID)
                        {
                            bDoMarkAsComplete = true;
                        }
                    }

                    if (bDoMarkAsComplete)
                    {
                        userTieredSpender.Active = false;
                        userTieredSpender.Complete = true;
                        ShellManager.Instance.RefreshTieredSpenderMenus();

                        bSaveWhenDone = true;
                    }
                }
                else
                {
                    // Another chance for deletion: previously completed events whose rewards have all been collected
                    if (userTieredSpender.CanBeDeleted() == true)
                    {
                        // CanBeDeleted requires the record to be complete, every unlocked tier to
                        // be collected and the completion alert to have been shown.
                        Items.RemoveAt(index);
                        bSaveWhenDone = true;
                    }
                }
            }
        }

        // Queried again because the loop above may not have run.
        activeNow = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
        if (activeNow != null)
        {
            // If there is an event going on, then this indicates that the user needs one of those.
            bool bAlreadyFound = false;

            // For some reason this list can be null *even* after that earlier if statement we did, so just being safe for now
            if (Items != null)
            {
                foreach (UserTieredSpendingEventData item in Items)
                {
                    if (item.EventID == activeNow.ID)
                    {
                        bAlreadyFound = true;
                        // An existing inactive record, such as the one
                        // ShouldShowTieredSpenderPopupNowForUpcomingEvent creates, is switched to
                        // active here.
                        if (!item.Active)
                        {
                            item.Active = true;
                            bSaveWhenDone = true;
                        }

                        break;
                    }
                }
            }

            if (bAlreadyFound == false)
            {
                // A new record is created only for users above the lowest rank or users who have
                // monetized at least once.
                if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > (int)eProgressionDivisionRank.Division_Rank_000 ||
                    AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
                {
                    UserTieredSpendingEventData newUserTieredSpender = CreateNewUserTieredSpendingEventDataItem(true, activeNow.ID);
                    Items.Add(newUserTieredSpender);
                    bSaveWhenDone = true;
                }
            }
        }

        if (bSaveWhenDone)
        {
            // A null callback means the result of the save is not observed.
            AppManager.Instance.StorageManager.SaveUserTieredSpendingData(null);
        }
    }

    /// <summary>
    /// Returns the first completed item that has uncollected tiers or has not shown its completion
    /// alert, and only for a user above rank zero. The item is marked alerted and saved before
    /// returning.
    /// </summary>
    public bool ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted( out string eventID)
    {
        eventID = null;
        if (Items != null)
        {
            foreach (UserTieredSpendingEventData item in Items)
            {
                if (item.Complete == true)
                {
                    // Because of the OR, a completed record with uncollected tiers returns true on
                    // every call until they are collected, even after its alert flag is set. Users
                    // at the lowest rank always get false.
                    if ((item.iHighestThresholdUnlocked > item.iHighestThresholdCollected || item.UserAlertedThatEventComplete == false) && AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > (int)eProgressionDivisionRank.Division_Rank_000)
                    {
                        eventID = item.EventID;
                        item.UserAlertedThatEventComplete = true;
                        AppManager.Instance.StorageManager.SaveUserTieredSpendingData(null);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only the first active, incomplete record that still owes an alert is handled. The "has
    /// begun" alert comes before the last-day alert, and at most one is raised per call. A save
    /// happens only if a flag changed.
    /// </summary>
    public bool ShouldShowTieredSpenderPopupNowForActiveEvent(out string eventID)
    {
        bool bShown = false;
        eventID = null;

        // - The user must be above Division Rank Zero.
        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > (int)eProgressionDivisionRank.Division_Rank_000)
        {
            bool bSave = false;

            if (Items != null)
            {
                foreach (UserTieredSpendingEventData item in Items)
                {
                    if (item.Active && !item.Complete)
                    {
                        if (!item.UserAlertedThatEventHasBegun)
                        {
                            bShown = true;
                            eventID = item.EventID;
                            item.UserAlertedThatEventHasBegun = true;
                            bSave = true;
                            break;
                        }
                        else
                        {
                            TieredSpenderEvent tse = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(item.EventID);
                            if (tse != null && tse.IsTodayTheLastDay() && !item.UserAlertedThatEventAlmostComplete)
                            {
                                bShown = true;
                                eventID = item.EventID;
                                item.UserAlertedThatEventAlmostComplete = true;
                                bSave = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (bSave)
            {
                AppManager.Instance.StorageManager.SaveUserTieredSpendingData(null);
            }
        }

        return bShown;
    }

    /// <summary>
    /// tse must not be null. The first call for an event ID adds an inactive record as a marker, so
    /// later calls for that ID return false.
    /// </summary>
    public bool ShouldShowTieredSpenderPopupNowForUpcomingEvent(TieredSpenderEvent tse)
    {
        bool bShown = false;

        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > (int)eProgressionDivisionRank.Division_Rank_000)
        {
            bool notFound = true;
            if (Items != null)
            {
                foreach (UserTieredSpendingEventData item in Items)
                {
                    if (item.EventID == tse.ID)
                    {
                        notFound = false;
                        break;
                    }
                }
            }

            if (notFound)
            {
                bShown = true;
                UserTieredSpendingEventData ute = CreateNewUserTieredSpendingEventDataItem(false, tse.ID);
                Items.Add(ute);
                AppManager.Instance.StorageManager.SaveUserTieredSpendingData(null);
            }
        }

        return bShown;
    }

    /// <summary>
    /// Builds a record with zeroed counters, empty tier winner IDs and cleared alert flags. It is
    /// not added to Items; callers add it.
    /// </summary>
    public UserTieredSpendingEventData CreateNewUserTieredSpendingEventDataItem(bool bActive, string strID)
    {
        UserTieredSpendingEventData newUserTieredSpender = new UserTieredSpendingEventData();

        newUserTieredSpender.Active = bActive;
        newUserTieredSpender.EventID = strID;
        newUserTieredSpender.Complete = false;
        newUserTieredSpender.CurrencySpent = 0;
        // Zero means no tier is unlocked yet, because tiers are numbered from 1.
        newUserTieredSpender.iHighestThresholdUnlocked = 0;
        newUserTieredSpender.iHighestThresholdCollected = 0;

        newUserTieredSpender.UserAlertedThatEventHasBegun = false;
        newUserTieredSpender.UserAlertedThatEventAlmostComplete = false;

        newUserTieredSpender.PlayerIDWonForTier1 = string.Empty;
        newUserTieredSpender.PlayerIDWonForTier2 = string.Empty;
        newUserTieredSpender.PlayerIDWonForTier3 = string.Empty;

        newUserTieredSpender.UserAlertedThatEventComplete = false;

        return newUserTieredSpender;
    }

    /// <summary>
    /// Removes records whose EventID is no longer in the configuration and reports whether any were
    /// removed. Iterates backwards so the removals do not skip entries.
    /// </summary>
    private bool RemoveAnyUserTieredSpendingEventsThatHaveNoCorrespondingTieredSpenderEvent()
    {
        bool bSave = false;

        // Remove any UserTieredSpendingEventData items that don't have a TieredSpenderEvent with the same ID
        if (Items != null)
        {
            int iCount = Items.Count;
            for (int index = iCount-1; index >= 0; index--)
            {
                UserTieredSpendingEventData userTieredSpender = Items[index];
                TieredSpenderEvent tse = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(userTieredSpender.EventID);
                if (tse == null)
                {
                    Items.RemoveAt(index);
                    bSave = true;
                }
            }
        }

        return bSave;
    }
}
