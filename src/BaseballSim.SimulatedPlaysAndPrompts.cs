/*
 * Resolves simulated plays and decides which hint prompts to show after each one, all through
 * fields shared across the partial BaseballSim class. The Simulate methods fill hitResult,
 * contactType, bBallPulled and bBallHitToRightSide through the Determine helpers, then call
 * UpdateGameStatusAtEndOfPlay before UpdateInningLogLastFewPlaysEntry. The prompt checks,
 * prompt-text builders and RestoreRunnerAndBaseInfoForHitResult read hitResult and the base state
 * from AppManager.Instance.ActiveGame, so they give meaningful answers only after a play has set
 * hitResult. The upgrade prompt text pairs with the Should methods: level 0 gives offense texts
 * and a non-zero level gives defense texts.
 */
using Zenmetor.Localization;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// True only in the bottom half of the ninth or a later inning, when the runners on base
    /// outnumber the visitors' lead. Example: visitors lead 5-3, so two runs tie; with the bases
    /// loaded, 3 &gt; 2 and this returns true. With a tie, a single runner is enough (1 &gt; 0). If
    /// the home team already leads, runsNeededToTie is negative and the result is true even with
    /// empty bases.
    /// </summary>
    private bool IsPotentialWinningRunOnBase()
    {
        bool bPotentialWinningRunOnBase = false;

        if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 8 && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom)
        {
            // Zero when tied and negative when the home team leads, which shapes the strict
            // comparison below.
            int runsNeededToTie = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;

            int iRunnersOnBases = 0;
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                iRunnersOnBases++;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                iRunnersOnBases++;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                iRunnersOnBases++;
            }

            // The runners beyond the tying count include the one who would end the game, hence
            // strictly greater than.
            if (iRunnersOnBases > runsNeededToTie)
            {
                bPotentialWinningRunOnBase = true;
            }

        }

        return (bPotentialWinningRunOnBase);
    }

    /// <summary>
    /// Caps a hit so that it scores exactly the winning run rather than extra runs behind it. The
    /// result passes through unchanged unless IsPotentialWinningRunOnBase is true. The code counts
    /// runners from third toward first, and the first runner whose count exceeds runsNeededToTie
    /// marks the base the winning run stands on. The switch then trims extra-base results for that
    /// base. Results not listed, such as HomeRun, are never altered.
    /// </summary>
    private EHitResult GetBestHitResultThatWillScoreWinningRunAppropriatelyAsNeeded(EHitResult initialHitResult)
    {
        if (IsPotentialWinningRunOnBase() == false)
        {
            return (initialHitResult);
        }
        EHitResult retVal = initialHitResult;

        // Same deficit as in IsPotentialWinningRunOnBase; it decides how many lead runners only
        // tie the game.
        int runsNeededToTie = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;

        // -1 means no winning runner has been found yet. Each nested block runs only while it is
        // still -1, so the lead-most qualifying runner wins. Example: visitors lead 4-3 with
        // runners on third and second. Third gives count 1, which is not > 1. Second gives count 2
        // > 1, so the index becomes 2.
        int indexRunnerScoring = -1;
        int indexNextRunner = 0;

        if (AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            indexNextRunner++;

            if (indexNextRunner > runsNeededToTie)
            {
                indexRunnerScoring = 3;
            }
        }
        if (indexRunnerScoring == -1)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                indexNextRunner++;

                if (indexNextRunner > runsNeededToTie)
                {
                    indexRunnerScoring = 2;
                }
            }
            if (indexRunnerScoring == -1)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(1))
                {
                    indexNextRunner++;

                    if (indexNextRunner > runsNeededToTie)
                    {
                        indexRunnerScoring = 1;
                    }
                }
            }
        }

        // Still -1 when the bases are empty, which the guard allows when the home team leads; the
        // initial result is then returned.
        if (indexRunnerScoring != -1)
        {
            switch (indexRunnerScoring)
            {
                case 1:
                    // Do nothing, any hits are fine since runner on third scores
                    break;
                case 2:
                    // Winning runner on second: triple and double variants all become
                    // DoubleRunnersTwoBases. With the example above, a Triple is returned as
                    // DoubleRunnersTwoBases.
                    if (initialHitResult == EHitResult.Triple ||
                        initialHitResult == EHitResult.DoubleRunnersScore ||
                        initialHitResult == EHitResult.Double)
                    {
                        retVal = EHitResult.DoubleRunnersTwoBases;
                    }
                    break;
                case 3:
                    // Winning runner on third, for example in a tie with a man on third (count 1 >
                    // 0). Every double, the triple and SingleRunnersTwoBases collapse to
                    // SingleRunnersOneBase.
                    if (initialHitResult == EHitResult.Double ||
                        initialHitResult == EHitResult.DoubleRunnersScore ||
                        initialHitResult == EHitResult.DoubleRunnersTwoBases ||
                        initialHitResult == EHitResult.Triple ||
                        initialHitResult == EHitResult.SingleRunnersTwoBases)
                    {
                        retVal = EHitResult.SingleRunnersOneBase;
                    }
                    else if (initialHitResult == EHitResult.ErrorTwoBasesOnFlyBall)
                    {
                        // A two-base fly-ball error is reduced to its one-base form.
                        retVal = EHitResult.ErrorOneBaseOnFlyBall;
                    }
                    else if (initialHitResult == EHitResult.Single)
                    {
                        // A plain Single is changed only when a runner is also on first or second;
                        // with third base alone occupied it stays a Single.
                        if (AppManager.Instance.ActiveGame.ManOnBase(1) ||
                            AppManager.Instance.ActiveGame.ManOnBase(2))
                        {
                            retVal = EHitResult.SingleRunnersOneBase;
                        }
                    }
                    break;
            }
        }

        return (retVal);
    }

    /// <summary>
    /// Returns false for fouls, extra-base attempts, steals, pickoffs, wild pitches, passed balls
    /// and balks, and true for every other hitResult. It reads the shared hitResult, so it must be
    /// called after that field is set for the play.
    /// </summary>
    private bool ShouldTheCurrentHitResultGetANewInningLogPlay()
    {
        bool bRetVal = true;

        switch (hitResult)
        {
            case EHitResult.Foul:
            case EHitResult.SafeGoingForExtraBase:
            case EHitResult.OutGoingForExtraBase:
            case EHitResult.SafeOnSteal:
            case EHitResult.OutOnSteal:
            case EHitResult.FoulBunt:
            case EHitResult.SafeOnPickoff:
            case EHitResult.OutOnPickoff:
            case EHitResult.WildPitch:
            case EHitResult.PassedBall:
            case EHitResult.BalkOnPickoff:
                bRetVal = false;
                break;
        }

        return (bRetVal);
    }

    public bool SimulateAtBatForBatterAndPitcher(PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        // Sets atBatExpectedStyle, which chooses one of the three branches below.
        ComputeAndSetAtBatExpectedStyle(playerDataPitcher, playerDataBatter, INNINGS_PLAYED_CONST_FOR_SIMULATION);

        if (atBatExpectedStyle == EAtBatExpectedStyle.Walk)
        {
            // An expected walk may instead become a hit-by-pitch when ShouldBatterBeHitByAPitch
            // says so.
            hitResult = EHitResult.Walk;

            if (ShouldBatterBeHitByAPitch(playerDataPitcher, true))
            {
                hitResult = EHitResult.HitByPitch;
            }
        }
        else if (atBatExpectedStyle == EAtBatExpectedStyle.Strikeout)
        {
            hitResult = EHitResult.Strikeout;
        }
        else
        {
            // Random.Range with floats can return either bound. A roll below
            // EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS gives good contact, so the constant works as
            // that probability.
            if (Random.Range(0.0f, 1.0f) < EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS)
            {
                contactType = EContactType.GoodContact;
            }
            else
            {
                contactType = EContactType.WeakContact;
            }

            // Below 45 is the first-base side of the field and above 45 the third-base side.
            float randFieldPos = Random.Range(5.0f, 85.0f);    // degrees counter clock starting on first base line

            // hand mattering: if RHB pull to LF side, if LHB pull to RF side   
            bool pulledHelper =
                playerDataBatter.Handedness == EHandedness.Right ||
                (playerDataBatter.Handedness == EHandedness.Both && playerDataPitcher.Handedness == EHandedness.Left);

            // A ball is pulled when it lands on the batter's pull side. Example: a right-handed
            // batter at 60 degrees is pulled, and a left-handed batter at 30 degrees is pulled. A
            // switch hitter counts as right-handed only against a left-handed pitcher. A roll of
            // exactly 45.0 matches neither test, so the ball is treated as not pulled.
            if (randFieldPos > 45.0f && pulledHelper)
            {
                bBallPulled = true;
            }
            else if (randFieldPos < 45.0f && !pulledHelper)
            {
                bBallPulled = true;
            }
            else
            {
                bBallPulled = false;
            }

            // A roll of exactly 45.0 also counts as not hit to the right side.
            if (randFieldPos < 45.0f)
            {
                bBallHitToRightSide = true;
            }
            else
            {
                bBallHitToRightSide = false;
            }

            // The AI is batting unless the batting team for this half belongs to the stored user:
            // the visiting team in the top half, the home team in the bottom.
            bool bIsAIBatting = true;
            if ((AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top && AppManager.Instance.ActiveGame.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID) ||
                (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom && AppManager.Instance.ActiveGame.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID))
            {
                bIsAIBatting = false;
            }

            DetermineHitResult(playerDataPitcher, playerDataBatter, randFieldPos, INNINGS_PLAYED_CONST_FOR_SIMULATION, bIsAIBatting);
        }

        // The game-over flag comes from updating game status; the inning log is updated after that
        // status change.
        bool bGameOver = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return (bGameOver);
    }

    public bool SimulateBuntForBatterAndPitcher(PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        // A simulated bunt always counts as good contact before DetermineBuntResult runs.
        contactType = EContactType.GoodContact;

        DetermineBuntResult(playerDataPitcher, playerDataBatter, false);

        bool bGameOver = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return (bGameOver);
    }

    public bool SimulateSteal(PlayerData playerDataBatter)
    {
        // Always returns false and discards the game-over value that UpdateGameStatusAtEndOfPlay
        // returns.
        DetermineIfRunnerStealsSafely();
        UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return (false);
    }

    public bool SimulateRunnerExtraBase(PlayerData playerDataBatter)
    {
        PlayerData playerDataSpeed;
        // "-1" marks an empty base. The runner on third is preferred; otherwise the runner on
        // second is the one whose speed decides the attempt.
        if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
        {
            playerDataSpeed = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
        }
        else
        {
            playerDataSpeed = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
        }

        DetermineIfRunnerMakesExtraBaseSafely(playerDataSpeed.SpeedRating, playerDataSpeed.ID, null);
        bool bGameOver = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return (bGameOver);
    }

    public bool WasMostRecentContactHitWell()
    {
        return (bMostRecentContactHitWell);
    }

    public bool WasMostRecentContactHitPoorly()
    {
        return (bMostRecentContactHitPoorly);
    }

    /// <summary>
    /// Windup when first and second are both empty, whatever is on third, or when the bases are
    /// loaded. Any other occupied state, such as a runner on second only or on first and third,
    /// returns false.
    /// </summary>
    public bool ShouldPitcherThrowFromWindup()
    {
        bool bWindup = false;
        if (AppManager.Instance.ActiveGame.ManOnBase(1) == false && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
        {
            bWindup = true;
        }
        else if (AppManager.Instance.ActiveGame.ManOnBase(1) == true && AppManager.Instance.ActiveGame.ManOnBase(2) == true && AppManager.Instance.ActiveGame.ManOnBase(3) == true)
        {
            bWindup = true;
        }

        return (bWindup);
    }

    // offense upgrade prompts
    // pops, base runs, fly out thrown
    public bool ShouldShowOffenseUpgradePromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, PlayerData playerRunner)
    {
        // Shows an offense upgrade hint only when the batting team has not bought the related
        // upgrade (level 0). The batting team is the visiting team in the top half and the home
        // team in the bottom half. Stats come from the player at that team's NextBatterSlot. Text
        // for a true result comes from GetUpgradePromptStringForThisPlay(0), which keys on the
        // same hitResult values.
        bool bShow = false;

        TeamData teamThatUpgradesTheirOffense;
        PlayerData playerBattingStats;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            playerBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
        }
        else
        {
            playerBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
        }

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            teamThatUpgradesTheirOffense = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            teamThatUpgradesTheirOffense = AppManager.Instance.ActiveGame.HomeTeam;
        }

        // The comparison is strictly greater than, so reaching the constant exactly still shows
        // nothing.
        if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS)  // if more than 20 innings played
        {
            // Popout with the bases empty and no runs scored: the hint needs a hitter rated below
            // 6 and no Hitting Coach.
            if (hitResult == EHitResult.Popout && AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                    AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                    AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                    bDidRunsScore == false)
            {
                int iUpgradeLevel = teamThatUpgradesTheirOffense.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach);
                if (playerBattingStats.HittingRating < 6 && iUpgradeLevel == 0)
                {
                    bShow = true;
                }
            }
            else if (hitResult == EHitResult.OutGoingForExtraBase)
            {
                int iUpgradeLevel = teamThatUpgradesTheirOffense.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);
                // A null runner never shows the hint; the runner must be slower than 7 and the
                // team must have no Base Coach.
                if (playerRunner != null && playerRunner.SpeedRating < 7 && iUpgradeLevel == 0)
                {
                    bShow = true;
                }
            }
            else if (hitResult == EHitResult.FlyOutRunnersHold)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                    AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                    AppManager.Instance.ActiveGame.ManOnBase(3) == false)
                {
                    // A pulled ball qualifies at any out count; a ball that was not pulled
                    // qualifies only with zero or one out.
                    if (bBallPulled || AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                    {
                        if (bDidRunsScore == false)
                        {
                            int iUpgradeLevel = teamThatUpgradesTheirOffense.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.Trainer);
                            // The hint needs power below 6 and no Trainer.
                            if (playerBattingStats.PowerRating < 6 && iUpgradeLevel == 0)
                            {
                                bShow = true;
                            }
                        }
                    }
                }
            }
        }

        return (bShow);
    }

    /// <summary>
    /// A strictly higher hitting rating is a great matchup, and a tie counts as bad. Example:
    /// Hitting 5 against Stuff 5 gives the "Bad Matchup!" text.
    /// </summary>
    public static string GetGoodOrBadBatterPitcherMatchupText(PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        string retVal;

        if (playerDataBatter.HittingRating > playerDataPitcher.StuffRating)
        {
            retVal = string.Format(Zenmetor.Localization.Strings.GetString("Great Matchup! Hitting {0} vs. Pitcher Stuff {1}"), playerDataBatter.HittingRating, playerDataPitcher.StuffRating);
        }
        else
        {
            retVal = string.Format(Zenmetor.Localization.Strings.GetString("Bad Matchup! Hitting {0} vs. Pitcher Stuff {1}"), playerDataBatter.HittingRating, playerDataPitcher.StuffRating);
        }
        return (retVal);
    }

    // defense upgrade prompts (iUpgradeLevel out var set that is needed for the text shown)
    // bunts, strikeouts, runners caught stealing, double play ball hit, fly outs from third base

    // these are a little more clunky, it is just "Pitching Coach", "Scout", "Catcher's Arm", "Infielders' Hands", "Outfielders' Hands", "Outfielders' Arms"
    public bool ShouldShowDefenseUpgradePromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, out int iUpgradeLevel)
    {
        // Shows a hint that the fielding team's upgrade caused the out. The fielding team is home
        // in the top half and visiting in the bottom. iUpgradeLevel returns the fielding team's
        // level in the matched category even when the result is false. Nothing shows unless that
        // level is above 0. In the random cases the hint appears when the roll exceeds
        // changeInChanceOfSucceeding, so a larger value makes the hint less likely.
        bool bShow = false;
        iUpgradeLevel = 0;  // out var

        TeamData teamDefensiveSide, teamOffensiveSide;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            teamDefensiveSide = AppManager.Instance.ActiveGame.HomeTeam;
            teamOffensiveSide = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        else
        {
            teamDefensiveSide = AppManager.Instance.ActiveGame.VisitingTeam;
            teamOffensiveSide = AppManager.Instance.ActiveGame.HomeTeam;
        }

        if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS)  // if more than 20 innings played
        {
            if (hitResult == EHitResult.GroundOutRunnersAdvance &&
                AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                bDidRunsScore == false)
            {
                // Example: fielding level 2 against batting level 0 gives iDiff 2 and 0.2, raised
                // to 0.33, so the hint shows on a roll above 0.33, about two times in three. At
                // fielding 2 against batting 1, the value is 0.1 with no floor, so the hint shows
                // about 90% of the time.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
                if (iUpgradeLevel > 0)
                {
                    int iPitchingRatingUpgradeLevelOffense = teamOffensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
                    float changeInChanceOfSucceeding;
                    int iDiff = iUpgradeLevel - iPitchingRatingUpgradeLevelOffense;
                    // The 0.33 floor applies only when the batting team owns none of this upgrade.
                    // When the difference is zero or negative, a fixed 0.10 is used instead.
                    if (iDiff > 0)
                    {
                        changeInChanceOfSucceeding = iDiff / 10f;
                        if ((iPitchingRatingUpgradeLevelOffense == 0) && (changeInChanceOfSucceeding < 0.33f))
                        {
                            changeInChanceOfSucceeding = 0.33f;   // at least 1/3 chance to get it back
                        }
                    }
                    else
                    {
                        changeInChanceOfSucceeding = 0.10f;
                    }

                    float randVal = Random.Range(0.0f, 1.0f);
                    if (changeInChanceOfSucceeding < randVal)
                    {
                        bShow = true;
                    }
                }
            }
            else if (hitResult == EHitResult.Strikeout && GameplayManager.Instance.DidBatterSwingAndMiss() == false)
            {
                // Only for called strikeouts, where the batter did not swing and miss. Example:
                // fielding 3 against batting 1 gives 0.5 with no floor, because the batting team
                // owns the upgrade. Fielding 1 against batting 0 gives 0.25, raised to 0.60, so
                // the hint shows on a roll above 0.6.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
                if (iUpgradeLevel > 0)
                {
                    int iPitchCallingRatingUpgradeLevelOffense = teamOffensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
                    float changeInChanceOfSucceeding;
                    int iDiff = iUpgradeLevel - iPitchCallingRatingUpgradeLevelOffense;
                    if (iDiff > 0)
                    {
                        changeInChanceOfSucceeding = iDiff * 0.25f;  // 25% chance of success per point of difference
                        if ((iPitchCallingRatingUpgradeLevelOffense == 0) && (changeInChanceOfSucceeding < 0.60f))
                        {
                            changeInChanceOfSucceeding = 0.60f;   // at least 60% chance to get it back
                        }
                    }
                    else
                    {
                        changeInChanceOfSucceeding = 0.10f;
                    }

                    float randVal = Random.Range(0.0f, 1.0f);
                    if (changeInChanceOfSucceeding < randVal)
                    {
                        bShow = true;
                    }
                }
            }
            else if (hitResult == EHitResult.OutOnSteal)
            {
                // A caught stealer always shows the hint once the fielding team owns any Catcher
                // Arm level; there is no roll.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.CatcherArm);
                if (iUpgradeLevel > 0)
                {
                    bShow = true;
                }
            }
            else if (hitResult == EHitResult.GroundOutPossibleDP &&
                        AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                        AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                        AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                        bDidRunsScore == false &&
                        AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
            {
                // Requires exactly one out and empty bases besides the other conditions. The
                // chance uses the same tenths-per-level formula and the 0.33 floor as the pitching
                // coach case.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.InfieldHands);
                if (iUpgradeLevel > 0)
                {
                    int iInfieldHandsRatingUpgradeLevelOffense = teamOffensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.InfieldHands);
                    float changeInChanceOfSucceeding;
                    int iDiff = iUpgradeLevel - iInfieldHandsRatingUpgradeLevelOffense;
                    if (iDiff > 0)
                    {
                        changeInChanceOfSucceeding = iDiff / 10f;  // 10% chance of success per point of difference
                        if ((iInfieldHandsRatingUpgradeLevelOffense == 0) && (changeInChanceOfSucceeding < 0.33f))
                        {
                            changeInChanceOfSucceeding = 0.33f;   // at least 33% chance to get DP
                        }
                    }
                    else
                    {
                        changeInChanceOfSucceeding = 0.10f;
                    }

                    float randVal = Random.Range(0.0f, 1.0f);
                    if (changeInChanceOfSucceeding < randVal)
                    {
                        bShow = true;
                    }
                }
            }
            else if (hitResult == EHitResult.FlyOutRunnerOnThirdTags &&
                AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                bDidRunsScore == false)
            {
                // Same formula and floor as above, applied to Outfield Hands.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldHands);
                if (iUpgradeLevel > 0)
                {
                    int iOutfieldHandsRatingUpgradeLevelOffense = teamOffensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldHands);
                    float changeInChanceOfSucceeding;
                    int iDiff = iUpgradeLevel - iOutfieldHandsRatingUpgradeLevelOffense;
                    if (iDiff > 0)
                    {
                        changeInChanceOfSucceeding = iDiff / 10f;  // 10% chance of success per point of difference
                        if ((iOutfieldHandsRatingUpgradeLevelOffense == 0) && (changeInChanceOfSucceeding < 0.33f))
                        {
                            changeInChanceOfSucceeding = 0.33f;   // at least 33% chance to get it back
                        }
                    }
                    else
                    {
                        changeInChanceOfSucceeding = 0.10f;
                    }

                    float randVal = Random.Range(0.0f, 1.0f);
                    if (changeInChanceOfSucceeding < randVal)
                    {
                        bShow = true;
                    }
                }
            }
            else if (hitResult == EHitResult.OutGoingForExtraBase)
            {
                // No roll here either. This hitResult can also trigger the offense Base Coach
                // hint, which checks the batting team instead.
                iUpgradeLevel = teamDefensiveSide.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldArms);
                if (iUpgradeLevel > 0)
                {
                    bShow = true;
                }
            }
        }

        return (bShow);
    }

    /// <summary>
    /// Returns true as soon as a case qualifies, with iRating set. The false path always returns
    /// false, because bShow is never set. Each case compares a rating with a random threshold, so
    /// higher ratings show more often. Example: hitting 7 always beats the 4.1–6.7 roll, 4 never
    /// does, and 5 does only on lower rolls.
    /// </summary>
    public bool ShouldShowOffensivePlayerRatingPromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, out int iRating, out PlayerData playerDataToShow)
    {
        bool bShow = false;
        iRating = 0;    // out var
        PlayerData playerDataBattingStats;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            playerDataBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
        }
        else
        {
            playerDataBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
        }

        // Defaults to the player at the batting team's NextBatterSlot; only the steal case
        // replaces it.
        playerDataToShow = playerDataBattingStats;      // out var

        // hitting high
        if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)  // if more than 10 innings played
        {
            if (hitResult == EHitResult.SingleRunnersTwoBases && AppManager.Instance.ActiveGame.ManOnBase(2) == false &&
                    AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                    bDidRunsScore == false)
            {
                // Requires second and third empty and no runs scored.
                float pickedNum = Random.Range(4.1f, 6.7f);   // Really wide random
                if (playerDataBattingStats.HittingRating > pickedNum)
                {
                    iRating = playerDataBattingStats.HittingRating;
                    return true;
                }
            }
            else if (hitResult == EHitResult.HomeRun)
            {
                // Power 9 always beats this roll, and power 4 never does.
                float pickedNum = Random.Range(4.2f, 8.2f);   // Tight range
                if (playerDataBattingStats.PowerRating > pickedNum)
                {
                    iRating = playerDataBattingStats.PowerRating;
                    return true;
                }
            }
            else if (hitResult == EHitResult.SafeOnSteal)
            {
                // The runner on third is chosen only when second is empty; otherwise the runner on
                // second is treated as the stealer.
                if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond == "-1")
                {
                    playerDataBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
                }
                else
                {
                    playerDataBattingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                }

                float pickedNum = Random.Range(4.9f, 6.5f);   // medium random
                if (playerDataBattingStats.SpeedRating > pickedNum)
                {
                    iRating = playerDataBattingStats.SpeedRating;
                    // The out value is switched to the runner only when the prompt is shown.
                    playerDataToShow = playerDataBattingStats;      // out var
                    return true;
                }
            }
        }

        return bShow;
    }

    /// <summary>
    /// Returns true for a lopsided matchup in either direction; the caller can use
    /// GetGoodOrBadBatterPitcherMatchupText for the wording.
    /// </summary>
    public bool ShouldShowGoodOrBadBatterPitchupMatchupNoteForThisPlay(int iUserInningsPlayed, PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        bool bShow = false;

        if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)  // if more than 10 innings played
        {
            // To keep it so the hit or miss numbers are more pure, we need to spread out ratings that are clusterd up in the middle of the range (like 40;45;50;55;60)
            // These spreads should only be used for the imput of the good or bad notice.
            int iSpreadOutHittingRating = GetSpreadOutHittingRatingFromOriginalHittingRating(playerDataBatter.HittingRating);
            int iSpreadOutStuffRating = GetSpreadOutStuffRatingFromOriginalStuffRating(playerDataPitcher.StuffRating);
            // Positive favours the batter. Same handedness takes one point off and opposite
            // handedness adds one, so a spread gap of 6 becomes 7 and shows with opposite hands
            // but becomes 5 and does not show with the same hands. Handedness Both equals only
            // Both.
            int diff = iSpreadOutHittingRating - iSpreadOutStuffRating;

            if (playerDataBatter.Handedness == playerDataPitcher.Handedness)
            {
                diff = diff - 1;
            }
            else
            {
                diff = diff + 1;
            }

            if (diff >= 7)
            {
                bShow = true;
            }
            else if (diff <= -7)
            {
                // but ony if pitcher isn't tired?
                iSpreadOutStuffRating = GetModifiedStuffRatingDueToCurrentPitcherFatigue(iSpreadOutStuffRating);

                // The recomputed gap leaves out the ±1 handedness adjustment and compares only
                // fatigue-modified stuff against hitting.
                diff = iSpreadOutHittingRating - iSpreadOutStuffRating;

                if (diff <= -7)
                {
                    bShow = true;
                }
            }
        }

        return bShow;
    }

    /// <summary>
    /// The pitcher comes from the fielding team: home in the top half, visiting in the bottom.
    /// Returns true with iRating set as soon as a case qualifies.
    /// </summary>
    public bool ShouldShowOpposingPitcherPlayerRatingPromptForThisPlay(int iUserInningsPlayed, EPitchStyle pitchStyle, out int iRating, out PlayerData playerDataToShow)
    {
        bool bShow = false;

        iRating = 0;
        PlayerData playerDataPitchingStats;

        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            playerDataPitchingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
        }
        else
        {
            playerDataPitchingStats = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
        }

        playerDataToShow = playerDataPitchingStats;    // out var

        if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)  // if more than 10 innings played
        {
            // Strikeout with the bases empty on a Normal pitch style; arm beats a 4.9–6.5 roll.
            if (hitResult == EHitResult.Strikeout && AppManager.Instance.ActiveGame.ManOnBase(1) == false &&
                AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(3) == false &&
                pitchStyle == EPitchStyle.Normal)
            {
                float pickedNum = Random.Range(4.9f, 6.5f);   // Medium Random
                if (playerDataPitchingStats.ArmRating > pickedNum)
                {
                    iRating = playerDataPitchingStats.ArmRating;
                    return true;
                }
            }
            else if (hitResult == EHitResult.Walk || hitResult == EHitResult.HitByPitch)
            {
                // Intentional walks never show this.
                if (GameplayManager.Instance.isIntentionalWalk == false)
                {
                    float pickedNum = Random.Range(-1.0f, 4.9f);     // Bad Range
                    // Casting truncates toward zero, so the threshold is almost always 0 to 4.
                    // Control 4 never shows. Control 3 shows only when the roll reaches 4.0,
                    // roughly 0.9 of the 5.9 range.
                    if (playerDataPitchingStats.ControlRating < (int)pickedNum)
                    {
                        iRating = playerDataPitchingStats.ControlRating;
                        return true;
                    }
                }
            }
        }

        return bShow;
    }

    /// <summary>
    /// Level 0 selects the offense hints, and any other level selects the defense hints naming the
    /// fielding team and the level. A hitResult with no matching text returns an empty string.
    /// OutGoingForExtraBase appears in both branches, so the level passed in decides which text is
    /// used.
    /// </summary>
    public string GetUpgradePromptStringForThisPlay(int iUpgradeLevel)
    {
        string retVal = string.Empty;

        if (iUpgradeLevel == 0)
        {
            if (hitResult == EHitResult.Popout)
            {
                retVal = Strings.GetString("Upgrade Hitting Coach to hit better!");
            }
            else if (hitResult == EHitResult.OutGoingForExtraBase)
            {
                retVal = Strings.GetString("Upgrade Base Coach to help runners!");
            }
            else if (hitResult == EHitResult.FlyOutRunnersHold)
            {
                retVal = Strings.GetString("Upgrade Trainer to hit it further!");
            }
        }
        else
        {
            string strOtherTeamName;

            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                strOtherTeamName = AppManager.Instance.ActiveGame.HomeTeam.Name;
            }
            else
            {
                strOtherTeamName = AppManager.Instance.ActiveGame.VisitingTeam.Name;
            }

            if (hitResult == EHitResult.GroundOutRunnersAdvance)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded his Pitching Coach to {1}"), strOtherTeamName, iUpgradeLevel);
            }
            else if (hitResult == EHitResult.Strikeout)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded Pitch Calling to {1}"), strOtherTeamName, iUpgradeLevel);
            }
            else if (hitResult == EHitResult.OutOnSteal)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded Catcher Arm to {1}"), strOtherTeamName, iUpgradeLevel);
            }
            else if (hitResult == EHitResult.GroundOutPossibleDP)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded Infield Hands to {1}"), strOtherTeamName, iUpgradeLevel);
            }
            else if (hitResult == EHitResult.FlyOutRunnerOnThirdTags)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded Outfield Hands to {1}"), strOtherTeamName, iUpgradeLevel);
            }
            else if (hitResult == EHitResult.OutGoingForExtraBase)
            {
                retVal = string.Format(Strings.GetString("{0} Upgraded Outfield Arms to {1}"), strOtherTeamName, iUpgradeLevel);
            }
        }

        return (retVal);
    }

    /// <summary>
    /// Picks the text by hitResult to match ShouldShowOffensivePlayerRatingPromptForThisPlay and
    /// ShouldShowOpposingPitcherPlayerRatingPromptForThisPlay. An unmatched hitResult returns an
    /// empty string.
    /// </summary>
    public string GetPlayerRatingPromptStringForThisPlay(int iRating, PlayerData playerDataToShow)
    {
        string retVal = string.Empty;

        if (hitResult == EHitResult.SingleRunnersTwoBases)
        {
            retVal = string.Format(Strings.GetString("Great Hit! {0} Hitting: {1}"), playerDataToShow.Lastname, iRating);
        }
        else if (hitResult == EHitResult.HomeRun)
        {
            retVal = string.Format(Strings.GetString("Great HR! {0} Power: {1}"), playerDataToShow.Lastname, iRating);
        }
        else if (hitResult == EHitResult.SafeOnSteal)
        {
            retVal = string.Format(Strings.GetString("Great Steal! {0} Speed: {1}"), playerDataToShow.Lastname, iRating);
        }
        else if (hitResult == EHitResult.Strikeout)
        {
            retVal = string.Format(Strings.GetString("Great Pitch! {0} Arm: {1}"), playerDataToShow.Lastname, iRating);
        }
        else if (hitResult == EHitResult.Walk || hitResult == EHitResult.HitByPitch)
        {
            retVal = string.Format(Strings.GetString("Poor Pitching! {0} Control: {1}"), playerDataToShow.Lastname, iRating);
        }

        return (retVal);
    }

    // Change an AtBatType Of Walk To Almost Walk From Time To Time To Keep The User Honest
    public void ConsiderChangingAtBatTypeWalkToAlmostWalkToKeepUserHonest()
    {
        // Applies only to an expected walk on a 3-1 or 3-2 count.
        if (atBatExpectedStyle == EAtBatExpectedStyle.Walk &&
            AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 &&
            (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2))
        {
            // for AI opponent only
            bool bIsAI = false;
            // Here the top half alone marks the batting side as AI, without the user ID check used
            // in SimulateAtBatForBatterAndPitcher.
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                bIsAI = true;
            }
            // Only when the batting team's BattingWalkCredits is zero. A successful change
            // increments that count, so later calls skip this team while its count stays non-zero.
            if ((bIsAI && AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits == 0) || (bIsAI == false && AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits == 0))
            {
                float randVal = Random.Range(0.0f, 1.0f);
                // A 50% roll turns the walk into AlmostWalk.
                if (randVal < 0.5f)
                {
                    atBatExpectedStyle = EAtBatExpectedStyle.AlmostWalk;

                    if (bIsAI == true)
                    {
                        AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits++;
                    }
                    else
                    {
                        AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits++;
                    }
                }
            }
        }
    }

    // Restore Runner And Base Info For Hit Result
    public void RestoreRunnerAndBaseInfoForHitResult()
    {
        // Records who attempted the extra base and which base they tried for. The runner on third
        // goes for home (4); otherwise the runner on second goes for third.
        if (hitResult == EHitResult.SafeGoingForExtraBase || hitResult == EHitResult.OutGoingForExtraBase)
        {
            if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
            {
                strIDMostRecentRunnerExtraBaseAttempt = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird;
                iBaseMostRecentRunnerExtraBaseTryingFor = 4;
            }
            else
            {
                strIDMostRecentRunnerExtraBaseAttempt = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                iBaseMostRecentRunnerExtraBaseTryingFor = 3;
            }
        }
        else if (hitResult == EHitResult.SafeOnSteal || hitResult == EHitResult.OutOnSteal || hitResult == EHitResult.OutOnPickoff)
        {
            // With first occupied and second empty, the runner on first is recorded; otherwise the
            // runner on second is. Any other hitResult leaves both recorded IDs unchanged.
            if (AppManager.Instance.ActiveGame.ManOnBase(1) == true && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
            {
                strIDMostRecentBaseStealer = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            }
            else
            {
                strIDMostRecentBaseStealer = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
            }
        }
    }
}
