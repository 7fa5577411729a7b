using UnityEngine;

/// <summary>
/// A web address on the About page; tapping it opens the address.
/// </summary>
public class AboutLinkItem : MonoBehaviour
{
	public UILabel linkLabel;

	private string url;

	public void Set(string text)
	{
		url = text;
		if (linkLabel != null)
		{
			linkLabel.text = text;
		}
	}

	public void OnClick()
	{
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}
}
