using System;
using UnityEngine;

/// <summary>
/// Lets the user bring in one of two relievers for the current pitcher, or keep going with him.
/// </summary>
public class DialogChangePitcherSelection : UIDialog
{
	public UILabel currentPitcherLabel;
	public UILabel statusLabel;
	public UILabel sub1Label;
	public UILabel sub2Label;
	public GameObject sub1Button;
	public GameObject sub2Button;

	private Action select1Action;
	private Action select2Action;
	private Action keepGoingAction;

	/// <summary>
	/// A reliever slot with no player is hidden.
	/// </summary>
	public void Setup(PlayerData current, TeamData team, string playerStatus, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing)
	{
		select1Action = select1;
		select2Action = select2;
		keepGoingAction = keepGoing;

		SetText(currentPitcherLabel, PlayerLine(current));
		SetText(statusLabel, playerStatus);
		SetText(sub1Label, PlayerLine(sub1));
		SetText(sub2Label, PlayerLine(sub2));

		if (sub1Button != null)
		{
			sub1Button.SetActive(sub1 != null);
		}
		if (sub2Button != null)
		{
			sub2Button.SetActive(sub2 != null);
		}
	}

	public void Select1Action()
	{
		Choose(select1Action);
	}

	public void Select2Action()
	{
		Choose(select2Action);
	}

	public void KeepGoingAction()
	{
		Choose(keepGoingAction);
	}


	/// <summary>
	/// Name and the three pitching ratings, e.g. "JOHN SMITH  ARM 70 CTL 65 STF 80".
	/// </summary>
	private static string PlayerLine(PlayerData player)
	{
		if (player == null)
		{
			return string.Empty;
		}
		return string.Format("{0} {1}  ARM {2} CTL {3} STF {4}", player.Firstname.ToUpper(), player.Lastname.ToUpper(),
			player.ArmRating, player.ControlRating, player.StuffRating);
	}
}
