using System.Collections.Generic;

/// <summary>
/// Saves the can-rate flag attribute, already changed locally by the caller.
/// </summary>
public class SaveCanRateAction : SavePlayerAttributesAction
{
    public SaveCanRateAction(System.Action<bool> callback) : base(callback)
    {
    }

    protected override List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData)
    {
        return new List<zenmetor.Telbeto.PlayerAttribute> { TelbeToAttribute.CanRateAttribute(userData) };
    }
}
