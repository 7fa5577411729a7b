using System.Collections.Generic;

/// <summary>
/// Saves the franchise roster and the owned consumables in one request, after a franchise player
/// purchase changed both locally.
/// </summary>
public class SaveFranchiseRosterAndConsumablesAction : SavePlayerAttributesAction
{
    public SaveFranchiseRosterAndConsumablesAction() : base(null)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.FranchiseRosterDataAttribute(userData), TelbeToAttribute.ConsumablesAttribute(userData) };
    }
}
