/*
 * Central sound hub for a baseball game. Init fetches each named effect from the Zenmetor sound
 * manager once, and the Play methods then fire those effects at once or hand them to a timed
 * queue. Voice-over, rally and post-play stinger sounds are fetched and played only when
 * QualityManager.UseExtraSounds was true at Init, because the same three flags gate both steps.
 * Update runs every frame: it drains the delay queue and moves the background-crowd AudioSource
 * volume toward a target set by StartBackgroundCrowd or SetBackgroundCrowdVolumeGradual. Init must
 * run before any Play method, and CleanUpCrowdAndDelayedSoundEffectsWhenGoingFromGameToMenus stops
 * the crowd sources and drops pending effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSoundManager
{

    /// <summary>
    /// One queued effect: the effect to play, the seconds left before it plays, and the position
    /// handed to its Play call. Update counts fTimeRemaining down, then plays the entry and removes
    /// it.
    /// </summary>
    private class DelayedSoundEffect
    {
        public Zenmetor.SoundManager.ISoundEffect sound;
        public float fTimeRemaining;
        public Vector3 v3Loc;
    }
    
    /// <summary>
    /// Each MIN/MAX pair bounds, in seconds, the random delay that Random.Range draws before an
    /// umpire or announcer call is queued. For example, a ball or strike call waits between 0.2 and
    /// 0.6 seconds.
    /// </summary>
    private const float MIN_BALL_STRIKE_UMP_DELAY = 0.2f;
    private const float MAX_BALL_STRIKE_UMP_DELAY = 0.6f;
    public const float CROWD_BALL_STRIKE_DELAY = 0.2f;
    public const float CROWD_BALL_LANDS_DELAY = 0.05f;
    public const float CROWD_BALL_CAUGHT_DELAY = 0.05f;
    public const float CROWD_OUT_DELAY = 0.05f;
    public const float CROWD_SAFE_DELAY = 0.4f;
    public const float CROWD_END_OF_INNING_DELAY = 0.5f;
    public const float CROWD_END_OF_PLAY_DELAY = 0.1f;
    public const float CROWD_ERROR_DELAY = 0.25f;
    public const float CROWD_BALL_HIT_DELAY = 0.15f;
    public const float CROWD_MISC_SHORT_DELAY = 0.1f;
    /// <summary>
    /// Post-play stingers are queued to play between 0.25 and 0.5 seconds after the request.
    /// </summary>
    public const float MIN_STINGER_DELAY = 0.25f;
    public const float MAX_STINGER_DELAY = 0.5f;
    public const float CROWD_BALL_GETS_THROUGH_INFIELD_ON_GROUND_DELAY = 1.1f;
    private const float MIN_FOUL_UMP_DELAY = 0.1f;
    private const float MAX_FOUL_UMP_DELAY = 0.4f;
    private const float MIN_SAFE_OUT_UMP_DELAY = 0.1f;
    private const float MAX_SAFE_OUT_UMP_DELAY = 0.4f;
    private const float MIN_ANNOUNCER_DELAY = 0.2f;
    private const float MAX_ANNOUNCER_DELAY = 0.6f;
    /// <summary>
    /// A fixed value, not a range: the grounder form of the hit call always waits exactly 1.25
    /// seconds.
    /// </summary>
    private const float GROUNDER_GET_THROUGH_INFIELD_DELAY = 1.25f;

    /// <summary>
    /// Background crowd ramp speeds, in volume units per second on the 0 to 1 scale. A full sweep
    /// takes 8 seconds at the slow rate and 1 second at the fast rate.
    /// </summary>
    private const float SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND = 0.125f;
    private const float FAST_CROWD_RAMP_UP_SPEED_PER_SECOND = 1.0f;

    /// <summary>
    /// Init overwrites these defaults. Each flag gates both the fetching of its effects in Init and
    /// the Play methods that use those effects, so an effect is only played when the same Init
    /// fetched it.
    /// </summary>
    private bool bUseVoiceOvers = true;
    private bool bUseRallyCheers = true;
    private bool bUsePostPlayStingers = true;

    public GameSoundManager() 
    {
    }
    
    // ======================================================================
    public void Init() 
    {
        // The quality setting is copied into all three flags before any fetch, because the blocks
        // below load voice-over, rally and stinger effects only when their flag is set. With
        // extras off, those fields keep whatever they held before.
        if (QualityManager.UseExtraSounds) {
            bUsePostPlayStingers = true;
            bUseRallyCheers = true;
            bUseVoiceOvers = true;
        }
        else {
            bUsePostPlayStingers = false;
            bUseRallyCheers = false;
            bUseVoiceOvers = false;
        }
		
        // Cleared first so Update skips its work while the fields are being filled. It is set
        // again only at the end, once every fetch has run.
        bIsInitialized = false;

		Zenmetor.SoundManager.SoundManager soundManager = Zenmetor.SoundManager.SoundManager.Instance;
		
        // build all the effects, so we don't waste time at run time.
        
		ballCaughtByCatcher = soundManager.GetEffect("BallCatcherCaught");
		ballCaughtByFielder = soundManager.GetEffect("BallHitCaught");
		
		// effects   
		batSwingEffect = soundManager.GetEffect("BatSwing");
		
		ballHitGreatEffect = soundManager.GetEffect("BallHitFantastic");
		ballHitDecentEffect = soundManager.GetEffect("BallHit01");
		ballHitPoorlyEffect = soundManager.GetEffect("BallHitPoor");
		
		ballBounceGround = soundManager.GetEffect("BallBounceGround");
		ballBounceWall = soundManager.GetEffect("BallBounceWall");
		ballBounceFoulpole = soundManager.GetEffect("BallBounceFoulpole");       			
		
		if (bUseVoiceOvers) {
			
			// announcer
			announcerSingle = soundManager.GetEffect("AnnouncerSingle");
	        announcerSingle2 = soundManager.GetEffect("AnnouncerBaseHit");
	        announcerDouble = soundManager.GetEffect("AnnouncerDouble");
	        announcerTriple = soundManager.GetEffect("AnnouncerTriple");
	        announcerHomeRun = soundManager.GetEffect("AnnouncerHomeRun");
	        announcerHomeRun2 = soundManager.GetEffect("AnnouncerItsOuttaHere");
	        announcerDoublePlay  = soundManager.GetEffect("AnnouncerDoublePlay");
	        announcerError  = soundManager.GetEffect("AnnouncerError");
	        announcerOneRunScores  = soundManager.GetEffect("AnnouncerRunScores");
	        announcerTwoRunsScore  = soundManager.GetEffect("AnnouncerTwoRunsScore");
	        announcerThreeRunsScore  = soundManager.GetEffect("AnnouncerThreeRunsComeHome");
	        announcerThatsTheInning = soundManager.GetEffect("AnnouncerThatsTheInning");
	        announcerEasyInning  = soundManager.GetEffect("AnnouncerEasyInning");
	        announcerThatsTheGame  = soundManager.GetEffect("AnnouncerThatsTheGame");
	        announcerTheRunnerGoes  = soundManager.GetEffect("AnnouncerTheRunnerGoes");
	        announcerWildPitch = soundManager.GetEffect("AnnouncerWildPitch");
	        announcerHeGetsBack  = soundManager.GetEffect("AnnouncerHeGetsBack");
	        announcerItsAHit = soundManager.GetEffect("AnnouncerItsAHit");
	        announcerOhMy = soundManager.GetEffect("AnnouncerOhMy");
	        announcerEasyPlay = soundManager.GetEffect("AnnouncerEasyPlay");
	        announcerWhatAPlay = soundManager.GetEffect("AnnouncerWhatAPlay");
	        announcerGrandSlam = soundManager.GetEffect("AnnouncerGrandSlam");
			
	        // ump
	        umpPlayBall = soundManager.GetEffect("UMPPlayBall1");
	        umpBallOne = soundManager.GetEffect("UMPBall1");
	        umpBallTwo = soundManager.GetEffect("UMPBall2");
	        umpBallThree = soundManager.GetEffect("UMPBallThree1");
	        umpBallFour = soundManager.GetEffect("UMPBallFour1");
	        umpFoul = soundManager.GetEffect("UMPFoul1");
	        umpStrike = soundManager.GetEffect("UMPStrike1");
	        umpStrike2 = soundManager.GetEffect("UMPStrike2");
	        umpStrikeTwo = soundManager.GetEffect("UMPStrikeTwo1");
	        umpStrikeThree = soundManager.GetEffect("UMPStrikeThree1");
	        umpOut = soundManager.GetEffect("UMPOut1");
	        umpSafe = soundManager.GetEffect("UMPSafe1");
	        umpHesOut  = soundManager.GetEffect("UMPHesOut");
		}
		
		if (bUseRallyCheers) {
			rallyStart1 = soundManager.GetEffect("DrumsPattern1");
	        rallyStart2 = soundManager.GetEffect("DrumsPattern2");
	        rallyStart3 = soundManager.GetEffect("DrumsPattern3");
	        rallyStart4 = soundManager.GetEffect("DrumsPattern4");
	        rallyStart5 = soundManager.GetEffect("OrganPattern4");
	        rallyStart6 = soundManager.GetEffect("OrganPattern5");
	        rallyStart7 = soundManager.GetEffect("OrganPattern6");
	        rallyStart8 = soundManager.GetEffect("OrganPattern7");
			
	        rallyGoing1 = soundManager.GetEffect("OrganPattern1");
	        rallyGoing2 = soundManager.GetEffect("OrganPattern2");
	        rallyGoing3 = soundManager.GetEffect("OrganPattern3");
	        rallyGoing4 = soundManager.GetEffect("OrganPattern8");
	        rallyGoing5 = soundManager.GetEffect("OrganPattern9");
	        rallyGoing6 = soundManager.GetEffect("TrumpetPattern1");
	        rallyGoing7 = soundManager.GetEffect("TrumpetPattern2");
		}
		
		if (bUsePostPlayStingers) {
	        stingerLong1 = soundManager.GetEffect("PopSting4");
	        stingerLong2 = soundManager.GetEffect("PopSting11");
	        stingerLong3 = soundManager.GetEffect("Stinger4");
	        stingerLong4 = soundManager.GetEffect("PopSting9b");
	        stingerShort1 = soundManager.GetEffect("PopSting1a");
	        stingerShort2 = soundManager.GetEffect("PopSting2a");
	        stingerShort3 = soundManager.GetEffect("PopSting5");
	        stingerShort4 = soundManager.GetEffect("PopSting6");
		}
		
        uiClick = soundManager.GetEffect("click");
        uiCurrencyPurchased = soundManager.GetEffect("currency_purchased");
        uiStinger = soundManager.GetEffect("UI_impact_stinger");
        uiSlide = soundManager.GetEffect("UI_slide_1");
        uiUpgrade = soundManager.GetEffect("upgraded_1");

        // Crowd state is reset, so the next StartBackgroundCrowd starts the source again and no
        // earlier ramp carries on.
        bBackgroundCrowdPlaying = false;
        bGradualChangeToBackgroundCrowdVolume = false;

        bIsInitialized = true;
    }
    
    // ======================================================================
    private void PlayDelayedSoundEffect(Zenmetor.SoundManager.ISoundEffect soundEffect, Vector3 pos, float fDelay) 
    {
          // The queue is created on first use and stays null until some effect is delayed. Update
          // and the cleanup method both check for null before touching it.
          if (listDelayedSoundEffects == null) {
              listDelayedSoundEffects = new List<DelayedSoundEffect>();
          }
		
          // Each request adds a new entry, even for an effect that is already waiting, so two
          // calls with the same effect play it twice.
          DelayedSoundEffect delayedSound = new DelayedSoundEffect();
          delayedSound.sound = soundEffect;
          delayedSound.v3Loc = pos;
          delayedSound.fTimeRemaining = fDelay;
          listDelayedSoundEffects.Add(delayedSound);
    }
    
    // ======================================================================
    public void Update() 
    {
        // guard against this being called even when the scene is unloaded, because the Update first thing in the frame
        if (bIsInitialized) {
            // Both blocks below are skipped while GameplayManager.Instance is null, so queued
            // delays pause rather than run out until it is present again.
            if (GameplayManager.Instance != null) {
                if (listDelayedSoundEffects != null) {
                    
                    // Entries count down by frame time. An entry whose remaining time is at most
                    // this frame's dt plays now; otherwise dt is subtracted. With a 0.05 second
                    // delay and dt of 0.02, it drops to 0.03, then 0.01, and plays on the third
                    // frame.
                    float dt = Time.deltaTime;
                    // Walking from the last index down means that removing the current entry only
                    // shifts entries already visited this frame.
                    for (int i = listDelayedSoundEffects.Count-1;  i >= 0;  i--) {
                        DelayedSoundEffect delayed = listDelayedSoundEffects[i];
                        if (delayed.fTimeRemaining <= dt) {
                            delayed.sound.Play(delayed.v3Loc );
                            listDelayedSoundEffects.Remove(delayed);
                        }
                        else {
                            delayed.fTimeRemaining -= dt;
                        }
                    }
                }

                // The ramp runs only while this class has marked the crowd as started and a target
                // is pending.
                if (bBackgroundCrowdPlaying) {
                    if (bGradualChangeToBackgroundCrowdVolume) {
                        float dt = Time.deltaTime;

                        // The step is rate times frame time, so the ramp speed does not depend on
                        // frame rate. At dt 0.02, the slow step is 0.0025 and the fast step is
                        // 0.02.
                        float fMaxPerFrameVolumeChange;
                        if (fFastRampUpBackgroundCrowdVolume) {
                            fMaxPerFrameVolumeChange = dt * FAST_CROWD_RAMP_UP_SPEED_PER_SECOND;
                        }
                        else {
                            fMaxPerFrameVolumeChange = dt * SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND;
                        }

                        float currentCrowdVolume = GameplayManager.Instance.AudioBackgroundCrowd.volume;
                        // When the gap is larger than one step, the volume moves by a full step.
                        // Otherwise it is set exactly to the target and the ramp flag is cleared,
                        // so it never overshoots. Equal volumes fall into the decrease branch and
                        // finish at once.
                        if (fDesiredBackgroundCrowdVolume > currentCrowdVolume) {
                            // increase the volume
                            if ((fDesiredBackgroundCrowdVolume - currentCrowdVolume) > fMaxPerFrameVolumeChange) {
                                // we're not close enough to our goal to worry about going over, just do it
                                GameplayManager.Instance.AudioBackgroundCrowd.volume += fMaxPerFrameVolumeChange;
                            }
                            else {
                                // nearly done, so set it to the exact critical value
                                GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
                                bGradualChangeToBackgroundCrowdVolume = false;
                            }
                        }
                        else {
                            // decrease the volume
                            if ((currentCrowdVolume - fDesiredBackgroundCrowdVolume) > fMaxPerFrameVolumeChange) {
                                // we're not close enough to our goal to worry about going over, just do it
                                GameplayManager.Instance.AudioBackgroundCrowd.volume -= fMaxPerFrameVolumeChange;
                            }
                            else {
                                // nearly done, so set it to the exact critical value
                                GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
                                bGradualChangeToBackgroundCrowdVolume = false;
                            }
                        }
                    }
                }
            }
        }
    }

    // ======================================================================
    public void PlayPitchThrown(Vector3 pos) {
        // The pitch sound is the bat swing effect, played at the given position. It is not gated
        // by any extra-sounds flag.
        batSwingEffect.Play(pos);
    }

    // ======================================================================
    public void PlayHitBall(Vector3 pos, bool bBallHitVeryWell = false, bool bBallHitVeryPoorly = false) {
        
        // A very good hit takes priority: if both flags are true, the great-hit effect plays. With
        // neither flag set, the decent-hit effect plays.
        if (bBallHitVeryWell) {
            ballHitGreatEffect.Play(pos);
        }
        else if (bBallHitVeryPoorly) {
            ballHitPoorlyEffect.Play(pos);
        }
        else {
            ballHitDecentEffect.Play(pos);
        }
    }

    // ======================================================================
    public void PlayBallBounceGround(Vector3 pos) {
        ballBounceGround.Play(pos);
    }

    // ======================================================================
    public void PlayBallBounceWall(Vector3 pos) {
        ballBounceWall.Play(pos);
    }
    
    // ======================================================================
    public void PlayBallBounceFoulpole(Vector3 pos) {
        ballBounceFoulpole.Play(pos);
    }

    // ======================================================================
    public void PlayBallCaughtByCatcher(Vector3 pos) {
        ballCaughtByCatcher.Play(pos);
    }

    // ======================================================================
    public void PlayBallCaughtByFielder(Vector3 pos) {
        ballCaughtByFielder.Play(pos);
    }

    /// <summary>
    /// Random.Range draws a float from 0 to 1, so about 70 percent of singles use announcerSingle
    /// and the rest use announcerSingle2.
    /// </summary>
    public void PlayAnnouncerSingle(Vector3 pos) {
        if (bUseVoiceOvers) {
            float num = Random.Range(0.0f, 1.0f);
            if (num < 0.7f) {
                announcerSingle.Play(pos);
            }
            else {
                announcerSingle2.Play(pos);
            }
        }
    }
    
    // ======================================================================
    public void PlayAnnouncerDouble(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerDouble.Play(pos);
        }
    }
    
    // ======================================================================
    public void PlayAnnouncerTriple(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerTriple.Play(pos);
        }
    }
  
    // ======================================================================
    public void PlayAnnouncerHomeRun(Vector3 pos) {
        // Same weighted pick between the two home run calls, with an 80/20 split.
        if (bUseVoiceOvers) {
            float num = Random.Range(0.0f, 1.0f);
            if (num < 0.8f) {
                announcerHomeRun.Play(pos);
            }
            else {
                announcerHomeRun2.Play(pos);
            }
        }
    }
    
    // ======================================================================
    public void PlayAnnouncerDoublePlay(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerDoublePlay.Play(pos);
        }
    }
    
    // ======================================================================
    public void PlayAnnouncerError(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerError.Play(pos);
        }
    }

    // ======================================================================
    public void PlayAnnouncerOneRunScores(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerOneRunScores.Play(pos);
        }
    }
  
    // ======================================================================
    public void PlayAnnouncerTwoRunsScore(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerTwoRunsScore.Play(pos);
        }
    }

    // ======================================================================
    public void PlayAnnouncerThreeRunsScore(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerThreeRunsScore.Play(pos);
        }
    }

    // ======================================================================
    public void PlayAnnouncerThatsTheInning(bool bEasyInning, Vector3 pos) {
        // An easy inning gets the easy-inning call about half the time; any other inning always
        // gets the standard call. The random number is drawn in both cases.
        if (bUseVoiceOvers) {
            float num = Random.Range(0.0f, 1.0f);
            if (bEasyInning && num < 0.5f) {
                announcerEasyInning.Play(pos);
            }
            else {
                announcerThatsTheInning.Play(pos);
            }
        }
    }

    // ======================================================================
    public void PlayAnnouncerThatsTheGame(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerThatsTheGame.Play(pos);
        }
    }
    
    /// <summary>
    /// Last picks start at -1, outside every valid index, so the first draw is never bumped. In
    /// PlayRallyStart one value serves both the limited and the full range.
    /// </summary>
    private int iLastRallyStartNumber = -1;
    private int iLastRallyGoingNumber = -1;

    // ======================================================================
    public void PlayRallyStart(Vector3 pos, bool bNoSillyOnes) {
        // bNoSillyOnes limits the draw to indices 0 to 5, because the int form of Random.Range
        // excludes its upper bound. Without it, indices 0 to 8 are possible.
        if (bUseRallyCheers) {
            int randomStingerNumber;
            if (bNoSillyOnes) {
                randomStingerNumber = Random.Range(0, 6);
                // A repeat of the last index is bumped to the next one, wrapping to 0. With last 5
                // and a draw of 5, it becomes 6, which exceeds 5 and turns into 0. This makes the
                // index after the last pick twice as likely as the others, and the last pick
                // itself impossible.
                if (randomStingerNumber == iLastRallyStartNumber) {
                    randomStingerNumber++;
                    if (randomStingerNumber >5) {
                        randomStingerNumber = 0;
                    }
                }                
            }
            else {
                randomStingerNumber = Random.Range(0, 9);
                if (randomStingerNumber == iLastRallyStartNumber) {
                    randomStingerNumber++;
                    if (randomStingerNumber > 8) {
                        randomStingerNumber = 0;
                    }
                }                
            }
    
            // Index 5 plays rallyGoing4 rather than a start effect, so it shares a sound with
            // PlayRallyGoing. rallyStart6 to rallyStart8 can be reached only through the full 0 to
            // 8 range.
            switch (randomStingerNumber) {
            case 0 :
                rallyStart1.Play(pos);
                break;
            case 1 :
                rallyStart2.Play(pos);
                break;
            case 2 :
                rallyStart3.Play(pos);
                break;
            case 3 :
                rallyStart4.Play(pos);
                break;
            case 4 :
                rallyStart5.Play(pos);
                break;
            case 5 :
                rallyGoing4.Play(pos);
                break;
            case 6 :
                rallyStart6.Play(pos);
                break;
            case 7 :
                rallyStart7.Play(pos);
                break;
            case 8 :
                rallyStart8.Play(pos);
                break;
            default:
                break;
            }
            // Stored after playing so the next call steers away from this index.
            iLastRallyStartNumber = randomStingerNumber;
        }
    }

    // ======================================================================
    public void PlayRallyGoing(Vector3 pos) {
        if (bUseRallyCheers) {
            // Draws from 0 to 6 across the seven going effects, with the same bump-and-wrap rule
            // so the last pick is never repeated directly.
            int randomStingerNumber = Random.Range(0, 7);
            if (randomStingerNumber == iLastRallyGoingNumber) {
                randomStingerNumber++;
                if (randomStingerNumber > 6) {
                    randomStingerNumber = 0;
                }
            }
    
            switch (randomStingerNumber) {
            case 0 :
                rallyGoing1.Play(pos);
                break;
            case 1 :
                rallyGoing2.Play(pos);
                break;
            case 2 :
                rallyGoing3.Play(pos);
                break;
            case 3 :
                rallyGoing4.Play(pos);
                break;
            case 4 :
                rallyGoing5.Play(pos);
                break;
            case 5 :
                rallyGoing6.Play(pos);
                break;
            case 6 :
                rallyGoing7.Play(pos);
                break;
            default:
                break;
            }
            iLastRallyGoingNumber = randomStingerNumber;
        }
    }

    /// <summary>
    /// Short and long stingers keep separate last picks but share the clock field
    /// dateTimeMusicStingerLastPlayed.
    /// </summary>
    private int iShortStingerLast = -1;

    // ======================================================================
    public void PlayShortPostPlayStinger(Vector3 pos) {
        if (bUsePostPlayStingers) {
            // The ten-second gate reads the clock field that both stinger methods update. Once any
            // stinger is accepted, a request of either kind within the next ten seconds is
            // dropped, not delayed. A refused request does not move the timestamp.
            bool bCTScheck = false;
            if (AppManager.Instance.StorageManager.CurrentDateTime() - dateTimeMusicStingerLastPlayed > System.TimeSpan.FromSeconds(10)) {
                dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();
                bCTScheck = true;
            }

            if (bCTScheck) {
                // Four stingers, indices 0 to 3, with the bump-and-wrap rule; the final else
                // covers index 3.
                int randomStingerNumber = Random.Range(0, 4);
                if (randomStingerNumber == iShortStingerLast) {
                    randomStingerNumber++;
                    if (randomStingerNumber > 3) {
                        randomStingerNumber = 0;
                    }
                }
                iShortStingerLast = randomStingerNumber;
    			
                Zenmetor.SoundManager.ISoundEffect soundEffectToPlay;
                
                if (randomStingerNumber == 0) {
                    soundEffectToPlay = stingerShort1;
                }
                else if (randomStingerNumber == 1) {
                    soundEffectToPlay = stingerShort2;
                }
                else if (randomStingerNumber == 2) {
                    soundEffectToPlay = stingerShort3;
                }
                else {
                    soundEffectToPlay = stingerShort4;
                }

                // The chosen stinger is queued at Vector3.zero after a random 0.25 to 0.5 seconds,
                // so Update plays it later rather than this method.
                float fDelay = Random.Range(MIN_STINGER_DELAY, MAX_STINGER_DELAY);
                PlayDelayedSoundEffect(soundEffectToPlay, Vector3.zero, fDelay);
            }
        }
    }

    private int iLongStingerLast = -1;

    /// <summary>
    /// Set from the storage manager's clock when the object is constructed. No stinger can play
    /// until more than ten seconds on that clock have passed after construction.
    /// </summary>
    private System.DateTime dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();

    // ======================================================================
    public void PlayLongPostPlayStinger(Vector3 pos) {
        if (bUsePostPlayStingers) {
            
            bool bCTScheck = false;
            // Same shared ten-second gate as the short stinger, updating the same timestamp.
            if (AppManager.Instance.StorageManager.CurrentDateTime() - dateTimeMusicStingerLastPlayed > System.TimeSpan.FromSeconds(10)) {
                dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();
                bCTScheck = true;
            }
            
            if (bCTScheck) {
                
                
                // Same four-way pick as the short stinger. It uses its own last index, so short
                // and long picks do not constrain each other.
                int randomStingerNumber = Random.Range(0, 4);
                if (randomStingerNumber == iLongStingerLast) {
                    randomStingerNumber++;
                    if (randomStingerNumber > 3) {
                        randomStingerNumber = 0;
                    }
                }
                iLongStingerLast = randomStingerNumber;
    			
                Zenmetor.SoundManager.ISoundEffect soundEffectToPlay;
                
                if (randomStingerNumber == 0) {
                    soundEffectToPlay = stingerLong1;
                }
                else if (randomStingerNumber == 1) {
                    soundEffectToPlay = stingerLong2;
                }
                else if (randomStingerNumber == 2) {
                    soundEffectToPlay = stingerLong3;
                }
                else {
                    soundEffectToPlay = stingerLong4;
                }

                float fDelay = Random.Range(MIN_STINGER_DELAY, MAX_STINGER_DELAY);
                PlayDelayedSoundEffect(soundEffectToPlay, Vector3.zero, fDelay);
            }
        }
    }

    // ======================================================================
    public void PlayUmpPlayBall(Vector3 pos) {
        if (bUseVoiceOvers) {
            umpPlayBall.Play(pos);
        }
    }

    // ======================================================================
    public void PlayUmpBallAfterBriefDelay(int iBalls, Vector3 pos) {
        // Only counts 1 to 4 map to a call. Any other count leaves the effect null, and nothing is
        // queued.
        if (bUseVoiceOvers) {
            Zenmetor.SoundManager.ISoundEffect soundEffectToPlay = null;
            if (iBalls == 1) {
                soundEffectToPlay = umpBallOne;
            }
            else if (iBalls == 2) {
                soundEffectToPlay = umpBallTwo;
            }
            else if (iBalls == 3) {
                soundEffectToPlay = umpBallThree;
            }
            else if (iBalls == 4) {
                soundEffectToPlay = umpBallFour;
            }
            if (soundEffectToPlay != null) {
                float fDelay = Random.Range(MIN_BALL_STRIKE_UMP_DELAY, MAX_BALL_STRIKE_UMP_DELAY);
                PlayDelayedSoundEffect(soundEffectToPlay, pos, fDelay);
            }
        }
    }

    // ======================================================================
    public void PlayUmpStrikeAfterBriefDelay(int iStrikes, Vector3 pos) {
        if (bUseVoiceOvers) {
            Zenmetor.SoundManager.ISoundEffect soundEffectToPlay = null;
            // One and two strikes use their plain call about 75 percent of the time and umpStrike2
            // otherwise, so umpStrike2 can follow either count. Three strikes always gets
            // umpStrikeThree, and other counts queue nothing.
            float num = Random.Range(0.0f, 1.0f);
            if (iStrikes == 1) {
                if (num < 0.75f) {
                    soundEffectToPlay = umpStrike;
                }
                else {
                    soundEffectToPlay = umpStrike2;
                }
            }
            else if (iStrikes == 2) {
                if (num < 0.75f) {
                    soundEffectToPlay = umpStrikeTwo;
                }
                else {
                    soundEffectToPlay = umpStrike2;
                }
            }
            else if (iStrikes == 3) {
                soundEffectToPlay = umpStrikeThree;
            }
            if (soundEffectToPlay != null) {
                float fDelay = Random.Range(MIN_BALL_STRIKE_UMP_DELAY, MAX_BALL_STRIKE_UMP_DELAY);
                PlayDelayedSoundEffect(soundEffectToPlay, pos, fDelay);
            }
        }
    }

    // ======================================================================
    public void PlayUmpFoulAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            // Foul, out, he's-out and safe calls each wait a random 0.1 to 0.4 seconds before
            // Update plays them.
            float fDelay = Random.Range(MIN_FOUL_UMP_DELAY, MAX_FOUL_UMP_DELAY);
            PlayDelayedSoundEffect(umpFoul, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayUmpOutAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
            PlayDelayedSoundEffect(umpOut, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayUmpHesOutAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
            PlayDelayedSoundEffect(umpHesOut, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayUmpSafeAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
            PlayDelayedSoundEffect(umpSafe, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerTheRunnerGoesAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            // Announcer lines queued through this pattern wait a random 0.2 to 0.6 seconds.
            float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
            PlayDelayedSoundEffect(announcerTheRunnerGoes, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerWildPitchAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
            PlayDelayedSoundEffect(announcerWildPitch, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerHeGetsBackAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
            PlayDelayedSoundEffect(announcerHeGetsBack, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerItsAHitAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
            PlayDelayedSoundEffect(announcerItsAHit, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerItsAHitAfterDelayForGrounderToGetThroughInfield(Vector3 pos) {
        if (bUseVoiceOvers) {
            // Uses the fixed 1.25 second delay instead of a random draw, so the same line comes
            // noticeably later than in the brief-delay version above.
            float fDelay = GROUNDER_GET_THROUGH_INFIELD_DELAY;
            PlayDelayedSoundEffect(announcerItsAHit, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayAnnouncerGrandSlam(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerGrandSlam.Play(pos);
        }
    }

    // ======================================================================
    public void PlayAnnouncerOhMy(Vector3 pos, bool bUseDelay) {
        if (bUseVoiceOvers) {
            // bUseDelay chooses between queuing the line for 0.2 to 0.6 seconds and playing it
            // immediately.
            if (bUseDelay) {
                float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
                PlayDelayedSoundEffect(announcerOhMy, pos, fDelay);
            }
            else {
                announcerOhMy.Play(pos);
            }
        }
    }

    // ======================================================================
    public void PlayAnnouncerWhatAPlay(Vector3 pos) {
        if (bUseVoiceOvers) {
            announcerWhatAPlay.Play(pos);
        }
    }
    
    // ======================================================================
    public void PlayAnnouncerEasyPlayAfterBriefDelay(Vector3 pos) {
        if (bUseVoiceOvers) {
            float fDelay = Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
            PlayDelayedSoundEffect(announcerEasyPlay, pos, fDelay);
        }
    }

    // ======================================================================
    public void PlayUIClick() {
        // UI sounds all play at Vector3.zero and are not gated by any extra-sounds flag.
        uiClick.Play(Vector3.zero);
    }

    // ======================================================================
    public void PlayUICurrencyPurchased() {
        uiCurrencyPurchased.Play(Vector3.zero);
    }

    // ======================================================================
    public void PlayUIStinger() {
        uiStinger.Play(Vector3.zero);
    }

    // ======================================================================
    public void PlayUISlide() {
        uiSlide.Play(Vector3.zero);
    }

    // ======================================================================
    public void PlayUIUpgrade() {
        uiUpgrade.Play(Vector3.zero);
    }

    // ======================================================================
    public void StartBackgroundCrowd(float fVolume) {
        // The requested level is clamped to 0 to 1 before it is used, both for starting the source
        // and as the ramp target.
        if (fVolume > 1.0f) {
            fVolume = 1.0f;
        }
        else if (fVolume < 0.0f) {
            fVolume = 0.0f;
        }

        // The source is started only once, and only when the stored sound setting is 1.
        // PlayAudioSource is passed volume 0, which SetAudioSourceVolumeImmediate raises to 0.1,
        // so the crowd begins at 0.1. The call below then ramps it toward fVolume at the slow
        // rate; for 0.6 that takes 4 seconds.
        if (bBackgroundCrowdPlaying == false) {
            if (PlayerPrefs.GetInt("sound") == 1) {
                GameplayManager.Instance.AudioBackgroundCrowd.volume = fVolume;
                PlayAudioSource(GameplayManager.Instance.AudioBackgroundCrowd, 0.0f, 0.0f);
                bBackgroundCrowdPlaying = true;
            }
        }
        // Runs even when the source was not started, so the target is still recorded; Update
        // applies it only while the crowd is marked as playing. While the crowd is already
        // playing, a call here just retargets the slow ramp.
        SetBackgroundCrowdVolumeGradual(fVolume, false);
    }

    // ======================================================================
    public void PlayAudioSource(AudioSource source, float fDelay = 0.0f, float fVolume = 1.0f) {
        // PlayerPrefs.GetInt returns 0 for a missing key, so nothing plays until the sound setting
        // has been stored as 1.
        if (PlayerPrefs.GetInt("sound") == 1) {
            // set volume
            SetAudioSourceVolumeImmediate(source, fVolume);
            
            // A nonzero delay goes to AudioSource.PlayDelayed, measured in seconds; zero plays
            // immediately.
            if (fDelay != 0.0f) {
                source.PlayDelayed(fDelay);
            }
            else {
                source.Play();
            }
        }
    }

    // ======================================================================
    private void SetAudioSourceVolumeImmediate(AudioSource source, float fVolume) {
        // range check!
        if (fVolume > 1.0f) {
            // Values above 1 become 1, and values below 0.1 become 0.1. For example, 1.3 gives 1.0
            // and 0 gives 0.1.
            fVolume = 1.0f;
        }
        else if (fVolume < 0.1f) {
            fVolume = 0.1f; // don't want to actually kill it, just make super quiet
        }
        
        // set the volume
        source.volume = fVolume;
    }
    
    // ======================================================================
    public void SetBackgroundCrowdVolumeGradual(float fVolume, bool bFastRampUp) {
        // range check!
        if (fVolume > 1.0f) {
            // Clamped to 0 to 1. Unlike SetAudioSourceVolumeImmediate there is no 0.1 floor, so a
            // ramp can reach full silence.
            fVolume = 1.0f;
        }
        else if (fVolume < 0.0f) {
            fVolume = 0.0f;
        }

        // start gradual change only if this is different than what we have
        if (fVolume != GameplayManager.Instance.AudioBackgroundCrowd.volume) {
            // Nothing changes when the requested value already equals the current volume, and that
            // includes any ramp already heading toward an earlier target. Otherwise the target and
            // speed are replaced, and Update moves toward them.
            bGradualChangeToBackgroundCrowdVolume = true;
            fDesiredBackgroundCrowdVolume = fVolume;
            fFastRampUpBackgroundCrowdVolume = bFastRampUp;
        }
    }
    
    // ======================================================================
    public float CrowdCurrentVolume() {
        // Reports 0 whenever the crowd is not marked as playing, whatever the source's own volume
        // is.
        if (bBackgroundCrowdPlaying) {
            return GameplayManager.Instance.AudioBackgroundCrowd.volume;
        }
        return 0.0f;
    }

    // ======================================================================
    public void CleanUpCrowdAndDelayedSoundEffectsWhenGoingFromGameToMenus() {

        // kill crowd stuff
        if (GameplayManager.Instance) {
            // Stops the background crowd and the six reaction sources. It also clears the playing
            // flag, so a later StartBackgroundCrowd starts the source again.
            GameplayManager.Instance.AudioBackgroundCrowd.Stop();
            bBackgroundCrowdPlaying = false;

            GameplayManager.Instance.AudioCrowdBigCheer.Stop();
            GameplayManager.Instance.AudioCrowdMediumCheer.Stop();
            GameplayManager.Instance.AudioCrowdSmallCheer.Stop();
            GameplayManager.Instance.AudioCrowdBoo.Stop();
            GameplayManager.Instance.AudioCrowdGroan.Stop();
            GameplayManager.Instance.AudioCrowdSurprise.Stop();
        }
        
        // kill delayed effects
        if (listDelayedSoundEffects != null) {
            // Every queued effect is removed without playing, so nothing delayed during the game
            // sounds in the menus.
            for (int i = listDelayedSoundEffects.Count-1;  i >= 0;  i--) {
                DelayedSoundEffect delayed = listDelayedSoundEffects[i];
                listDelayedSoundEffects.Remove(delayed);
            }
        }
    }
    
    // ======================================================================
    public void StopAllNonUnitySoundEffects() {
    }

	/// <summary>
	/// False until Init finishes; Update does nothing while it is false.
	/// </summary>
	private bool bIsInitialized;

    private Zenmetor.SoundManager.ISoundEffect batSwingEffect;

    private Zenmetor.SoundManager.ISoundEffect ballHitGreatEffect;
    private Zenmetor.SoundManager.ISoundEffect ballHitDecentEffect;
    private Zenmetor.SoundManager.ISoundEffect ballHitPoorlyEffect;

    private Zenmetor.SoundManager.ISoundEffect ballBounceGround;
    private Zenmetor.SoundManager.ISoundEffect ballBounceWall;
    private Zenmetor.SoundManager.ISoundEffect ballBounceFoulpole;

    private Zenmetor.SoundManager.ISoundEffect ballCaughtByFielder;
    private Zenmetor.SoundManager.ISoundEffect ballCaughtByCatcher;

    private Zenmetor.SoundManager.ISoundEffect announcerSingle;
    private Zenmetor.SoundManager.ISoundEffect announcerSingle2;
    private Zenmetor.SoundManager.ISoundEffect announcerDouble;
    private Zenmetor.SoundManager.ISoundEffect announcerTriple;
    private Zenmetor.SoundManager.ISoundEffect announcerHomeRun;
    private Zenmetor.SoundManager.ISoundEffect announcerHomeRun2;
    private Zenmetor.SoundManager.ISoundEffect announcerDoublePlay;
    private Zenmetor.SoundManager.ISoundEffect announcerError;
    private Zenmetor.SoundManager.ISoundEffect announcerOneRunScores;
    private Zenmetor.SoundManager.ISoundEffect announcerTwoRunsScore;
    private Zenmetor.SoundManager.ISoundEffect announcerThreeRunsScore;
    private Zenmetor.SoundManager.ISoundEffect announcerThatsTheInning;
    private Zenmetor.SoundManager.ISoundEffect announcerEasyInning;
    private Zenmetor.SoundManager.ISoundEffect announcerThatsTheGame;
    private Zenmetor.SoundManager.ISoundEffect announcerTheRunnerGoes;
    private Zenmetor.SoundManager.ISoundEffect announcerWildPitch;
    private Zenmetor.SoundManager.ISoundEffect announcerHeGetsBack;
    private Zenmetor.SoundManager.ISoundEffect announcerWhatAPlay;
    private Zenmetor.SoundManager.ISoundEffect announcerGrandSlam;
    private Zenmetor.SoundManager.ISoundEffect announcerItsAHit;
    private Zenmetor.SoundManager.ISoundEffect announcerOhMy;
    private Zenmetor.SoundManager.ISoundEffect announcerEasyPlay;

    private Zenmetor.SoundManager.ISoundEffect umpPlayBall;
    private Zenmetor.SoundManager.ISoundEffect umpBallOne;
    private Zenmetor.SoundManager.ISoundEffect umpBallTwo;
    private Zenmetor.SoundManager.ISoundEffect umpBallThree;
    private Zenmetor.SoundManager.ISoundEffect umpBallFour;
    private Zenmetor.SoundManager.ISoundEffect umpFoul;
    private Zenmetor.SoundManager.ISoundEffect umpStrike;
    private Zenmetor.SoundManager.ISoundEffect umpStrike2;
    private Zenmetor.SoundManager.ISoundEffect umpStrikeTwo;
    private Zenmetor.SoundManager.ISoundEffect umpStrikeThree;
    private Zenmetor.SoundManager.ISoundEffect umpOut;
    private Zenmetor.SoundManager.ISoundEffect umpSafe;
    private Zenmetor.SoundManager.ISoundEffect umpHesOut;

    private Zenmetor.SoundManager.ISoundEffect rallyStart1;
    private Zenmetor.SoundManager.ISoundEffect rallyStart2;
    private Zenmetor.SoundManager.ISoundEffect rallyStart3;
    private Zenmetor.SoundManager.ISoundEffect rallyStart4;
    private Zenmetor.SoundManager.ISoundEffect rallyStart5;
    private Zenmetor.SoundManager.ISoundEffect rallyStart6;
    private Zenmetor.SoundManager.ISoundEffect rallyStart7;
    private Zenmetor.SoundManager.ISoundEffect rallyStart8;

    private Zenmetor.SoundManager.ISoundEffect rallyGoing1;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing2;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing3;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing4;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing5;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing6;
    private Zenmetor.SoundManager.ISoundEffect rallyGoing7;

    private Zenmetor.SoundManager.ISoundEffect stingerLong1;
    private Zenmetor.SoundManager.ISoundEffect stingerLong2;
    private Zenmetor.SoundManager.ISoundEffect stingerLong3;
    private Zenmetor.SoundManager.ISoundEffect stingerLong4;

    private Zenmetor.SoundManager.ISoundEffect stingerShort1;
    private Zenmetor.SoundManager.ISoundEffect stingerShort2;
    private Zenmetor.SoundManager.ISoundEffect stingerShort3;
    private Zenmetor.SoundManager.ISoundEffect stingerShort4;

    private Zenmetor.SoundManager.ISoundEffect uiClick;
    private Zenmetor.SoundManager.ISoundEffect uiCurrencyPurchased;
    private Zenmetor.SoundManager.ISoundEffect uiStinger;
    private Zenmetor.SoundManager.ISoundEffect uiSlide;
    private Zenmetor.SoundManager.ISoundEffect uiUpgrade;

    /// <summary>
    /// Pending delayed effects, in no particular order. PlayDelayedSoundEffect creates the list and
    /// Update drains it.
    /// </summary>
    private List<DelayedSoundEffect> listDelayedSoundEffects;

    /// <summary>
    /// True only after StartBackgroundCrowd has actually started the source. It gates both the ramp
    /// in Update and CrowdCurrentVolume.
    /// </summary>
    private bool bBackgroundCrowdPlaying = false;

    /// <summary>
    /// Ramp state: whether a ramp is pending, its target on the 0 to 1 scale, and whether it uses
    /// the fast rate.
    /// </summary>
    private bool bGradualChangeToBackgroundCrowdVolume = false;
    private float fDesiredBackgroundCrowdVolume;
    private bool fFastRampUpBackgroundCrowdVolume;
}
