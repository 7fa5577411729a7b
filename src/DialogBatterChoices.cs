/*
 * Fills a batter-options dialog with the batter's ratings and the runner on base. It shows buttons
 * for hitting away, stealing, bunting, pinch hitting and pinch running. Setup writes the labels,
 * stores one callback per choice and toggles each option's button. Each button handler asks
 * HUDController to accept the click, runs its stored callback and dismisses the dialog. OnEnable
 * starts a single portrait download for the batter stored by Setup.
 */
using System;
using UnityEngine;

public class DialogBatterChoices : UIDialog 
{
	public UILabel batterLabel;
	public UILabel batterHittingLabel;
	public UILabel batterPowerLabel;
	public UILabel batterSpeedLabel;
	public UILabel batterBuntLabel;

	public UILabel batterName;
	public UILabel batterHitting;
	public UILabel batterPower;
	public UILabel batterSpeed;
	public UILabel batterBunt;
	public UILabel batterBattingOrderSlot;
	
	public UILabel manOnLabel;
	public UILabel manOnSpeedLabel;
	public UILabel manOnName;
	public UILabel manOnSpeed;
	public UILabel runnerOnBaseBG;

	public GameObject FranchisePlayerIcon;
	
	public GameObject stealOption;
	public GameObject buntOption;
	public GameObject pinchHitOption;
	public GameObject pinchRunOption;
	public GameObject ManOnBottomBG;
	public GameObject ButtonSection;

	/// <summary>
	/// One callback per choice, all replaced on every Setup call; the handlers skip any that are
	/// null.
	/// </summary>
	private System.Action buntAction;
	private System.Action stealAction;
	private System.Action pinchHitAction;
	private System.Action hitAwayAction;
	private System.Action pinchRunAction;

	public UITexture PictureTexture;
	/// <summary>
	/// Never cleared in this class, so only the first enable after the dialog is created requests a
	/// portrait, whatever batter later Setup calls pass.
	/// </summary>
	private bool pictureLoaded = false;
	private PlayerData _playerData;

