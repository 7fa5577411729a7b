/*
 * Fills one row of a rank-progression list with a division's rank badge, a current/other
 * highlight, and up to three reward slots. Set takes the division, whether it is the current one,
 * and three reward types with quantities, then toggles Inspector-assigned child objects with
 * SetActive and writes label text. Almost every reference is null-checked, so a prefab can leave
 * out pieces and the rest still updates. The three reward slots run identical steps on their own
 * field sets and never read each other, so a change to one slot's logic has to be repeated in the
 * other two. No state is kept between calls: each call rewrites every assigned piece, so the same
 * row can be refilled for another division.
 */
using UnityEngine;

public class ProgressionRankItem : MonoBehaviour
{

    /// <summary>
    /// Receives the division's localized name in upper case; left untouched when unassigned.
    /// </summary>
    public UILabel NameLabel;
	/// <summary>
	/// Seven rank badges of which Set activates at most one, chosen by ProgressionDivision.RankID:
	/// values 0 through 5 map one-to-one onto Rookie through Hall of Fame, and any value of 6 or
	/// more falls to Legends.
	/// </summary>
	public GameObject	RookieIcon;
	public GameObject	SemiProIcon;
	public GameObject	ProIcon;
	public GameObject	AllStarIcon;
	public GameObject	MVPIcon;
	public GameObject	HallOfFameIcon;
    public GameObject LegendsIcon;

	/// <summary>
	/// First reward slot's icons. Set activates the single icon whose type equals reward1, plus the
	/// consumables background for bonus game, energy bar and ice wrap. The caption text for a type
	/// is only produced when that type's icon field is assigned.
	/// </summary>
	public GameObject	Reward1IconConsumablesBG;
	public GameObject	Reward1IconBonusGame;
	public GameObject	Reward1IconEnergyBar;
	public GameObject	Reward1IconIceWrap;
	public GameObject	Reward1IconFranchisePlayerCoin;
	public GameObject	Reward1IconCash;
	public GameObject	Reward1IconGold;
	public GameObject	Reward1IconNumberOneDraftPick;
	public GameObject	Reward1IconFirstRoundDraftPick;
	public GameObject	Reward1IconSecondRoundDraftPick;
	public GameObject	Reward1IconLateRoundDraftPick;
    /// <summary>
    /// Shared heading above all three reward slots, rewritten with the same localized string on
    /// every call.
    /// </summary>
    public UILabel      RewardsLabel;
    /// <summary>
    /// Count badge showing text such as 3x; hidden for cash and gold, whose amount goes into the
    /// caption instead.
    /// </summary>
    public GameObject   Reward1QuantityCircle;
    public UILabel      Reward1QuantityLabel;
    public UILabel      Reward1Label;

    /// <summary>
    /// Second reward slot, wired and driven the same way as the first but from reward2 and
    /// iQuantity2.
    /// </summary>
    public GameObject Reward2IconConsumablesBG;
    public GameObject Reward2IconBonusGame;
	public GameObject	Reward2IconEnergyBar;
	public GameObject	Reward2IconIceWrap;
	public GameObject	Reward2IconFranchisePlayerCoin;
	public GameObject	Reward2IconCash;
	public GameObject	Reward2IconGold;
	public GameObject	Reward2IconNumberOneDraftPick;
	public GameObject	Reward2IconFirstRoundDraftPick;
	public GameObject	Reward2IconSecondRoundDraftPick;
	public GameObject	Reward2IconLateRoundDraftPick;
    public GameObject Reward2QuantityCircle;
    public UILabel Reward2QuantityLabel;
    public UILabel Reward2Label;

    /// <summary>
    /// Third reward slot, driven from reward3 and iQuantity3 with the same rules as the first two.
    /// </summary>
    public GameObject Reward3IconConsumablesBG;
    public GameObject Reward3IconBonusGame;
	public GameObject	Reward3IconEnergyBar;
	public GameObject	Reward3IconIceWrap;
	public GameObject	Reward3IconFranchisePlayerCoin;
	public GameObject	Reward3IconCash;
	public GameObject	Reward3IconGold;
	public GameObject	Reward3IconNumberOneDraftPick;
	public GameObject	Reward3IconFirstRoundDraftPick;
	public GameObject	Reward3IconSecondRoundDraftPick;
	public GameObject	Reward3IconLateRoundDraftPick;
    public GameObject Reward3QuantityCircle;
    public UILabel Reward3QuantityLabel;
    public UILabel Reward3Label;

