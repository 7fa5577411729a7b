/*
 * Lists soft currency packs as one column of instantiated prefab rows in sort-index order. When a
 * row's buy callback fires, the pack's amount is credited. Refresh runs on every OnEnter, so the
 * table is rebuilt from storage each time the menu opens.
 */
using UnityEngine;

public class StoreSoftCurrencyMenu : ShellMenu
{
	public GameObject softCurrencyItemPrefab;
	
	public UIXTable table;
	
	public override void Init()
	{
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		Refresh();
	}
	
	public override void OnExit()
	{
	}
	
	public override void Refresh()
	{
		// clear
		table.Clear();
		
		// add columns
		int column = table.AddColumn();
		
		// get all S.C. packs
		SoftCurrencyPacks softCurrencyPacks = AppManager.Instance.StorageManager.GetSoftCurrencyPacks();
		
		// display all of them
		int totalSoftCurrencyCount = softCurrencyPacks.Items.Length;
		// The loop asks only for sort indices 1 through the item count, and any index with a null
		// lookup is skipped.
		for (int softCurrencyIndex = 1; softCurrencyIndex <= totalSoftCurrencyCount; ++softCurrencyIndex)
		{
			CurrencyPack scp = softCurrencyPacks.GetBySortIndex(softCurrencyIndex);
			if (scp != null)
				AddSoftCurrencyItem(scp);
		}
		
		// initial selection
		table.SetSelection(0,0);
	}
	
	private void AddSoftCurrencyItem(CurrencyPack scp)
	{
		GameObject scpItemObject = (GameObject)GameObject.Instantiate(softCurrencyItemPrefab);
		
		if (scpItemObject != null)
		{
			BuySoftCurrencyItem buySCItemControl = scpItemObject.GetComponent<BuySoftCurrencyItem>();
			buySCItemControl.Set(scp, BuySoftCurrencyCallback);
			table.AddItem(scpItemObject);
		}
	}
	
	private void BuySoftCurrencyCallback(CurrencyPack scp)
	{
		// The credit is applied only when the shell accepts the click on this menu's collider;
		// otherwise nothing changes.
		if(!ShellManager.Instance.ProposeClick(gameObject.collider))
			return;
		
		AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, scp.Amount);
	}
}
