/*
 * A ShellMenu whose OnEnter runs the base entry step and then Refresh; all other overrides and the
 * notification handler have empty bodies.
 */
using UnityEngine;
using Zenmetor.UI;

public class TradesMenu : ShellMenu
{
	public GameObject tradePrefab;
	
	public GameObject draftPickItemPrefab;
	
	public UIXTable table;
	
	private PlayerData _playerDataToBuy;
	
	public override void Init()
	{		
	}
	
	public override void OnEnter()
	{
		base.OnEnter ();
		
		Refresh();
	}

	public override void OnExit()
	{		
	}
	
	public override void Refresh ()
	{}
	
	public void OnNotificationClose(bool success)
	{
	
	}	
}
