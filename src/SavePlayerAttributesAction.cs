using System.Collections.Generic;

/// <summary>
/// Saves the local user's attributes that the subclass names, already changed locally by the caller,
/// and reports the outcome through the callback.
/// </summary>
public abstract class SavePlayerAttributesAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    protected SavePlayerAttributesAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    protected abstract List<zenmetor.Telbeto.PlayerAttribute> Attributes(UserData userData);

    public override void Start()
    {
        base.Start();

        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            Attributes(AppManager.Instance.StorageManager.UserData),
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
