using System.Collections.Generic;

/// <summary>
/// Saves the owned consumables attribute. Purchase sequences add it without a callback.
/// </summary>
public class SaveConsumablesAction : SavePlayerAttributesAction
{
    public SaveConsumablesAction(System.Action<bool> callback = null) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.ConsumablesAttribute(userData) };
    }
}
