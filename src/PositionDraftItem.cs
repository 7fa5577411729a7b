/*
 * Shows one draft pick as a list row and routes clicks on it. Set reads how many of this pick the
 * user owns. Owning none puts the row in buy mode with price and currency; otherwise it shows the
 * owned count and "Owned". ClickAction and InfoAction first open the draft pick popup, or a
 * no-players popup when the store has no players for the pick, and then call the matching callback
 * stored by Set. Set must therefore run before either handler.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class PositionDraftItem : MonoBehaviour
{
		public UILabel name;
		public UILabel price;
		public UILabel priceUnits;

		public UILabel labelSlot;
		public UILabel labelDescription;

		private DraftPick _dp;
		private Action<DraftPick> _buyAction;
		private Action<DraftPick> _openAction;
		private Action<DraftPick> _infoAction;

		/// <summary>
		/// True only when the user owns none of _dp; this decides which branch ClickAction takes.
		/// </summary>
		private bool buyMode;

		public void Set (DraftPick dp, Action<DraftPick> buyAction, Action<DraftPick> openAction, Action<DraftPick> infoAction)
		{
				// For example, Ownes returning 2 puts "2" in the price label and "Owned" under it,
				// while 0 shows the pick's price and currency type.
				int cnt = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes (dp);

				if (cnt == 0) {
						buyMode = true;
				} else {
						buyMode = false;
				}       				

				_dp = dp;
				_buyAction = buyAction;
				_openAction = openAction;
				_infoAction = infoAction;

				if (name != null) {
						name.text = Strings.GetString (dp.Name);
				}
			
				if (buyMode) {

						if (price != null) {
								price.text = dp.GetPriceForUser ().ToString ();
						}
			
						if (priceUnits != null) {
								priceUnits.text = dp.PriceCurrencyType.ToString ();
						}

				} else {

						if (price != null) {
								price.text = cnt.ToString ();
						}

						if (priceUnits != null) {
								priceUnits.text = Strings.GetString ("Owned");
						}

				}

				if (labelSlot != null) {
						labelSlot.text = dp.Abbreviation.ToString ();
				}

				if (labelDescription != null) {
						labelDescription.text = dp.Description.ToString ();
				}
		}

		public void ClickAction ()
		{
				// Buy and open both show the popup with true as its second argument; they differ
				// only in which callback runs afterwards.
				if (buyMode) {
						OnDraftPickBuy (_dp);
						if (_buyAction != null)
								_buyAction (_dp);
				} else {
						OnDraftPickOpen (_dp);
						if (_openAction != null)
								_openAction (_dp);
				}
		}


		public void InfoAction ()
		{
				OnDraftPickInfo (_dp);
						
				if (_infoAction != null)
						_infoAction (_dp);
		}

		private void OnDraftPickInfo (DraftPick dp)
		{
				// Info passes false as the popup's second argument, unlike buy and open.
				if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick (dp)) {
						ShellManager.Instance.ShowDraftPickPopup (dp, false);
				} else {
						ShellManager.Instance.ShowNoPlayersAvailablePopup ();
				}
		}

		private void OnDraftPickBuy (DraftPick dp)
		{
				if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick (dp)) {
						ShellManager.Instance.ShowDraftPickPopup (dp, true);
				} else {
						ShellManager.Instance.ShowNoPlayersAvailablePopup ();
				}
		}

		private void OnDraftPickOpen (DraftPick dp)
		{
				if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick (dp)) {
						ShellManager.Instance.ShowDraftPickPopup (dp, true);
				} else {
						ShellManager.Instance.ShowNoPlayersAvailablePopup ();
				}
		}
}
