/*
 * Serialised record of one tournament round: series wins and losses, the opponent's ID and name
 * plus copies of the opponent's roster, upgrades, uniform, gameplan and progression, the game
 * being played and both scores of the most recent game. BracketTournamentStatus looks rounds up by
 * RoundIndex.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

public class BracketTournamentRoundData : Serializable<BracketTournamentRoundData>
{
	#region Attributes
	[XmlAttribute("Wins")]
	public int Wins { get; set; }
	
	[XmlAttribute("Losses")]
	public int Losses { get; set; }
	
	[XmlAttribute("OpponentId")]
	public string OpponentId { get; set; }
	
	[XmlAttribute("OpponentName")]
	public string OpponentName { get; set; }
	
	[XmlAttribute("RoundIndex")]
	public int RoundIndex { get; set; }
	
	[XmlElement("RosterData")]
	public RosterData RosterData { get; set; }
	
	[XmlElement("OpponentUpgradesOwned")]
	public UpgradesOwned OpponentUpgradesOwned { get; set; }
	
	[XmlElement("OpponentUniform")]
	public Uniform OpponentUniform { get; set; }
	
	[XmlElement("OpponentGameplan")]
	public Gameplan OpponentGameplan { get; set; }
	
	/// <summary>
	/// Gets or sets the user progression data for the opponent
	/// </summary>
	/// <value>The user progression data.</value>
	[XmlElement("OpponentUserProgressionData")]
	public UserProgressionData OpponentUserProgressionData { get; set; }
	
	/// <summary>
	/// Key into the user's game list; BracketTournamentStatus treats "-1" as no game created for
	/// this round.
	/// </summary>
	[XmlAttribute("GameID")]
	public string GameID { get; set; }
	
	[XmlAttribute("FinalScoreUserMostRecentGame")]
	public int FinalScoreUserMostRecentGame { get; set; }
	
	[XmlAttribute("FinalScoreOpponentMostRecentGame")]
	public int FinalScoreOpponentMostRecentGame { get; set; }
	#endregion
}
