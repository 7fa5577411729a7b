using UnityEngine;

/// <summary>
/// Section header on the About page: the standard style, or the plain one for credit sections.
/// </summary>
public class AboutHeaderItem : MonoBehaviour
{
	public UILabel standardLabel;
	public UILabel plainLabel;

	/// <summary>
	/// Only the label of the chosen style shows the text.
	/// </summary>
	public void Set(string text, bool bStandard)
	{
		if (standardLabel != null)
		{
			standardLabel.gameObject.SetActive(bStandard);
			standardLabel.text = bStandard ? text : string.Empty;
		}
		if (plainLabel != null)
		{
			plainLabel.gameObject.SetActive(!bStandard);
			plainLabel.text = bStandard ? string.Empty : text;
		}
	}
}
