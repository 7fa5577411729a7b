using UnityEngine;

/// <summary>
/// One line of body text on the About page.
/// </summary>
public class AboutBodyItem : MonoBehaviour
{
	public UILabel textLabel;

	public void Set(string text)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}
	}
}
