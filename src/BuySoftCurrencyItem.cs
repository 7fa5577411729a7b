/// <summary>
/// Store row for a soft currency pack.
/// </summary>
public class BuySoftCurrencyItem : BuyCurrencyItem
{
}
