/// <summary>
/// Saves the user tiered spending data attribute, taken from the local user data, to the player
/// service for the logged-in player. Start sends a one-entry list, and OnSetAttributes ends the
/// action with Finish or Terminate and then reports the result to the callback.
/// </summary>
public class SaveUserTieredSpendingDataAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveUserTieredSpendingDataAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // With no login the action terminates before sending, and the callback is not called.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute saveUserTieredSpendingDataAttribute = TelbeToAttribute.SaveUserTieredSpendingDataAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(saveUserTieredSpendingDataAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSetAttributes);
    }

    private void OnSetAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        // The result is true only for a SUCCESS status.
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
