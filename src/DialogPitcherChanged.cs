/*
 * Shows a message with the new pitcher's picture, looked up by player ID.
 */
using UnityEngine;

public class DialogPitcherChanged : UIDialog 
{
	public UILabel		textLabel;

	public UITexture	PicturePitcher;

	public DialogPitcherChanged()
	{
	}

	public void Set(string text, string pitcherID)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}

		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitcherID);

		// If the ID is not in PlayerDataList, the picture is left as it was, and only the text
		// changes.
		if (PicturePitcher != null && playerData != null)
		{
			StartCoroutine(ImageLoader.LoadPlayerImage(playerData, PicturePitcher));
		}
	}
}
