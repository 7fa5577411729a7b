/*
 * A ShellMenu whose lifecycle overrides have empty bodies; PlayPressed only writes a log message.
 */
using UnityEngine;
using Zenmetor.Plugins.AStore;
using Zenmetor.UI;

public class LeagueMenu : ShellMenu 
{
	public override void Init()
	{	
	}	
	
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	public void PlayPressed()
	{
		Debug.Log("STORE");
	}
	
	
	public override void Refresh ()
	{
	}
}
