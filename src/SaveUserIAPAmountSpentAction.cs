/// <summary>
/// Sends two monetization attributes, whether the user has monetized and the amount spent on in-app
/// purchases, to the player service for the logged-in player. Start reads both from the local user
/// data and sends them together, and OnSaveMonetizationInfo ends the action and then reports the
/// single result to the callback.
/// </summary>
public class SaveUserIAPAmountSpentAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    public SaveUserIAPAmountSpentAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login the action terminates, and neither attribute is sent.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        // Both attributes are read from the same UserData and go in one request, so one status
        // covers both and the callback cannot report partial success.
        zenmetor.Telbeto.PlayerAttribute userHasMonetizedAttribute = TelbeToAttribute.UserHasMonetizedAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(userHasMonetizedAttribute);

        zenmetor.Telbeto.PlayerAttribute userHasSpentInIAPAttribute = TelbeToAttribute.AmountUserHasSpentInIAPInCents(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(userHasSpentInIAPAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSaveMonetizationInfo);
    }

    private void OnSaveMonetizationInfo(zenmetor.Telbeto.SetAttributesMessage message)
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
