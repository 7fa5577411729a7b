using System;
using UnityEngine;

/// <summary>
/// Store row for a currency pack: amount, bonus text and a buy button that hands the pack to
/// the buy callback.
/// </summary>
public class BuyCurrencyItem : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel bonusLabel;

	private CurrencyPack pack;
	private Action<CurrencyPack> buyAction;

	public void Set(CurrencyPack _pack, Action<CurrencyPack> _buyAction)
	{
		pack = _pack;
		buyAction = _buyAction;

		if (amountLabel != null)
		{
			amountLabel.text = pack.Amount.ToString();
		}
		if (bonusLabel != null)
		{
			bonusLabel.text = string.IsNullOrEmpty(pack.BonusText) ? string.Empty : Zenmetor.Localization.Strings.GetString(pack.BonusText);
		}
	}

	public void BuyAction()
	{
		if (buyAction != null)
		{
			buyAction(pack);
		}
	}
}
