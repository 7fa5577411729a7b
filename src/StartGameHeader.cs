using UnityEngine;

/// <summary>
/// Section header row of the new game dialog.
/// </summary>
public class StartGameHeader : MonoBehaviour
{
	public UILabel titleLabel;

	public void Set(string title)
	{
		if (titleLabel != null)
		{
			titleLabel.text = title;
		}
	}
}
