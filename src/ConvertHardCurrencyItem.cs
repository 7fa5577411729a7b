using System;
using UnityEngine;

/// <summary>
/// Store row that trades hard currency for soft currency: what the pack gives, what it costs, and a
/// button that hands the pack to the convert callback.
/// </summary>
public class ConvertHardCurrencyItem : MonoBehaviour
{
	public UILabel softAmountLabel;
	public UILabel hardCostLabel;

	private HardToSoftConversionPack pack;
	private Action<HardToSoftConversionPack> convertAction;

	public void Set(HardToSoftConversionPack _pack, Action<HardToSoftConversionPack> _convertAction)
	{
		pack = _pack;
		convertAction = _convertAction;

		if (softAmountLabel != null)
		{
			softAmountLabel.text = pack.SoftAmount.ToString();
		}
		if (hardCostLabel != null)
		{
			hardCostLabel.text = pack.HardCost.ToString();
		}
	}

	public void ConvertAction()
	{
		if (convertAction != null)
		{
			convertAction(pack);
		}
	}
}
