using UnityEngine;

/// <summary>
/// One cell of the player info stats grid: a stat's header and its value.
/// </summary>
public class PlayerInfoStatItem : MonoBehaviour
{
	public UILabel headerLabel;
	public UILabel valueLabel;

	public void Set(string header, string value)
	{
		if (headerLabel != null)
		{
			headerLabel.text = header;
		}
		if (valueLabel != null)
		{
			valueLabel.text = value;
		}
	}
}
