/// <summary>
/// Saves the franchise roster and the owned consumables in one request, after a franchise player
/// purchase changed both locally.
/// </summary>
public class SaveFranchiseRosterAndConsumablesAction : GameAction
{
    public SaveFranchiseRosterAndConsumablesAction()
    {
    }

    public override void Start()
    {
        base.Start();

        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute franchiseRosterDataAttribute = TelbeToAttribute.FranchiseRosterDataAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(franchiseRosterDataAttribute);

        zenmetor.Telbeto.PlayerAttribute consumablesAttribute = TelbeToAttribute.ConsumablesAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(consumablesAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSetAttributes);
    }

    private void OnSetAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        if (message.response.status == zenmetor.Telbeto.MessageStatus.SUCCESS)
        {
            Finish();
        }
        else
        {
            Terminate();
        }
    }
}
