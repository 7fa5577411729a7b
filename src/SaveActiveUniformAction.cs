/// <summary>
/// Saves the active uniform ID attribute.
/// </summary>
public class SaveActiveUniformAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveActiveUniformAction(System.Action<bool> callback)
    {
        _callback = callback;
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

        zenmetor.Telbeto.PlayerAttribute activeUniformAttribute = TelbeToAttribute.ActiveUniformAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(activeUniformAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSetAttributes);
    }

    private void OnSetAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        if (message.response.status == zenmetor.Telbeto.MessageStatus.SUCCESS)
        {
            Finish();
        }
        else
        {
            bSuccess = false;
            Terminate();
        }

        if (_callback != null)
        {
            _callback(bSuccess);
        }
    }
}
