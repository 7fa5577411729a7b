/*
 * One draft pick row: an unowned pick shows price and currency and a click asks to buy it; an
 * owned pick shows the count and a click asks to open it.
 */
using UnityEngine;

public class DraftPickItem : MonoBehaviour 
{
	public UILabel name;
	public UILabel price;
	public UILabel priceUnits;
	
	private DraftPick _dp;

	private System.Action<DraftPick> _buyAction;
	private System.Action<DraftPick> _openAction;

	private bool buyMode;
	
	public void Set(DraftPick dp, System.Action<DraftPick> buyAction, System.Action<DraftPick> openAction)
	{
		// Buy mode comes from the owned count at Set time and is not updated later.
		int amount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp);
		if (amount == 0) 
		{
			buyMode = true;
        }
        else 
		{
			buyMode = false;
		}
		
		_dp = dp;
		_buyAction = buyAction;
		_openAction = openAction;

		if(name != null)
		{
            name.text = Zenmetor.Localization.Strings.GetString(dp.Name);
		}

		if (buyMode) 
		{
			if(price != null)
			{
				price.text = dp.GetPriceForUser().ToString();
			}
			if(priceUnits != null)
			{
				priceUnits.text = dp.PriceCurrencyType.ToString();
			}
		}
		else 
		{
			if(price != null)
			{
				price.text = amount.ToString();
			}
			if(priceUnits != null)
			{
				priceUnits.text = Zenmetor.Localization.Strings.GetString("Owned");
			}
		}
	}
	
	public void ClickAction ()
	{
		if (buyMode) 
		{
			// A missing action makes the click do nothing.
			if (_buyAction != null)
				_buyAction(_dp);
        }
        else 
		{
			if (_openAction != null)
				_openAction(_dp);
		}
	}
}
