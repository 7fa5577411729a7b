/*
 * Fills a free-agent row with a player's name, position, free-agent prices and ratings, and
 * reports purchase clicks through a callback. Set stores the player and the callback, and the two
 * currency actions later pass that player back with HARD or SOFT. Batters show hitting, power and
 * speed ratings, and all other players show arm, control and stuff.
 */
using System;
using UnityEngine;

public class FreeAgentItem : MonoBehaviour
{
	public UILabel name;
	public UILabel position;
	public UILabel HardCurrencyPrice;
	public UILabel SoftCurrencyPrice;
	
	public UILabel starLabel;
	public UILabel rating1Label;
	public UILabel rating2Label;
	public UILabel rating3Label;

	private PlayerData _player;
	/// <summary>
	/// Supplied by the owning menu; when it is null, the currency actions only write a log line.
	/// </summary>
	private Action<PlayerData, ECurrencyType> _action;
	
	public void Set(PlayerData player, Action<PlayerData, ECurrencyType> action)
	{
		_player = player;
		_action = action;
		
		if(name != null)
		{
			name.text = player.Firstname + " " + player.Lastname;
		}
		if(position != null)
		{
			position.text = player.PlayerPosition.ToString();
		}
		
		// A null cost leaves both price labels as they are, so they keep whatever text they held
		// before.
		FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(player);
		
		if(cost != null)
		{
			if(HardCurrencyPrice != null)
			{
				HardCurrencyPrice.text = cost.HardCurrencyPrice.ToString();
			}
			if(SoftCurrencyPrice != null)
			{
				SoftCurrencyPrice.text = cost.SoftCurrencyPrice.ToString();
			}
		}
		
		if(starLabel != null)
		{
			string format = Zenmetor.Localization.Strings.GetString("*: {0}");
			// The rating is converted to text before it fills the localized format, e.g. 4 gives
			// the localized form of "*: 4".
			starLabel.text = string.Format(format, player.OverallRating.ToString());
		}
		// IsBatter decides which three ratings fill the shared labels; speed for batters and stuff
		// for others both use the S format.
		if(player.IsBatter())
		{
			if(rating1Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("H: {0}");
				rating1Label.text = string.Format(format, player.HittingRating.ToString());
			}
			if(rating2Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("P: {0}");
				rating2Label.text = string.Format(format, player.PowerRating.ToString());
			}
			if(rating3Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("S: {0}");
				rating3Label.text = string.Format(format, player.SpeedRating.ToString());
			}
		}
		else
		{
			if(rating1Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("A: {0}");
				rating1Label.text = string.Format(format, player.ArmRating.ToString());
			}
			if(rating2Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("C: {0}");
				rating2Label.text = string.Format(format, player.ControlRating.ToString());
			}
			if(rating3Label != null)
			{
				string format = Zenmetor.Localization.Strings.GetString("S: {0}");
				rating3Label.text = string.Format(format, player.StuffRating.ToString());
			}
		}
	}
	
	/// <summary>
	/// Hands the stored player to the callback with HARD; the owning menu decides what buying
	/// means.
	/// </summary>
	public void HardCurrencyAction()
	{
		Debug.Log("Buying player for hard currency...");
		
		if(_action != null)
		{
			_action(_player, ECurrencyType.HARD);
		}
	}
	
	public void SoftCurrencyAction()
	{
		Debug.Log("Buying player for soft currency...");
		
		if(_action != null)
		{
			_action(_player, ECurrencyType.SOFT);
		}
	}
}
