/*
 * Shows a given string as the draft-picks header title, when a label is assigned.
 */
using UnityEngine;

public class DraftPicksHeader : MonoBehaviour 
{
	public UILabel Title;

	public void Set(string title)
	{
		if (Title != null)
		{
			Title.text = title;
		}
	}
}
