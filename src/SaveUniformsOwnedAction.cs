/// <summary>
/// Saves the owned-uniforms attribute, built from the local user data, to the player service for
/// the logged-in player. Start sends the request, and OnSetAttributes ends the action and then
/// reports the result to the callback if one was given.
/// </summary>
public class SaveUniformsOwnedAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    /// <summary>
    /// The callback is optional: with null the action still sends and ends, and the result goes
    /// unreported.
    /// </summary>
    public SaveUniformsOwnedAction(System.Action<bool> callback = null)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login the action terminates before sending.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute uniformsOwnedAttribute = TelbeToAttribute.UniformsOwnedAttribute(AppManager.Instance.StorageManager.UserData);

        playerAttributes.Add(uniformsOwnedAttribute);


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
