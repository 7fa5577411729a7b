/// <summary>
/// Sends the leaderboard-rewards-claimed attribute, built from the local user data, to the player
/// service for the logged-in player and reports the outcome. Start sends a one-element attribute
/// list through SetAttributes, and OnSaveAttributes handles the reply, so the callback runs only
/// after the action has been ended.
/// </summary>
public class SaveLeaderboardRewardsClaimedAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveLeaderboardRewardsClaimedAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login the action terminates before any request is made, and the callback is
        // not invoked.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute leaderboardRewardsClaimedAttribute = TelbeToAttribute.LeaderboardRewardsClaimedAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(leaderboardRewardsClaimedAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveAttributes);
    }

    private void OnSaveAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        bool bSuccess = true;
        // Any status other than SUCCESS counts as failure.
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
