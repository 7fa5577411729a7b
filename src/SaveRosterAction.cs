/// <summary>
/// Saves the roster attribute, taken from the local user data, to the player service for the
/// logged-in player and reports the result. Start sends a one-entry attribute list, and
/// OnSaveRosterData ends the action with Finish or Terminate and then calls back.
/// </summary>
public class SaveRosterAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveRosterAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login nothing is sent, the action terminates and the callback is skipped.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute rosterAttribute = TelbeToAttribute.RosterAttribute(AppManager.Instance.StorageManager.UserData);

        playerAttributes.Add(rosterAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveRosterData);
    }

    private void OnSaveRosterData(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        // Only a SUCCESS status yields true, and every other status yields false.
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
