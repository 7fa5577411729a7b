using System;
using UnityEngine;

/// <summary>
/// Base of the dialogs that let the user send in one of two substitutes for the current player, or
/// keep going with him. A substitute slot with no player is hidden.
/// </summary>
public abstract class DialogSubstituteSelection : UIDialog
{
	public UILabel sub1Label;
	public UILabel sub2Label;
	public GameObject sub1Button;
	public GameObject sub2Button;

	private Action select1Action;
	private Action select2Action;
	private Action keepGoingAction;

	/// <summary>
	/// The player's name with the ratings that matter for the job; empty for no player.
	/// </summary>
	protected abstract string PlayerLine(PlayerData player);

	protected void SetupSubstitutes(PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing)
	{
		select1Action = select1;
		select2Action = select2;
		keepGoingAction = keepGoing;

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
}
