/*
 * Table row for one league game: Set writes the team name, result and score into whichever of the
 * three labels are assigned and skips any null label.
 */
using Labs.WSA.Data;
using UnityEngine;

public class LeagueGameMiniItem : MonoBehaviour
{
	public UILabel teamNameLabel;
	public UILabel resultLabel;
	public UILabel scoreLabel;

	public void Set(string teamName, string result, string score)
	{
		if(teamNameLabel != null)
		{
			teamNameLabel.text = teamName;
		}
		if(resultLabel != null)
		{
			resultLabel.text = result;
		}
		if(scoreLabel != null)
		{
			scoreLabel.text = score;
		}
	}
}
