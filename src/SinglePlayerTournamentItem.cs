/*
 * Fills one tournament list row from a BracketTournament: its name, a reward player, the join
 * button for the fee currency with its cost, and a difficulty icon and label. The difficulty comes
 * from the gap between the tournament's division rank and the user's. Set stores the tournament
 * and the callback, and JoinAction later hands that tournament to the callback. Most UI references
 * are checked for null before use, so an unassigned one is skipped.
 */
using UnityEngine;
using System;
using Zenmetor.Plugins.AStickyPaper;

public class SinglePlayerTournamentItem : MonoBehaviour
{
    #region Properties
    public UILabel TournamentLabel;
    public UILabel PlayerNameLabel;
    public FreeAgentNewItem RewardPlayer;

    public GameObject SuperHardIcon;
    public GameObject HardIcon;
    public GameObject MediumIcon;
    public GameObject EasyIcon;
    public GameObject SuperEasyIcon;
    public UILabel DifficultyLabel;

    public GameObject SoftCurrencyJoinButton;
    public UILabel SoftCurrencyJoinCostLabel;

    public GameObject HardCurrencyJoinButton;
    public UILabel HardCurrencyJoinCostLabel;

    /// <summary>
    /// Both kept by Set for JoinAction; a later Set call replaces them.
    /// </summary>
    private BracketTournament _tournament;
    private Action<BracketTournament> _action;
    #endregion

    #region Methods
    public void Set(BracketTournament tournament, Action<BracketTournament> action)
    {
        _action = action;
        _tournament = tournament;

        if (TournamentLabel != null)
        {
            TournamentLabel.text = tournament.Name;
        }

        string rewardPlayerID = tournament.GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster();

        if (RewardPlayer != null)
        {
            RewardPlayer.Set(rewardPlayerID, null);
        }

        // Enum.Parse is case-sensitive and throws if EntryFeeCurrencyType names no ECurrencyType
        // member; every currency other than HARD takes the soft branch.
        ECurrencyType currencyType = (ECurrencyType)Enum.Parse(typeof(ECurrencyType), tournament.EntryFeeCurrencyType);

        if (currencyType == ECurrencyType.HARD)
        {
            if (HardCurrencyJoinButton != null)
            {
                SoftCurrencyJoinButton.SetActive(false);
                HardCurrencyJoinButton.SetActive(true);

                if (HardCurrencyJoinCostLabel != null)
                {
                    HardCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
                }
            }
        }
        else
        {
            if (SoftCurrencyJoinButton != null)
            {
                SoftCurrencyJoinButton.SetActive(true);
                HardCurrencyJoinButton.SetActive(false);

                if (SoftCurrencyJoinCostLabel != null)
                {
                    SoftCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
                }
            }
        }

        // Positive when the tournament's division rank ID is above the user's; for example,
        // tournament 5 and user 3 give 2, while tournament 3 and user 5 give -2.
        int divisionRankDifference = tournament.DivisionRankID - AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;

        bool isSuperEasy = false;
        bool isEasy = false;
        bool isMedium = false;
        bool isHard = false;
        bool isSuperHard = false;

        // Exactly one flag becomes true: above 1 is super hard, 1 is hard, 0 is medium, -1 is
        // easy, and below -1 is super easy, so 2 is super hard and -2 is super easy.
        if (divisionRankDifference > 1)
        {
            //super hard
            isSuperHard = true;
        }
        else if (divisionRankDifference == 1)
        {
            //hard
            isHard = true;
        }
        else if (divisionRankDifference == 0)
        {
            //medium
            isMedium = true;
        }
        else if (divisionRankDifference == -1)
        {
            //easy
            isEasy = true;
        }
        else
        {
            //super easy
            isSuperEasy = true;
        }

        // Each assigned icon is switched on or off, so a repeated Set call clears the icon left by
        // an earlier tournament.
        if (SuperHardIcon != null)
        {
            SuperHardIcon.SetActive(isSuperHard);
        }

        if (HardIcon != null)
        {
            HardIcon.SetActive(isHard);
        }

        if (MediumIcon != null)
        {
            MediumIcon.SetActive(isMedium);
        }

        if (EasyIcon != null)
        {
            EasyIcon.SetActive(isEasy);
        }

        if (SuperEasyIcon != null)
        {
            SuperEasyIcon.SetActive(isSuperEasy);
        }

        if (DifficultyLabel != null)
        {
            if (isSuperHard)
            {
                // The super hard tier is shown with the ULTRA HARD string key.
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("ULTRA HARD");
            }
            else if (isHard)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("HARD");
            }
            else if (isMedium)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("MEDIUM");
            }
            else if (isEasy)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("EASY");
            }
            else if (isSuperEasy)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("SUPER EASY");
            }
        }
    }

    public void OnEnable()
    {
    }

    /// <summary>
    /// Does nothing before Set has run or when Set received a null action.
    /// </summary>
    public void JoinAction()
    {
        if (_action != null)
        {
            _action(_tournament);
        }
    }
    #endregion
	
}
