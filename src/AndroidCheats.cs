using UnityEngine;

/// <summary>
/// Android part of the debug dialog. Its close button dismisses the debug dialog that placed it.
/// </summary>
public class AndroidCheats : MonoBehaviour
{
	public ControlStateController parentController;

	public void CloseAction()
	{
		if (parentController != null)
		{
			parentController.Dismiss();
		}
	}
}
