/// <summary>
/// Saves the user progression attribute, built from the local user data, to the player service for
/// the logged-in player. Start sends a one-entry attribute list, and OnSaveUserProgression finishes
/// or terminates the action on the reply before calling back with the result.
/// </summary>
public class SaveUserProgressionAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveUserProgressionAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // No login means the action terminates here, with no request and no callback.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute playerAttribute = TelbeToAttribute.UserProgressionDataAttribute(AppManager.Instance.StorageManager.UserData);

        // The list has one entry, taken from UserData at the moment Start runs.
        playerAttributes.Add(playerAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveUserProgression);
    }

    private void OnSaveUserProgression(zenmetor.Telbeto.SetAttributesMessage message)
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
