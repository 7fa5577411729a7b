using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One stat line: a count per EStats, kept by the stat's value. Stored as Values="3 1 0 ...";
/// stats past the end of the list (or with no list) count as 0.
/// </summary>
[Serializable]
[XmlTypeAttribute("Stats")]
public partial class Stats : Serializable<Stats>
{
	[XmlAttributeAttribute("Values")]
	public int[] Values;

	public Stats()
	{
	}

	public int Get(EStats eStat)
	{
		int iIndex = (int)eStat;
		return (Values != null && iIndex < Values.Length) ? Values[iIndex] : 0;
	}

	public void Set(EStats eStat, int iValue)
	{
		int iIndex = (int)eStat;
		if (Values == null || iIndex >= Values.Length)
		{
			int[] grown = new int[iIndex + 1];
			if (Values != null)
			{
				Array.Copy(Values, grown, Values.Length);
			}
			Values = grown;
		}
		Values[iIndex] = iValue;
	}

	public void AddTo(EStats eStat, int iDelta)
	{
		Set(eStat, Get(eStat) + iDelta);
	}
}

/// <summary>
/// Stat lines by player ID. The dictionary is written as one Player element per entry.
/// </summary>
[Serializable]
[XmlTypeAttribute("DictionaryOfStats")]
public partial class DictionaryOfStats : Serializable<DictionaryOfStats>
{
	[XmlTypeAttribute("PlayerStatLine")]
	public class PlayerStatLine
	{
		[XmlAttributeAttribute("ID")]
		public string ID;

		[XmlAttributeAttribute("Values")]
		public int[] Values;
	}

	[XmlIgnore]
	public Dictionary<string, Stats> Items { get; set; }

	[XmlElementAttribute("Player")]
	public PlayerStatLine[] ItemsProxy
	{
		get
		{
			List<PlayerStatLine> lines = new List<PlayerStatLine>();
			foreach (KeyValuePair<string, Stats> pair in Items)
			{
				PlayerStatLine line = new PlayerStatLine();
				line.ID = pair.Key;
				line.Values = pair.Value.Values;
				lines.Add(line);
			}
			return lines.ToArray();
		}
		set
		{
			Items = new Dictionary<string, Stats>();
			if (value != null)
			{
				foreach (PlayerStatLine line in value)
				{
					Stats stats = new Stats();
					stats.Values = line.Values;
					Items[line.ID] = stats;
				}
			}
		}
	}

	public DictionaryOfStats()
	{
		Items = new Dictionary<string, Stats>();
	}

	/// <summary>
	/// 0 for a player with no line.
	/// </summary>
	public int Get(string strID, EStats eStat)
	{
		Stats stats;
		if (strID != null && Items.TryGetValue(strID, out stats))
		{
			return stats.Get(eStat);
		}
		return 0;
	}

	public void Set(string strID, EStats eStat, int iValue)
	{
		GetOrAdd(strID).Set(eStat, iValue);
	}

	public void AddTo(string strID, EStats eStat, int iDelta)
	{
		GetOrAdd(strID).AddTo(eStat, iDelta);
	}

	private Stats GetOrAdd(string strID)
	{
		Stats stats;
		if (!Items.TryGetValue(strID, out stats))
		{
			stats = new Stats();
			Items[strID] = stats;
		}
		return stats;
	}
}
