/// <summary>
/// Two choice buttons, each of which triggers the draft picks step, opens one of two pick dialogs,
/// then closes.
/// </summary>
public class DialogPlayerPacksUnlocked : UIDialog
{
	public void PositionDraftPicksPressed()
	{
		ShellManager.Instance.DraftPicksPressed();
		ShellManager.Instance.ShowPositionDraftPicksDialog();
		Close();
	}

	public void PlayerPacksPressed()
	{
		ShellManager.Instance.DraftPicksPressed();
		ShellManager.Instance.ShowThreePlayerPacksDialog();
		Close();
	}
}
