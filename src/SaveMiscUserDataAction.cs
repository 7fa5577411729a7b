/// <summary>
/// Saves the misc user data attribute, taken from the local user data, to the player service for
/// the logged-in player and reports whether the write succeeded. Start builds and sends the
/// request, and OnSetAttributes ends the action and then calls back with the result.
/// </summary>
public class SaveMiscUserDataAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveMiscUserDataAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // With no login the action terminates and returns early, so nothing is sent and the
        // callback is not called.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute miscUserDataAttribute = TelbeToAttribute.MiscUserDataAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(miscUserDataAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSetAttributes);
    }

    private void OnSetAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        // Finish or Terminate runs before the callback, so the action has already ended when the
        // caller hears the result.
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
