using System.Collections.Generic;

/// <summary>
/// Saves the user's A/B test groups attribute.
/// </summary>
public class SaveABTestGroupAction : SavePlayerAttributesAction
{
    public SaveABTestGroupAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.ABTestGroupsAttribute(userData) };
    }
}
