/*
 * Records the log of one inning half: incoming and outgoing scores, team and pitcher names,
 * per-inning counters, and an ordered list of plays. Each play holds its own list of event
 * entries. AddPlay appends a play, and CurrentPlay returns the last one, so CurrentPlay is null
 * until the first AddPlay. Event text is built only when read, by formatting the localized string
 * for EventStringID with the player name.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

[XmlTypeAttribute("InningLogEntry")]
public partial class InningLogEntry : Serializable<InningLogEntry>
{
	[XmlTypeAttribute("EventLogEntry")]
	public partial class EventLogEntry
	{
		[XmlAttributeAttribute("EventStringID")]
		public string EventStringID;

		[XmlAttributeAttribute("PlayerName")]
		public string PlayerName;

		/// <summary>
		/// Core has no XML attribute, but because it is public the serializer still writes it as a
		/// child element.
		/// </summary>
		public bool Core;

		public EventLogEntry()
		{
		}

		public EventLogEntry(string eventFormat, string playerName, bool bCore)
		{
			EventStringID = eventFormat;
			PlayerName = playerName;
			Core = bCore;
		}

		/// <summary>
		/// Strings.GetString looks up the format for EventStringID, and its {0} placeholder
		/// receives PlayerName. For example, the format "{0} singles" with the name "X" gives "X
		/// singles".
		/// </summary>
		public string GetLocalizedString()
		{
			return string.Format(Strings.GetString(this.EventStringID), this.PlayerName);
		}
	}

	[XmlTypeAttribute("PlayLogEntry")]
	public partial class PlayLogEntry
	{
		[XmlElementAttribute("Events")]
		public List<EventLogEntry> Events { get; set; }

		[XmlAttributeAttribute("BatterName")]
		public string BatterName;

		[XmlAttributeAttribute("OutsCount")]
		public int OutsCount;

		[XmlAttributeAttribute("MenOnBaseStatus")]
		public string MenOnBaseStatus;

		public PlayLogEntry()
		{
			Events = new List<EventLogEntry>();
		}

		public PlayLogEntry(string batterName, int outsCount, string strMenOnBaseID)
		{
			BatterName = batterName;
			OutsCount = outsCount;
			MenOnBaseStatus = strMenOnBaseID;
			Events = new List<EventLogEntry>();
		}

		public void AddEvent(string eventFormatString, string playerName
			, bool bCore)
		{
			Events.Add(new EventLogEntry(eventFormatString, playerName, bCore));
		}

		// This is specifically to fix the score discrepancy problem
		public bool DidRunsLikelyAlreadyScore()
		{
			// Counts the events whose Core is false and reports true only when there are two or
			// more. One non-core event, or none, gives false.
			bool bResult = false;
			int iCount = Events.Count;
			int iIndex;
			int iEventCountForRunScoring = 0;
			for (iIndex = 0; iIndex < iCount; iIndex++)
			{
				if (Events[iIndex].Core == false)
				{
					iEventCountForRunScoring++;
				}
			}
			if (iEventCountForRunScoring > 1)
			{
				bResult = true;
			}
			return bResult;
		}

		// This is specifically to fix the score discrepancy problem.
		public void RemoveNonCoreEvents()
		{
			// Walks backwards so that RemoveAt does not shift the indexes still to be visited.
			// Core events keep their order.
			int iCount = Events.Count;
			for (int iIndex = iCount - 1; iIndex >= 0 ; iIndex--)
			{
				if (Events[iIndex].Core == false)
				{
					Events.RemoveAt(iIndex);
				}
			}
		}
	}
	
	// InningLogEntry
	[XmlElementAttribute("Plays")]
    public List<PlayLogEntry> Plays { get; set; }

	/// <summary>
	/// The incoming scores default to zero, as do the outgoing scores further down until they are
	/// set.
	/// </summary>
	[XmlAttributeAttribute("VisitingTeamIncomingScore")]
	public int VisitingTeamIncomingScore = 0;

	[XmlAttributeAttribute("HomeTeamIncomingScore")]
	public int HomeTeamIncomingScore = 0;

	/// <summary>
	/// The serialized field holds the raw name. BattingTeamName and PitchingTeamName return it
	/// through HashNameFix when CustomAndroidUtils.Instance exists.
	/// </summary>
	[XmlAttributeAttribute("BattingTeamName")]
	public string _BattingTeamName;
	public string BattingTeamName
	{
		get { 
			if (CustomAndroidUtils.Instance != null) {
				return CustomAndroidUtils.Instance.HashNameFix (_BattingTeamName);
			} else {
				return _BattingTeamName;
			}
		}
		set { _BattingTeamName = value; }
	}

	[XmlAttributeAttribute("PitchingTeamName")]
	public string _PitchingTeamName;
	public string PitchingTeamName
	{
		get { 
			if (CustomAndroidUtils.Instance != null) {
				return CustomAndroidUtils.Instance.HashNameFix (_PitchingTeamName);
			} else {
				return _PitchingTeamName;
			}
		}
		set { 
				_PitchingTeamName = value; 
		}
	}

	[XmlAttributeAttribute("InningIsComplete")]
	public bool InningIsComplete;

	[XmlAttributeAttribute("BattingTeamID")]
	public string BattingTeamID;

	[XmlAttributeAttribute("PitcherName")]
	public string PitcherName;	// the primary pitcher of the pitching team

	[XmlAttributeAttribute("HitsCount")]
	public int HitsCount;

	[XmlAttributeAttribute("RunsCount")]
	public int RunsCount;

	[XmlAttributeAttribute("ErrorsCount")]
	public int ErrorsCount;

	[XmlAttributeAttribute("UnearnedRunsCount")]
	public int UnearnedRunsCount;

	[XmlAttributeAttribute("WalksCount")]
	public int WalksCount;

	[XmlAttributeAttribute("StrikeoutCount")]
	public int StrikeoutCount;

	[XmlAttributeAttribute("VisitingTeamOutgoingScore")]
	public int VisitingTeamOutgoingScore = 0;

	[XmlAttributeAttribute("HomeTeamOutgoingScore")]
	public int HomeTeamOutgoingScore = 0;

	public InningLogEntry()
	{
		Plays = new List<PlayLogEntry>();
	}

	public void AddPlay(string batter, int outsCount, string menOnBaseID)
	{
		Plays.Add(new PlayLogEntry(batter, outsCount, menOnBaseID));
	}

	/// <summary>
	/// Returns the most recently added play, or null when no play exists yet.
	/// </summary>
	public PlayLogEntry CurrentPlay
	{
		get
		{
			PlayLogEntry poRetVal = null;
			if (Plays.Count > 0)
			{
				poRetVal = Plays[Plays.Count - 1];
			}
            return poRetVal;
		}
	}

	/// <summary>
	/// The Add* counters only add. The run amounts are not checked, so a negative iRuns lowers the
	/// total.
	/// </summary>
	public void AddHit()
	{
		HitsCount++;
	}

	public void AddRuns(int iRuns)
	{
		RunsCount += iRuns;
	}

	public void AddError()
	{
		ErrorsCount++;
	}

	public void AddWalk()
	{
		WalksCount++;
	}

	public void AddStrikeout()
	{
		StrikeoutCount++;
	}

	public void AddUnearnedRuns(int iRuns)
	{
		UnearnedRunsCount += iRuns;
	}

}
