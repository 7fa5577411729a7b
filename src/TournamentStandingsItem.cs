using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The user's progress in the tournament they joined: the tournament, the current round with its
/// opponent and record, and one button whose job follows the tournament's status (play the
/// round's game, continue it, collect the reward, or close a finished tournament).
/// </summary>
public class TournamentStandingsItem : MonoBehaviour
{
	public UILabel tournamentLabel;
	public UILabel roundLabel;
	public UILabel opponentLabel;
	public UILabel recordLabel;
	public GameObject actionButton;
	public UILabel actionLabel;

	private BracketTournamentData data;
	private Action onChange;

	/// <summary>
	/// onChange, when given, runs after the reward is collected or the tournament is closed.
	/// </summary>
	public void Set(BracketTournamentData _data, Action _onChange)
	{
		data = _data;
		onChange = _onChange;

		BracketTournament tournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(data.BracketTournamentId);
		BracketTournamentRoundData round = data.GetRoundDataFromIndex(data.RoundIndex);

		SetText(tournamentLabel, tournament != null ? tournament.Name : string.Empty);
		SetText(roundLabel, string.Format(Strings.GetString("ROUND {0}"), data.RoundIndex + 1));
		SetText(opponentLabel, round != null ? round.OpponentName : string.Empty);
		SetText(recordLabel, round != null ? string.Format("{0}-{1}", round.Wins, round.Losses) : string.Empty);

		string action = string.Empty;
		switch (BracketTournamentStatus.GetBracketTournamentStatus())
		{
			case EBracketTournamentStatus.ReadyToCollectReward:
				action = Strings.GetString("Collect");
				break;
			case EBracketTournamentStatus.NeedGameCreated:
				action = Strings.GetString("Play");
				break;
			case EBracketTournamentStatus.GameInProgress:
				action = Strings.GetString("Continue");
				break;
			case EBracketTournamentStatus.NotInTournament:
				action = data.Complete ? Strings.GetString("Done") : string.Empty;
				break;
		}
		SetText(actionLabel, action);
		if (actionButton != null)
		{
			actionButton.SetActive(!string.IsNullOrEmpty(action));
		}
	}

	public void ButtonAction()
	{
		BracketTournamentRoundData round = data.GetRoundDataFromIndex(data.RoundIndex);

		switch (BracketTournamentStatus.GetBracketTournamentStatus())
		{
			case EBracketTournamentStatus.ReadyToCollectReward:
				data.CollectRewardPlayer(OnRewardCollected);
				break;
			case EBracketTournamentStatus.NeedGameCreated:
				// A second tap while the game is being set up is ignored.
				if (!AppManager.Instance.SettingUpTournamentGame)
				{
					AppManager.Instance.SettingUpTournamentGame = true;
					ShellManager.Instance.StartBracketTournamentGame(round, ShellManager.Instance.OnStartTournamentGame);
				}
				break;
			case EBracketTournamentStatus.GameInProgress:
				ShellManager.Instance.LoadGameForGameplay(AppManager.Instance.StorageManager.UserData.GameList.Get(round.GameID));
				break;
			case EBracketTournamentStatus.NotInTournament:
				if (data.Complete)
				{
					data.PostTourneyMenuDismissed = true;
					AppManager.Instance.StorageManager.SaveUserAttribute<BracketTournamentData>(data, OnChanged);
				}
				break;
		}
	}

	private void OnRewardCollected(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
		OnChanged(success);
	}

	private void OnChanged(bool success)
	{
		ShellManager.Instance.RefreshCompeteTournamentsMenu();
		if (onChange != null)
		{
			onChange();
		}
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}
