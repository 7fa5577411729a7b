/*
 * Builds one gameplan attribute from user data for the base save action, which sends it and
 * reports success through the callback.
 */
using System.Collections.Generic;

/// <summary>
/// Saves the gameplan attribute.
/// </summary>
public class SaveGameplanAction : SavePlayerAttributesAction
{
    public SaveGameplanAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.GameplanAttribute(userData) };
    }
}
