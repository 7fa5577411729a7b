/*
 * Decides what kind of at-bat to expect and classifies swing contact for a baseball game.
 * ComputeAndSetAtBatExpectedStyle rolls for a walk first and, failing that, for a strikeout. The
 * strikeout roll also derives per-contact hit and out chances from
 * ComputeHitChanceGivenPitcherBatter, which blends spread-out batter and pitcher ratings,
 * handedness, score margin and team upgrades into one batting average. Team credits on the active
 * game can cancel a strikeout or grant a walk. DetrmineContactType maps the aimed target and hit
 * angle to a contact type stored in a field that WasSwingAFoulTip later reads, so for a given
 * swing it must run first.
 */
using UnityEngine;
using System;

public partial class BaseballSim : MonoBehaviour
{
    private FieldingManager fieldingMan;

    private float[] afAngleFromHomeToFielders = new float[9];
    private float[] afDistanceFromHomeToFielders = new float[9];
    private Vector3[] av3InitialLocationOfFielders = new Vector3[9];

    public TargetBox targetBox;
    public float fHRDist = 400f;
    
    /// <summary>
    /// In the batting-average model, each rating point away from 5 moves the average 0.016 from the
    /// .255 median. ComputeHitChanceGivenPitcherBatter has a traced case.
    /// </summary>
    public const float BATTING_AVERAGE_MEDIAN = 0.255f;
    public const float BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET = 0.016f;
    public const float BATTING_AVERAGE_HITTING_COACH_UPGRADE_INCREASE = 0.003f;
    public const float BATTING_AVERAGE_PITCHING_COACH_UPGRADE_DECREASE = -0.003f;
    /// <summary>
    /// Each effective control point below 5 adds 0.01 to the 0.078 walk chance, and each point
    /// above 5 removes 0.01. Each pitch-calling level removes a further 0.002.
    /// </summary>
    public const float WALK_PERCENTAGE_MEDIAN = 0.078f;
    public const float WALK_PERCENTAGE_CONTROL_RATING_POINT_OFFSET = 0.01f;
    public const float WALK_CHANCE_DECREASE_PER_CATCHER_PITCH_CALLING = -0.002f;

    public const float HOME_RUN_PER_HIT_PCT_MEDIAN = 0.11f;
    public const float HOME_RUN_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = 0.02f;
    public const float TRIPLE_PER_HIT_PCT_MEDIAN = 0.015f;
    public const float TRIPLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = 0.00125f;
    public const float DOUBLE_PER_HIT_PCT_MEDIAN = 0.18f;
    public const float DOUBLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = 0.01f;
    public const float POWER_HOME_RUN_HIT_TRAINER_UPGRADE_INCREASE = 0.003f;
    public const float POWER_DOUBLE_HIT_TRAINER_UPGRADE_INCREASE = 0.0015f;

    /// <summary>
    /// Strikeouts are drawn as a share of non-hit outcomes: 0.27 at arm rating 5, plus 0.04 per arm
    /// point above 5 and 0.008 per pitch-calling level.
    /// </summary>
    public const float STRIKEOUT_PERCENTAGE_PER_OUT_MEDIAN = 0.27f;
    public const float STRIKEOUT_PERCENTAGE_PER_OUR_SPEED_RATING_POINT_OFFSET = 0.04f;
    public const float STRIKEOUT_CHANCE_INCREASE_PER_CATCHER_PITCH_CALLING = 0.008f;
    public const float DECREASED_STEAL_CHANCE_PER_CATCHER_THROWING_UPGRADE_POINT = 0.04f;
    public const float INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT = 0.03f;
    public const float DECREASED_EXTRA_BASE_CHANCE_PER_OUTFIELD_THROWING_UPGRADE_POINT = 0.05f;
    public const float INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT = 0.035f;

    public const float BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_LEFT_HANDED_HITTER = 0.01f;
    public const float BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_HITTER = 0.02f;
    public const float BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_HITTER = -0.02f;
    public const float BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_HITTER = -0.01f;

    public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_LEFT_HANDED_PITCHER = -0.021f;
    public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_PITCHER = -0.015f;
    public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_PITCHER = 0.009f;
    public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_PITCHER = 0.015f;

