/*
 * Describes one bracket tournament from configuration XML: its ID and sort position, the entry
 * fee, availability, a division rank, end-of-game payoff mappings, replay fees for each round and
 * the desired reward player.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlType("BracketTournament")]
[Serializable]
public class BracketTournament : Serializable<BracketTournament>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }
	
	[XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }
	
	[XmlAttribute("Name")]
    public string Name { get; set; }

	[XmlAttribute("EntryFeeCurrencyType")]
    public string EntryFeeCurrencyType { get; set; }

	[XmlAttribute("EntryFeeAmount")]
    public int EntryFeeAmount { get; set; }

	/// <summary>
	/// XmlSerializer writes enum attributes by member name, so the XML holds All or Limited, not 0
	/// or 1.
	/// </summary>
	[XmlAttribute("Availability")]
    public EAvailability Availability { get; set; }

	[XmlAttribute("DivisionRankID")]
    public int DivisionRankID { get; set; }
	
	[XmlAttribute("DesiredRewardPlayerID")]
    public string DesiredRewardPlayerID { get; set; }

	[XmlAttribute("Status")]
    public string Status { get; set; }
	
	[XmlAttribute("EndOfGameRewardPayoffMappingWin")]
	public int EndOfGameRewardPayoffMappingWin { get; set; }
	
	[XmlAttribute("EndOfGameRewardPayoffMappingLoss")]
	public int EndOfGameRewardPayoffMappingLoss { get; set; }
	
	[XmlAttribute("Round1ReplayFeeCurrencyType")]
	public string Round1ReplayFeeCurrencyType { get; set; }
	
	[XmlAttribute("Round1ReplayFeeAmount")]
	public int Round1ReplayFeeAmount { get; set; }
	
	[XmlAttribute("Round2ReplayFeeCurrencyType")]
	public string Round2ReplayFeeCurrencyType { get; set; }
	
	[XmlAttribute("Round2ReplayFeeAmount")]
	public int Round2ReplayFeeAmount { get; set; }
	
	[XmlAttribute("SemiFinalsReplayFeeCurrencyType")]
	public string SemiFinalsReplayFeeCurrencyType { get; set; }
	
	[XmlAttribute("SemiFinalsReplayFeeAmount")]
	public int SemiFinalsReplayFeeAmount { get; set; }
	
	[XmlAttribute("FinalsReplayFeeCurrencyType")]
	public string FinalsReplayFeeCurrencyType { get; set; }
	
	[XmlAttribute("FinalsReplayFeeAmount")]
	public int FinalsReplayFeeAmount { get; set; }
	
    public enum EAvailability : int
	{
		All = 0,
		Limited = 1
	}
	
	/// <summary>
	/// Builds a throwaway single tier that holds DesiredRewardPlayerID, with tier index 1 and zero
	/// gold needed. It lets TieredSpenderTier pick the ID to award, passing null for both
	/// arguments; the final choice is made by that method.
	/// </summary>
	public string GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster()
	{
		TieredSpenderTier tierToReturn = new TieredSpenderTier
		{
			TierIndex = 1,
			GoldNeededForReward = 0,
			PlayerIDReward = DesiredRewardPlayerID
		};
		return tierToReturn.GetRewardPlayerIDToAwardGivenLocalUsersTeam( null, null );
	}
}
