using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A team uniform: the home and visiting sets, its store data and the team's primary colors.
/// </summary>
[Serializable]
[XmlTypeAttribute("Uniform")]
public partial class Uniform
{
	public Uniform()
	{
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("SortIndex")] public int SortIndex { get; set; }

	/// <summary>
	/// The price class (see UniformCosts); "Default" uniforms are handed to new users.
	/// </summary>
	[XmlAttributeAttribute("Type")] public string Type { get; set; }

	/// <summary>
	/// The store tab the uniform is listed under.
	/// </summary>
	[XmlAttributeAttribute("Filter")] public string Filter { get; set; }

	[XmlAttributeAttribute("AvailableInStore")] public bool AvailableInStore { get; set; }
	[XmlAttributeAttribute("PrimaryDarkColor")] public string PrimaryDarkColor { get; set; }
	[XmlAttributeAttribute("PrimaryLightColor")] public string PrimaryLightColor { get; set; }

	[XmlElementAttribute("HomeUniform")] public UniformData HomeUniform { get; set; }
	[XmlElementAttribute("VisitingUniform")] public UniformData VisitingUniform { get; set; }
}

/// <summary>
/// The uniforms of configuration, by ID.
/// </summary>
[Serializable]
[XmlTypeAttribute("Uniforms")]
public partial class Uniforms : Serializable<Uniforms>
{
	public const string DEFAULT_TYPE = "Default";

	[XmlIgnore]
	public Dictionary<string, Uniform> Items { get; set; }

	[XmlElementAttribute("Uniform")]
	public Uniform[] ItemsProxy
	{
		get { return ToList().ToArray(); }
		set
		{
			Items = new Dictionary<string, Uniform>();
			if (value != null)
			{
				foreach (Uniform oUniform in value)
				{
					Items[oUniform.ID] = oUniform;
				}
			}
		}
	}

	public Uniforms()
	{
		Items = new Dictionary<string, Uniform>();
	}

	/// <summary>
	/// Null for an unknown or null ID.
	/// </summary>
	public Uniform GetByID(string strID)
	{
		Uniform oUniform = null;
		if (strID != null)
		{
			Items.TryGetValue(strID, out oUniform);
		}
		return oUniform;
	}

	/// <summary>
	/// The uniforms in SortIndex order.
	/// </summary>
	public List<Uniform> ToList()
	{
		List<Uniform> list = new List<Uniform>(Items.Values);
		list.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
		return list;
	}

	/// <summary>
	/// A random uniform of the Default type (any uniform when none is).
	/// </summary>
	public Uniform PickRandomDefault()
	{
		List<Uniform> defaults = ToList().FindAll(x => x.Type == DEFAULT_TYPE);
		if (defaults.Count == 0)
		{
			defaults = ToList();
		}
		return defaults[new Random().Next(defaults.Count)];
	}
}

/// <summary>
/// The price of a uniform type.
/// </summary>
[Serializable]
[XmlTypeAttribute("UniformCost")]
public partial class UniformCost
{
	public UniformCost()
	{
	}

	[XmlAttributeAttribute("Type")] public string Type { get; set; }
	[XmlAttributeAttribute("PriceCurrencyType")] public ECurrencyType PriceCurrencyType { get; set; }
	[XmlAttributeAttribute("Price")] public int Price { get; set; }
	[XmlAttributeAttribute("SalePrice")] public int SalePrice { get; set; }

	/// <summary>
	/// On sale while a uniform ItemSale runs and the type has a sale price.
	/// </summary>
	public bool IsCurrentlyOnSale()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		return sale != null && sale.Uniform && SalePrice > 0;
	}

	public int GetPriceForUser()
	{
		return IsCurrentlyOnSale() ? SalePrice : Price;
	}
}

[Serializable]
[XmlTypeAttribute("UniformCosts")]
public partial class UniformCosts : Serializable<UniformCosts>
{
	[XmlElementAttribute("UniformCost")]
	public UniformCost[] Items;

	public UniformCosts()
	{
	}

	public UniformCost GetByType(string strType)
	{
		return Array.Find(Items, x => x.Type == strType);
	}
}
