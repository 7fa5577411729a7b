using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Warns that a franchise player is running out of games, shown with the player's franchise row.
/// Store opens the franchise store to keep him.
/// </summary>
public class DialogFranchisePlayer : UIDialog
{
	public UILabel textLabel;
	public FranchisePlayerItem franchisePlayerItem;

	public void Init(FranchiseRosterPlayer player)
	{
		if (franchisePlayerItem != null)
		{
			franchisePlayerItem.Set(player);
		}

		if (textLabel != null)
		{
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(player.ID);
			string name = playerData != null ? playerData.Firstname + " " + playerData.Lastname : player.ID;
			textLabel.text = string.Format(Strings.GetString("Your franchise player {0} has {1} game(s) left!"), name, player.GamesLeft);
		}
	}

	public void StoreAction()
	{
		ShellManager.Instance.FranchisePressed();
		Close();
	}

	public void OKAction()
	{
		Close();
	}
}
