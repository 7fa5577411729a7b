using UnityEngine;

/// <summary>
/// Section header row of the tournaments list.
/// </summary>
public class TurnHeader : MonoBehaviour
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
