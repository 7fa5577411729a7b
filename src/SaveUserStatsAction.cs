/// <summary>
/// Saves four statistics attributes from the local user data to the player service for the
/// logged-in player in one request and reports the outcome. Start checks the login, collects the
/// attributes and sends them, and OnSaveUserStats ends the action before the callback receives the
/// result.
/// </summary>
public class SaveUserStatsAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveUserStatsAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login the action terminates before any stats are gathered or sent.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute userStatDataAttribute = TelbeToAttribute.UserStatDataAttribute(AppManager.Instance.StorageManager.UserData);

        // Four attributes are collected in this order: user stats, against-team stats, for-team
        // stats, then player stats.
        playerAttributes.Add(userStatDataAttribute);

        zenmetor.Telbeto.PlayerAttribute againstStatsAttribute = TelbeToAttribute.AgainstTeamStatsAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(againstStatsAttribute);

        zenmetor.Telbeto.PlayerAttribute forStatsAttribute = TelbeToAttribute.ForTeamStatsAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(forStatsAttribute);

        zenmetor.Telbeto.PlayerAttribute playerStatsAttribute = TelbeToAttribute.PlayerStatsAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(playerStatsAttribute);

        // They are sent in a single SetAttributes call, so a failure status fails the whole save
        // and the callback receives false for all four together.
        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveUserStats);
    }

    private void OnSaveUserStats(zenmetor.Telbeto.SetAttributesMessage message)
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
