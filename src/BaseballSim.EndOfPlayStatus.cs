/*
 * Turns the already-decided hitResult of a play into changes on the active game's scoreboard (base
 * occupants, outs, strikes, score, hits, errors, walks and the inning log) and returns whether any
 * run scored. One switch moves runners by writing player IDs into the PlayerOnFirst,
 * PlayerOnSecond and PlayerOnThird slots, with "-1" as the empty-base marker. Most cases also keep
 * a parallel set of shadow slots (EarnedRunPlayerOnFirst, Second and Third) plus EarnedRunOuts,
 * which replay the inning without errors to decide which runs are earned. Each case also sets the
 * specialPostPlayInfoToShow field that picks the post-play message. After the switch, shared steps
 * credit hits, errors and runs to the right team by InningHalf. They then pass a pre-play snapshot
 * of scores, outs and base IDs to the pitcher and stats updaters, so that snapshot must be taken
 * before the switch runs.
 */
using System;
using UnityEngine;


public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// Called at end of play to update scoreboard based on hitResult. Return true if runner comes home to score.
    /// </summary>
    /// <param name="batterData">The batter's data</param>
    public bool UpdateGameStatusAtEndOfPlay(PlayerData batterData)
    {
      // The cases only ever increment runnersComingHome and earnedRunsComingHome from zero, so a
      // result that brings nobody home leaves both at 0 and the method returns false.
      int oldVisScore, oldHomeScore, oldOuts = 0, runnersComingHome = 0, earnedRunsComingHome = 0;
      // batterReachesBase means the batter is credited with a hit, not merely that he ends on a
      // base: the error, fielder's-choice and lead-runner-out cases place the batter without
      // setting it. continueOn is cleared only by the foul, steal, pickoff-out,
      // wild-pitch/passed-ball and extra-base cases, and that blocks the walk credit below.
      bool batterReachesBase = false, errorMade = false, continueOn = true;
      // Reset on every call so that a result whose case sets nothing, such as a strikeout, shows
      // no message left over from the previous play.
      specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None;

      // Captured before any case changes the score, then passed to
      // UpdatePotentialWinningLosingAndSavePitcherStatusForScoreChange while the scoreboard
      // already holds the new totals.
      oldVisScore = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
      oldHomeScore = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
      // Used at the end to work out how many outs this play recorded, e.g. 0 before and 2 after a
      // double play gives 2.
      oldOuts = AppManager.Instance.ActiveGame.Scoreboard.Outs;
      // Base occupants before the play. The switch overwrites these Scoreboard slots, and
      // UpdatePlayerAndTeamBattingRunsScoredStats needs the original IDs to tell who was on base
      // when the runs came home.
      string oldThirdID = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird;
      string oldSecondID = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
      string oldFirstID = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;

      string batterName = batterData.Firstname + " " + batterData.Lastname;
      // Read before the switch, so the inning log records the base state the batter faced; an
      // empty result is passed to AddPlay as null instead of an empty string, and a play is added
      // only when ShouldTheCurrentHitResultGetANewInningLogPlay allows it.
      string menOnBaseID = AppManager.Instance.ActiveGame.MenOnBaseStringID();
      if (ShouldTheCurrentHitResultGetANewInningLogPlay())
      {
        if (menOnBaseID == string.Empty)
          AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(batterName, oldOuts, null);
        else
          AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(batterName, oldOuts, menOnBaseID);
      }

      // Most cases do two jobs. They move the real runners, checked with ManOnBase, and then,
      // inside an EarnedRunOuts < 3 guard, they move the shadow runners. Once EarnedRunOuts
      // reaches 3 those guarded blocks are skipped and add no earned runs. Error results bump
      // EarnedRunOuts instead of advancing shadow runners, which treats the error as the out that
      // should have been made.
      switch (hitResult)
      {
        case EHitResult.HomeRun:
        case EHitResult.HomeRunWeak:
            // The batter always scores on a homer, so the count starts at 1 and each occupied base
            // adds one; e.g. runners on first and third give 3 runs and ThreeRunsScore.
            runnersComingHome = 1;
            batterReachesBase = true;
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            // Every runner and the batter have scored, so all three slots get the "-1" empty
            // marker after the three ManOnBase checks.
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            // A total of 4 can only come from the bases being loaded, so it is shown as GrandSlam.
            if (runnersComingHome == 4)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.GrandSlam;
            else if (runnersComingHome == 3)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
            else if (runnersComingHome == 2)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
            else
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            // The batter's run is earned while the shadow inning still has fewer than three outs,
            // and each shadow runner on base adds one more. A runner who reached on an error is
            // absent from the shadow bases. So with real runners on first and second but only one
            // shadow runner, the homer scores 3 runs, 2 of them earned, and 1 is logged as
            // unearned.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                earnedRunsComingHome = 1;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") earnedRunsComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
            }
            break;
        // Every runner on base scores and the batter ends on third. Unlike the home run the count
        // starts at 0, so a triple with the bases empty leaves runnersComingHome at 0 and no
        // message.
        case EHitResult.Triple:
            batterReachesBase = true;
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = batterData.ID;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            if (runnersComingHome == 3)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
            else if (runnersComingHome == 2)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
            else if (runnersComingHome == 1)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            // Every shadow runner scores and the batter becomes the only shadow runner, on third.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") earnedRunsComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = batterData.ID;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
            }
            break;
        // Runners are handled as in the triple, but the batter stops at second, and every runner
        // already on base scores, including one from first.
        case EHitResult.DoubleRunnersScore:
            batterReachesBase = true;
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = batterData.ID;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            if (runnersComingHome == 3)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
            else if (runnersComingHome == 2)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
            else if (runnersComingHome == 1)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") earnedRunsComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = batterData.ID;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
            }
            break;
        // Double-style advance: runners on second and third score, a runner on first goes to third
        // and the batter takes second. Example: runners on first and second give 1 run, with the
        // first-base runner ending on third and OneRunScores.
        case EHitResult.Double:
        case EHitResult.DoubleRunnersTwoBases:
        case EHitResult.ErrorTwoBasesOnFlyBall:
        case EHitResult.SingleAndError:
            // ErrorTwoBasesOnFlyBall puts the batter on second with an error and no hit, while
            // SingleAndError credits both a hit and an error.
            if (hitResult == EHitResult.ErrorTwoBasesOnFlyBall)
                errorMade = true;
            else
            {
                batterReachesBase = true;
                if (hitResult == EHitResult.SingleAndError) errorMade = true;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            // PlayerOnThird is copied from PlayerOnFirst before PlayerOnFirst is cleared; swapping
            // these lines would lose that runner.
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = batterData.ID;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            if (runnersComingHome == 2)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
            else if (runnersComingHome == 1)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                // On any error the shadow runners stay where they are and EarnedRunOuts absorbs
                // the play. earnedRunsComingHome therefore stays 0, and every run that scores on
                // this result is logged as unearned.
                if (errorMade)
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                else
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = batterData.ID;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                }
            }
            break;
        // Runners on second and third score, a runner on first goes to third and the batter takes
        // first, so second is left empty.
        case EHitResult.SingleRunnersTwoBases:
            batterReachesBase = true;
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) runnersComingHome++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
            // When no run scored but a runner from first reached third, the message falls back to
            // RunnerToThird.
            if (runnersComingHome == 2)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
            else if (runnersComingHome == 1)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToThird;
            // The shadow bases get the same two-base advance, with the batter as the shadow runner
            // on first.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") earnedRunsComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
            }
            break;
        // Single-type advance: every runner moves up exactly one base and only a runner on third
        // scores. The five hit results set batterReachesBase, and the four Error results set
        // errorMade instead, so the batter still takes first but is credited with no hit.
        case EHitResult.Single:
        case EHitResult.SingleRunnersOneBase:
        case EHitResult.SingleOnBunt:
        case EHitResult.ErrorOneBaseOnPopUp:
        case EHitResult.ErrorOneBaseOnFlyBall:
        case EHitResult.ErrorOneBaseOnGrounderField:
        case EHitResult.ErrorOneBaseOnGrounderThrow:
        case EHitResult.InfieldSingle:
        case EHitResult.InfieldSingleInHole:
            if (hitResult == EHitResult.Single || hitResult == EHitResult.SingleRunnersOneBase ||
                hitResult == EHitResult.SingleOnBunt || hitResult == EHitResult.InfieldSingle ||
                hitResult == EHitResult.InfieldSingleInHole)
                batterReachesBase = true;
            else
                errorMade = true;
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) runnersComingHome++;
            // The shift runs from third down to first, so each slot is read before it is
            // overwritten. The old third-base runner needs no slot because he was already counted
            // as scoring.
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
            // Checked after the shift: with the batter on first, filled second and third slots
            // mean BasesLoaded. Example: runners on first and second before the single give no run
            // and BasesLoaded, and a lone runner on first gives RunnerToSecond.
            if (runnersComingHome == 1)
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.BasesLoaded;
            else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToThird;
            else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1")
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToSecond;
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                // Error results freeze the shadow bases and count toward EarnedRunOuts, as in the
                // double-style case, so any run scoring here is unearned.
                if (errorMade)
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                else
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
                }
            }
            break;
        // Only the lead runner moves: a runner on third scores, otherwise a runner on second takes
        // third. A lone runner on first does not move, and the batter's position is not touched.
        case EHitResult.SafeGoingForExtraBase:
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                runnersComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            }
            else if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            }
            // There is no message, and continueOn is cleared so this baserunning result gives no
            // walk credit.
            specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None;
            continueOn = false;
            // The shadow lead runner advances by the same rule, picked from the shadow slots
            // rather than the real ones, so the two can differ when a runner reached on an error.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1")
                {
                    earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                }
                else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                }
            }
            break;
        // On a steal, the runner on first takes second when second is open; otherwise the runner
        // on second is moved to third.
        case EHitResult.SafeOnSteal:
            if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            }
            else
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            }
            specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.SafeOnSteal;
            continueOn = false;
            // The shadow runner is picked the same way from the shadow slots: first to second if
            // the shadow second is empty, otherwise second to third if the shadow third is empty.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                }
                else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                }
            }
            break;
        // Every runner moves up one base, and a runner on third scores. Bases are handled from
        // third down, so each runner is written into a slot that has just been vacated; e.g.
        // runners on first and second end on second and third with no run.
        case EHitResult.WildPitch:
        case EHitResult.PassedBall:
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                runnersComingHome++;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            }
            specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
            continueOn = false;
            // The shadow runners advance in the same third-to-first order, and a shadow runner on
            // third counts as an earned run.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1")
                {
                    earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                }
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                }
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                }
            }
            break;
        // A runner going for an extra base is thrown out: one out is added and the lead runner
        // (third, otherwise second) is removed. The batter is neither placed nor moved.
        case EHitResult.OutGoingForExtraBase:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            else if (AppManager.Instance.ActiveGame.ManOnBase(2))
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None;
            continueOn = false;
            // EarnedRunOuts rises only when a matching shadow runner is removed, so removing a
            // runner who is absent from the shadow bases costs the shadow inning no out.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                }
                else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                }
            }
            break;
        // On a caught steal or pickoff, the runner on first is removed when second is open,
        // otherwise the runner on second is removed. The same choice is then made on the shadow
        // bases.
        case EHitResult.OutOnSteal:
        case EHitResult.OutOnPickoff:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2))
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            else
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
            specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OutOnSteal;
            continueOn = false;
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                }
                else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                }
            }
            break;
        case EHitResult.Popout:
        case EHitResult.Foulout:
        case EHitResult.Lineout:
        case EHitResult.FlyOut:
        case EHitResult.FlyOutRunnersHold:
        case EHitResult.Strikeout:
        case EHitResult.BuntPopout:
            // These are plain outs: one out for the batter, and no runner moves.
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (hitResult == EHitResult.Strikeout)
            {
              // credit strikeouts that were not an expected strikeout
              if (atBatExpectedStyle != EAtBatExpectedStyle.Strikeout)
              {
                // In the top half the visiting team is batting, so the credit goes to the batting
                // team.
                if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
                  AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits++;
                else
                  AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits++;
              }
              // Every strikeout is logged, whether or not it was expected.
              AppManager.Instance.ActiveGame.CurrentInningLog.AddStrikeout();
            }
            // Foulout, Strikeout and BuntPopout add an out but are not counted in FlyoutTypes.
            if (hitResult == EHitResult.Lineout || hitResult == EHitResult.FlyOut || hitResult == EHitResult.FlyOutRunnersHold || hitResult == EHitResult.Popout)
                AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes++;

            // The out also counts toward the shadow inning, but EarnedRunOuts never goes past 3.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
            break;
        // A line drive with runners doubled off. After the batter's out, runners on third, second
        // and first are checked in that order, and each one removed adds an out while Outs is
        // still below 3. Example: no outs with runners on first and second gives batter out (1),
        // runner on second out (2, DoublePlay), then runner on first out (3, TriplePlay). With one
        // out and the bases loaded, only the runner on third is removed before the inning ends.
        case EHitResult.LineoutPossibleExtraOuts:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.Outs++;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                }
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.Outs++;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                }
                // A second extra out upgrades DoublePlay to TriplePlay; the first extra out sets
                // DoublePlay.
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay)
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TriplePlay;
                else
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.Outs++;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay)
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TriplePlay;
                else
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                }
            }
            // Counted as a fly-out type however many extra outs were made.
            AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes++;
            break;
        // A sacrifice-fly style play. The batter is out, and only if that was not the third out
        // does a runner on third score and every other runner move up one. With two outs before
        // the play, the catch ends the half-inning and no run scores.
        case EHitResult.FlyOutAllRunnersTag:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    runnersComingHome++;
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly;
                }
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None)
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(1))
                        specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
                }
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            }
            // Shadow runners advance only if the shadow inning still has fewer than three outs
            // after this catch is counted; e.g. EarnedRunOuts at 2 becomes 3, so a run that really
            // scores is logged as unearned.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird =
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond =
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                }
            }
            AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes++;
            break;
        // Only the runner on third tags and scores, and runners on first and second hold.
        case EHitResult.FlyOutRunnerOnThirdTags:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    runnersComingHome++;
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly;
                }
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
            }
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
                }
            }
            AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes++;
            break;
        // A grounder with a possible double play. The batter is out, and if fewer than three outs
        // remain and first is occupied, the runner from first is out too. Only when both outs
        // still leave the half-inning open does a runner on third score and a runner on second
        // move to third. Example: no outs with runners on first and third gives 2 outs, 1 run and
        // DoublePlayButRunComesHome, while one out with a runner on first ends the inning with no
        // run.
        case EHitResult.GroundOutPossibleDP:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                AppManager.Instance.ActiveGame.Scoreboard.Outs++;
                if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(3))
                    {
                        runnersComingHome++;
                        specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome;
                    }
                    AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
                }
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None)
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
            }
            // First is emptied on every path, so the batter is never placed on base by this
            // result.
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            // The second shadow out is made only when a shadow runner is on first, so a real
            // runner who reached on an error gives the shadow inning just one out.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                    {
                        if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird =
                            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond =
                            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                    }
                }
            }
            AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes++;
            break;
        // A fielder's choice. With fewer than three outs and first occupied, the single out
        // recorded falls on the runner from first, whose slot the batter takes. A runner on second
        // goes to third and a runner on third scores. With first empty it is simply the batter's
        // out, and he is not placed.
        case EHitResult.GroundOutPossibleFieldersChoice:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    runnersComingHome++;
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome;
                }
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None)
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond;
            }
            // The shadow fielder's choice needs a shadow runner on first; otherwise only the
            // shadow out is counted, and the batter is not placed on the shadow bases.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird =
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
                }
            }
            AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes++;
            break;
        // The batter is out, and if the half-inning continues every runner moves up one base, with
        // a runner on third scoring. SacrificeBuntRunnersAdvance does the same but is not counted
        // in GroundoutTypes.
        case EHitResult.GroundOutRunnersAdvance:
        case EHitResult.SacrificeBuntRunnersAdvance:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    runnersComingHome++;
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
                }
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None)
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2))
                        specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
                }
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                {
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                    {
                        if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird =
                            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond =
                            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
                    }
                }
            }
            if (hitResult == EHitResult.GroundOutRunnersAdvance)
                AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes++;
            break;
        // The lead runner is put out and the batter reaches first without a hit. With third
        // occupied, everyone shifts up one and the old third-base runner is the one replaced. With
        // second but not third occupied, the old second-base runner is replaced and third stays
        // empty. Otherwise the batter takes first. No run scores on this result.
        case EHitResult.PoorBuntLeadRunnerOut:
        case EHitResult.InfieldInGrounderLeadRunnerOut:
            AppManager.Instance.ActiveGame.Scoreboard.Outs++;
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
            }
            else if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID; 
            }
            else
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;

            // The shadow bases follow the same lead-runner rule, chosen by which shadow slots are
            // filled.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1")
                    {
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
                    }
                    else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                    {
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
                    }
                    else
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
                }
            }
            break;
        // Forced advance only: the batter takes first, and a runner moves only if every base
        // behind him is occupied. Example: runners on first and third leave first and second
        // filled, third unchanged and no run, while the bases loaded force in one run and
        // OneRunScores.
        case EHitResult.Walk:
        case EHitResult.HitByPitch:
            if (AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(3))
                    {
                        runnersComingHome++;
                        specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
                    }
                    AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
                }
                AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            }
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
            // The same force chain runs on the shadow bases, so whether a forced run is earned
            // depends on which shadow slots are filled, not the real ones.
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3)
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1")
                {
                    if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1")
                    {
                        if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird =
                            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
                    }
                    AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond =
                        AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
                }
                AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
            }
            // Walks and hit-by-pitch both count in Walks and are logged as walks. Neither sets
            // batterReachesBase, so no hit is credited.
            AppManager.Instance.ActiveGame.Scoreboard.Walks++;
            AppManager.Instance.ActiveGame.CurrentInningLog.AddWalk();
            break;
        // On a balk, every runner moves up one base and a runner on third scores; the batter is
        // not moved.
        case EHitResult.BalkOnPickoff:
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                runnersComingHome++;
                specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
            }
            if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2))
                    specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
            }
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
            AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
            
            if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") earnedRunsComingHome++;
            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
            AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
            break;
        // A foul adds a strike only while there are fewer than two, so a foul never makes the
        // third strike. No runner, out or score changes.
        case EHitResult.Foul:
        case EHitResult.FoulBunt:
            if (AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2) AppManager.Instance.ActiveGame.Scoreboard.Strikes++;
            continueOn = false;
            break;
      }

      // BattingWalkCredits is set to 1 for the batting team after any result other than Walk whose
      // case left continueOn true, when no at-bat style was expected.
      if (hitResult != EHitResult.Walk && continueOn && atBatExpectedStyle == EAtBatExpectedStyle.None)
      {
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
          AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits = 1;
        else
          AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits = 1;
      }

      // Hits go to the batting team, and the top half means the visitors are batting.
      if (batterReachesBase)
      {
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)    // top of inning
          AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits++;
        else
          AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits++;
        // Hit angles above 45 count as pulled, and exactly 45 or less counts as pushed.
        if (fFinalHitAngleUsed > 45.0f)
          AppManager.Instance.ActiveGame.Scoreboard.HitsOnPulledBalls++;
        else
          AppManager.Instance.ActiveGame.Scoreboard.HitsOnPushedBalls++;
        AppManager.Instance.ActiveGame.CurrentInningLog.AddHit();
      }
      // The fielding team is charged with the error, so in the top half the home team gets it.
      if (errorMade)
      {
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
          AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors++;       // home team made error
        else
          AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors++;
        AppManager.Instance.ActiveGame.CurrentInningLog.AddError();
      }
      // Runs are added to the batting team's score and to the runs allowed by the fielding team's
      // current pitcher.
      if (runnersComingHome > 0)
      {
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
          AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore += runnersComingHome;
          // update runs allowed for current pitcher
          AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherRunsAllowed += runnersComingHome;
        }
        else
        {
          AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore += runnersComingHome;
          // update runs allowed for current pitcher
          AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherRunsAllowed += runnersComingHome;
        }

        // Called with the pre-play scores captured at the top, while the scoreboard already holds
        // the new totals.
        UpdatePotentialWinningLosingAndSavePitcherStatusForScoreChange(oldVisScore, oldHomeScore);
        AppManager.Instance.ActiveGame.CurrentInningLog.AddRuns(runnersComingHome);
        // Unearned runs are the difference between runs and earned runs; e.g. 3 runs with 1 earned
        // logs 2 unearned, and nothing is logged when all the runs were earned.
        if (runnersComingHome-earnedRunsComingHome > 0)
          AppManager.Instance.ActiveGame.CurrentInningLog.AddUnearnedRuns(runnersComingHome - earnedRunsComingHome);
      }

      // Runs on every play, scoring or not, after the bases have been rewritten.
      UpdatePotentialSavePitcherForScoreAndMenOnBase();

      // Outs recorded on this play are the current Outs minus the snapshot, e.g. 0 before and 3
      // after a triple play gives 3.
      UpdatePlayerAndTeamStatsForHitResult(runnersComingHome, earnedRunsComingHome, AppManager.Instance.ActiveGame.Scoreboard.Outs - oldOuts,
        batterReachesBase, errorMade);
      // Receives the pre-play base IDs, because the Scoreboard slots now hold the post-play
      // runners and those who scored are no longer on them.
      UpdatePlayerAndTeamBattingRunsScoredStats(runnersComingHome, oldThirdID, oldSecondID, oldFirstID);

      // Returns true exactly when at least one run scored on this play.
      if (runnersComingHome > 0)
        return true;
      else   // no score
        return false;
    }
}
