using System.Collections.Generic;

/// <summary>
/// Saves the inactive players attribute to the player service and reports the outcome through the
/// callback.
/// </summary>
public class SaveInactivePlayersAction : SavePlayerAttributesAction
{
    public SaveInactivePlayersAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.InactivePlayersAttribute(userData) };
    }
}