    /// <summary>
    /// Row highlights; blue marks the current division and grey every other one.
    /// </summary>
    public GameObject BlueHighlight;
    public GameObject GreyHighlight;

	/// <summary>
	/// Rebuilds the whole row for one division. pd is read as soon as the name label or any rank
	/// icon is assigned, so it must be non-null for a normally wired row. Quantities are only
	/// displayed, never checked: zero or negative counts appear as given, e.g. 0x in a badge or -5
	/// Cash in a caption.
	/// </summary>
	public void Set(ProgressionDivision pd, bool bCurrent, RewardType reward1, RewardType reward2, RewardType reward3, int iQuantity1, int iQuantity2, int iQuantity3)
	{
		if(NameLabel != null)
		{
			// Translated before upper-casing, so the upper-case form follows the localized text
			// rather than the lookup key.
			NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
		}

		if(RookieIcon != null)
		{
			// Every rank icon is set to active or inactive on each call, not only switched on, so
			// a reused row never keeps the previous division's badge beside the new one.
			RookieIcon.SetActive(pd.RankID == 0);
		}

		if(SemiProIcon != null)
		{
			SemiProIcon.SetActive(pd.RankID == 1);
		}

		if(ProIcon != null)
		{
			ProIcon.SetActive(pd.RankID == 2);
		}

		if(AllStarIcon != null)
		{
			AllStarIcon.SetActive(pd.RankID == 3);
		}

		if(MVPIcon != null)
		{
			MVPIcon.SetActive(pd.RankID == 4);
		}

		if(HallOfFameIcon != null)
		{
			HallOfFameIcon.SetActive(pd.RankID == 5);
		}

        if (LegendsIcon != null)
        {
            // Using >= instead of == makes Legends the catch-all above 5: RankID 8 shows only this
            // icon. A negative RankID matches none of the comparisons and shows no badge at all.
            LegendsIcon.SetActive(pd.RankID >= 6);
        }

        // The null check covers only BlueHighlight; GreyHighlight is dereferenced unguarded here
        // and in the !bCurrent block, so it must be assigned in the Inspector. Net result:
        // current row shows blue only, any other row shows grey only.
        if (BlueHighlight != null)
        {
            BlueHighlight.SetActive(bCurrent);
            GreyHighlight.SetActive(false);
        }

        // Second pass for the non-current case. When BlueHighlight is unassigned, this is the only
        // place grey is switched on; for a current row without a blue highlight, grey is not
        // touched and keeps whatever state it had.
        if (!bCurrent)
        {
            if (BlueHighlight != null)
            {
                BlueHighlight.SetActive(false);
            }
            GreyHighlight.SetActive(true);
        }

        if (RewardsLabel != null)
        {
            // Reapplied on every call, like the rest of the row, so the heading stays in the
            // current language when a row is refilled.
            RewardsLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Rewards:");
        }

        #region Reward1
        // Caption starts empty and is overwritten by the icon block that matches reward1. It stays
        // empty if reward1 matches none of the listed types or if the matching icon field is
        // unassigned.
        string sReward1Text = string.Empty;
        if (Reward1IconConsumablesBG != null)
        {
            // Consumables share one backdrop behind their own icon; for currencies, draft picks
            // and the franchise coin it is switched off.
            Reward1IconConsumablesBG.SetActive(reward1 == RewardType.BonusGame || reward1 == RewardType.EnergyBar || reward1 == RewardType.IceWrap);
        }

        if (Reward1IconBonusGame != null)
        {
            Reward1IconBonusGame.SetActive(reward1 == RewardType.BonusGame);
            if (reward1 == RewardType.BonusGame)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Bonus Game");
            }
        }

