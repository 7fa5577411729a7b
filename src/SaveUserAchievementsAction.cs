/// <summary>
/// Writes the user achievement data attribute, taken from the local user data, to the player
/// service for the logged-in player. Start builds and sends the request, and OnSaveUserAchievements
/// finishes or terminates the action on the reply and then passes the boolean result to the
/// callback.
/// </summary>
public class SaveUserAchievementsAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveUserAchievementsAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // A missing login ends the action before any request, with no callback.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        /* Don't latch onto globals! */
        zenmetor.Telbeto.PlayerAttribute playerAttribute = TelbeToAttribute.UserAchievementDataAttribute(AppManager.Instance.StorageManager.UserData);

        // UserData is read when Start runs, so changes made after construction but before Start
        // are included.
        playerAttributes.Add(playerAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveUserAchievements);
    }

    private void OnSaveUserAchievements(zenmetor.Telbeto.SetAttributesMessage message)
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
