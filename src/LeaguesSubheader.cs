/*
 * Forwards the leagues subheader's three button presses straight to the shared ShellManager
 * instance.
 */
using UnityEngine;

public class LeaguesSubheader : ShellHeader
{
	private void YourLeaguesPressed()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
	}
	
	private void StandardLeaguesPressed()
	{
		ShellManager.Instance.StandardLeaguesPressed();
	}
	
	private void QuickLeaguesPressed()
	{
		ShellManager.Instance.QuickLeaguesPressed();
	}
}
