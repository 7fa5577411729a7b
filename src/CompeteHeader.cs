/*
 * Receives the compete header's button messages and forwards each one to the matching ShellManager
 * compete handler; it keeps no state of its own.
 */
using Labs.WSA.Data;
using UnityEngine;

public class CompeteHeader : ShellHeader
{

	void LeaguesPressed()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
	}

	void TournamentsPressed()
	{
		ShellManager.Instance.CompeteTournamentsPressed();
	}

	void DailyPressed()
	{
		ShellManager.Instance.CompeteDailyPressed();
	}

	void WeeklyPressed()
	{
		ShellManager.Instance.CompeteWeeklyPressed();
	}

	void AllTimePressed()
	{
		ShellManager.Instance.CompeteAllTimePressed();
	}
}
