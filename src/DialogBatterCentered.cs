/*
 * Fills a centered batter card from a PlayerData and two stat dictionaries, then waits for the OK
 * button. Setup writes the name, handedness, order and position labels. It then asks
 * BaseballStatFormat which display style to use and rewrites the three heading/value label pairs
 * to match, before toggling the franchise icon and the matchup panel. OKAction runs the callback
 * stored by Setup and dismisses the dialog. OnEnable starts the portrait download for the batter
 * last passed to Setup, and the pictureLoaded flag limits that download to once per batter.
 */
using System;
using UnityEngine;

public class DialogBatterCentered : UIDialog {
    public UILabel FirstName;
    public UILabel LastName;
    public UILabel Nickname;
    public UILabel Handedness;
    public UILabel Order;
    public UILabel Position;

    public UILabel Hitting;
    public UILabel Power;
    public UILabel Speed;

    public UILabel HittingLabel;
    public UILabel PowerLabel;
    public UILabel SpeedLabel;

    public UILabel MatchupLabel;
    public GameObject MatchupInfo;
    public GameObject MatchupBGGood;
    public GameObject MatchupBGBad;

	public UISlider HittingProgressBar;
	public UISlider PowerProgressBar;
	public UISlider SpeedProgressBar;

    public GameObject FranchisePlayerIcon;

    /// <summary>
    /// Callback handed over by Setup; OKAction invokes it before dismissing, and a null value is
    /// skipped.
    /// </summary>
    private System.Action _okAction;
    public UITexture PictureTexture;
    /// <summary>
    /// The portrait is requested once per batter given to Setup; later enables reuse the texture
    /// already set.
    /// </summary>
    private bool pictureLoaded = false;
    /// <summary>
    /// Batter from the most recent Setup call. Setup compares against it by reference to decide
    /// whether the portrait must be fetched again, and OnEnable hands it to the image loader.
    /// </summary>
    private PlayerData _playerData;

