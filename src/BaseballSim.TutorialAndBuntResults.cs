/*
 * Picks a hit result for a tutorial step or for a bunt and stores it in the shared hitResult field
 * instead of returning it. DetermineBuntResult derives a bunt rating with
 * GetBuntRatingFromPowerAndSpeed, then makes separate Random.Range rolls in order: foul, success,
 * and reaching base.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    #region Public Methods

	/// <summary>
	/// Steps 0 and 1 have fixed results; every other step, including a negative one, gives a single
	/// with runners taking two bases.
	/// </summary>
	public void DetermineTutorialHitResult(int iStep)
    {
        if( iStep == 0 )
        {
            hitResult = EHitResult.DoubleRunnersTwoBases;
        }
        else if( iStep == 1 )
        {
            hitResult = EHitResult.FlyOutRunnersHold;
        }
        else
        {
            hitResult = EHitResult.SingleRunnersTwoBases;
        }
    }
	
	public void DetermineBuntResult( PlayerData pitcherData, PlayerData batterData, bool bFoulsAllowed )
    {
        // A weak popsup is always a bunt popout.
        if( contactType == EContactType.WeakPopFly )
        {
            hitResult = EHitResult.BuntPopout;
        }
        // Otherwise, the hit results are functions of speed and power.
        else
        {
            int iPowerRating = batterData.PowerRating;
            int iSpeedRating = batterData.SpeedRating;

            int iBuntRating = GetBuntRatingFromPowerAndSpeed( iPowerRating, iSpeedRating );

            float fGoesFoulChance;
            // Both branches add the distance from a rating of 5 times a per-point offset, so a
            // rating of exactly 5 gives the median chance. With fouls disallowed the chance is 0,
            // and since the roll is never below 0, no foul occurs.
            if( bFoulsAllowed )
            {
                // Determine chance of bunt going foul.
                if( iBuntRating > 5 )
                {
                    fGoesFoulChance = BUNT_GOES_FOUL_MEDIAN_CHANCE
                        + ((iBuntRating - 5) * BUNT_GOES_FOUL_OFFSET_PER_GOOD_RATING_POINT);
                }
                else
                {
                    fGoesFoulChance = BUNT_GOES_FOUL_MEDIAN_CHANCE
                        + ((5 - iBuntRating) * BUNT_GOES_FOUL_OFFSET_PER_BAD_RATING_POINT);
                }
            }
            else
            {
                fGoesFoulChance = 0f;
            }

            float fWorksChance;
            float fRatio = Random.Range( 0f, 1f );
            // If the bunt will not go foul, then the hit result works or falls apart.
            if( fRatio < fGoesFoulChance )
            {
                hitResult = EHitResult.FoulBunt;
            }
            else
            {
                // Determine chance of bunt working.
                if( iBuntRating > 5 )
                {
                    fWorksChance = BUNT_WORKS_MEDIAN_CHANCE
                        + ((iBuntRating - 5) * BUNT_WORKS_CHANCE_OFFSET_PER_GOOD_RATING_POINT);
                }
                else
                {
                    fWorksChance = BUNT_WORKS_MEDIAN_CHANCE
                        + ((5 - iBuntRating) * BUNT_WORKS_CHANCE_OFFSET_PER_BAD_RATING_POINT);
                }

                // With the infield in, the works chance becomes 0, so the bunt always fails and
                // ends as a lead-runner out or a popout.
                if( fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn )
                {
                    fWorksChance = 0f;
                }

                fRatio = Random.Range( 0f, 1f );
                if( fRatio < fWorksChance )
                {
                    // Determine if the bunt reaches base safely or advances the base runners.
                    float fReachesBaseChance = 0.0f + ((iSpeedRating - 5) * 0.05f);

                    fRatio = Random.Range( 0f, 1f );
                    if( fRatio < fReachesBaseChance )
                    {
                        hitResult = EHitResult.SingleOnBunt;
                    }
                    else
                    {
                        hitResult = EHitResult.SacrificeBuntRunnersAdvance;
                    }
                }
                else
                {
                    fRatio = Random.Range( 0f, 1f );
                    // A failed bunt splits evenly between the lead runner being out and a popout.
                    if( fRatio < 0.5f )
                    {
                        hitResult = EHitResult.PoorBuntLeadRunnerOut;
                    }
                    else
                    {
                        hitResult = EHitResult.BuntPopout;
                    }
                }
            }
        }
    }

    public int GetBuntRatingFromPowerAndSpeed( int iPowerRating, int iSpeedRating )
    {
        // Power is inverted so that a weaker hitter scores higher. The average of inverted power
        // and speed is rounded up by the +1, and it is never below speed. For example, power 2 and
        // speed 6 give (8+6+1)/2 = 7, while power 8 and speed 4 give 3, which is raised to 4.
        int iPowerPointsWithinRange = 10 - iPowerRating;

        int iRating = iSpeedRating;
        int iAveragePoints = (iPowerPointsWithinRange + iSpeedRating + 1) / 2;
        if( iRating > iAveragePoints )
        {
            iAveragePoints = iRating;
        }

        return iAveragePoints;
    }

    #endregion
}
