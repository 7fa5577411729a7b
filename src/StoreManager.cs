/*
 * Runs the in-game store for a baseball roster: it builds and caches a timed list of free-agent
 * player ids, draws players for draft picks and packs by star rating, and decides which of the
 * user's inactive players can be traded for a free agent or a pick. The object holds only three
 * constants; every method reads and writes the shared user data, roster, player list and
 * configuration on AppManager.Instance.StorageManager. Free-agent lists come from a target star
 * level computed from the user's current roster, filled by drawing random active, unrostered
 * players at exactly that level. Draft-pick draws first zero out star tiers with no eligible
 * player, then pick a tier by weight and a player at random within it. Trade checks convert counts
 * of lower-star players upward through configured exchange rates until they reach the tier just
 * below the target.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StoreManager
{
    /// <summary>
    /// Age limit for the saved free-agent list; GetFreeAgentIds builds a new list once the time
    /// since lastUpdated is greater than this many milliseconds.
    /// </summary>
    private int TIME_FOR_A_NEW_LIST_IN_MILLISECONDS = 64800000; // 18 hours

    /// <summary>
    /// Sentinel meaning "no star override": the trade value check then reads the target player's
    /// own rating instead. It is compared with exact float equality, which works because -1 is
    /// exactly representable.
    /// </summary>
    private float NO_STAR_OVERRIDE_VALUE = -1.0f;
    /// <summary>
    /// Placeholder id passed for draft-pick trades; because a star override is always passed with
    /// it, the id is never looked up as a player.
    /// </summary>
    private string NOT_A_REAL_PLAYER_ID = "-1";

    /// <summary>
    /// Nothing to set up: every method reads live state from AppManager.Instance.StorageManager on
    /// each call.
    /// </summary>
    public StoreManager()
    {
    }

    /**************************************
     *                                    *
     *           FREE AGENTS              *
     *                                    *
     **************************************/
    public FreeAgentCost GetFreeAgentCost(PlayerData playerData)
    {
        // Linear scan that returns the first cost entry whose Stars exactly equals the player's
        // rating, or null when no entry matches, for example a rating the configuration does not
        // list.
        FreeAgentCost returnCost = null;
        foreach (FreeAgentCost costData in AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items)
        {
            if (costData.Stars == playerData.OverallRating)
            {
                returnCost = costData;
                break;
            }
        }
        return returnCost;
    }

    /// <summary>
    /// Returns the current free-agent ids, building and saving a new list when none exists, when
    /// its timestamp was never set, or when it is older than the age limit; otherwise it returns
    /// the stored ids minus any that are now on the user's roster. A new list holds at most eight
    /// ids: two starters, one reliever and five hitters, each skipped when its target level has no
    /// priced FreeAgentCost entry or no matching player exists.
    /// </summary>
    public List<string> GetFreeAgentIds()
    {
        List<string> resultList = new List<string>();
        bool bGenerateNewList = false;

        // Type 1: We have no prior data (likely a new user), so generate a new list
        if (AppManager.Instance.StorageManager.UserData.FreeAgentData == null)
        {
            bGenerateNewList = true;
            // Creating the container here lets the generation branch below write lastUpdated and
            // PlayerIds with no null check.
            AppManager.Instance.StorageManager.UserData.FreeAgentData = new FreeAgentData();
        }
        else
        {
            DateTime updateTime;
            // With no login type the device UTC clock is used; otherwise the time comes from
            // StorageManager.CurrentDateTime(). The timestamp saved further down always comes from
            // CurrentDateTime().
            if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
            {
                updateTime = System.DateTime.UtcNow;
            }
            else
            {
                updateTime = AppManager.Instance.StorageManager.CurrentDateTime();
            }

            // Type 2: We have prior data, but no updated lastUpdated value, so generate a new list
            if (AppManager.Instance.StorageManager.UserData.FreeAgentData.lastUpdated.Year < 2014)
            {
                // A year before 2014 is treated as a timestamp that was never set, such as a
                // default DateTime, whose year is 1.
                bGenerateNewList = true;
            }
            else
            {
                // Type 3: We have prior data, we have a lastUpdated, but we need to see if it's time to generate a new list
                System.TimeSpan span = updateTime.Subtract(AppManager.Instance.StorageManager.UserData.FreeAgentData.lastUpdated);
                // Example: saved at 08:00 and checked at 03:00 the next day gives 19 hours, above
                // 18, so a new list is built; checked at 01:00 the next day gives 17 hours and the
                // stored list is reused.
                if (span.TotalMilliseconds > TIME_FOR_A_NEW_LIST_IN_MILLISECONDS)
                {
                    bGenerateNewList = true;
                }
            }
        }

        // The code below essentially creates the list of free agents.
        if (bGenerateNewList)
        {
            float fStarValToTradeFor;
            string strIDPlayerForTrade = null;
            List<EPlayerPosition> posList = new List<EPlayerPosition>();

            // Starter Stuff
            fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(true);
            // The target level must match a FreeAgentCost entry with a positive price, so levels
            // the store cannot sell are skipped entirely for this role.
            if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor))
            {
                strIDPlayerForTrade = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarValToTradeFor, true, null);
                if (strIDPlayerForTrade != null)
                {
                    resultList.Add(strIDPlayerForTrade);
                }

                // The second starter search excludes the id found by the first, so the two
                // starters differ. If the first found nothing the exclusion is null, and with
                // identical inputs the second search also finds nothing.
                strIDPlayerForTrade = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarValToTradeFor, true, strIDPlayerForTrade);
                if (strIDPlayerForTrade != null)
                {
                    resultList.Add(strIDPlayerForTrade);
                }
            }

            // Reliever Stuff
            fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(false);
            if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor))
            {
                // Only one reliever is offered, at the reliever target level.
                strIDPlayerForTrade = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarValToTradeFor, false, null);
                if (strIDPlayerForTrade != null)
                {
                    resultList.Add(strIDPlayerForTrade);
                }
            }

            // Hitter Stuff
            posList.Add(EPlayerPosition.Outfield);
            // Hitter slots: two outfielders, then one corner infielder chosen 50/50 between first
            // and third base, then a pair from second base, shortstop and catcher. The list always
            // ends with exactly five entries, which the loop below relies on.
            posList.Add(EPlayerPosition.Outfield);

            float fRandNum = UnityEngine.Random.Range(0f, 1f);
            if (fRandNum < 0.5f)
            {
                posList.Add(EPlayerPosition.FirstBase);
            }
            else
            {
                posList.Add(EPlayerPosition.ThirdBase);
            }

            // A draw below 0.33 gives second base and shortstop, below 0.67 second base and
            // catcher, and anything else shortstop and catcher.
            fRandNum = UnityEngine.Random.Range(0f, 1f);
            if (fRandNum < 0.33f)
            {
                posList.Add(EPlayerPosition.SecondBase);
                posList.Add(EPlayerPosition.Shortstop);
            }
            else if (fRandNum < 0.67f)
            {
                posList.Add(EPlayerPosition.SecondBase);
                posList.Add(EPlayerPosition.Catcher);
            }
            else
            {
                posList.Add(EPlayerPosition.Shortstop);
                posList.Add(EPlayerPosition.Catcher);
            }

            // Each hitter slot gets its own target level from the user's roster players at that
            // position.
            for (int i = 0; i < 5; i++)
            {
                fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(posList[i]);
                if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor))
                {
                    string strIDToExclude;
                    // At i == 1 strIDPlayerForTrade still holds the most recent pick, which is the
                    // first outfielder when slot 0 produced one, so the two outfielders differ.
                    // The other slots need no exclusion because their positions differ from every
                    // earlier slot.
                    if (i == 1)
                    {
                        strIDToExclude = strIDPlayerForTrade;
                    }
                    else
                    {
                        strIDToExclude = null;
                    }

                    // Slots whose level has no priced entry, or no available player, add nothing,
                    // so a list can hold fewer than five hitters.
                    strIDPlayerForTrade = FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(posList[i], fStarValToTradeFor, strIDToExclude);
                    if (strIDPlayerForTrade != null)
                    {
                        resultList.Add(strIDPlayerForTrade);
                    }
                }
            }

            // Save result
            AppManager.Instance.StorageManager.UserData.FreeAgentData.lastUpdated = AppManager.Instance.StorageManager.CurrentDateTime();
            // The timestamp and ids are stored together before SaveFreeAgentData is called, so the
            // next call within the age limit reads back this exact list.
            AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds = resultList;
            AppManager.Instance.StorageManager.SaveFreeAgentData(null);
        }
        else
        {
            // Reuse path: the stored ids are copied into resultList, so the removals below change
            // only the returned list and leave FreeAgentData.PlayerIds as saved.
            resultList.AddRange(AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds);

            // Remove players that are already on this users roster
            if (resultList != null)
            {
                int count = resultList.Count;
                // Walking backward keeps RemoveAt from shifting entries not yet visited. A player
                // the user has since acquired drops out here, but the list is not refilled until
                // it expires.
                for (int i = count - 1; i >= 0; i--)
                {
                    PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[i]);
                    if (IsPlayerAlreadyOnThisUsersRoster(playerData.ID) == true)
                    {
                        resultList.RemoveAt(i);
                    }
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Rechecks the saved free-agent list against the user's present roster without resetting its
    /// age. It drops ids now on the roster, then drops any player rated below the current target
    /// level for its role, drawing a fresh player at that level only when no other player of that
    /// role remains in the list. Nothing happens when no FreeAgentData exists, and the list is
    /// saved only if something changed.
    /// </summary>
    public void EnsureFreeAgentsGoodEnough()
    {
        List<string> resultList = new List<string>();
        bool bGenerateNewList = false;

        FreeAgentData freeAgentData = AppManager.Instance.StorageManager.UserData.FreeAgentData;
        if (freeAgentData == null)
        {
            return;
        }

        resultList.AddRange(AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds);

        // Remove players that are already on this users roster
        bool bDidMakeAChange = false;
        if (resultList != null)
        {
            int count = resultList.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[i]);
                if (IsPlayerAlreadyOnThisUsersRoster(playerData.ID) == true)
                {
                    resultList.RemoveAt(i);
                    bDidMakeAChange = true;
                }
            }

            // Count is re-read after the first pass. Replacements appended during the pass below
            // sit past the starting index and are never re-examined.
            count = resultList.Count;

            // Remove players that are less good than the users current rosters guys
            for (int i = count - 1; i >= 0; i--)
            {
                PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[i]);

                // For a hitter the target comes from the roster slots for its listed position, or
                // from the whole outfield slot range when it is listed as Outfield.
                if (playerData.IsBatter() == true)
                {
                    float fStarValToTradeFor;
                    string strIDPlayerForTrade;
                    bool bCreateAReplacement;

                    fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(playerData.PlayerPosition);
                    // Example: a roster first baseman rated 3 gives a target of 3.5, so a listed
                    // 3-star first baseman is removed while a 3.5 or 4-star one stays.
                    if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor) == true && fStarValToTradeFor > playerData.OverallRating)
                    {
                        resultList.RemoveAt(i);
                        bDidMakeAChange = true;
                        bCreateAReplacement = true;

                        // An outfielder is replaced only when it was the last player of any
                        // outfield position left in the list, including replacements already
                        // appended.
                        if (playerData.PlayerPosition == EPlayerPosition.Outfield ||
                            playerData.PlayerPosition == EPlayerPosition.LeftField ||
                            playerData.PlayerPosition == EPlayerPosition.RightField ||
                            playerData.PlayerPosition == EPlayerPosition.CenterField)
                        {
                            for (int j = 0; j < resultList.Count; j++)
                            {
                                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[j]);
                                if (pd.PlayerPosition == EPlayerPosition.Outfield ||
                                    pd.PlayerPosition == EPlayerPosition.LeftField ||
                                    pd.PlayerPosition == EPlayerPosition.RightField ||
                                    pd.PlayerPosition == EPlayerPosition.CenterField)
                                {
                                    bCreateAReplacement = false;
                                    break;
                                }
                            }
                        }

                        if (bCreateAReplacement == true)
                        {
                            // The replacement uses the removed player's own position and the new
                            // target level, and is skipped when no unrostered active player fits.
                            strIDPlayerForTrade = FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(playerData.PlayerPosition, fStarValToTradeFor, null);
                            if (strIDPlayerForTrade != null)
                            {
                                resultList.Add(strIDPlayerForTrade);
                            }
                        }
                    }
                }
                else if (playerData.PlayerPosition == EPlayerPosition.Starter)
                {
                    float fStarValToTradeFor;
                    string strIDPlayerForTrade;
                    bool bCreateAReplacement;

                    // Starters use the starter target; a replacement is drawn only if no other
                    // Starter remains in the list.
                    fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(true);
                    if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor) == true && fStarValToTradeFor > playerData.OverallRating)
                    {
                        bCreateAReplacement = true;
                        resultList.RemoveAt(i);
                        bDidMakeAChange = true;

                        for (int j = 0; j < resultList.Count; j++)
                        {
                            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[j]);
                            if (pd.PlayerPosition == EPlayerPosition.Starter)
                            {
                                bCreateAReplacement = false;
                                break;
                            }
                        }

                        if (bCreateAReplacement == true)
                        {
                            strIDPlayerForTrade = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarValToTradeFor, true, null);
                            if (strIDPlayerForTrade != null)
                            {
                                resultList.Add(strIDPlayerForTrade);
                            }
                        }
                    }
                }
                else
                {
                    // Every other player is treated as a reliever: the reliever target is used,
                    // and a replacement is blocked only by a remaining player with the same exact
                    // position, so a removed long reliever can be replaced even while a short
                    // reliever stays.
                    float fStarValToTradeFor;
                    string strIDPlayerForTrade;
                    bool bCreateAReplacement;

                    fStarValToTradeFor = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(false);
                    if (IsThisALegalStarValueForAFreeAgent(fStarValToTradeFor) == true && fStarValToTradeFor > playerData.OverallRating)
                    {
                        bCreateAReplacement = true;
                        resultList.RemoveAt(i);
                        bDidMakeAChange = true;

                        for (int j = 0; j < resultList.Count; j++)
                        {
                            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(resultList[j]);
                            if (pd.PlayerPosition == playerData.PlayerPosition)
                            {
                                bCreateAReplacement = false;
                                break;
                            }
                        }

                        if (bCreateAReplacement == true)
                        {
                            strIDPlayerForTrade = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarValToTradeFor, false, null);
                            if (strIDPlayerForTrade != null)
                            {
                                resultList.Add(strIDPlayerForTrade);
                            }
                        }
                    }
                }
            }
        }

        // Saving only on change avoids a needless write; lastUpdated is not touched, so the list's
        // expiry time does not move.
        if (bDidMakeAChange == true)
        {
            // Save result
            AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds = resultList;
            AppManager.Instance.StorageManager.SaveFreeAgentData(null);
        }
    }

    /// <summary>
    /// Returns the star level to offer a free-agent pitcher. The ratings of the roster slots from
    /// SP1 to SP5 (starters) or LongRelief to Closer (relievers) are summed, divided by a fixed 5,
    /// rounded down to a half star, then raised by half a star unless already 5. Example: starters
    /// rated 3, 3, 3.5, 4 and 2.5 sum to 16; 16 times 2 over 5 is 6.4, floored to 6, halved to 3.0,
    /// plus 0.5 gives 3.5.
    /// </summary>
    public float ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(bool bStarter)
    {
        float retVal = 1f;
        float totalSum = 0;

        PlayerData playerData;
        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;

        ERosterPositionType begin;
        ERosterPositionType end;
        if (bStarter == true)
        {
            begin = ERosterPositionType.SP1;
            end = ERosterPositionType.SP5;
        }
        else
        {
            begin = ERosterPositionType.LongRelief;
            end = ERosterPositionType.Closer;
        }

        // The loop steps the enum by value, so every slot value from begin to end is read, and
        // each must hold an id that getByID resolves to a player.
        for (ERosterPositionType type = begin; type <= end; type++)
        {
            playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.RosterData.GetID(type));
            totalSum += playerData.OverallRating;
        }

        float num0 = (totalSum * 2f) / 5f;
        float num1 = Mathf.Floor(num0);
        retVal = num1 * .5f;
        // An average from 4.5 up to just under 5 rounds to 4.5 and becomes 5, while an exact 5
        // average stays 5, so ratings no higher than 5 never give a target above 5.
        if (retVal < 5f)
        {
            retVal += 0.5f;
        }

        return retVal;
    }

    /// <summary>
    /// Picks a random active player rated exactly fStars who is a Starter when bStarter is true, or
    /// a long, middle or short reliever otherwise, skipping the excluded id and anyone on the
    /// user's roster or inactive list. Returns null when no one qualifies; every candidate is
    /// equally likely.
    /// </summary>
    public string FindRandomFreeAgentPitcherAtGivenStarLevel(float fStars, bool bStarter, string strIDPlayerToExclude)
    {
        string retVal = null;
        int size = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;
        int distributedCount, iter;
        bool bAdd, bExclude;
        PlayerData pd;

        List<int> distributedList = new List<int>();

        for (iter = 0; iter < size; iter++)
        {
            if (AppManager.Instance.StorageManager.PlayerDataList.Players[iter].Active == true)
            {
                // Ratings are compared with exact equality, so only players at precisely the
                // target level are candidates.
                if (AppManager.Instance.StorageManager.PlayerDataList.Players[iter].OverallRating == fStars)
                {
                    bAdd = false;

                    pd = AppManager.Instance.StorageManager.PlayerDataList.Players[iter];
                    if (bStarter == true && pd.PlayerPosition == EPlayerPosition.Starter)
                    {
                        bAdd = true;
                    }
                    else if (bStarter == false)
                    {
                        if (pd.PlayerPosition == EPlayerPosition.LongRelief ||
                            pd.PlayerPosition == EPlayerPosition.MiddleRelief ||
                            pd.PlayerPosition == EPlayerPosition.ShortRelief)
                        {
                            bAdd = true;
                        }
                    }

                    if (bAdd == true)
                    {
                        // Exclusion starts true and is cleared when there is no excluded id or
                        // this player's id differs from it, so only the one matching id is
                        // skipped.
                        bExclude = true;

                        // Exclude any ids the caller wants to exclude
                        if (strIDPlayerToExclude == null)
                        {
                            bExclude = false;
                        }
                        else if (pd.ID != strIDPlayerToExclude)
                        {
                            bExclude = false;
                        }

                        // Exclude anyone on this users roster
                        if (bExclude == false)
                        {
                            if (IsPlayerAlreadyOnThisUsersRoster(pd.ID) == false)
                            {
                                distributedList.Add(iter);
                            }
                        }
                    }
                }
            }
        }

        distributedCount = distributedList.Count;
        if (distributedCount > 0)
        {
            // A new System.Random is created per call, and Next(0, n) returns an index from 0 to n
            // - 1 into the candidate list.
            System.Random distribution = new System.Random();
            int initialDistribution = distribution.Next(0, distributedCount);

            retVal = AppManager.Instance.StorageManager.PlayerDataList.Players[distributedList[initialDistribution]].ID;
        }

        return retVal;
    }

    /// <summary>
    /// Returns the free-agent star level for a hitter position with the same half-star rounding as
    /// the pitcher version, but averaged over the matching roster slots: one slot for a single
    /// position, and every slot value from LeftField to RightField for Outfield. Example: if that
    /// range holds three outfielders rated 3, 3.5 and 4, the sum 10.5 doubled is 21, over 3 is 7,
    /// halved to 3.5, plus 0.5 gives 4. Positions with no case, such as Starter, return 1 at once.
    /// </summary>
    public float ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(EPlayerPosition position)
    {
        float retVal = 1f;
        float totalSum = 0;

        PlayerData playerData;
        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;

        ERosterPositionType begin;
        ERosterPositionType end;

        switch (position)
        {
            case EPlayerPosition.Catcher:
                begin = ERosterPositionType.Catcher;
                end = ERosterPositionType.Catcher;
                break;

            case EPlayerPosition.FirstBase:
                begin = ERosterPositionType.FirstBase;
                end = ERosterPositionType.FirstBase;
                break;

            case EPlayerPosition.SecondBase:
                begin = ERosterPositionType.SecondBase;
                end = ERosterPositionType.SecondBase;
                break;

            case EPlayerPosition.ThirdBase:
                begin = ERosterPositionType.ThirdBase;
                end = ERosterPositionType.ThirdBase;
                break;

            case EPlayerPosition.Shortstop:
                begin = ERosterPositionType.Shortstop;
                end = ERosterPositionType.Shortstop;
                break;

            case EPlayerPosition.LeftField:
                begin = ERosterPositionType.LeftField;
                end = ERosterPositionType.LeftField;
                break;

            case EPlayerPosition.CenterField:
                begin = ERosterPositionType.CenterField;
                end = ERosterPositionType.CenterField;
                break;

            case EPlayerPosition.RightField:
                begin = ERosterPositionType.RightField;
                end = ERosterPositionType.RightField;
                break;

            case EPlayerPosition.Outfield:
                begin = ERosterPositionType.LeftField;
                end = ERosterPositionType.RightField;
                break;

            default:
                return 1f; // Error happened
        }

        // num counts the enum values from begin to end inclusive, 1 for a single position, so it
        // divides the sum the same way the loop below accumulates it.
        float num = ((int)end - (int)begin + 1);
        for (ERosterPositionType type = begin; type <= end; type++)
        {
            playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.RosterData.GetID(type));
            totalSum += playerData.OverallRating;
        }

        float num0 = (totalSum * 2f) / num;
        float num1 = Mathf.Floor(num0);
        retVal = num1 * .5f;
        if (retVal < 5f)
        {
            retVal += 0.5f;
        }

        return retVal;
    }

    /// <summary>
    /// Works like the pitcher search, but a player matches when its position equals the requested
    /// one, or when one side is Outfield and the other is left, center or right field. So a request
    /// for Outfield accepts all three fielders, and a request for CenterField also accepts players
    /// listed as Outfield.
    /// </summary>
    public string FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(EPlayerPosition position, float fStars, string strIDPlayerToExclude)
    {
        string retVal = null;
        int size = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;
        int distributedCount, iter;
        bool bAdd, bExclude;
        PlayerData pd;

        List<int> distributedList = new List<int>();

        for (iter = 0; iter < size; iter++)
        {
            if (AppManager.Instance.StorageManager.PlayerDataList.Players[iter].Active == true)
            {
                if (AppManager.Instance.StorageManager.PlayerDataList.Players[iter].OverallRating == fStars)
                {
                    bAdd = false;

                    pd = AppManager.Instance.StorageManager.PlayerDataList.Players[iter];
                    if (pd.PlayerPosition == position ||
                        (position == EPlayerPosition.Outfield &&
                            (pd.PlayerPosition == EPlayerPosition.LeftField ||
                             pd.PlayerPosition == EPlayerPosition.CenterField ||
                             pd.PlayerPosition == EPlayerPosition.RightField)) ||
                        (pd.PlayerPosition == EPlayerPosition.Outfield &&
                            (position == EPlayerPosition.LeftField ||
                             position == EPlayerPosition.CenterField ||
                             position == EPlayerPosition.RightField)) )
                    {
                        bAdd = true;
                    }

                    if (bAdd == true)
                    {
                        bExclude = true;

                        // Exclude any ids the caller wants to exclude
                        if (strIDPlayerToExclude == null)
                        {
                            bExclude = false;
                        }
                        else if (pd.ID != strIDPlayerToExclude)
                        {
                            bExclude = false;
                        }

                        // Exclude anyone on this users roster
                        if (bExclude == false)
                        {
                            if (IsPlayerAlreadyOnThisUsersRoster(pd.ID) == false)
                            {
                                distributedList.Add(iter);
                            }
                        }
                    }
                }
            }
        }

        distributedCount = distributedList.Count;
        if (distributedCount > 0)
        {
            System.Random distribution = new System.Random();
            int initialDistribution = distribution.Next(0, distributedCount);

            retVal = AppManager.Instance.StorageManager.PlayerDataList.Players[distributedList[initialDistribution]].ID;
        }

        return retVal;
    }

    /**************************************
     *                                    *
     *              PACKS                 *
     *                                    *
     **************************************/
    public bool IsPlayersAvailableForDraftPick(DraftPick draftPick)
    {
        // Returns true as soon as any star tier with a positive chance has at least one active
        // player that fits the pick's positions and is not on the user's roster; checks go from 1
        // star up.
        if (draftPick.Chance1Star > 0f && IsPlayersAvailable(1f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance1AndAHalfStar > 0f && IsPlayersAvailable(1.5f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance2Star > 0f && IsPlayersAvailable(2f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance2AndAHalfStar > 0f && IsPlayersAvailable(2.5f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance3Star > 0f && IsPlayersAvailable(3f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance3AndAHalfStar > 0f && IsPlayersAvailable(3.5f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance4Star > 0f && IsPlayersAvailable(4f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance4AndAHalfStar > 0f && IsPlayersAvailable(4.5f, false, draftPick) == true)
        {
            return true;
        }

        if (draftPick.Chance5Star > 0f && IsPlayersAvailable(5f, false, draftPick) == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when some pack entry is not owned by the user, or is owned but names a non-empty
    /// replacement id the user does not own; false when every entry and its replacement are already
    /// owned, or when the pack has no entries.
    /// </summary>
    public bool IsPlayersAvailableForPack(PlayerPack playerPack)
    {
        UserData userData = AppManager.Instance.StorageManager.UserData;
        for (int i = 0; i < playerPack.Players.Length; i++)
        {
            if (userData.IsPlayerOwned(playerPack.Players[i].PlayerID, false) == true)
            {
                if (string.IsNullOrEmpty(playerPack.Players[i].ReplacementPlayerID) == false &&
                    userData.IsPlayerOwned(playerPack.Players[i].ReplacementPlayerID, false) == false)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Selects the highest star tier with a positive chance and an available player, checking from
    /// 5 stars down, and draws a random player there; with no such tier it falls back to 5. Premium
    /// picks draw batters only until the user has opened a premium-currency pick.
    /// </summary>
    public PlayerData GetHighestRatingPlayerFromDraftPick(DraftPick draftPick, PlayerData playerToTryToExclude)
    {
        bool battersOnly = false;
        if (draftPick.IsPremium == true && AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick == false)
        {
            battersOnly = true;
        }

        float selectedStars = 5f;
        if (draftPick.Chance5Star > 0f && IsPlayersAvailable(5f, false, draftPick) == true)
        {
            selectedStars = 5f;
        }
        else if (draftPick.Chance4AndAHalfStar > 0f && IsPlayersAvailable(4.5f, false, draftPick) == true)
        {
            selectedStars = 4.5f;
        }
        else if (draftPick.Chance4Star > 0f && IsPlayersAvailable(4f, false, draftPick) == true)
        {
            selectedStars = 4f;
        }
        else if (draftPick.Chance3AndAHalfStar > 0f && IsPlayersAvailable(3.5f, false, draftPick) == true)
        {
            selectedStars = 3.5f;
        }
        else if (draftPick.Chance3Star > 0f && IsPlayersAvailable(3f, false, draftPick) == true)
        {
            selectedStars = 3f;
        }
        else if (draftPick.Chance2AndAHalfStar > 0f && IsPlayersAvailable(2.5f, false, draftPick) == true)
        {
            selectedStars = 2.5f;
        }
        else if (draftPick.Chance2Star > 0f && IsPlayersAvailable(2f, false, draftPick) == true)
        {
            selectedStars = 2f;
        }
        else if (draftPick.Chance1AndAHalfStar > 0f && IsPlayersAvailable(1.5f, false, draftPick) == true)
        {
            selectedStars = 1.5f;
        }
        else if (draftPick.Chance1Star > 0f && IsPlayersAvailable(1f, false, draftPick) == true)
        {
            selectedStars = 1f;
        }

        PlayerData playerData = GetRandomPlayerWithGivenStarRating(selectedStars, battersOnly, draftPick);
        // One redraw when the first draw equals playerToTryToExclude; the redraw is random too and
        // can return that same player again.
        if (playerData == playerToTryToExclude)
        {
            playerData = GetRandomPlayerWithGivenStarRating(selectedStars, battersOnly, draftPick);
        }
        return playerData;
    }

    /// <summary>
    /// Mirror of the highest-rating pick: tiers are checked from 1 star up and the fallback is 1
    /// star.
    /// </summary>
    public PlayerData GetLowestRatingPlayerFromDraftPick(DraftPick draftPick, PlayerData playerToTryToExclude)
    {
        bool battersOnly = false;
        if (draftPick.IsPremium == true && AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick == false)
        {
            battersOnly = true;
        }

        float selectedStars = 1f;
        if (draftPick.Chance1Star > 0f && IsPlayersAvailable(1f, false, draftPick) == true)
        {
            selectedStars = 1f;
        }
        else if (draftPick.Chance1AndAHalfStar > 0f && IsPlayersAvailable(1.5f, false, draftPick) == true)
        {
            selectedStars = 1.5f;
        }
        else if (draftPick.Chance2Star > 0f && IsPlayersAvailable(2f, false, draftPick) == true)
        {
            selectedStars = 2f;
        }
        else if (draftPick.Chance2AndAHalfStar > 0f && IsPlayersAvailable(2.5f, false, draftPick) == true)
        {
            selectedStars = 2.5f;
        }
        else if (draftPick.Chance3Star > 0f && IsPlayersAvailable(3f, false, draftPick) == true)
        {
            selectedStars = 3f;
        }
        else if (draftPick.Chance3AndAHalfStar > 0f && IsPlayersAvailable(3.5f, false, draftPick) == true)
        {
            selectedStars = 3.5f;
        }
        else if (draftPick.Chance4Star > 0f && IsPlayersAvailable(4f, false, draftPick) == true)
        {
            selectedStars = 4f;
        }
        else if (draftPick.Chance4AndAHalfStar > 0f && IsPlayersAvailable(4.5f, false, draftPick) == true)
        {
            selectedStars = 4.5f;
        }
        else if (draftPick.Chance5Star > 0f && IsPlayersAvailable(5f, false, draftPick) == true)
        {
            selectedStars = 5f;
        }

        PlayerData playerData = GetRandomPlayerWithGivenStarRating(selectedStars, battersOnly, draftPick);
        if (playerData == playerToTryToExclude)
        {
            playerData = GetRandomPlayerWithGivenStarRating(selectedStars, battersOnly, draftPick);
        }
        return playerData;
    }

    /// <summary>
    /// Draws a player by weighted star tier. Tiers with no eligible unrostered player, under the
    /// batters-only rule when it applies, get weight zero; if all weights are zero the result is
    /// null. The chances act as relative weights and need not add up to one.
    /// </summary>
    public PlayerData GetPlayerFromDraftPick(DraftPick draftPick)
    {
        bool battersOnly = false;
        if (draftPick.IsPremium == true && AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick == false)
        {
            battersOnly = true;
        }

        float[] starLevels = new float[9];
        float[] starPercentages = new float[9];

        starLevels[0] = 5f; starPercentages[0] = draftPick.Chance5Star;
        starLevels[1] = 4.5f; starPercentages[1] = draftPick.Chance4AndAHalfStar;
        starLevels[2] = 4f; starPercentages[2] = draftPick.Chance4Star;
        starLevels[3] = 3.5f; starPercentages[3] = draftPick.Chance3AndAHalfStar;
        starLevels[4] = 3f; starPercentages[4] = draftPick.Chance3Star;
        starLevels[5] = 2.5f; starPercentages[5] = draftPick.Chance2AndAHalfStar;
        starLevels[6] = 2f; starPercentages[6] = draftPick.Chance2Star;
        starLevels[7] = 1.5f; starPercentages[7] = draftPick.Chance1AndAHalfStar;
        starLevels[8] = 1f; starPercentages[8] = draftPick.Chance1Star;

        for (int i = 0; i < 9; i++)
        {
            if (starPercentages[i] > 0f)
            {
                if (IsPlayersAvailable(starLevels[i], battersOnly, draftPick) == false)
                {
                    starPercentages[i] = 0f;
                }
            }
        }

        float totalPercentage = 0f;
        for (int i = 0; i < 9; i++)
        {
            totalPercentage += starPercentages[i];
        }

        if (totalPercentage == 0f)
        {
            return null;
        }

        // Example: weights 0.1 for 5 stars, 0.3 for 4 and 0.6 for 3, others 0, total 1.0; a draw
        // of 0.35 passes the running totals 0.1 and 0.1, then falls below 0.4 at the 4-star entry,
        // so 4 stars is chosen.
        float randomPercentage = UnityEngine.Random.Range(0f, totalPercentage);
        bool found = false;
        totalPercentage = 0f;
        int indexFound = 0;
        for (int i = 0; i < 9; i++)
        {
            totalPercentage += starPercentages[i];
            if (randomPercentage < totalPercentage)
            {
                found = true;
                indexFound = i;
                break;
            }
        }

        float selectedStars;
        // UnityEngine.Random.Range with floats can return the maximum itself, which no running
        // total exceeds; that case lands here and uses 1 star.
        if (found == false)
        {
            selectedStars = 1f; // default
        }
        else
        {
            selectedStars = starLevels[indexFound];
        }

        return GetRandomPlayerWithGivenStarRating(selectedStars, battersOnly, draftPick);
    }
    /// <summary>
    /// Collects active players rated exactly fStars that pass the batters-only rule and the pick's
    /// position mask, then starts at a random candidate and walks forward, wrapping to the start,
    /// until it finds one not on the user's roster or inactive list. Returns null when there are no
    /// candidates or every one is rostered.
    /// </summary>
    private PlayerData GetRandomPlayerWithGivenStarRating(float fStars, bool battersOnly, DraftPick draftPick)
    {
        int size = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;
        int distributedCount;

        List<int> distributedList = new List<int>();
        EPlayerPosition validPositionTypes = draftPick.GetLegalPlayerPositionsForDraftPickType();
        for (int i = 0; i < size; i++)
        {
            if (AppManager.Instance.StorageManager.PlayerDataList.Players[i].Active == true)
            {
                if (AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating == fStars)
                {
                    bool bValid = true;
                    PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.Players[i];
                    // Batters-only rejects non-batters first; after that a mask of None allows any
                    // position, and any other mask must share at least one flag bit with the
                    // player's position.
                    if (battersOnly == true && pd.IsBatter() == false)
                    {
                        bValid = false;
                    }
                    else if (validPositionTypes != EPlayerPosition.None && ((pd.PlayerPosition & validPositionTypes) == EPlayerPosition.None))
                    {
                        bValid = false;
                    }
                    
                    if (bValid == true)
                    {
                        distributedList.Add(i);
                    }
                }
            }
        }

        distributedCount = distributedList.Count;
        if (distributedCount == 0)
        {
            return null;
        }

        System.Random distribution = new System.Random();
        int initialDistribution = distribution.Next(0, distributedCount);

        bool found = false;
        bool failed = false;
        int localDistribution = initialDistribution;
        // Example: five candidates with a start at index 3; if 3 and 4 are rostered the walk wraps
        // to 0 and returns it when free. Coming back round to 3 means every candidate was checked,
        // so the loop ends with failed set.
        while (found == false)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.Players[distributedList[localDistribution]];
            if (IsPlayerAlreadyOnThisUsersRoster(pd.ID) == false)
            {
                found = true;
            }

            if (found == false)
            {
                ++localDistribution;
                if (localDistribution >= distributedCount)
                {
                    localDistribution = 0;
                }

                if (localDistribution == initialDistribution)
                {
                    failed = true;
                    found = true; // have to break or loop will iterate forever
                }
            }
        }

        if (failed == true)
        {
            return null;
        }
        else
        {
            return AppManager.Instance.StorageManager.PlayerDataList.Players[distributedList[localDistribution]];
        }
    }

    /// <summary>
    /// Uses the same candidate filter as the random draw but returns true at the first candidate
    /// not on the user's roster or inactive list, so true here means a draw with the same arguments
    /// finds someone.
    /// </summary>
    private bool IsPlayersAvailable(float fStars, bool battersOnly, DraftPick draftPick)
    {
        int size = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;

        EPlayerPosition validPositionTypes = draftPick.GetLegalPlayerPositionsForDraftPickType();
        for (int i = 0; i < size; i++)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.Players[i];
            if (pd.Active == true)
            {
                if (pd.OverallRating == fStars)
                {
                    bool bValid = true;
                    if (battersOnly == true && pd.IsBatter() == false)
                    {
                        bValid = false;
                    }
                    else if (validPositionTypes != EPlayerPosition.None && ((pd.PlayerPosition & validPositionTypes) == EPlayerPosition.None))
                    {
                        bValid = false;
                    }

                    if (bValid == true)
                    {
                        if (IsPlayerAlreadyOnThisUsersRoster(pd.ID) == false)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks every roster slot value from Catcher up to, but not including, Inactive, then the
    /// inactive player id list when it exists; ids are compared as strings by value.
    /// </summary>
    private bool IsPlayerAlreadyOnThisUsersRoster(string playerID)
    {
        ERosterPositionType positionType;
        for (positionType = ERosterPositionType.Catcher; positionType < ERosterPositionType.Inactive; positionType++)
        {

            if (playerID == AppManager.Instance.StorageManager.UserData.RosterData.GetID(positionType))
            {
                return true;
            }
        }

        if (AppManager.Instance.StorageManager.UserData.InactivePlayers != null)
        {
            foreach (string id in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
            {
                if (playerID == id)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /**************************************
     *                                    *
     *              TRADING               *
     *                                    *
     **************************************/
    public bool DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(List<string> lPlayersToTradeAway, string playerToTradeForID, bool bAllowTradingAwayPlayersOfSameOrHigherValue, float fStarValueToUseInsteadOfPlayerToTradeFor)
    {
        // Decides whether the listed players are worth a target of a given star value. Targets
        // above 3.5 stars by rating, or above 4.5 by override, are refused outright. Players are
        // counted per half-star tier, lower tiers are converted upward through the configured
        // exchange rates with integer division, and the check passes when the tier just below the
        // target plus the carried value reaches the rate for one more step.
        bool bRetVal = false;

        // STEP 1: Determine how many players are needed to trade for this guy.
        float fStarValueOfPlayerToTradeFor;
        // With an override the target id is never read, which lets draft-pick trades pass null or
        // a placeholder id.
        if (fStarValueToUseInsteadOfPlayerToTradeFor != NO_STAR_OVERRIDE_VALUE)
        {
            fStarValueOfPlayerToTradeFor = fStarValueToUseInsteadOfPlayerToTradeFor;
            if (fStarValueToUseInsteadOfPlayerToTradeFor > 4.5f)
            {
                return false;
            }
        }
        else
        {
            // Without an override the id must resolve to a player; a 4-star target is refused
            // here, while the same value given as an override passes this step.
            fStarValueOfPlayerToTradeFor = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerToTradeForID).OverallRating;
            if (fStarValueOfPlayerToTradeFor > 3.5f)
            {
                return false;
            }
        }

        // Tier index is stars times 2 minus 1, the tier just below the target: a 2.5-star target
        // gives 4, the 2-star tier.
        int nStarIndexOfPlayerToTradeFor = ((int)(fStarValueOfPlayerToTradeFor * 2)) - 1;

        // conversionRate[k] is how many players of k/2 stars make one player of the next half
        // star, so index 2 is 1 star to 1.5 and index 8 is 4 to 4.5; indexes 0 and 1 carry no
        // rate.
        int[] conversionRate = new int[9];
        conversionRate[0] = 0;
        conversionRate[1] = 0;
        conversionRate[2] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf1StarNeededToGetA1AndAHalfStar;
        conversionRate[3] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf1AndAHalfStarsNeededToGetA2Star;
        conversionRate[4] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf2StarsNeededToGetA2AndAHalfStar;
        conversionRate[5] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf2AndAHalfStarsNeededToGetA3Star;
        conversionRate[6] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf3StarsNeededToGetA3AndAHalfStar;
        conversionRate[7] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf3AndAHalfStarsNeededToGetA4Star;
        conversionRate[8] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf4StarsNeededToGetA4AndAHalfStar;

        // STEP 2: Determine the star distribution of the passed in list of players.
        int i;
        int iWorking;
        int[] playerDistribution = new int[9];
        playerDistribution[0] = 0;
        playerDistribution[1] = 0;
        playerDistribution[2] = 0;
        playerDistribution[3] = 0;
        playerDistribution[4] = 0;
        playerDistribution[5] = 0;
        playerDistribution[6] = 0;
        playerDistribution[7] = 0;
        playerDistribution[8] = 0;
        if (lPlayersToTradeAway != null)
        {
            foreach (string id in lPlayersToTradeAway)
            {
                // A player's tier is rating times 2 (1 star at 2, 3.5 at 7), capped at 8 so 4.5
                // and 5 share the top slot. Players at or above the target's rating are left out
                // unless the same-or-higher flag is set.
                iWorking = (int)(AppManager.Instance.StorageManager.PlayerDataList.getByID(id).OverallRating * 2.0f);
                if (iWorking <= nStarIndexOfPlayerToTradeFor || bAllowTradingAwayPlayersOfSameOrHigherValue == true)
                {
                    if (iWorking > 8)
                    {
                        iWorking = 8;
                    }
                    playerDistribution[iWorking]++;
                }
            }
        }

        // When allowed, every player at or above the target's rating is folded into the tier just
        // below it, so each counts as exactly one step-up unit.
        if (bAllowTradingAwayPlayersOfSameOrHigherValue == true)
        {
            for (i = nStarIndexOfPlayerToTradeFor + 1; i < 9; i++)
            {
                playerDistribution[nStarIndexOfPlayerToTradeFor] += playerDistribution[i];
            }
        }

        // STEP 3: Determine the value of the passed in list and see if it's enough to trade for the player we want.
        int iExtraPowerWorking = 0;
        // Example with rates 3 at index 2, 3 at index 3 and 2 at index 4, target 2.5 stars (index
        // 4): four 1-star and two 1.5-star players give (4+0)/3 = 1, then (2+1)/3 = 1; with no
        // 2-star player 0+1 is below 2 and fails, with one it is 1+1 = 2 and passes. Remainders
        // are dropped at each step.
        for (i = 2; i < nStarIndexOfPlayerToTradeFor; i++)
        {
            iExtraPowerWorking = playerDistribution[i] + iExtraPowerWorking;
            iExtraPowerWorking /= conversionRate[i];
        }

        // For targets of 1.5 stars and up i now equals the target index; when the loop never ran,
        // i is still 2.
        if (playerDistribution[nStarIndexOfPlayerToTradeFor] + iExtraPowerWorking >= conversionRate[i])
        {
            bRetVal = true;
        }

        return bRetVal;
    }

    /// <summary>
    /// Returns the current free-agent ids the user's inactive players could be traded for, allowing
    /// higher-rated players in the trade; returns null when the user has no InactivePlayers.
    /// Calling it may build and save a new free-agent list through GetFreeAgentIds.
    /// </summary>
    public List<string> GetTradeListIds()
    {
        List<string> resultList = null;

        if (AppManager.Instance.StorageManager.UserData.InactivePlayers != null)
        {
            // Initial list
            List<string> lLowPowerFreeAgentIds = GetFreeAgentIds();
            if (lLowPowerFreeAgentIds != null)
            {
                resultList = new List<string>();
                resultList.AddRange(lLowPowerFreeAgentIds);
            }

            if (resultList != null)
            {
                int count = resultList.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    // Each candidate is checked against all inactive players with no override, so
                    // it is valued by its own rating and only candidates rated 3.5 or less can
                    // remain.
                    if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds, resultList[i], true, this.NO_STAR_OVERRIDE_VALUE) == false)
                    {
                        resultList.RemoveAt(i);
                    }
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Builds the set of inactive players to hand over for a target. If the target is affordable
    /// without higher-rated players, the start set is every inactive player rated below the target;
    /// otherwise, if it is affordable with them, the start set is all inactive players; otherwise
    /// the result is null. Then, tier by tier from 5 stars down to 1, a player is dropped whenever
    /// the rest still afford the target, so higher-rated players go first and no single player left
    /// in the set can be removed.
    /// </summary>
    private List<string> GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(string playerToTradeForID, float fOverrideStarValue)
    {
        List<string> originalList = new List<string>();
        // resultList and originalList are one list, so removals through one show through the other
        // and the index reads below always see the current contents.
        List<string> resultList = originalList;
        bool bDowngrade = false;

        // InactivePlayers.PlayerIds is read directly, so InactivePlayers must be set before this
        // is called. AddRange below copies these ids, so trimming never changes the stored list.
        List<string> listOfPlayersInMyRoster = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
        List<string> cloneListOfPlayersInMyRoster;

        int count;
        int iRealPosition;
        float fStarValueOfPlayerToTradeFor = this.NO_STAR_OVERRIDE_VALUE;
        if (fOverrideStarValue != this.NO_STAR_OVERRIDE_VALUE)
        {
            fStarValueOfPlayerToTradeFor = fOverrideStarValue;
        }

        if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(listOfPlayersInMyRoster, playerToTradeForID, false, fStarValueOfPlayerToTradeFor) == true)
        {
            // Upgrade
            resultList.AddRange(listOfPlayersInMyRoster);
            count = resultList.Count;

            // This uses the override star value when one is set, since a draft-pick trade passes
            // the "-1" id. Otherwise it reads the target's rating.
            float fLowestStarValueAllowed = (fStarValueOfPlayerToTradeFor != this.NO_STAR_OVERRIDE_VALUE) ? fStarValueOfPlayerToTradeFor : AppManager.Instance.StorageManager.PlayerDataList.getByID(playerToTradeForID).OverallRating;
            for (iRealPosition = count - 1; iRealPosition >= 0; iRealPosition--)
            {
                // Players rated at or above the target cannot count without the higher-value
                // allowance, so they are removed from the upgrade start set.
                if (AppManager.Instance.StorageManager.PlayerDataList.getByID(originalList[iRealPosition]).OverallRating >= fLowestStarValueAllowed)
                {
                    resultList.RemoveAt(iRealPosition);
                }
            }
        }
        else if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(listOfPlayersInMyRoster, playerToTradeForID, true, fStarValueOfPlayerToTradeFor) == true)
        {
            // Downgrade
            resultList.AddRange(listOfPlayersInMyRoster);
            // Downgrade mode keeps the higher-value allowance on for every trimming check below.
            bDowngrade = true;
        }
        else
        {
                return null;
        }

        // The loop values 5, 4.5, down to 1 are exact in float; only players rated exactly one of
        // them are tried for dropping.
        for (float iWorking = 5.0f; iWorking >= 1.0f; iWorking -= .5f)
        {
            count = resultList.Count;
            for (iRealPosition = count - 1; iRealPosition >= 0; iRealPosition--)
            {
                if (AppManager.Instance.StorageManager.PlayerDataList.getByID(originalList[iRealPosition]).OverallRating == iWorking)
                {
                    // Each trial removes one player from a copy of the current list, leaving the
                    // real list intact unless the check passes. Walking backward keeps lower
                    // indexes valid after a removal.
                    cloneListOfPlayersInMyRoster = new List<string>();
                    cloneListOfPlayersInMyRoster.AddRange(originalList);
                    cloneListOfPlayersInMyRoster.RemoveAt(iRealPosition);

                    if ((DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(cloneListOfPlayersInMyRoster, playerToTradeForID, bDowngrade, fStarValueOfPlayerToTradeFor) == true))
                    {
                        resultList.RemoveAt(iRealPosition);
                    }
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// A draft pick can be bought by trade when it has an available player, trading is enabled for
    /// it, its equivalent star value is between 1.5 and 5, and the inactive players cover that
    /// value with higher-rated players allowed. Overrides above 4.5 are refused inside the value
    /// check, so only values up to 4.5 can pass.
    /// </summary>
    public bool CanUserTradeForDraftPicks(DraftPick draftPick)
    {
        if (IsPlayersAvailableForDraftPick(draftPick) == false)
        {
            return false;
        }

        bool bCanTrade = false;
        if (draftPick.TradeForPickAllowed == true)
        {
            float fMaxPower = draftPick.TradeForPickEquivalentPlayerStarValue;
            bool bDownGradesAllowed = true;
            if (fMaxPower >= 1.5f && fMaxPower <= 5f && AppManager.Instance.StorageManager.UserData.InactivePlayers != null)
            {
                List<string> listOfPlayersInMyRoster = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
                bCanTrade = this.DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(listOfPlayersInMyRoster, null, bDownGradesAllowed, fMaxPower);
            }
        }

        return bCanTrade;
    }

    /// <summary>
    /// Trade set for a real player id, valued by that player's own rating.
    /// </summary>
    public List<string> GetListOfWhoImTradingForAGivenPlayer(string playerToTradeForID)
    {
        return this.GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(playerToTradeForID, NO_STAR_OVERRIDE_VALUE);
    }

    /// <summary>
    /// Trade set for a draft pick, valued by its equivalent star value and paired with the
    /// placeholder id.
    /// </summary>
    public List<string> GetListOfWhoImTradingForADraftPick(DraftPick dp)
    {
        float fMaxPower = dp.TradeForPickEquivalentPlayerStarValue;

       return GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(NOT_A_REAL_PLAYER_ID, fMaxPower);
    }

    /// <summary>
    /// A star value is legal only when the first FreeAgentCost entry whose Stars equals it exactly
    /// has a positive soft or hard currency price; the search stops at that first entry, and a
    /// value with no entry is not legal.
    /// </summary>
    private bool IsThisALegalStarValueForAFreeAgent(float fVal)
    {
        bool bRetVal = false;
        foreach (FreeAgentCost fc in AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items)
        {
            if (fc.Stars == fVal)
            {
                if (fc.SoftCurrencyPrice > 0 || fc.HardCurrencyPrice > 0)
                {
                    bRetVal = true;
                }
                break;
            }
        }

        return bRetVal;
    } 
}