    /// <summary>
    /// Every label and object reference is optional and is skipped when unassigned. However,
    /// playerDataPitcher is read whenever MatchupInfo is assigned, even if bNeedMatchupMessage is
    /// false. The layout follows the style returned by BaseballStatFormat, so calling Setup again
    /// with new stats can switch the dialog to a different layout.
    /// </summary>
    public void Setup(PlayerData player, int iBattingOrderSlot, ERosterPositionType rosterPosition, DictionaryOfStats playerStatDataThisGame, DictionaryOfStats playerStatDataAllTime, bool bOpposingPitcherIsLefty, bool bNeedMatchupMessage, PlayerData playerDataPitcher, bool bFranchisePlayer, System.Action okAction) {
        // This is a reference comparison, so passing the same PlayerData object again keeps the
        // current portrait. Clearing the flag does not start a load by itself; the new portrait is
        // requested only the next time the object is enabled.
        if (_playerData != player) {
            pictureLoaded = false;
        }
        _playerData = player;
        
        _okAction = okAction;

        if (this.FirstName != null) {
            // This label shows the full name: first name, a space, then last name.
            this.FirstName.text = player.Firstname + " " + player.Lastname;
        }

        if (this.LastName != null) {
            this.LastName.text = player.Lastname;
        }

        if (this.Nickname != null) {
            // A nickname such as Ace is shown wrapped in double quotes, giving "Ace"; an empty
            // nickname blanks the label.
            if (player.Nickname != string.Empty) {
                this.Nickname.text = "\"" + player.Nickname + "\"";
            }
            else {
                this.Nickname.text = string.Empty;
            }
        }

        if (this.Handedness != null) {
            // Shows only the first character of the handedness value's name as returned by
            // ToString.
            this.Handedness.text = player.Handedness.ToString().Substring(0, 1);
        }

        if (this.Order != null) {
            // A batting order slot of 3 displays as "3.".
            this.Order.text = iBattingOrderSlot.ToString() + ".";
        }

        if (this.Position != null) {
            // Position values whose integer is 8 or lower get an abbreviation from RosterData; any
            // higher value shows a single space instead.
            if ((int)rosterPosition <= 8) {
                this.Position.text = RosterData.GetRosterPositionAbbreviation(rosterPosition);
            }
            else {
                this.Position.text = " ";
            }
        }

        // The style decides what the three label pairs mean. The lefty flag and both stat sets
        // feed that choice, and the chosen branch then formats the same stat sets.
        BaseballStatFormat.EBatterDialogStyle dialogStyle = BaseballStatFormat.WhichStyleShouldBatterDialogUse(
            player.ID, playerStatDataThisGame, playerStatDataAllTime, bOpposingPitcherIsLefty);

        // Each branch writes the text of all six heading and value labels, so no text from an
        // earlier Setup call survives. Branches that change a label's scale or position never
        // restore it, and the ratings branch sets none. Those transforms therefore stay as the
        // last styled branch left them.
        switch (dialogStyle) {
            case BaseballStatFormat.EBatterDialogStyle.PlayerRatings:
            // Any style value not listed below falls through to the plain ratings view, with
            // localized HITTING, POWER and SPEED headings over the raw rating numbers.
            default:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = Zenmetor.Localization.Strings.GetString("HITTING");
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("POWER");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = Zenmetor.Localization.Strings.GetString("SPEED");
                }

                if (this.Hitting != null) {
                    this.Hitting.text = player.HittingRating.ToString();
                }

                if (this.Power != null) {
                    this.Power.text = player.PowerRating.ToString();
                }

                if (this.Speed != null) {
                    this.Speed.text = player.SpeedRating.ToString();
                }

                break;

            case BaseballStatFormat.EBatterDialogStyle.BattingAverageHRsAndRBIs:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.BattingAverage);
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.HomeRuns);
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.RBIs);
                }

                if (this.Hitting != null) {
					// In this style Hitting is both scaled and moved, while Power and Speed are
					// only scaled.
					this.Hitting.transform.localScale = new Vector3(68f, 68f, 0f);
                    this.Hitting.transform.localPosition = new Vector3(174f, 51f, 0f);

                    // The value combines the player's all-time stats with this game's stats
                    // through the formatter, keyed by player ID.
                    this.Hitting.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.BattingAverage, playerStatDataAllTime, playerStatDataThisGame);
                }

                if (this.Power != null) {
					this.Power.transform.localScale = new Vector3(68f, 68f, 0f);
                    this.Power.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.HomeRuns, playerStatDataAllTime, playerStatDataThisGame);
                }

                if (this.Speed != null) {
					this.Speed.transform.localScale = new Vector3(68f, 68f, 0f);
                    this.Speed.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.RBIs, playerStatDataAllTime, playerStatDataThisGame);
                }
                break;

            // Same three slots as the previous style, with on-base and slugging percentages in
            // place of home runs and RBIs, and a smaller scale of 50.
            case BaseballStatFormat.EBatterDialogStyle.BattingAverageOBPAndSlg:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.BattingAverage);
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.OnBasePercentage);
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.SluggingPercentage);
                }

                if (this.Hitting != null) {
                    this.Hitting.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Hitting.transform.localPosition = new Vector3(174f, 51f, 0f);

                    this.Hitting.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.BattingAverage, playerStatDataAllTime, playerStatDataThisGame);
                }

                if (this.Power != null) {
                    this.Power.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Power.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.OnBasePercentage, playerStatDataAllTime, playerStatDataThisGame);
                }

                if (this.Speed != null) {
                    this.Speed.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Speed.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID,
                        EStats.SluggingPercentage, playerStatDataAllTime, playerStatDataThisGame);
                }
                break;

            // The split views use only the middle pair. The side headings and values are blanked,
            // and the Power label carries the batting average versus LHP, read from all-time stats
            // only.
            case BaseballStatFormat.EBatterDialogStyle.BattingVsLHP:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("BATTING VS LHP");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
					this.Power.transform.localScale = new Vector3(68f, 68f, 0f);
                    this.Power.text = BaseballStatFormat.GetFormattedPlayerStat(player.ID, EStats.BattingAverageVsLHP, playerStatDataAllTime);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;

            // Mirror of the LHP view, reading the average versus RHP instead.
            case BaseballStatFormat.EBatterDialogStyle.BattingVsRHP:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("BATTING VS RHP");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
					this.Power.transform.localScale = new Vector3(68f, 68f, 0f);
                    this.Power.text = BaseballStatFormat.GetFormattedPlayerStat(player.ID, EStats.BattingAverageVsRHP, playerStatDataAllTime);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;

            // This style and the next call the same formatter on this game's stats, so only the
            // heading differs between them.
            case BaseballStatFormat.EBatterDialogStyle.DidSomethingLastTime:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("LAST TIME UP");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
                    this.Power.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Power.text = BaseballStatFormat.GetBatterDialogInfoOnEarlierOrLastTimeHit(player.ID, playerStatDataThisGame);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;

            case BaseballStatFormat.EBatterDialogStyle.DidSomethingEarlier:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("EARLIER IN GAME");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
                    this.Power.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Power.text = BaseballStatFormat.GetBatterDialogInfoOnEarlierOrLastTimeHit(player.ID, playerStatDataThisGame);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;

            // In-game summary text for this batter, drawn from this game's stats only, with both
            // flags passed as false.
            case BaseballStatFormat.EBatterDialogStyle.GameStatLine:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("IN THIS GAME");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
                    this.Power.transform.localScale = new Vector3(50f, 50f, 0f);
                    this.Power.text = BaseballStatFormat.GetMostRelevantInGameBattingStatsTextForPlayers(player.ID,
                        playerStatDataThisGame, false, false);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;

            // Milestone text needs both stat sets and uses 42, the smallest scale of any branch.
            case BaseballStatFormat.EBatterDialogStyle.Milestone:
                if (this.HittingLabel != null) {
                    this.HittingLabel.text = string.Empty;
                }

                if (this.PowerLabel != null) {
                    this.PowerLabel.text = Zenmetor.Localization.Strings.GetString("MILESTONE");
                }

                if (this.SpeedLabel != null) {
                    this.SpeedLabel.text = string.Empty;
                }

                if (this.Hitting != null) {
                    this.Hitting.text = string.Empty;
                }

                if (this.Power != null) {
                    this.Power.transform.localScale = new Vector3(42f, 42f, 0f);
                    this.Power.text = BaseballStatFormat.GetBatterDialogInfoOnMilestone(player.ID, playerStatDataThisGame, playerStatDataAllTime);
                }

                if (this.Speed != null) {
                    this.Speed.text = string.Empty;
                }
                break;
        }

        if (this.FranchisePlayerIcon != null) {
            // The icon follows bFranchisePlayer in both directions, so reusing the dialog for
            // another batter clears it.
            this.FranchisePlayerIcon.SetActive(bFranchisePlayer);
        }

        if (this.MatchupInfo != null) {
            // The panel's visibility follows bNeedMatchupMessage, but the good and bad backgrounds
            // below are updated either way.
            this.MatchupInfo.SetActive(bNeedMatchupMessage);

			// The comparison is strict: hitting 71 against stuff 70 is good, while 70 against 70
			// counts as bad. Exactly one of the two backgrounds ends up active when both are
			// assigned.
			bool isGoodMatchup = (player.HittingRating > playerDataPitcher.StuffRating);
			bool isBadMatchup = !isGoodMatchup;
			if(this.MatchupBGGood != null) {
				MatchupBGGood.SetActive(isGoodMatchup);
			}
			if(this.MatchupBGBad != null) {
				MatchupBGBad.SetActive(isBadMatchup);
			}
		}

		if(this.MatchupLabel != null) {
			// The text is cleared when no message is wanted, so a previous batter's matchup text
			// does not remain.
			if(bNeedMatchupMessage)	{
				this.MatchupLabel.text = BaseballSim.GetGoodOrBadBatterPitcherMatchupText(player, playerDataPitcher);
			}
			else {
				this.MatchupLabel.text = string.Empty;
			}
		}
	}

	public void OKAction() {

		Debug.Log("OK Pressed");

        // The callback runs first, and the dialog is dismissed after it returns.
        if (_okAction != null) _okAction();
		if(controller) controller.Dismiss();
	}

    /// <summary>
    /// Runs each time the object becomes active, not only the first time.
    /// </summary>
    public void OnEnable() {
        if (this.PictureTexture != null && !this.pictureLoaded)
        {
            // The flag is set as soon as the coroutine starts, not when the image arrives. Unity
            // stops coroutines when the object is deactivated, so a load cut off that way is not
            // retried until Setup receives a different batter.
            StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, this.PictureTexture));
            pictureLoaded = true;
        }
    }
}
