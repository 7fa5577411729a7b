/// <summary>
/// Sends the upgrades attribute, built from the local user data, to the player service for the
/// logged-in player and reports the outcome. Start checks the login and sends a one-entry list, and
/// OnSaveUpgradesData ends the action with Finish or Terminate before calling back.
/// </summary>
public class SaveUpgradesAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;


    public SaveUpgradesAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // With no login the action ends here, so no request is made and the callback is not
        // invoked.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute upgradesAttribute = TelbeToAttribute.UpgradesAttribute(AppManager.Instance.StorageManager.UserData);

        playerAttributes.Add(upgradesAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveUpgradesData);
    }

    private void OnSaveUpgradesData(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        // The callback fires after the action has ended, with true only for SUCCESS.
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
