/// <summary>
/// Writes the pitcher rotation attribute, built from the local user data, to the player service for
/// the logged-in player and reports success or failure. Start logs, checks the login and sends the
/// request, and OnSaveAttributeCallback ends the action on the reply before handing the result to
/// the callback.
/// </summary>
public class SavePitchingRotationAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SavePitchingRotationAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        UnityEngine.Debug.Log("Saving pitcher rotation data");

        // The log line above is written even when this check then terminates the action without
        // sending anything or calling back.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute pitchingRotationAttribute = TelbeToAttribute.PitcherRotationAttribute(AppManager.Instance.StorageManager.UserData);

        // The attribute comes from UserData as it stands when Start runs, not from its state when
        // the action was constructed.
        playerAttributes.Add(pitchingRotationAttribute);


        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveAttributeCallback);
    }

    private void OnSaveAttributeCallback(zenmetor.Telbeto.SetAttributesMessage message)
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
