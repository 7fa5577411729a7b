/*
 * Shows store uniforms one per table column, optionally filtered by a type chosen from a popup,
 * and drives the owned, buy and active panels and the sale banner for the selected column. Init
 * fills the popup with "All" plus each distinct filter from configuration, then Refresh rebuilds
 * the columns sorted by SortIndex, keeping store-available uniforms that match currentUniformType.
 * OnSelectionChanged reads the selected item's ID and sets _uniform, which the buy and activate
 * handlers act on. Selection events are subscribed only between OnEnter and OnExit, and Update
 * keeps the sale countdown current while it is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class StoreUniformsMenu : ShellMenu
{
	public GameObject uniformPrefab;
	
	public UIXTable table;
	
	public GameObject ownedRoot;
	public GameObject buyRoot;
	public GameObject activeRoot;
	public UILabel priceLabel;
	public GameObject hcSprite;
	public GameObject scSprite;
	public UIPopupList filterList;
	public UILabel uniformTypeLabel;
	
	private Uniform _uniform;
	/// <summary>
	/// Distinct filter values in first-seen configuration order; popup item i+1 maps to
	/// uniformFilters[i], and item 0 is "All".
	/// </summary>
	private List<string> uniformFilters = new List<string>();
	/// <summary>
	/// Null means no filter; Refresh treats null or empty as showing every store uniform.
	/// </summary>
	private string currentUniformType;
	
	public GameObject saleLeft;
	public GameObject saleRight;
	public UILabel saleLeftLabel;
	public UILabel saleRightLabel;
	/// <summary>
	/// End of the active item sale, captured in OnSelectionChanged and read by
	/// GetTimeRemainingLabel every frame.
	/// </summary>
	private DateTime _saleEndTime;
	
	public override void Init()
	{
		base.Init();
		
		if (filterList != null)
		{
			// The index mapping in OnFilterSelectionChanged relies on the popup list starting
			// empty, so that "All" lands at index 0.
			uniformFilters.Clear();
			filterList.items.Add(Strings.GetString("All"));
			foreach (Uniform u in AppManager.Instance.StorageManager.Configuration.Uniforms.Items.Values)
			{
				// Example: uniforms with filters A, B, A give uniformFilters [A, B] and popup
				// items [All, A, B].
				if (!uniformFilters.Contains(u.Filter))
					uniformFilters.Add(u.Filter);
			}
			
			for (int i = 0; i < uniformFilters.Count; i++)
			{
				filterList.items.Add(Strings.GetString(uniformFilters[i]));
			}

			filterList.selection = filterList.items[0];
			// The handler is attached after the initial selection is set, so that assignment
			// cannot route through OnFilterSelectionChanged.
			filterList.onSelectionChange += OnFilterSelectionChanged;
		}

		Refresh();
	}
	
	private void OnFilterSelectionChanged(string item)
	{
		// Index 0 clears the filter; index n selects uniformFilters[n-1], so choosing the third
		// item picks uniformFilters[1]. The lookup is by displayed text, so two filters that
		// localize to the same string both resolve to the first.
		int index = filterList.items.IndexOf(item);
		switch (index)
		{
		case 0:
			currentUniformType = null;	
			break;
		default:
			currentUniformType = uniformFilters[index - 1];	
			break;
		}
		
		AppManager.Instance.GameSoundManager.PlayUIClick();
		Refresh();
		// Refresh resets the selection to the first column; this call updates the detail panels
		// for that new selection.
		OnSelectionChanged();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// Removed again in OnExit, so selection changes while the menu is closed do not update its
		// panels.
		table.SelectionChangeEvent += OnSelectionChanged;
	}
	
	public override void OnExit()
	{
		base.OnExit();

		table.SelectionChangeEvent -= OnSelectionChanged;
	}
	
	public override void Refresh()
	{
		// clear
		table.Clear();
		
		// get all uniforms from config
		List<Uniform> uniformsList = AppManager.Instance.StorageManager.Configuration.Uniforms.ToList();
		
		// fix the sort order
		uniformsList.Sort((Uniform u1, Uniform u2) => {
			// Ascending by SortIndex; List.Sort is not stable, so uniforms with equal SortIndex
			// may come out in any order.
			return u1.SortIndex.CompareTo(u2.SortIndex);	
		});
		
		// process uniforms
		for (int uniformIndex = 0; uniformIndex < uniformsList.Count; ++uniformIndex)
		{
			// do we need to filter by uniform type?
			if (!string.IsNullOrEmpty(currentUniformType) &&
				!currentUniformType.Equals(uniformsList[uniformIndex].Filter))
				continue;
			
			// A uniform must pass both the type filter and store availability to get a column.
			if (uniformsList[uniformIndex].AvailableInStore)
				AddUniformItem(uniformsList[uniformIndex]);
		}
		
		// initial selection
		table.SetSelection(0,0);
	}
	
	private void AddUniformItem(Uniform u)
	{
		// Each uniform gets its own column, and its ID is stored as the table item's id, which
		// OnSelectionChanged reads back to find the uniform.
		GameObject uObject = (GameObject)GameObject.Instantiate(uniformPrefab);
		
		if (uObject != null)
		{
			// we need one table column per item to keep all of them centered
			int column = table.AddColumn();
			
			// add item
			table.AddItem(uObject, column, u.ID);
			
			UniformItem uItem = uObject.GetComponent<UniformItem>();
			
			// Ownership is read from user data when the item is built and changes only when
			// Refresh runs again.
			bool uOwned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(u.ID);
			
				uItem.Set(u, uOwned);
		}
	}
	
	private void OnBuyUniformClick()
	{
		// The result arrives in OnBuyUniform as a success flag.
		AppManager.Instance.StorageManager.BuyUniform(_uniform, OnBuyUniform);
	}
	
	private void OnActivateUniformClick()
	{
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true);
		// Sets and persists the active uniform, then re-runs OnSelectionChanged so the panels
		// switch to the active state.
		AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;
		AppManager.Instance.StorageManager.SaveActiveUniform(null);
		OnSelectionChanged();
	}
	
	private void OnActivateUniformClickWithoutSound()
	{
		// Same steps as OnActivateUniformClick without the sound; used right after a purchase.
		AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;
		AppManager.Instance.StorageManager.SaveActiveUniform(null);
		OnSelectionChanged();
	}
	
	public void OnBuyUniform(bool success)
	{
		if (success)
		{
			// On success the dialog is shown, the uniform is made active, the spend is reported
			// and other menus are updated; on failure nothing happens.
			ShellManager.Instance.ShowUniformPurchasedDialog(_uniform, OnNotificationClose);
			
			// activate uniform
			OnActivateUniformClickWithoutSound();
			
			// analytics
			UniformCost c = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(_uniform.Type);
			// The reported price comes from the same GetPriceForUser call that fills priceLabel,
			// taken at the moment of purchase.
			int price = c.GetPriceForUser();
			bool hardCurrency = c.PriceCurrencyType == ECurrencyType.HARD;
			GameAnalytics.ReportCurrencySpentOnAnItem(hardCurrency, price, _uniform.ID, "Uniform");
			
			// update menus
			ShellManager.Instance.UpdateMenusAfterUniformBought();
		}
	}
	
	public void OnNotificationClose(bool success)
	{
	}
	
	public void OnLeftClick()
	{
		int column = table.GetSelectedColumn();
		// Moves one column at a time and does nothing at either end; with 4 columns and column 3
		// selected, OnRightClick does nothing.
		if (column > 0)
		{
			AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
			table.SetSelection(column - 1, 0);
		}
	}
	
	public void OnRightClick()
	{
		int column = table.GetSelectedColumn();
		if (column < table.GetColumnsCount() - 1)
		{
			AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
			table.SetSelection(column + 1, 0);
		}
	}
	
	public void OnSelectionChanged()
	{
		// The id is the uniform ID stored in AddUniformItem; an ID missing from configuration logs
		// an error and leaves the panels as they were.
		string uniformID = table.GetSelectedItemId() as string;
		
		if (!AppManager.Instance.StorageManager.Configuration.Uniforms.Items.ContainsKey(uniformID))
		{
			Debug.LogError("StoreUniformsMenu: uniform ID " + uniformID + " not found in configuration!");
			return;
		}
		
		bool owned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniformID);

		Uniform u = AppManager.Instance.StorageManager.Configuration.Uniforms.Items[uniformID];
		if (u != null)
		{
			_uniform = u;

			if (uniformTypeLabel != null)
				uniformTypeLabel.text = Strings.GetString(u.Type);
			
			// Owned and active shows activeRoot, owned but inactive shows ownedRoot, and not owned
			// shows buyRoot with price, currency icon and any sale banner; owned uniforms hide the
			// banner.
			if (owned)
			{
				// Compares against ActiveUniform's ID, so user data must hold an active uniform
				// whenever an owned one is selected.
				bool active = AppManager.Instance.StorageManager.UserData.ActiveUniform.ID.Equals(uniformID);
				if (active)
				{
					if (ownedRoot != null) ownedRoot.SetActive(false);
					if (buyRoot != null) buyRoot.SetActive(false);
					if (activeRoot != null) activeRoot.SetActive(true);
				}
				else
				{
					if (ownedRoot != null) ownedRoot.SetActive(true);
					if (buyRoot != null) buyRoot.SetActive(false);
					if (activeRoot != null) activeRoot.SetActive(false);
				}
				
				if (saleLeft != null) saleLeft.SetActive(false);
				if (saleRight != null) saleRight.SetActive(false);
			}
			else
			{
				if (ownedRoot != null) ownedRoot.SetActive(false);
				if (buyRoot != null) buyRoot.SetActive(true);
				if (activeRoot != null) activeRoot.SetActive(false);
				
				UniformCost c = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(u.Type);
				
				if (priceLabel != null) priceLabel.text = c.GetPriceForUser().ToString();
				// Every currency type other than SOFT shows the hard-currency sprite.
				if (c.PriceCurrencyType == ECurrencyType.SOFT)
				{
					if (scSprite != null) scSprite.SetActive(true);
					if (hcSprite != null) hcSprite.SetActive(false);
				}
				else
				{
					if (scSprite != null) scSprite.SetActive(false);
					if (hcSprite != null) hcSprite.SetActive(true);
				}
				
				if (c.IsCurrentlyOnSale())
				{
					// Sale details come from the single item sale active right now, not from the
					// cost entry; its end date drives the countdown.
					ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
					_saleEndTime = sale.SaleEndDate;
					
					if (saleLeft != null)
					{
						saleLeft.SetActive(true);
						if (saleLeftLabel != null)
							saleLeftLabel.text = string.Format(Strings.GetString("UNIFORM SALE! UP TO {0}% OFF!"), sale.MaxPercentOff);
					}
					if (saleRight != null)
					{
						saleRight.SetActive(true);
						if (saleRightLabel != null)
							saleRightLabel.text = GetTimeRemainingLabel();
					}
				}
				else
				{
					if (saleLeft != null) saleLeft.SetActive(false);
					if (saleRight != null) saleRight.SetActive(false);
				}
			}
		}
	}
	
	#region Expiration stuff
	
	private string GetTimeRemainingLabel()
	{
		string msg = null;
	
		TimeSpan span = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
		// A positive span gives the "SALE ENDS IN" text; zero or negative gives an empty string,
		// which blanks the label.
		if (span > TimeSpan.Zero)
		{
			msg = string.Format(Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(span) );
		}
		else
		{
			msg = string.Empty;
		}
		
		return msg;
	}
	
	public void Update()
	{
		// Runs every frame but rewrites the countdown only while saleRight is active and its label
		// exists.
		if (saleRight != null &&
			saleRight.activeSelf &&
			saleRightLabel != null)
		{
			saleRightLabel.text = GetTimeRemainingLabel();
		}		
	}
	
	#endregion
}
