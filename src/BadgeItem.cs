using UnityEngine;

/// <summary>
/// Count badge on a button; hidden while the count is zero.
/// </summary>
public class BadgeItem : MonoBehaviour
{
	public GameObject badgeRoot;
	public UILabel countLabel;

	public void Set(int count)
	{
		if (badgeRoot != null)
		{
			badgeRoot.SetActive(count > 0);
		}
		if (countLabel != null)
		{
			countLabel.text = count > 0 ? count.ToString() : string.Empty;
		}
	}
}
