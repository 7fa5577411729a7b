/// <summary>
/// Saves the roster, inactive players and franchise roster attributes, plus the tiered spending
/// attribute when asked, to the player service in one request. The flag is fixed at construction,
/// Start builds the list from the current user data and sends it, and OnSetAttributes ends the
/// action and reports a single result to the callback.
/// </summary>
public class SaveRosterInactivePlayersAndUserTieredSpendingDataAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;
    /// <summary>
    /// When true, the tiered spending attribute is added to the same request, ahead of the roster
    /// entries.
    /// </summary>
    private bool _bSaveUserTieredSpendingData;

    public SaveRosterInactivePlayersAndUserTieredSpendingDataAction(bool bSaveUserTieredSpendingData, System.Action<bool> callback)
    {
        _callback = callback;
        _bSaveUserTieredSpendingData = bSaveUserTieredSpendingData;
    }

    public override void Start()
    {
        base.Start();

        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        // The list is built in this order: tiered spending (only if flagged), roster, inactive
        // players, then franchise roster data, so it holds 3 or 4 entries.
        if (_bSaveUserTieredSpendingData)
        {
            zenmetor.Telbeto.PlayerAttribute userTieredSpendingDataAttribute = TelbeToAttribute.SaveUserTieredSpendingDataAttribute(AppManager.Instance.StorageManager.UserData);

            playerAttributes.Add(userTieredSpendingDataAttribute);
        }

        zenmetor.Telbeto.PlayerAttribute rosterAttribute = TelbeToAttribute.RosterAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(rosterAttribute);

        zenmetor.Telbeto.PlayerAttribute inactivePlayersAttribute = TelbeToAttribute.InactivePlayersAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(inactivePlayersAttribute);

        zenmetor.Telbeto.PlayerAttribute franchiseRosterDataAttribute = TelbeToAttribute.FranchiseRosterDataAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(franchiseRosterDataAttribute);

        // All entries go in one SetAttributes call, so a single status covers them together and
        // the callback gets one true or false for the whole set.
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
