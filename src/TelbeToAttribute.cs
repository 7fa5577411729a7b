/*
 * Each static factory reads one part of a UserData and wraps it in a new PlayerAttribute, named by
 * the matching ETelbeToPlayerAttributeKey string. Most of them call ToXML on that part. Five pass
 * a raw value instead: the active uniform id, a true flag, the monetized count, the cents spent
 * and the can-rate flag. No state is kept, so the factories can be called in any order, and each
 * call reads the data as it is at that moment.
 */
using UnityEngine;
using zenmetor.Telbeto;

/// <summary>
/// Builds the server player attributes. Each one pairs an ETelbeToPlayerAttributeKey name with a
/// value that is usually XML.
/// </summary>
public class TelbeToAttribute
{
    /// <summary>
    /// Holds no fields, and every member is static, so instances carry nothing.
    /// </summary>
    public TelbeToAttribute()
    {
    }

    /// <summary>
    /// Member access on a null UserData or a null LeaderboardRewardsClaimed throws
    /// NullReferenceException, and the same holds for each ToXML-based factory below.
    /// </summary>
    public static PlayerAttribute LeaderboardRewardsClaimedAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.LeaderboardRewardsClaimed.ToString(),
            value = _userData.LeaderboardRewardsClaimed.ToXML()
        };
    }

    /// <summary>
    /// Serializes the owned-uniforms collection under the UniformsOwned key.
    /// </summary>
    public static PlayerAttribute UniformsOwnedAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UniformsOwned.ToString(),
            value = _userData.UniformsOwned.ToXML()
        };
    }

    /// <summary>
    /// Draft picks owned go out as XML under DraftPicksOwned.
    /// </summary>
    public static PlayerAttribute DraftPicksOwnedAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.DraftPicksOwned.ToString(),
            value = _userData.DraftPicksOwned.ToXML()
        };
    }

    /// <summary>
    /// Sends ActiveUniformID as it is, under the ActiveUniformID key, with no XML step.
    /// </summary>
    public static PlayerAttribute ActiveUniformAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.ActiveUniformID.ToString(),
            value = _userData.ActiveUniformID
        };
    }

    /// <summary>
    /// The Roster key takes the XML of RosterData.
    /// </summary>
    public static PlayerAttribute RosterAttribute(UserData _userData)
    {
        return new PlayerAttribute {
            name = ETelbeToPlayerAttributeKey.Roster.ToString(),
            value = _userData.RosterData.ToXML()
        };
    }

    /// <summary>
    /// Free agent data is serialized whole under FreeAgentData.
    /// </summary>
    public static PlayerAttribute FreeAgentAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.FreeAgentData.ToString(),
            value = _userData.FreeAgentData.ToXML()
        };
    }
    
    /// <summary>
    /// Inactive players are serialized whole under InactivePlayers.
    /// </summary>
    public static PlayerAttribute InactivePlayersAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.InactivePlayers.ToString(),
            value = _userData.InactivePlayers.ToXML()
        };
    }

    /// <summary>
    /// Builds the same name and value as FranchiseRosterAttribute further down, so either call
    /// gives equal attributes.
    /// </summary>
    public static PlayerAttribute FranchiseRosterDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString(),
            value = _userData.FranchiseRosterData.ToXML()
        };
    }

    /// <summary>
    /// Bracket tournament state goes out as XML under BracketTournamentData.
    /// </summary>
    public static PlayerAttribute BracketTournamentDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.BracketTournamentData.ToString(),
            value = _userData.BracketTournamentData.ToXML()
        };
    }

    /// <summary>
    /// Needs no user data: the value is the boolean true under the TelbetoInitialized key.
    /// </summary>
    public static PlayerAttribute InitializedAttribute()
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString(),
            value = true
        };
    }

    /// <summary>
    /// User stat data is serialized under UserStatData.
    /// </summary>
    public static PlayerAttribute UserStatDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UserStatData.ToString(),
            value = _userData.UserStatData.ToXML()
        };
    }
    
    /// <summary>
    /// Passes HasMonetizedCount unchanged, so the UserHasMonetized attribute holds a count rather
    /// than a converted flag.
    /// </summary>
    public static PlayerAttribute UserHasMonetizedAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UserHasMonetized.ToString(),
            value = _userData.HasMonetizedCount
        };
    }

    /// <summary>
    /// Passes IAPAmountSpentInCents unchanged under the AmountUserHasSpentInIAP key, and no unit
    /// conversion happens here.
    /// </summary>
    public static PlayerAttribute AmountUserHasSpentInIAPInCents(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.AmountUserHasSpentInIAP.ToString(),
            value = _userData.IAPAmountSpentInCents
        };
    }

    /// <summary>
    /// Progression data is serialized under UserProgressionData.
    /// </summary>
    public static PlayerAttribute UserProgressionDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UserProgressionData.ToString(),
            value = _userData.UserProgressionData.ToXML()
        };
    }

    /// <summary>
    /// Achievement data is serialized under UserAchievementData.
    /// </summary>
    public static PlayerAttribute UserAchievementDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UserAchievementData.ToString(),
            value = _userData.UserAchievementData.ToXML()
        };
    }

    /// <summary>
    /// Stats against teams go under AgainstTeamStats, and ForTeamStatsAttribute below is the
    /// matching factory for the user's own team.
    /// </summary>
    public static PlayerAttribute AgainstTeamStatsAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.AgainstTeamStats.ToString(),
            value = _userData.AgainstTeamStats.ToXML()
        };
    }

    public static PlayerAttribute ForTeamStatsAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.ForTeamStats.ToString(),
            value = _userData.ForTeamStats.ToXML()
        };
    }

    /// <summary>
    /// Per-player stats are serialized under PlayerStats.
    /// </summary>
    public static PlayerAttribute PlayerStatsAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.PlayerStats.ToString(),
            value = _userData.PlayerStats.ToXML()
        };
    }

    /// <summary>
    /// Reads PitchingRotationData and uses the PitchingRotationData key, although the method name
    /// is shorter.
    /// </summary>
    public static PlayerAttribute PitcherRotationAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.PitchingRotationData.ToString(),
            value = _userData.PitchingRotationData.ToXML()
        };
    }

    /// <summary>
    /// Owned upgrades go out under the UpgradesOwned key.
    /// </summary>
    public static PlayerAttribute UpgradesAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.UpgradesOwned.ToString(),
            value = _userData.UpgradesOwned.ToXML()
        };
    }

    /// <summary>
    /// Reads the Gameplan property and names it GameplanData.
    /// </summary>
    public static PlayerAttribute GameplanAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.GameplanData.ToString(),
            value = _userData.Gameplan.ToXML()
        };
    }

    /// <summary>
    /// Owned consumables go out under ConsumablesOwned.
    /// </summary>
    public static PlayerAttribute ConsumablesAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.ConsumablesOwned.ToString(),
            value = _userData.ConsumablesOwned.ToXML()
        };
    }

    /// <summary>
    /// Sends CanRate as it is, with no XML step.
    /// </summary>
    public static PlayerAttribute CanRateAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.CanRate.ToString(),
            value = _userData.CanRate
        };
    }

    /// <summary>
    /// Reads UserABTestGroups and names it ABTestGroups.
    /// </summary>
    public static PlayerAttribute ABTestGroupsAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.ABTestGroups.ToString(),
            value = _userData.UserABTestGroups.ToXML()
        };
    }

    /// <summary>
    /// Misc user data is serialized under MiscUserData.
    /// </summary>
    public static PlayerAttribute MiscUserDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.MiscUserData.ToString(),
            value = _userData.MiscUserData.ToXML()
        };
    }

    /// <summary>
    /// The key is SaveUserTieredSpendingData, the same text as the method name, while the value is
    /// the XML of UserTieredSpendingData.
    /// </summary>
    public static PlayerAttribute SaveUserTieredSpendingDataAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData.ToString(),
            value = _userData.UserTieredSpendingData.ToXML()
        };
    }

    /// <summary>
    /// Same output as FranchiseRosterDataAttribute: the FranchiseRosterData key and the XML of
    /// FranchiseRosterData.
    /// </summary>
    public static PlayerAttribute FranchiseRosterAttribute(UserData _userData)
    {
        return new PlayerAttribute
        {
            name = ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString(),
            value = _userData.FranchiseRosterData.ToXML()
        };
    }
}