    public const float BUNT_GOES_FOUL_MEDIAN_CHANCE = 0.30f;
    public const float BUNT_GOES_FOUL_OFFSET_PER_GOOD_RATING_POINT = -0.07f;
    public const float BUNT_GOES_FOUL_OFFSET_PER_BAD_RATING_POINT = 0.10f;
    public const float BUNT_WORKS_MEDIAN_CHANCE = 0.70f;
    public const float BUNT_WORKS_CHANCE_OFFSET_PER_GOOD_RATING_POINT = 0.06f;
    public const float BUNT_WORKS_CHANCE_OFFSET_PER_BAD_RATING_POINT = -0.15f;
    public const float BATTER_BEATS_OUT_BUNT_MEDIAN_CHANCE = 0.00f;
    public const float BATTER_BEATS_OUT_BUNT_OFFSET_PER_GOOD_SPEED_RATING_POINT = 0.05f;

    public const float GROUND_BALL_CHANCE = 0.571f;
    public const float ERROR_FREQUENCY_ON_BALL_IN_PLAY = 0.0224f;
    public const float DECREASED_ERROR_CHANCE_PER_UPGRADE_POINT = 0.00175f;

    /// <summary>
    /// The weak and good contact modifiers are weighted by the expected shares of weak and good
    /// hits. 0.135 × 0.5 + 0.865 × 1.0780346 comes to 1.0, so the weighted modifier is neutral.
    /// </summary>
    public const float WEAK_CONTACT_HIT_CHANCE_MODIFIER = 0.5f;
    public const float EXPECTED_PERCENTAGE_WEAK_CONTACT_HITS = 0.135f;
    public const float EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS = 0.865f;
    public const float GOOD_CONTACT_HIT_CHANCE_MODIFIER = 1.0780346f; // equals hittingmod where ( 1 = ( .4f * hittingMod * 0.5f + .6f * hittingmod ), so 3.89 the original is .417, so .45 * 2 =.9, .9 + .6 * x = 2, 1.1 = .6x, x = 1.833, 1.4 * 1.4 = 1.96, 
    /// <summary>
    /// Each of these pairs sums to 1, up to float rounding: pull/push share 0.40 + 0.60, expected
    /// pull/push 0.50 + 0.50, the double split 0.80 + 0.2 and the home-run split 0.90 + 0.1.
    /// </summary>
    public const float PULL_BALL_PCT_OF_GOOD_CONTACT_HITS = 0.40f;
    public const float PUSHED_BALL_PCT_OF_GOOD_CONTACT_HITS = 0.60f;
    public const float PCT_EXPECTED_PULLED_BALLS_ON_GOOD_CONTACT = 0.50f;
    public const float PCT_EXPECTED_PUSHED_BALLS_ON_GOOD_CONTACT = 0.50f;
    public const float PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS = 0.80f;
    public const float PCT_EXPECTED_DOUBLES_ON_PUSHED_BALLS = 0.19999999f;
    public const float PCT_EXPECTED_HRS_ON_PULLED_BALLS = 0.90f;
    public const float PCT_EXPECTED_HRS_ON_PUSHED_BALLS = 0.100000024f;

    public const float STANDARD_Y_CATCH_HEIGHT = 8.5f;

    /// <summary>
    /// The number of innings the user has played gates the walk and strikeout rolls. Under 4
    /// innings neither can happen. Under 12 innings both chances are cut: walks to 33% and
    /// strikeouts to 25%.
    /// </summary>
    public const int BEGINNING_USER_INNINGS_THRESHOLD = 4;
    public const int INTERMEDIATE_USER_INNNINGS_THRESHOLD = 9;
    public const int ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD = 12;
    public const int MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS = 20;
    public const int MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS = 10;
    public const int INNINGS_PLAYED_CONST_FOR_SIMULATION = 200;

    public const float BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY = 2.5f;
    public const float INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY = 1.95f;
    public const float BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST = 1.75f;
    public const float INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST = 1.5f;





    /// <summary>
    /// ComputeAndSetAtBatExpectedStyle rewrites this on every call, after the walk and strikeout
    /// rolls and any credit overrides.
    /// </summary>
    public EAtBatExpectedStyle atBatExpectedStyle;
    /// <summary>
    /// Both contact chances are written only by ComputeIfANonWalkAtBatShouldBeAStrikeout. When a
    /// walk is decided first, that check is skipped and they keep their values from the previous
    /// at-bat.
    /// </summary>
    public float fCurrentHitChanceIfContact;
    public float fCurrentOutChanceIfContact;
    public float fFinalHitAngleUsed;
    public float fCameraRelativeHitAngle;
    /// <summary>
    /// Set by DetrmineContactType and read by WasSwingAFoulTip.
    /// </summary>
    public EContactType contactType;
    /// <summary>
    /// DetrmineContactType overwrites both flags on every call, even when it returns false.
    /// </summary>
    public bool bBallPulled;
    public bool bBallHitToRightSide;
    public EHitResult hitResult;
    public EHitResult hitResultBeforeRunnerMostRecentlyTriedForExtraBase;
    public ESpecialPostPlayInfoToShow specialPostPlayInfoToShow;

