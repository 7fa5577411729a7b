/*
 * Hands the base save action a single free agent list attribute from user data; sending and
 * reporting the result happen in the base class.
 */
using System.Collections.Generic;

/// <summary>
/// Saves the free agent list attribute.
/// </summary>
public class SaveFreeAgentDataAction : SavePlayerAttributesAction
{
    public SaveFreeAgentDataAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.FreeAgentAttribute(userData) };
    }
}
