/*
 * Lays out one player pack in the store by filling each slot with either a player card or a draft
 * pick card, depending on what the user already owns. It then sets the pack name and the hard
 * currency price. Every card, label and array element is optional and is skipped when null.
 */
using Zenmetor.Localization;
using UnityEngine;

public class PlayerPackItem : MonoBehaviour
{
		public UILabel NameLabel;
		public UILabel PriceHCLabel;
		public FreeAgentNewItem[] PlayerItems;
		public DraftPickNewItem[] DraftPickItems;

		public UILabel[] ReplaceDescriptionLabel;

		public void Set (PlayerPack playerPack)
		{
				Configuration configuration = AppManager.Instance.StorageManager.Configuration;
				UserData userData = AppManager.Instance.StorageManager.UserData;
				StoreManager storeManager = AppManager.Instance.StoreManager;

				// Only as many slots are filled as both the pack and PlayerItems hold. With 5
				// cards and 3 players, cards 3 and 4 keep whatever state they had before.
				int count = Mathf.Min (PlayerItems.Length, playerPack.Players.Length);

				for (int i = 0; i < count; i++) {

						if (userData.IsPlayerOwned (playerPack.Players [i].PlayerID, false)) { // if player is owned
								if (string.IsNullOrEmpty (playerPack.Players [i].ReplacementPlayerID) || userData.IsPlayerOwned (playerPack.Players [i].ReplacementPlayerID, false)) { // and no replacement defined or replacement player is owned

										if (PlayerItems [i] != null)
												PlayerItems [i].gameObject.SetActive (false);
										if (DraftPickItems [i] != null) {
												DraftPickItems [i].gameObject.SetActive (true);
												// The draft pick comes from the configuration,
												// looked up by the slot player's DraftPickID, not
												// from the pack itself.
												DraftPickItems [i].Set (configuration.GetDraftPick (playerPack.Players [i].DraftPickID));

												if (ReplaceDescriptionLabel [i] != null) {
														// The label names the original PlayerID player, even
														// when a replacement was also owned. If that player
														// is missing from PlayerDataList, the label is
														// hidden instead.
														PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID (playerPack.Players [i].PlayerID);
														if (pd != null) {
																ReplaceDescriptionLabel [i].enabled = true;
																ReplaceDescriptionLabel [i].text = string.Format (Strings.GetString ("You already have {0}. Replaced with Draft Pick."), pd.Lastname);
														} else {
																ReplaceDescriptionLabel [i].enabled = false;
														}
												}
										}

								} else { // and replacement is defined and player is not owned

										if (PlayerItems [i] != null) {
												PlayerItems [i].gameObject.SetActive (true);
												// The card gets the replacement's ID, so an owned
												// player is swapped out without falling back to a
												// draft pick.
												PlayerItems [i].Set (playerPack.Players [i].ReplacementPlayerID, null);
										}
										if (DraftPickItems [i] != null)
												DraftPickItems [i].gameObject.SetActive (false);
								}

						} else { // if player is not owned

								if (PlayerItems [i] != null) {
										PlayerItems [i].gameObject.SetActive (true);
										PlayerItems [i].Set (playerPack.Players [i].PlayerID, null);
								}
								if (DraftPickItems [i] != null)
										DraftPickItems [i].gameObject.SetActive (false);
						}
				}

				if (NameLabel != null) {
						NameLabel.text = Strings.GetString (playerPack.Name);
				}

				if (PriceHCLabel != null) {
						// The price is asked of the pack for the current user through
						// GetHardCurrencyPriceForUser.
						PriceHCLabel.text = playerPack.GetHardCurrencyPriceForUser ().ToString ();
				}
		}
}
