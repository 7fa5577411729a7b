using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's games, one GameMetaData per game ID, in the order they were added.
/// </summary>
[Serializable]
[XmlTypeAttribute("GameList")]
public partial class GameList
{
	[XmlElementAttribute("GameMetaData")]
	public List<GameMetaData> Items = new List<GameMetaData>();

	public GameList()
	{
	}

	public void Add(GameMetaData gameMetaData)
	{
		Items.Add(gameMetaData);
	}

	/// <summary>
	/// Replaces the entry with the same ID, or adds one.
	/// </summary>
	public void AddOrUpdate(GameMetaData gameMetaData)
	{
		int iIndex = Items.FindIndex(x => x.ID == gameMetaData.ID);
		if (iIndex >= 0)
		{
			Items[iIndex] = gameMetaData;
		}
		else
		{
			Items.Add(gameMetaData);
		}
	}

	public GameMetaData Get(string strID)
	{
		return Items.Find(x => x.ID == strID);
	}

	/// <summary>
	/// The unfinished league game of that league, or null.
	/// </summary>
	public GameMetaData GetLeagueGameInProgressMetadata(string strLeagueID)
	{
		return Items.Find(x => x.Matchup == MatchType.LeagueSimulation && x.LeagueID == strLeagueID && !x.Complete);
	}

	/// <summary>
	/// A copy, so callers may filter it freely.
	/// </summary>
	public List<GameMetaData> ToList()
	{
		return new List<GameMetaData>(Items);
	}
}
