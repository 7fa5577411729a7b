/*
 * Each handler forwards its choice to the ShellManager singleton and then closes the dialog;
 * ClosePressed only closes it.
 */
using UnityEngine;

public class DialogBuildOneThreeIntroduction : UIDialog
{
	private void ClaimFranchisePlayerAction()
	{
		ShellManager.Instance.FranchisePressed();
		Close();
	}
	
	private void ViewTournamentsAction()
	{
		ShellManager.Instance.ShowSinglePlayerTournamentInfoDialog();
		Close();
	}

	private void ViewTeamRosterAction()
	{
		ShellManager.Instance.TeamBattersPressed();
		Close();
	}
	
	private void ClosePressed()
	{
		Close();
	}
}
