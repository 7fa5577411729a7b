using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Lets the user send in one of two bench players as pinch hitter (bHitting) or pinch runner for
/// the current player, or keep going with him.
/// </summary>
public class DialogChangePinchHitterSelection : UIDialog
{
	public UILabel titleLabel;
	public UILabel currentPlayerLabel;
	public UILabel sub1Label;
	public UILabel sub2Label;
	public GameObject sub1Button;
	public GameObject sub2Button;

	private Action select1Action;
	private Action select2Action;
	private Action keepGoingAction;
	private bool bForHitting;

	/// <summary>
	/// A bench slot with no player is hidden.
	/// </summary>
	public void Setup(PlayerData current, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing, bool bHitting)
	{
		select1Action = select1;
		select2Action = select2;
		keepGoingAction = keepGoing;
		bForHitting = bHitting;

		SetText(titleLabel, Strings.GetString(bHitting ? "PINCH HITTER" : "PINCH RUNNER"));
		SetText(currentPlayerLabel, PlayerLine(current));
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
	/// Name with the ratings that matter for the job: hitting and power for a hitter, speed for a
	/// runner.
	/// </summary>
	private string PlayerLine(PlayerData player)
	{
		if (player == null)
		{
			return string.Empty;
		}
		string name = player.Firstname.ToUpper() + " " + player.Lastname.ToUpper();
		if (bForHitting)
		{
			return string.Format("{0}  HIT {1} PWR {2}", name, player.HittingRating, player.PowerRating);
		}
		return string.Format("{0}  SPD {1}", name, player.SpeedRating);
	}
}
