/*
 * Drives the players on the field for one play of a Unity baseball simulation. It places the
 * fielders, pitcher, batter and three base runners from fixed coordinate tables. Once the
 * simulation's result for the play is known, it tells each fielder what to chase, which base to
 * cover and where and when to throw, and it queues each runner's base-running steps in order. Init
 * must run first: it takes the player objects from the app's outfit manager and calls Reset, which
 * rebuilds the state before each pitch. The simulation passes in choices through static setters,
 * such as the grounder fielder and the extra-base pursuers, before StartFieldersAfterBallHit reads
 * them; most decisions also read hitResult, outs and occupied bases from the active game.
 * Coordinates lie in a ground plane with home plate at the origin, first base along +x and third
 * base along +z, and bases are numbered 1–3 with 4 for home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A MonoBehaviour whose Awake and Update are empty, so nothing happens per frame; all work is
/// driven by calls from the simulation and game flow, apart from OnDrawGizmos in the editor.
/// </summary>
public class FieldingManager : MonoBehaviour
{
    /// <summary>
    /// The values double as indices into defendingPlayers and into each inner list of
    /// TeamDefensePositions, so the order Pitcher = 0 through RightField = 8 must match both.
    /// DefensePositionsCount (9) is a count, not a position. Range checks such as "greater than
    /// Shortstop means outfielder" also depend on this order.
    /// </summary>
    public enum DefensePosition
    {
        Pitcher,
        Catcher,
        FirstBase,
        SecondBase,
        ThirdBase,
        Shortstop,
        LeftField,
        CenterField,
        RightField,
        DefensePositionsCount
    }

    /// <summary>
    /// The values index the outer list of TeamDefensePositions, so these five alignments must stay
    /// in the same order as the five position lists there; DefenseTypesCount equals 5, the number
    /// of lists.
    /// </summary>
    public enum DefenseType
    {
        Straightaway,
        ShiftForLefty,
        ShiftForRighty,
        DoublePlayDepth,
        InfieldIn,
        DefenseTypesCount
    }

    /// <summary>
    /// These are integer forms of some positions for callers that index arrays: Pitcher 0, Catcher
    /// 1, Shortstop 5, LeftField 6 and RightField 8.
    /// </summary>
    public const int PITCHER_IND = (int)DefensePosition.Pitcher;
    public const int CATCHER_IND = (int)DefensePosition.Catcher;
    public const int SHORTSTOP_IND = (int)DefensePosition.Shortstop;
    public const int LEFTFIELD_IND = (int)DefensePosition.LeftField;
    public const int RIGHTFIELD_IND = (int)DefensePosition.RightField;

    /// <summary>
    /// One list of nine spots per DefenseType, each in DefensePosition order, indexed as
    /// TeamDefensePositions[(int)type][(int)position]. Index 0 (Straightaway) also serves as the
    /// reference alignment that fielders jog back to after a play. The ShiftForLefty and
    /// ShiftForRighty lists mirror each other across the x = z diagonal. For example, the
    /// lefty-shift second baseman at (128,0,57) becomes the righty-shift shortstop at (57,0,128).
    /// </summary>
    public static List<List<Vector3>> TeamDefensePositions = new List<List<Vector3>>()
    {
        new List<Vector3>(){
        // The pitcher and catcher spots are identical in all five alignments, so
        // InitDefensePositions can take them from any list; the catcher stands behind home at
        // (-10,0,-10).
        new Vector3(42.779f,0,42.779f), //Pitcher
        new Vector3(-10,0,-10),         //Catcher
        new Vector3(102,0,7),           //First Base
        new Vector3(121,0,70),          //Second Base
        new Vector3(7,0,102),           //Third Base
        new Vector3(70,0,121),          //Short Stop
        new Vector3(90,0,255),          //Left
        new Vector3(200,0,200),         //Center
        new Vector3(255,0,90)},         //Right

        new List<Vector3>(){
        new Vector3(42.779f,0,42.779f), //Pitcher
        new Vector3(-10,0,-10),         //Catcher
        new Vector3(102,0,7),           //First Base
        new Vector3(128,0,57),          //Second Base
        new Vector3(30,0,100),           //Third Base
        new Vector3(93.5f,0,104),          //Short Stop
        new Vector3(100,0,255),          //Left
        new Vector3(210,0,200),         //Center
        new Vector3(265,0,90)},         //Right

        new List<Vector3>(){
        new Vector3(42.779f,0,42.779f), //Pitcher
        new Vector3(-10,0,-10),         //Catcher
        new Vector3(100,0,30),           //First Base
        new Vector3(104,0,93.5f),           //Second Base
        new Vector3(7,0,102),          //Third Base
        new Vector3(57,0,128),           //Short Stop
        new Vector3(255,0,100),          //Left
        new Vector3(200,0,210),         //Center
        new Vector3(90,0,265)},         //Right

        new List<Vector3>(){
        new Vector3(42.779f,0,42.779f), //Pitcher
        new Vector3(-10,0,-10),         //Catcher
        new Vector3(90,0,7),        //First Base
        new Vector3(105,0,80),      //Second Base
        new Vector3(7,0,90),        //Third Base
        new Vector3(80,0,105),          //Short Stop
        new Vector3(90,0,255),          //Left
        new Vector3(200,0,200),         //Center
        new Vector3(255,0,90)},         //Right

        new List<Vector3>(){
        new Vector3(42.779f,0,42.779f), //Pitcher
        new Vector3(-10,0,-10),         //Catcher
        new Vector3(88,0,7),           //First Base
        new Vector3(88,0,58),          //Second Base
        new Vector3(7,0,88),           //Third Base
        new Vector3(58,0,88),          //Short Stop
        new Vector3(76.5f,0,216.75f),          //Left
        new Vector3(170,0,170),         //Center
        new Vector3(216.75f,0,76.5f)}, //Right
    };

    /// <summary>
    /// These are ten ground points that trace a path around the bases, from behind home on the
    /// first-base side through B, C, D, E and F and back near home. The letters only tag some of
    /// the points, and the points sit a little outside the square of BasePositions.
    /// </summary>
    public static List<Vector3> BaseRunningTrajectory = new List<Vector3>()
    {
        new Vector3(70f,0,-10f),//A
        new Vector3(88.25f,0,-0.5f),
        new Vector3(100,0,20),//B
        new Vector3(100,0,70),//C
        new Vector3(89,0,89),
        new Vector3(70,0,100),//D
        new Vector3(20f,0,100f),//E
        new Vector3(0.5f,0,88.25f),
        new Vector3(-10,0,70),//F
        new Vector3(0.5f,0,-1)
    };

    /// <summary>
    /// Each array has five entries, one per base slot 0–4, and every value stays within 0–9, the
    /// index range of BaseRunningTrajectory's ten points.
    /// </summary>
    public static int[] Base_Running_Start_Index = {0,0,3,6,8};
    public static int[] Base_Running_End_Index = {0,1,4,7,9};

    /// <summary>
    /// This is the geometric base square, indexed by base number: 0 and 4 are both home at the
    /// origin, 1 is first base near (89.25,0,0.8), 2 is second at (90,0,90) and 3 is third near
    /// (0.8,0,89.25). GetBallToBase, GetBallToEasiestBase and the infield toss use these as throw
    /// targets and distance references.
    /// </summary>
    public static List<Vector3> BasePositions = new List<Vector3>()
    {
        new Vector3(0,0,0),
        new Vector3(89.25f,0,0.8f),
        new Vector3(90,0,90),
        new Vector3(0.8f,0,89.25f),
        new Vector3(0,0,0)
    };

    /// <summary>
    /// These are the spots where a fielder stands to take a throw at each base, again with slots 0
    /// and 4 both at home. Throw-speed calculations measure distances to these, and the first
    /// baseman is snapped to slot 1 when holding a runner or taking a pickoff.
    /// </summary>
    public static List<Vector3> FielderBasePositions = new List<Vector3>()
    {
        new Vector3(-1f,0,-1f),
        new Vector3(90,0,1.5f),
        new Vector3(91,0,91),
        new Vector3(1.5f,0,90),
        new Vector3(-1f,0,-1f)
    };

    /// <summary>
    /// These are the spots a runner occupies at each base, slightly off the fielder spots. The
    /// runner-time estimate measures against these, and StartBaserunnerGoingForExtraBase snaps
    /// runners to slots 2 and 3.
    /// </summary>
    public static List<Vector3> RunnerBasePositions = new List<Vector3>()
    {
        new Vector3(0,0,0),
        new Vector3(88.25f,0,-0.5f),
        new Vector3(89,0,89),
        new Vector3(0.5f,0,88.25f),
        new Vector3(0.5f,0,-1f)
    };

    /// <summary>
    /// Slots 0 and 1 are unused zeros; slots 2–4 repeat points B, D and F of BaseRunningTrajectory
    /// (indices 2, 5 and 8), just past first, second and third base along the path.
    /// </summary>
    public static List<Vector3> ALittleBitTowardBase = new List<Vector3>()
    {
        new Vector3(0,0,0),
        new Vector3(0,0,0),
        new Vector3(100,0,20),//B
        new Vector3(70,0,100),//D
        new Vector3(-10,0,70)//F
    };

    /// <summary>
    /// Slots 0 and 4 stay at the origin; slots 1–3 lie about ten units off first, second and third
    /// base toward the next base on the path. For example, (89.25,0,15) is 14 units up the line
    /// from first toward second.
    /// </summary>
    public static List<Vector3> LeadingPositions = new List<Vector3>()
    {
        new Vector3(0,0,0),
        new Vector3(89.25f,0,15),
        new Vector3(80,0,90),
        new Vector3(-4,0,80),
        new Vector3(0,0,0)
    };

    public static List<Vector3> TagFacingPositions = new List<Vector3>()
    {
        new Vector3(30,0,90),
        new Vector3(60,0,60),
        new Vector3(60,0,0),
        new Vector3(60,0,60),
        new Vector3(30,0,90)
    };

    /// <summary>
    /// The left-handed stance mirrors the right-handed one across the x = z diagonal by swapping x
    /// and z; the same swap relates the two bench locations below.
    /// </summary>
    public static Vector3 BatterRightHandedPosition = new Vector3(-1.7f, 0f, 3.1f);
    public static Vector3 BatterLeftHandedPosition = new Vector3(3.1f, 0f, -1.7f);
    /// <summary>
    /// This equals the pitcher's entry in every TeamDefensePositions list; GetFieldY also measures
    /// from this point.
    /// </summary>
    public static Vector3 PitchingRubberPos = new Vector3(42.779f, 0f, 42.779f);
    public static Vector3 HOME_TEAM_BENCH_LOCATION = new Vector3(15,0,-55);
    public static Vector3 VISITING_TEAM_BENCH_LOCATION = new Vector3(-55,0,15);

    /// <summary>
    /// It must be const because it is the default value of StartBaserunnersAfterWalk's batterDelay
    /// parameter, and C# default parameter values have to be compile-time constants.
    /// </summary>
    private const float BATTER_DELAY_TIME_BEFORE_WALK = 0.6f;
    /// <summary>
    /// Reset writes these each play, choosing by inning half which of the two fixed bench spots
    /// belongs to the batting side and which to the fielding side.
    /// </summary>
    public static Vector3 v3BattingTeamBenchLocation;
    public static Vector3 v3FieldingTeamBenchLocation;

    /// <summary>
    /// Init stores this reference, and InitPlayerPositions and
    /// DeterminePositionWhoShouldCatchFlyBallOrPopup read it; the other methods reach the
    /// simulation through GameplayManager.Instance.baseballSim instead.
    /// </summary>
    private BaseballSim baseballSim;
    /// <summary>
    /// Init assigns these from the outfit manager rather than from the Inspector, and
    /// [NonSerialized] keeps Unity from serializing them with the component.
    /// </summary>
    [NonSerialized] public Runner FirstBaseRunner;
    [NonSerialized] public Runner SecondBaseRunner;
    [NonSerialized] public Runner ThirdBaseRunner;
    [NonSerialized] public Pitcher Pitcher;
    [NonSerialized] public Batter Batter;
    /// <summary>
    /// This is the single ball shared by every throw, catch and launch in this class; Reset hands
    /// it to the pitcher, and fielders receive it through ForceBallToPlayer or catch calls.
    /// </summary>
    public Ball Ball;
    public GameObject FieldPlayerPrefab;
    public GameObject RunnerPrefab;
    public GameObject PitcherPrefab;
    public GameObject BatterPrefab;
    /// <summary>
    /// InitPlayerPositions asks the simulation for these before each play.
    /// GetGrounderBackupPosition and CoverAllBases read the infield value afterwards, so changing
    /// it mid-play moves backup spots and who covers second.
    /// </summary>
    public DefenseType defenseTypeInfield = DefenseType.Straightaway;
    public DefenseType defenseTypeOutfield = DefenseType.Straightaway;
    /// <summary>
    /// When this is true, InitDefensePositions puts the first baseman on the bag at
    /// FielderBasePositions[1] instead of his alignment spot.
    /// </summary>
    public bool bFirstBasemanHoldRunner = false;
    /// <summary>
    /// This has five slots indexed by base number 0–4. Reset clears every slot, and the steal and
    /// extra-base methods clear the slot of the base being attempted; nothing in this class sets a
    /// slot to true.
    /// </summary>
    public static bool[] currentManOnBase = new bool [5];
    /// <summary>
    /// This holds the nine fielders, copied from the outfit manager in Init and indexed by
    /// DefensePosition. Every fielder decision here indexes it directly, so it needs at least nine
    /// entries in enum order.
    /// </summary>
    private List<Player> defendingPlayers;
    /// <summary>
    /// These static choices for the current batted ball are written by the simulation through the
    /// Set... methods below and read by StartFieldersAfterBallHit. They must be set before that
    /// call, and they carry over from play to play until set again.
    /// </summary>
    public static int iPrimaryFielderForGrounder;
    public static bool bGrounderIsHitHard;
    public static int iPrimaryFielderForHomeRun;
    public static int iSecondaryFielderForHomeRun;
    public static int iInfielderForOutfieldSingle;
    /// <summary>
    /// This is the time given to the infielder who feigns at an outfield single.
    /// SetInfielderToFeignAtOutfieldSingle sets it, and StartFieldersAfterBallHit overwrites it
    /// with 1.5 on extra-base hits and with the ball's remaining flight time on
    /// SingleRunnersOneBase.
    /// </summary>
    public static float fTimeToGoForOutfieldSingle;
    public static bool bSingleIsAGrounder;
    /// <summary>
    /// These are horizontal unit directions produced by the two SetFielderDirection... methods from
    /// a position vector; they start as zero vectors until first set.
    /// </summary>
    public static Vector3 v3FielderDirectionForHardGrounder = new Vector3(0,0,0);
    public static Vector3 v3InfielderDirectionForFeigningCatch = new Vector3(0,0,0);

    /// <summary>
    /// This waits before a struck-out batter turns toward the bench in the Strikeout branch of
    /// StartBaserunnersAfterBallHit; StartBaserunnersAfterStrikeout uses the longer
    /// BATTER_DELAY_TIME_BEFORE_STRIKEOUT instead.
    /// </summary>
    private float BATTER_DELAY_TIME_BEFORE_RUNNING = 0.25f;//accounts for pre-swing pause
    private float BATTER_DELAY_TIME_BEFORE_RUNNING_AFTER_POPPING_UP_BUNT = 1.25f;
    private float BATTER_DELAY_TIME_BEFORE_STRIKEOUT = 1.25f;

    /// <summary>
    /// On a weak home run, each runner holds for this many seconds after going partway before
    /// finishing the trot.
    /// </summary>
    private float RUNNER_DELAY_TO_FAKE_CATCH_ON_WEAK_HR = 2.0f;
    /// <summary>
    /// These are pauses, in seconds, that runners spend at a base after being tagged, beating or
    /// losing a close play at home, being walked home, being forced at second, waiting out a balk,
    /// or sliding home, before their next queued step.
    /// </summary>
    private float RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH = 1.25f;
    private float RUNNER_CLOSE_PLAY_AT_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH = 1.25f;
    private float RUNNER_WALKED_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH = 0.5f;
    private float RUNNER_OUT_AT_SECOND_DELAY_TIME_BEFORE_RETURNING_TO_BENCH = 1.00f;
    private float RUNNER_GET_UP_BEFORE_BALK_ADVANCE_DELAY = 3.5f;
    private float RUNNER_SLIDE_INTO_HOME_DELAY_TIME_BEFORE_GETTING_UP_TO_RUN_TO_BENCH = 1.25f;

    /// <summary>
    /// These are the base wind-up times, in seconds, before a fielder's throw in GetBallToBase and
    /// in the double-play timing of RestartFieldersWhenBallAtBase.
    /// </summary>
    private float STANDARD_THROW_DELAY = 0.4f;
    private float SLOW_THROW_DELAY = 0.4f;
    /// <summary>
    /// After a play with no one on and fewer than two outs, an outfielder waits a random time in
    /// this range before tossing the ball back in.
    /// </summary>
    private float OUTFIELDER_MIN_DELAY_TIME_BEFORE_TOSSING_BALL_IN = 1.0f;
    private float OUTFIELDER_MAX_DELAY_TIME_BEFORE_TOSSING_BALL_IN = 1.5f;
    private float INFIELDER_MIN_DELAY_TIME_BEFORE_TOSSING_BALL_AROUND = 1.0f;
    private float INFIELDER_MAX_DELAY_TIME_BEFORE_TOSSING_BALL_AROUND = 1.75f;

    /// <summary>
    /// Random ranges for toss speeds: the first pair applies to outfielders' tosses back to the
    /// infield, the second to infielders throwing the ball around.
    /// </summary>
    private float POST_PLAY_TOSS_SPEED_MIN = 60.0f;
    private float POST_PLAY_TOSS_SPEED_MAX = 75.0f;

    private float INFIELD_POST_PLAY_TOSS_SPEED_MIN = 40f;
    private float INFIELD_POST_PLAY_TOSS_SPEED_MAX = 60.0f;

    /// <summary>
    /// Steal throw timing: a throw normally leaves after 0.4 s, but when the requested arrival is
    /// more than 0.25 s ahead of the runner (a delta below -0.25) it leaves after 0.2 s.
    /// </summary>
    public static float STOLEN_BASE_THROW_DELAY = 0.4f;
    public static float STOLEN_BASE_OUT_BY_A_LONG_WAY_THRESHOLD = -0.25f;
    public static float STOLEN_BASE_THROW_SHORT_DELAY = 0.2f;

    /// <summary>
    /// These are the same rules for a throw on an extra-base attempt, with a 0.6 s normal delay and
    /// a 0.4 s short delay.
    /// </summary>
    public static float EXTRA_BASE_THROW_DELAY = 0.6f;
    public static float EXTRA_BASE_OUT_BY_A_LONG_WAY_THRESHOLD = -0.25f;
    public static float EXTRA_BASE_THROW_SHORT_DELAY = 0.4f;

    public GameObject RenderManagerPrefab;

    /// <summary>
    /// This is a lateral offset profile for a batted ball: it starts and ends at zero and bows out
    /// to -2 in the middle. LaunchBallAfterHit scales it by the caller's curveMultiplier before
    /// applying it to the gravity trajectory.
    /// </summary>
    Vector2[] AfterHitCurve = new Vector2[]
    {
    new Vector2(0, 0f),
    new Vector2(-1.5f, 0f),
    new Vector2(-2f, 0f),
    new Vector2(-1.5f, 0f),
    new Vector2(0, 0f),
    };

    /// <summary>
    /// These hold the last batted ball's path before and after the curve is applied;
    /// LaunchBallAfterHit fills them and OnDrawGizmos draws them.
    /// </summary>
    private List<Vector3> gravityTrajectory = new List<Vector3>();
    private List<Vector3> endTrajectory = new List<Vector3>();

    float shift = 0.01f;

    float angle = 0;

    void Awake()
    {
    }

    /// <summary>
    /// Must run before any other method, because every later call dereferences the players and
    /// defendingPlayers set here. The final Reset call places everyone for the first pitch.
    /// </summary>
    public void Init(BaseballSim sim)
    {
        baseballSim = sim;

        PlayerOutfitManager outfitManager = AppManager.Instance.OutfitManager;

        Pitcher = outfitManager.Pitcher;

        // This builds a fresh list holding the outfit manager's defenders, so later index access
        // works on this class's own list.
        defendingPlayers = new List<Player>();
        defendingPlayers.AddRange(outfitManager.DefendingPlayers);

        Batter = outfitManager.Batter;

        FirstBaseRunner = outfitManager.FirstBaseRunner;
        SecondBaseRunner = outfitManager.SecondBaseRunner;
        ThirdBaseRunner = outfitManager.ThirdBaseRunner;

        // Players are switched on before Reset, which positions them and reads their state.
        outfitManager.SetPlayersActive(true);

        Reset();
    }

    /// <summary>
    /// This stops every player's current action and then hides the players through the outfit
    /// manager, undoing the activation done in Init. Only the defenders are checked for null here.
    /// </summary>
    public void Stop()
    {
        Batter.Stop();

        FirstBaseRunner.Stop();
        SecondBaseRunner.Stop();
        ThirdBaseRunner.Stop();

        for (int i = 0; i < defendingPlayers.Count; i++)
        {
            if (defendingPlayers[i] != null)
                defendingPlayers[i].Stop();
        }

        PlayerOutfitManager outfitManager = AppManager.Instance.OutfitManager;
        outfitManager.SetPlayersActive(false);
    }

    /// <summary>
    /// Rebuilds the field for the next pitch from the active game. It picks the pitcher and the
    /// next batter by inning half, returns the ball to the pitcher, chooses windup or stretch,
    /// places every player and clears the per-play flags. It has to run after Init, since it uses
    /// the player references and defendingPlayers.
    /// </summary>
    public void Reset()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;
        PlayerData batterData, pitcherData;
        int iCountOfBatter = -1;

        // In the top half the visitors bat, so the home team's pitcher faces the visiting batter
        // in the NextBatterSlot of their order, and the benches are assigned to match; the bottom
        // half swaps every role.
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
            iCountOfBatter = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
            batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iCountOfBatter]);
            v3BattingTeamBenchLocation = VISITING_TEAM_BENCH_LOCATION;
            v3FieldingTeamBenchLocation = HOME_TEAM_BENCH_LOCATION;
        }
        else
        {
            pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
            iCountOfBatter = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
            batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iCountOfBatter]);
            v3BattingTeamBenchLocation = HOME_TEAM_BENCH_LOCATION;
            v3FieldingTeamBenchLocation = VISITING_TEAM_BENCH_LOCATION;
        }

        // Any fielder still holding the ball from the last play lets go before the pitcher is
        // given it below.
        for (int i = 0; i < defendingPlayers.Count; i++)
        {
            defendingPlayers[i].ReleaseBall();
        }

        AppManager.Instance.OutfitManager.UpdateTeamsOnStartOfPlay(AppManager.Instance.ActiveGame);

        // Batter.Init comes before InitBatterHandedness so the handedness chosen for a switch
        // hitter is applied to an initialized batter.
        Batter.Init(batterData);
        InitBatterHandedness(batterData, pitcherData);
        Pitcher.Init(pitcherData);
        // This puts the shared ball in the pitcher's hand at the start of every play.
        Pitcher.ForceBallToPlayer(Ball);

        // The simulation decides the delivery, and the pitcher's delivery type is set here before
        // any pitch.
        if (GameplayManager.Instance.baseballSim.ShouldPitcherThrowFromWindup())
            Pitcher.SetDeliveryType(EDeliveryType.Windup);
        else
            Pitcher.SetDeliveryType(EDeliveryType.Stretch);

        // The runners are cleared with null data; InitPlayerPositions then shows only those on
        // occupied bases.
        FirstBaseRunner.Init(null);
        SecondBaseRunner.Init(null);
        ThirdBaseRunner.Init(null);
        
        InitPlayerPositions();

        // Only runners on occupied bases are turned to face home; the others have just been
        // deactivated by InitPlayerPositions.
        Batter.SetFacing(Player.FacingState.FacePitchingRubber, 0);
        Pitcher.SetFacing(Player.FacingState.FaceHomePlate, 0);
        if (FirstBaseRunner != null && activeGame.ManOnBase(1))
            FirstBaseRunner.SetFacing(Player.FacingState.FaceHomePlate, 0);
        if (SecondBaseRunner != null && activeGame.ManOnBase(2))
            SecondBaseRunner.SetFacing(Player.FacingState.FaceHomePlate, 0);
        if (ThirdBaseRunner != null && activeGame.ManOnBase(3))
            ThirdBaseRunner.SetFacing(Player.FacingState.FaceHomePlate, 0);

        // These static flags on Runner start false for each play; the LetRunnersKnow... methods
        // set them once the ball lands or is caught.
        Runner.bBallCaught = false;
        Runner.bBallDroppedIn = false;

        // This clears every slot 0–4 for the new play.
        for (int i = 0; i < currentManOnBase.Length; ++i)
        {
            currentManOnBase[i] = false;
        }
        // A coroutine is used, so this refresh can span frames after Reset itself returns.
        StartCoroutine(AppManager.Instance.OutfitManager.AndroidUpdateTeamsOnStartOfPlay(AppManager.Instance.ActiveGame));
    }
    
    //Positions the pitcher, the batter and the three base runners, then sets up the defense.
    void InitPlayerPositions()
    {
        // Each runner object stays hidden unless its base is occupied. Later methods such as
        // IsRunnerActiveFromBase and IsAnyRunnerDoingImportantAction rely on that active state.
        GameData activeGame = AppManager.Instance.ActiveGame;
        if (Pitcher != null)
            Pitcher.InitPosition(PitchingRubberPos);
        
        if (Batter != null)
            Batter.InitPosition(0);
        
        if (FirstBaseRunner != null) {
            if (activeGame.ManOnBase(1))
            {
                FirstBaseRunner.InitPosition(1);
                FirstBaseRunner.gameObject.SetActive(true);
            }
            else
            {
                FirstBaseRunner.gameObject.SetActive(false);
            }
        }
        if (SecondBaseRunner != null) {
            if (activeGame.ManOnBase(2))
            {
                SecondBaseRunner.InitPosition(2);
                SecondBaseRunner.gameObject.SetActive(true);
            }
            else
            {
                SecondBaseRunner.gameObject.SetActive(false);
            }
        }
        if (ThirdBaseRunner != null) {
            if (activeGame.ManOnBase(3))
            {
                ThirdBaseRunner.InitPosition(3);
                ThirdBaseRunner.gameObject.SetActive(true);
            }
            else
            {
                ThirdBaseRunner.gameObject.SetActive(false);
            }
        }

        // The simulation picks separate alignments for infield and outfield from the situation and
        // batter, and also decides whether the first baseman holds a runner.
        defenseTypeInfield = baseballSim.GetDefenseTypeForCurrentSituationAndBatter(true);
        defenseTypeOutfield = baseballSim.GetDefenseTypeForCurrentSituationAndBatter(false);
        bFirstBasemanHoldRunner = baseballSim.GetShouldFirstBasemanPlayOnTheBaseToHoldARunner(defenseTypeInfield);

        // When the first baseman holds a runner, a shift for a right-handed batter is replaced by
        // the straightaway infield; a lefty shift is kept.
        if (bFirstBasemanHoldRunner && defenseTypeInfield == DefenseType.ShiftForRighty)
        {
            defenseTypeInfield = DefenseType.Straightaway;
        }

        // The pitcher and catcher always use the straightaway spots; in practice theirs are the
        // same in every alignment.
        InitDefensePositions(DefenseType.Straightaway, defenseTypeInfield, defenseTypeOutfield, bFirstBasemanHoldRunner);
    }

    //All fielders run to their defensive spots at the beginning of the play.
    public void InitDefensePositions(DefenseType defenseTypePitcherCatcher, DefenseType defenseTypeInfield, DefenseType defenseTypeOutfield, bool bHoldRunnerOnFirst)
    {
        // Three possibly different tables are chosen, one per group, so the infield and outfield
        // can be shifted independently.
        List<Vector3> playerDefenseTypePitcherCatcherPositions = TeamDefensePositions[(int)defenseTypePitcherCatcher];
        List<Vector3> playerDefenseInfieldPositions = TeamDefensePositions[(int)defenseTypeInfield];
        List<Vector3> playerDefenseTypeOutfieldPositions = TeamDefensePositions[(int)defenseTypeOutfield];
        
        // The loop index is both the fielder's slot in defendingPlayers and his DefensePosition,
        // so defendingPlayers must be in enum order.
        for (var i = 0; i < defendingPlayers.Count; i++)
        {
            DefensePosition eDefensePosition = (DefensePosition)i;

            if ((eDefensePosition == DefensePosition.Catcher) || (eDefensePosition == DefensePosition.Pitcher))
            {
                defendingPlayers[i].InitPosition(playerDefenseTypePitcherCatcherPositions[i]);
                GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder(i, playerDefenseTypePitcherCatcherPositions[i]);
            }
            else if ((eDefensePosition == DefensePosition.FirstBase) || (eDefensePosition == DefensePosition.SecondBase) || (eDefensePosition == DefensePosition.ThirdBase) || (eDefensePosition == DefensePosition.Shortstop))
            {
                // A first baseman holding the runner is placed on the bag instead of at his
                // alignment spot.
                if ((eDefensePosition == DefensePosition.FirstBase) && (bHoldRunnerOnFirst))
                {
                    defendingPlayers[i].InitPosition(FielderBasePositions[1]);
                }
                else
                {
                    defendingPlayers[i].InitPosition(playerDefenseInfieldPositions[i]);
                }
                // The simulation records the fielder's angle and distance from home using his
                // alignment spot from the infield table, which it uses in its own calculations.
                GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder(i, playerDefenseInfieldPositions[i]);
            }
            else
            {
                defendingPlayers[i].InitPosition(playerDefenseTypeOutfieldPositions[i]);
                GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder(i, playerDefenseTypeOutfieldPositions[i]);
            }

            // After placement every fielder turns to face home plate before the pitch.
            defendingPlayers[i].SetFacing(Player.FacingState.FaceHomePlate, 0);
        }
    }

    /// <summary>
    /// This resolves which side the batter hits from for this plate appearance and sets it on the
    /// Batter. Batter.Handedness is read later for steal coverage and batting animations.
    /// </summary>
    private void InitBatterHandedness(PlayerData batterData, PlayerData pitcherData)
    {
        EHandedness eHandedness = batterData.Handedness;

        //If batter bats from both sides of the plate, he bats from the side opposite the pitcher's throwing hand.
        if (batterData.Handedness == EHandedness.Both)
        {
            // Only a left-handed pitcher makes a switch hitter bat right; any other pitcher
            // handedness sends him to the left side.
            if (pitcherData.Handedness == EHandedness.Left)
                eHandedness = EHandedness.Right;
            else
                eHandedness = EHandedness.Left;
        }

        Batter.SetHandedness(eHandedness);
    }

    /// <summary>
    /// This passes a ready-made trajectory and duration straight to the ball with a zero third
    /// argument, unlike LaunchBallAfterHit, which builds the path itself.
    /// </summary>
    public void LaunchBall(List<Vector3> trajectory, float flightDuration)
    {
        Ball.Launch(trajectory, flightDuration, 0f);
    }

    
    //Starts all defenders on their trajectory once the ball is hit.
    public void StartFieldersAfterBallHit()
    {
        // The index of the fielder chosen to catch a fly or popup; branches that do not need it
        // leave it unset.
        int iPositionCatchingFlyBall;
        // This flag stays false unless a branch finds runners who may be doubled off; it is passed
        // to CoverAllBases as the urgency of covering.
        bool bCoverBehindIsUrgent = false;
        Vector3 v3AdjustPoint;

        // Each hit result chooses who goes for the ball, who backs him up and who becomes the
        // relay man, then calls CoverAllBases. Grounder, extra-base and single branches depend on
        // the static fielder indices the simulation set beforehand.
        switch (GameplayManager.Instance.baseballSim.hitResult)
        {
            // These are catchable infield or near-infield balls: the nearest infielder or catcher
            // (or the pitcher, if allowed) takes it.
            case BaseballSim.EHitResult.Popout:
            case BaseballSim.EHitResult.Foulout:
            case BaseballSim.EHitResult.Lineout:
            case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
            case BaseballSim.EHitResult.BuntPopout:
                {
                    iPositionCatchingFlyBall = DeterminePositionWhoShouldCatchFlyBallOrPopup(true);
                    defendingPlayers[iPositionCatchingFlyBall].CatchBall(Ball);

                    if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.Popout)
                    {
                        // On an ordinary popout the nearest other outfielder also comes in as
                        // backup.
                        int iBackupOutfieldPosition = DetermineSecondaryOutfieldPositionWhoShouldCatchFlyBall(iPositionCatchingFlyBall);
                        defendingPlayers[iBackupOutfieldPosition].BackupCatchBall(Ball);
                    }

                    // On a lineout that may double off a runner, with fewer than two outs and any
                    // runner on, bases are covered urgently.
                    if ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts) && (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2))
                    {
                        if ((AppManager.Instance.ActiveGame.ManOnBase(1)) || (AppManager.Instance.ActiveGame.ManOnBase(2)) || (AppManager.Instance.ActiveGame.ManOnBase(3)))
                            bCoverBehindIsUrgent = true;
                    }

                    CoverAllBases(iPositionCatchingFlyBall, bCoverBehindIsUrgent);
                    // A pitcher making the catch turns toward his run direction shortly after the
                    // call.
                    if (iPositionCatchingFlyBall == (int)DefensePosition.Pitcher)
                        Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);

                    if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.Popout)
                    {
                        // When someone other than the pitcher or first baseman catches a popout,
                        // the pitcher jogs to 0.8 times the straightaway first-base spot, about
                        // (81.6,0,5.6) near first base, after 0.4 s.
                        if ((iPositionCatchingFlyBall != (int)DefensePosition.Pitcher) && (iPositionCatchingFlyBall != (int)DefensePosition.FirstBase))
                        {
                            v3AdjustPoint = TeamDefensePositions[0][(int)DefensePosition.FirstBase] * 0.8f;
                            defendingPlayers[(int)DefensePosition.Pitcher].RunToLocationSlowlyAfterShortDelay(v3AdjustPoint, 0.4f);
                        }
                    }

                    if ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.Popout) || (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout))
                    {
                        // Only a fielder still Idle, one not already given a catch or cover job
                        // above, drifts toward the popup. The second baseman is tried first and
                        // the shortstop only if the second baseman is busy.
                        if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.SecondBase].MoveALittleTowardCatchingPopup(Ball);
                        else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.Shortstop].MoveALittleTowardCatchingPopup(Ball);

                        // The center fielder also drifts in on a regular popout, but not on a bunt
                        // popout.
                        if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.Popout)
                        {
                            if (defendingPlayers[(int)DefensePosition.CenterField].State == Player.PlayerState.Idle)
                                defendingPlayers[(int)DefensePosition.CenterField].MoveALittleTowardCatchingPopup(Ball);
                        }
                    }
                }
                break;

            // A popup that is dropped: the chosen infielder or catcher errs on it, and the same
            // helpers drift toward it as on a popout.
            case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
                {
                    iPositionCatchingFlyBall = DeterminePositionWhoShouldCatchFlyBallOrPopup(true);
                    defendingPlayers[iPositionCatchingFlyBall].ErrorFlyBall(Ball);
                    CoverAllBases(iPositionCatchingFlyBall, bCoverBehindIsUrgent);

                    if (iPositionCatchingFlyBall == (int)DefensePosition.Pitcher)
                        Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);

                    if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                        defendingPlayers[(int)DefensePosition.SecondBase].MoveALittleTowardCatchingPopup(Ball);
                    else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                        defendingPlayers[(int)DefensePosition.Shortstop].MoveALittleTowardCatchingPopup(Ball);

                    // Unlike the popout branch, the center fielder drifts in whenever he is idle.
                    if (defendingPlayers[(int)DefensePosition.CenterField].State == Player.PlayerState.Idle)
                        defendingPlayers[(int)DefensePosition.CenterField].MoveALittleTowardCatchingPopup(Ball);

                    if ((iPositionCatchingFlyBall != (int)DefensePosition.Pitcher) && (iPositionCatchingFlyBall != (int)DefensePosition.FirstBase))
                    {
                        v3AdjustPoint = TeamDefensePositions[0][(int)DefensePosition.FirstBase] * 0.8f;
                        defendingPlayers[(int)DefensePosition.Pitcher].RunToLocationSlowlyAfterShortDelay(v3AdjustPoint, 0.4f);
                    }
                }
                break;

            // A dropped fly ball: the nearest outfielder errs and the next nearest outfielder
            // backs up. Bases are covered without urgency, and the nearest idle infielder sets up
            // as relay if one is available.
            case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
                {
                    int iMobilePositionToExclude;

                    iPositionCatchingFlyBall = DeterminePositionWhoShouldCatchFlyBallOrPopup(false);
                    defendingPlayers[iPositionCatchingFlyBall].ErrorFlyBall(Ball);

                    iMobilePositionToExclude = DetermineSecondaryOutfieldPositionWhoShouldCatchFlyBall(iPositionCatchingFlyBall);
                    defendingPlayers[iMobilePositionToExclude].BackupCatchBall(Ball);

                    CoverAllBases(iPositionCatchingFlyBall, bCoverBehindIsUrgent);

                    // DeterminePositionOfRelayMan returns -1 when no infielder other than the
                    // fielder on the ball is idle; the check skips the relay in that case.
                    int iRelayMan = DeterminePositionOfRelayMan(iPositionCatchingFlyBall);
                    if (iRelayMan != -1)
                    {
                        defendingPlayers[iRelayMan].SetUpRelayMan(Ball, false, true);
                    }
                }
                break;

            // This is the same as the one-base fly error, except that the outfielder misplays it
            // badly.
            case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
                {
                    int iMobilePositionToExclude;

                    iPositionCatchingFlyBall = DeterminePositionWhoShouldCatchFlyBallOrPopup(false);
                    defendingPlayers[iPositionCatchingFlyBall].ErrorFlyBallBadly(Ball);

                    iMobilePositionToExclude = DetermineSecondaryOutfieldPositionWhoShouldCatchFlyBall(iPositionCatchingFlyBall);
                    defendingPlayers[iMobilePositionToExclude].BackupCatchBall(Ball);

                    CoverAllBases(iPositionCatchingFlyBall, bCoverBehindIsUrgent);

                    int iRelayMan = DeterminePositionOfRelayMan(iPositionCatchingFlyBall);
                    if (iRelayMan != -1)
                    {
                        defendingPlayers[iRelayMan].SetUpRelayMan(Ball, false, true);
                    }
                }
                break;

            // The pursuers of a home run come from the statics the simulation set; bases are
            // covered without urgency and a relay man sets up.
            case BaseballSim.EHitResult.HomeRun:
            case BaseballSim.EHitResult.HomeRunWeak:
                {
                    int iRelayMan;

                    defendingPlayers[iPrimaryFielderForHomeRun].PursueHomeRun(Ball, true);
                    defendingPlayers[iSecondaryFielderForHomeRun].SecondaryPursueHomeRun(Ball);
                    CoverAllBases(iPrimaryFielderForHomeRun, false);
                    iRelayMan = DeterminePositionOfRelayMan(iPrimaryFielderForHomeRun);

                    if (iRelayMan != -1)
                    {
                        defendingPlayers[iRelayMan].SetUpRelayMan(Ball, false, false);
                    }
                }
                break;

            // On extra-base hits, the infielder who becomes relay man first feigns at the ball.
            // Setting him through SetInfielderToFeignAtOutfieldSingle also overwrites the shared
            // iInfielderForOutfieldSingle and sets fTimeToGoForOutfieldSingle to 1.5 s.
            case BaseballSim.EHitResult.Triple:
            case BaseballSim.EHitResult.DoubleRunnersScore:
            case BaseballSim.EHitResult.Double:
            case BaseballSim.EHitResult.DoubleRunnersTwoBases:
                {
                    int iRelayMan;

                    defendingPlayers[iPrimaryFielderForHomeRun].PursueExtraBaseHit(Ball);
                    defendingPlayers[iSecondaryFielderForHomeRun].SecondaryPursueExtraBaseHit(Ball);
                    CoverAllBases(iPrimaryFielderForHomeRun, false);
                    iRelayMan = DeterminePositionOfRelayMan(iPrimaryFielderForHomeRun);

                    if (iRelayMan != -1)
                    {
                        iInfielderForOutfieldSingle = iRelayMan;
                        SetInfielderToFeignAtOutfieldSingle(iRelayMan, 1.5f);
                        // The last argument is false only when the pitcher is the relay man.
                        defendingPlayers[iRelayMan].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle, iInfielderForOutfieldSingle != (int)DefensePosition.Pitcher);
                    }
                }
                break;

            // Catchable fly balls: the nearest outfielder catches, the next nearest backs up,
            // bases are covered and a relay man sets up. Urgency depends on whether runners are
            // expected to tag.
            case BaseballSim.EHitResult.FlyOutAllRunnersTag:
            case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
            case BaseballSim.EHitResult.FlyOut:
            case BaseballSim.EHitResult.FlyOutRunnersHold:
                {
                    int iMobilePositionToExclude;

                    iPositionCatchingFlyBall = DeterminePositionWhoShouldCatchFlyBallOrPopup(false);
                    defendingPlayers[iPositionCatchingFlyBall].CatchBall(Ball);

                    iMobilePositionToExclude = DetermineSecondaryOutfieldPositionWhoShouldCatchFlyBall(iPositionCatchingFlyBall);
                    defendingPlayers[iMobilePositionToExclude].BackupCatchBall(Ball);

                    // There is no urgency when runners hold or with two outs, since the catch ends
                    // the inning.
                    if ((GameplayManager.Instance.baseballSim.hitResult != BaseballSim.EHitResult.FlyOutRunnersHold) && (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2))
                    {
                        if ((AppManager.Instance.ActiveGame.ManOnBase(1)) || (AppManager.Instance.ActiveGame.ManOnBase(2)) || (AppManager.Instance.ActiveGame.ManOnBase(3)))
                        {
                            // With any runner on, a fly where all runners tag makes covering
                            // urgent.
                            if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.FlyOutAllRunnersTag)
                                bCoverBehindIsUrgent = true;
                        }
                        // A runner on third on a plain FlyOut or a FlyOutRunnerOnThirdTags also
                        // makes covering urgent.
                        if ((AppManager.Instance.ActiveGame.ManOnBase(3)) && ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.FlyOut) || (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.FlyOutRunnerOnThirdTags)))
                            bCoverBehindIsUrgent = true;

                        // On a plain FlyOut caught by the right fielder with a runner on second,
                        // covering is urgent as well.
                        if ((iPositionCatchingFlyBall == (int)DefensePosition.RightField) &&
                            (AppManager.Instance.ActiveGame.ManOnBase(2)) && (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.FlyOut))
                            bCoverBehindIsUrgent = true;
                    }
                    
                    CoverAllBases(iPositionCatchingFlyBall, bCoverBehindIsUrgent);

                    int iRelayMan = DeterminePositionOfRelayMan(iPositionCatchingFlyBall);
                    if (iRelayMan != -1)
                    {
                        defendingPlayers[iRelayMan].SetUpRelayMan(Ball, false, false);
                    }
                }
                break;

            //infield grounders
            case BaseballSim.EHitResult.GroundOutPossibleDP:
                // The fielder the simulation chose charges the grounder, and every base is covered
                // urgently because a force play is coming.
                defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                CoverAllBases(iPrimaryFielderForGrounder, true);

                if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);

                // When the pitcher fields a double-play ball with a runner on first and fewer than
                // two outs, the first idle middle infielder only turns to face the ball. The break
                // then skips the backup run below, so he stays near his spot.
                if ((iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher) && (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) && (AppManager.Instance.ActiveGame.ManOnBase(1)))
                {
                    if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                        defendingPlayers[(int)DefensePosition.SecondBase].SetFacing(Player.FacingState.FaceBall, 0.2f);
                    else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                        defendingPlayers[(int)DefensePosition.Shortstop].SetFacing(Player.FacingState.FaceBall, 0.2f);
                    break;
                }

                // Otherwise the first idle middle infielder, second baseman before shortstop, jogs
                // after 0.2 s to a point between the fielder's spot and his own (see
                // GetGrounderBackupPosition).
                if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.SecondBase].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.SecondBase), 0.2f);
                else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.Shortstop].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.Shortstop), 0.2f);

                break;

            // A fielding error on a grounder follows the double-play setup without the pitcher
            // special case.
            case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
                defendingPlayers[iPrimaryFielderForGrounder].ErrorHardGrounder(Ball);
                CoverAllBases(iPrimaryFielderForGrounder, true);

                if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.SecondBase].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.SecondBase), 0.2f);
                else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.Shortstop].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.Shortstop), 0.2f);

                break;

            // For these grounders the fielding animation depends on the simulation's hard-hit
            // flag, and bases are covered urgently.
            case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
            case BaseballSim.EHitResult.GroundOutRunnersAdvance:
            case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
            case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
            case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
                {
                    if (bGrounderIsHitHard)
                        defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                    else
                        defendingPlayers[iPrimaryFielderForGrounder].FieldSofterGrounder(Ball);

                    CoverAllBases(iPrimaryFielderForGrounder, true);

                    if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                        Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);

                    // The pitcher special case applies only to fielder's-choice grounders and
                    // poorly bunted lead-runner outs, with a runner on first and fewer than two
                    // outs.
                    if ((iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher) && (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) && (AppManager.Instance.ActiveGame.ManOnBase(1)) &&
                        ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleFieldersChoice) ||
                            (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.PoorBuntLeadRunnerOut)))
                    {
                        if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.SecondBase].SetFacing(Player.FacingState.FaceBall, 0.2f);
                        else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.Shortstop].SetFacing(Player.FacingState.FaceBall, 0.2f);
                        break;
                    }
                    else
                    {
                        if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.SecondBase].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.SecondBase), 0.2f);
                        else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                            defendingPlayers[(int)DefensePosition.Shortstop].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.Shortstop), 0.2f);
                    }
                }
                break;

            // The grounder is fielded cleanly and the error comes later on the throw (see
            // ErrorOneBaseOnGrounderThrow in StartFieldersAfterGrounderFielded), so the fielding
            // part matches a normal grounder.
            case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
                if (bGrounderIsHitHard)
                    defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                else
                    defendingPlayers[iPrimaryFielderForGrounder].FieldSofterGrounder(Ball);

                CoverAllBases(iPrimaryFielderForGrounder, true);
                if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                if (defendingPlayers[(int)DefensePosition.SecondBase].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.SecondBase].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.SecondBase), 0.2f);
                else if (defendingPlayers[(int)DefensePosition.Shortstop].State == Player.PlayerState.Idle)
                    defendingPlayers[(int)DefensePosition.Shortstop].RunToLocationSlowlyAfterShortDelay(GetGrounderBackupPosition(iPrimaryFielderForGrounder, (int)DefensePosition.Shortstop), 0.2f);
                break;

            // On singles the grounder fielder tries for the ball while iInfielderForOutfieldSingle
            // feigns and becomes the relay man. Bases are covered around the feigning infielder,
            // not the primary fielder.
            case BaseballSim.EHitResult.SingleRunnersTwoBases:
                defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                defendingPlayers[iInfielderForOutfieldSingle].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle, iInfielderForOutfieldSingle != (int)DefensePosition.Pitcher);
                CoverAllBases(iInfielderForOutfieldSingle, false);
                if (iInfielderForOutfieldSingle == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;

            // The grounder fielder errs on the ball, and the play then goes through the same
            // feign-and-relay setup as a single.
            case BaseballSim.EHitResult.SingleAndError:
                defendingPlayers[iPrimaryFielderForGrounder].ErrorHardGrounder(Ball);
                defendingPlayers[iInfielderForOutfieldSingle].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle, iInfielderForOutfieldSingle != (int)DefensePosition.Pitcher);
                CoverAllBases(iInfielderForOutfieldSingle, false);
                if (iInfielderForOutfieldSingle == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;

            case BaseballSim.EHitResult.SingleRunnersOneBase:
                defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                // Here the feign time is replaced by the ball's remaining flight time, so the
                // infielder's try lasts until the ball lands.
                fTimeToGoForOutfieldSingle = Ball.GetRemainingTimeToLanding();
                defendingPlayers[iInfielderForOutfieldSingle].InfielderMakeItLookLikeYourCatchingOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle);
                CoverAllBases(iInfielderForOutfieldSingle, false);
                if (iInfielderForOutfieldSingle == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;

            // Both branches of the bSingleIsAGrounder test make the same feign call, so the flag
            // does not change the result here.
            case BaseballSim.EHitResult.Single:
                defendingPlayers[iPrimaryFielderForGrounder].FieldHardGrounder(Ball);
                if (bSingleIsAGrounder)
                    defendingPlayers[iInfielderForOutfieldSingle].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle, iInfielderForOutfieldSingle != (int)DefensePosition.Pitcher);
                else
                    defendingPlayers[iInfielderForOutfieldSingle].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fTimeToGoForOutfieldSingle, iInfielderForOutfieldSingle != (int)DefensePosition.Pitcher);
                CoverAllBases(iInfielderForOutfieldSingle, false);
                if (iInfielderForOutfieldSingle == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;

            // The grounder fielder handles the softer ball poorly, and bases are covered without
            // urgency because the batter is safe.
            case BaseballSim.EHitResult.SingleOnBunt:
            case BaseballSim.EHitResult.InfieldSingle:
                defendingPlayers[iPrimaryFielderForGrounder].FieldSofterGrounderPoorly(Ball);
                CoverAllBases(iPrimaryFielderForGrounder, false);
                if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;

            // A ball in the hole is fielded softly but cleanly; the throw that follows is made in
            // StartFieldersAfterGrounderFielded.
            case BaseballSim.EHitResult.InfieldSingleInHole:
                defendingPlayers[iPrimaryFielderForGrounder].FieldSofterGrounder(Ball);
                CoverAllBases(iPrimaryFielderForGrounder, false);
                if (iPrimaryFielderForGrounder == (int)DefensePosition.Pitcher)
                    Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                break;
        }

        
    }

    //The fielder covering the base the runner is stealing gets ready to catch the throw and tag.
    public void StartFieldersAtBeginningOfSteal()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        if (activeGame.ManOnBase(2))
        {
            defendingPlayers[(int)DefensePosition.ThirdBase].CoverBaseAndPrepareToCatchThrow(3, Ball);
            defendingPlayers[(int)DefensePosition.ThirdBase].SetTagPoseFlag();
        }
        else
        {
            if (Batter.Handedness == EHandedness.Left)
            {
                defendingPlayers[(int)DefensePosition.Shortstop].CoverBaseAndPrepareToCatchThrow(2, Ball);
                defendingPlayers[(int)DefensePosition.Shortstop].SetTagPoseFlag();
            }
            else
            {
                defendingPlayers[(int)DefensePosition.SecondBase].CoverBaseAndPrepareToCatchThrow(2, Ball);
                defendingPlayers[(int)DefensePosition.SecondBase].SetTagPoseFlag();
            }
        }
    }

    /// <summary>
    /// The catcher (slot 1) receives the pitch by having the ball forced to him, and the catch
    /// sound plays at the ball's position.
    /// </summary>
    public void HaveCatcherCatchPitch()
    {
        defendingPlayers[(int)DefensePosition.Catcher].ForceBallToPlayer(Ball);
        GameplayManager.Instance.soundManager.PlayBallCaughtByCatcher(Ball.CurrentPosition());
    }

    //Catcher throws to the base being stolen, timed so the ball arrives relative to the runner as requested.
    public void HaveCatcherThrowBallOnStealAttempt(float fDeltaTimeForThrowToArriveRelativeToRunner, bool bIsPitchout)
    {
        if (bIsPitchout)
        {
            Vector3 v3CatcherQuickThrowLocation = new Vector3();

            v3CatcherQuickThrowLocation.y = 0f;

            if (Batter.Data.Handedness == EHandedness.Left)
            {
                v3CatcherQuickThrowLocation.x = -7f;
                v3CatcherQuickThrowLocation.z = -13f;
            }
            else
            {
                v3CatcherQuickThrowLocation.x = -13f;
                v3CatcherQuickThrowLocation.z = -7f;
            }

            defendingPlayers[1].InitPosition(v3CatcherQuickThrowLocation);
        }

        int iRunner;
        int iBase;

        // A runner on second means the steal is of third by runner 2; otherwise runner 1 is
        // stealing second.
        if (AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            iBase = 3;
            iRunner = 2;
        }
        else
        {
            iBase = 2;
            iRunner = 1;
        }

        // The runner's remaining time from where he is now, not from the base, is measured against
        // RunnerBasePositions.
        float fExpectedTimeForRunnerToReachBase = GetExpectedTimeForBaserunnerWithSuperAccelToReachBaseFromCurrentLocationAtCurrentSpeed(iRunner, iBase);

        float fActualDelay = STOLEN_BASE_THROW_DELAY;
        if (fDeltaTimeForThrowToArriveRelativeToRunner < STOLEN_BASE_OUT_BY_A_LONG_WAY_THRESHOLD)
            fActualDelay = STOLEN_BASE_THROW_SHORT_DELAY;

        // The ball's flight time is chosen so it arrives fDelta after the runner, counting the
        // wind-up delay. For example, a runner 3.0 s away with delta -0.1 (ball first) keeps the
        // 0.4 s delay, giving a 2.5 s flight. The catcher at (-10,0,-10) is about 142.8 units from
        // the second-base fielder spot (91,0,91), so the throw speed is about 57.1.
        float fExpectedTimeForBallToReachBase = fExpectedTimeForRunnerToReachBase + fDeltaTimeForThrowToArriveRelativeToRunner - fActualDelay;
        float fDistanceToBase = (defendingPlayers[1].GetCurrentLocation() - FielderBasePositions[iBase]).magnitude;

        float fSpeed;
        // If the flight time works out to exactly zero, the raw distance is used as the speed so
        // that the division is avoided.
        if (fExpectedTimeForBallToReachBase != 0)
            fSpeed = fDistanceToBase / fExpectedTimeForBallToReachBase;
        else
            fSpeed = fDistanceToBase;

        defendingPlayers[1].ThrowBallToBaseAfterDelay(iBase, fSpeed, fActualDelay, false);
    }

    /// <summary>
    /// Fields the ball for an extra-base attempt and throws so it reaches the base fDelta seconds
    /// relative to the runner. The target is home when a runner is on third, otherwise third. The
    /// runner object is the base minus one minus the bases already gained; for example, a man on
    /// third with one base gained targets home with runner 2.
    /// </summary>
    public void StartFieldersAndHaveFielderThrowBallOnExtraBaseAttempt(int iFielder, float fDeltaTimeForThrowToArriveRelativeToRunner, int iBasesGainedByRunnersBeforeExtraBaseChoice)
    {
        int iRunner;
        int iBase;

        // The fielder is given the ball outright before any timing is computed, so the distance
        // below is measured from where he stands.
        defendingPlayers[iFielder].ForceBallToPlayer(Ball);

        if (AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            iBase = 4;
            iRunner = 3 - iBasesGainedByRunnersBeforeExtraBaseChoice;
        }
        else
        {
            iBase = 3;
            iRunner = 2 - iBasesGainedByRunnersBeforeExtraBaseChoice;
        }

        // The catcher (slot 1) covers home, or the third baseman (slot 4) covers third. Whatever
        // they were doing is stopped first, so the cover order takes effect.
        if (iBase == 4)
        {
            defendingPlayers[1].StopWhatYoureDoing();
            defendingPlayers[1].CoverBaseAndPrepareToCatchThrow(4, Ball);
            defendingPlayers[1].SetTagPoseFlag();
        }
        else
        {
            defendingPlayers[4].StopWhatYoureDoing();
            defendingPlayers[4].CoverBaseAndPrepareToCatchThrow(3, Ball);
            defendingPlayers[4].SetTagPoseFlag();
        }

        float fExpectedTimeForRunnerToReachBase = GetExpectedTimeForBaserunnerWithSuperAccelToReachBaseFromCurrentLocationAtCurrentSpeed(iRunner, iBase);

        float fActualDelay = EXTRA_BASE_THROW_DELAY;
        if (fDeltaTimeForThrowToArriveRelativeToRunner < EXTRA_BASE_OUT_BY_A_LONG_WAY_THRESHOLD)
            fActualDelay = EXTRA_BASE_THROW_SHORT_DELAY;

        // This is the same timing rule as the steal throw, but with the 0.6 s normal delay and the
        // 0.4 s short delay.
        float fExpectedTimeForBallToReachBase = fExpectedTimeForRunnerToReachBase + fDeltaTimeForThrowToArriveRelativeToRunner - fActualDelay;
        float fDistanceToBase = (defendingPlayers[iFielder].GetCurrentLocation() - FielderBasePositions[iBase]).magnitude;

        float fSpeed;
        if (fExpectedTimeForBallToReachBase != 0)
            fSpeed = fDistanceToBase / fExpectedTimeForBallToReachBase;
        else
            fSpeed = fDistanceToBase;

        // The chance of throwing on a bounce.
        float throwOnBouncePercentage = 0.6f;
        
        // Throws over 265 units bounce with 85% probability instead of 60%.
        if (fDistanceToBase > 265f)
            throwOnBouncePercentage = 0.85f;
        
        if (UnityEngine.Random.Range(0f, 1f) < throwOnBouncePercentage)
        {
            defendingPlayers[iFielder].ThrowBallOnBounceToBaseAfterDelay(iBase, fSpeed, fActualDelay, false);
        }
        else
            defendingPlayers[iFielder].ThrowBallToBaseAfterDelay(iBase, fSpeed, fActualDelay, false);
    }    

    //If the ball is hit straight at a fielder (direct grounder), the backup is the middle point between the primary fielder and the backup.
    private Vector3 GetGrounderBackupPosition(int iGrounderFielder, int iMyPosition)
    {
        Vector3 v3Grounder = TeamDefensePositions[(int)defenseTypeInfield][iGrounderFielder];
        v3Grounder *= 1.15f;
        v3Grounder += TeamDefensePositions[(int)defenseTypeInfield][iMyPosition];
        v3Grounder *= 0.5f;

        return v3Grounder;
    }

    /// <summary>
    /// This starts a post-play toss only for an outfielder (index above Shortstop) with fewer than
    /// two outs and the bases empty. It sends a random-speed throw to second after a random 1.0–1.5
    /// s delay and returns true; otherwise it returns false and does nothing.
    /// </summary>
    public bool TossBallInFromOutfieldIfApprpriateAfterDelay(int iFieldingPlayerWithBall)
    {
        if ((iFieldingPlayerWithBall > (int)DefensePosition.Shortstop) &&
            (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(1)) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(2)) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(3)))
        {
            float fTossDelay = Random.Range(OUTFIELDER_MIN_DELAY_TIME_BEFORE_TOSSING_BALL_IN, OUTFIELDER_MAX_DELAY_TIME_BEFORE_TOSSING_BALL_IN);
            float fTossSpeed = Random.Range(POST_PLAY_TOSS_SPEED_MIN, POST_PLAY_TOSS_SPEED_MAX);

            defendingPlayers[iFieldingPlayerWithBall].ThrowBallToBaseAfterDelay(2, fTossSpeed, fTossDelay, false);

            return true;
        }

        return false;
    }

    /// <summary>
    /// With fewer than two outs and the bases empty, the fielder with the ball tosses it to second
    /// after a random 1.0–1.75 s delay at speed 40–60, and the call returns true. Whichever middle
    /// infielder is nearer second base covers it, and the other jogs back to his straightaway spot.
    /// </summary>
    public bool StartToTossBallAroundInfieldIfApprpriateAfterDelay(int iFieldingPlayerWithBall)
    {
        if ((AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(1)) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(2)) &&
            (!AppManager.Instance.ActiveGame.ManOnBase(3)))
        {
            float fTossDelay = Random.Range(INFIELDER_MIN_DELAY_TIME_BEFORE_TOSSING_BALL_AROUND, INFIELDER_MAX_DELAY_TIME_BEFORE_TOSSING_BALL_AROUND);
            float fTossSpeed = Random.Range(INFIELD_POST_PLAY_TOSS_SPEED_MIN, INFIELD_POST_PLAY_TOSS_SPEED_MAX);

            defendingPlayers[iFieldingPlayerWithBall].ThrowBallToBaseAfterDelay(2, fTossSpeed, fTossDelay, false);

            // Squared distances are enough to compare who is nearer and avoid a square root; a tie
            // goes to the second baseman.
            float distanceFromSecondBaseOfSecondBaseman = (defendingPlayers[(int)DefensePosition.SecondBase].GetCurrentLocation() - BasePositions[2]).sqrMagnitude;
            float distanceFromSecondBaseOfShortStop = (defendingPlayers[(int)DefensePosition.Shortstop].GetCurrentLocation() - BasePositions[2]).sqrMagnitude;

            if (distanceFromSecondBaseOfSecondBaseman <= distanceFromSecondBaseOfShortStop)
            {
                defendingPlayers[(int)DefensePosition.SecondBase].CoverBaseAndPrepareToCatchThrow(2, Ball);

                // The 20f * 20f threshold compares squared distance with 20 units. The infielder
                // who is not covering leaves after 0.2 s if he is already within 20 units of
                // second, or after 0.5 s otherwise.
                if (distanceFromSecondBaseOfShortStop < 20f * 20f)
                    fTossDelay = 0.2f;
                else
                    fTossDelay = 0.5f;

                defendingPlayers[(int)DefensePosition.Shortstop].StopWhatYoureDoing();
                defendingPlayers[(int)DefensePosition.Shortstop].RunToLocationSlowlyAfterShortDelay(TeamDefensePositions[0][(int)DefensePosition.Shortstop], fTossDelay);
            }
            else
            {
                defendingPlayers[(int)DefensePosition.Shortstop].CoverBaseAndPrepareToCatchThrow(2, Ball);

                if (distanceFromSecondBaseOfSecondBaseman < 20f * 20f)
                    fTossDelay = 0.2f;
                else
                    fTossDelay = 0.5f;

                defendingPlayers[(int)DefensePosition.SecondBase].StopWhatYoureDoing();
                defendingPlayers[(int)DefensePosition.SecondBase].RunToLocationSlowlyAfterShortDelay(TeamDefensePositions[0][(int)DefensePosition.SecondBase], fTossDelay);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Every fielder heads to the bench after a random delay: 40% leave at once, 40% after 0.5–3 s
    /// and 20% after 1.5–7 s. Each fielder also has an even chance of the flag passed as the second
    /// argument. The pitcher always leaves without delay. Then the batter and any active runner are
    /// queued to return to the bench.
    /// </summary>
    public void SendAllPlayersToBenchesForEndOfInning()
    {
        float fDelayTime, fProbDelay;
        bool bBenchDelaySubtractsFromWhenForNextPitch;
        // The loop covers exactly the nine positions and indexes defendingPlayers without a count
        // check.
        for (int i = 0; i < 9; i++)
        {
            fProbDelay = Random.Range(0f, 1f);
            if (fProbDelay < 0.4f)
                fDelayTime = 0f;
            else if (fProbDelay < 0.8f)
                fDelayTime = Random.Range(0.5f, 3f);
            else
                fDelayTime = Random.Range(1.5f, 7f);
            if (Random.Range(0f, 1f) < 0.5f)
                bBenchDelaySubtractsFromWhenForNextPitch = true;
            else
                bBenchDelaySubtractsFromWhenForNextPitch = false;

            if (i == (int)DefensePosition.Pitcher)
            {
                fDelayTime = 0;
                Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
            }

            defendingPlayers[i].RunToBenchAfterDelay(fDelayTime, bBenchDelaySubtractsFromWhenForNextPitch);
        }

        Batter.QueueRemoveImportantFlag();
        Batter.QueueFaceRunningDirection(false);
        Batter.QueueReturnToBench();

        // Runner objects are sent only if active, that is, only if their base was occupied at
        // Reset.
        if (IsRunnerActiveFromBase(1))
        {
            FirstBaseRunner.QueueRemoveImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
            FirstBaseRunner.QueueReturnToBench();
        }
        if (IsRunnerActiveFromBase(2))
        {
            SecondBaseRunner.QueueRemoveImportantFlag();
            SecondBaseRunner.QueueFaceRunningDirection(false);
            SecondBaseRunner.QueueReturnToBench();
        }
        if (IsRunnerActiveFromBase(3))
        {
            ThirdBaseRunner.QueueRemoveImportantFlag();
            ThirdBaseRunner.QueueFaceRunningDirection(false);
            ThirdBaseRunner.QueueReturnToBench();
        }
    }

    /// <summary>
    /// Called once a grounder is in a fielder's glove; it picks the base to throw to from the hit
    /// result, outs, occupied bases and the hit-and-run flag, and delegates to GetBallToBase or
    /// GetBallToEasiestBase.
    /// </summary>
    public void StartFieldersAfterGrounderFielded(int iFielderWithBall)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        switch (GameplayManager.Instance.baseballSim.hitResult)
        {
            case BaseballSim.EHitResult.GroundOutPossibleDP:
            case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
                // With two outs, any out ends the inning, so the fielder takes whichever force is
                // easiest.
                if ((activeGame.Scoreboard.Outs == 2) && (GameplayManager.Instance.isHitAndRun == false))
                {
                    if (activeGame.ManOnBase(1))
                    {
                        // A third baseman with runners on first and second chooses between first
                        // and third when he is within 20 units of third base. Otherwise the choice
                        // is between first and second.
                        if (activeGame.ManOnBase(2) && iFielderWithBall == (int)DefensePosition.ThirdBase)
                        {
                            Vector3 v3Target__ThirdBasePosition = BasePositions[3];
                            Vector3 v3CurrentLocation = defendingPlayers[iFielderWithBall].GetCurrentLocation();
                            v3CurrentLocation.y = 0f;
                            float fDistanceFromThirdBase = (v3Target__ThirdBasePosition - v3CurrentLocation).magnitude;
                            if (fDistanceFromThirdBase < 20f)
                                GetBallToEasiestBase(1, 3, iFielderWithBall);
                            else
                                GetBallToEasiestBase(1, 2, iFielderWithBall);
                        }
                        else
                        {
                            GetBallToEasiestBase(1, 2, iFielderWithBall);
                        }
                    }
                    else
                    {
                        GetBallToBase(1, iFielderWithBall, false, 0f);
                    }
                }
                else
                {
                    // With fewer than two outs or on a hit-and-run, a hit-and-run always goes to
                    // first. Otherwise a runner on first draws the throw to second for the lead
                    // force, and with first empty the throw goes to first.
                    if (GameplayManager.Instance.isHitAndRun == true)
                    {
                        GetBallToBase(1, iFielderWithBall, false, 0f);
                    }
                    else
                    {
                        if (activeGame.ManOnBase(1))
                        {
                            GetBallToBase(2, iFielderWithBall, false, 0f);
                        }
                        else
                        {
                            GetBallToBase(1, iFielderWithBall, false, 0f);
                        }
                    }
                }
                break;
            case BaseballSim.EHitResult.InfieldSingleInHole:
                GetBallToBase(1, iFielderWithBall, false, 0f);
                break;

            case BaseballSim.EHitResult.GroundOutRunnersAdvance:
            case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
                // Runners are allowed to advance, so the throw goes to first. The exception is two
                // outs with runners on first and second and the third baseman within 15 units of
                // third; he then picks the easier of first and third.
                if ((activeGame.Scoreboard.Outs == 2) && (GameplayManager.Instance.isHitAndRun == false))
                {
                    if (activeGame.ManOnBase(1))
                    {
                        if (activeGame.ManOnBase(2) && iFielderWithBall == (int)DefensePosition.ThirdBase)
                        {
                            Vector3 v3Target__ThirdBasePosition = BasePositions[3];
                            Vector3 v3CurrentLocation = defendingPlayers[iFielderWithBall].GetCurrentLocation();
                            v3CurrentLocation.y = 0f;
                            float fDistanceFromThirdBase = (v3Target__ThirdBasePosition - v3CurrentLocation).magnitude;
                            if (fDistanceFromThirdBase < 15f)
                                GetBallToEasiestBase(1, 3, iFielderWithBall);
                            else
                                GetBallToBase(1, iFielderWithBall, false, 0f);
                        }
                        else
                        {
                            GetBallToBase(1, iFielderWithBall, false, 0f);
                        }
                    }
                    else
                    {
                        GetBallToBase(1, iFielderWithBall, false, 0f);
                    }
                }
                else
                {
                    GetBallToBase(1, iFielderWithBall, false, 0f);
                }
                break;

            // The third argument makes GetBallToBase always throw and prepares the receiver to
            // miss, producing the throwing error.
            case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
                GetBallToBase(1, iFielderWithBall, true, 0f);
                break;

            case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
            case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
                // The throw goes to the most advanced occupied base, which is where the lead
                // runner is headed: home if third is occupied, then third, then second; with the
                // bases empty it goes to first.
                if (activeGame.ManOnBase(3))
                {
                    GetBallToBase(4, iFielderWithBall, false, 0f);
                }
                else if (activeGame.ManOnBase(2))
                {
                    GetBallToBase(3, iFielderWithBall, false, 0f);
                }
                else if (activeGame.ManOnBase(1))
                {
                    GetBallToBase(2, iFielderWithBall, false, 0f);
                }
                else
                {
                    GetBallToBase(1, iFielderWithBall, false, 0f);
                }
                break;
        }
    }

    /// <summary>
    /// Called when a throw reaches a base; decides whether the relay continues, such as the second
    /// half of a double play, or a throw behind a runner after a lineout.
    /// </summary>
    public void RestartFieldersWhenBallAtBase(int iBase, int iFieldingPlayerWithBall)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        switch (GameplayManager.Instance.baseballSim.hitResult)
        {
            case BaseballSim.EHitResult.GroundOutPossibleDP:
            case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
                // Only a ball arriving at second with fewer than two outs can start a second out
                // here.
                if ((iBase == 2) && (activeGame.Scoreboard.Outs < 2))
                {
                    if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleDP)
                    {
                        Vector3 v3BallLocation;
                        float fDistanceFromBallToBase, fTimeForBatterFromHomeToFirst, fPreWindUp, fDelay;

                        // For a batter faster than average no extra delay is allowed, so the relay
                        // to first goes as quickly as GetBallToBase allows.
                        if (GameplayManager.Instance.baseballSim.DoesCurrentBatterHaveAverageOrWorseSpeed() == false)
                        {
                            fDelay = 0f;
                        }
                        else
                        {
                            fTimeForBatterFromHomeToFirst = GameplayManager.Instance.baseballSim.GetRemainingTimeNeededForBatterToGetToFirstBase();
                            v3BallLocation = Ball.CurrentPosition();
                            v3BallLocation.y = 0f;
                            fDistanceFromBallToBase = (FielderBasePositions[1] - v3BallLocation).magnitude;
                            // The ball's flight time to first at speed 120. For example, a ball 90
                            // units from the first-base fielder spot takes 0.75 s. If the batter
                            // still needs 2.0 s, then 0.75 + 0.4 + 0.4 = 1.55 is under 2.0, so up
                            // to 0.8 s of random extra delay is allowed.
                            fPreWindUp = fDistanceFromBallToBase / 120f;
                            if ((fPreWindUp + STANDARD_THROW_DELAY + STANDARD_THROW_DELAY) < fTimeForBatterFromHomeToFirst)
                                fDelay = STANDARD_THROW_DELAY + STANDARD_THROW_DELAY;
                            else if ((fPreWindUp + STANDARD_THROW_DELAY) < fTimeForBatterFromHomeToFirst)
                                fDelay = STANDARD_THROW_DELAY;
                            else
                                fDelay = 0;
                        }
                        // The fDelay found above is passed as the maximum extra delay, and
                        // GetBallToBase adds a random amount between 0 and fDelay to its wind-up.
                        GetBallToBase(1, iFieldingPlayerWithBall, false, fDelay);
                    }
                    else
                    {
                        float fTimeForBatterFromHomeToFirst, fTimeForThrowerFromPreWindUpToFirst, fDistanceFromBallToBase, fActualDelay;
                        Vector3 v3BallLocation;

                        // The batter's speed is set to 35 before his remaining time is read, so
                        // the estimate below uses that speed.
                        Batter.currentSpeed = 35f;
                        fTimeForBatterFromHomeToFirst = GameplayManager.Instance.baseballSim.GetRemainingTimeNeededForBatterToGetToFirstBase();
                        // Adding the simulation's delta moves the target arrival time before or
                        // after the batter reaches first.
                        fTimeForBatterFromHomeToFirst = fTimeForBatterFromHomeToFirst + GameplayManager.Instance.baseballSim.GetDeltaTimeForFieldersChoiceThrowToFirstToArriveVsRunner();

                        v3BallLocation = Ball.CurrentPosition();
                        v3BallLocation.y = 0f;
                        fDistanceFromBallToBase = (FielderBasePositions[1] - v3BallLocation).magnitude;
                        fTimeForThrowerFromPreWindUpToFirst = fDistanceFromBallToBase / 120f;

                        // The throw is held so the ball arrives when the adjusted batter time
                        // says; if that would need less than the 0.4 s minimum wind-up, 0.4 s is
                        // used. For example, a batter time of 1.5 s and a flight of 0.5 s give a
                        // 1.0 s delay.
                        if (fTimeForBatterFromHomeToFirst < fTimeForThrowerFromPreWindUpToFirst + STANDARD_THROW_DELAY)
                            fActualDelay = STANDARD_THROW_DELAY;
                        else
                            fActualDelay = fTimeForBatterFromHomeToFirst - fTimeForThrowerFromPreWindUpToFirst;
                        defendingPlayers[iFieldingPlayerWithBall].ThrowBallToBaseAfterDelay(1, 120f, fActualDelay, false);

                        Vector3 v3Distance;
                        float fPitcherDistanceFromBase, fFirstBasemanDistanceFromBase;
                        v3Distance = defendingPlayers[(int)DefensePosition.Pitcher].GetCurrentLocation();
                        fPitcherDistanceFromBase = (FielderBasePositions[1] - v3Distance).magnitude;
                        v3Distance = defendingPlayers[(int)DefensePosition.FirstBase].GetCurrentLocation();
                        fFirstBasemanDistanceFromBase = (FielderBasePositions[1] - v3Distance).magnitude;
                        // Whichever of the first baseman and the pitcher is nearer the first-base
                        // fielder spot covers it; on a tie the pitcher does.
                        if (fFirstBasemanDistanceFromBase < fPitcherDistanceFromBase)
                            defendingPlayers[(int)DefensePosition.FirstBase].CoverBaseAndPrepareToCatchThrow(1, Ball);
                        else
                            defendingPlayers[(int)DefensePosition.Pitcher].CoverBaseAndPrepareToCatchThrow(1, Ball);
                    }
                }
                break;

            case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
                // With no outs, after the ball reaches one base, the throw goes on to second or
                // third if a runner is there and the ball is not already at that base.
                if (activeGame.Scoreboard.Outs == 0)
                {
                    if ((iBase != 2) && (AppManager.Instance.ActiveGame.ManOnBase(2)))
                    {
                        GetBallToBase(2, iFieldingPlayerWithBall, false, 0f);
                    }
                    else if ((iBase != 3) && (AppManager.Instance.ActiveGame.ManOnBase(3)))
                    {
                        GetBallToBase(3, iFieldingPlayerWithBall, false, 0f);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// On a lineout caught with fewer than two outs, the ball goes to the lowest occupied base,
    /// first before second before third, to double off that runner. Other results do nothing.
    /// </summary>
    public void RestartFieldersWhenBallCaughtOnFly(int iFieldingPlayerWithBall)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        switch (GameplayManager.Instance.baseballSim.hitResult)
        {
            case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(1))
                    {
                        GetBallToBase(1, iFieldingPlayerWithBall, false, 0f);
                    }
                    else if (AppManager.Instance.ActiveGame.ManOnBase(2))
                    {
                        GetBallToBase(2, iFieldingPlayerWithBall, false, 0f);
                    }
                    else if (AppManager.Instance.ActiveGame.ManOnBase(3))
                    {
                        GetBallToBase(3, iFieldingPlayerWithBall, false, 0f);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Both error handlers send the same fielder after the loose ball; the chase starts after the
    /// player's own error delay.
    /// </summary>
    public void RestartFieldersAfterFlyBallError(int iFielderWhoErroredIt)
    {
        defendingPlayers[iFielderWhoErroredIt].ChaseAndRetrieveBallAfterErrorDelay(Ball);
    }

    public void RestartFieldersAfterGrounderOrThrowingError(int iFielderWhoErroredIt)
    {
        defendingPlayers[iFielderWhoErroredIt].ChaseAndRetrieveBallAfterErrorDelay(Ball);
    }

    //Which position should take the lead and catch popups and fly balls. Infield positions (and also catcher) are for popups; outfield for fly balls.
    public int DeterminePositionWhoShouldCatchFlyBallOrPopup(bool bInfieldOrCatcher)
    {
        // The landing point is taken at height 8 as the target. The distance from each eligible
        // fielder's current transform position decides who takes the ball.
        Vector3 v3ShouldBeCaught = Ball.CurrentLandingPoint(8f);
        bool bUsePosition;
        int iPositionWhoShouldCatchFlyBall = -1;
        float fShortestDistance = float.MaxValue;

        for (int i = 0; i < defendingPlayers.Count; i++)
        {
            bUsePosition = true;
            
            // Outfielders are excluded for infield popups, and the flip below makes them the only
            // candidates for fly balls.
            if ((i == (int)(FieldingManager.DefensePosition.LeftField)) || (i == (int)(FieldingManager.DefensePosition.RightField)) || (i == (int)(FieldingManager.DefensePosition.CenterField)))
                bUsePosition = false;

            if (bInfieldOrCatcher == false)
                bUsePosition = !bUsePosition;

            // The pitcher's eligibility comes from the simulation alone and overrides the
            // infield/outfield split in both modes.
            if (i == (int)(FieldingManager.DefensePosition.Pitcher))
            {
                bUsePosition = baseballSim.IsPitcherAllowedToCatchCurrentFlyBallHitType();
            }

            if (bUsePosition)
            {
                // Squared distance is enough for picking the nearest and avoids a square root. A
                // strictly smaller value is needed to replace the leader, so on a tie the lower
                // index wins.
                float fDistance = (defendingPlayers[i].transform.position - v3ShouldBeCaught).sqrMagnitude;

                if (fDistance < fShortestDistance)
                {
                    iPositionWhoShouldCatchFlyBall = i;
                    fShortestDistance = fDistance;
                }
            }
        }

        // The result is -1 if no fielder was eligible; callers index defendingPlayers with it
        // directly.
        return iPositionWhoShouldCatchFlyBall;
    }

    //Finds which outfielder, other than the one making the catch, is closest to the point where the ball is about to land, so he can back up the play.
    public int DetermineSecondaryOutfieldPositionWhoShouldCatchFlyBall(int iPositionToExclude)
    {
        Vector3 v3ShouldBeCaught = Ball.CurrentLandingPoint(8f);

        int iSecondaryOutfieldPositionWhoShouldCatchFlyBall = -1;
        float fShortestDistance = float.MaxValue;

        // Only slots 6–8 are searched. If the excluded index is not an outfielder, all three
        // compete and the nearest one is returned.
        for (int i = (int)(FieldingManager.DefensePosition.LeftField); i <= (int)(FieldingManager.DefensePosition.RightField); i++)
        {
            if (i != iPositionToExclude)
            {
                float fDistance = (defendingPlayers[i].transform.position - v3ShouldBeCaught).sqrMagnitude;

                if (fDistance < fShortestDistance)
                {
                    iSecondaryOutfieldPositionWhoShouldCatchFlyBall = i;
                    fShortestDistance = fDistance;
                }
            }
        }

        return iSecondaryOutfieldPositionWhoShouldCatchFlyBall;
    }

    /// <summary>
    /// The static setters below store the simulation's choices for StartFieldersAfterBallHit. They
    /// do no range checks, so each index must be a valid DefensePosition slot.
    /// </summary>
    public static void SetFielderForGroundBall(int iWhichPosition)
    {
        iPrimaryFielderForGrounder = iWhichPosition;
    }

    public static void SetFielderToPursueHomeRunOrExtraBaseHit(int iWhichPosition)
    {
        iPrimaryFielderForHomeRun = iWhichPosition;
    }

    public static void SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(int iWhichPosition)
    {
        iSecondaryFielderForHomeRun = iWhichPosition;
    }

    /// <summary>
    /// This sets both the feigning infielder and how long his feign lasts;
    /// SetInfielderForTryingToCatchOutfieldSingle sets only the fielder and keeps the previous
    /// time.
    /// </summary>
    public static void SetInfielderToFeignAtOutfieldSingle(int iWhichPosition, float fTime)
    {
        iInfielderForOutfieldSingle = iWhichPosition;
        fTimeToGoForOutfieldSingle = fTime;
    }

    public static void SetInfielderForTryingToCatchOutfieldSingle(int iWhichPosition)
    {
        iInfielderForOutfieldSingle = iWhichPosition;
    }

    public static void SetFielderDirectionForHardGrounder(Vector3 incomingFielderPosition)
    {
        // The cross product with up turns the horizontal position a quarter turn within the ground
        // plane; for example, (1,0,0) gives (0,0,1). Unity's Normalize then makes it unit length
        // and leaves a near-zero input as zero.
        v3FielderDirectionForHardGrounder = Vector3.Cross(incomingFielderPosition, Vector3.up);
        v3FielderDirectionForHardGrounder.y = 0f;
        v3FielderDirectionForHardGrounder.Normalize();
    }

    public static void SetFielderDirectionForInfielderFeigningCatch(Vector3 incomingFielderPosition)
    {
        // This uses the same quarter-turn construction as SetFielderDirectionForHardGrounder,
        // stored for the feigning infielder.
        v3InfielderDirectionForFeigningCatch = Vector3.Cross(incomingFielderPosition, Vector3.up);
        v3InfielderDirectionForFeigningCatch.y = 0f;
        v3InfielderDirectionForFeigningCatch.Normalize();
    }

    public static void SetGroundBallIsHitHard(bool bHard)
    {
        bGrounderIsHitHard = bHard;
    }

    public static void SetSingleTypeIsGrounder(bool bGrounder)
    {
        bSingleIsAGrounder = bGrounder;
    }

    //Whichever idle infielder (first base to shortstop) is closest to the landing point, except the fielder making the play.
    public int DeterminePositionOfRelayMan(int iPositionToExclude)
    {
        int iIter;
        Vector3 v3ShouldBeCaught = Ball.CurrentLandingPoint(8f);
        int iPositionOfRelayMan = -1;
        float fShortestDistance = float.MaxValue;

        for (iIter = (int)(FieldingManager.DefensePosition.FirstBase); iIter <= (int)(FieldingManager.DefensePosition.Shortstop); iIter++)
        {
            // Only idle fielders qualify, so anyone already given a catch, backup or cover job
            // earlier in StartFieldersAfterBallHit is passed over.
            if ((iIter != iPositionToExclude) && (defendingPlayers[iIter].State == Player.PlayerState.Idle))
            {
                float fDistance = (defendingPlayers[iIter].transform.position - v3ShouldBeCaught).sqrMagnitude;

                if (fDistance < fShortestDistance)
                {
                    iPositionOfRelayMan = iIter;
                    fShortestDistance = fDistance;
                }
            }
        }

        // This returns -1 when no infielder is free; every caller in this class checks for -1.
        return iPositionOfRelayMan;
    }

    /// <summary>
    /// Editor-only debugging that draws the last batted ball's raw and curved paths as red spheres
    /// joined by lines while the game is running.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
            if (gravityTrajectory != null && gravityTrajectory.Count > 1)
            {
                for (int i = 0; i < gravityTrajectory.Count - 1; i++)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(gravityTrajectory[i], 0.2f);
                    Gizmos.DrawLine(gravityTrajectory[i], gravityTrajectory[i + 1]);
                }

                // The loop stops one short so it can draw a line to the next point, so the final
                // point's sphere is drawn separately here.
                Gizmos.DrawSphere(gravityTrajectory[gravityTrajectory.Count - 1], 0.2f);
            }

            if (endTrajectory != null && endTrajectory.Count > 1)
            {
                for (int i = 0; i < endTrajectory.Count - 1; i++)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(endTrajectory[i], 0.2f);
                    Gizmos.DrawLine(endTrajectory[i], endTrajectory[i + 1]);
                }

                Gizmos.DrawSphere(endTrajectory[endTrajectory.Count - 1], 0.2f);
            }
        }
    }

    /// <summary>
    /// Assigns a cover man to every base around the fielder making the play (iPositionToExclude).
    /// The fielder who would normally cover a base is replaced, or that base is left uncovered.
    /// bUrgent is passed to the cover calls, except where the pitcher takes first, which is always
    /// urgent.
    /// </summary>
    public void CoverAllBases(int iPositionToExclude, bool bUrgent)
    {
        FieldingManager.DefensePosition eTmpDefensePosition = (FieldingManager.DefensePosition)iPositionToExclude;

        // If the first baseman is the one on the ball, the pitcher covers first urgently and turns
        // toward his run direction.
        if (eTmpDefensePosition != FieldingManager.DefensePosition.FirstBase)
            CoverBase(1, FieldingManager.DefensePosition.FirstBase, bUrgent);
        else
        {
            CoverBase(1, FieldingManager.DefensePosition.Pitcher, true);
            Pitcher.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        }

        Vector3 v3TmpLandingPoint = Ball.CurrentLandingPoint(0f);

        // When the infield is shifted, the infielder placed near second by the shift covers it
        // unless he is the one on the ball. Otherwise the side of the play decides: the shortstop
        // covers when the first baseman, second baseman or right fielder has the ball, or when the
        // catcher or center fielder does and the landing point is on the first-base side (x > z).
        // For example, a ball landing at (150,0,60) that the center fielder plays sends the
        // shortstop to cover second.
        if ((defenseTypeInfield == DefenseType.ShiftForRighty) && (eTmpDefensePosition != FieldingManager.DefensePosition.SecondBase))
            CoverBase(2, FieldingManager.DefensePosition.SecondBase, bUrgent);
		else if ((defenseTypeInfield == DefenseType.ShiftForLefty) && (eTmpDefensePosition != FieldingManager.DefensePosition.Shortstop))
			CoverBase(2, FieldingManager.DefensePosition.Shortstop, bUrgent);
        else if (((eTmpDefensePosition == FieldingManager.DefensePosition.FirstBase) || 
			(eTmpDefensePosition == FieldingManager.DefensePosition.SecondBase) || 
			(eTmpDefensePosition == FieldingManager.DefensePosition.RightField) || 
			(eTmpDefensePosition == FieldingManager.DefensePosition.Catcher || eTmpDefensePosition == FieldingManager.DefensePosition.CenterField) && v3TmpLandingPoint.x > v3TmpLandingPoint.z))
            CoverBase(2, FieldingManager.DefensePosition.Shortstop, bUrgent);
        else
            CoverBase(2, FieldingManager.DefensePosition.SecondBase, bUrgent);

        // No one replaces the third baseman when he is on the ball, so third goes uncovered.
        if (eTmpDefensePosition != FieldingManager.DefensePosition.ThirdBase)
            CoverBase(3, FieldingManager.DefensePosition.ThirdBase, bUrgent);

        // If the catcher is on the ball: on popouts the pitcher drifts to 0.75 times his rubber
        // spot, about (32.08,0,32.08), after 0.4 s; on anything else he covers home very slowly.
        if (eTmpDefensePosition != FieldingManager.DefensePosition.Catcher)
            CoverBase(4, FieldingManager.DefensePosition.Catcher, bUrgent);
        else if ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.Popout) || (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout))
        {
            Vector3 v3AdjustPoint = TeamDefensePositions[0][(int)DefensePosition.Pitcher] * 0.75f;
            defendingPlayers[(int)DefensePosition.Pitcher].RunToLocationSlowlyAfterShortDelay(v3AdjustPoint, 0.4f);
        }
        else
            CoverBaseVerySlowly(4, FieldingManager.DefensePosition.Pitcher);
    }

    //Covers a single base.
    public void CoverBase(int iBase, FieldingManager.DefensePosition defensePosition, bool bUrgent)
    {
        defendingPlayers[(int)defensePosition].CoverBase(iBase, bUrgent, false);
    }

    public void CoverBaseVerySlowly(int iBase, FieldingManager.DefensePosition defensePosition)
    {
        defendingPlayers[(int)defensePosition].CoverBaseVerySlowly(iBase);
    }

    void Update()
    {
    }

    /// <summary>
    /// Builds the batted ball's path with gravity from start to target at the given speed and bends
    /// it sideways with AfterHitCurve scaled by curveMultiplier. It launches the ball along the
    /// curved path and hands back a spin axis. The path needs at least two points, because the axis
    /// reads the first two.
    /// </summary>
    public void LaunchBallAfterHit(Vector3 ballStartPos, Vector3 target, float speed, float curveMultiplier, out Vector3 v3RotationAxis)
    {
        var time = 0f;
        // The total flight time comes from the straight gravity solution and is reused for the
        // curved path, so the curve changes the shape but not the duration.
        time = TrajectoryManager.CalculateTotalTime(ballStartPos, target, speed);

        List<Vector3> gravityTrajecory = new List<Vector3>();
        TrajectoryManager.CalculateGravityTrajectory(gravityTrajecory, ballStartPos, target, speed);
        {
            // The uncurved points are copied before the offset is applied to the local list, which
            // keeps a separate record of both paths for OnDrawGizmos.
            gravityTrajectory.Clear();
            gravityTrajectory.AddRange(gravityTrajecory);
        }

        TrajectoryManager.ApplyTrajectoryOffsetCurved(gravityTrajecory, AfterHitCurve, curveMultiplier);
        
        {
            endTrajectory.Clear();
            endTrajectory.AddRange(gravityTrajecory);
        }

        Ball.Launch(gravityTrajecory, time, 0f);

        //The rotation axis comes from the start of the trajectory instead of the target position, because the ball does not always reach the end, which would give irregular rotation rendering
        v3RotationAxis = gravityTrajecory[1] - gravityTrajecory[0];
    }

    //The fielder (iFielderWithBall) is going to the base (iBase)
    private void GetBallToBase(int iBase, int iFielderWithBall, bool bMustThrowAndThrowPoorlyForError, float fMaxDelayExtensionTime)
    {
        int iPositionOfBaseCoveringThrow, iPositionOfSecondaryBaseCoveringThrow;

        Vector3 v3PositionOfTarget;

        switch (iBase)
        {
            // Any base value outside 2–4 takes the first-base branch when choosing who covers.
            default:
            case 1: //first base
                {
                    // The first baseman takes throws at first unless he has the ball himself, in
                    // which case the pitcher covers.
                    if (iFielderWithBall != (int)DefensePosition.FirstBase)
                        iPositionOfBaseCoveringThrow = (int)DefensePosition.FirstBase;
                    else
                        iPositionOfBaseCoveringThrow = (int)DefensePosition.Pitcher;

                    
                    // On double-play and fielder's-choice grounders, the pitcher is a second
                    // option to take the throw at first, unless he is the fielder with the ball.
                    if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleDP || GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleFieldersChoice)
                    {
                        if (iPositionOfBaseCoveringThrow == (int)DefensePosition.FirstBase)
                        {
                            if (iFielderWithBall != (int)DefensePosition.Pitcher)
                                iPositionOfSecondaryBaseCoveringThrow = (int)DefensePosition.Pitcher;
                            else
                                iPositionOfSecondaryBaseCoveringThrow = -1;
                        }
                        else
                        {
                            iPositionOfSecondaryBaseCoveringThrow = -1;
                        }
                    }
                    else
                    {
                        iPositionOfSecondaryBaseCoveringThrow = -1;
                    }
                    v3PositionOfTarget = BasePositions[iBase];
                }
                break;

            case 2: //second base
                // The shortstop takes throws at second from anyone but the middle infielders, with
                // the second baseman as second option. Each middle infielder throws to the other.
                if ((iFielderWithBall != (int)DefensePosition.SecondBase) && (iFielderWithBall != (int)DefensePosition.Shortstop))
                {
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.Shortstop;
                    iPositionOfSecondaryBaseCoveringThrow = (int)DefensePosition.SecondBase;
                }
                else if (iFielderWithBall == (int)DefensePosition.SecondBase)
                {
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.Shortstop;
                    iPositionOfSecondaryBaseCoveringThrow = -1;
                }
                else
                {
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.SecondBase;
                    iPositionOfSecondaryBaseCoveringThrow = -1;
                }
                v3PositionOfTarget = BasePositions[iBase];
                break;

            case 3: //third base
                // If the third baseman has the ball at third, no one is named to cover; the
                // distance check below then always favours running the ball to the base.
                if (iFielderWithBall != (int)DefensePosition.ThirdBase)
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.ThirdBase;
                else
                    iPositionOfBaseCoveringThrow = -1;
                iPositionOfSecondaryBaseCoveringThrow = -1;
                v3PositionOfTarget = BasePositions[iBase];
                break;

            case 4: //home plate
                // The catcher covers home unless he has the ball, in which case the pitcher does.
                if (iFielderWithBall != (int)DefensePosition.Catcher)
                {
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.Catcher;
                    iPositionOfSecondaryBaseCoveringThrow = -1;
                }
                else
                {
                    iPositionOfBaseCoveringThrow = (int)DefensePosition.Pitcher;
                    iPositionOfSecondaryBaseCoveringThrow = -1;
                }
                v3PositionOfTarget = BasePositions[iBase];
                break;
        }

        float fLen, fDistanceToThrowPosition, fDistanceToSecondaryThrowPosition;
        Vector3 v3TmpLoc = defendingPlayers[iFielderWithBall].GetCurrentLocation();
        v3TmpLoc.y = 0f;
        // This is the fielder's flat distance to the base. It decides running versus throwing and
        // also sets the flight time below.
        fLen = (v3PositionOfTarget - v3TmpLoc).magnitude;

        // A fielder already standing exactly on the base is reported to GameplayManager as
        // touching it with the ball, and nothing else is started.
        if (fLen == 0)
        {
            GameplayManager.Instance.bFielderTouchingBaseWithBall = true;
            GameplayManager.Instance.iBaseTouchedByFielder = iBase;
            GameplayManager.Instance.iFieldingPlayerWithBall = iFielderWithBall;
            return;
        }

        // A missing receiver gets a distance of 100000, so he never wins any comparison below.
        if (iPositionOfBaseCoveringThrow != -1)
        {
            v3TmpLoc = defendingPlayers[iPositionOfBaseCoveringThrow].GetCurrentLocation();
            v3TmpLoc.y = 0f;
            fDistanceToThrowPosition = (v3PositionOfTarget - v3TmpLoc).magnitude;
        }
        else
            fDistanceToThrowPosition = 100000f;

        if (iPositionOfSecondaryBaseCoveringThrow != -1)
        {
            v3TmpLoc = defendingPlayers[iPositionOfSecondaryBaseCoveringThrow].GetCurrentLocation();
            v3TmpLoc.y = 0f;
            fDistanceToSecondaryThrowPosition = (v3PositionOfTarget - v3TmpLoc).magnitude;
        }
        else
            fDistanceToSecondaryThrowPosition = 100000f;

        int iFielderPositionForThrow = -1;

        // This is a first baseman with the ball at some distance from the bag and the pitcher
        // covering. For example, with the first baseman 30 units away and the pitcher 40 away, 30
        // + 20 > 40 holds, so the pitcher is sent urgently. The distance is reset to 41, which
        // fails the run-it-yourself test and makes the first baseman toss to him.
        if ((iBase == 1) && (iFielderWithBall == (int)DefensePosition.FirstBase) && (iPositionOfBaseCoveringThrow == (int)DefensePosition.Pitcher))
        {
            if (((fLen > 25f) && (fLen + 20f > fDistanceToThrowPosition)) || ((fLen > 15f) && (fLen + 8f > fDistanceToThrowPosition)))
            {
                defendingPlayers[(int)DefensePosition.Pitcher].CoverBase(1, true, false);

                fLen = fDistanceToThrowPosition + 1f;
                if (fLen < 5f)
                    fLen = 5f;
            }
        }

        // The fielder runs the ball to the base himself when he is nearer than both receivers or
        // within 5 units, and the receiver is stopped. A forced poor throw skips this and always
        // throws.
        if (((fLen < fDistanceToThrowPosition) && (fLen < fDistanceToSecondaryThrowPosition)) || (fLen < 5f))
        {
            //We're close enough to base - we can just run straight there and not bother throwing - let takeover player know we are
            if ((bMustThrowAndThrowPoorlyForError == false))
            {
                defendingPlayers[iFielderWithBall].RunToBaseWithBall(iBase);
                if (iPositionOfBaseCoveringThrow != -1)
                    defendingPlayers[iPositionOfBaseCoveringThrow].StopWhatYoureDoing();
                return;
            }
        }

        // The nearer receiver takes the throw; on a tie the secondary receiver does, and if both
        // are missing the result is -1 and no throw is made.
        if (fDistanceToThrowPosition < fDistanceToSecondaryThrowPosition)
            iFielderPositionForThrow = iPositionOfBaseCoveringThrow;
        else
            iFielderPositionForThrow = iPositionOfSecondaryBaseCoveringThrow;

        if (iFielderPositionForThrow != -1)
        {
            float fThrowDelay, fSpeed, fPossibleMinimumDelayToGetToSpot;

            // This is the receiver's estimated time to reach the base, used so the ball is not
            // sent before he can be there.
            fPossibleMinimumDelayToGetToSpot = GetLongestPossibleTimeForFielderToGetToSpotFromCurrentLocation(iFielderPositionForThrow, v3PositionOfTarget, true);

            // Throws shorter than 25 units go at speed 75 with the slow wind-up. Longer ones start
            // at speed 120 with the standard wind-up, plus any random extension.
            if (fLen < 25f)
            {
                fThrowDelay = SLOW_THROW_DELAY;
                // fSpeed here holds the ball's flight time, distance over throw speed; for
                // example, 15 units at 75 gives 0.2 s.
                fSpeed = fLen / 75f;

                if (bMustThrowAndThrowPoorlyForError)
                    defendingPlayers[iFielderPositionForThrow].CoverBaseAndPrepareToErrorPoorThrow(iBase, Ball);
                else
                {
                    defendingPlayers[iFielderPositionForThrow].CoverBaseAndPrepareToCatchThrow(iBase, Ball);

                    if (IsThisATagNeededSituationAtBase(iBase) == true)
                        defendingPlayers[iFielderPositionForThrow].SetTagPoseFlag();
                }

                // If wind-up plus flight already outlasts the receiver's run, the throw goes after
                // the plain wind-up. Otherwise the wind-up grows so the arrival matches his run,
                // plus 10%. For example, with a 0.2 s flight and a receiver 1.5 s away, the delay
                // becomes (0.4 + 1.5 - 0.2) × 1.1 = 1.87 s.
                if (fSpeed + fThrowDelay > fPossibleMinimumDelayToGetToSpot)
                    defendingPlayers[iFielderWithBall].ThrowBallToBaseAfterDelay(iBase, 75f, fThrowDelay, bMustThrowAndThrowPoorlyForError);
                else
                {
                    fThrowDelay = fThrowDelay + fPossibleMinimumDelayToGetToSpot - fSpeed;
                    fThrowDelay = fThrowDelay * 1.1f;
                    defendingPlayers[iFielderWithBall].ThrowBallToBaseAfterDelay(iBase, 75f, fThrowDelay, bMustThrowAndThrowPoorlyForError);
                }
            }
            else
            {
                fThrowDelay = STANDARD_THROW_DELAY;
                if (fMaxDelayExtensionTime > 0f)
                {
                    fThrowDelay = fThrowDelay + UnityEngine.Random.Range(0f, fMaxDelayExtensionTime);
                }
                fSpeed = fLen / 120f;

                if (bMustThrowAndThrowPoorlyForError)
                    defendingPlayers[iFielderPositionForThrow].CoverBaseAndPrepareToErrorPoorThrow(iBase, Ball);
                else
                {
                    defendingPlayers[iFielderPositionForThrow].CoverBaseAndPrepareToCatchThrow(iBase, Ball);

                    if (IsThisATagNeededSituationAtBase(iBase) == true)
                        defendingPlayers[iFielderPositionForThrow].SetTagPoseFlag();

                    // On a double-play or fielder's-choice throw to first with a runner on first
                    // and fewer than two outs, whichever of the pitcher and the first baseman is
                    // not taking the throw jogs back to his straightaway spot after 0.4 s.
                    if ((AppManager.Instance.ActiveGame.ManOnBase(1)) && (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) && (iBase == 1))
                    {
                        if ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleDP) || (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleFieldersChoice))
                        {
                            if ((iFielderPositionForThrow == (int)DefensePosition.FirstBase) && (iFielderWithBall != (int)DefensePosition.Pitcher))
                            {
                                defendingPlayers[(int)DefensePosition.Pitcher].StopWhatYoureDoing();
                                defendingPlayers[(int)DefensePosition.Pitcher].RunToLocationSlowlyAfterShortDelay(TeamDefensePositions[0][(int)DefensePosition.Pitcher], 0.4f);
                            }
                            else if ((iFielderPositionForThrow == (int)DefensePosition.Pitcher) && (iFielderWithBall != (int)DefensePosition.FirstBase))
                            {
                                defendingPlayers[(int)DefensePosition.FirstBase].StopWhatYoureDoing();
                                defendingPlayers[(int)DefensePosition.FirstBase].RunToLocationSlowlyAfterShortDelay(TeamDefensePositions[0][(int)DefensePosition.FirstBase], 0.4f);
                            }
                        }
                    }
                }

                // If the fast throw would arrive too early, the throw switches to speed 75 with a
                // fresh slow wind-up and random extension. The same 10% padded stretch applies
                // when even that arrives first.
                if (fSpeed + fThrowDelay > fPossibleMinimumDelayToGetToSpot)
                    defendingPlayers[iFielderWithBall].ThrowBallToBaseAfterDelay(iBase, 120f, fThrowDelay, bMustThrowAndThrowPoorlyForError);
                else
                {
                    fThrowDelay = SLOW_THROW_DELAY;
                    if (fMaxDelayExtensionTime > 0f)
                    {
                        fThrowDelay = fThrowDelay + UnityEngine.Random.Range(0f, fMaxDelayExtensionTime);
                    }
                    fSpeed = fLen / 75f;
                    if ((fSpeed + fThrowDelay > fPossibleMinimumDelayToGetToSpot))
                    {
                        defendingPlayers[iFielderWithBall].ThrowBallToBaseAfterDelay(iBase, 75f, fThrowDelay, bMustThrowAndThrowPoorlyForError);
                    }
                    else
                    {
                        fThrowDelay = fThrowDelay + fPossibleMinimumDelayToGetToSpot - fSpeed;
                        fThrowDelay = fThrowDelay * 1.1f;
                        defendingPlayers[iFielderWithBall].ThrowBallToBaseAfterDelay(iBase, 75f, fThrowDelay, bMustThrowAndThrowPoorlyForError);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This returns true only on lead-runner-out results. A throw home needs a tag when first or
    /// second is empty, and a throw to third needs a tag when first is empty. Every other case
    /// returns false, so the receiver takes a plain force catch.
    /// </summary>
    private bool IsThisATagNeededSituationAtBase(int iBase)
    {
        bool bResult = false;

        if ((GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.PoorBuntLeadRunnerOut) || (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut))
        {
            if (iBase == 4)
            {
                if ((AppManager.Instance.ActiveGame.ManOnBase(1) == false) || (AppManager.Instance.ActiveGame.ManOnBase(2) == false))
                    bResult = true;
            }
            else if (iBase == 3)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(1) == false)
                    bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Chooses between two bases by distance from the fielder and then calls GetBallToBase for the
    /// chosen one.
    /// </summary>
    private void GetBallToEasiestBase(int iBase1, int iBase2, int iFielderWithBall)
    {
        Vector3 v3PositionOfBase1 = BasePositions[iBase1];
        Vector3 v3PositionOfBase2;
        Vector3 v3TmpLoc = defendingPlayers[iFielderWithBall].GetCurrentLocation();
        v3TmpLoc.y = 0f;
        float fDistanceFromBase1 = (v3PositionOfBase1 - v3TmpLoc).magnitude;
        v3PositionOfBase2 = BasePositions[iBase2];
        float fDistanceFromBase2 = (v3PositionOfBase2 - v3TmpLoc).magnitude;

        // A fielder within 30 units of either base simply takes the nearer one.
        if ((fDistanceFromBase1 < 30f) || (fDistanceFromBase2 < 30f))
        {
            if (fDistanceFromBase1 < fDistanceFromBase2)
                GetBallToBase(iBase1, iFielderWithBall, false, 0f);
            else
                GetBallToBase(iBase2, iFielderWithBall, false, 0f);
            return;
        }

        // Beyond that, a base less than half as far as the other wins. Otherwise first base is
        // preferred unless the fielder is the first baseman, who then goes to second if it is an
        // option, or else to the nearer base. For example, a third baseman 40 units from third and
        // 70 from first throws to first.
        if (fDistanceFromBase1 < (fDistanceFromBase2 * 0.5f))
            GetBallToBase(iBase1, iFielderWithBall, false, 0f);
        else if (fDistanceFromBase2 < (fDistanceFromBase1 * 0.5f))
            GetBallToBase(iBase2, iFielderWithBall, false, 0f);
        else if ((iBase1 == 1) || (iBase2 == 1))
        {
            if (iFielderWithBall != (int)DefensePosition.FirstBase)
                GetBallToBase(1, iFielderWithBall, false, 0f);
            else if ((iBase1 == 2) || (iBase2 == 2))
                GetBallToBase(2, iFielderWithBall, false, 0f);
            else if (fDistanceFromBase1 < fDistanceFromBase2)
                GetBallToBase(iBase1, iFielderWithBall, false, 0f);
            else
                GetBallToBase(iBase2, iFielderWithBall, false, 0f);
        }
        else if (fDistanceFromBase1 < fDistanceFromBase2)
            GetBallToBase(iBase1, iFielderWithBall, false, 0f);
        else
            GetBallToBase(iBase2, iFielderWithBall, false, 0f);
    }

    /// <summary>
    /// Estimates a fielder's flat run time to a spot. The only call here passes true, which treats
    /// the run as accelerating at 35 to a top speed of 35 over the first 17.5 units. For example,
    /// 10 units take sqrt(20/35), about 0.76 s, and 52.5 units take 1 + 35/35 = 2.0 s.
    /// </summary>
    private float GetLongestPossibleTimeForFielderToGetToSpotFromCurrentLocation(int iFielder, Vector3 v3Spot, bool bCanGoSuperFast)
    {
        // Only the spot is flattened; the fielder's current location is used with its own height.
        v3Spot.y = 0f;

        float fLongestTime;
        float fDelta = (v3Spot - defendingPlayers[iFielder].GetCurrentLocation()).magnitude;
        float fSuperSpeed;

        if (bCanGoSuperFast == true)
            fSuperSpeed = 1f;
        else
            fSuperSpeed = 2.5925925f;

        float fDistToMaxSpeed = (35f * fSuperSpeed) / 2f;

        if (fDistToMaxSpeed > fDelta)
        {
            fLongestTime = (float)System.Math.Sqrt(2f * fDelta / 35.0);
        }
        else
        {
            float fDistAtMaxSpeed = fDelta - fDistToMaxSpeed;
            float fTimeAtMaxSpeed = fDistAtMaxSpeed / 35f;
            fLongestTime = fSuperSpeed + fTimeAtMaxSpeed;
        }

        return fLongestTime;
    }

    /// <summary>
    /// Finds the top of the outfield or foul wall along a ray from home at the given angle. 0
    /// degrees points along +x (first-base side) and 90 along +z. A second ray is cast down from
    /// 100 units above a point just past the wall to hit the wall-height collider. If either ray
    /// misses within 1000 units, (300,100,300) is returned.
    /// </summary>
    public Vector3 GetWallPosAndHeight(float angle)
    {
        Vector3 origin = BasePositions[0] + Vector3.up * 0.1f;
        // With a zero magnitude delta, RotateTowards only turns the direction, keeping its length;
        // it also stops at the target, so angles beyond 90 give +z.
        Vector3 dir = Vector3.RotateTowards(Vector3.right, Vector3.forward, angle * Mathf.Deg2Rad, 0);
        RaycastHit hit;

        // The two named layers are combined into one mask, so the ray stops at whichever wall type
        // it meets first.
        int layer = (1 << LayerMask.NameToLayer("CollisionInFieldWall")) | (1 << LayerMask.NameToLayer("CollisionFoulWall"));

        if (Physics.Raycast(origin, dir, out hit, 1000, layer))
        {
            RaycastHit hit2;
            int layertop = (1 << LayerMask.NameToLayer("CollisionWallHeight"));
            Vector3 pos = hit.point + dir * 0.2f + Vector3.up * 100;
            if (Physics.Raycast(pos, Vector3.down, out hit2, 1000, layertop))
            {
                return hit2.point;
            }
        }
        return new Vector3(300, 100, 300);
    }

    /// <summary>
    /// This casts from any ground position, lifted 0.1 so the ray does not start inside the ground,
    /// along the normalized direction against the same two wall layers. It returns the hit point,
    /// or (300,0,300) when nothing is hit within 1000 units.
    /// </summary>
    public static Vector3 GetWallPosFromPlayerPosition(Vector3 origin, Vector3 dir)
    {
        origin = origin + Vector3.up * 0.1f;
        dir.Normalize();
        RaycastHit hit;
        int layer = (1 << LayerMask.NameToLayer("CollisionInFieldWall")) | (1 << LayerMask.NameToLayer("CollisionFoulWall"));
        if (Physics.Raycast(origin, dir, out hit, 1000, layer))
        {
            return hit.point;
        }
        return new Vector3(300, 0, 300);
    }

    /// <summary>
    /// Queues every runner's steps for the hit result: the batter and each runner on an occupied
    /// base get an ordered list of runs, stops, facings, celebrations and bench returns.
    /// IsAnyRunnerDoingImportantAction reads the important flag, so where QueueRemoveImportantFlag
    /// sits in a queue decides how long that runner holds up the end of the play.
    /// </summary>
    public void StartBaserunnersAfterBallHit()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        Batter.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        Batter.QueueSetImportantFlag();

        // Runners on occupied bases are reset to idle before their new queue is built and are
        // marked important from the start.
        if (activeGame.ManOnBase(1))
        {
            FirstBaseRunner.SetIdle();
            FirstBaseRunner.QueueSetImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
        }

        if (activeGame.ManOnBase(2))
        {
            SecondBaseRunner.SetIdle();
            SecondBaseRunner.QueueSetImportantFlag();
            SecondBaseRunner.QueueFaceRunningDirection(false);
        }

        if (activeGame.ManOnBase(3))
        {
            ThirdBaseRunner.SetIdle();
            ThirdBaseRunner.QueueSetImportantFlag();
            ThirdBaseRunner.QueueFaceRunningDirection(false);
        }

        switch (GameplayManager.Instance.baseballSim.hitResult)
        {
            // On a double-play ball with fewer than two outs and a runner on first, the batter
            // jogs a little slower than normal and peels off to the bench, and the runner from
            // first is forced out at second. With no one on first, the other runners just return
            // to their bases.
            case BaseballSim.EHitResult.GroundOutPossibleDP:
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        Batter.QueueRemoveImportantFlag();
                        Batter.QueueDelayUntilSwingEnd();
                        Batter.QueueFaceRunningDirection(false);
                        Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                        Batter.QueueGradualStop();
                        Batter.QueueReturnToBench();

                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBase(2, true, true, true);
                        FirstBaseRunner.QueueImmediateStop();
                        FirstBaseRunner.QueueDelay(RUNNER_OUT_AT_SECOND_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                        FirstBaseRunner.QueueReturnToBench();
                        // The runner from second moves up to third. The runner from third runs
                        // home and, with no outs, goes straight to the bench.
                        if (activeGame.ManOnBase(2))
                        {
                            SecondBaseRunner.QueueRunToBase(3, true, false, true);
                            SecondBaseRunner.QueueFaceHomePlate();
                        }
                        if (activeGame.ManOnBase(3))
                        {
                            ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                            if (activeGame.Scoreboard.Outs == 0)
                            {
                                ThirdBaseRunner.QueueRemoveImportantFlag();
                                ThirdBaseRunner.QueueGradualStop();
                                ThirdBaseRunner.QueueReturnToBench();
                            }
                        }
                    }
                    else
                    {
                        Batter.QueueRemoveImportantFlag();
                        Batter.QueueDelayUntilSwingEnd();
                        Batter.QueueFaceRunningDirection(false);
                        Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                        Batter.QueueGradualStop();
                        Batter.QueueReturnToBench();
                        if (activeGame.ManOnBase(2))
                        {
                            SecondBaseRunner.QueueRunToBase(2, false, false, true);
                            SecondBaseRunner.QueueFaceHomePlate();
                        }
                        if (activeGame.ManOnBase(3))
                        {
                            ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                            ThirdBaseRunner.QueueFaceHomePlate();
                        }
                    }
                }
                else
                {
                    // With two outs the batter is out at first to end the inning, and every runner
                    // keeps running and drops the important flag.
                    Batter.QueueRemoveImportantFlag();
                    Batter.QueueDelayUntilSwingEnd();
                    Batter.QueueFaceRunningDirection(false);
                    Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                    Batter.QueueGradualStop();
                    Batter.QueueReturnToBench();
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBase(2, true, true, true);
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                break;
            // A fielder's choice with a runner on first: the runner from first is out at second.
            // With fewer than two outs the batter reaches first safely, running hard first, and
            // the other runners advance.
            case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
                if (activeGame.ManOnBase(1))
                {
                    // With two outs the batter is marked not important from the start, since the
                    // play ends the inning.
                    if (activeGame.Scoreboard.Outs == 2) Batter.QueueRemoveImportantFlag();
                    Batter.QueueDelayUntilSwingEnd();
                    Batter.QueueFaceRunningDirection(false);
                    if ((activeGame.Scoreboard.Outs < 2) && (activeGame.ManOnBase(1)))
                    {
                        Batter.QueueRunToBaseWithSuperAcceleration(1, false, true);
                    }
                    else
                        Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                    Batter.QueueGradualStop();
                    if (activeGame.Scoreboard.Outs < 2)
                    {
                        Batter.QueueRunToBase(1, false, false, true);
                        Batter.QueueFaceHomePlate();
                    }

                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBase(2, true, true, true);
                    FirstBaseRunner.QueueImmediateStop();
                    FirstBaseRunner.QueueDelay(RUNNER_OUT_AT_SECOND_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                    FirstBaseRunner.QueueReturnToBench();
                    if (activeGame.ManOnBase(2))
                    {
                        if (activeGame.Scoreboard.Outs == 2) SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        if (activeGame.Scoreboard.Outs == 2) ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        // The run from third only counts as a score with fewer than two outs, so
                        // only then does the runner head to the bench; with two outs he stops
                        // facing home.
                        if (activeGame.Scoreboard.Outs < 2)
                        {
                            ThirdBaseRunner.QueueGradualStop();
                            ThirdBaseRunner.QueueReturnToBench();
                        }
                        else
                            ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                else
                {
                    // A fielder's choice with first base empty: the batter is thrown out. The
                    // other runners stay put with fewer than two outs, and keep running with two
                    // outs.
                    Batter.QueueRemoveImportantFlag();
                    Batter.QueueDelayUntilSwingEnd();
                    Batter.QueueFaceRunningDirection(false);
                    Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                    Batter.QueueGradualStop();
                    Batter.QueueReturnToBench();
                    if (activeGame.Scoreboard.Outs < 2)
                    {
                        if (activeGame.ManOnBase(2))
                        {
                            SecondBaseRunner.QueueRunToBase(2, false, false, true);
                            SecondBaseRunner.QueueFaceHomePlate();
                        }
                        if (activeGame.ManOnBase(3))
                        {
                            ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                            ThirdBaseRunner.QueueFaceHomePlate();
                        }
                    }
                    else
                    {
                        if (activeGame.ManOnBase(2))
                        {
                            SecondBaseRunner.QueueRemoveImportantFlag();
                            SecondBaseRunner.QueueRunToBase(3, true, false, true);
                            SecondBaseRunner.QueueFaceHomePlate();
                        }
                        if (activeGame.ManOnBase(3))
                        {
                            ThirdBaseRunner.QueueRemoveImportantFlag();
                            ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        }
                    }
                }
                break;

            // Grounders where runners move up: the batter is out at first and every runner
            // advances one base with a fast start. The runner from third scores and goes to the
            // bench.
            case BaseballSim.EHitResult.GroundOutRunnersAdvance:
            case BaseballSim.EHitResult.FoulBunt:
            case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                Batter.QueueGradualStop();
                Batter.QueueReturnToBench();
                if (activeGame.ManOnBase(1))
                {
                    if (activeGame.Scoreboard.Outs == 2) FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, true, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(2))
                {
                    if (activeGame.Scoreboard.Outs == 2) SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, false, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(3))
                {
                    if (activeGame.Scoreboard.Outs == 2) ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueRunToBaseWithSuperAcceleration(4, false, true);
                    if (activeGame.Scoreboard.Outs < 2)
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A home run: every runner circles the remaining bases, rounding each one, then slows
            // and goes to the bench. The batter's important flag drops after second base, so the
            // rest of his trot does not hold up the play.
            case BaseballSim.EHitResult.HomeRun:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, false);
                Batter.QueueRunToBaseWithRounding(2, false, false, false);
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBaseWithRounding(3, false, false, false);
                Batter.QueueRunToBaseWithRounding(4, false, false, true);
                Batter.QueueGradualStop();
                Batter.QueueReturnToBench();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, false, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                    FirstBaseRunner.QueueGradualStop();
                    FirstBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A weak home run: runners go partway toward the next base and wait
            // RUNNER_DELAY_TO_FAKE_CATCH_ON_WEAK_HR before completing the trot.
            case BaseballSim.EHitResult.HomeRunWeak:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, false, false, false);
                Batter.QueueRunToBaseWithRounding(2, false, false, false);
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBaseWithRounding(3, false, false, false);
                Batter.QueueRunToBaseWithRounding(4, false, false, false);
                Batter.QueueGradualStop();
                Batter.QueueReturnToBench();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                    FirstBaseRunner.QueueDelay(RUNNER_DELAY_TO_FAKE_CATCH_ON_WEAK_HR);
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, false, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(4, false, false, false);
                    FirstBaseRunner.QueueGradualStop();
                    FirstBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueGoHalfwayToBase(3, true);
                    SecondBaseRunner.QueueDelay(RUNNER_DELAY_TO_FAKE_CATCH_ON_WEAK_HR);
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, false, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, false, false, false);
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueRunToBase(3, true, false, true);
                    ThirdBaseRunner.QueueDelay(RUNNER_DELAY_TO_FAKE_CATCH_ON_WEAK_HR);
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, false);
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A triple: the batter reaches third and celebrates. The runner from first slides
            // home, pausing there before going to the bench; the others score standing.
            case BaseballSim.EHitResult.Triple:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, false);
                Batter.QueueRunToBaseWithRounding(2, true, false, false);
                Batter.QueueRunToBaseWithRounding(3, true, true, true);
                Batter.QueueFaceHomePlate();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueCelebrate();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(4, true, true, true);
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueDelay(RUNNER_SLIDE_INTO_HOME_DELAY_TIME_BEFORE_GETTING_UP_TO_RUN_TO_BENCH);
                    FirstBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A double where every runner scores: the runner from first starts with super
            // acceleration and slides home.
            case BaseballSim.EHitResult.DoubleRunnersScore:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, false);
                Batter.QueueRunToBaseWithRounding(2, true, false, true);
                Batter.QueueFaceHomePlate();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueCelebrate();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(4, true, true, true);
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueDelay(RUNNER_SLIDE_INTO_HOME_DELAY_TIME_BEFORE_GETTING_UP_TO_RUN_TO_BENCH);
                    FirstBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A double, or a single plus an error: the batter reaches second. On a true double he
            // first takes a few steps toward third, stops and returns to second. The runner from
            // first stops at third, and runners from second and third score.
            case BaseballSim.EHitResult.Double:
            case BaseballSim.EHitResult.DoubleRunnersTwoBases:
            case BaseballSim.EHitResult.SingleAndError:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, false);
                Batter.QueueRunToBaseWithRounding(2, true, false, true);
                if (GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError)
                {
                    Batter.QueueRemoveImportantFlag();
                    Batter.QueueFaceHomePlate();
                    Batter.QueueCelebrate();
                }
                else
                {
                    Batter.QueueRemoveImportantFlag();
                    Batter.QueueGoALittleBitTowardBase(3, false);
                    Batter.QueueImmediateStop();
                    Batter.QueueRunToBase(2, false, false, true);
                    Batter.QueueFaceHomePlate();
                    Batter.QueueCelebrate();
                }
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueCelebrate();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A single where runners take two bases: the batter rounds first, checks up and
            // returns. The runner from first goes to third, runners from second and third score,
            // and celebrations depend on runs scoring.
            case BaseballSim.EHitResult.SingleRunnersTwoBases:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueGoALittleBitTowardBase(2, false);
                Batter.QueueImmediateStop();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.ManOnBase(2) || activeGame.ManOnBase(3)) Batter.QueueCelebrate();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, false, false);
                    FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                    if (activeGame.ManOnBase(2) || activeGame.ManOnBase(3))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueCelebrate();
                    }
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, false, false);
                    SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueGradualStop();
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A plain single: everyone advances one base, rounding and checking up before
            // settling. Only the runner from third scores, and the batter celebrates only in that
            // case.
            case BaseballSim.EHitResult.Single:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueGoALittleBitTowardBase(2, false);
                Batter.QueueImmediateStop();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.ManOnBase(3)) Batter.QueueCelebrate();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, true);
                    FirstBaseRunner.QueueGoALittleBitTowardBase(3, false);
                    FirstBaseRunner.QueueImmediateStop();
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBase(2, false, false, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                    SecondBaseRunner.QueueGoALittleBitTowardBase(4, false);
                    SecondBaseRunner.QueueImmediateStop();
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueRunToBase(3, false, false, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // A single where runners take one base. With fewer than two outs, runners wait part of
            // the way for the ball to drop in before advancing, because it might be caught. With
            // two outs they run on contact.
            case BaseballSim.EHitResult.SingleRunnersOneBase:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueGoALittleBitTowardBase(2, false);
                Batter.QueueImmediateStop();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.ManOnBase(3)) Batter.QueueCelebrate();

                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueDelayUntilBallDropsIn();
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                        if (activeGame.ManOnBase(3))
                        {
                            FirstBaseRunner.QueueRemoveImportantFlag();
                            FirstBaseRunner.QueueCelebrate();
                        }
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoHalfwayToBase(3, true);
                        SecondBaseRunner.QueueDelayUntilBallDropsIn();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueCelebrate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueDelayUntilBallDropsIn();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, true);
                        FirstBaseRunner.QueueGoALittleBitTowardBase(3, false);
                        FirstBaseRunner.QueueImmediateStop();
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBase(2, false, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                        if (activeGame.ManOnBase(3))
                        {
                            FirstBaseRunner.QueueCelebrate();
                        }
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        SecondBaseRunner.QueueGoALittleBitTowardBase(4, false);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBase(3, false, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                        if (activeGame.ManOnBase(3))
                        {
                            SecondBaseRunner.QueueCelebrate();
                        }
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A popout: the batter runs to first and heads to the bench once the ball is caught.
            // With fewer than two outs the runners stay on their bases. With two outs they run
            // anyway, since the catch ends the inning.
            case BaseballSim.EHitResult.Popout:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBase(1, true, false, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBase(1, false, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBase(2, false, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                        ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A dropped popup: the batter ends on first, and with fewer than two outs each runner
            // waits at his base until the ball drops in before advancing one base.
            case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBase(1, true, false, true);
                Batter.QueueRemoveImportantFlag();
                Batter.QueueGradualStop();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBase(1, false, false, true);
                        FirstBaseRunner.QueueDelayUntilBallDropsIn();
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBase(2, false, false, true);
                        SecondBaseRunner.QueueDelayUntilBallDropsIn();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                        ThirdBaseRunner.QueueDelayUntilBallDropsIn();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A lineout: the batter goes halfway to first and leaves once it is caught. With fewer
            // than two outs the runners wait for the catch and return to their bases; with two
            // outs they run on.
            case BaseballSim.EHitResult.Lineout:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueGoHalfwayToBase(1, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueDelayUntilBallCaught();
                        FirstBaseRunner.QueueRunToBase(1, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueDelayUntilBallCaught();
                        SecondBaseRunner.QueueRunToBase(2, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueDelayUntilBallCaught();
                        ThirdBaseRunner.QueueRunToBase(3, true, false, true);
                        ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A lineout that may double off runners: each runner keeps running and then heads to
            // the bench, so a runner who gets doubled off is already on his way.
            case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueGoHalfwayToBase(1, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, true);
                    FirstBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                    SecondBaseRunner.QueueReturnToBench();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueRunToBaseWithRounding(4, false, false, true);
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // Grounder errors and infield singles: the batter ends on first, every runner advances
            // one base, and the runner from third scores. Only on a throwing error does the batter
            // run a little slower than normal.
            case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
            case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
            case BaseballSim.EHitResult.SingleOnBunt:
            case BaseballSim.EHitResult.InfieldSingle:
            case BaseballSim.EHitResult.InfieldSingleInHole:
                bool iFielderCaughtGroundBall = !(GameplayManager.Instance.baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow);
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                if (iFielderCaughtGroundBall)
                    Batter.QueueRunToBase(1, true, false, true);
                else
                    Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueGradualStop();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBase(2, true, false, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRunToBase(3, true, false, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueGradualStop();
                    ThirdBaseRunner.QueueReturnToBench();
                }
                break;
            // The batter waits BATTER_DELAY_TIME_BEFORE_RUNNING before walking off, and every
            // runner returns to his base.
            case BaseballSim.EHitResult.Strikeout:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelay(BATTER_DELAY_TIME_BEFORE_RUNNING);
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueReturnToBench();
                if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueRunToBase(1, false, false, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(2))
                {
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueRunToBase(2, false, false, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                }
                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                    ThirdBaseRunner.QueueFaceHomePlate();
                }
                break;
            // A fly ball on which all runners tag: with fewer than two outs each runner drifts
            // halfway, stops, returns to his base, gets ready to tag up, waits for the catch and
            // then advances. The runner from third scores.
            case BaseballSim.EHitResult.FlyOutAllRunnersTag:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueImmediateStop();
                        FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(1, false, true);
                        FirstBaseRunner.QueueGetReadyToTagUpFromBase(1, true);
                        FirstBaseRunner.QueueDelayUntilBallCaught();
                        FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoHalfwayToBase(3, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(2, false, true);
                        SecondBaseRunner.QueueGetReadyToTagUpFromBase(2, true);
                        SecondBaseRunner.QueueDelayUntilBallCaught();
                        SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGoHalfwayToBase(4, true);
                        ThirdBaseRunner.QueueImmediateStop();
                        ThirdBaseRunner.QueueRunToBaseWithSuperAcceleration(3, false, true);
                        ThirdBaseRunner.QueueGetReadyToTagUpFromBase(3, true);
                        ThirdBaseRunner.QueueDelayUntilBallCaught();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // Only the runner from third tags and scores. The runner from first goes halfway and
            // returns after the catch, and the runner from second takes a few steps, then gets
            // ready to tag up and stays.
            case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueDelayUntilBallCaught();
                        FirstBaseRunner.QueueRunToBase(1, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueGetReadyToTagUpFromBase(2, true);
                        SecondBaseRunner.QueueDelayUntilBallCaught();
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGetReadyToTagUpFromBase(3, true);
                        ThirdBaseRunner.QueueDelayUntilBallCaught();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A fly ball misplayed for two bases: the batter waits at first for the drop and then
            // reaches second. With fewer than two outs runners wait for the drop before advancing
            // two bases, or scoring from second or third.
            case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueDelayUntilBallDropsIn();
                Batter.QueueRunToBaseWithRounding(2, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueDelayUntilBallDropsIn();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        SecondBaseRunner.QueueDelayUntilBallDropsIn();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueGradualStop();
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGetReadyToTagUpFromBase(3, true);
                        ThirdBaseRunner.QueueDelayUntilBallDropsIn();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueGradualStop();
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A caught fly ball with no advance: runners go partway or get ready to tag up, then
            // stay after the catch. With two outs everyone runs on contact and then heads to the
            // bench.
            case BaseballSim.EHitResult.FlyOut:
            case BaseballSim.EHitResult.FlyOutRunnersHold:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueDelayUntilBallCaught();
                        FirstBaseRunner.QueueRunToBase(1, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueGetReadyToTagUpFromBase(2, true);
                        SecondBaseRunner.QueueDelayUntilBallCaught();
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGetReadyToTagUpFromBase(3, true);
                        ThirdBaseRunner.QueueDelayUntilBallCaught();
                        ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueRunToBaseWithRounding(3, true, false, true);
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A fly ball dropped for one base: the batter waits at first for the drop, checks up
            // toward second and returns. Runners wait for the drop before moving up one base.
            case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBaseWithRounding(1, true, false, true);
                Batter.QueueDelayUntilBallDropsIn();
                Batter.QueueGoALittleBitTowardBase(2, false);
                Batter.QueueImmediateStop();
                Batter.QueueRemoveImportantFlag();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoHalfwayToBase(2, true);
                        FirstBaseRunner.QueueDelayUntilBallDropsIn();
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueGetReadyToTagUpFromBase(2, true);
                        SecondBaseRunner.QueueDelayUntilBallDropsIn();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGetReadyToTagUpFromBase(3, true);
                        ThirdBaseRunner.QueueDelayUntilBallDropsIn();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBaseWithRounding(2, true, false, false);
                        FirstBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        FirstBaseRunner.QueueImmediateStop();
                        FirstBaseRunner.QueueDelayUntilBallDropsIn();
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBase(2, false, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBaseWithRounding(3, true, false, false);
                        SecondBaseRunner.QueueGoALittleBitTowardBase(4, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueDelayUntilBallDropsIn();
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBase(3, false, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRunToBaseWithRounding(4, true, false, true);
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // A popped-up bunt: with fewer than two outs runners take a few steps, stop and get
            // back. With two outs they run to the next base and head to the bench after the catch.
            case BaseballSim.EHitResult.BuntPopout:
                Batter.QueueRemoveImportantFlag();
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueDelayUntilBallCaught();
                Batter.QueueReturnToBench();
                if (activeGame.Scoreboard.Outs < 2)
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueGoALittleBitTowardBase(2, true);
                        FirstBaseRunner.QueueImmediateStop();
                        FirstBaseRunner.QueueRunToBase(1, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueGoALittleBitTowardBase(3, true);
                        SecondBaseRunner.QueueImmediateStop();
                        SecondBaseRunner.QueueRunToBase(2, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueGoALittleBitTowardBase(4, true);
                        ThirdBaseRunner.QueueImmediateStop();
                        ThirdBaseRunner.QueueRunToBase(3, true, false, true);
                        ThirdBaseRunner.QueueFaceHomePlate();
                    }
                }
                else
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRemoveImportantFlag();
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueDelayUntilBallCaught();
                        FirstBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRemoveImportantFlag();
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueDelayUntilBallCaught();
                        SecondBaseRunner.QueueReturnToBench();
                    }
                    if (activeGame.ManOnBase(3))
                    {
                        ThirdBaseRunner.QueueRemoveImportantFlag();
                        ThirdBaseRunner.QueueRunToBase(4, true, false, true);
                        ThirdBaseRunner.QueueGradualStop();
                        ThirdBaseRunner.QueueReturnToBench();
                    }
                }
                break;
            // The lead runner is thrown out: the runner heading for the most advanced target base
            // runs hard and is tagged, pauses, then goes to the bench. The runners behind him are
            // forced up one base.
            case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
            case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
                Batter.QueueDelayUntilSwingEnd();
                Batter.QueueFaceRunningDirection(false);
                Batter.QueueRunToBase(1, true, false, true);
                Batter.QueueRemoveImportantFlag();
                Batter.QueueGradualStop();
                Batter.QueueRunToBase(1, false, false, true);
                Batter.QueueFaceHomePlate();
                if (activeGame.ManOnBase(3))
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    if (activeGame.ManOnBase(2))
                    {
                        SecondBaseRunner.QueueRunToBase(3, true, false, true);
                        SecondBaseRunner.QueueFaceHomePlate();
                    }
                    ThirdBaseRunner.QueueRunToBaseWithSuperAcceleration(4, true, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueDelay(RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                    ThirdBaseRunner.QueueReturnToBench();
                }
                else if (activeGame.ManOnBase(2))
                {
                    if (activeGame.ManOnBase(1))
                    {
                        FirstBaseRunner.QueueRunToBase(2, true, false, true);
                        FirstBaseRunner.QueueFaceHomePlate();
                    }
                    SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, true, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueDelay(RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                    SecondBaseRunner.QueueReturnToBench();
                }
                else if (activeGame.ManOnBase(1))
                {
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, true, true);
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueDelay(RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                    FirstBaseRunner.QueueReturnToBench();
                }
                break;
        }
    }

    /// <summary>
    /// Queues a steal. A runner on second steals third; otherwise the runner on first steals second
    /// and a runner on third stays put. bRunFast picks full or near-full acceleration, and bSafe
    /// picks between celebrating and walking off after a tag. The slot of the base being stolen is
    /// cleared in currentManOnBase.
    /// </summary>
    public void StartBaserunnerOnSteal(bool bSafe, bool bRunFast)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        if (activeGame.ManOnBase(2))
        {
            SecondBaseRunner.QueueSetImportantFlag();
            SecondBaseRunner.QueueFaceRunningDirection(false);
            if (bRunFast)
                SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, true, true);
            else
                SecondBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(3, true, true);
            if (bSafe)
            {
                SecondBaseRunner.QueueRemoveImportantFlag();
                SecondBaseRunner.QueueFaceHomePlate();
                SecondBaseRunner.QueueCelebrate();
            }
            else
            {
                SecondBaseRunner.QueueRemoveImportantFlag();
                SecondBaseRunner.QueueDelay(RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                SecondBaseRunner.QueueReturnToBench();
            }
            currentManOnBase[3] = false;
        }
        else
        {
            FirstBaseRunner.QueueSetImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
            if (bRunFast)
                FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, true, true);
            else
                FirstBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(2, true, true);
            if (bSafe)
            {
                // A runner safe at second celebrates only half the time, chosen at random, and
                // otherwise just stops there.
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueFaceHomePlate();
                    FirstBaseRunner.QueueCelebrate();
                }
            }
            else
            {
                FirstBaseRunner.QueueRemoveImportantFlag();
                FirstBaseRunner.QueueDelay(RUNNER_TAG_OUT_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                FirstBaseRunner.QueueReturnToBench();
            }
            currentManOnBase[2] = false;
            if (activeGame.ManOnBase(3))
            {
                ThirdBaseRunner.QueueRemoveImportantFlag();
                ThirdBaseRunner.QueueFaceRunningDirection(false);
                // The runner on third re-settles at third and faces home instead of running.
                ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                ThirdBaseRunner.QueueFaceHomePlate();
            }
        }
    }

    /// <summary>
    /// Only forced runners move: first goes to second, second goes to third only if first is also
    /// occupied, and third goes home only if the bases are loaded. For example, runners on first
    /// and third send only the runner from first.
    /// </summary>
    public void StartForcedBaserunnersRunningOnPitchWhen3And2With2Outs()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        if (activeGame.ManOnBase(1))
        {
            FirstBaseRunner.QueueFaceRunningDirection(false);
            FirstBaseRunner.QueueRunToBase(2, false, false, true);
            FirstBaseRunner.QueueFaceHomePlate();

            if (activeGame.ManOnBase(2))
            {
                SecondBaseRunner.QueueFaceRunningDirection(false);
                SecondBaseRunner.QueueRunToBase(3, false, false, true);
                SecondBaseRunner.QueueFaceHomePlate();

                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.QueueFaceRunningDirection(false);
                    ThirdBaseRunner.QueueRunToBase(4, false, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Every runner moves up one base with a fast start, and the runner from third slides home,
    /// pauses and goes to the bench.
    /// </summary>
    public void StartBaserunnersOnWildPitchOrPassedBall()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;
        
        if (activeGame.ManOnBase(1))
        {
            FirstBaseRunner.SetIdle();
            FirstBaseRunner.QueueSetImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
            FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(2, false, true);
            FirstBaseRunner.QueueFaceHomePlate();
        }

        if (activeGame.ManOnBase(2))
        {
            SecondBaseRunner.SetIdle();
            SecondBaseRunner.QueueSetImportantFlag();
            SecondBaseRunner.QueueFaceRunningDirection(false);
            SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, true, true);
            SecondBaseRunner.QueueFaceHomePlate();
        }

        if (activeGame.ManOnBase(3))
        {
            ThirdBaseRunner.SetIdle();
            ThirdBaseRunner.QueueSetImportantFlag();
            ThirdBaseRunner.QueueFaceRunningDirection(false);
            ThirdBaseRunner.QueueRunToBaseWithSuperAcceleration(4, true, true);
            ThirdBaseRunner.QueueRemoveImportantFlag();
            ThirdBaseRunner.QueueDelay(RUNNER_SLIDE_INTO_HOME_DELAY_TIME_BEFORE_GETTING_UP_TO_RUN_TO_BENCH);
            ThirdBaseRunner.QueueReturnToBench();
        }
    }

    /// <summary>
    /// Queues a runner trying for an extra base after he has already gained
    /// iBasesGainedByRunnersBeforeExtraBaseChoice bases. With a man on third the target is home,
    /// and the gained count picks the runner object (0: third, 1: second, otherwise first).
    /// Otherwise the target is third (0: the runner from second, otherwise the runner from first).
    /// Each runner is first stopped and snapped to the previous base's runner spot.
    /// </summary>
    public void StartBaserunnerGoingForExtraBase(int iBasesGainedByRunnersBeforeExtraBaseChoice, bool bSafe)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;
        
        //going for 4th base
        if (activeGame.ManOnBase(3))
        {
            if (iBasesGainedByRunnersBeforeExtraBaseChoice == 0) //the runner from third is going home
            {
                ThirdBaseRunner.SetIdle();
                ThirdBaseRunner.QueueSetImportantFlag();
                ThirdBaseRunner.QueueImmediateStop();
                // The runner is placed on third directly with InitPosition, not queued, so his run
                // home starts from the bag whatever his earlier path was.
                ThirdBaseRunner.InitPosition(RunnerBasePositions[3]);
                ThirdBaseRunner.QueueFaceRunningDirection(false);
                if (bSafe)
                {
                    ThirdBaseRunner.QueueRunToBaseWithSuperAcceleration(4, true, true);
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueCelebrate();
                }
                else
                {
                    ThirdBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(4, true, true);
                }
                // On the play at home both the safe and out versions end with a pause and a walk
                // to the bench.
                ThirdBaseRunner.QueueRemoveImportantFlag();
                ThirdBaseRunner.QueueDelay(RUNNER_CLOSE_PLAY_AT_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                ThirdBaseRunner.QueueReturnToBench();
            }
            else if (iBasesGainedByRunnersBeforeExtraBaseChoice == 1) //the runner from second is going home
            {
                SecondBaseRunner.SetIdle();
                SecondBaseRunner.QueueSetImportantFlag();
                SecondBaseRunner.QueueImmediateStop();
                SecondBaseRunner.InitPosition(RunnerBasePositions[3]);
                SecondBaseRunner.QueueFaceRunningDirection(false);
                if (bSafe)
                {
                    SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(4, true, true);
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueCelebrate();
                }
                else
                {
                    SecondBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(4, true, true);
                }
                SecondBaseRunner.QueueRemoveImportantFlag();
                SecondBaseRunner.QueueDelay(RUNNER_CLOSE_PLAY_AT_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                SecondBaseRunner.QueueReturnToBench();
            }
            else //the runner from first is going home
            {
                FirstBaseRunner.SetIdle();
                FirstBaseRunner.QueueSetImportantFlag();
                FirstBaseRunner.QueueImmediateStop();
                FirstBaseRunner.InitPosition(RunnerBasePositions[3]);
                FirstBaseRunner.QueueFaceRunningDirection(false);
                if (bSafe)
                {
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(4, true, true);
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueCelebrate();
                }
                else
                {
                    FirstBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(4, true, true);
                }
                FirstBaseRunner.QueueRemoveImportantFlag();
                FirstBaseRunner.QueueDelay(RUNNER_CLOSE_PLAY_AT_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                FirstBaseRunner.QueueReturnToBench();
            }
            currentManOnBase[4] = false;
        }
        else //going for third base
        {
            if (iBasesGainedByRunnersBeforeExtraBaseChoice == 0) //runner from second running to third base
            {
                SecondBaseRunner.SetIdle();
                SecondBaseRunner.QueueSetImportantFlag();
                SecondBaseRunner.QueueImmediateStop();
                // Here the runner is placed on second before his run to third.
                SecondBaseRunner.InitPosition(RunnerBasePositions[2]);
                SecondBaseRunner.QueueFaceRunningDirection(false);
                if (bSafe)
                {
                    SecondBaseRunner.QueueRunToBaseWithSuperAcceleration(3, true, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                    SecondBaseRunner.QueueRemoveImportantFlag();
                    SecondBaseRunner.QueueCelebrate();
                }
                else
                {
                    SecondBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(3, true, true);
                    SecondBaseRunner.QueueFaceHomePlate();
                }
            }
            else //runner from first running to third base
            {
                FirstBaseRunner.SetIdle();
                FirstBaseRunner.QueueSetImportantFlag();
                FirstBaseRunner.QueueImmediateStop();
                FirstBaseRunner.InitPosition(RunnerBasePositions[2]);
                FirstBaseRunner.QueueFaceRunningDirection(false);
                if (bSafe)
                {
                    FirstBaseRunner.QueueRunToBaseWithSuperAcceleration(3, true, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                    FirstBaseRunner.QueueRemoveImportantFlag();
                    FirstBaseRunner.QueueCelebrate();
                }
                else
                {
                    FirstBaseRunner.QueueRunToBaseWithAlmostSuperAcceleration(3, true, true);
                    FirstBaseRunner.QueueFaceHomePlate();
                }
            }
            currentManOnBase[3] = false;
        }
    }

    /// <summary>
    /// The batter waits BATTER_DELAY_TIME_BEFORE_STRIKEOUT before leaving, and every runner returns
    /// to his own base and faces home.
    /// </summary>
    public void StartBaserunnersAfterStrikeout()
    {
        GameData activeGame = AppManager.Instance.ActiveGame;

        Batter.QueueRemoveImportantFlag();
        Batter.QueueDelay(BATTER_DELAY_TIME_BEFORE_STRIKEOUT);
        Batter.QueueFaceRunningDirection(false);
        Batter.QueueReturnToBench();

        if (activeGame.ManOnBase(1))
        {
            FirstBaseRunner.QueueRemoveImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
            FirstBaseRunner.QueueRunToBase(1, false, false, true);
            FirstBaseRunner.QueueFaceHomePlate();
        }

        if (activeGame.ManOnBase(2))
        {
            SecondBaseRunner.QueueRemoveImportantFlag();
            SecondBaseRunner.QueueFaceRunningDirection(false);
            SecondBaseRunner.QueueRunToBase(2, false, false, true);
            SecondBaseRunner.QueueFaceHomePlate();
        }

        if (activeGame.ManOnBase(3))
        {
            ThirdBaseRunner.QueueRemoveImportantFlag();
            ThirdBaseRunner.QueueFaceRunningDirection(false);
            ThirdBaseRunner.QueueRunToBase(3, false, false, true);
            ThirdBaseRunner.QueueFaceHomePlate();
        }
    }

    /// <summary>
    /// Queues the batter's walk to first and the forced advances. With waitForBatterToFinish the
    /// batter stays important until he reaches first, so the play waits for him. batterDelay adds a
    /// pause after the swing ends.
    /// </summary>
    public void StartBaserunnersAfterWalk(bool waitForBatterToFinish = false, float batterDelay = BATTER_DELAY_TIME_BEFORE_WALK)
    {
        GameData activeGame = AppManager.Instance.ActiveGame;
        
        if(!waitForBatterToFinish)
        {
            Batter.QueueRemoveImportantFlag();
        }
        else
        {
            Batter.QueueSetImportantFlag();
        }
        Batter.QueueDelayUntilSwingEnd();
        Batter.QueueDelay(batterDelay);
        Batter.QueueFaceRunningDirection(false);
        Batter.QueueRunToBase(1, false, false, true);
        if(waitForBatterToFinish)
            Batter.QueueRemoveImportantFlag();
        Batter.QueueFacePitchingRubber();
        Batter.QueueCelebrate();

        // Only forced runners advance, in a chain from first; a runner not forced, such as one on
        // second with first empty, just settles back on his base.
        if (activeGame.ManOnBase(1))
        {
            FirstBaseRunner.SetIdle();
            FirstBaseRunner.QueueRemoveImportantFlag();
            FirstBaseRunner.QueueFaceRunningDirection(false);
            FirstBaseRunner.QueueRunToBase(2, false, false, true);
            FirstBaseRunner.QueueFaceHomePlate();

            if (activeGame.ManOnBase(2))
            {
                SecondBaseRunner.SetIdle();
                SecondBaseRunner.QueueRemoveImportantFlag();
                SecondBaseRunner.QueueFaceRunningDirection(false);
                SecondBaseRunner.QueueRunToBase(3, false, false, true);
                SecondBaseRunner.QueueFaceHomePlate();

                if (activeGame.ManOnBase(3))
                {
                    ThirdBaseRunner.SetIdle();
                    ThirdBaseRunner.QueueRemoveImportantFlag();
                    ThirdBaseRunner.QueueFaceRunningDirection(false);
                    ThirdBaseRunner.QueueRunToBase(4, false, false, true);
                    // The runner from third is walked home, stops at once, waits
                    // RUNNER_WALKED_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH and goes to the
                    // bench.
                    ThirdBaseRunner.QueueImmediateStop();
                    ThirdBaseRunner.QueueDelay(RUNNER_WALKED_HOME_DELAY_TIME_BEFORE_RETURNING_TO_BENCH);
                    ThirdBaseRunner.QueueReturnToBench();
                }
            }
        }
        else
        {
            if (activeGame.ManOnBase(2))
            {
                SecondBaseRunner.QueueRemoveImportantFlag();
                SecondBaseRunner.QueueFaceRunningDirection(false);
                SecondBaseRunner.QueueRunToBase(2, false, false, true);
                SecondBaseRunner.QueueFaceHomePlate();
            }

            if (activeGame.ManOnBase(3))
            {
                ThirdBaseRunner.QueueRemoveImportantFlag();
                ThirdBaseRunner.QueueFaceRunningDirection(false);
                ThirdBaseRunner.QueueRunToBase(3, false, false, true);
                ThirdBaseRunner.QueueFaceHomePlate();
            }
        }
    }

    /// <summary>
    /// This sets the static flag on Runner that Reset clears; runners queued to wait for the ball
    /// to drop in depend on it being set.
    /// </summary>
    public void LetRunnersKnowThatHitBallLanded()
    {
        Runner.bBallDroppedIn = true;
    }

    /// <summary>
    /// This sets the static flag for a catch on the fly, which Reset clears for the next play.
    /// </summary>
    public void LetRunnersKnowThatHitBallWasCaughtOnTheFly()
    {
        Runner.bBallCaught = true;
    }

    /// <summary>
    /// The batter always counts, while a runner counts only if his object is active, so hidden
    /// runners from empty bases never keep the play going.
    /// </summary>
    public bool IsAnyRunnerDoingImportantAction()
    {
        if ((Batter.IsImportant) || (FirstBaseRunner.gameObject.activeSelf && FirstBaseRunner.IsImportant) || (SecondBaseRunner.gameObject.activeSelf && SecondBaseRunner.IsImportant) || (ThirdBaseRunner.gameObject.activeSelf && ThirdBaseRunner.IsImportant))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bases 1 and 2 map to their runners, and any other value reports the third-base runner.
    /// </summary>
    public bool IsRunnerActiveFromBase(int iBase)
    {
        bool bIsActive = false;

        if (iBase == 1)
        {
            bIsActive = FirstBaseRunner.gameObject.activeSelf;
        }
        else if (iBase == 2)
        {
            bIsActive = SecondBaseRunner.gameObject.activeSelf;
        }
        else
        {
            bIsActive = ThirdBaseRunner.gameObject.activeSelf;
        }
        return bIsActive;
    }

    //Estimates how long the baserunner needs to reach the base from his current location at his current speed.
    private float GetExpectedTimeForBaserunnerWithSuperAccelToReachBaseFromCurrentLocationAtCurrentSpeed(int iBaserunner, int iBase)
    {
        float fDistanceToBase, fStartingRunnerSpeed;
        if (iBaserunner == 3)
        {
            fDistanceToBase = (ThirdBaseRunner.GetCurrentLocation() - RunnerBasePositions[iBase]).magnitude;
            fStartingRunnerSpeed = ThirdBaseRunner.currentSpeed;
        }
        else if (iBaserunner == 2)
        {
            fDistanceToBase = (SecondBaseRunner.GetCurrentLocation() - RunnerBasePositions[iBase]).magnitude;
            fStartingRunnerSpeed = SecondBaseRunner.currentSpeed;
        }
        else
        {
            fDistanceToBase = (FirstBaseRunner.GetCurrentLocation() - RunnerBasePositions[iBase]).magnitude;
            fStartingRunnerSpeed = FirstBaseRunner.currentSpeed;
        }
        float fLongestTime;
        float fTimeToMaxSpeed = (35f - fStartingRunnerSpeed) / 35f;
        float fDistanceToMaxSpeed = ((fStartingRunnerSpeed + 35f) * fTimeToMaxSpeed) / 2f;
        if (fDistanceToMaxSpeed > fDistanceToBase)
        {
            fLongestTime = (float)System.Math.Sqrt(2f * fDistanceToBase / 35.0);
        }
        else
        {
            float fDistAtMaxSpeed = fDistanceToBase - fDistanceToMaxSpeed;
            float fTimeAtMaxSpeed = fDistAtMaxSpeed / 35f;
            fLongestTime = fTimeToMaxSpeed + fTimeAtMaxSpeed;
        }
        return fLongestTime;
    }

    /// <summary>
    /// All nine fielders drop their current action at once; the loop assumes defendingPlayers holds
    /// nine entries.
    /// </summary>
    public void StopAllFieldersImmediately()
    {
        for (int i = 0; i < 9; ++i)
        {
            defendingPlayers[i].StopWhatYoureDoing();
        }
    }

    /// <summary>
    /// The first baseman is snapped onto the bag and set to catch and tag, and the pitcher is given
    /// the ball and throws to first.
    /// </summary>
    public void DoPickoffThrow()
    {
        defendingPlayers[(int)(DefensePosition.FirstBase)].InitPosition(FielderBasePositions[1]);
        defendingPlayers[(int)(DefensePosition.FirstBase)].CatchPickoffAtFirst(Ball);
        defendingPlayers[(int)(DefensePosition.FirstBase)].SetTagPoseFlag();
        Pitcher.ForceBallToPlayer(Ball);
        Pitcher.DoPickoffThrow(1);
    }

    /// <summary>
    /// This is the same setup as DoPickoffThrow, but the pitcher performs the balk version of the
    /// throw.
    /// </summary>
    public void DoBalkPickoffThrow()
    {
        defendingPlayers[(int)(DefensePosition.FirstBase)].InitPosition(FielderBasePositions[1]);
        defendingPlayers[(int)(DefensePosition.FirstBase)].CatchPickoffAtFirst(Ball);
        defendingPlayers[(int)(DefensePosition.FirstBase)].SetTagPoseFlag();
        Pitcher.ForceBallToPlayer(Ball);
        Pitcher.DoBalkPickoffThrow(1);
    }

    /// <summary>
    /// After a pickoff, the first baseman relays to second at speed 120 with the standard wind-up.
    /// </summary>
    public void DoPickoffRelayThrowToNailRunnerAtSecond()
    {
        defendingPlayers[(int)(DefensePosition.FirstBase)].ThrowBallToBaseAfterDelay(2, 120f, STANDARD_THROW_DELAY, false);
    }

    /// <summary>
    /// The runner on first turns back toward the base and dives in, marked important so the play
    /// waits for him.
    /// </summary>
    public void SendRunnerBackSafelyOnPickoffThrow()
    {
        FirstBaseRunner.QueueSetImportantFlag();
        FirstBaseRunner.QueueFaceRunningDirection(true);
        FirstBaseRunner.QueueDiveIntoBase(1);
    }

    /// <summary>
    /// After diving back, the runner waits RUNNER_GET_UP_BEFORE_BALK_ADVANCE_DELAY, then is awarded
    /// second and faces the rubber.
    /// </summary>
    public void SendRunnerBackSafelyOnBalkPickoffThrow()
    {
        FirstBaseRunner.QueueSetImportantFlag();
        FirstBaseRunner.QueueFaceRunningDirection(true);
        FirstBaseRunner.QueueDiveIntoBase(1);
        FirstBaseRunner.QueueDelay(RUNNER_GET_UP_BEFORE_BALK_ADVANCE_DELAY);
        FirstBaseRunner.QueueRunToBase(2, false, false, true);
        FirstBaseRunner.QueueRemoveImportantFlag();
        FirstBaseRunner.QueueFacePitchingRubber();
    }

    /// <summary>
    /// Stops both middle infielders and records their current locations with the simulation, so its
    /// later calculations start from where they stopped rather than their alignment spots.
    /// </summary>
    public void StopMiddleInfieldersFromCoveringStealAndResetTheirInitialLocationData()
    {
        defendingPlayers[(int)(DefensePosition.SecondBase)].StopWhatYoureDoing();
        defendingPlayers[(int)(DefensePosition.Shortstop)].StopWhatYoureDoing();

        GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder((int)(DefensePosition.SecondBase), defendingPlayers[(int)(DefensePosition.SecondBase)].GetCurrentLocation());
        GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder((int)(DefensePosition.Shortstop), defendingPlayers[(int)(DefensePosition.Shortstop)].GetCurrentLocation());
    }

    /// <summary>
    /// Gives a small ground height near the pitching rubber and 0 elsewhere. The result is at most
    /// 0.4 at the rubber and falls off linearly as the compared value rises toward 30 × 30. The
    /// input's height is ignored.
    /// </summary>
    public static float GetFieldY(Vector3 pos)
    {
        float fReturnValue = 0.0f;

        pos.y = 0f;
        float fDistToPitcher = (PitchingRubberPos - pos).sqrMagnitude;

        fDistToPitcher *= fDistToPitcher;

        if (fDistToPitcher < (30f * 30f))
        {
            fReturnValue = 0.4f - ((0.4f * fDistToPitcher) / (30f * 30f));
        }

        return fReturnValue;
    }

    //Sends the pitcher and infielders back to their standard spots, except the fielder given.
    public void ForceInfieldersAwayFromBaserunnerPaths(float fDelayLen = 0.4f, int iFielderIndexToNotForce = -1)
    {
        for (int iIter = (int)(DefensePosition.Pitcher); iIter <= (int)(DefensePosition.Shortstop); iIter++)
        {
            if (iIter != iFielderIndexToNotForce)
            {
                defendingPlayers[iIter].StopWhatYoureDoing();
                defendingPlayers[iIter].RunToLocationSlowlyAfterShortDelay(TeamDefensePositions[0][iIter], fDelayLen);
            }
        }
    }

    /// <summary>
    /// With fewer than two runners on, the pitcher celebrates only when Random.Range(0, 10), an
    /// integer 0–9, is 2 or less, a 30% chance. With two or more runners on he always celebrates.
    /// </summary>
    public void MakePitcherHappy()
    {
        int iNumberOfRunnersOn = 0;

        for (int i = 1; i <= 3; i++)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(i))
                iNumberOfRunnersOn += 1;
        }

        if (iNumberOfRunnersOn < 2)
        {
            if (Random.Range(0, 10) <= 2)
                Pitcher.Celebrate();
        }
        else
            Pitcher.Celebrate();
    }

    /// <summary>
    /// This has the same structure as MakePitcherHappy, with a threshold of 4, so the pitcher shows
    /// sorrow half the time with fewer than two runners on and always otherwise.
    /// </summary>
    public void MakePitcherUnhappy()
    {
        int iNumberOfRunnersOn = 0;

        for(int i = 1; i <= 3; i++)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(i))
                iNumberOfRunnersOn += 1;
        }

        if (iNumberOfRunnersOn < 2)
        {
            if (Random.Range(0, 10) <= 4)
                Pitcher.Sorrow();
        }
        else
            Pitcher.Sorrow();
    }

    /// <summary>
    /// The practice-swing animation matches Batter.Handedness, the side resolved for this plate
    /// appearance, and blends in over 0.2 s.
    /// </summary>
    public void MakeBatterPracticeSwing()
    {
        if (Batter.Handedness == EHandedness.Left)
            Batter.CrossfadeAnimation("Base.LeftPractice", 0.2f);
        else
            Batter.CrossfadeAnimation("Base.RightPractice", 0.2f);
    }

    /// <summary>
    /// This plays the tap animation for the batter's side directly, without blending, unlike the
    /// crossfaded version used after a practice swing.
    /// </summary>
    public void MakeBatterTapHome()
    {
        if (Batter.Handedness == EHandedness.Left)
            Batter.PlayAnimation("Base.TapHomeLeft");
        else
            Batter.PlayAnimation("Base.TapHomeRight");
    }

    public void MakeBatterTapAfterPractice()
    {
        if (Batter.Handedness == EHandedness.Left)
            Batter.CrossfadeAnimation("Base.TapHomeLeft", 0.2f);
        else
            Batter.CrossfadeAnimation("Base.TapHomeRight", 0.2f);
    }
}
