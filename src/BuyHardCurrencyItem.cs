/// <summary>
/// Store row for a hard currency pack.
/// </summary>
public class BuyHardCurrencyItem : BuyCurrencyItem
{
}
