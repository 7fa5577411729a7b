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

		SetText(userTeamLabel, userTeam.Name);
		SetText(opponentTeamLabel, opponentTeam.Name);
		if (userUniformView != null)
		{
			userUniformView.Set(userUniform);
		}
		if (opponentUniformView != null)
		{
			opponentUniformView.Set(opponentUniform);
		}
		SetText(textLabel, string.Format(Strings.GetString("The teams are {0} divisions apart. Play this game with handicaps?"), iDeltaRanks));
	}

	public void YesAction()
	{
		Choose(yesAction);
	}

	public void NoAction()
	{
		Choose(noAction);
	}
}
