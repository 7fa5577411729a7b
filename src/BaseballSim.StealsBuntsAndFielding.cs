/*
 * Decides when the user is offered a steal, pinch-runner or bunt choice, and simulates the
 * computer side's own steal and bunt decisions. Each decision reads the count, outs, inning,
 * occupied bases, the batting team's score margin, player ratings and the team gameplan's
 * frequency settings. A steal attempt is resolved into hitResult, and the timing helpers then turn
 * hitResult and the runner's speed into a signed gap between throw and runner;
 * DetermineIfRunnerStealsSafely therefore has to run before
 * GetDeltaTimeForStealingThrowToArriveVsRunner. The fielding helpers choose the defensive
 * alignment, search the swing for a bat-ball contact, and cache each fielder's angle, distance and
 * start point so that the nearest-fielder and travel-time estimates can read them.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    #region Decisions to be made by this simulator
    /// <summary>
    /// Returns true only when there are fewer than 2 balls, strikes are below
    /// BallPitch.TWO_STRIKES, the batting team's margin is inside a window, and either first is
    /// occupied with second empty or second is occupied with third empty. The batting team's
    /// ConsiderStealing frequency sets every threshold, and any frequency other than Rare, Lots or
    /// Extreme keeps the defaults. IsThisAPossibleBalkSituation and
    /// GetShouldFirstBasemanPlayOnTheBaseToHoldARunner both call this method, so changing it also
    /// changes balk chances and whether the first baseman holds the runner.
    /// </summary>
    public bool ShouldUserGetChoiceForSteal()
    {
        bool bShouldUserGetChoiceForSteal = false;


        // Outside this count gate every other condition is skipped and the method returns false.
        if (AppManager.Instance.ActiveGame.Scoreboard.Balls < 2 && AppManager.Instance.ActiveGame.Scoreboard.Strikes < BallPitch.TWO_STRIKES)
        {
            int iRunScoreMargin;
            PlayerData currentRunner;
            int iDecisionMakingRating;

            int iNextBatterSlot;
            Gameplan.EFrequency eConsiderStealingFrequency;

            // Margin is taken from the batting side's view, so it is positive when the batting
            // team leads. In the top half the visiting team bats.
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                iNextBatterSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;  
                eConsiderStealingFrequency = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.ConsiderStealing;
            }
            else
            {
                iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                iNextBatterSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot; 
                eConsiderStealingFrequency = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.ConsiderStealing;
            }

            // Defaults: the margin window is ±4, a fast runner on first needs speed 7, a middling
            // runner on first needs 4, and a runner on second needs 8.
            int iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude = 4;
            int iGoodBaseStealingRunnerRequiredMinimumSpeedForSteal = 7;

            int iOkayBaseStealingRunnerRequiredMinimumSpeedForSteal = 4;
            int iGoodRunnerOnSecondRequiredMinimumSpeedForSteal = 8;

            // Rare narrows the window and raises every speed bar, while Lots and Extreme widen the
            // window and lower the bars. Under Extreme, for example, a runner on first rated 4
            // clears the fast-runner bar outright.
            if (eConsiderStealingFrequency == Gameplan.EFrequency.Rare)
            {
                iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude = 2;
                iGoodBaseStealingRunnerRequiredMinimumSpeedForSteal = 9;

                iOkayBaseStealingRunnerRequiredMinimumSpeedForSteal = 6;
                iGoodRunnerOnSecondRequiredMinimumSpeedForSteal = 11;
            }
            else if (eConsiderStealingFrequency == Gameplan.EFrequency.Lots)
            {
                iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude = 5;
                iGoodBaseStealingRunnerRequiredMinimumSpeedForSteal = 6;

                iOkayBaseStealingRunnerRequiredMinimumSpeedForSteal = 3;
                iGoodRunnerOnSecondRequiredMinimumSpeedForSteal = 7;
            }
            else if (eConsiderStealingFrequency == Gameplan.EFrequency.Extreme)
            {
                iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude = 6;
                iGoodBaseStealingRunnerRequiredMinimumSpeedForSteal = 4;

                iOkayBaseStealingRunnerRequiredMinimumSpeedForSteal = 2;
                iGoodRunnerOnSecondRequiredMinimumSpeedForSteal = 5;
            }

            // The window is inclusive on both ends, so with the default of 4 the margin can run
            // from -4 through 4.
            if (iRunScoreMargin <= iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude && iRunScoreMargin >= -iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude)
            {
                // A runner on third is allowed in this branch, but only the fast-runner path below
                // ignores it.
                if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
                {
                    currentRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
                    iDecisionMakingRating = currentRunner.SpeedRating;

                    // A fast runner qualifies from the margin window alone, whatever the inning,
                    // outs or runner on third.
                    if (iDecisionMakingRating >= iGoodBaseStealingRunnerRequiredMinimumSpeedForSteal)
                    {
                        bShouldUserGetChoiceForSteal = true;
                    }
                    else
                    {
                        // The middling-runner path uses a window one narrower and not symmetric.
                        // With the default of 4 the margin must satisfy -3 <= margin < 3, so -3
                        // through 2. Third base must also be empty.
                        if (iDecisionMakingRating >= iOkayBaseStealingRunnerRequiredMinimumSpeedForSteal && iRunScoreMargin < (iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude - 1)
                            && iRunScoreMargin >= -(iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude - 1) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                        {
                            // From the seventh inning on, passing the checks above is enough.
                            // Earlier, the batting team's NextBatterSlot must be 6 or more, or
                            // there must be two outs.
                            if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 7)
                            {
                                bShouldUserGetChoiceForSteal = true;
                            }
                            else if (iNextBatterSlot >= 6 || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
                            {
                                bShouldUserGetChoiceForSteal = true;
                            }
                        }
                    }
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                {
                    // The runner on second is looked up by the ID stored on the scoreboard.
                    currentRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                    iDecisionMakingRating = currentRunner.SpeedRating;

                    // With default settings, a runner on second rated 8 with the margin at 0, the
                    // inning at 4 and one out qualifies. The same runner fails in the first
                    // inning, from the seventh on, or with two outs. First base must be empty, so
                    // this applies only to a lone runner on second.
                    if (iDecisionMakingRating >= iGoodRunnerOnSecondRequiredMinimumSpeedForSteal && iRunScoreMargin < (iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude - 1)
                        && iRunScoreMargin >= -(iGoodBaseStealingRunnerNeededRunDifferentialMaxMagnitude - 1) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST)
                        && AppManager.Instance.ActiveGame.Scoreboard.Inning > 1 && AppManager.Instance.ActiveGame.Scoreboard.Inning < 7
                        && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                    {
                        bShouldUserGetChoiceForSteal = true;
                    }
                }
            }
        
        }


        return bShouldUserGetChoiceForSteal;
    }

    /// <summary>
    /// Offers a pinch runner only at a 0-0 count after the seventh inning (Inning &gt; 7), when the
    /// batting team is tied or trailing by one or two runs and exactly one runner is on either
    /// first or second. The bench is checked in the order Sub1, Sub2, Sub3, and the first sub that
    /// IsSubPossiblyAPinchRunnerForCurrentRunner accepts for the runner's speed makes the result
    /// true.
    /// </summary>
    public bool ShouldUserGetChoiceForPinchRunner()
    {
        bool bShouldUserGetChoiceForPinchRunner = false;

        if (AppManager.Instance.ActiveGame.Scoreboard.Balls == BallPitch.ZERO_BALLS && AppManager.Instance.ActiveGame.Scoreboard.Strikes == BallPitch.ZERO_STRIKES 
            && AppManager.Instance.ActiveGame.Scoreboard.Inning > 7)
        {
            int iRunScoreMargin;
            PlayerData runner;
            int iRunnerSpeedRating;
            TeamData team;

            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }

            // Inclusive range from 0 down to -2: tied, or behind by one or two.
            if (iRunScoreMargin <= 0 && iRunScoreMargin >= -2)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                {
                    runner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
                }
                else if (!AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                {
                    runner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                }
                else
                {
                    // Empty bases, a runner on third, or more than one runner all end the check
                    // here.
                    return false;
                }

                    iRunnerSpeedRating = runner.SpeedRating;
                    // Later subs are checked only when the earlier ones fail, so one accepted sub
                    // is enough.
                    string strSubID = team.RosterData.Sub1;
                    if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, team, iRunnerSpeedRating))
                    {
                        bShouldUserGetChoiceForPinchRunner = true;
                    }
                    else
                    {
                        strSubID = team.RosterData.Sub2;
                        if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, team, iRunnerSpeedRating))
                        {
                            bShouldUserGetChoiceForPinchRunner = true;
                        }
                        else 
                        {
                            strSubID = team.RosterData.Sub3;
                            if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, team, iRunnerSpeedRating))
                            {
                                bShouldUserGetChoiceForPinchRunner = true;
                            }
                        }
                    }
            }
        }

        return bShouldUserGetChoiceForPinchRunner;
    }

    /// <summary>
    /// Simulates whether the computer side tries a steal. This applies only with a runner on first
    /// and second empty; otherwise the method returns false without drawing a random number.
    /// </summary>
    public bool SimulateDecisionForStealChoice(PlayerData playerDataBatter)
    {
        bool bWillStealChoiceBeMade = false;

        if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
        {
            PlayerData currentRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
            int iSpeedRating = currentRunner.SpeedRating;

            float fChanceOfStealChoice = 0.0f;
            // Speed above 7 gives 0.85 and exactly 7 gives 0.65. Below 7, a chance exists only for
            // speed 4 through 6 with two outs and a batter who passes the contact test below.
            if (iSpeedRating > 7)
            {
                fChanceOfStealChoice = 0.85f;
            }
            else if (iSpeedRating == 7)
            {
                fChanceOfStealChoice = 0.65f;
            }
            else
            {
                if (iSpeedRating > 3 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
                {
                    int iPower = playerDataBatter.PowerRating;
                    int iHitting = playerDataBatter.HittingRating;
                    // The batter test needs hitting above 3, power below 4 and hitting minus power
                    // above 2. For example, hitting 6 and power 2 give a difference of 4, so the
                    // chance is 0.75.
                    int iBuntRating = iHitting - iPower;

                    if (iHitting > 3 && iPower < 4 && iBuntRating > 2)
                    { 
                        fChanceOfStealChoice = 0.75f;
                    }
                }                       
            }           

            // The draw must be strictly below the chance, so a chance of 0 never produces a steal.
            if (UnityEngine.Random.Range(0.0f, 1.0f) < fChanceOfStealChoice)
            {
                bWillStealChoiceBeMade = true;
            }
        }

        return bWillStealChoiceBeMade;
    }

    /// <summary>
    /// Simulates whether the computer batter bunts. Every gate below must pass: fewer than
    /// BallPitch.TWO_OUTS outs, the current infield alignment in fieldingManager.defenseTypeInfield
    /// not InfieldIn, an inning after the fifth, and a batting margin of -1, 0 or 1. The batter's
    /// bunt rating comes from GetBuntRatingFromPowerAndSpeed.
    /// </summary>
    public bool SimulateDecisionForBuntChoice(PlayerData playerDataBatter)
    {
        bool bWillBuntChoiceBeMade = false;

        if (AppManager.Instance.ActiveGame.Scoreboard.Outs < BallPitch.TWO_OUTS && fieldingManager.defenseTypeInfield != FieldingManager.DefenseType.InfieldIn
            && AppManager.Instance.ActiveGame.Scoreboard.Inning > 5)
        {
            int iRunDiff;

            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                iRunDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
            }
            else
            {
                iRunDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
            }

            if (iRunDiff < 2 && iRunDiff > -2)
            {
                int iPower = playerDataBatter.PowerRating;
                int iSpeed = playerDataBatter.SpeedRating;
                int iHitting = playerDataBatter.HittingRating;
                int iBuntRating = GetBuntRatingFromPowerAndSpeed(iPower, iSpeed);

                // The batter must hit below 6, and his bunt rating must be above 2 and also above
                // his hitting rating. That makes the gap computed next at least 1.
                if (iHitting < 6 && iBuntRating > 2 && iBuntRating > iHitting)
                {
                    float fBuntPercent = 0.0f;
                    // Worked case: bunt rating 7 and hitting 4 give a gap of 3. Tied, with a
                    // runner on third and one out, that yields 0.90.
                    int iBuntRatingVsHitting = iBuntRating - iHitting;

                    // The chance is the gap times a per-point factor: 0.30 with one out, or 0.15
                    // otherwise. For example, a gap of 3 with no outs gives 0.45. A result of 1 or
                    // more means the batter always bunts.
                    if ((iRunDiff == 0 || iRunDiff == -1) && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                    {
                        // This branch covers tied or trailing by one with third occupied, whatever
                        // is on first and second.
                        if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
                        {
                            fBuntPercent = iBuntRatingVsHitting * 0.30f;
                        }
                        else
                        {
                            fBuntPercent = iBuntRatingVsHitting * 0.15f;
                        }
                    }
                    else if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
                    {
                        // Reached only when the batting team leads by one with third occupied.
                        // With second empty the usual factor applies. With second also occupied,
                        // the batter must hit below 4 or have a gap above 2.
                        if (!AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
                        {
                            if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
                            {
                                fBuntPercent = iBuntRatingVsHitting * 0.30f;
                            }
                            else
                            {
                                fBuntPercent = iBuntRatingVsHitting * 0.15f;
                            }
                        }
                        else if (iHitting < 4 || iBuntRatingVsHitting > 2)
                        {
                            if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
                            {
                                fBuntPercent = iBuntRatingVsHitting * 0.30f;
                            }
                            else
                            {
                                fBuntPercent = iBuntRatingVsHitting * 0.15f;
                            }
                        }
                    }
                    else if (!AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD) && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
                    {
                        // With second occupied and third empty, only the no-out case gets a
                        // chance. With one out the chance stays 0.
                        if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0)
                        {
                        fBuntPercent = iBuntRatingVsHitting * 0.15f; //would be a good time to bunt if there's a man on
                        }
                    }
                    else if (iRunDiff == 0 || iRunDiff == -1)
                    {
                        // This branch covers a lone runner on first, no outs, a gap above 2, and a
                        // tie or one-run deficit. Any situation not matched by the branches, such
                        // as bases empty, leaves the chance at 0, so no bunt follows.
                        if (!AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND)
                            && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0
                            && iBuntRatingVsHitting > 2)
                        {
                            fBuntPercent = iBuntRatingVsHitting * 0.15f; //would be a good time to bunt if there's a man on
                        }
                    }

                    // A chance of 1 or more always passes, and a chance of 0 never does.
                    float fBuntChance = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (fBuntChance < fBuntPercent)
                    {
                        bWillBuntChoiceBeMade = true;
                    }
                }
            }
        }

        return bWillBuntChoiceBeMade;
    }

    /// <summary>
    /// Resolves a steal attempt into hitResult as SafeOnSteal or OutOnSteal. With a runner on first
    /// and second empty, that runner steals second. In every other case the runner on second is
    /// taken to steal third. The runner's ID is stored in strIDMostRecentBaseStealer whatever the
    /// outcome.
    /// </summary>
    public void DetermineIfRunnerStealsSafely()
    {
        float fSafeChance;
        PlayerData playerDataRunner;
        int iRunnerSpeedRating;
        int iBaseToStealTo;
        if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
            iBaseToStealTo = BaseTypes.SECOND;
        }
        else
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
            iBaseToStealTo = BaseTypes.THIRD;
        }

        strIDMostRecentBaseStealer = playerDataRunner.ID;
        iRunnerSpeedRating = playerDataRunner.SpeedRating;

        if (iBaseToStealTo == BaseTypes.SECOND)
        {
            // Chance of a steal of second being safe falls by 0.08 for each speed point below 9,
            // starting from 0.90. A runner rated 9 gets 0.90, and one rated 4 gets 0.50.
            fSafeChance = 0.90f - 0.08f * (9 - iRunnerSpeedRating);
        }
        else
        {
            // Steals of third start lower. A runner rated 9 gets 0.55 and one rated 5 gets 0.25.
            // Speeds above 9 push either formula up: 10 gives 0.98 for second and 0.625 for third.
            fSafeChance = 0.55f - 0.075f * (9 - iRunnerSpeedRating);
        }

        TeamData teamFielding;
        TeamData teamBaseRunning;

        // The fielding team supplies the catcher-arm upgrade and the batting team supplies the
        // base-coach upgrade.
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            teamFielding = AppManager.Instance.ActiveGame.HomeTeam;
            teamBaseRunning = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            teamFielding = AppManager.Instance.ActiveGame.VisitingTeam;
            teamBaseRunning = AppManager.Instance.ActiveGame.HomeTeam;
        }


        int iCatcherUpgradePoints = teamFielding.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.CatcherArm);
        int iBaseCoachPoints = teamBaseRunning.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);

        // Each catcher-arm level removes a tenth of the current chance, but never more than 0.04
        // per level. For example, 0.90 gives 0.09, which is capped to 0.04, so two levels leave
        // 0.82. A chance of 0.25 loses only 0.025 per level.
        float fDeltaChanceForCatcherUpgrade = fSafeChance / 10.0f;
        if (0.04f < fDeltaChanceForCatcherUpgrade)
        {
            fDeltaChanceForCatcherUpgrade = 0.04f;
        }
        fSafeChance = fSafeChance - ((fDeltaChanceForCatcherUpgrade) * iCatcherUpgradePoints);


        // The coach bonus is a tenth of the remaining failure chance, capped per level by
        // INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT. It is computed after the
        // catcher penalty, so catcher levels enlarge the coach's gain. From 0.82 the remainder is
        // 0.18, so below the cap each level adds 0.018.
        float fRemainingSafeChance = 1.0f - fSafeChance;

        float fDeltaChanceForBaserunnerUpgrade = fRemainingSafeChance / 10.0f;
        if (BaseballSim.INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT < fDeltaChanceForBaserunnerUpgrade)
        {
            fDeltaChanceForBaserunnerUpgrade = BaseballSim.INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT;
        }
        fSafeChance = fSafeChance + ((fDeltaChanceForBaserunnerUpgrade) * iBaseCoachPoints);

        float fRandom = UnityEngine.Random.Range(0.0f, 1.0f);

        // If the chance ends at or below 0 the steal is always out. If it ends above 1 the steal
        // is always safe.
        if (fRandom < fSafeChance)
        {
            hitResult = BaseballSim.EHitResult.SafeOnSteal;
        }
        else
        {
            hitResult = BaseballSim.EHitResult.OutOnSteal;
        }
    }

    /// <summary>
    /// Returns a signed timing gap for the steal animation, read from the hitResult that
    /// DetermineIfRunnerStealsSafely set. It picks the runner the same way and overwrites
    /// strIDMostRecentBaseStealer. The first random draw chooses between the close-play and
    /// not-close ranges, and the second picks a value inside the chosen range.
    /// </summary>
    public float GetDeltaTimeForStealingThrowToArriveVsRunner()
    {
        float fChanceOfCloseCall;

        PlayerData playerDataRunner;
        int iRunnerSpeedRating;
        int iBaseToStealTo;

        if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
            iBaseToStealTo = BaseTypes.SECOND;
        }
        else
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
            iBaseToStealTo = BaseTypes.THIRD;
        }

        strIDMostRecentBaseStealer = playerDataRunner.ID;
        iRunnerSpeedRating = playerDataRunner.SpeedRating;

        float fRandom = UnityEngine.Random.Range(0.0f, 1.0f);

        if (hitResult == BaseballSim.EHitResult.SafeOnSteal)
        {
            // Faster runners who are safe get fewer close calls, because the chance shrinks by
            // 0.10 per speed point. When they are out, the
            // close-call chance grows with speed instead.
            fChanceOfCloseCall = 1.0f - 0.10f * iRunnerSpeedRating;
        }
        else
        {
            // A runner rated 8 who is out has a 0.8 chance of a close play, while the same runner
            // when safe has 0.2. A safe runner rated 10 gets 0 and therefore never a close play.
            fChanceOfCloseCall = 0.10f * iRunnerSpeedRating;
        }

        float fMinTimeDelta;
        float fMaxTimeDelta;
        if (fRandom < fChanceOfCloseCall)
        {
            fMinTimeDelta = BaseballSim.MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE;
            fMaxTimeDelta = BaseballSim.MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE;
        }
        else
        {
            fMinTimeDelta = BaseballSim.MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
            fMaxTimeDelta = BaseballSim.MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
        }

        float fTimeDelta = UnityEngine.Random.Range(fMinTimeDelta, fMaxTimeDelta);

        // The sign carries the outcome: OutOnSteal and OutOnPickoff give a negative gap, and every
        // other hitResult keeps it positive.
        if (hitResult == BaseballSim.EHitResult.OutOnSteal || hitResult == BaseballSim.EHitResult.OutOnPickoff)
        {
            fTimeDelta = -fTimeDelta;
        }

        return fTimeDelta;
    }

    /// <summary>
    /// Same timing scheme for a runner taking an extra base. The runner on third is used if there
    /// is one, heading home; otherwise the runner on second is used. Only SafeGoingForExtraBase
    /// takes the safe close-call formula. Any other hitResult uses the out formula, but only
    /// OutGoingForExtraBase turns the gap negative.
    /// </summary>
    public float GetDeltaTimeForExtraBaseThrowToArriveVsRunner()
    {
        float fChanceOfCloseCall;

        PlayerData playerDataRunner;
        int iRunnerSpeedRating;
        int iBaseToStealTo;

        if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
            iBaseToStealTo = BaseTypes.FOURTH;
        }
        else
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
            iBaseToStealTo = BaseTypes.THIRD;
        }

        strIDMostRecentBaseStealer = playerDataRunner.ID;
        iRunnerSpeedRating = playerDataRunner.SpeedRating;

        float fRandom = UnityEngine.Random.Range(0.0f, 1.0f);

        if (hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase)
        {
            fChanceOfCloseCall = 1.0f - 0.10f * iRunnerSpeedRating;
        }
        else
        {
            fChanceOfCloseCall = 0.10f * iRunnerSpeedRating;
        }

        float fMinTimeDelta;
        float fMaxTimeDelta;
        if (fRandom < fChanceOfCloseCall)
        {
            fMinTimeDelta = BaseballSim.MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE;
            fMaxTimeDelta = BaseballSim.MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE;
        }
        else
        {
            fMinTimeDelta = BaseballSim.MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
            fMaxTimeDelta = BaseballSim.MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
        }

        float fTimeDelta = UnityEngine.Random.Range(fMinTimeDelta, fMaxTimeDelta);

        if (hitResult == BaseballSim.EHitResult.OutGoingForExtraBase)
        {
            fTimeDelta = -fTimeDelta;
        }

        return fTimeDelta;
    }

    /// <summary>
    /// Looks up the batter at the batting team's NextBatterSlot. The returned gap is a uniform draw
    /// between MIN_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST and
    /// MAX_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST, with no sign flip.
    /// </summary>
    public float GetDeltaTimeForFieldersChoiceThrowToFirstToArriveVsRunner()
    {
        int iBatterSlot;

        PlayerData playerDataBatter;
        int iBatterSpeedRating;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            iBatterSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
            playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iBatterSlot]);
        }
        else
        {
            iBatterSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
            playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iBatterSlot]);
        }

        iBatterSpeedRating = playerDataBatter.SpeedRating;

        float fRandom = UnityEngine.Random.Range(0.0f, 1.0f);

        float fMinTimeDelta = BaseballSim.MIN_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST;
        float fMaxTimeDelta = BaseballSim.MAX_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST;
        
        float fTimeDelta = UnityEngine.Random.Range(fMinTimeDelta, fMaxTimeDelta);

        return fTimeDelta;
    }

    #endregion

    #region Methods to determine game situation(exists manOn bases, etc...)

    /// <summary>
    /// A balk is possible only when a steal choice would be offered, the count is 0-0, first is the
    /// only occupied base, the inning is before the seventh, and that runner is rated 7 or faster.
    /// Because ShouldUserGetChoiceForSteal uses gameplan thresholds, a Rare gameplan can still
    /// refuse a runner rated 7 or 8 here.
    /// </summary>
    public bool IsThisAPossibleBalkSituation()
    {
        bool bPossible = false;

        if (ShouldUserGetChoiceForSteal() && AppManager.Instance.ActiveGame.Scoreboard.Balls == BallPitch.ZERO_BALLS
            && AppManager.Instance.ActiveGame.Scoreboard.Strikes == BallPitch.ZERO_STRIKES
            && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD)
            && AppManager.Instance.ActiveGame.Scoreboard.Inning < 7
            && AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).SpeedRating >= 7)
        {
            bPossible = true;
        }

        return bPossible;
    }

    /// <summary>
    /// Decides whether the user may bunt. The method looks up the batter at the batting team's
    /// NextBatterSlot and reads its ConsiderBunting frequency. It requires fewer than
    /// BallPitch.TWO_OUTS outs, fewer than BallPitch.TWO_STRIKES strikes and at least one runner on
    /// base. Three routes inside a margin of -2 through 2 can grant the choice, and a final rule
    /// for a lone runner on second with one out can override all of them.
    /// </summary>
    public bool ShouldUserGetChoiceForBunt()
    {
        bool bShouldUserGetChoiceForBunt = false;
        int iRunScoreMargin;
        PlayerData batter;
        int iBatterHittingRating;
        int iNextBatterSlot;
        Gameplan.EFrequency eConsiderBuntingFrequency;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
            iNextBatterSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot; 
            batter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iNextBatterSlot]);
            eConsiderBuntingFrequency = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.ConsiderBunting;
        }
        else
        {
            iRunScoreMargin = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
            iNextBatterSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
            batter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iNextBatterSlot]);
            eConsiderBuntingFrequency = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.ConsiderBunting;
        }

        if (AppManager.Instance.ActiveGame.Scoreboard.Outs < BallPitch.TWO_OUTS && AppManager.Instance.ActiveGame.Scoreboard.Strikes < BallPitch.TWO_STRIKES)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) || AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND) || AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
            {
                // Defaults: bunt advantage 3, inning 7 for the late-game routes, inning 3 for the
                // hitting-rating route, and batter hitting caps of 4 and 6. Rare tightens these
                // and Lots and Extreme loosen them; Extreme lowers the early-inning bar to 0.
                int iGoodBuntersMaxTotalBuntAdvantageNeeded = 3;

                int iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting = 7;
                int iBallsThreeStrikesTwoOkayBuntRequiredMinimumInningToConsiderBunting = 3;

                int iBallsThreeStrikesTwoOkayBatterRequiredMaximumHittingRating = 4;
                int iBallsThreeStrikesTwoGoodBatterRequiredMaximumHittingRating = 6;

                if (eConsiderBuntingFrequency == Gameplan.EFrequency.Rare)
                {
                    iGoodBuntersMaxTotalBuntAdvantageNeeded = 1;
                    iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting = 9;
                    iBallsThreeStrikesTwoOkayBuntRequiredMinimumInningToConsiderBunting = 6;
                    iBallsThreeStrikesTwoOkayBatterRequiredMaximumHittingRating = 2;
                    iBallsThreeStrikesTwoGoodBatterRequiredMaximumHittingRating = 3;
                }
                else if (eConsiderBuntingFrequency == Gameplan.EFrequency.Lots)
                {
                    iGoodBuntersMaxTotalBuntAdvantageNeeded = 4;
                    iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting = 6;
                    iBallsThreeStrikesTwoOkayBuntRequiredMinimumInningToConsiderBunting = 2;
                    iBallsThreeStrikesTwoOkayBatterRequiredMaximumHittingRating = 5;
                    iBallsThreeStrikesTwoGoodBatterRequiredMaximumHittingRating = 7;
                }
                else if (eConsiderBuntingFrequency == Gameplan.EFrequency.Extreme)
                {
                    iGoodBuntersMaxTotalBuntAdvantageNeeded = 5;
                    iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting = 3;
                    iBallsThreeStrikesTwoOkayBuntRequiredMinimumInningToConsiderBunting = 0;
                    iBallsThreeStrikesTwoOkayBatterRequiredMaximumHittingRating = 5;
                    iBallsThreeStrikesTwoGoodBatterRequiredMaximumHittingRating = 9;
                }

                // Margins of -2 through 2 only. Outside them only the lone-runner-on-second rule
                // below can grant the choice.
                if (iRunScoreMargin < 3 && iRunScoreMargin > -3)
                {

                    // With defaults this route needs inning 6 or later and a margin of -1, 0 or 1.
                    // Under Rare the advantage is 1, so the margin would have to be both below 0
                    // and above 0, and this route never fires.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= (iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting - 1) && 
                        iRunScoreMargin < (iGoodBuntersMaxTotalBuntAdvantageNeeded - 1) && iRunScoreMargin > -(iGoodBuntersMaxTotalBuntAdvantageNeeded - 1))
                    {
                        bShouldUserGetChoiceForBunt = true;
                    }
                    else if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= iBallsThreeStrikesTwoGoodBuntRequiredMinimumInningToConsiderBunting && iRunScoreMargin < 1 )
                    {
                        // Counts the occupied bases from 1 to 3 and requires at least as many
                        // runners as the deficit. Trailing by 2 with two runners qualifies; with
                        // one runner it does not. A tie always qualifies.
                        int iRunnersOnBase = 0;
                        for (int i = 1; i < 4; i++)
                        {
                            if (AppManager.Instance.ActiveGame.ManOnBase(i))
                            {
                                iRunnersOnBase++;
                            }
                        }

                        if (iRunnersOnBase >= -iRunScoreMargin)
                        {
                            bShouldUserGetChoiceForBunt = true;
                        }
                    }

                    if (!bShouldUserGetChoiceForBunt)
                    {
                        // A weak hitter, at or below the lower cap, qualifies in any inning. A
                        // hitter between the caps qualifies only after the early-inning bar, and
                        // only when tied or down one.
                        iBatterHittingRating = batter.HittingRating;

                        if (iBatterHittingRating <= iBallsThreeStrikesTwoOkayBatterRequiredMaximumHittingRating)
                        {
                            bShouldUserGetChoiceForBunt = true;
                        }
                        else if (iBatterHittingRating <= iBallsThreeStrikesTwoGoodBatterRequiredMaximumHittingRating && AppManager.Instance.ActiveGame.Scoreboard.Inning > iBallsThreeStrikesTwoOkayBuntRequiredMinimumInningToConsiderBunting)
                        {
                            if (iRunScoreMargin == 0 || iRunScoreMargin == -1)
                            {
                                bShouldUserGetChoiceForBunt = true;
                            }
                        }
                    }
                }

                // A lone runner on second with one out clears any earlier result. The choice comes
                // back only while GameplayManager.Instance.IsBunting is set and the count is not
                // 0-0, and then it can be true even when the margin is outside -2 through 2.
                if (!AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD) 
                    && AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
                {
                    bShouldUserGetChoiceForBunt = false;
                    if (GameplayManager.Instance.IsBunting)
                    {
                        if (AppManager.Instance.ActiveGame.Scoreboard.Balls > 0 || AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0)
                        {
                            bShouldUserGetChoiceForBunt = true;
                        }
                    }
                }
            }
        }

        return bShouldUserGetChoiceForBunt;
    }

    #endregion

    #region HitType Calculation Helper Methods
    /// <summary>
    /// Searches the ball's remaining flight for contact with the swinging bat. The search steps
    /// 0.001 at a time from the ball's current time up to the smaller of that time plus
    /// bat.Duration and the ball's full duration. At each step the bat's matrix is taken at the
    /// time elapsed since now, and TrajectoryManager.CalculateCollision tests a 0.001-wide slice.
    /// For example, a ball at 0.30 of a 0.50 flight with a 0.25 swing is searched from 0.30 to
    /// 0.50, about 200 steps. batAngle and hitDirection are written only when contact is found.
    /// </summary>
    public bool CalculateBatBallCollision(Ball ball, Bat bat, ref float collisionTime, ref float batAngle, 
        ref Vector3 collisionWorldPos, ref Vector3 hitDirection)
    {
        float fBallCurrentTime = ball.CurrentTime();
        float fBallDuration = ball.Duration;
		float fBatterElapsedTime = bat.Duration;
        float fMaxSearchTime = Mathf.Min(fBallCurrentTime + fBatterElapsedTime, fBallDuration);

        float timeInTrajectory;
        for (timeInTrajectory = fBallCurrentTime; timeInTrajectory < fMaxSearchTime; timeInTrajectory += 0.001f)
        {
            float batCurrentAngle = bat.GetAngleForTime(timeInTrajectory - fBallCurrentTime);
            Matrix4x4 currentMatrix = bat.GetMatrixForTime(timeInTrajectory - fBallCurrentTime);
            if (TrajectoryManager.CalculateCollision(ball.Trajectory, ball.Duration, currentMatrix, timeInTrajectory, 0.001f,
                ref collisionWorldPos, ref collisionTime))
            {
                // The angle uses the exact collisionTime, but the matrix used for the direction is
                // the one for the current step.
                batAngle = bat.GetNormalAngle(bat.GetAngleForTime(collisionTime - fBallCurrentTime));
                Matrix4x4 worldToLocalBatMatrix = currentMatrix.inverse;
                // MultiplyVector ignores translation, so the result is the world +Z axis carried
                // through the inverse matrix's rotation and scale only.
                hitDirection = worldToLocalBatMatrix.MultiplyVector(new Vector3(0.0f, 0.0f, 1.0f));

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Chooses the infield alignment (bInfield true) or the outfield alignment. The margin is taken
    /// from the fielding team's view, so it is positive when the fielding team leads, and the
    /// gameplan frequencies come from the fielding team. For the infield, DoublePlayDepth is the
    /// starting choice with a runner on first and fewer than two outs, and the InfieldIn rules may
    /// replace it. The outfield plays in only in a tied game in the bottom of InGame.NINTH_INNING
    /// or later, with a runner on third and fewer than two outs. Whatever is still Straightaway
    /// then gets the shift test.
    /// </summary>
    public FieldingManager.DefenseType GetDefenseTypeForCurrentSituationAndBatter(bool bInfield)
    {
        FieldingManager.DefenseType eDefenseType = FieldingManager.DefenseType.Straightaway;
        PlayerData batter;
        PlayerData pitcher;

        Gameplan.EFrequency eInfieldShiftFrequency;
        Gameplan.EFrequency eInfieldTeamGameplanFrequency;

        int iFieldingTeamRunMargin;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            iFieldingTeamRunMargin = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
            batter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
            pitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
            eInfieldShiftFrequency = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.InfieldShifts;
            eInfieldTeamGameplanFrequency = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.InfieldIn;
        }
        else
        {
            iFieldingTeamRunMargin = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
            batter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
            pitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
            eInfieldShiftFrequency = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.InfieldShifts;
            eInfieldTeamGameplanFrequency = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.InfieldIn;
        }

        if (bInfield)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST) && AppManager.Instance.ActiveGame.Scoreboard.Outs < BallPitch.TWO_OUTS)
            {
                eDefenseType = FieldingManager.DefenseType.DoublePlayDepth;
            }

            // The check for third without first uses iMinRunDiffToPlayInfieldIn together with
            // iInningNeededToInfieldInWithRunnerOnThird. The check for first and third uses
            // iMinRunDiffToPlayInfieldInWithRunnerOnThird together with
            // iInningNeededToInfieldInWithRunnersOnFirstAndThird. Both checks share
            // iMaximumRunDiffToHappenToPlayInfieldIn as the upper bound.
            int iMinRunDiffToPlayInfieldInWithRunnerOnThird;
            int iMinRunDiffToPlayInfieldIn = -3;
            iMinRunDiffToPlayInfieldInWithRunnerOnThird = -2;

            int iMaximumRunDiffToHappenToPlayInfieldIn = 0;

            int iInningNeededToInfieldInWithRunnerOnThird = 5;
            int iInningNeededToInfieldInWithRunnersOnFirstAndThird = 8;

            if (eInfieldTeamGameplanFrequency == Gameplan.EFrequency.Rare)
            {
                iMinRunDiffToPlayInfieldIn = -1;
                iMinRunDiffToPlayInfieldInWithRunnerOnThird = 0;
                iInningNeededToInfieldInWithRunnerOnThird = 7;
                iInningNeededToInfieldInWithRunnersOnFirstAndThird = 9;
            }
            else if (eInfieldTeamGameplanFrequency == Gameplan.EFrequency.Lots)
            {
                iMinRunDiffToPlayInfieldIn = -4;
                iMinRunDiffToPlayInfieldInWithRunnerOnThird = -3;
                iMaximumRunDiffToHappenToPlayInfieldIn = 1;
                iInningNeededToInfieldInWithRunnerOnThird = 4;
                iInningNeededToInfieldInWithRunnersOnFirstAndThird = 7;
            }
            else if (eInfieldTeamGameplanFrequency == Gameplan.EFrequency.Extreme)
            {
                iMinRunDiffToPlayInfieldIn = -5;
                iMinRunDiffToPlayInfieldInWithRunnerOnThird = -3;
                iMaximumRunDiffToHappenToPlayInfieldIn = 2;
                iInningNeededToInfieldInWithRunnerOnThird = 1;
                iInningNeededToInfieldInWithRunnersOnFirstAndThird = 6;
            }
            
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < BallPitch.TWO_OUTS)
            {
                // Default example: runner on third only, fielding team down 2, fifth inning, one
                // out gives InfieldIn. With runners on first and third, the second check can
                // replace DoublePlayDepth, but by default only from the eighth inning with a
                // margin of -2 through 0.
                if (iFieldingTeamRunMargin >= iMinRunDiffToPlayInfieldIn && iFieldingTeamRunMargin <= iMaximumRunDiffToHappenToPlayInfieldIn
                    && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD) && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST)
                    && AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningNeededToInfieldInWithRunnerOnThird)
                {
                    eDefenseType = FieldingManager.DefenseType.InfieldIn;
                }
                else if (iFieldingTeamRunMargin >= iMinRunDiffToPlayInfieldInWithRunnerOnThird && iFieldingTeamRunMargin <= iMaximumRunDiffToHappenToPlayInfieldIn
                    && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD) && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST)
                    && AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningNeededToInfieldInWithRunnersOnFirstAndThird)
                {
                    eDefenseType = FieldingManager.DefenseType.InfieldIn;
                }
            }
        }
        else if (AppManager.Instance.ActiveGame.Scoreboard.Outs < BallPitch.TWO_OUTS && iFieldingTeamRunMargin == 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning >= InGame.NINTH_INNING 
            && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom
            && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.THIRD))
        {
            eDefenseType = FieldingManager.DefenseType.InfieldIn;
        }

        // Only a Straightaway alignment is tested for a shift, so DoublePlayDepth and InfieldIn
        // are never shifted.
        if (eDefenseType == FieldingManager.DefenseType.Straightaway)
        {
            int iBatterPowerRating = batter.PowerRating;
            // A batter whose handedness differs from the pitcher's gets one extra power point for
            // the shift test.
            if (batter.Handedness != pitcher.Handedness)
            {
                iBatterPowerRating = iBatterPowerRating + 1;
            }

            int iPowerRatingRequiredForShift = 8;
            if (eInfieldShiftFrequency == Gameplan.EFrequency.Rare)
            {
                iPowerRatingRequiredForShift = 11;
            }
            else if (eInfieldShiftFrequency == Gameplan.EFrequency.Lots)
            {
                iPowerRatingRequiredForShift = 7;
            }
            else if (eInfieldShiftFrequency == Gameplan.EFrequency.Extreme)
            {
                iPowerRatingRequiredForShift = 6;
            }

            // With the default bar of 8, a left-handed batter with power 7 facing a right-handed
            // pitcher reaches 8 and draws ShiftForLefty. A switch hitter against a right-hander
            // also draws the lefty shift, and every other case draws ShiftForRighty.
            if (iBatterPowerRating >= iPowerRatingRequiredForShift)
            {
                if (batter.Handedness == EHandedness.Left || (batter.Handedness == EHandedness.Both && pitcher.Handedness == EHandedness.Right))
                {
                    eDefenseType = FieldingManager.DefenseType.ShiftForLefty;
                }
                else
                {
                    eDefenseType = FieldingManager.DefenseType.ShiftForRighty;
                }
            }
        }

        return eDefenseType;
    }

    /// <summary>
    /// The first baseman holds the runner only if the infield is not playing in, first is occupied,
    /// second is empty, and a steal choice would be offered under the current gameplan thresholds.
    /// </summary>
    public bool GetShouldFirstBasemanPlayOnTheBaseToHoldARunner(FieldingManager.DefenseType defenseTypeInfield)
    {
        bool bHoldingOnFirstBase = false;
        if (defenseTypeInfield != FieldingManager.DefenseType.InfieldIn && AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.FIRST)
            && !AppManager.Instance.ActiveGame.ManOnBase(BaseTypes.SECOND))
        {
            bHoldingOnFirstBase = ShouldUserGetChoiceForSteal(); //steal/hold are currently the same thing as it relates to infield logic (if a steal is possible, then a hold)
        }

        return bHoldingOnFirstBase;
    }

    /// <summary>
    /// Caches a fielder's start point for the nearest-fielder and travel-time helpers, which read
    /// these arrays by fielder index. The angle from Vector3.Angle is unsigned, from 0 to 180
    /// degrees, and measured against +X using the full 3D position. A location with x exactly 0 is
    /// stored as 90 without calling Vector3.Angle.
    /// </summary>
    public void InitAngleAndDistanceFromHomeToFielder(int iFielder, Vector3 v3Location)
    {
        float fAngleFromHomeToFielder;
        if (v3Location.x != 0.0f)
        {
            fAngleFromHomeToFielder = Vector3.Angle(Vector3.right, v3Location);
        }
        else
        {
            fAngleFromHomeToFielder = 90.0f;
        }
        afAngleFromHomeToFielders[iFielder] = fAngleFromHomeToFielder;
        float fDistanceFromHomeToFielder = v3Location.magnitude;
        afDistanceFromHomeToFielders[iFielder] = fDistanceFromHomeToFielder;

        av3InitialLocationOfFielders[iFielder] = v3Location;                
    }

    /// <summary>
    /// Picks the legal fielder whose cached angle is closest to the hit angle, using a plain
    /// absolute difference with no wrap-around. The candidates are the pitcher, indices 2 through
    /// SHORTSTOP_IND, and LEFTFIELD_IND through RIGHTFIELD_IND; the catcher is never a candidate. A
    /// tie keeps the fielder checked first, because the comparison is strict. The result is -1 when
    /// no group is legal.
    /// </summary>
    int FindNearestLegalFielderForHitAngle(float fHitAngle, bool bPitcherLegal, bool bInfieldersLegal, bool bOutfieldersLegal)
    {
        int iNearestFielder = -1;
        float fDelta;
        float fMinDelta = 359.0f;
        // When the pitcher is legal he is always taken as the first candidate, and the starting
        // bound of 359 is replaced by his delta.
        if (bPitcherLegal)
        {
            iNearestFielder = FieldingManager.PITCHER_IND;
            fDelta = fHitAngle - afAngleFromHomeToFielders[FieldingManager.PITCHER_IND];
            if (fDelta < 0.0f)
            {
                fDelta = -fDelta;
            }
            fMinDelta = fDelta;
        }

        if (bInfieldersLegal)
        {
            for (int iFielder = 2; iFielder <= FieldingManager.SHORTSTOP_IND; iFielder++)
            {
                fDelta = fHitAngle - afAngleFromHomeToFielders[iFielder];
                if (fDelta < 0.0f)
                {
                    fDelta = -fDelta;
                }
                if (iNearestFielder == -1 || fDelta < fMinDelta)
                {
                    iNearestFielder = iFielder;
                    fMinDelta = fDelta;
                }
            }
        }

        if (bOutfieldersLegal)
        {
            for (int iFielder = FieldingManager.LEFTFIELD_IND; iFielder <= FieldingManager.RIGHTFIELD_IND; iFielder++)
            {
                fDelta = fHitAngle - afAngleFromHomeToFielders[iFielder];
                if (fDelta < 0.0f)
                {
                    fDelta = -fDelta;
                }
                if (iNearestFielder == -1 || fDelta < fMinDelta)
                {
                    iNearestFielder = iFielder;
                    fMinDelta = fDelta;
                }
            }
        }

        return iNearestFielder;
    }


    /// <summary>
    /// Same search as above, but by flat distance from the target to each fielder's cached start
    /// point, with the catcher allowed as well. The starting bound of 99999 is never compared
    /// against, because the first legal fielder is accepted through the -1 check.
    /// </summary>
    int FindNearestLegalFielderForHitTarget(Vector3 v3HitTarget, bool bCatcherLegal, bool bPitcherLegal,
        bool bInfieldersLegal, bool bOutfieldersLegal)
    {
        int iNearestFielder = -1;
        float fDelta;
        float fMinDelta = 99999.0f;

        v3HitTarget.y = 0.0f; //Don't contemplate height since we don't account for it in player positioning


        if (bCatcherLegal)
        {
            fDelta = (v3HitTarget - av3InitialLocationOfFielders[FieldingManager.CATCHER_IND]).magnitude;
            iNearestFielder = FieldingManager.CATCHER_IND;
            fMinDelta = fDelta;
        }

        if (bPitcherLegal)
        {
            fDelta = (v3HitTarget - av3InitialLocationOfFielders[FieldingManager.PITCHER_IND]).magnitude;
            if (iNearestFielder == -1 || fDelta < fMinDelta)
            {
                iNearestFielder = FieldingManager.PITCHER_IND;
                fMinDelta = fDelta;
            }
        }

        if (bInfieldersLegal)
        {
            for (int iFielder = 2; iFielder <= FieldingManager.SHORTSTOP_IND; iFielder++)
            {
                fDelta = (v3HitTarget - av3InitialLocationOfFielders[iFielder]).magnitude;
                if (iNearestFielder == -1 || fDelta < fMinDelta)
                {
                    iNearestFielder = iFielder;
                    fMinDelta = fDelta;
                }
            }
        }

        if (bOutfieldersLegal)
        {
            for (int iFielder = FieldingManager.LEFTFIELD_IND; iFielder <= FieldingManager.RIGHTFIELD_IND; iFielder++)
            {
                fDelta = (v3HitTarget - av3InitialLocationOfFielders[iFielder]).magnitude;

                if (iNearestFielder == -1 || fDelta < fMinDelta)
                {
                    iNearestFielder = iFielder;
                    fMinDelta = fDelta;
                }
            }
        }

        return iNearestFielder;
    }

    /// <summary>
    /// Estimates a fielder's run time: accelerate to a top speed of 35 per second, then hold that
    /// speed, and add 15%. The distance is measured flat from the fielder's cached start point.
    /// bCanGoSuperFast shortens the time needed to reach top speed from 2.5925925 to 1.0.
    /// </summary>
    float GetRoughMinimumTimeNeededForFielderToGetToSpot(int iFielder, Vector3 v3Spot, bool bCanGoSuperFast)
    {
        v3Spot.y = 0.0f; //Don't contemplate height since we don't account for it in player positioning

        float fMinTimeNeededToGetToSpot;

        float fDistanceToSpot = (v3Spot - av3InitialLocationOfFielders[iFielder]).magnitude;

        float fTimeToReachTopSpeed;
        if (bCanGoSuperFast)
        {
            fTimeToReachTopSpeed = 1.0f;
        }
        else
        {
            fTimeToReachTopSpeed = 2.5925925f;
        }

        // Distance covered while accelerating is half of top speed times the ramp time: 17.5 when
        // going super fast, about 45.37 otherwise.
        float fDistanceCoveredWhileAccelerating = 35.0f * fTimeToReachTopSpeed / 2.0f;
        if (fDistanceCoveredWhileAccelerating > fDistanceToSpot)
        {
            // A spot reached before top speed uses constant acceleration of 13.5 in both modes,
            // which matches 35 over the normal ramp. For example, 20 away at the normal ramp gives
            // sqrt(40/13.5), about 1.72, or about 1.98 after the margin.
            fMinTimeNeededToGetToSpot = (float)Math.Sqrt(2.0f * fDistanceToSpot / 13.5);
        }
        else
        {
            // Example at the normal ramp: 100 away leaves 54.63 after the ramp, which takes 1.56
            // more at 35 per second, for a total of about 4.15, or 4.78 after the margin. Going
            // super fast, 20 away gives 1 + 2.5/35, about 1.07.
            float fDistRemaining = fDistanceToSpot - fDistanceCoveredWhileAccelerating;
            float fTimeAtMaxSpeed = fDistRemaining / 35.0f;
            fMinTimeNeededToGetToSpot = fTimeToReachTopSpeed + fTimeAtMaxSpeed;
        }



        return fMinTimeNeededToGetToSpot * 1.15f;
    }

    /// <summary>
    /// Straight-line distance from the batter's current position to the first-base runner position,
    /// divided by a constant 35 per second with no acceleration.
    /// </summary>
    public float GetRemainingTimeNeededForBatterToGetToFirstBase()
    {
          Vector3 v3FirstBase = FieldingManager.RunnerBasePositions[BaseTypes.FIRST];

          float fDistanceBatterToFirstBase = (v3FirstBase - this.fieldingManager.Batter.GetCurrentLocation()).magnitude;

          float fTimeUntilBatterReachesFirstBase = fDistanceBatterToFirstBase / 35.0f;

          return fTimeUntilBatterReachesFirstBase;
    }

    /// <summary>
    /// The pitcher may field only Lineout, LineoutPossibleExtraOuts and BuntPopout results. Every
    /// other hitResult returns false.
    /// </summary>
    public bool IsPitcherAllowedToCatchCurrentFlyBallHitType()
    {
        if (this.hitResult == BaseballSim.EHitResult.Lineout || this.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts
            || this.hitResult == BaseballSim.EHitResult.BuntPopout)
        {
            return true;
        }

        return false;
    }

    #endregion

}
