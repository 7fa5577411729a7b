using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Offers handicaps when the two teams are in different divisions: both teams and their uniforms,
/// the division gap, and a yes/no choice.
/// </summary>
public class DialogHandicapChoice : UIDialog
{
	public UILabel userTeamLabel;
	public UILabel opponentTeamLabel;
	public UniformView userUniformView;
	public UniformView opponentUniformView;
	public UILabel textLabel;

	private Action yesAction;
	private Action noAction;

	public void Setup(TeamData userTeam, TeamData opponentTeam, UniformData userUniform, UniformData opponentUniform,
		int iDeltaRanks, Action onYes, Action onNo)
	{
		yesAction = onYes;
		noAction = onNo;

		if (userTeamLabel != null)
		{
			userTeamLabel.text = userTeam.Name;
		}
		if (opponentTeamLabel != null)
		{
			opponentTeamLabel.text = opponentTeam.Name;
		}
		if (userUniformView != null)
		{
			userUniformView.Set(userUniform);
		}
		if (opponentUniformView != null)
		{
			opponentUniformView.Set(opponentUniform);
		}
		if (textLabel != null)
		{
			textLabel.text = string.Format(Strings.GetString("The teams are {0} divisions apart. Play this game with handicaps?"), iDeltaRanks);
		}
	}

	public void YesAction()
	{
		if (yesAction != null)
		{
			yesAction();
		}
		Close();
	}

	public void NoAction()
	{
		if (noAction != null)
		{
			noAction();
		}
		Close();
	}
}
