/*
 * Fills the daily login bonus dialog for a streak of a given length and runs a caller-supplied
 * callback when the player collects. Setup writes the localized texts, then walks five reward
 * slots in order with one shared day counter: three consecutive days starting at the current
 * streak day, then the next short-term goal after them, then the configured final day. A slot is
 * shown only when the streak configuration has a record for its day. Each connector arrow or
 * ellipsis is hidden first and turned back on only when the slot it leads to is filled.
 * OKChoiceAction relies on Setup having run, since Setup stores the callback it invokes.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogLoginStreak : UIDialog
{
    public UILabel HeaderLabel;
    public UILabel DescriptionLabel;
    public UILabel TitleLabel;
    public UILabel PlayLabel;
    public UILabel RewardTextLabel;
    public UILabel okButtonLabel;
    /// <summary>
    /// Callback stored by Setup and run by OKChoiceAction; it stays null until Setup is called.
    /// </summary>
    private Action okAction;

    public DailyBonusItem dailyBonusItem1;
    public DailyBonusItem dailyBonusItem2;
    public DailyBonusItem dailyBonusItem3;
    public DailyBonusItem dailyBonusItem4;
    public DailyBonusItem dailyBonusItem5;

    public GameObject arrowFromDay1ToDay2;
    public GameObject arrowFromDay2ToDay3;
    public GameObject dotdotdotAfterDay3;
    public GameObject arrowsFromShortTermGoalToLongTermGoal;

    /// <summary>
    /// iDaysInARow is both the number shown in the text and the streak day whose reward fills the
    /// first slot; strRewardText is inserted as-is into the reward line. Every widget is optional,
    /// and a null one is skipped rather than filled.
    /// </summary>
    public void Setup(int iDaysInARow, string strRewardText, Action _okChoiceAction)
    {
        if (HeaderLabel != null)
        {
            HeaderLabel.text = Zenmetor.Localization.Strings.GetString("Daily Bonus");
        }

        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Get a great bonus each consecutive day you play!");
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = Zenmetor.Localization.Strings.GetString("Today's Bonus");
        }

        if (PlayLabel != null)
        {
            // Only exactly 1 takes the singular text; 0 and anything above 1 use the plural form.
            if (iDaysInARow == 1)
            {
                PlayLabel.text = string.Format( Zenmetor.Localization.Strings.GetString("You've returned {0} day!"), iDaysInARow);
            }
            else
            {
                PlayLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("You've returned {0} days in a row!"), iDaysInARow);
            }
        }

        if (RewardTextLabel != null)
        {
            RewardTextLabel.text = string.Format( Zenmetor.Localization.Strings.GetString("You Won {0}"), strRewardText);
        }

        if (okButtonLabel != null)
        {
            okButtonLabel.text = Zenmetor.Localization.Strings.GetString("Collect!");
        }

        //check length of login streak, hide extra widgets accordingly
        int day = iDaysInARow;
        // finalDay bounds slots 2, 3 and 5; the first slot is not checked against it and depends
        // only on GetByDay returning a record.
        int finalDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.FinalDay();

        DailyBonusItem dailyBonusItem;
        LoginStreakDay loginStreakDay;
        RewardType rewardType;

        // The first slot is the only one passing true as the fourth argument to Set; slot 2 passes
        // true as the fifth, and slots 3 to 5 pass false for both.
        if (dailyBonusItem1 != null)
        {
            dailyBonusItem = dailyBonusItem1;
            loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(day);
            if (loginStreakDay != null)
            {
                rewardType = loginStreakDay.GetRewardTypeFromReward();
                dailyBonusItem.Set(day, loginStreakDay.Quantity, rewardType, true, false);
                dailyBonusItem1.gameObject.SetActive(true);
            }
            else
            {
                dailyBonusItem1.gameObject.SetActive(false);
            }
        }

        // The arrow is reset before slot 2 is evaluated, so it stays hidden whenever slot 2 ends
        // up hidden or unassigned.
        if (arrowFromDay1ToDay2 != null)
        {
            arrowFromDay1ToDay2.SetActive(false);
        }

        if (dailyBonusItem2 != null)
        {
            // The counter advances only when this slot is assigned, so with no second slot the
            // third shows the day right after the first. Example: streak 3 with final day 7 gives
            // days 3, 4 and 5 in slots 1 to 3.
            day += 1;
            // Days past the final day are hidden. Example: streak 6 with final day 7 shows day 7
            // here and hides slot 3, whose day would be 8.
            if (day <= finalDay)
            {
                dailyBonusItem = dailyBonusItem2;
                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(day);
                if (loginStreakDay != null)
                {
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(day, loginStreakDay.Quantity, rewardType, false, true);
                    dailyBonusItem2.gameObject.SetActive(true);

                    if (arrowFromDay1ToDay2 != null)
                    {
                        arrowFromDay1ToDay2.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem2.gameObject.SetActive(false);
                }

            }
            else
            {
                dailyBonusItem2.gameObject.SetActive(false);
            }
        }

        if (arrowFromDay2ToDay3 != null)
        {
            arrowFromDay2ToDay3.SetActive(false);
        }

        if (dailyBonusItem3 != null)
        {
            day += 1;
            if (day <= finalDay)
            {
                dailyBonusItem = dailyBonusItem3;
                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(day);
                if (loginStreakDay != null)
                {
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(day, loginStreakDay.Quantity, rewardType, false, false);
                    dailyBonusItem3.gameObject.SetActive(true);

                    if (arrowFromDay2ToDay3 != null)
                    {
                        arrowFromDay2ToDay3.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem3.gameObject.SetActive(false);
                }
            }
            else
            {
                dailyBonusItem3.gameObject.SetActive(false);
            }
        }

        if (dotdotdotAfterDay3 != null)
        {
            dotdotdotAfterDay3.SetActive(false);
        }

        //set item 4
        if (dailyBonusItem4 != null)
        {
            dailyBonusItem = dailyBonusItem4;

            // Looks up the goal after the last consecutive day reached. On success the counter
            // jumps to that goal's day; on null it keeps the third slot's day, which slot 5 then
            // compares against.
            loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetNextPossibleShortTermGoalAfterDay(day);
            if (loginStreakDay != null)
            {
                day = loginStreakDay.Day;
                rewardType = loginStreakDay.GetRewardTypeFromReward();
                dailyBonusItem.Set(day, loginStreakDay.Quantity, rewardType, false, false);
                dailyBonusItem4.gameObject.SetActive(true);

                if (dotdotdotAfterDay3 != null)
                {
                    dotdotdotAfterDay3.SetActive(true);
                }
            }
            else
            {
                dailyBonusItem4.gameObject.SetActive(false);
            }
        }

        //hide the elements of item 5 that shows the arrow from the day4 item (if there is one) to the high value day5 award
        if (arrowsFromShortTermGoalToLongTermGoal != null)
        {
            arrowsFromShortTermGoalToLongTermGoal.SetActive(false);
        }
       
       
        if (dailyBonusItem5 != null)
        {
            // The strict comparison hides slot 5 once the counter has already reached the final
            // day, so the final reward is not shown twice. Example: with final day 7, a slot 4
            // goal on day 7 hides slot 5, while a goal on day 6 lets slot 5 show day 7 along with
            // its arrow.
            if (day < finalDay)
            {
                //set item 5
                dailyBonusItem = dailyBonusItem5;

                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(finalDay);
                if (loginStreakDay != null)
                {
                    day = loginStreakDay.Day;
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(day, loginStreakDay.Quantity, rewardType, false, false);
                    dailyBonusItem5.gameObject.SetActive(true);

                    //show the arrow highlighting the transition from short term goal (day4) to long term goal (final day)
                    if (arrowsFromShortTermGoalToLongTermGoal != null)
                    {
                        arrowsFromShortTermGoalToLongTermGoal.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem5.gameObject.SetActive(false);
                }
            }
            else
            {
                dailyBonusItem5.gameObject.SetActive(false);
            }
        }

        // The callback is stored only after all widgets have been set.
        this.okAction = _okChoiceAction; 
    }

     public void OKChoiceAction()
    {
        // The sound plays first, then the callback runs, and only after that is Dismiss called.
        // Any work the callback does therefore happens before the dialog is dismissed.
        AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();

        if (this.okAction != null)
        {
           
           this.okAction();
        }

        // Dismiss is skipped when controller tests false.
        if (controller)
        {
            controller.Dismiss();
        }

    }

}
