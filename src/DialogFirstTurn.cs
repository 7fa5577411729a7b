using System;
using UnityEngine;

/// <summary>
/// Pitching matchup shown before the user's first turn. When the user's ace is not the pitcher
/// starting this game, the user is asked whether to use an Ice Wrap to start the ace instead.
/// </summary>
public class DialogFirstTurn : UIDialog
{
	public UILabel titleLabel;
	public UILabel userTeamLabel;
	public UILabel userPitcherLabel;
	public UILabel opponentTeamLabel;
	public UILabel opponentPitcherLabel;
	public UILabel questionLabel;
	public UILabel useWrapLabel;
	public UILabel doneLabel;
	public GameObject useWrapButton;

	private Action useWrapAction;
	private Action doneAction;

	public void Setup(TeamData userTeam, TeamData opponentTeam, string userTeamName, PlayerData userPitcher,
		string opponentTeamName, PlayerData opponentPitcher, PlayerData userStartingPitcher,
		string title, string question, string useWrapText, string doneText, Action onUseWrap, Action onDone)
	{
		useWrapAction = onUseWrap;
		doneAction = onDone;

		// The ace is offered only when someone else is pitching for the user's team.
		bool bOfferAce = userStartingPitcher != null && userPitcher != null && userStartingPitcher.ID != userPitcher.ID;

		SetText(titleLabel, title);
		SetText(userTeamLabel, userTeamName);
		SetText(userPitcherLabel, PitcherName(userPitcher));
		SetText(opponentTeamLabel, opponentTeamName);
		SetText(opponentPitcherLabel, PitcherName(opponentPitcher));
		SetText(questionLabel, bOfferAce ? question : string.Empty);
		SetText(useWrapLabel, useWrapText);
		SetText(doneLabel, doneText);

		if (useWrapButton != null)
		{
			useWrapButton.SetActive(bOfferAce);
		}
	}

	public void UseWrapAction()
	{
		Choose(useWrapAction);
	}

	public void DoneAction()
	{
		Choose(doneAction);
	}

	private static string PitcherName(PlayerData pitcher)
	{
		return pitcher != null ? (pitcher.Firstname + " " + pitcher.Lastname).ToUpper() : string.Empty;
	}
}
