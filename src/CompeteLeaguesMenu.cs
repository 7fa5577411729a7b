/*
 * Compete leagues menu that sets up its table and refreshes on Init; its enter, exit and refresh
 * overrides only call the base versions.
 */
using Labs.WSA.Data;
using UnityEngine;

public class CompeteLeaguesMenu : ShellMenu
{
	public UIVTable table;
	public GameObject headerPrefab;

	public override void Init()
	{
		base.Init();

		table.Init();

		Refresh();
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public override void Refresh()
	{
		base.Refresh();
	}
}
