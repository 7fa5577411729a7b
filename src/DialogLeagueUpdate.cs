using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// League news on returning to the menus: a league has ended, an opponent has played the user
/// (one line per game, with the final score), or time is running out to play the league's home
/// games. View opens the leagues screen.
/// </summary>
public class DialogLeagueUpdate : UIDialog
{
	public UILabel titleLabel;
	public UILabel textLabel;

	/// <summary>
	/// The progression entries come from the opponent's record, so their own score is
	/// UserFinalScore and the local user's is OpponentFinalScore.
	/// </summary>
	public void Set(bool bComplete, List<LeagueGameProgressionData> lgpdList, string strOppName, bool bTimeRunningOut)
	{
		string title;
		string text = string.Empty;

		if (bComplete)
		{
			title = Strings.GetString("LEAGUE COMPLETE!");
			text = Strings.GetString("Your league has ended. See where you placed and collect your reward!");
		}
		else
		{
			title = Strings.GetString("LEAGUE UPDATE");
			if (lgpdList != null)
			{
				foreach (LeagueGameProgressionData lgpd in lgpdList)
				{
					string result = lgpd.OpponentFinalScore > lgpd.UserFinalScore ? Strings.GetString("You won") : Strings.GetString("You lost");
					text += string.Format(Strings.GetString("{0} played you: {1} {2}-{3}"), strOppName, result, lgpd.OpponentFinalScore, lgpd.UserFinalScore) + "\n";
				}
			}
			if (bTimeRunningOut)
			{
				text += Strings.GetString("Time is running out to play your league games!");
			}
		}

		SetText(titleLabel, title);
		SetText(textLabel, text.TrimEnd('\n'));
	}

	public void ViewAction()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
		Close();
	}

	public void OKAction()
	{
		Close();
	}
}
