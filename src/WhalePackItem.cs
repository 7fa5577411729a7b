using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Store row for a specialty pack: what the pack holds, its discount, and a buy button that hands
/// the pack to the buy callback.
/// </summary>
public class WhalePackItem : MonoBehaviour
{
	public UILabel itemsLabel;
	public UILabel pctOffLabel;

	private SpecialtyPack pack;
	private Action<SpecialtyPack> buyAction;

	public void Set(SpecialtyPack _pack, Action<SpecialtyPack> _buyAction)
	{
		pack = _pack;
		buyAction = _buyAction;

		if (itemsLabel != null)
		{
			string[] names = new string[pack.Items != null ? pack.Items.Length : 0];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = pack.Items[i].GetNameFromQuantityTypeAndID();
			}
			itemsLabel.text = string.Join(", ", names);
		}
		if (pctOffLabel != null)
		{
			pctOffLabel.text = pack.PctOff > 0 ? string.Format(Strings.GetString("{0}% OFF!"), pack.PctOff) : string.Empty;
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