	/// <summary>
	/// PictureTexture, stealOption, buntOption and pinchHitOption are used without null checks and
	/// must be assigned; every other reference is optional. The rating numbers arrive as separate
	/// arguments, and playerData is kept only for the portrait.
	/// </summary>
	public void Setup(PlayerData playerData, string strBatterName, int iBattingOrderSlot, int iBatterHitRating, int iBatterPowerRating, int iBatterSpeedRating, bool bShowBatterBuntInformation, int iBatterBuntRating, string runnerHeaderText, bool bShowRunnerInformation, string runnerName, int iRunnerSpeedRating, bool bFranchisePlayer, string hitAwayTitle, System.Action HitAwayAction, string stealTitle, System.Action StealAction, string buntTitle, System.Action BuntAction, string pinchHitTitle, System.Action PinchHitAction, System.Action PinchRunAction, bool showSteal, bool showBunt, bool showPinchHit, bool showPinchRun)
    {
        _playerData = playerData;
        // The portrait object is hidden on every Setup call.
        this.PictureTexture.gameObject.SetActive(false);
        if(this.batterName != null)
		{
			this.batterName.text = strBatterName;
		}
		
		if(this.batterBattingOrderSlot != null)
		{
			this.batterBattingOrderSlot.text = iBattingOrderSlot.ToString() + ".";
		}

		if(this.batterHittingLabel != null)
		{
			this.batterHittingLabel.text = Zenmetor.Localization.Strings.GetString("HITTING");
		}

		if(this.batterHitting != null)
		{
			this.batterHitting.text = iBatterHitRating.ToString();
		}
		
		if(this.batterPowerLabel != null)
		{
			this.batterPowerLabel.text = Zenmetor.Localization.Strings.GetString("POWER");
		}

		if(this.batterPower != null)
		{
			this.batterPower.text = iBatterPowerRating.ToString();
		}
		
		if(this.batterSpeedLabel != null)
		{
			this.batterSpeedLabel.text = Zenmetor.Localization.Strings.GetString("SPEED");
		}

		if(this.batterSpeed != null)
		{
			this.batterSpeed.text = iBatterSpeedRating.ToString();
		}

		// When bunt information is off, both bunt labels are blanked, so a previous call's bunt
		// rating does not stay visible.
		if(bShowBatterBuntInformation)
		{
			if(this.batterBuntLabel != null)
			{
				this.batterBuntLabel.text = "BUNT";
			}

			if(this.batterBunt != null)
			{
				this.batterBunt.text = iBatterBuntRating.ToString();
			}
		}
		else
		{
			if(this.batterBuntLabel != null)
			{
				this.batterBuntLabel.text = string.Empty;
			}

			if(this.batterBunt != null)
			{
				this.batterBunt.text = string.Empty;
			}
		}
		
		if(this.manOnLabel != null)
		{
			this.manOnLabel.text = runnerHeaderText;
		}
		
		// The runner header is written in both cases; only the name, speed heading and speed value
		// depend on this flag.
		if(bShowRunnerInformation)
		{
			if(this.manOnName != null)
			{
				this.manOnName.text = runnerName;
			}

			if(this.manOnSpeedLabel != null)
			{
				this.manOnSpeedLabel.text = Zenmetor.Localization.Strings.GetString("SPEED");
			}
			
			if(this.manOnSpeed != null)
			{
				this.manOnSpeed.text = iRunnerSpeedRating.ToString();
			}
		}
		else
		{
			if(this.manOnName != null)
			{
				this.manOnName.text = string.Empty;
				// ManOnBottomBG is turned off only when manOnName is assigned, and the branch that
				// shows a runner leaves it as it is.
				ManOnBottomBG.SetActive(false);
			}

			if(this.manOnSpeedLabel != null)
			{
				this.manOnSpeedLabel.text = string.Empty;
			}
			
			if(this.manOnSpeed != null)
			{
				this.manOnSpeed.text = string.Empty;
			}
		}

		buntAction = BuntAction;
		stealAction = StealAction;
		pinchHitAction = PinchHitAction;
		hitAwayAction = HitAwayAction;
		pinchRunAction = PinchRunAction;
		
		if(showSteal)
		{
			stealOption.SetActive(true);
		}
		else
		{
			stealOption.SetActive(false);
		}
		
		if(showBunt)
		{
			buntOption.SetActive(true);
		}
		else
		{
			buntOption.SetActive(false);
		}
		
		if(showPinchHit)
		{
			pinchHitOption.SetActive(true);
		}
		else
		{
			pinchHitOption.SetActive(false);
		}
		
		// Unlike the other three options, the pinch-run button is optional, and it follows
		// showPinchRun directly.
		if(this.pinchRunOption != null)
		{
			this.pinchRunOption.SetActive(showPinchRun);
		}

		if(this.FranchisePlayerIcon != null) {
			this.FranchisePlayerIcon.SetActive(bFranchisePlayer);
		}
	}
	
	public void BuntAction()
	{
        // When HUDController rejects the click, the handler returns before running the callback
        // and the dialog stays open. The same gate guards every button on this dialog.
        if (!HUDController.Instance.ProposeClick(this.gameObject.collider)) return;

        if (buntAction != null)
		{
			buntAction();
		}
		
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void StealAction()
	{
        if (!HUDController.Instance.ProposeClick(this.gameObject.collider)) return;

        if (stealAction != null)
		{
			stealAction();
		}
		
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void PinchHitAction()
	{
        if (!HUDController.Instance.ProposeClick(this.gameObject.collider)) return;

        if (pinchHitAction != null)
		{
			pinchHitAction();
		}
		
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void PinchRunAction()
	{
        if (!HUDController.Instance.ProposeClick(this.gameObject.collider)) return;

        if (pinchRunAction != null)
		{
			pinchRunAction();
		}
		
		if(controller)
		{
			controller.Dismiss();
		}
	}

	public void OKAction () 
	{
        // The force flag from the base dialog skips the click check, so the hit-away choice runs
        // even when the click would be rejected.
        if (!force && !HUDController.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

		if (hitAwayAction != null)
		{
			hitAwayAction();
		}
		
		if(controller)
		{
			controller.Dismiss();
		}
	}

    public void OnEnable() {
        if (this.PictureTexture != null && !this.pictureLoaded) {
            StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, this.PictureTexture));
            pictureLoaded = true;
        }
    }
}
