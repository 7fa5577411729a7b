/*
 * Displays a draft pick trade offer with localized labels, putting the number of inactive players
 * in the description. ClickAction passes the stored pick to the trade callback, so Set must run
 * first; a null callback makes the click do nothing.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class TradeNewItem : MonoBehaviour
{
	public UILabel abbreviation;
	public UILabel name;
	public UILabel description;
	public UILabel price;
	public UILabel title;
	public GameObject BuyButton;
	
	private DraftPick _dp;
	private System.Action<DraftPick> _tradeAction;

	public void Set(DraftPick dp, System.Action<DraftPick> tradeAction, int iNumberInactivePlayers)
	{
		_dp = dp;
		_tradeAction = tradeAction;
		
		if (title != null)
		{
			title.text = Strings.GetString("Trade For:");
		}
		
		if (name != null)
		{
			// The pick name is localized first, then uppercased.
			name.text = Strings.GetString(dp.Name).ToUpper();
		}
		
		if (abbreviation != null)
		{
			abbreviation.text = dp.Abbreviation;
		}
		
		if (description != null)
		{
			description.text = string.Format(Strings.GetString("Trade All {0} of Your Inactives for this Pick"), iNumberInactivePlayers);
		}
		
		if (price != null)
		{
			price.text = Strings.GetString("Trade");
		}
	}
	
	public void ClickAction()
	{
		if (_tradeAction != null)
		{
			_tradeAction(_dp);
		}
	}
}
