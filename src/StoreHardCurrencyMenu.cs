/*
 * Shows the hard currency packs as one column in their configured sort order, rebuilt on every
 * entry because Init does nothing. Choosing a pack adds its amount to the user's hard currency,
 * but only if ShellManager accepts the click.
 */
using UnityEngine;

public class StoreHardCurrencyMenu : ShellMenu
{
    public GameObject hardCurrencyItemPrefab;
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
		table.Clear();
		// The table is cleared first and then given one column, and every pack is added to column
		// 0.
		table.AddColumn();
		
        HardCurrencyPacks packs = AppManager.Instance.StorageManager.GetHardCurrencyPacks();

        int count = packs.Items.Length;

        // Sort indexes run 1..count inclusive; a null result is skipped.
        for (int i = 1; i <= count; i++)
        {
            CurrencyPack hcp = packs.GetBySortIndex(i);
            if (hcp != null)
            {
                AddHardCurrencyItem(hcp);
            }
        }

        // Selects the first cell of column 0 after the rows are added.
        table.SetSelection(0,0, true);
    }

    void AddHardCurrencyItem(CurrencyPack hcp)
    {
        GameObject go = (GameObject)Instantiate(hardCurrencyItemPrefab);
        if (go != null)
        {
            BuyHardCurrencyItem hardCurrencyItem = go.GetComponent<BuyHardCurrencyItem>();            
            hardCurrencyItem.Set(hcp, BuyHardCurrencyCallback);
            table.AddItem(go, 0);
        }
    }

    void BuyHardCurrencyCallback(CurrencyPack hcp)
    {
	    // If ShellManager does not accept the click on this menu's collider, nothing is applied.
	    if (!ShellManager.Instance.ProposeClick(gameObject.collider)) return;
	    
		AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, hcp.Amount, null, false);
    }
}
