using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Store row for one upgrade: its name, the level owned, and buy buttons for the next level in
/// hard currency and, when that level has a soft price, in soft currency. At the top level the
/// buttons are hidden.
/// </summary>
public class UpgradeItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public GameObject buyHardButton;
	public UILabel hardPriceLabel;
	public GameObject buySoftButton;
	public UILabel softPriceLabel;

	private EUpgradeCategory category;

	public void Set(EUpgradeCategory _category)
	{
		category = _category;
		UpdateItem();
	}

	/// <summary>
	/// Re-reads the owned level and prices; the upgrades menu broadcasts this when it is entered.
	/// </summary>
	public void UpdateItem()
	{
		Upgrade upgrade = AppManager.Instance.StorageManager.Configuration.Upgrades.GetByCategory(category);
		int level = AppManager.Instance.StorageManager.UserData.UpgradesOwned.GetUpgradeLevel(category);
		UpgradeCosts costs = AppManager.Instance.StorageManager.Configuration.UpgradeCosts;
		UpgradeCost next = level < costs.GetMaxLevel() ? costs.GetByLevel(level + 1) : null;

		if (nameLabel != null && upgrade != null)
		{
			nameLabel.text = Strings.GetString(upgrade.Name).ToUpper();
		}
		if (levelLabel != null)
		{
			levelLabel.text = string.Format(Strings.GetString("Level {0}"), level).ToUpper();
		}
		if (buyHardButton != null)
		{
			buyHardButton.SetActive(next != null);
		}
		if (hardPriceLabel != null)
		{
			hardPriceLabel.text = next != null ? next.GetHardCurrencyPriceForUser().ToString() : string.Empty;
		}
		if (buySoftButton != null)
		{
			buySoftButton.SetActive(next != null && next.SoftCurrencyPrice > 0);
		}
		if (softPriceLabel != null)
		{
			softPriceLabel.text = (next != null && next.SoftCurrencyPrice > 0) ? next.SoftCurrencyPrice.ToString() : string.Empty;
		}
	}

	public void BuyHardAction()
	{
		AppManager.Instance.StorageManager.PurchaseUpgrade(category, ECurrencyType.HARD, OnPurchaseFinished);
	}

	public void BuySoftAction()
	{
		AppManager.Instance.StorageManager.PurchaseUpgrade(category, ECurrencyType.SOFT, OnPurchaseFinished);
	}

	private void OnPurchaseFinished(bool success)
	{
		if (success)
		{
			ShellManager.Instance.ShowUpgradePurchasedDialog(category);
		}
		UpdateItem();
	}
}