    private bool bMostRecentContactHitWell;
    private bool bMostRecentContactHitPoorly;
    public bool bGroundOutHitVeryHard;
    public string strIDMostRecentBaseStealer;
    public string strIDMostRecentRunnerExtraBaseAttempt;
    public int iBaseMostRecentRunnerExtraBaseTryingFor;

    // fielding manager data
    private FieldingManager fieldingManager;

    public bool bAllowCameraToRotate = true;
    public bool bAllowCameraToPullBackFartherThanNormalOnWideRotate = true;
    /// <summary>
    /// Paired minimum and maximum bounds. They are static but not const, so any code can change
    /// them at runtime, and the change applies to every instance.
    /// </summary>
    public static float MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE = 0.15f;
    public static float MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE = 0.3f;
    public static float MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE = 0.35f;
    public static float MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE = 0.6f;
    public static float MIN_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST = 0.2f;
    public static float MAX_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST = 0.45f;

    void Update()
    {
       
    }

    /// <summary>
    /// Reset has an empty body, so the effective work of Init is storing the fielding manager.
    /// </summary>
    public void Init(FieldingManager field)
    {
      
        Reset();
        fieldingManager = field;
    }

    public void Reset()
    {
        
    }
	
    /// <summary>
    /// Chooses the at-bat style from two rolls. A walk Yes wins outright and increments
    /// ExpectedWalks. Otherwise the strikeout roll runs, refreshing the contact chances. If the
    /// batting team holds a strikeout credit, a strikeout Yes is turned back to Normal and one
    /// credit is spent. Near misses are checked with almost-walk before almost-strikeout. A plain
    /// Normal result has a 20% chance to become a walk when the batting team holds a walk credit,
    /// and those walks do not count toward ExpectedWalks. ResetHitResult runs on every path.
    /// </summary>
    public void ComputeAndSetAtBatExpectedStyle(PlayerData pitcher, PlayerData batter, int iUserInningsPlayed)
    {
        YesNoAlmostButNo walk = this.ComputeIfAtBatShouldBeAWalk(pitcher, batter, iUserInningsPlayed);
        if (walk == YesNoAlmostButNo.Yes)
        {
            this.atBatExpectedStyle = EAtBatExpectedStyle.Walk;
            AppManager.Instance.ActiveGame.Scoreboard.ExpectedWalks++;
        }
        else
        {
            YesNoAlmostButNo strikeout = this.ComputeIfANonWalkAtBatShouldBeAStrikeout(pitcher, batter, iUserInningsPlayed);
            if (strikeout == YesNoAlmostButNo.Yes)
            {
                this.atBatExpectedStyle = EAtBatExpectedStyle.Strikeout;
                // In the top half the visiting team bats, so its credits are the ones checked and
                // spent.
                if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
                {
                    if (AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits > 0)
                    {
                        this.atBatExpectedStyle = EAtBatExpectedStyle.Normal;
                        AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits--;
                    }
                }
                else
                {
                    if (AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits > 0)
                    {
                        this.atBatExpectedStyle = EAtBatExpectedStyle.Normal;
                        AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits--;
                    }
                }
            }
            else if (walk == YesNoAlmostButNo.AlmostButNo)
            {
                // Reached only when the strikeout roll was not Yes, so an almost-walk outranks an
                // almost-strikeout.
                atBatExpectedStyle = EAtBatExpectedStyle.AlmostWalk;
            }
            else if (strikeout == YesNoAlmostButNo.AlmostButNo)
            {
                atBatExpectedStyle = EAtBatExpectedStyle.AlmostStrikeout;
            }
            else
            {
                atBatExpectedStyle = EAtBatExpectedStyle.Normal;
                float rndNumber = UnityEngine.Random.Range(0f, 1f);
                
                // A uniform roll below 0.2 gives a 20% gate before the walk-credit check.
                if (rndNumber < 0.2f)
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
                    {
                        if (AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits > 0)
                        {
                            this.atBatExpectedStyle = EAtBatExpectedStyle.Walk;
                            AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits--;
                        }
                    }
                    else
                    {
                        if (AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits > 0)
                        {
                            this.atBatExpectedStyle = EAtBatExpectedStyle.Walk;
                            AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits--;
                        }
                    }
                }
                 
                
            }

        }

