/// <summary>
/// Sets the hard and soft currency balances on the player service to fixed values and, only once
/// the service confirms, writes the same values into the local user data. The values are captured
/// at construction and sent as two Currency entries from Start, and SetCurrenciesCallback applies
/// them locally before the action finishes and the callback fires.
/// </summary>
public class SetCurrenciesAction : GameAction
{
    // Called with "bool success"
    private System.Action<bool> _callback;

    /// <summary>
    /// These values are assigned to the local balances on success, not added to them.
    /// </summary>
    private int _hard;
    private int _soft;

    public SetCurrenciesAction(int hard, int soft, System.Action<bool> callback)
    {
        _callback = callback;

        _hard = hard;
        _soft = soft;
    }

    public override void Start()
    {
        base.Start();

        UnityEngine.Debug.Log("Setting user currency...");

        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        System.Collections.Generic.List<zenmetor.Telbeto.Currency> currencies = new System.Collections.Generic.List<zenmetor.Telbeto.Currency>();

        zenmetor.Telbeto.Currency hardCurrency = new zenmetor.Telbeto.Currency();
        hardCurrency.type = zenmetor.Telbeto.CurrencyType.HARD;
        hardCurrency.value = _hard;
        currencies.Add(hardCurrency);

        zenmetor.Telbeto.Currency softCurrency = new zenmetor.Telbeto.Currency();
        softCurrency.type = zenmetor.Telbeto.CurrencyType.SOFT;
        softCurrency.value = _soft;
        currencies.Add(softCurrency);

        zenmetor.Telbeto.Telbeto.Instance.SetCurrencies(
            currencies,
            SetCurrenciesCallback);
    }

    private void SetCurrenciesCallback(zenmetor.Telbeto.SetCurrenciesMessage message)
    {
        bool bSucceeded = false;

        if (message.response.status == zenmetor.Telbeto.MessageStatus.SUCCESS)
        {
            UnityEngine.Debug.Log("Successfully set currencies.");

            bSucceeded = true;

            // Example: new SetCurrenciesAction(50, 1200, cb) sets HardCurrency to 50 and
            // SoftCurrency to 1200 here, and on a failed reply the local balances stay as they
            // were.
            AppManager.Instance.StorageManager.UserData.HardCurrency = _hard;
            AppManager.Instance.StorageManager.UserData.SoftCurrency = _soft;

            Finish();
        }
        else
        {
            // On failure the service's description text is logged and the local balances are left
            // untouched.
            UnityEngine.Debug.Log("Error setting currencies: " + message.response.description);

            bSucceeded = false;

            Terminate();
        }

        if (_callback != null)
        {
            _callback(bSucceeded);
        }
    }
}
