using UnityEngine;

/// <summary>
/// Base of the shell's menus. ShellManager brings a menu in and out through Controller, calls Init
/// once, OnEnter/OnExit on each switch and Refresh when the data behind the menu changes; the
/// header indices pick the highlighted tabs while the menu is active.
/// </summary>
public class ShellMenu : MonoBehaviour
{
	public ShellManager parent;
	public ControlStateController mainController;

	public ShellHeader header;
	public int headerIndex;
	public ShellHeader subHeader;
	public int subHeaderIndex;
	public int sideMenuIndex;

	/// <summary>
	/// Team menus keep their TeamActiveMode here.
	/// </summary>
	public int State;

	public ControlStateController Controller
	{
		get { return mainController; }
	}

	public virtual void Init()
	{
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void Refresh()
	{
	}

	/// <summary>
	/// Includes inactive children, so hidden parts of a row also forward their drags to the table.
	/// </summary>
	public static void SetForwardEventsTarget(GameObject original, GameObject target)
	{
		UIForwardEvents[] forwards = original.GetComponentsInChildren<UIForwardEvents>(true);
		for (int i = 0; i < forwards.Length; i++)
		{
			forwards[i].target = target;
		}
	}

	/// <summary>
	/// Sends the row's button messages to target, with param handed to the called method.
	/// </summary>
	public static void SetButtonMessageTarget(GameObject original, GameObject target, object param)
	{
		UIButtonMessageWithParam[] buttons = original.GetComponentsInChildren<UIButtonMessageWithParam>(true);
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].target = target;
			buttons[i].userParam = param;
		}
	}
}
