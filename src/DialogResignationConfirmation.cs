using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Confirms resigning the active game. Yes records the resignation through the HUD and returns to
/// the menus once it is saved; a failed save offers a retry.
/// </summary>
public class DialogResignationConfirmation : UIDialog
{
	public UILabel textLabel;
	public GameObject penaltyWarning;

	public void Setup(bool bWillUserGetPenaltyByResigning)
	{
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
		Resign();
	}

	public void NoAction()
	{
		Close();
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
