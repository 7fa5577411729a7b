/// <summary>
/// Updates the active tiered spending event locally for an amount of hard currency spent and, only
/// when that update reports something to save, pushes the tiered spending attribute to the player
/// service. Either way the action ends before the optional callback runs, and the callback receives
/// true when no save was needed.
/// </summary>
public class UpdateUserTieredSpenderEventAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;
    /// <summary>
    /// Hard currency amount, captured at construction and applied in Start.
    /// </summary>
    int _iCurrency;

    public UpdateUserTieredSpenderEventAction(int iCurrency, System.Action<bool> callback = null)
    {
        _callback = callback;
        _iCurrency = iCurrency;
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

        // The local update happens before any network call and is not undone if the later save
        // fails, and without a login the early return above skips it entirely.
        bool bNeedToSaveAttributes = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(_iCurrency);
        if (bNeedToSaveAttributes)
        {
            zenmetor.Telbeto.PlayerAttribute userTieredSpendingDataAttribute = TelbeToAttribute.SaveUserTieredSpendingDataAttribute(AppManager.Instance.StorageManager.UserData);
            playerAttributes.Add(userTieredSpendingDataAttribute);

            zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
                zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
                playerAttributes,
                OnSaveAttributes);
        }
        else
        {
            OnDidntNeedToSaveAttributes();
        }
    }

    private void OnSaveAttributes(zenmetor.Telbeto.SetAttributesMessage message)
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

    /// <summary>
    /// Finishes without any request and reports success to the callback.
    /// </summary>
    private void OnDidntNeedToSaveAttributes()
    {
        Finish();
        if (_callback != null)
        {
            _callback(true);
        }
    }

}
