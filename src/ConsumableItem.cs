using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Store row for one consumable (Bonus Game, Energy Bar, Ice Wrap...) offered in up to three pack
/// sizes. Each slot shows its pack's quantity and price; a slot without a pack is hidden.
/// </summary>
public class ConsumableItem : MonoBehaviour
{
	public UILabel titleLabel;
	public GameObject[] packSlots;
	public UILabel[] quantityLabels;
	public UILabel[] priceLabels;

	private ConsumablePack[] packs;
	private Action<ConsumablePack> buyAction;

	public void Set(ConsumablePack[] _packs, int count, Consumable consumable, Action<ConsumablePack> _buyAction)
	{
		packs = _packs;
		buyAction = _buyAction;

		if (titleLabel != null)
		{
			titleLabel.text = Strings.GetString(consumable.Category).ToUpper();
		}

		for (int i = 0; i < count; i++)
		{
			ConsumablePack pack = (packs != null && i < packs.Length) ? packs[i] : null;
			if (packSlots != null && i < packSlots.Length && packSlots[i] != null)
			{
				packSlots[i].SetActive(pack != null);
			}
			if (quantityLabels != null && i < quantityLabels.Length && quantityLabels[i] != null)
			{
				quantityLabels[i].text = pack != null ? string.Format("{0}x", pack.Quantity) : string.Empty;
			}
			if (priceLabels != null && i < priceLabels.Length && priceLabels[i] != null)
			{
				priceLabels[i].text = pack != null ? pack.GetPriceForUser().ToString() : string.Empty;
			}
		}
	}

	public void Buy1Action()
	{
		Buy(0);
	}

	public void Buy2Action()
	{
		Buy(1);
	}

	public void Buy3Action()
	{
		Buy(2);
	}

	private void Buy(int index)
	{
		if (buyAction != null && packs != null && index < packs.Length && packs[index] != null)
		{
			buyAction(packs[index]);
		}
	}
}