          ResetHitResult();  
    }

    /// <summary>
    /// Compares one uniform roll first with the walk chance and then with a wider near-walk
    /// threshold. Both values are derived from a control rating adjusted for fatigue and for the
    /// batter's hitting rating.
    /// </summary>
    public YesNoAlmostButNo ComputeIfAtBatShouldBeAWalk(PlayerData pitcher, PlayerData batter, int iUserInningsPlayed)
    {
        float chanceToWalk = WALK_PERCENTAGE_MEDIAN;
        int iControl = pitcher.ControlRating;
        // After fatigue, a control of 1 or 2 drops one more point, so 2 becomes 1 and 1 becomes 0.
        // A control of 0 or below is left as is.
        iControl = GetModifiedControlRatingDueToCurrentPitcherFatigue(iControl);
        if (iControl < 3 && iControl > 0)
        {
            iControl--;
        }
        // A strong batter lowers effective control and a weak one raises it. Hitting 6 or more
        // subtracts 2, hitting 3 adds 1, 2 adds 2, and 1 or below adds 3. Hitting 4 and 5 change
        // nothing.
        int iHitting = batter.HittingRating;
        if (iHitting >= 6)
        {
            iControl -= 2;
        }
        else if (iHitting < 4)
        {
            if (iHitting == 3)
            {
                iControl += 1;
            }
            else if (iHitting == 2)
            {
                iControl += 2;
            }
            else
            {
                iControl += 3;
            }
        }
        // Example: control 8 against hitting 6 becomes 6, giving 0.078 + 0.01 × (5 − 6) = 0.068.
        float diffFromBaseline = (WALK_PERCENTAGE_CONTROL_RATING_POINT_OFFSET * (5 - iControl));
        chanceToWalk += diffFromBaseline;
        // In the top half the home team fields, so its pitch-calling upgrade applies.
        TeamData fieldingTeamData;
        if(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            fieldingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
           
        }
        else
        {
            fieldingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        int catcherPitchCalling = fieldingTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
        if (catcherPitchCalling > 0)
        {
            // Each pitch-calling level subtracts 0.002, so level 3 takes 0.068 down to 0.062.
            chanceToWalk = chanceToWalk + (catcherPitchCalling * WALK_CHANCE_DECREASE_PER_CATCHER_PITCH_CALLING);
        }
        float rndNumber = UnityEngine.Random.Range(0f, 1f);
        // Near walks are the band up to 1.75 times the walk chance. One roll is tested against both values, so near misses fall between chanceToWalk
        // and this threshold. Example: control 5, hitting 5 makes rolls from 0.078 to 0.1365
        // almost-walks.
        float walkNearThreshold = chanceToWalk * 1.75f;
        // The near band scales with the adjusted control rating. Above 5 halves it, above 7
        // quarters it, and below 5 doubles it. Control of 1 or 2 multiplies the doubled value by
        // 1.5, which is 5.25 times the walk chance overall. At control 6 or more the factor drops
        // to 0.875 or 0.4375, below the walk chance itself, so AlmostButNo cannot come back.
        if(iControl > 5)
        {
            walkNearThreshold = walkNearThreshold * 0.5f;
            if(iControl > 7)
            {
                walkNearThreshold = walkNearThreshold * 0.5f;
            }
        }
        else if(iControl < 5)
        {
            walkNearThreshold = walkNearThreshold + walkNearThreshold;
            if (iControl < 3 && iControl > 0)
            {
                walkNearThreshold = walkNearThreshold + (walkNearThreshold * 0.5f);
            }
        }

        // Below 4 user innings both values become 0. Random.Range(0, 1) never returns less than 0,
        // so the result is always No. From 4 to 11 innings both shrink to 33%.
        if(iUserInningsPlayed < BEGINNING_USER_INNINGS_THRESHOLD)
        {
            chanceToWalk = 0;
            walkNearThreshold = 0;
        }
        else if (iUserInningsPlayed < ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD)
        {
          
            chanceToWalk = chanceToWalk * 0.33f;
            walkNearThreshold = walkNearThreshold * 0.33f;
        }
       
        // Yes is tested first, so a roll inside the walk range never reports AlmostButNo.
        if (rndNumber < chanceToWalk)
        {
            return YesNoAlmostButNo.Yes;
        }

        if (rndNumber < walkNearThreshold)
        {
            return YesNoAlmostButNo.AlmostButNo;
        }
        return YesNoAlmostButNo.No;
    }

    /// <summary>
    /// Writes fCurrentOutChanceIfContact and fCurrentHitChanceIfContact before any innings scaling,
    /// so those fields are set even when the strikeout roll is switched off for new users.
    /// </summary>
    public YesNoAlmostButNo ComputeIfANonWalkAtBatShouldBeAStrikeout(PlayerData pitcher, PlayerData batter, int iUserInningsPlayed)
    {
        // The share of at-bats that are not hits. Strikeouts are carved out of that share below.
        float chanceOfNoHit = 1f - ComputeHitChanceGivenPitcherBatter(pitcher, batter);
        float chanceOfStrikeout = STRIKEOUT_PERCENTAGE_PER_OUT_MEDIAN;
        int iSpeed = pitcher.ArmRating;
        iSpeed = GetModifiedArmRatingDueToCurrentPitcherFatigue(iSpeed);
        // The arm rating after fatigue sets the strikeout share: arm 8 gives 0.27 + 0.12 = 0.39,
        // and arm 2 gives 0.15.
        float diffFromBaseline = ((float)(iSpeed - 5) * STRIKEOUT_PERCENTAGE_PER_OUR_SPEED_RATING_POINT_OFFSET);
        TeamData fieldingTeamData;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            fieldingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
            
        }
        else
        {
            fieldingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        int catcherPitchCalling = fieldingTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
        if (catcherPitchCalling > 0)
        {
            diffFromBaseline = diffFromBaseline + (catcherPitchCalling * STRIKEOUT_CHANCE_INCREASE_PER_CATCHER_PITCH_CALLING);
        }

        chanceOfStrikeout = chanceOfStrikeout + diffFromBaseline;
       
        // Strikeouts are a share of non-hits, the remaining non-hits are outs on contact, and the
        // hit chance is renormalised over contact outcomes only. Example: hit chance 0.255, arm 5,
        // no upgrade gives no-hit 0.745, strikeout 0.745 × 0.27 ≈ 0.201, contact out ≈ 0.544, and
        // hit-if-contact 0.255 / 0.799 ≈ 0.319.
        float chanceOfStriketTwo = chanceOfNoHit * chanceOfStrikeout;
        fCurrentOutChanceIfContact = chanceOfNoHit - chanceOfStriketTwo;
        float chanceOfHit = (1f - chanceOfNoHit);
        fCurrentHitChanceIfContact = chanceOfHit / (chanceOfHit + fCurrentOutChanceIfContact);
        

        float rndNumber = UnityEngine.Random.Range(0f, 1f);
        // The near threshold starts at half the strikeout chance. Arm above 6 raises the factor to
        // 0.75 and above 8 to 1.0. Arm below 4 lowers it to 0.25, and arm 1 to 0.1875.
        float strikeOutNearThreshold = chanceOfStriketTwo * 0.5f;
        if (iSpeed > 6)
        {
            strikeOutNearThreshold = strikeOutNearThreshold + (chanceOfStriketTwo * 0.25f);
            if (iSpeed > 8)
            {
                strikeOutNearThreshold = strikeOutNearThreshold + (chanceOfStriketTwo * 0.25f);
            }
        }
        else if(iSpeed < 4)
        {
            strikeOutNearThreshold = strikeOutNearThreshold * 0.5f;
            if (iSpeed == 1)
            {
                strikeOutNearThreshold = strikeOutNearThreshold * 0.75f;
            }
        }

        // Under 4 user innings both values are zeroed, so the result is No. From 4 to 11 innings
        // the strikeout chance is quartered and the near threshold drops to 0.
        if (iUserInningsPlayed < BEGINNING_USER_INNINGS_THRESHOLD)
        {
            chanceOfStriketTwo = 0;
            strikeOutNearThreshold = 0;
        }
        else if (iUserInningsPlayed < ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD)
        {
           
            chanceOfStriketTwo = chanceOfStriketTwo * 0.25f;
            strikeOutNearThreshold = 0;
        }

        if (rndNumber < chanceOfStriketTwo)
        {
            return YesNoAlmostButNo.Yes;
        }

        if (rndNumber < strikeOutNearThreshold)
        {
            return YesNoAlmostButNo.AlmostButNo;
        }

        return YesNoAlmostButNo.No;
    }

    /// <summary>
    /// Builds a batter-side and a pitcher-side batting average, each offset from the .255 median,
    /// and subtracts the median once so that a neutral matchup stays at .255 before handedness. It
    /// reads the active game's inning half, score and team upgrades, so the result depends on
    /// current game state.
    /// </summary>
    public float ComputeHitChanceGivenPitcherBatter(PlayerData pitcher, PlayerData batter)
    {
        int iHitting = batter.HittingRating;
        // Ratings are spread so that extremes weigh more. Hitting 7, 8 and 9 become 8, 10 and 12,
        // and hitting 3, 2 and 1 become 2, −1 and −4. Stuff is spread only downward.
        iHitting = GetSpreadOutHittingRatingFromOriginalHittingRating(iHitting);
        int iStuff = pitcher.StuffRating;
        if (AppManager.Instance.ActiveGame.UseHandicaps)
        {
            // The handicap adjustment applies to the raw stuff rating before spreading, while
            // fatigue applies afterward.
            iStuff = GetModifiedInitialStuffRatingDueToHandicap(iStuff);
        }
        iStuff = GetSpreadOutStuffRatingFromOriginalStuffRating(iStuff);
        TeamData battingTeamData;
        TeamData fieldingTeamData;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            battingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
            fieldingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
        }
        else
        {
            battingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
            fieldingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
        }

        

        iStuff = GetModifiedStuffRatingDueToCurrentPitcherFatigue(iStuff);



        // The score margin is taken from the batting team's side, so a positive value means the
        // batters lead.
        int hittingStuffDifferential = iHitting - iStuff;
        int gameScoreDifferential;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            gameScoreDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
        }
        else
        {
            gameScoreDifferential = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
        }
       
        // A batter edge grows by a quarter, using integer division, when the batters lead by at
        // most 1 or trail by at most 3. An edge of 7 becomes 8, and edges of 1 to 3 are unchanged.
        if (hittingStuffDifferential > 0 && gameScoreDifferential < 2 && gameScoreDifferential > -4)
        {
            hittingStuffDifferential = hittingStuffDifferential + (hittingStuffDifferential / 4);
        }
        else if (gameScoreDifferential < 4 && gameScoreDifferential > -4)
        {
            // This branch covers a margin within 3 either way that missed the case above, and it
            // squeezes the edge. An edge over 3 becomes 1. With hitting above 3, a negative edge
            // of −1 to −3 becomes 0, and a larger pitcher edge stays −1. With hitting 3 or below,
            // an edge under −3 becomes −1.
            if (hittingStuffDifferential > 3)
            {
                hittingStuffDifferential = 1;
            }
            else if (hittingStuffDifferential < -3 || (hittingStuffDifferential < 0 && iHitting > 3))
            {
                hittingStuffDifferential = -1;
                if (iHitting > 3 && (iStuff <= iHitting + 3)) // catch the weird case where the pitcher 2 or more points worse than lineup
                {
                    hittingStuffDifferential = 0;
                }
            }
            else if (iHitting + hittingStuffDifferential - iStuff > 3)
            {
                // Here iHitting + edge − iStuff equals twice the edge, so this maps an edge of 2
                // to 1 and an edge of 3 to 0. The next branch maps −2 to −1 and −3 to 0 when
                // hitting is 3 or below.
                hittingStuffDifferential = 3 + iStuff - iHitting;
            }
            else if (iHitting + hittingStuffDifferential - iStuff < -3)
            {
                hittingStuffDifferential = -3 + iStuff - iHitting;
            }
        }
        else
        {
            // A margin of 4 or more either way cancels the edge entirely.
            hittingStuffDifferential = 0;
        }

        // The adjusted edge is added on top of the spread hitting rating. Hitting 12 against stuff
        // 5, with the quarter boost, ends at 20.
        iHitting = iHitting + hittingStuffDifferential;
        
        // A hitting value of 20 gives 0.255 + 15 × 0.016 = 0.495 before the other terms. Switch
        // hitters match neither handedness branch below, so they get no batter-side handedness
        // term.
        float baBasedOnHittingRating = BATTING_AVERAGE_MEDIAN + ((iHitting - 5) * BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET);
        

        // handedness advantage adjustments to hitting rating
        if (batter.Handedness == EHandedness.Right) // batter is Righty
        {
            if (pitcher.Handedness == EHandedness.Left)
            {
                baBasedOnHittingRating += BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_HITTER;
            }
            else
            {
                baBasedOnHittingRating += BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_HITTER;
            }
        }
        else if (batter.Handedness == EHandedness.Left) // batter is lefty
        {
            if (pitcher.Handedness == EHandedness.Right)
            {
                baBasedOnHittingRating += BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_LEFT_HANDED_HITTER;
            }
            else
            {
                baBasedOnHittingRating += BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_HITTER;
            }
        }

        int hittingCoachUpgradeLevel = battingTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach);
        if (hittingCoachUpgradeLevel > 0)
        {
            baBasedOnHittingRating = baBasedOnHittingRating + (BATTING_AVERAGE_HITTING_COACH_UPGRADE_INCREASE * hittingCoachUpgradeLevel);
        }

        // On the pitcher side, a switch hitter falls into the else branches and is treated as
        // opposite-handed, so the disadvantage value is added.
        float baBasedOnStuffRating = BATTING_AVERAGE_MEDIAN + ((5 - iStuff) * BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET);

        // handedness and platoon advantage adjustments to stuff/pitching rating
        if (pitcher.Handedness == EHandedness.Right) // pitcher is Righty
        {
            if (batter.Handedness == EHandedness.Right) // batter is also right, so lefty batter gets advantage
            {
                baBasedOnStuffRating += BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_PITCHER;
            }
            else // batter is lefty, disadvantage
            {
                baBasedOnStuffRating += BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_PITCHER;
            }
        }
        else if (pitcher.Handedness == EHandedness.Left)// pitcher is lefty
        {
            if (batter.Handedness == EHandedness.Left) // batter also lefty, so righty gets advantage
            {
                baBasedOnStuffRating += BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_LEFT_HANDED_PITCHER;
            }
            else // batter righty, disadvantage
            {
                baBasedOnStuffRating += BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_PITCHER;
            }
        }
        int pitchingCoachUpgradeLevel = fieldingTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
        if (pitchingCoachUpgradeLevel > 0)
        {
            baBasedOnStuffRating = baBasedOnStuffRating + (BATTING_AVERAGE_PITCHING_COACH_UPGRADE_DECREASE * pitchingCoachUpgradeLevel);
        }

        // Example: right-handed batter and pitcher, hitting 5, stuff still 5 after fatigue, tied
        // score, handicaps off and no upgrades gives 0.245 + 0.240 − 0.255 = 0.230.
        float chanceOfHitIfContact = (baBasedOnHittingRating + baBasedOnStuffRating) - BATTING_AVERAGE_MEDIAN;
        
       return chanceOfHitIfContact;
    }

    /// <summary>
    /// Values 4 to 6 pass through unchanged. Anything 1 or below, including 0 and negatives,
    /// becomes −4.
    /// </summary>
    private int GetSpreadOutHittingRatingFromOriginalHittingRating(int iHitting)
    {
        int returnValue = iHitting;
        if(iHitting == 9)
        {
            returnValue = 12;
        }
        else if(iHitting == 8)
        {
            returnValue = 10;
        }
        else if(iHitting == 7)
        {
            returnValue = 8;
        }
        else if(iHitting < 4)
        {
            if (iHitting == 3)
            {
                returnValue = 2;
            }
            else if(iHitting == 2)
            {
                returnValue = -1;
            }
            else
            {
                returnValue = -4;
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Ratings of 4 and up pass through. 3 becomes 2, 2 becomes 0, and 1 or below drops by 3, so 1
    /// becomes −2.
    /// </summary>
    private int GetSpreadOutStuffRatingFromOriginalStuffRating(int iStuff)
    {
        int returnValue = iStuff;
        if (iStuff < 4)
        {
            if (iStuff == 3)
            {
                returnValue = 2;
            }
            else if (iStuff == 2)
            {
                returnValue = 0;
            }
            else
            {
                returnValue = iStuff - 3;
            }
        }
        return returnValue;
    }



    /// <summary>
    /// Adds (arm - 5) × a per-style step to the table speed: 1.75 for FastStraight and 1.5 for
    /// FastMovement. Example: FastStraight with
    /// arm 9 comes out 7 above table speed, and unlisted styles use 0.5 per point. pitchType must
    /// be a valid index into TrajectoryManager.pitchData.
    /// </summary>
    public float CalculatePitchSpeedForPitchTypeAndArmRating(EPitchType pitchType, int iArmRating)
    {
        int iSpeedDiffFromAvgArmRating = iArmRating - 5;
        TrajectoryManager.PitchData thisPitchData = TrajectoryManager.pitchData[(int)pitchType];
        float thisPitchesSpeed = thisPitchData.speed;
        float thisPitchMultiplier;
        if (thisPitchData.pitchStyle == EPitchStyle.FastStraight)
        {
            thisPitchMultiplier = 1.75f;
        }
        else if (thisPitchData.pitchStyle == EPitchStyle.FastMovement)
        {
            thisPitchMultiplier = 1.5f;
        }
        else if(thisPitchData.pitchStyle == EPitchStyle.SlowMovement)
        {
            // SlowMovement adds 1 per point, so arm 3 lands 2 below the table speed.
            thisPitchMultiplier = 1f;
        }
        else
        {
            thisPitchMultiplier = 0.5f;
        }
       
        thisPitchesSpeed = thisPitchesSpeed + (iSpeedDiffFromAvgArmRating * thisPitchMultiplier);
        return thisPitchesSpeed;
    }

    /// <summary>
    /// Returns true only for fair contact types: good, weak, pop fly and grounder. None and FoulTip
    /// return false. A target other than Center, NearLeft or NearRight leaves the type as None.
    /// </summary>
    public bool DetrmineContactType(EHorizontalTarget horizontalTarget, EVerticalTarget verticalTarget, float fHitAngle, PlayerData pitcherData, PlayerData batterData)
    {
      
        contactType = EContactType.None;
        // A switch hitter counts as batting from the right side only against a left-handed
        // pitcher.
        bool batterHitsToRightSide = (batterData.Handedness == EHandedness.Right || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Left));
        // The pull side flips with the batting side, and an angle of exactly 45 is never pulled.
        if (fHitAngle > 45 && batterHitsToRightSide)
        {
            bBallPulled = true;
        }
        else if (fHitAngle < 45 && !batterHitsToRightSide)
        {
            bBallPulled = true;
        }
        else
        {
            bBallPulled = false;
        }

        // The side of the field comes from the angle alone, split at 40 degrees regardless of
        // handedness.
        if (fHitAngle < 40 )
        {
            bBallHitToRightSide = true;
        }
        else
        {
            bBallHitToRightSide = false;
        }

        bool bMediumTargetNearLeft = false;
        bool bMediumTargetNearRight = false;
        // Near targets are mirrored for left-side batters, so the "left" flag always marks the
        // target where a pulled ball makes good contact.
        if(horizontalTarget == EHorizontalTarget.NearLeft)
        {
            if (batterHitsToRightSide)
            {
                bMediumTargetNearLeft = true;
            }
            else
            {
                bMediumTargetNearRight = true;
            }
        }
        else if (horizontalTarget == EHorizontalTarget.NearRight)
        {
            if (batterHitsToRightSide)
            {
                bMediumTargetNearRight = true;
            }
            else
            {
                bMediumTargetNearLeft = true;
            }
        }

        
        // Only medium height gives good contact. A center target always does, and an off-center
        // target does when the ball goes the matching way: pulled for the pull-side target, pushed
        // for the other.
        if (verticalTarget == EVerticalTarget.Medium)
        {
            if(horizontalTarget == EHorizontalTarget.Center)
            {
                contactType = EContactType.GoodContact;
            }
            else if (bMediumTargetNearLeft)
            {
                if (bBallPulled)
                {
                    contactType = EContactType.GoodContact;
                }
                else
                {
                    contactType = EContactType.WeakContact;
                }
            }
            else if (bMediumTargetNearRight)
            {
                if (bBallPulled)
                {
                    contactType = EContactType.WeakContact;
                }
                else
                {
                    contactType = EContactType.GoodContact;
                }
            }
        }
        else if (verticalTarget == EVerticalTarget.High)
        {
            // High and low swings never give good contact. A center target yields a weak pop fly
            // or weak grounder, and an off-center target yields a foul tip.
            if (horizontalTarget == EHorizontalTarget.Center)
            {
                contactType = EContactType.WeakPopFly;
            }
            else if (bMediumTargetNearLeft || bMediumTargetNearRight)
            {
                contactType = EContactType.FoulTip;
            }
        }
        else if (verticalTarget == EVerticalTarget.Low)
        {
            if (horizontalTarget == EHorizontalTarget.Center)
            {
                contactType = EContactType.WeakGrounder;
            }
            else if (bMediumTargetNearLeft || bMediumTargetNearRight)
            {
                contactType = EContactType.FoulTip;
            }
        }

        if(contactType == EContactType.None || contactType == EContactType.FoulTip)
        {
            return false;
        }

        // The pulled and pushed tallies go up only for angles strictly between 0 and 90.
        if (fHitAngle > 0 && fHitAngle < 90f)
        {
            // tracking for end of game data
            if (bBallPulled)
            {
                AppManager.Instance.ActiveGame.Scoreboard.BallPulledFair = AppManager.Instance.ActiveGame.Scoreboard.BallPulledFair + 1;
            }
            else
            {
                AppManager.Instance.ActiveGame.Scoreboard.BallPushedFair = AppManager.Instance.ActiveGame.Scoreboard.BallPushedFair + 1;
            }
        }
        

        return true;
    }

    /// <summary>
    /// Reads the contactType left by the latest DetrmineContactType call. A mistimed swing, whether
    /// early or late, is never a foul tip.
    /// </summary>
    public bool WasSwingAFoulTip(bool bSwungTooEarly, bool bSwungTooLate)
    {
        if (bSwungTooEarly == true)
        {
            return false;
        }
        if (bSwungTooLate)
        {
            return false;
        }
        if(contactType == EContactType.FoulTip)
        {
            return true;
        }
       
        return false;
    }

   
   
}
