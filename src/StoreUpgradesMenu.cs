/*
 * Builds the upgrades store as one vertical table in a fixed order: optional specialty packs, an
 * optional fan-rewards row, then an Offense section and a Defense section of upgrades in
 * sort-index order. When the active item sale covers upgrades, each section is wrapped in a sale
 * top and bottom bracket. Init prepares the table and builds it once, and OnEnter broadcasts
 * UpdateItem to the rows so they can refresh without a rebuild. Each row added here has its events
 * forwarded to the table object.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class StoreUpgradesMenu : ShellMenu
{
	public UIVTable table;
	
	public GameObject UpgradeItemPrefab;
	public GameObject draftPicksHeaderPrefab;
	
	public GameObject sale1TopBracketPrefab;
	public GameObject sale1BottomBracketPrefab;
	
	public GameObject whalePackItemPrefab;
	
	public override void Init()
	{
		base.Init();

		table.Init();

		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// call update since we're interested in that method
		table.BroadcastMessage("UpdateItem", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		// clear
		table.Clear();
		// Every rebuild scrolls back to the top.
		table.SetScrollY(0);
		
		// specialty packs at the beginning
		if (AppManager.Instance.StorageManager.Configuration.SpecialtyPacksForceVisible)
		{
			AddHeader(Strings.GetString("SPECIALTY PACKS"));
			foreach (SpecialtyPack sp in AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.Items)
			{
				AddWhalePackItem(sp);
			}
		}
		
		// fan rewards event?
		UserData userData = AppManager.Instance.StorageManager.UserData;
		// The fan rewards row appears only when user data has a tiered spending event visible
		// right now.
		UserTieredSpendingEventData utsed = userData.UserTieredSpendingData.GetVisibleForRightNow();
		if (utsed != null)
		{
			AddFanRewardsItem(utsed);
		}
		
		// upgrades
		Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
		int upgradeCount = upgrades.Items.Length;
		
		// offensive upgrades
		AddHeader(Strings.GetString("OFFENSE"));

		// These flags hand the bracket from Offense to Defense: a sale sets sale1Bottom, closing
		// Offense sets sale1Top, and opening Defense sets sale1Bottom again.
		bool sale1Top			= false;
		bool sale1Bottom		= false;
		
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		
		// sale1
		UpgradesOwned owned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		// Example with an upgrade sale: OFFENSE header, top bracket, offense rows, bottom bracket,
		// DEFENSE header, top bracket, defense rows, bottom bracket. With no such sale, no
		// brackets are added.
		if (sale != null && sale.Upgrade)
		{
			AddSaleTopBracket(string.Format(Strings.GetString("UPGRADE SALE! UP TO {0}% OFF!"), sale.MaxPercentOff));
			sale1Top = false;
			sale1Bottom = true;
		}
		
		// regular offense stuff
		for (int upgradeIndex = 1; upgradeIndex <= upgradeCount; ++upgradeIndex)
		{
			// Sort indices 1 through the count are tried; upgrades whose MenuSection is neither
			// "Offense" nor "Defense" are never listed.
			Upgrade u = upgrades.GetBySortIndex(upgradeIndex);
			if (u != null && u.MenuSection == "Offense")
			{
				AddUpgradeItem(u.Category);
			}
		}
		
		// sale: bottom
		if (sale1Bottom)
		{
			// sale is non-null here, because sale1Bottom is only set when a sale exists.
			AddSaleBottomBracket(sale.SaleEndDate);
			sale1Bottom = false;
			sale1Top = true;
		}
		
		// defensive upgrades
		AddHeader(Strings.GetString("DEFENSE"));
		
		if (sale1Top)
		{
			AddSaleTopBracket(string.Format(Strings.GetString("UPGRADE SALE! UP TO {0}% OFF!"), sale.MaxPercentOff));
			sale1Top = false;
			sale1Bottom = true;
		}
		
		for (int upgradeIndex = 1; upgradeIndex <= upgradeCount; ++upgradeIndex)
		{
			// A second pass over the same sort indices keeps only Defense rows.
			Upgrade u = upgrades.GetBySortIndex(upgradeIndex);
			if (u != null && u.MenuSection == "Defense")
			{
				AddUpgradeItem(u.Category);
			}
		}
		
		// sale: bottom
		if (sale1Bottom)
		{
			AddSaleBottomBracket(sale.SaleEndDate);
			sale1Bottom = false;
		}
	}
	
	private void AddUpgradeItem(EUpgradeCategory category)
	{
		GameObject upgradeObject = (GameObject)Instantiate(UpgradeItemPrefab);
		// Rows are keyed by category, and the UpgradeItem is filled from the category alone.
		table.AddItem(upgradeObject, category);

		UpgradeItem upgradeItem = upgradeObject.GetComponent<UpgradeItem>();
		if (upgradeItem != null)
		{
			upgradeItem.Set( category );
		}
		
		ShellMenu.SetForwardEventsTarget(upgradeObject, table.gameObject);
	}
	
	private void AddHeader(string title)
	{
		GameObject headerObject = (GameObject)GameObject.Instantiate(draftPicksHeaderPrefab);
		if (headerObject != null)
		{
			table.AddItem(headerObject);
			
			DraftPicksHeader header = headerObject.GetComponent<DraftPicksHeader>();
			header.Set(title);
			
			ShellMenu.SetForwardEventsTarget(headerObject, table.gameObject);
		}
	}
	
	private void AddSaleTopBracket(string strText)
	{
		GameObject bracketObject = (GameObject)GameObject.Instantiate(sale1TopBracketPrefab);
		if (bracketObject != null)
		{
			table.AddItem(bracketObject);
			
			SaleTopItem bracket = bracketObject.GetComponent<SaleTopItem>();
			bracket.Set(strText);
			
			ShellMenu.SetForwardEventsTarget(bracketObject, table.gameObject);
		}
	}
	
	private void AddSaleBottomBracket(DateTime saleEndDateTime)
	{
		GameObject bracketObject = (GameObject)GameObject.Instantiate(sale1BottomBracketPrefab);
		if (bracketObject != null)
		{
			table.AddItem(bracketObject);
			
			SaleBottomItem bracket = bracketObject.GetComponent<SaleBottomItem>();
			bracket.Set(saleEndDateTime);
			
			ShellMenu.SetForwardEventsTarget(bracketObject, table.gameObject);
		}
	}
	
	private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
	{
		// The fan rewards row comes from the parent menu rather than a prefab field here; a null
		// result adds nothing.
		GameObject fanObject = parent.CreateFullFanRewardsItem();
		if (fanObject != null)
		{
			table.AddItem(fanObject);
			
			ShellMenu.SetForwardEventsTarget(fanObject, table.gameObject);
			
			TieredSpenderItem tsItem = fanObject.GetComponent<TieredSpenderItem>();
			if (tsItem != null)
			{
				tsItem.Init(utsed);
			}
		}
	}
	
	private void AddWhalePackItem(SpecialtyPack whalePack)
	{
		// Without a whale pack prefab, specialty packs are skipped without any message.
		if (whalePackItemPrefab != null)
		{
			GameObject whaleObject = (GameObject)Instantiate(whalePackItemPrefab);
			if (whaleObject != null)
			{
				WhalePackItem wpItem = whaleObject.GetComponent<WhalePackItem>();
				
				table.AddItem(whaleObject);
				
				// Each row keeps its own pack and calls OnWhalePackBuy with it when bought.
				wpItem.Set(whalePack, OnWhalePackBuy);
				
				ShellMenu.SetForwardEventsTarget(whaleObject, table.gameObject);
			}
		}
	}
	
	private void OnWhalePackBuy(SpecialtyPack specialtyDivisionPack)
	{
		if (specialtyDivisionPack != null)
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true);
			// Starts the store transaction with the pack's Apple product ID, then reports the
			// click; a null pack does nothing.
			ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
			
			GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
		}
	}
}
