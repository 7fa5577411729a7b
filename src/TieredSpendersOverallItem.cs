/*
 * Initializes each child tier item with its 1-based tier number and no collect callback, so their
 * collect presses do nothing.
 */
using Zenmetor.Localization;
using UnityEngine;

public class TieredSpendersOverallItem : MonoBehaviour
{
	public TieredSpenderTierItem[] TierItems;
	
	public void Init(UserTieredSpendingEventData eventUserData)
	{
		if (TierItems != null)
		{
			for (int i = 0; i < TierItems.Length; ++i)
			{
				TierItems[i].Init(eventUserData, i + 1, null);
			}
		}
	}
}
