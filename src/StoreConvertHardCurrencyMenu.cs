/*
 * Lists the hard-to-soft currency conversion packs. Each time the menu is entered, it rebuilds a
 * one-column table from the configuration, one item per pack. An item's callback asks
 * StorageManager for the conversion, and the outcome is shown as a notification dialog.
 */
using UnityEngine;

public class StoreConvertHardCurrencyMenu : ShellMenu
{
		public GameObject ConvertHardCurrencyItemPrefab;
		public UIXTable table;

		public override void Init ()
		{				
		}

		public override void OnEnter ()
		{
				base.OnEnter ();

				Refresh ();
		}

		public override void OnExit ()
		{
		}

		public override void Refresh ()
		{
				table.Clear ();
                table.AddColumn();

                HardToSoftConversionPacks packs = AppManager.Instance.StorageManager.Configuration.HardToSoftConversionPacks;

                int itemscount = packs.Items.Length;

				// Sort indices run from 1 to the pack count, and any index for which
				// GetBySortIndex returns null is skipped. So 4 packs with indices 1, 2, 3 and 5
				// show only three items.
				for (int i = 1; i <= itemscount; i++) {
                        HardToSoftConversionPack pack = packs.GetBySortIndex(i);
						if (pack != null)
								AddConvertHardCurrencyItem (pack);
				}

				table.SetSelection (0, 0, true);
		}

		private void AddConvertHardCurrencyItem (HardToSoftConversionPack hcp)
		{
				GameObject go = Instantiate (ConvertHardCurrencyItemPrefab) as GameObject;
				if (go != null) {
						ConvertHardCurrencyItem convertItem = go.GetComponent<ConvertHardCurrencyItem> ();
						convertItem.Set (hcp, ConvertHardCurrencyCallback);

						// Items go into column 0, the only column added in Refresh.
						table.AddItem (go, 0, null);
				}
		}

		private void ConvertHardCurrencyCallback (HardToSoftConversionPack hcp)
		{
                AppManager.Instance.StorageManager.ConvertHardCurrency (hcp, ConvertCurrencyCallback);
		}

		private void ConvertCurrencyCallback (bool success)
		{
				if (success) {
						ShellManager.Instance.ShowNotificationDialog ("Success", null);
				} else {
						ShellManager.Instance.ShowNotificationDialog ("Could not convert", null);
				}
		}
}
