/*
 * Shows one player as a row of labels and passes that player to a callback when ClickAction runs.
 * Set stores both values and fills in the name, position and overall rating, skipping any label
 * that is not assigned. ClickAction reuses the stored player, so it only acts after Set has run.
 */
using System;
using UnityEngine;

public class TradeItem : MonoBehaviour
{
	public UILabel name;
	public UILabel position;
	public UILabel starLabel;
	public UILabel rating1Label;
	public UILabel rating2Label;
	public UILabel rating3Label;
	
	private PlayerData _player;
	private Action<PlayerData> _action;
	
	public void Set(PlayerData player, Action<PlayerData> action)
	{
		_player = player;
		_action = action;
			
		if (name!= null)
		{
			name.text = player.Firstname + " " + player.Lastname;
		}
		if (position != null)
		{
			position.text = player.PlayerPosition.ToString();
		}
		if (starLabel != null)
		{
			// Each format string is looked up through localization before the rating is inserted
			// at {0}.
			string str = Zenmetor.Localization.Strings.GetString("*: {0}");
			starLabel.text = string.Format(str, player.OverallRating.ToString());
		}
		
		// Batters show hitting, power and speed ratings; all other players show arm, control and
		// stuff ratings in the same three labels.
		if(player.IsBatter())
		{
			if (rating1Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("H: {0}");
				rating1Label.text = string.Format(str, player.HittingRating.ToString());
			}
			if (rating2Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("P: {0}");
				rating2Label.text = string.Format(str, player.PowerRating.ToString());
			}
			if (rating3Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("S: {0}");
				rating3Label.text = string.Format(str, player.SpeedRating.ToString());
			}
		}
		else
		{
			if (rating1Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("A: {0}");
				rating1Label.text = string.Format(str, player.ArmRating.ToString());
			}
			if (rating2Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("C: {0}");
				rating2Label.text = string.Format(str, player.ControlRating.ToString());
			}
			if (rating3Label != null)
			{
				string str = Zenmetor.Localization.Strings.GetString("S: {0}");
				rating3Label.text = string.Format(str, player.StuffRating.ToString());
			}
		}
	}

	public void ClickAction()
	{
		// Does nothing before Set has run, or when Set was given a null callback.
		if (_action != null)
		{
			_action(_player);
		}
	}
	
}
