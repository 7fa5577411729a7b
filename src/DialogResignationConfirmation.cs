using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Confirms resigning the active game. Yes runs the caller's yes action, or else records the
/// resignation through the HUD and returns to the menus once it is saved; a failed save offers a
/// retry. No runs the caller's no action.
/// </summary>
public class DialogResignationConfirmation : UIDialog
{
	public UILabel textLabel;
	public GameObject penaltyWarning;

	private Action yesAction;
	private Action noAction;

	public void Setup(Action onYes, Action onNo, bool bWillUserGetPenaltyByResigning)
	{
		yesAction = onYes;
		noAction = onNo;
		if (textLabel != null)
		{
			textLabel.text = bWillUserGetPenaltyByResigning
				? Strings.GetString("Are you sure you want to resign? Resigning counts as a loss.")
				: Strings.GetString("Are you sure you want to resign this game?");
		}
		if (penaltyWarning != null)
		{
			penaltyWarning.SetActive(bWillUserGetPenaltyByResigning);
		}
	}

	public void YesAction()
	{
		if (!force && !HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		Close();
		if (yesAction != null)
		{
			yesAction();
		}
		else
		{
			Resign();
		}
	}

	public void NoAction()
	{
		Choose(noAction);
	}

	private static void Resign()
	{
		HUDController.Instance.ResignFromActiveGame(OnResigned);
	}

	private static void OnResigned(bool success)
	{
		HUDController.Instance.HideNetworkProgress();
		if (success)
		{
			GameplayManager.Instance.Stop();
			Loading.LoadMenu();
		}
		else
		{
			HUDController.Instance.ShowNetworkRetry(Resign);
		}
	}
}
