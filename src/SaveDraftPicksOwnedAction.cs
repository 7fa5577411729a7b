/*
 * Supplies one attribute, the owned draft picks, to the base save action, which sends it for the
 * logged-in player and reports success.
 */
using System.Collections.Generic;

/// <summary>
/// Saves the owned draft picks attribute.
/// </summary>
public class SaveDraftPicksOwnedAction : SavePlayerAttributesAction
{
    public SaveDraftPicksOwnedAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.DraftPicksOwnedAttribute(userData) };
    }
}
