/*
 * Gives the base save action one attribute, the active uniform, built from the user's data; the
 * base sends it and reports the outcome.
 */
using System.Collections.Generic;

/// <summary>
/// Saves the active uniform ID attribute.
/// </summary>
public class SaveActiveUniformAction : SavePlayerAttributesAction
{
    public SaveActiveUniformAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.ActiveUniformAttribute(userData) };
    }
}
