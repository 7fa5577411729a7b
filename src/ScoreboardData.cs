/*
 * Holds one game's running state as plain properties, each written as an XML attribute of a single
 * ScoreboardData element. The constructor sets up the opening of a game: first inning, top half,
 * and the string "-1" on all six base properties. Outs, count, scores, hits, errors and the other
 * tallies start at 0. Nothing here checks ranges or keeps values consistent with each other, so
 * callers must keep the count, outs and bases in step.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// The running state of a game: inning, count, runners ("-1" for an empty base), score and the
/// per-game tallies the simulation keeps.
/// </summary>
[Serializable]
[XmlTypeAttribute("ScoreboardData")]
public partial class ScoreboardData
{
	/// <summary>
	/// XmlSerializer builds the object through this parameterless constructor and then sets only
	/// the attributes present in the XML. A base attribute left out of the XML therefore reads back
	/// as "-1", not null.
	/// </summary>
	public ScoreboardData()
	{
		Inning = 1;
		InningHalf = EInningHalf.Top;
		PlayerOnFirst = "-1";
		PlayerOnSecond = "-1";
		PlayerOnThird = "-1";
		// The earned-run bases are a second set of runners kept beside PlayerOnFirst to
		// PlayerOnThird. They start empty in the same way, so the two sets can differ during play.
		EarnedRunPlayerOnFirst = "-1";
		EarnedRunPlayerOnSecond = "-1";
		EarnedRunPlayerOnThird = "-1";
	}

	[XmlAttributeAttribute("Inning")] public int Inning { get; set; }
	[XmlAttributeAttribute("InningHalf")] public EInningHalf InningHalf { get; set; }
	[XmlAttributeAttribute("Outs")] public int Outs { get; set; }
	[XmlAttributeAttribute("Balls")] public int Balls { get; set; }
	[XmlAttributeAttribute("Strikes")] public int Strikes { get; set; }

	[XmlAttributeAttribute("PlayerOnFirst")] public string PlayerOnFirst { get; set; }
	[XmlAttributeAttribute("PlayerOnSecond")] public string PlayerOnSecond { get; set; }
	[XmlAttributeAttribute("PlayerOnThird")] public string PlayerOnThird { get; set; }
	[XmlAttributeAttribute("EarnedRunPlayerOnFirst")] public string EarnedRunPlayerOnFirst { get; set; }
	[XmlAttributeAttribute("EarnedRunPlayerOnSecond")] public string EarnedRunPlayerOnSecond { get; set; }
	[XmlAttributeAttribute("EarnedRunPlayerOnThird")] public string EarnedRunPlayerOnThird { get; set; }
	[XmlAttributeAttribute("EarnedRunOuts")] public int EarnedRunOuts { get; set; }

	[XmlAttributeAttribute("HomeTeamScore")] public int HomeTeamScore { get; set; }
	[XmlAttributeAttribute("HomeTeamHits")] public int HomeTeamHits { get; set; }
	[XmlAttributeAttribute("HomeTeamErrors")] public int HomeTeamErrors { get; set; }
	[XmlAttributeAttribute("VisitingTeamScore")] public int VisitingTeamScore { get; set; }
	[XmlAttributeAttribute("VisitingTeamHits")] public int VisitingTeamHits { get; set; }
	[XmlAttributeAttribute("VisitingTeamErrors")] public int VisitingTeamErrors { get; set; }

	/// <summary>
	/// These counters and the two float totals are separate tallies from the score. They start at 0
	/// and grow only when callers add to them.
	/// </summary>
	[XmlAttributeAttribute("Walks")] public int Walks { get; set; }
	[XmlAttributeAttribute("ExpectedWalks")] public int ExpectedWalks { get; set; }
	[XmlAttributeAttribute("Doubles")] public int Doubles { get; set; }
	[XmlAttributeAttribute("HRs")] public int HRs { get; set; }
	[XmlAttributeAttribute("FlyoutTypes")] public int FlyoutTypes { get; set; }
	[XmlAttributeAttribute("GroundoutTypes")] public int GroundoutTypes { get; set; }
	[XmlAttributeAttribute("BallPulledFair")] public int BallPulledFair { get; set; }
	[XmlAttributeAttribute("BallPushedFair")] public int BallPushedFair { get; set; }
	[XmlAttributeAttribute("HitsOnPulledBalls")] public int HitsOnPulledBalls { get; set; }
	[XmlAttributeAttribute("HitsOnPushedBalls")] public int HitsOnPushedBalls { get; set; }
	[XmlAttributeAttribute("WeakContacts")] public int WeakContacts { get; set; }
	[XmlAttributeAttribute("WeakContactHits")] public int WeakContactHits { get; set; }
	[XmlAttributeAttribute("TotalBattingAverageUsed")] public float TotalBattingAverageUsed { get; set; }
	[XmlAttributeAttribute("TotalOutsAverageUsed")] public float TotalOutsAverageUsed { get; set; }
}
