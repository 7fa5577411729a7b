using System;
using UnityEngine;

/// <summary>
/// Base of the popups. Show brings the dialog in through its controller; once the controller has
/// dismissed it (Close, or a button calling controller.Dismiss), OnClose runs and the dialog's
/// GameObject is destroyed.
/// </summary>
public class UIDialog : MonoBehaviour
{
	public ControlStateController controller;

	/// <summary>
	/// Lets a dialog act on a button without the click-rate check.
	/// </summary>
	public bool force = false;

	public Action OnClose;

	private bool closed = false;

	public void Show()
	{
		if (controller == null)
		{
			controller = GetComponent<ControlStateController>();
		}

		gameObject.SetActive(true);

		if (controller != null)
		{
			controller.OnDismissComplete -= OnControllerDismissed;
			controller.OnDismissComplete += OnControllerDismissed;
			controller.BringIn();
		}
	}

	/// <summary>
	/// Without a controller the dialog closes at once.
	/// </summary>
	public void Close()
	{
		if (controller != null && !controller.Dismissed())
		{
			controller.Dismiss();
		}
		else
		{
			Closed();
		}
	}

	/// <summary>
	/// A choice button: runs the opener's action, if it gave one, then closes the dialog.
	/// </summary>
	protected void Choose(Action action)
	{
		if (action != null)
		{
			action();
		}
		Close();
	}

	/// <summary>
	/// A label the prefab may leave out is skipped.
	/// </summary>
	protected static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	private void OnControllerDismissed(ControlStateController dismissed)
	{
		Closed();
	}

	private void Closed()
	{
		if (closed)
		{
			return;
		}
		closed = true;

		if (OnClose != null)
		{
			OnClose();
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Points the drag forwarders of a table row at the table, so dragging a row scrolls the table.
	/// </summary>
	public void SetForwardEventsTarget(GameObject original, GameObject target)
	{
		ShellMenu.SetForwardEventsTarget(original, target);
	}
}