        if (Reward1IconEnergyBar != null)
        {
            Reward1IconEnergyBar.SetActive(reward1 == RewardType.EnergyBar);
            if (reward1 == RewardType.EnergyBar)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Energy Bar");
            }
        }

        if (Reward1IconIceWrap != null)
        {
            Reward1IconIceWrap.SetActive(reward1 == RewardType.IceWrap);
            if (reward1 == RewardType.IceWrap)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Ice Wrap");
            }
        }

        if (Reward1IconFranchisePlayerCoin != null)
        {
            Reward1IconFranchisePlayerCoin.SetActive(reward1 == RewardType.FranchisePlayerCoin);
            if (reward1 == RewardType.FranchisePlayerCoin)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Franchise Player Coin");
            }
        }

        if (Reward1IconCash != null)
        {
            Reward1IconCash.SetActive(reward1 == RewardType.SoftCurrency);
            if (reward1 == RewardType.SoftCurrency)
            {
                // Currency captions include the amount: with iQuantity1 = 500 the localized format
                // gives 500 Cash, as long as the translation keeps the {0} placeholder. For the
                // same reason the count badge is hidden for this type further down.
                sReward1Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Cash"), iQuantity1);
            }
        }

        if (Reward1IconGold != null)
        {
            Reward1IconGold.SetActive(reward1 == RewardType.HardCurrency);
            if (reward1 == RewardType.HardCurrency)
            {
                // Gold follows the cash rule with the same quantity argument, e.g. iQuantity1 = 25
                // gives 25 Gold.
                sReward1Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Gold"), iQuantity1);
            }
        }

        if (Reward1IconNumberOneDraftPick != null)
        {
            Reward1IconNumberOneDraftPick.SetActive(reward1 == RewardType.Number1DraftPick);
            if (reward1 == RewardType.Number1DraftPick)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Number One Draft Pick");
            }
        }

        if (Reward1IconFirstRoundDraftPick != null)
        {
            Reward1IconFirstRoundDraftPick.SetActive(reward1 == RewardType.FirstRoundDraftPick);
            if (reward1 == RewardType.FirstRoundDraftPick)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("First Round Draft Pick");
            }
        }

        if (Reward1IconSecondRoundDraftPick != null)
        {
            Reward1IconSecondRoundDraftPick.SetActive(reward1 == RewardType.SecondRoundDraftPick);
            if (reward1 == RewardType.SecondRoundDraftPick)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Second Round Draft Pick");
            }
        }

        if (Reward1IconLateRoundDraftPick != null)
        {
            Reward1IconLateRoundDraftPick.SetActive(reward1 == RewardType.LateRoundDraftPick);
            if (reward1 == RewardType.LateRoundDraftPick)
            {
                sReward1Text = Zenmetor.Localization.Strings.GetString("Late Round Draft Pick");
            }
        }

        if (Reward1QuantityCircle != null)
        {
            // Cash and gold hide the badge and blank its label. Every other type shows it,
            // including types with no icon in this slot, e.g. a bonus game with iQuantity1 = 2
            // displays 2x.
            if (reward1 == RewardType.SoftCurrency || reward1 == RewardType.HardCurrency)
            {
                Reward1QuantityCircle.SetActive(false);
                if (Reward1QuantityLabel != null)
                {
                    Reward1QuantityLabel.text = string.Empty;
                }
            }
            else
            {
                Reward1QuantityCircle.SetActive(true);
                if (Reward1QuantityLabel != null)
                {
                    Reward1QuantityLabel.text = iQuantity1.ToString() + "x";
                }
            }
        }
        else if (Reward1QuantityLabel != null)
        {
            // Without a badge object the count label is still cleared, so text from an earlier
            // call does not linger.
            Reward1QuantityLabel.text = string.Empty;
        }

        if (Reward1Label != null)
        {
            // Written even when empty, which clears a caption left from a previous reward on a
            // reused row.
            Reward1Label.text = sReward1Text;
        }

        #endregion

        #region Reward2
        // Same sequence as the first slot; the caption and badge rules described there apply
        // unchanged to reward2.
        string sReward2Text = string.Empty;
        if (Reward2IconConsumablesBG != null)
        {
            // Backdrop for the three consumable types only, decided independently of what slot one
            // shows.
            Reward2IconConsumablesBG.SetActive(reward2 == RewardType.BonusGame || reward2 == RewardType.EnergyBar || reward2 == RewardType.IceWrap);
        }
        if (Reward2IconBonusGame != null)
        {
            Reward2IconBonusGame.SetActive(reward2 == RewardType.BonusGame);
            if (reward2 == RewardType.BonusGame)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Bonus Game");
            }
        }

        if (Reward2IconEnergyBar != null)
        {
            Reward2IconEnergyBar.SetActive(reward2 == RewardType.EnergyBar);
            if (reward2 == RewardType.EnergyBar)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Energy Bar");
            }
        }

        if (Reward2IconIceWrap != null)
        {
            Reward2IconIceWrap.SetActive(reward2 == RewardType.IceWrap);
            if (reward2 == RewardType.IceWrap)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Ice Wrap");
            }
        }

        if (Reward2IconFranchisePlayerCoin != null)
        {
            Reward2IconFranchisePlayerCoin.SetActive(reward2 == RewardType.FranchisePlayerCoin);
            if (reward2 == RewardType.FranchisePlayerCoin)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Franchise Player Coin");
            }
        }

        if (Reward2IconCash != null)
        {
            Reward2IconCash.SetActive(reward2 == RewardType.SoftCurrency);
            if (reward2 == RewardType.SoftCurrency)
            {
                // The amount comes from iQuantity2, e.g. iQuantity2 = 50 gives 50 Cash.
                sReward2Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Cash"), iQuantity2);
            }
        }

        if (Reward2IconGold != null)
        {
            Reward2IconGold.SetActive(reward2 == RewardType.HardCurrency);
            if (reward2 == RewardType.HardCurrency)
            {
                sReward2Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Gold"), iQuantity2);
            }
        }

        if (Reward2IconNumberOneDraftPick != null)
        {
            Reward2IconNumberOneDraftPick.SetActive(reward2 == RewardType.Number1DraftPick);
            if (reward2 == RewardType.Number1DraftPick)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Number One Draft Pick");
            }
        }

        if (Reward2IconFirstRoundDraftPick != null)
        {
            Reward2IconFirstRoundDraftPick.SetActive(reward2 == RewardType.FirstRoundDraftPick);
            if (reward2 == RewardType.FirstRoundDraftPick)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("First Round Draft Pick");
            }
        }

        if (Reward2IconSecondRoundDraftPick != null)
        {
            Reward2IconSecondRoundDraftPick.SetActive(reward2 == RewardType.SecondRoundDraftPick);
            if (reward2 == RewardType.SecondRoundDraftPick)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Second Round Draft Pick");
            }
        }

        if (Reward2IconLateRoundDraftPick != null)
        {
            Reward2IconLateRoundDraftPick.SetActive(reward2 == RewardType.LateRoundDraftPick);
            if (reward2 == RewardType.LateRoundDraftPick)
            {
                sReward2Text = Zenmetor.Localization.Strings.GetString("Late Round Draft Pick");
            }
        }

        if (Reward2QuantityCircle != null)
        {
            // Same badge rule as slot one: hidden with an empty label for the two currencies,
            // shown with the count otherwise.
            if (reward2 == RewardType.SoftCurrency || reward2 == RewardType.HardCurrency)
            {
                Reward2QuantityCircle.SetActive(false);
                if (Reward2QuantityLabel != null)
                {
                    Reward2QuantityLabel.text = string.Empty;
                }
            }
            else
            {
                Reward2QuantityCircle.SetActive(true);
                if (Reward2QuantityLabel != null)
                {
                    Reward2QuantityLabel.text = iQuantity2.ToString() + "x";
                }
            }
        }
        else if (Reward2QuantityLabel != null)
        {
            // Cleared for the same reason as in slot one when no badge object is wired.
            Reward2QuantityLabel.text = string.Empty;
        }

        if (Reward2Label != null)
        {
            // Always assigned, so an unmatched reward2 leaves this label blank.
            Reward2Label.text = sReward2Text;
        }
        #endregion

        #region Reward3
        // Third slot repeats the steps with reward3 and iQuantity3. The slots are independent, so
        // the same reward type may appear in more than one of them.
        string sReward3Text = string.Empty;
        if (Reward3IconConsumablesBG != null)
        {
            // Consumables backdrop for the third slot, using the same three types as the others.
            Reward3IconConsumablesBG.SetActive(reward3 == RewardType.BonusGame || reward3 == RewardType.EnergyBar || reward3 == RewardType.IceWrap);
        }

        if (Reward3IconBonusGame != null)
        {
            Reward3IconBonusGame.SetActive(reward3 == RewardType.BonusGame);
            if (reward3 == RewardType.BonusGame)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Bonus Game");
            }
        }

        if (Reward3IconEnergyBar != null)
        {
            Reward3IconEnergyBar.SetActive(reward3 == RewardType.EnergyBar);
            if (reward3 == RewardType.EnergyBar)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Energy Bar");
            }
        }

        if (Reward3IconIceWrap != null)
        {
            Reward3IconIceWrap.SetActive(reward3 == RewardType.IceWrap);
            if (reward3 == RewardType.IceWrap)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Ice Wrap");
            }
        }

        if (Reward3IconFranchisePlayerCoin != null)
        {
            Reward3IconFranchisePlayerCoin.SetActive(reward3 == RewardType.FranchisePlayerCoin);
            if (reward3 == RewardType.FranchisePlayerCoin)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Franchise Player Coin");
            }
        }

        if (Reward3IconCash != null)
        {
            Reward3IconCash.SetActive(reward3 == RewardType.SoftCurrency);
            if (reward3 == RewardType.SoftCurrency)
            {
                sReward3Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Cash"), iQuantity3);
            }
        }

        if (Reward3IconGold != null)
        {
            Reward3IconGold.SetActive(reward3 == RewardType.HardCurrency);
            if (reward3 == RewardType.HardCurrency)
            {
                // Gold amount comes from iQuantity3 only, e.g. reward3 = HardCurrency with
                // iQuantity3 = 10 gives 10 Gold.
                sReward3Text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Gold"), iQuantity3);
            }
        }

        if (Reward3IconNumberOneDraftPick != null)
        {
            Reward3IconNumberOneDraftPick.SetActive(reward3 == RewardType.Number1DraftPick);
            if (reward3 == RewardType.Number1DraftPick)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Number One Draft Pick");
            }
        }

        if (Reward3IconFirstRoundDraftPick != null)
        {
            Reward3IconFirstRoundDraftPick.SetActive(reward3 == RewardType.FirstRoundDraftPick);
            if (reward3 == RewardType.FirstRoundDraftPick)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("First Round Draft Pick");
            }
        }

        if (Reward3IconSecondRoundDraftPick != null)
        {
            Reward3IconSecondRoundDraftPick.SetActive(reward3 == RewardType.SecondRoundDraftPick);
            if (reward3 == RewardType.SecondRoundDraftPick)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Second Round Draft Pick");
            }
        }

        if (Reward3IconLateRoundDraftPick != null)
        {
            Reward3IconLateRoundDraftPick.SetActive(reward3 == RewardType.LateRoundDraftPick);
            if (reward3 == RewardType.LateRoundDraftPick)
            {
                sReward3Text = Zenmetor.Localization.Strings.GetString("Late Round Draft Pick");
            }
        }

        if (Reward3QuantityCircle != null)
        {
            // Currency rewards hide the third badge; every other type shows the count with an x
            // suffix.
            if (reward3 == RewardType.SoftCurrency || reward3 == RewardType.HardCurrency)
            {
                Reward3QuantityCircle.SetActive(false);
                if (Reward3QuantityLabel != null)
                {
                    Reward3QuantityLabel.text = string.Empty;
                }
            }
            else
            {
                Reward3QuantityCircle.SetActive(true);
                if (Reward3QuantityLabel != null)
                {
                    Reward3QuantityLabel.text = iQuantity3.ToString() + "x";
                }
            }
        }
        else if (Reward3QuantityLabel != null)
        {
            // Clears stale count text when the third slot has no badge object.
            Reward3QuantityLabel.text = string.Empty;
        }

        if (Reward3Label != null)
        {
            // Final write of the third caption, empty when no assigned icon matched reward3.
            Reward3Label.text = sReward3Text;
        }
        #endregion
	}
}
