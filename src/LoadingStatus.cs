/*
 * Shows loading text in an optional label; without one assigned, calls do nothing.
 */
using UnityEngine;

public class LoadingStatus : MonoBehaviour 
{
    public UILabel LoadingStatusLabel;

	public void Set(string text)
	{
		if (LoadingStatusLabel != null)
		{
			LoadingStatusLabel.text = text;
		}
	}
}
